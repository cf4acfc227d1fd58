/*
 * Loads localized message strings from an XML file and computes system-level results from an array
 * of QFlowComposition stages: NDP, ion values, recovery, concentrate flow and the element count.
 * Each aggregate walks the stage array once and combines per-stage values. The averaging methods
 * weight each stage by its PermeateFlowRate and divide by the flow total, so they expect a
 * non-empty array with a nonzero flow sum. The getIonType methods sort a water composition into 0,
 * 1 or 2 according to which fields are nonzero. SetLanguage fills message fields that the rest of
 * the class reads.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace QPlusLib
{
    /// <summary>
    /// Q+의 모든 메시지는 이 클래스에서 처리한다.
    /// </summary>
    public partial class Q_Calculate
    {
        #region 언어 적용

        /// <summary>
        /// Reads the lang element under lanStrings from lang\default\Calculate.xml beneath the
        /// application's startup folder and copies its named attributes into the message fields. If
        /// the file does not exist, nothing is read and every field keeps its previous value.
        /// </summary>
        private void SetLanguage()
        {
            try
            {
                System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
                string langPath = Application.StartupPath + @"\lang\default\Calculate.xml";
                if (File.Exists(langPath))
                {
                    xml.Load(langPath);
                    XmlNode xNode = xml.SelectSingleNode(@"lanStrings/lang");

                    // A missing lang node or attribute makes this dereference throw
                    // NullReferenceException. Fields assigned before the failing attribute keep
                    // their new text, and the fields after it are left unchanged.
                    _loop500 = xNode.Attributes["loop500"].Value.ToString();
                    _Proposed_error01 = xNode.Attributes["Proposed_error01"].Value.ToString();
                    _Proposed_error02 = xNode.Attributes["Proposed_error02"].Value.ToString();
                    _Proposed_error03 = xNode.Attributes["Proposed_error03"].Value.ToString();
                    _Proposed_error04 = xNode.Attributes["Proposed_error04"].Value.ToString();
                    _Proposed_error05 = xNode.Attributes["Proposed_error05"].Value.ToString();
                    _Proposed_error06 = xNode.Attributes["Proposed_error06"].Value.ToString();
                    _Proposed_error07 = xNode.Attributes["Proposed_error07"].Value.ToString();
                    
                    _Insufficient_error01 = xNode.Attributes["Insufficient_error01"].Value.ToString();                    
                    _Insufficient_error02 = xNode.Attributes["Insufficient_error02"].Value.ToString();
                    _Insufficient_error03 = xNode.Attributes["Insufficient_error03"].Value.ToString();
                    _Insufficient_error04 = xNode.Attributes["Insufficient_error04"].Value.ToString();
                    _Insufficient_error05 = xNode.Attributes["Insufficient_error05"].Value.ToString();
                    _Insufficient_error06 = xNode.Attributes["Insufficient_error06"].Value.ToString();
                    _Insufficient_error07 = xNode.Attributes["Insufficient_error07"].Value.ToString();  
                    
                    _moreInformationFlowinformation = xNode.Attributes["moreInformationFlowinformation"].Value.ToString();

                    _moreInformationWatersource = xNode.Attributes["moreInformationWatersource"].Value.ToString();
                    _moreInformationProductinformation = xNode.Attributes["moreInformationProductinformation"].Value.ToString();
                    _moreInformationWatertype = xNode.Attributes["moreInformationWatertype"].Value.ToString();
                    _moreInformation = xNode.Attributes["moreInformation"].Value.ToString();
                }
            }
            catch (Exception ex)
            {
                // Any load, XPath or attribute failure, including malformed XML, is shown in a
                // message box and not rethrown, so callers carry on with whatever strings were
                // set.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }

        }
        #endregion

        /// <summary>
        /// Ions Types
        /// 0 - TDS Mode
        /// 1 - NaCl Mode
        /// 2 - Ion Mode
        /// </summary>
        /// <param name="per"></param>
        /// <returns></returns>
        private int getIonType3(_Ioncomposition per)
        {
            //TDS만
            if (per.TDS != 0 && per.NH4 == 0 && per.Na == 0 && per.K == 0 && per.Mg == 0 && per.Ca == 0 && per.Sr == 0 && per.Ba == 0 &&
                   per.Fe == 0 && per.F == 0 && per.Cl == 0 && per.SO4 == 0 && per.NO3 == 0 && per.Br == 0 && per.CO3 == 0 && per.HCO3 == 0 &&
                   per.B == 0 && per.PO4 == 0 && per.SiO2 == 0)
            {
                // Returns 0 only when TDS is nonzero and every listed ion, Fe, B, PO4 and SiO2
                // included, is zero, so the water is given by TDS alone.
                return 0;
            }
            else if (per.NH4 == 0 && per.Na != 0 && per.K == 0 && per.Mg == 0 && per.Ca == 0 && per.Sr == 0 && per.Ba == 0 &&
                   per.Fe == 0 && per.F == 0 && per.Cl != 0 && per.SO4 == 0 && per.NO3 == 0 && per.Br == 0 && per.CO3 == 0 && per.HCO3 == 0 &&
                   per.B == 0 && per.PO4 == 0 && per.SiO2 == 0)
            {
                // Returns 1 when Na and Cl are nonzero and every other listed field is zero. TDS
                // is not tested here, so Na and Cl together with a nonzero TDS still give 1. Any
                // other mix, including all zeros, falls through to 2.
                return 1;
            }
            return 2;

        }

        /// <summary>
        /// Classifies an _Ioncomposition with the same two tests, in the same order and with the
        /// same results, as getIonType3: 0 for TDS only, 1 for Na and Cl only, and 2 otherwise.
        /// </summary>
        private int getIonType2(_Ioncomposition per)
        {
            //TDS만
            if (per.TDS != 0 && per.NH4 == 0 && per.Na == 0 && per.K == 0 && per.Mg == 0 && per.Ca == 0 && per.Sr == 0 && per.Ba == 0 &&
                   per.Fe == 0 && per.F == 0 && per.Cl == 0 && per.SO4 == 0 && per.NO3 == 0 && per.Br == 0 && per.CO3 == 0 && per.HCO3 == 0 &&
                   per.B == 0 && per.PO4 == 0 && per.SiO2 == 0)
            {
                return 0;
            }
            else if (per.NH4 == 0 && per.Na != 0 && per.K == 0 && per.Mg == 0 && per.Ca == 0 && per.Sr == 0 && per.Ba == 0 &&
                   per.Fe == 0 && per.F == 0 && per.Cl != 0 && per.SO4 == 0 && per.NO3 == 0 && per.Br == 0 && per.CO3 == 0 && per.HCO3 == 0 &&
                   per.B == 0 && per.PO4 == 0 && per.SiO2 == 0)
            {
                return 1;
            }
            return 2;

        }

        /// <summary>
        /// Works on a waterType's ppm values. Unlike the _Ioncomposition versions, any nonzero TDS
        /// returns 0 whatever the ions are. Only with TDS at zero can an Na and Cl only composition
        /// give 1, and every other case, including all ppm values zero, gives 2.
        /// </summary>
        private int getIonType(waterType wt)
        {
            //TDS만
            if (wt.TDS.ppm != 0.0 )
            {
                return 0;
            }
            else if (wt.TDS.ppm == 0 && wt.NH4.ppm == 0 && wt.Na.ppm != 0 && wt.K.ppm == 0 && wt.Mg.ppm == 0 && wt.Ca.ppm == 0 && wt.Sr.ppm == 0 && wt.Ba.ppm == 0 &&
                    wt.Fe.ppm == 0 && wt.F.ppm == 0 && wt.Cl.ppm != 0 && wt.SO4.ppm == 0 && wt.NO3.ppm == 0 && wt.Br.ppm == 0 && wt.CO3.ppm == 0 && wt.HCO3.ppm == 0 &&
                    wt.B.ppm == 0 && wt.PO4.ppm == 0 && wt.SiO2.ppm == 0)
            {
                return 1;
            }
            return 2;

        }

        /// <summary>
        /// 사막스템 평균 NDP검산(nomal)
        /// </summary>
        /// <param name="qFCA"></param>
        /// <returns></returns>
        private double getAverageNDP(QFlowComposition[] qFCA)
        {
            double _tNDP = 0;
            double _Qp = 0;
            foreach (var q in qFCA)
            {
                // Each stage's NNDP_double is weighted by its permeate flow. For example, NDP 10
                // at flow 100 and NDP 20 at flow 300 give (1000 + 6000) / 400 = 17.5.
                _tNDP += q.NNDP_double * q.PermeateFlowRate;
                _Qp += q.PermeateFlowRate;
            }
            // An empty array, or stages whose permeate flows sum to zero, give 0 / 0, which is NaN
            // for doubles.
            return _tNDP / _Qp;
        }

        /// <summary>
        /// 사막스템 멤브레인 엘리먼트 수(normal)
        /// </summary>
        /// <param name="qFCA"></param>
        /// <returns></returns>
        private string getNumberOfElementsCount(QFlowComposition[] qFCA)
        {
            int _count = 0;
            foreach (var q in qFCA)
            {
                // Adds H × M for each stage. For example, stages of 4 × 6 and 2 × 6 give 36. The
                // total is returned as text, not as a number.
                _count += q.Membrane.H * q.Membrane.M;
            }
            return _count.ToString();
        }

        /// <summary>
        /// 사막스템 회수율(nomal)
        /// </summary>
        /// <param name="qFCA"></param>
        /// <returns></returns>
        private double getTRec(QFlowComposition[] qFCA)
        {
            double _tRec = 0;
            // The denominator comes from the first stage only: column 0 of the last row of its
            // FluxProfile, times its H. On an empty array, qFCA[0] throws
            // IndexOutOfRangeException.
            double _fQf = qFCA[0].FluxProfile[qFCA[0].FluxProfile.GetLength(0) - 1, 0] * qFCA[0].Membrane.H;
            foreach (var q in qFCA)
            {
                // Each stage adds column 0 minus column M of its FluxProfile's last row, times H,
                // so FluxProfile needs at least M + 1 columns. Example: the first stage has column
                // 0 = 100 and H = 2, so the denominator is 200. Stage terms (100 − 60) × 2 = 80
                // and (60 − 40) × 1 = 20 sum to 100. The result is 100 / 200 × 100 = 50 percent.
                _tRec += (q.FluxProfile[q.FluxProfile.GetLength(0) - 1, 0] - q.FluxProfile[q.FluxProfile.GetLength(0) - 1, q.Membrane.M]) * q.Membrane.H;
            }
            double ret = _tRec / _fQf * 100.0;
            return ret;
        }

        /// <summary>
        /// 사막스템 농축수(normal)
        /// </summary>
        /// <param name="qFCA"></param>
        /// <returns></returns>
        private double getQc1(QFlowComposition[] qFCA)
        {
            double _ret = 0;
            foreach (var q in qFCA)
            {
                // This assignment replaces the value instead of adding to it. The result is
                // therefore the last stage's FluxProfile value at the last row and column M, times
                // its H. An empty array returns 0.
                _ret = q.FluxProfile[q.FluxProfile.GetLength(0) - 1, q.Membrane.M] * q.Membrane.H;

            }
            return _ret;
        }

        /// <summary>
        /// RO System 이온농도 계산 
        /// </summary>
        /// <param name="qFCA"></param>
        /// <param name="ionType"></param>
        /// <returns></returns>
        private double getIonCompositionPermeate(QFlowComposition[] qFCA, IonType ionType)
        {
            double ret = 0;
            double _tQp = 0;
            // Every case reads the matching field of the stage's Permeate, weights it by that
            // stage's PermeateFlowRate and adds the flow to the total, giving a flow-weighted
            // mean. For example, Na 2 at flow 100 and Na 6 at flow 300 give (200 + 1800) / 400 =
            // 5. pH is averaged in the same linear way as the ion values.
            switch (ionType)
            {
                case IonType.NH4:
                    foreach (var q in qFCA)
                    {
                        ret += q.Permeate.NH4 * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.Na:
                    foreach (var q in qFCA)
                    {
                        ret += q.Permeate.Na * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.K:
                    foreach (var q in qFCA)
                    {
                        ret += q.Permeate.K * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.Mg:
                    foreach (var q in qFCA)
                    {
                        ret += q.Permeate.Mg * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.Ca:
                    foreach (var q in qFCA)
                    {
                        ret += q.Permeate.Ca * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.Sr:
                    foreach (var q in qFCA)
                    {
                        ret += q.Permeate.Sr * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.Ba:
                    foreach (var q in qFCA)
                    {
                        ret += q.Permeate.Ba * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.Fe:
                    foreach (var q in qFCA)
                    {
                        ret += q.Permeate.Fe * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.F:
                    foreach (var q in qFCA)
                    {
                        ret += q.Permeate.F * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.Cl:
                    foreach (var q in qFCA)
                    {
                        ret += q.Permeate.Cl * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.SO4:
                    foreach (var q in qFCA)
                    {
                        ret += q.Permeate.SO4 * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.NO3:
                    foreach (var q in qFCA)
                    {
                        ret += q.Permeate.NO3 * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.Br:
                    foreach (var q in qFCA)
                    {
                        ret += q.Permeate.Br * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;

                case IonType.CO3:
                    foreach (var q in qFCA)
                    {
                        ret += q.Permeate.CO3 * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.HCO3:
                    foreach (var q in qFCA)
                    {
                        ret += q.Permeate.HCO3 * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.B:
                    foreach (var q in qFCA)
                    {
                        ret += q.Permeate.B * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.PO4:
                    foreach (var q in qFCA)
                    {
                        ret += q.Permeate.PO4 * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.SiO2:
                    foreach (var q in qFCA)
                    {
                        ret += q.Permeate.SiO2 * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.TDS:
                    foreach (var q in qFCA)
                    {
                        ret += q.Permeate.TDS * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.pH:
                    foreach (var q in qFCA)
                    {
                        ret += q.Permeate.pH * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                // An IonType with no case leaves both sums at 0, so the division below returns
                // NaN.
                default:
                    break;
            }

            // An empty array, or stages whose permeate flows sum to zero, also give 0 / 0 here,
            // which is NaN.
            return ret / _tQp;
        }

        /// <summary>
        /// RO System 이온농도 계산 
        /// </summary>
        /// <param name="qFCA"></param>
        /// <param name="ionType"></param>
        /// <returns></returns>
        private double getIonCompositionConc(QFlowComposition[] qFCA, IonType ionType)
        {
            double ret = 0;
            double _tQp = 0;
            // Follows the same pattern as getIonCompositionPermeate but reads each stage's Conc
            // values. These are still weighted by PermeateFlowRate and divided by the total
            // permeate flow.
            switch (ionType)
            {
                case IonType.NH4:
                    foreach (var q in qFCA)
                    {
                        ret += q.Conc.NH4 * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.Na:
                    foreach (var q in qFCA)
                    {
                        ret += q.Conc.Na * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.K:
                    foreach (var q in qFCA)
                    {
                        ret += q.Conc.K * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.Mg:
                    foreach (var q in qFCA)
                    {
                        ret += q.Conc.Mg * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.Ca:
                    foreach (var q in qFCA)
                    {
                        ret += q.Conc.Ca * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.Sr:
                    foreach (var q in qFCA)
                    {
                        ret += q.Conc.Sr * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.Ba:
                    foreach (var q in qFCA)
                    {
                        ret += q.Conc.Ba * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.Fe:
                    foreach (var q in qFCA)
                    {
                        ret += q.Conc.Fe * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.F:
                    foreach (var q in qFCA)
                    {
                        ret += q.Conc.F * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.Cl:
                    foreach (var q in qFCA)
                    {
                        ret += q.Conc.Cl * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.SO4:
                    foreach (var q in qFCA)
                    {
                        ret += q.Conc.SO4 * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.NO3:
                    foreach (var q in qFCA)
                    {
                        ret += q.Conc.NO3 * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.Br:
                    foreach (var q in qFCA)
                    {
                        ret += q.Conc.Br * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;

                case IonType.CO3:
                    foreach (var q in qFCA)
                    {
                        ret += q.Conc.CO3 * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.HCO3:
                    foreach (var q in qFCA)
                    {
                        ret += q.Conc.HCO3 * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.B:
                    foreach (var q in qFCA)
                    {
                        ret += q.Conc.B * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.PO4:
                    foreach (var q in qFCA)
                    {
                        ret += q.Conc.PO4 * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.SiO2:
                    foreach (var q in qFCA)
                    {
                        ret += q.Conc.SiO2 * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                case IonType.TDS:
                    foreach (var q in qFCA)
                    {
                        ret += q.Conc.TDS * q.PermeateFlowRate;
                        _tQp += q.PermeateFlowRate;
                    }
                    break;
                // There is no pH case here, so IonType.pH, like any other value without a case,
                // reaches this branch and the method returns NaN.
                default:
                    break;
            }

            return ret / _tQp;
        }

    }
}

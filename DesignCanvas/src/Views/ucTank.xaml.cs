/*
 * Tank panel that lists up to three ions chosen in a pass's tank settings, each with its permeate
 * concentration in mg/L. getValueByCode picks which permeate composition to read from the pass's
 * permeate split, bypass and raw-water blending settings. If none of those settings applies, it
 * recomputes the composition as a flow-weighted average over the pass's stages. setProject stores
 * the project and pass index first because getValueByCode reads both fields.
 */
using QPlusLib;
using System;
using System.Windows;
using System.Windows.Controls;

namespace DesignCanvas.Views
{
    /// <summary>
    /// ucTank.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucTank : UserControl
    {
        Project _project;
        int _passIndex;
        public ucTank()
        {
            InitializeComponent();
        }
        internal void setProject(ref Project project, int passIndex)
        {
            _passIndex = passIndex;
            _project = project;
            CTankInfo NOfPump = _project.passList[passIndex].TankInfo;
            // Each slot has its own try, so a list with fewer than three selected ions fails only
            // for the missing slots, and those labels stay unchanged.
            try
            {
                lbl_1.Content = NOfPump.selectedIonTypes[0];
                lbl_value_1.Content = getValueByCode(lbl_1.Content.ToString());
            }
            catch (Exception)
            {
            }

            try
            {
                lbl_2.Content = NOfPump.selectedIonTypes[1];
                lbl_value_2.Content = getValueByCode(lbl_2.Content.ToString());
            }
            catch (Exception)
            {
            }

            try
            {
                lbl_3.Content = NOfPump.selectedIonTypes[2];
                lbl_value_3.Content = getValueByCode(lbl_3.Content.ToString());
            }
            catch (Exception)
            {
            }
            // Second phase: each value label is parsed (current culture), rounded to two decimals
            // and given " mg/L". A label whose content is null or not a number, such as after an
            // unknown ion code, is left as it is.
            try
            {
                lbl_value_1.Content = Math.Round(Double.Parse(lbl_value_1.Content.ToString()), 2) + " mg/L";
            }
            catch 
            {
            }
            try
            {
                lbl_value_2.Content = Math.Round(Double.Parse(lbl_value_2.Content.ToString()), 2) + " mg/L";
            }
            catch
            {
            }
            try
            {
                lbl_value_3.Content = Math.Round(Double.Parse(lbl_value_3.Content.ToString()), 2) + " mg/L";
            }
            catch
            {
            }
        }

        /// <summary>
        /// Composition choice in priority order: partial split on this pass, then split without
        /// bypass on the previous pass, then raw-water blending on the first pass, then the stage
        /// average. The result is looked up by ion code, and a null is returned for unknown codes.
        /// </summary>
        private object getValueByCode(string code)
        {
            _Ioncomposition c = _project.passExportList[_passIndex].TPer;

            // With a partial permeate split on this pass, Per_TotalPPM3 is used instead of the
            // exported total permeate.
            if (_project.passList[_passIndex].PermeateSplitInfo.Partial > 0)
            {
                c = _project.passList[_passIndex].Per_TotalPPM3;
            }
            else
            {
                // If the previous pass split its permeate (partial or simple) without bypass, the
                // exported TPer of this pass is used as is.
                if (_passIndex > 0 && (_project.passList[_passIndex - 1].PermeateSplitInfo.Partial > 0 || _project.passList[_passIndex - 1].PermeateSplitInfo.Simple > 0) && !_project.passList[_passIndex - 1].PermeateSplitInfo.useBypass)
                {
                    c = _project.passExportList[_passIndex].TPer;
                }
                else
                {
                    if (_passIndex == 0 && _project.RawWaterBlending > 0)
                    {
                        c = _project.passExportList[_passIndex].TPer;
                    }
                    else
                    {
                        // When TPer has zero TDS it is kept as is. Otherwise it is replaced by the
                        // stage average.
                        if (c.TDS > 0d)
                        {
                            _Ioncomposition c2 = new _Ioncomposition();
                            double totalPermeateFlow = 0.0;
                            // Stages are 1-based here, and stageTableList and QFlowDataList must
                            // each hold at least StageList.Count entries. Each stage's permeate
                            // ions are weighted by its permeate flow in display units.
                            for (int j = 1; j <= _project.passList[_passIndex].StageList.Count; j++)
                            {
                                double eachPermeateFlow = Q_Conversion.flowChangeForPrint(_project.passExportList[_passIndex].stageTableList[j - 1].PermeateFlow_gpd, _project.nowUnit.Flow, false);
                                totalPermeateFlow += eachPermeateFlow;
                                c2.NH4 += _project.passExportList[_passIndex].QFlowDataList[j - 1].Per.NH4 * eachPermeateFlow;
                                c2.Na += _project.passExportList[_passIndex].QFlowDataList[j - 1].Per.Na * eachPermeateFlow;
                                c2.K += _project.passExportList[_passIndex].QFlowDataList[j - 1].Per.K * eachPermeateFlow;
                                c2.Mg += _project.passExportList[_passIndex].QFlowDataList[j - 1].Per.Mg * eachPermeateFlow;
                                c2.Ca += _project.passExportList[_passIndex].QFlowDataList[j - 1].Per.Ca * eachPermeateFlow;
                                c2.Sr += _project.passExportList[_passIndex].QFlowDataList[j - 1].Per.Sr * eachPermeateFlow;
                                c2.Ba += _project.passExportList[_passIndex].QFlowDataList[j - 1].Per.Ba * eachPermeateFlow;
                                c2.Fe += _project.passExportList[_passIndex].QFlowDataList[j - 1].Per.Fe * eachPermeateFlow;
                                c2.PO4 += _project.passExportList[_passIndex].QFlowDataList[j - 1].Per.PO4 * eachPermeateFlow;
                                c2.F += _project.passExportList[_passIndex].QFlowDataList[j - 1].Per.F * eachPermeateFlow;
                                c2.Cl += _project.passExportList[_passIndex].QFlowDataList[j - 1].Per.Cl * eachPermeateFlow;
                                c2.SO4 += _project.passExportList[_passIndex].QFlowDataList[j - 1].Per.SO4 * eachPermeateFlow;
                                c2.NO3 += _project.passExportList[_passIndex].QFlowDataList[j - 1].Per.NO3 * eachPermeateFlow;
                                c2.CO3 += _project.passExportList[_passIndex].QFlowDataList[j - 1].Per.CO3 * eachPermeateFlow;
                                c2.HCO3 += _project.passExportList[_passIndex].QFlowDataList[j - 1].Per.HCO3 * eachPermeateFlow;
                                c2.B += _project.passExportList[_passIndex].QFlowDataList[j - 1].Per.B * eachPermeateFlow;
                                c2.Br += _project.passExportList[_passIndex].QFlowDataList[j - 1].Per.Br * eachPermeateFlow;
                                c2.SiO2 += _project.passExportList[_passIndex].QFlowDataList[j - 1].Per.SiO2 * eachPermeateFlow;
                                c2.TDS += _project.passExportList[_passIndex].QFlowDataList[j - 1].Per.TDS * eachPermeateFlow;
                                c2.pH += _project.passExportList[_passIndex].QFlowDataList[j - 1].Per.pH * eachPermeateFlow;
                            }

                            // Only the fields assigned below carry averaged values; pH2 is not
                            // among them.
                            c = default(_Ioncomposition);
                            // Flow-weighted mean: stages with flows 100 and 50 and Na 10 and 40
                            // give (1000 + 2000) / 150 = 20. With zero total flow (no stages), the
                            // double divisions give NaN rather than throwing.
                            c.NH4 = c2.NH4 / totalPermeateFlow;
                            c.Na = c2.Na / totalPermeateFlow;
                            c.K = c2.K / totalPermeateFlow;
                            c.Mg = c2.Mg / totalPermeateFlow;
                            c.Ca = c2.Ca / totalPermeateFlow;
                            c.Sr = c2.Sr / totalPermeateFlow;
                            c.Ba = c2.Ba / totalPermeateFlow;
                            c.Fe = c2.Fe / totalPermeateFlow;
                            c.F = c2.F / totalPermeateFlow;
                            c.Cl = c2.Cl / totalPermeateFlow;
                            c.SO4 = c2.SO4 / totalPermeateFlow;
                            c.NO3 = c2.NO3 / totalPermeateFlow;
                            c.Br = c2.Br / totalPermeateFlow;
                            c.CO3 = c2.CO3 / totalPermeateFlow;
                            c.HCO3 = c2.HCO3 / totalPermeateFlow;
                            c.B = c2.B / totalPermeateFlow;
                            c.PO4 = c2.PO4 / totalPermeateFlow;
                            c.SiO2 = c2.SiO2 / totalPermeateFlow;
                            // CO2 is not averaged. The first pass takes it from TPer, and later
                            // passes take the adjusted-feed value when a target pH is set,
                            // otherwise the raw-water value, rounded to two decimals.
                            if (_passIndex == 0)
                            {
                                c.CO2 = _project.passExportList[_passIndex].TPer.CO2;
                            }
                            else
                            {
                                if (_project.passList[_passIndex].Chemical.TargetpH > 0.0)
                                {
                                    c.CO2 = Math.Round(_project.passList[_passIndex].CO2_AdjFeed, 2);
                                }
                                else
                                {
                                    c.CO2 = Math.Round(_project.passList[_passIndex].CO2_RawWater, 2);
                                }
                            }

                            c.TDS = c2.TDS / totalPermeateFlow;
                            // pH is averaged linearly by flow like the ions, then rounded, e.g.
                            // 6.0 at 100 and 7.5 at 50 gives 6.5.
                            c.pH = Math.Round(c2.pH / totalPermeateFlow, 2);
                        }
                    }
                }
            }

            switch (code)
            {
                case "NH4":
                    {
                        return c.NH4;
                    }
                case "Na":
                    {
                        return c.Na;
                    }
                case "K":
                    {
                        return c.K;
                    }
                case "Mg":
                    {
                        return c.Mg;
                    }
                case "Ca":
                    {
                        return c.Ca;
                    }
                case "Sr":
                    {
                        return c.Sr;
                    }
                case "Ba":
                    {
                        return c.Ba;
                    }
                case "Fe":
                    {
                        return c.Fe;
                    }
                case "F":
                    {
                        return c.F;
                    }
                case "Cl":
                    {
                        return c.Cl;
                    }
                case "SO4":
                    {
                        return c.SO4;
                    }
                case "NO3":
                    {
                        return c.NO3;
                    }
                case "Br":
                    {
                        return c.Br;
                    }
                case "CO3":
                    {
                        return c.CO3;
                    }
                case "HCO3":
                    {
                        return c.HCO3;
                    }
                case "B":
                    {
                        return c.B;
                    }
                case "PO4":
                    {
                        return c.PO4;
                    }
                case "SiO2":
                    {
                        return c.SiO2;
                    }
                case "CO2":
                    {
                        // For passes after the first, CO2 is taken again from the pass settings
                        // using the same target-pH rule, whichever composition was selected above.
                        if (_passIndex == 0)
                        {
                            return c.CO2;
                        }

                        if (_project.passList[_passIndex].Chemical.TargetpH > 0.0)
                        {
                            return Math.Round(_project.passList[_passIndex].CO2_AdjFeed, 2);
                        }

                        return Math.Round(_project.passList[_passIndex].CO2_RawWater, 2);
                    }
                case "pH":
                    {
                        return c.pH;
                    }
                case "pH2":
                    {
                        return c.pH2;
                    }
                case "TDS":
                    {
                        return c.TDS;
                    }
            }

            // An unrecognized code yields null. setProject then stores null in the value label,
            // which the formatting step leaves untouched.
            return null;
        }
    }
}

/*
 * Checks computed project results for negative values, sets button states on the UI thread,
 * compares per-element stage results against limits, and opens the export forms.
 * CheckProjectResultIons walks every pass export and hands each ion composition to an ionCheck
 * overload. It also scans the stage tables. warningCheck fills parallel flag lists on a
 * StageTable, indexed by element position. It also writes the same warning state into the matching
 * stage of the Project. showReportButton and showCancelState can be called from any thread; they
 * re-invoke themselves on the UI thread before touching controls.
 */
using DevExpress.XtraEditors;
using GemBox.Spreadsheet;
using Newtonsoft.Json;
using QPlusLib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace QPlus
{
    public partial class ucProjectBox : UserControl
    {
        #region 내부 함수
        /// <summary>
        /// Returns false at the first negative value it meets, so the order of checks only decides
        /// where it stops, never the result. A pass export whose QFlowDataList is null also fails.
        /// An empty passExportList returns true.
        /// </summary>
        private bool CheckProjectResultIons(Project project)
        {
            foreach(var item in project.passExportList)
            {
                if (item.QFlowDataList != null)
                {
                    foreach(var qflow in item.QFlowDataList)
                    {
                        // Each of the three compositions goes to the ionCheck overload that
                        // matches its declared type. Any one of them failing ends the whole check.
                        bool pass1 = ionCheck(qflow.Conc);
                        bool pass2 = ionCheck(qflow.AdjFeed);
                        bool pass3 = ionCheck(qflow.Per);
                        if (pass1 ==false || pass2 == false || pass3 == false)
                        {
                            return false;
                        }
                    }
                    // Stage tables are only reached after every QFlow entry of this pass has
                    // passed. A failure in a later pass's QFlow data is found only after this
                    // pass's stages are clean.
                    foreach(var item2 in item.stageTableList)
                    {
                        // The loop length comes from ROFeedFlowList, and the other eight lists are
                        // read at the same index. Each of them must hold at least as many entries,
                        // or indexing throws. For example, a count of 7 checks indices 0 to 6 in
                        // all nine lists.
                        for(int i =0;i< item2.ROFeedFlowList.Count;i++)
                        {
                            if(item2.ROFeedFlowList[i] <0)
                            {
                                return false;
                            }
                            else if(item2.PermeateFlowList[i]<0)
                            {
                                return false;
                            }
                            else if(item2.FluxList[i] <0)
                            {
                                return false;
                            }
                            else if(item2.ElementRecoveryList[i] <0)
                            {
                                return false;
                            }
                            else if(item2.PressuredropList[i] <0)
                            {
                                return false;
                            }
                            else if(item2.NetDrivingPressureList[i] <0)
                            {
                                return false;
                            }
                            else if(item2.PolarizationList[i]<0)
                            {
                                return false;
                            }
                            else if(item2.FeedSalinityList[i] <0)
                            {
                                return false;
                            }
                            else if(item2.PermeateSalinityList[i] <0)
                            {
                                return false;
                            }
                           
                        }
                    }
                }
                else
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Compares twenty fields, from B through TDS and including pH, against zero in a fixed
        /// order. It returns false at the first one below zero. Zero itself passes, so an all-zero
        /// composition is accepted.
        /// </summary>
        private bool ionCheck(_Ioncomposition data)
        {
            if(data.B < 0)
            {
                return false;
            }
            else if(data.Ba<0)
            {
                return false;
            }
            else if(data.Br < 0)
            {
                return false;
            }
            else if(data.Ca <0)
            {
                return false;
            }
            else if(data.Cl <0)
            {
                return false;
            }
            else if(data.CO3 <0)
            {
                return false;
            }
            else if(data.F <0)
            {
                return false;
            }
            else if(data.Fe <0)
            {
                return false;
            }
            else if(data.HCO3 <0)
            {
                return false;
            }
            else if(data.K <0)
            {
                return false;
            }
            else if(data.Mg <0)
            {
                return false;
            }
            else if(data.Na <0)
            {
                return false;
            }
            else if(data.NH4 <0)
            {
                return false;
            }
            else if(data.NO3 <0)
            {
                return false;
            }
            else if(data.pH<0)
            {
                return false;
            }
            else if(data.PO4 <0)
            {
                return false;
            }
            else if(data.SiO2 <0)
            {
                return false;
            }
            else if(data.SO4 <0)
            {
                return false;
            }
            else if(data.Sr <0)
            {
                return false;
            }
            else if(data.TDS <0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Same twenty comparisons as the _Ioncomposition overload, applied to an adjusted-feed
        /// composition. Only the parameter type differs.
        /// </summary>
        private bool ionCheck(_AdjFeed data)
        {
            if (data.B < 0)
            {
                return false;
            }
            else if (data.Ba < 0)
            {
                return false;
            }
            else if (data.Br < 0)
            {
                return false;
            }
            else if (data.Ca < 0)
            {
                return false;
            }
            else if (data.Cl < 0)
            {
                return false;
            }
            else if (data.CO3 < 0)
            {
                return false;
            }
            else if (data.F < 0)
            {
                return false;
            }
            else if (data.Fe < 0)
            {
                return false;
            }
            else if (data.HCO3 < 0)
            {
                return false;
            }
            else if (data.K < 0)
            {
                return false;
            }
            else if (data.Mg < 0)
            {
                return false;
            }
            else if (data.Na < 0)
            {
                return false;
            }
            else if (data.NH4 < 0)
            {
                return false;
            }
            else if (data.NO3 < 0)
            {
                return false;
            }
            else if (data.pH < 0)
            {
                return false;
            }
            else if (data.PO4 < 0)
            {
                return false;
            }
            else if (data.SiO2 < 0)
            {
                return false;
            }
            else if (data.SO4 <0)
            {
                return false;
            }
            else if (data.Sr < 0)
            {
                return false;
            }
            else if (data.TDS<0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Writes the number of QFlow entries and the properties of each entry's Per to the
        /// console, between two marker lines. It then applies the twenty-field negativity test to
        /// Per only; Conc and AdjFeed are not looked at here. If QFlowDataList is null, the LINQ
        /// Count() call throws before any check runs.
        /// </summary>
        private bool checkIonList(ProjectExportData senderdata)
        {
            System.Console.WriteLine("==HELLOWORLD==START");

            List<string> result = new List<string>();
            System.Console.WriteLine("senderdata.QFlowDataList:" + senderdata.QFlowDataList.Count().ToString());
            foreach (var iter in senderdata.QFlowDataList)
            {
                System.Console.WriteLine(string.Join(Environment.NewLine, Q_Math.PrintProperties(iter.Per)));
            }

            System.Console.WriteLine("==HELLOWORLD==END");

            // Fails on the first negative Per field of the first entry that has one. An empty
            // QFlowDataList returns true.
            foreach (var iter in senderdata.QFlowDataList)
            {
                if (iter.Per.B < 0) return false;
                if (iter.Per.Ba < 0) return false;
                if (iter.Per.Br < 0) return false;
                if (iter.Per.Ca < 0) return false;
                if (iter.Per.Cl < 0) return false;
                if (iter.Per.CO3 < 0) return false;
                if (iter.Per.F < 0) return false;
                if (iter.Per.Fe < 0) return false;
                if (iter.Per.HCO3 < 0) return false;
                if (iter.Per.K < 0) return false;
                if (iter.Per.Mg < 0) return false;
                if (iter.Per.Na < 0) return false;
                if (iter.Per.NH4 < 0) return false;
                if (iter.Per.NO3 < 0) return false;
                if (iter.Per.pH < 0) return false;
                if (iter.Per.PO4 < 0) return false;
                if (iter.Per.SiO2 < 0) return false;
                if (iter.Per.SO4 < 0) return false;
                if (iter.Per.Sr < 0) return false;
                if (iter.Per.TDS < 0) return false;
            }
            return true;
        }
         

        /// <summary>
        /// Lets showReportButton pass itself to Control.Invoke when it is called off the UI thread.
        /// </summary>
        public delegate void showReportButtonDelegate();
        /// <summary>
        /// Enables and shows the design export button, and re-enables the run, batch and summary
        /// buttons. This is the state after a result is ready to export.
        /// </summary>
        private void showReportButton()
        {
            // From a worker thread, InvokeRequired is true. Invoke then runs this same method
            // synchronously on the UI thread, where the check is false and the controls are
            // changed. The return stops the worker thread from also touching the controls.
            if (this.InvokeRequired)
            {
                showReportButtonDelegate a = new showReportButtonDelegate(showReportButton);

                this.Invoke(a);
                return;
            }

            btnDesignExport.Enabled = true;
            btnDesignExport.Visible = true;
            btnRun.Enabled = true;
            btnBatchCalculation.Enabled = true;
            btnSummaryExcel.Enabled = true;
        }

        public delegate void showCancelStateDelegate();
        /// <summary>
        /// Puts the panel back into its cancelled state: the export button stays visible but
        /// disabled, and the shown result is cleared.
        /// </summary>
        private void showCancelState()
        {
            // Marshals to the UI thread the same way as showReportButton. clearResult therefore
            // also runs on the UI thread.
            if (this.InvokeRequired)
            {
                showCancelStateDelegate a = new showCancelStateDelegate(showCancelState);

                this.Invoke(a);
                return;
            }

            btnDesignExport.Enabled = false;
            btnDesignExport.Visible = true;
            btnRun.Enabled = true;
            btnBatchCalculation.Enabled = true;
            btnSummaryExcel.Enabled = true;
            clearResult();
        }
        #region 워닝 체크
        /// <summary>
        /// pi is the pass index and si the stage index; together they locate the stage in
        /// p.passList that mirrors st. Each element index gets one entry in each per-element flag
        /// list, so these lists stay aligned with ROFeedFlowList. Only distinct message strings are
        /// collected.
        /// </summary>
        private void warningCheck(int pi, int si, StageTable st, QPlusLib.WarningProperty warning, QPlusLib.WarningProperty warning4, ref Project p, CStage stageForElement, string watertype)
        {
            // Repeats each product once per unit of its Length, giving one entry per element
            // position. For example, A with Length 2 followed by B with Length 1 gives [A, A, B],
            // so index 2 maps to B. This list must be at least as long as ROFeedFlowList.
            List<CProduct> ElementList = new List<CProduct>();
            foreach (var item in stageForElement.ElementList)
            {
                for (int i = 0; i < item.Length; i++)
                {
                    ElementList.Add(item);
                }
            }
            int _pindex = pi;
            int _sindex = si;
            List<string> warningList = new List<string>();
            int warnSum = 0;
            // Clearing first makes repeated calls rebuild the flag lists instead of appending to
            // the previous run's entries.
            st.FluxErrList.Clear();
            st.NegativeFluxErrList.Clear();
            st.ElementRecoveryErrList.Clear();
            st.PressureDropErrList.Clear();
            st.PolarizationErrList.Clear();
            st.ROFeedFlowErrList.Clear();
            // Stream name used in the messages: the feed water source name for the first pass, and
            // "RO Permeate" for every later pass.
            string currentStreamName = p.FeedWaterSource.WaterSource.Name;
            if (pi > 0)
            {
                currentStreamName = "RO Permeate";
            }

            for (int i = 0; i < st.ROFeedFlowList.Count; i++)
            {
                CProduct tmpProduct = ElementList[i];
                // Each element picks its limit set by size: size-4 elements use warning4 and all
                // others use warning.
                WarningProperty inner_warning = warning;
                if (tmpProduct.ElementSize == 4)
                {
                    inner_warning = warning4;
                }
                // The message holds only the limit, converted to the display unit and rounded to
                // one decimal, and the unit name, not the element's value. Every element over the
                // same limit therefore yields the same string, and the sameCount test keeps one
                // copy. warnSum counts distinct messages only.
                if (st.ROFeedFlowList[i] > inner_warning.MaximumElementFeedFlow)
                {
                    string warningmsg = string.Format(_warning_FeedOver,
                        Math.Round(Q_Conversion.flowChangeForPrint(inner_warning.MaximumElementFeedFlow, p.nowUnit.Flow, false), 1),
                        Q_Conversion.flowConvert(p.nowUnit.Flow));
                    int sameCount = warningList.Where(x => x == warningmsg).Count();
                    if (!(sameCount > 0))
                    {
                        warningList.Add(warningmsg);
                        warnSum += 1;
                    }

                    st.ROFeedFlowErrList.Add(true);

                }
                else
                {
                    st.ROFeedFlowErrList.Add(false);
                }

                if (st.FluxList[i] > inner_warning.MaximumElementFlux)
                {
                    string warningmsg = string.Format(_warning_fluxOver,
                        Math.Round(Q_Conversion.fluxChangeForPrint(inner_warning.MaximumElementFlux, p.nowUnit.Flux, false), 1),
                        p.nowUnit.Flux,
                        currentStreamName);
                    int sameCount = warningList.Where(x => x == warningmsg).Count();
                    if (!(sameCount > 0))
                    {
                        warningList.Add(warningmsg);
                        warnSum += 1;
                    }

                    st.FluxErrList.Add(true);
                }
                else
                {
                    st.FluxErrList.Add(false);
                }

                // Recovery is flagged only when the element is over the recovery limit and some
                // flux flag is already set in this stage. That includes the current element, whose
                // flux flag was added just above. For example, flux over on element 0 and recovery
                // over on element 2 flags element 2. Recovery over with no flux flag so far adds
                // false.
                if (st.ElementRecoveryList[i] > inner_warning.MaximumElementRecovery)
                {
                    if (st.FluxErrList.Where(x => x == true).Count() > 0)
                    {
                        string warningmsg = string.Format(_warning_recoveryOver,
                            Math.Round(inner_warning.MaximumElementRecovery, 1),
                            currentStreamName);
                        int sameCount = warningList.Where(x => x == warningmsg).Count();
                        if (!(sameCount > 0))
                        {
                            warningList.Add(warningmsg);
                            warnSum += 1;
                        }

                        st.ElementRecoveryErrList.Add(true);
                    }
                    else
                    {
                        st.ElementRecoveryErrList.Add(false);
                    }
                }
                else
                {
                    st.ElementRecoveryErrList.Add(false);
                }

                List<string> errlist = new List<string>()
                {
                         "inner_warning.MinimumElementConcentrageFlow:" + inner_warning.MinimumElementConcentrageFlow,
                         "st.ROFeedFlowList[i]:" + st.ROFeedFlowList[i],
                         "st.PermeateFlowList[i]:" + st.PermeateFlowList[i]
                };

                // Concentrate flow is feed minus permeate. For example, feed 10 and permeate 8
                // give 2, which is flagged if the minimum is 3. This overwrites the
                // ROFeedFlowErrList entry added for index i above, so that entry marks either too
                // much feed or too little concentrate. The Add must come before this assignment.
                if (st.ROFeedFlowList[i] - st.PermeateFlowList[i] < inner_warning.MinimumElementConcentrageFlow)
                {
                    string warningmsg = string.Format(_warning_concMin,
                        Math.Round(Q_Conversion.flowChangeForPrint(inner_warning.MinimumElementConcentrageFlow, p.nowUnit.Flow, false), 1),
                        Q_Conversion.flowConvert(p.nowUnit.Flow),
                        currentStreamName);
                    int sameCount = warningList.Where(x => x == warningmsg).Count();
                    if (!(sameCount > 0))
                    {
                        warningList.Add(warningmsg);
                        warnSum += 1;
                    }

                    st.ROFeedFlowErrList[i] = true;
                }

                // Polarization can only be flagged in the first pass, for water types other than
                // "roperm". Even then it is flagged only for "seawaterwell" or "seawatersurface",
                // compared case-insensitively; every other case adds false. A null watertype
                // throws at ToLower.
                if (st.PolarizationList[i] > inner_warning.MaxPolarizationIndex && pi == 0 && watertype.ToLower() != "roperm")
                {
                    if (watertype.ToLower() == "seawaterwell" || watertype.ToLower() == "seawatersurface")
                    {
                        string warningmsg = string.Format(_warning_concOver,
                        Math.Round(inner_warning.MaxPolarizationIndex, 1),
                        currentStreamName);
                        int sameCount = warningList.Where(x => x == warningmsg).Count();
                        if (!(sameCount > 0))
                        {
                            warningList.Add(warningmsg);
                            warnSum += 1;
                        }

                        st.PolarizationErrList.Add(true);
                    }
                    else
                    {
                        st.PolarizationErrList.Add(false);
                    }

                }
                else
                {
                    st.PolarizationErrList.Add(false);
                }

                // Compares each element's pressure drop with the per-element limit of the chosen
                // set. It reports the limit in the display pressure unit.
                if (st.PressuredropList[i] > inner_warning.Maximum_P_erElement)
                {
                    string warningmsg = string.Format(_warning_ElementDeltaP,
                        Math.Round(Q_Conversion.pressureChangeForPrint(inner_warning.Maximum_P_erElement, p.nowUnit.Pressure, false), 1),
                        p.nowUnit.Pressure);
                    int sameCount = warningList.Where(x => x == warningmsg).Count();
                    if (!(sameCount > 0))
                    {
                        warningList.Add(warningmsg);
                        warnSum += 1;
                    }

                    st.PressureDropErrList.Add(true);

                }
                else
                {
                    st.PressureDropErrList.Add(false);
                }
            }

            // The vessel pressure drop is always compared with warning's limit, whatever the
            // element sizes. It adds a message but no per-element flag.
            if (st.VesselPressureDrop_psi > warning.Maximum_P_perVessel)
            {
                string warningmsg = string.Format(_Warning_PressureDeltaP,
                             Math.Round(Q_Conversion.pressureChangeForPrint(warning.Maximum_P_perVessel, p.nowUnit.Pressure, false), 1),
                             p.nowUnit.Pressure);
                int sameCount = warningList.Where(x => x == warningmsg).Count();
                if (!(sameCount > 0))
                {
                    warningList.Add(warningmsg);
                    warnSum += 1;
                }

            }

            // When the negative-flux option was used, one fixed message is added. Elements whose
            // flux equals exactly 0.01 are marked. This list has one entry per FluxList entry, in
            // both branches.
            if (st.NegativeFlux)
            {
                //음수 플럭스 옵션을 사용하였습니다. 결과 검토 요망
                string warningmsg = "Permeate flow is low in tail element(s).";
                int sameCount = warningList.Where(x => x == warningmsg).Count();
                if (!(sameCount > 0))
                {
                    warningList.Add(warningmsg);
                    warnSum += 1;
                }

                for (int i = 0; i < st.FluxList.Count; i++)
                {
                    if (st.FluxList[i] == 0.01)
                    {
                        st.NegativeFluxErrList.Add(true);
                    }
                    else
                    {
                        st.NegativeFluxErrList.Add(false);
                    }
                }
            }
            else
            {
                for (int i = 0; i < st.FluxList.Count; i++)
                {
                    st.NegativeFluxErrList.Add(false);
                }
            }

            // Both the stage table and the project stage are reset before any result is written. A
            // stage with no warnings this time therefore loses the warnings from an earlier run.
            // p.passList[pi].StageList[si] must exist.
            st.isWarning = false;
            st.warningMsgs = new List<string>();
            p.passList[_pindex].StageList[_sindex].isWarning = false;
            p.passList[_pindex].StageList[_sindex].warningMsgs = new List<string>();

            // warnSum is above zero exactly when warningList holds at least one message.
            if (warnSum > 0)
            {
                List<string> distinctMessages = new List<string>();
                foreach (var item in warningList)
                {
                    int sameCount = distinctMessages.Where(x => x == item).Count();
                    if (!(sameCount > 0))
                    {
                        distinctMessages.Add(item);

                    }
                }

                st.isWarning = true;
                // The stage table gets warningList itself while the project stage gets the copy distinctMessages.
                // Both hold the same distinct messages but are separate list instances.
                st.warningMsgs = warningList;
                p.passList[_pindex].StageList[_sindex].isWarning = true;
                p.passList[_pindex].StageList[_sindex].warningMsgs = distinctMessages;
            }
        }
        #endregion
        #endregion

        #region 이벤트
        /// <summary>
        /// Opens the export form without blocking. The current project is handed over only after
        /// the form is already shown.
        /// </summary>
        private void btnDesignExport_Click(object sender, EventArgs e)
        {
            string path = Application.StartupPath + @"\tmp\" + DateTime.Now.Ticks.ToString() + ".png";

            frmExcelExport _frmExcelExport = new frmExcelExport();
            _frmExcelExport.Show();
            _frmExcelExport.setProjectData(this._Project);
        }

        /// <summary>
        /// Copies by Json.NET round-trip, so the copy holds only what Json.NET serializes and
        /// restores for T. Under default settings, an object reached twice in the graph comes back
        /// as two separate objects. A null input yields default(T).
        /// </summary>
        public static T DeepCopy<T>(T other)
        {
            using (var ms = new MemoryStream())
            {
                string json = JsonConvert.SerializeObject(other);
                return JsonConvert.DeserializeObject<T>(json);
            }
        }

        /// <summary>
        /// Same flow as the design export button: shows the export form without blocking, then
        /// passes it the current project.
        /// </summary>
        private void btnReport_Click(object sender, EventArgs e)
        {
            frmExcelExport sumExport = new frmExcelExport();
            sumExport.Show();

            sumExport.setProjectData(this._Project);
        }

        /// <summary>
        /// Opens the summary form as a modal dialog owned by _parent and gives it this control
        /// through setParent. ShowDialog blocks this handler until the form closes.
        /// </summary>
        private void btnSummaryExcel_Click(object sender, EventArgs e)
        {
            frm_summaryExcel f = new frm_summaryExcel();           
            f.Owner = _parent;
            f.setParent(this);
            f.ShowDialog();
        }
        #endregion


        private void panelForWPF_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Disposes the designer's components container only when disposing and the container
        /// exists. base.Dispose runs in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

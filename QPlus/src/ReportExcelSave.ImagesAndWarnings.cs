/*
 * Builds diagram image keys from a project's pass and stage settings, deep-copies objects through
 * JSON, exports a loaded spreadsheet to PDF and works out stage warnings. warningCheck expands a
 * stage's products into one entry per element and compares each element's values in the StageTable
 * lists against WarningProperty limits. As it goes, it rebuilds parallel true/false flag lists on
 * the StageTable. It writes the warning state to both the StageTable and the matching project
 * stage, and returns the messages without duplicates.
 */
using QPlusLib;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.XtraSpreadsheet;
using Newtonsoft.Json;
using Elements = System.Collections.Generic.List<QPlusLib.CProduct>;

namespace QPlus
{
    public partial class ReportExcelSave
    {
        #region 유틸함수
        /// <summary>
        /// Builds the key by appending segments in a fixed order: pass, stage count, dosing,
        /// blending, split, recirculation. For example, a used first pass with 2 stages, chemical
        /// dosing on, RawWaterBlending above 0 and an unused second pass gives
        /// "1P_2S_ChemDosing_Blending". passList must hold at least two entries, because index 1 is
        /// read even when only the first pass is used.
        /// </summary>
        private string getImageName(Project project)
        {
            string result = "";

            // When the first pass is unused, result stays empty, so a used second pass yields a
            // key starting with "_2P".
            if (project.passList[0].usePass)
            {
                result = "1P";
                // Any count above three maps to "_4S"; a count of zero adds no stage segment.
                if (project.passList[0].StageList.Count == 1)
                    result += "_1S";
                else if (project.passList[0].StageList.Count == 2)
                    result += "_2S";
                else if (project.passList[0].StageList.Count == 3)
                    result += "_3S";
                else if (project.passList[0].StageList.Count > 3)
                    result += "_4S";

                if (project.passList[0].Chemical.useChemical)
                    result += "_ChemDosing";

                if (project.RawWaterBlending > 0)
                    result += "_Blending";

                // Partial and Simple are checked independently, so both can appear, e.g.
                // "_PartialSplitByPass_SimpleSplitByPass" when both are above 0 and bypass is on.
                if (project.passList[0].PermeateSplitInfo.UsePermeateSplit)
                {
                    if (project.passList[0].PermeateSplitInfo.Partial > 0)
                    {
                        result += "_PartialSplit";
                        if (project.passList[0].PermeateSplitInfo.useBypass)
                            result += "ByPass";
                    }
                    if (project.passList[0].PermeateSplitInfo.Simple > 0)
                    {
                        result += "_SimpleSplit";
                        if (project.passList[0].PermeateSplitInfo.useBypass)
                            result += "ByPass";
                    }
                }
                // Permeate takes precedence: if Permeate is above 0 but the target pass is not 1,
                // nothing is appended and Concentrate is not looked at.
                if (project.passList[0].RecirculationInfo.UseRecirculation)
                {
                    if (project.passList[0].RecirculationInfo.Permeate > 0)
                    {
                        if (project.passList[0].RecirculationInfo.targetPassNumber == 1)
                            result += "_PermRecirc";
                    }
                    else if (project.passList[0].RecirculationInfo.Concentrate > 0)
                    {
                        if (project.passList[0].RecirculationInfo.targetPassNumber == 1)
                            result += "_ConcRecirc";
                    }
                }
            }
            if (project.passList[1].usePass)
            {
                result += "_2P";

                // Unlike the first pass, there is no branch for more than three stages here, so
                // such counts add no stage segment.
                if (project.passList[1].StageList.Count == 1)
                    result += "_1S";
                else if (project.passList[1].StageList.Count == 2)
                    result += "_2S";
                else if (project.passList[1].StageList.Count == 3)
                    result += "_3S";

                if (project.passList[1].Chemical.useChemical)
                    result += "_ChemDosing";


                // The second pass never gets a "ByPass" suffix, even when bypass is set.
                if (project.passList[1].PermeateSplitInfo.UsePermeateSplit)
                {
                    if (project.passList[1].PermeateSplitInfo.Partial > 0)
                        result += "_PartialSplit";
                    if (project.passList[1].PermeateSplitInfo.Simple > 0)
                        result += "_SimpleSplit";
                }
                if (project.passList[1].RecirculationInfo.UseRecirculation)
                {
                    // Second-pass permeate recirculation is appended whatever the target pass;
                    // concentrate recirculation gets "ToP1" only when the target is pass 1.
                    if (project.passList[1].RecirculationInfo.Permeate > 0)
                        result += "_PermRecirc";
                    else if (project.passList[1].RecirculationInfo.Concentrate > 0)
                    {
                        if (project.passList[1].RecirculationInfo.targetPassNumber == 1)
                            result += "_ConcRecircToP1";
                        else
                            result += "_ConcRecirc";
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Same segment rules as getImageName, except the stage segment is fixed at "_1S" for each
        /// used pass. For example, a first pass with 3 stages and a second pass with 2 give
        /// "1P_1S_2P_1S".
        /// </summary>
        private string getImageNameForSecondPass(Project project)
        {
            string result = "";

            if (project.passList[0].usePass)
            {
                result = "1P_1S";

                if (project.passList[0].Chemical.useChemical)
                    result += "_ChemDosing";

                if (project.RawWaterBlending > 0)
                    result += "_Blending";

                if (project.passList[0].PermeateSplitInfo.UsePermeateSplit)
                {
                    if (project.passList[0].PermeateSplitInfo.Partial > 0)
                    {
                        result += "_PartialSplit";
                        if (project.passList[0].PermeateSplitInfo.useBypass)
                            result += "ByPass";
                    }
                    if (project.passList[0].PermeateSplitInfo.Simple > 0)
                    {
                        result += "_SimpleSplit";
                        if (project.passList[0].PermeateSplitInfo.useBypass)
                            result += "ByPass";
                    }
                }
                if (project.passList[0].RecirculationInfo.UseRecirculation)
                {
                    if (project.passList[0].RecirculationInfo.Permeate > 0)
                    {
                        if (project.passList[0].RecirculationInfo.targetPassNumber == 1)
                            result += "_PermRecirc";
                    }
                    else if (project.passList[0].RecirculationInfo.Concentrate > 0)
                    {
                        if (project.passList[0].RecirculationInfo.targetPassNumber == 1)
                            result += "_ConcRecirc";
                    }
                }
            }
            if (project.passList[1].usePass)
            {
                result += "_2P_1S";

                if (project.passList[1].Chemical.useChemical)
                    result += "_ChemDosing";


                if (project.passList[1].PermeateSplitInfo.UsePermeateSplit)
                {
                    if (project.passList[1].PermeateSplitInfo.Partial > 0)
                        result += "_PartialSplit";
                    if (project.passList[1].PermeateSplitInfo.Simple > 0)
                        result += "_SimpleSplit";
                }
                if (project.passList[1].RecirculationInfo.UseRecirculation)
                {
                    if (project.passList[1].RecirculationInfo.Permeate > 0)
                        result += "_PermRecirc";
                    else if (project.passList[1].RecirculationInfo.Concentrate > 0)
                    {
                        if (project.passList[1].RecirculationInfo.targetPassNumber == 1)
                            result += "_ConcRecircToP1";
                        else
                            result += "_ConcRecirc";
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// The copy is made by serializing to a JSON string and deserializing into a new T. Only
        /// what Newtonsoft serializes with default settings is carried over.
        /// </summary>
        public static T DeepCopy<T>(T other)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(other);
                return JsonConvert.DeserializeObject<T>(json);
            }
        }
        #endregion

        /// <summary>
        /// Fires once the spreadsheet has loaded, so the export sees the finished document; sender
        /// must be a SpreadsheetControl or the cast yields null.
        /// </summary>
        private void Spreadsheet1_DocumentLoaded(object sender, EventArgs e)
        {
            var worksheet = sender as SpreadsheetControl;
            worksheet.ExportToPdf(_savePdfPathName);
        }

        /// <summary>
        /// 경고 param 만들기(텍스트) first element부터 마지막 element까지 지정하고 warning의 최대치를 넘어가면 texr
        /// </summary>
        /// <param name="pi">Pass 인덱스</param>
        /// <param name="si">Stage 인덱스</param>
        /// <param name="stageForElement">warning element 지정</param>
        /// <param name="warning">warning 속성</param>
        /// <param name="warning4">warning 속성 4인치 막</param>
        public IEnumerable<string> warningCheck(int pi, int si, StageTable st,WarningProperty warning, WarningProperty warning4, ref Project p, CStage stageForElement, string watertype)
        {
            // Each product is added Length times, so list index eidx lines up with the per-element
            // StageTable lists; a product of Length 3 fills three consecutive slots.
            Elements elements = new Elements();

            foreach (CProduct product in stageForElement.ElementList)
            {
                for (int k = 0; k < product.Length; k++)
                    elements.Add(product);
            }


            var i = pi;
            var j = si;
            var msgs = new List<string>();
            int isWarningCnt = 0;

            // The flag lists are cleared so each call rebuilds them with one entry per element
            // index, in loop order.
            st.FluxErrList.Clear();
            st.ElementRecoveryErrList.Clear();
            st.PressureDropErrList.Clear();
            st.PolarizationErrList.Clear();
            st.ROFeedFlowErrList.Clear();

            var feedWaterSource = p.FeedWaterSource.WaterSource.Name;
            // For any pass after the first, messages name "RO Permeate" as the water source
            // instead of the project's feed source.
            if(i > 0)
                feedWaterSource = "RO Permeate";
            // The loop runs over ROFeedFlowList, so elements and the other StageTable lists must
            // hold at least that many entries.
            for (int eidx = 0; eidx < st.ROFeedFlowList.Count; eidx++)
            {
                var product = elements[eidx];

                var varWarning = warning;
                // 4-inch elements are checked against their own limit set; every other size uses
                // the default limits.
                if (product.ElementSize == 4)
                    varWarning = warning4;

                if (st.FluxList[eidx] > varWarning.MaximumElementFlux)
                {
                    // The limit is converted to the project's flux unit and rounded to one decimal
                    // before formatting.
                    msgs.Add(string.Format(_warning_fluxOver, System.Math.Round(Q_Conversion.fluxChangeForPrint(varWarning.MaximumElementFlux, p.nowUnit.Flux, false), 1), p.nowUnit.Flux, feedWaterSource));
                    isWarningCnt += 1;
                    st.FluxErrList.Add(true);
                }
                else
                {
                    st.FluxErrList.Add(false);
                }

                // ROFeedFlowErrList gets true here only; the false entry for this index is added
                // later in the concentrate check, which keeps one entry per element.
                if (st.ROFeedFlowList[eidx] > varWarning.MaximumElementFeedFlow)
                {
                    msgs.Add(string.Format(_warning_FeedOver, System.Math.Round(Q_Conversion.flowChangeForPrint(varWarning.MaximumElementFeedFlow, p.nowUnit.Flow, false), 1), Q_Conversion.flowConvert(p.nowUnit.Flow)));
                    isWarningCnt += 1;
                    st.ROFeedFlowErrList.Add(true);
                }

                if (st.ElementRecoveryList[eidx] > varWarning.MaximumElementRecovery)
                {
                    // An over-limit recovery is reported only if some element so far, this one
                    // included, has a flux flag set; otherwise it is recorded as false.
                    if((st.FluxErrList.Where(x => x == true).Count() > 0))
                    {
                        msgs.Add(string.Format(_warning_recoveryOver, System.Math.Round(varWarning.MaximumElementRecovery, 1), feedWaterSource));
                        isWarningCnt += 1;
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

                // Concentrate flow is feed minus permeate, e.g. feed 10 and permeate 1.5 give 8.5,
                // which is compared with the minimum. The count check stops a second entry being
                // added when the feed-flow check already flagged this index.
                if (st.ROFeedFlowList[eidx] - st.PermeateFlowList[eidx] < varWarning.MinimumElementConcentrageFlow)
                {
                    msgs.Add(string.Format(_warning_concMin, System.Math.Round(Q_Conversion.flowChangeForPrint(varWarning.MinimumElementConcentrageFlow, p.nowUnit.Flow, false), 1), Q_Conversion.flowConvert(p.nowUnit.Flow), feedWaterSource));
                    isWarningCnt += 1;
                    if (st.ROFeedFlowErrList.Count <= eidx)
                        st.ROFeedFlowErrList.Add(true);
                }
                else if (st.ROFeedFlowErrList.Count <= eidx)
                {
                    st.ROFeedFlowErrList.Add(false);
                }

                if (st.PolarizationList[eidx] > varWarning.MaxPolarizationIndex)
                {
                    // Polarization is warned only in the first pass and only for the two seawater
                    // types, compared case-insensitively; every other case records false.
                    if (i == 0 && watertype.ToLower() != "roperm")
                    {
                        if (watertype.ToLower() == "seawaterwell" || watertype.ToLower() == "seawatersurface")
                        {
                            msgs.Add(string.Format(_warning_concOver, System.Math.Round(varWarning.MaxPolarizationIndex, 1), feedWaterSource));
                            isWarningCnt += 1;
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
                }
                else
                {
                    st.PolarizationErrList.Add(false);
                }


                // Per-element pressure drop is compared with the per-element limit and shown in
                // the project's pressure unit.
                if (st.PressuredropList[eidx] > varWarning.Maximum_P_erElement)
                {
                    msgs.Add(string.Format(_warning_ElementDeltaP, System.Math.Round(Q_Conversion.pressureChangeForPrint(varWarning.Maximum_P_erElement, p.nowUnit.Pressure, false), 1), p.nowUnit.Pressure));
                    isWarningCnt += 1;
                    st.PressureDropErrList.Add(true);
                }
                else
                {
                    st.PressureDropErrList.Add(false);
                }
            }

            // Checked once per stage after the loop, always against the default limits, even for
            // 4-inch elements. No flag list entry is added for it.
            if (st.VesselPressureDrop_psi > warning.Maximum_P_perVessel)
            {
                msgs.Add(string.Format(_Warning_PressureDeltaP, System.Math.Round(Q_Conversion.pressureChangeForPrint(warning.Maximum_P_perVessel, p.nowUnit.Pressure, false), 1), p.nowUnit.Pressure));
                isWarningCnt += 1;
            }

            // Both states are reset first, so a stage that no longer has warnings ends with
            // isWarning false and an empty list.
            st.isWarning = false;
            st.warningMsgs = new List<string>();
            p.passList[i].StageList[j].isWarning = false;
            p.passList[i].StageList[j].warningMsgs = new List<string>();

            if (isWarningCnt > 0)
            {
                var warningMessages = new List<string>();

                foreach (var warnings in msgs)
                {
                    // Keeps the first occurrence of each message in original order, since repeated
                    // elements often produce identical text.
                    bool isWarningMsgCount = (warningMessages.LongCount(x => x == warnings) > 0);
                    if (isWarningMsgCount == false)
                        warningMessages.Add(warnings);
                }

                st.isWarning = true;
                // The StageTable keeps the full list with duplicates, while the project stage gets
                // the de-duplicated one.
                st.warningMsgs = msgs;
                p.passList[i].StageList[j].isWarning = true;
                p.passList[i].StageList[j].warningMsgs = warningMessages;
            }

            // The de-duplicated list is built again so a list is returned whether or not any
            // warning was counted; with no warnings it is empty.
            var warningsMessages = new List<string>();

            foreach (var warnings in msgs)
            {
                bool alreadyListed = (warningsMessages.LongCount(x => x == warnings) > 0);
                if (alreadyListed == false)
                    warningsMessages.Add(warnings);
            }
            
            return warningsMessages;  //  제품에서 여러줄 나열
        }
        #region cad export

        internal void setPDFImage(string imgPath)
        {
            // Stores the path for later use by the PDF output of this class.
            _pfdImgPath = imgPath;
        }
        private static readonly double _PageHeightForCut = 35138.0;

        #endregion
    }
}

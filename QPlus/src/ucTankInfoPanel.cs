/*
 * Shows one pass of a project as a stack of rows, one per ion, each with feed, adjusted-feed and
 * permeate values, and lets the user tick at most three rows. setProject picks the feed and
 * permeate compositions for the pass. In some branches it runs QCalculate on a JSON deep copy of
 * the project to get balanced ions, and it writes the resulting CO2 values back into the live
 * project before building the rows. Rows come from the addSet overloads, which place each one 23
 * pixels below the last and hook it to Row_onCheckedChanged; that handler enforces the three-tick
 * limit, and getSelectedCodes reads the ticks back. The constructor runs setLanguage, which loads
 * the limit message and ion display names from XML files under the startup folder.
 */
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System;
using System.Drawing;
using DevExpress.XtraEditors;
using QPlusLib;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using DevExpress.XtraGrid;

namespace QPlus
{
    public class ucTankInfoPanel : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Same object the caller passed to setProject; the CO2_RawWater and CO2_AdjFeed values
        /// written in setProject land in the caller's project.
        /// </summary>
        Project _project;
        /// <summary>
        /// Vertical offset for the next row; it starts at 0 and grows by 23 per row. Inside this
        /// class the name refers to this field, not to the control's inherited Top position.
        /// </summary>
        int Top = 0;

        XmlDocument _xdoc = new XmlDocument();
        /// <summary>
        /// Language file read by setLanguage; if it is absent, errorMsg stays empty and the limit
        /// popup shows no text.
        /// </summary>
        string _langFileName = Application.StartupPath + "\\lang\\default\\TankInfo.xml";
        string msg_updated = string.Empty;
        /// <summary>
        /// Text of the popup shown when a fourth row is ticked, taken from the Only3MsgPopup
        /// attribute.
        /// </summary>
        string errorMsg = string.Empty;

        /// <summary>
        /// Maps an ion code such as "Na" to its display name for the overloads that parse the row
        /// title; filled in setLanguage.
        /// </summary>
        IonNames _ionNames = new IonNames();

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Layout is built first, then setLanguage runs, so errorMsg and the ion names are ready
        /// before setProject builds any rows.
        /// </summary>
        public ucTankInfoPanel()
        {
            InitializeComponent();

            setLanguage();
        }

        /// <summary>
        /// Builds a row from an Ion object and uses the given name as is, with no lookup in
        /// _ionNames, then wires the row to the three-tick limit.
        /// </summary>
        void addSet(string name, Ion ion, bool checkedValue = false)
        {
            ucTankInfoRow tankRow = new ucTankInfoRow();
            tankRow.setString(name, ion.RawWater, ion.AdjFeedWater, ion.PermeateWater, ion.Type.ToString());
            tankRow.setChecked(checkedValue);
            tankRow.onCheckedChanged += new QPlus.ucTankInfoRow.checkedChangedHandler(Row_onCheckedChanged);

            Controls.Add(tankRow);
            // Rows sit at x=0 one under another: the first at y=0, the second at 23, the third at
            // 46.
            tankRow.Location = new System.Drawing.Point(0, Top);
            Top += 23;
        }

        /// <summary>
        /// Overload used by setProject. The name must contain '(': the text after the first '('
        /// with ')' removed becomes the code, which is looked up for the display name. For example
        /// "Carbon dioxide(CO2)" splits to "CO2)", giving code "CO2" and title "&lt;looked-up
        /// name&gt; (CO2)". A name with no '(' leaves strs one element long, and strs[1] throws
        /// IndexOutOfRangeException.
        /// </summary>
        void addSet(string name, double rawWater, double AdjFeedWater, double permeate, IonType type, bool checkedValue = false)
        {
            ucTankInfoRow tankRow = new ucTankInfoRow();
            string[] strs = name.Split('(');
            string rowCode = strs[1].Replace(")", string.Empty);
            name = $"{_ionNames.GetIonName(rowCode)} ({rowCode})";
            tankRow.setString(name, rawWater, AdjFeedWater, permeate, type.ToString());
            tankRow.setChecked(checkedValue);
            tankRow.onCheckedChanged += new QPlus.ucTankInfoRow.checkedChangedHandler(Row_onCheckedChanged);

            Controls.Add(tankRow);
            tankRow.Location = new System.Drawing.Point(0, Top);
            Top += 23;
        }

        /// <summary>
        /// Same title parsing as the overload above. For the exact name "Carbon dioxide(CO2)" it
        /// first switches the row to its CO2 type. The checkbox is disabled and onCheckedChanged is
        /// not subscribed, so such a row never takes part in the three-tick check.
        /// </summary>
        void addSet2(string name, double rawWater, double AdjFeedWater, double permeate, IonType type, bool checkedValue = false)
        {
            ucTankInfoRow tankRow = new ucTankInfoRow();
            if (name == "Carbon dioxide(CO2)") { tankRow.SetTypeCO2(); }
            string[] strs = name.Split('(');
            string rowCode = strs[1].Replace(")", string.Empty);
            name = $"{_ionNames.GetIonName(rowCode)} ({rowCode})";
            tankRow.setString(name, rawWater, AdjFeedWater, permeate, type.ToString());
            tankRow.setChecked(checkedValue);
            tankRow.checkboxEnabled(false);

            Controls.Add(tankRow);
            tankRow.Location = new System.Drawing.Point(0, Top);
            Top += 23;
        }


        /// <summary>
        /// Counts the rows, other than the one with this code, whose _showChecked is set; if three
        /// or more are found, the popup appears and the sender is unticked. Example: with Na, Ca
        /// and Cl ticked, ticking SO4 counts 3, so SO4 is cleared again. The foreach casts every
        /// child control to ucTankInfoRow, so the panel must hold nothing but rows.
        /// </summary>
        void Row_onCheckedChanged(ucTankInfoRow sender, bool checkedValue, string code)
        {
            int CheckedCount = 0;

            foreach (ucTankInfoRow control in this.Controls)
            {
                if (control._code != code && control._showChecked) CheckedCount++;
            }
            if (CheckedCount >= 3)
            {
                MessageBox.Show(errorMsg);
                sender.clearChecked();
            }


        }

        /// <summary>
        /// Copies by a Json.NET round trip, so only the members that Json.NET serializes carry
        /// over. setProject runs startIonbanceCalculate on such a copy and copies back only the
        /// values it picks.
        /// </summary>
        public static T DeepCopy<T>(T other)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                string textToSerialize = JsonConvert.SerializeObject(other);
                return JsonConvert.DeserializeObject<T>(textToSerialize);
            }
        }

        void setLanguage()
        {
            if (File.Exists(this._langFileName))
            {
                _xdoc.Load(this._langFileName);

                // Takes the first lanStrings/lang element of the file and reads its Only3MsgPopup
                // attribute.
                XmlNode node = _xdoc.SelectSingleNode("lanStrings/lang");

                errorMsg = node.Attributes["Only3MsgPopup"].Value.ToString();

            }
            string IonNamesFileName = Application.StartupPath + "\\lang\\default\\IonNames.xml";
            // The ion-name file is optional and is loaded only when present.
            if (File.Exists(IonNamesFileName))
            {
                _ionNames.LoadFile(IonNamesFileName);
            }
        }

        /// <summary>
        /// Rebuilds the panel for passList[pass_index]; pass_index must be valid in passList and
        /// passExportList, and for pass_index &gt; 0 the previous pass is read too. First the feed
        /// and CO2 values are chosen, then the permeate, then the rows are added in a fixed order,
        /// ticked where the pass's saved selectedIonTypes lists their code.
        /// </summary>
        internal void setProject(ref Project project, int pass_index)
        {
            this._project = project;
            CTankInfo tankInfo = this._project.passList[pass_index].TankInfo;
            string title = string.Empty;

            // Resetting Top and clearing the old rows makes a repeated call start again at y=0
            // instead of appending below the previous rows.
            Top = 0;
            Controls.Clear();

            ProjectExportData exportData;
            // Feed and TPer of this entry may be replaced below; the rows read them only after all
            // branches have run.
            exportData = _project.passExportList[pass_index];

            // A later pass is fed by the total permeate of the pass before it.
            if (pass_index > 0)
            {
                exportData.Feed = _project.passExportList[pass_index - 1].TPer;

                // The balance calculation runs on a copy and always with 0 as its second argument;
                // values for both pass_index-1 and pass_index are then read from that copy.
                Project _copy_Pro = DeepCopy(project);
                QCalculate qCalculate = new QCalculate();
                qCalculate.startIonbanceCalculate(ref _copy_Pro, 0);

                // When the previous pass has a target pH, this pass's raw-water CO2 is the
                // previous pass's adjusted-feed CO2.
                if (_copy_Pro.passList[pass_index - 1].Chemical.TargetpH > 0)
                {

                    this._project.passList[pass_index].CO2_RawWater = _copy_Pro.passList[pass_index - 1].CO2_AdjFeed;
                }
                // Adjusted-feed CO2 is the computed adjusted value when this pass has a target pH;
                // otherwise it equals the computed raw-water CO2.
                if (_copy_Pro.passList[pass_index].Chemical.TargetpH > 0)
                {

                    this._project.passList[pass_index].CO2_AdjFeed = _copy_Pro.passList[pass_index].CO2_AdjFeed;
                }
                else
                {
                    this._project.passList[pass_index].CO2_AdjFeed = _copy_Pro.passList[pass_index].CO2_RawWater;
                }

                // With a partial permeate split on the previous pass, the feed becomes that pass's
                // Per_TotalPPM3 instead of its TPer.
                if (this._project.passList[pass_index - 1].PermeateSplitInfo.Partial > 0 )
                {
                    exportData.Feed = this._project.passList[pass_index - 1].Per_TotalPPM3;
                }
            }

            // For the first pass with raw-water blending, the feed and both CO2 values always come
            // from a fresh calculation on a copy.
            if (pass_index == 0 && project.RawWaterBlending > 0)
            {
                Project _copy_Pro = DeepCopy(project);
                QCalculate qCalculate = new QCalculate();
                qCalculate.startIonbanceCalculate(ref _copy_Pro, 0);
                exportData.Feed = _copy_Pro.BalancedPPM;
                this._project.passList[pass_index].CO2_RawWater = _copy_Pro.passList[pass_index].CO2_RawWater;
                this._project.passList[pass_index].CO2_AdjFeed = _copy_Pro.passList[pass_index].CO2_AdjFeed;
            }
            else if(pass_index ==0)
            {
                exportData.Feed = _project.BalancedPPM;
                if (_project.BalancedPPM.TDS == 0)
                {
                    Project _copy_Pro = DeepCopy(project);
                    QCalculate qCalculate = new QCalculate();
                    qCalculate.startIonbanceCalculate(ref _copy_Pro, 0);
                    exportData.Feed = _copy_Pro.BalancedPPM;
                    // Raw-water CO2 is taken from the computed CO2 when a target pH is set, or
                    // when the adjusted-feed pH exactly equals the design pH (plain double ==);
                    // otherwise the computed CO2_RawWater is used.
                    if (_copy_Pro.passList[pass_index].Chemical.TargetpH > 0)
                    {
                        this._project.passList[pass_index].CO2_RawWater = _copy_Pro.passList[pass_index].CO2;
                    }
                    else
                    {
                        if (_project.passExportList[pass_index].AdjFeed.pH == _copy_Pro.DesignCondition.ph)
                        {

                            this._project.passList[pass_index].CO2_RawWater = _copy_Pro.passList[pass_index].CO2;
                        }
                        else
                        {
                            this._project.passList[pass_index].CO2_RawWater = _copy_Pro.passList[pass_index].CO2_RawWater;
                        }
                    }
                    this._project.passList[pass_index].CO2_AdjFeed = _copy_Pro.passList[pass_index].CO2_AdjFeed;

                }
            }




            // Permeate source, first match wins: this pass's Per_TotalPPM3 under a partial split;
            // the stored TPer after a split previous pass without bypass; the stored TPer for a
            // blended first pass; otherwise the flow-weighted average over the stages below.
            if (this._project.passList[pass_index].PermeateSplitInfo.Partial > 0 )
            {
                exportData.TPer = this._project.passList[pass_index].Per_TotalPPM3;
            }
            else if(pass_index > 0 && (this._project.passList[pass_index - 1].PermeateSplitInfo.Partial > 0 || this._project.passList[pass_index - 1].PermeateSplitInfo.Simple > 0) && !this._project.passList[pass_index - 1].PermeateSplitInfo.useBypass)
            {
                exportData.TPer = project.passExportList[pass_index].TPer;
            }
            else if (pass_index == 0 && _project.RawWaterBlending > 0)
            {
                exportData.TPer = project.passExportList[pass_index].TPer;
            }
            else
            {
                // The stages are averaged only when the stored permeate has TDS above 0; otherwise
                // TPer stays as stored.
                if (exportData.TPer.TDS > 0)
                {
                    _Ioncomposition IonSum = new _Ioncomposition();
                    double sumFlow = 0;

                    // Each ion is weighted by the stage permeate flow in display units. Example:
                    // stage 1 at 100 with Na 2 and stage 2 at 50 with Na 5 give (200 + 250) / 150
                    // = 3.0. StageList sets the stage count, so stageTableList and QFlowDataList
                    // need at least that many entries. A total flow of 0 makes the double
                    // divisions below yield NaN or infinity.
                    for (int q = 1; q <= _project.passList[pass_index].StageList.Count; q++)
                    {
                        double _sumFlow = Q_Conversion.flowChangeForPrint(_project.passExportList[pass_index].stageTableList[q - 1].PermeateFlow_gpd, _project.nowUnit.Flow);
                        sumFlow += _sumFlow;
                        IonSum.NH4 += _project.passExportList[pass_index].QFlowDataList[q - 1].Per.NH4 * _sumFlow;
                        IonSum.Na += _project.passExportList[pass_index].QFlowDataList[q - 1].Per.Na * _sumFlow;
                        IonSum.K += _project.passExportList[pass_index].QFlowDataList[q - 1].Per.K * _sumFlow;
                        IonSum.Mg += _project.passExportList[pass_index].QFlowDataList[q - 1].Per.Mg * _sumFlow;
                        IonSum.Ca += _project.passExportList[pass_index].QFlowDataList[q - 1].Per.Ca * _sumFlow;
                        IonSum.Sr += _project.passExportList[pass_index].QFlowDataList[q - 1].Per.Sr * _sumFlow;
                        IonSum.Ba += _project.passExportList[pass_index].QFlowDataList[q - 1].Per.Ba * _sumFlow;
                        IonSum.Fe += _project.passExportList[pass_index].QFlowDataList[q - 1].Per.Fe * _sumFlow;
                        IonSum.PO4 += _project.passExportList[pass_index].QFlowDataList[q - 1].Per.PO4 * _sumFlow;
                        IonSum.F += _project.passExportList[pass_index].QFlowDataList[q - 1].Per.F * _sumFlow;
                        IonSum.Cl += _project.passExportList[pass_index].QFlowDataList[q - 1].Per.Cl * _sumFlow;
                        IonSum.SO4 += _project.passExportList[pass_index].QFlowDataList[q - 1].Per.SO4 * _sumFlow;
                        IonSum.NO3 += _project.passExportList[pass_index].QFlowDataList[q - 1].Per.NO3 * _sumFlow;
                        IonSum.CO3 += _project.passExportList[pass_index].QFlowDataList[q - 1].Per.CO3 * _sumFlow;
                        IonSum.HCO3 += _project.passExportList[pass_index].QFlowDataList[q - 1].Per.HCO3 * _sumFlow;
                        IonSum.B += _project.passExportList[pass_index].QFlowDataList[q - 1].Per.B * _sumFlow;
                        IonSum.Br += _project.passExportList[pass_index].QFlowDataList[q - 1].Per.Br * _sumFlow;
                        IonSum.SiO2 += _project.passExportList[pass_index].QFlowDataList[q - 1].Per.SiO2 * _sumFlow;
                        IonSum.TDS += _project.passExportList[pass_index].QFlowDataList[q - 1].Per.TDS * _sumFlow;
                        IonSum.pH += _project.passExportList[pass_index].QFlowDataList[q - 1].Per.pH * _sumFlow;

                    }


                    _Ioncomposition Permeate = new _Ioncomposition();

                    Permeate.NH4 = IonSum.NH4 / sumFlow;
                    Permeate.Na = IonSum.Na / sumFlow;
                    Permeate.K = IonSum.K / sumFlow;
                    Permeate.Mg = IonSum.Mg / sumFlow;
                    Permeate.Ca = IonSum.Ca / sumFlow;
                    Permeate.Sr = IonSum.Sr / sumFlow;
                    Permeate.Ba = IonSum.Ba / sumFlow;
                    Permeate.Fe = IonSum.Fe / sumFlow;
                    Permeate.F = IonSum.F / sumFlow;
                    Permeate.Cl = IonSum.Cl / sumFlow;
                    Permeate.SO4 = IonSum.SO4 / sumFlow;
                    Permeate.NO3 = IonSum.NO3 / sumFlow;
                    Permeate.Br = IonSum.Br / sumFlow;
                    Permeate.CO3 = IonSum.CO3 / sumFlow;
                    Permeate.HCO3 = IonSum.HCO3 / sumFlow;
                    Permeate.B = IonSum.B / sumFlow;
                    Permeate.PO4 = IonSum.PO4 / sumFlow;
                    Permeate.SiO2 = IonSum.SiO2 / sumFlow;
                    // CO2 is not averaged: pass 0 keeps the stored permeate CO2, and later passes
                    // take the CO2 set above, rounded to two decimals.
                    if (pass_index == 0)
                    {
                        Permeate.CO2 = _project.passExportList[pass_index].TPer.CO2;
                    }
                    else
                    {

                        if (_project.passList[pass_index].Chemical.TargetpH > 0)
                        {
                            Permeate.CO2 = Math.Round(_project.passList[pass_index].CO2_AdjFeed, 2);
                        }
                        else
                        {
                            Permeate.CO2 = Math.Round(_project.passList[pass_index].CO2_RawWater, 2);
                        }

                    }
                    Permeate.TDS = IonSum.TDS / sumFlow;
                    
                    // pH is averaged by flow like the ion values, then rounded to two decimals.
                    Permeate.pH = Math.Round(IonSum.pH / sumFlow,2);

                    exportData.TPer = Permeate;
                }
            }
            // The TDS row comes first. Its ticked branch takes the feed TDS from
            // Q_Functions.GetTDS(Feed); the unticked branch uses the stored Feed.TDS. Both use
            // GetAdjustedTDS for the adjusted feed.
            title = string.Format("{0}", tankInfo.IonCodeToName(IonType.TDS.ToString()));

            if (isCheck("TDS", this._project.passList[pass_index].TankInfo.selectedIonTypes))
            {
                addSet(title, Q_Functions.GetTDS(exportData.Feed), Q_Functions.GetAdjustedTDS(exportData.AdjFeed), exportData.TPer.TDS, IonType.TDS, true);
            }
            else
            {
                addSet(title, exportData.Feed.TDS, Q_Functions.GetAdjustedTDS(exportData.AdjFeed), exportData.TPer.TDS, IonType.TDS);
            }

            // An exception while building the NH4 row is shown in a popup, and the remaining rows
            // are still built.
            try
            {
                title = string.Format("{0}", tankInfo.IonCodeToName(IonType.NH4.ToString()));
                if (isCheck("NH4", this._project.passList[pass_index].TankInfo.selectedIonTypes))
                {
                    addSet(title, exportData.Feed.NH4, exportData.AdjFeed.NH4, exportData.TPer.NH4, IonType.NH4, true);
                }
                else
                {
                    addSet(title, exportData.Feed.NH4, exportData.AdjFeed.NH4, exportData.TPer.NH4, IonType.NH4, false);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // The remaining ion rows follow in a fixed order, each ticked when its code appears in
            // the pass's saved selection.
            title = string.Format("{0}", tankInfo.IonCodeToName(IonType.Na.ToString()));
            if (isCheck("Na", this._project.passList[pass_index].TankInfo.selectedIonTypes))
            {
                addSet(title, exportData.Feed.Na, exportData.AdjFeed.Na, exportData.TPer.Na, IonType.Na, true);
            }
            else
            {
                addSet(title, exportData.Feed.Na, exportData.AdjFeed.Na, exportData.TPer.Na, IonType.Na);
            }

            title = string.Format("{0}", tankInfo.IonCodeToName(IonType.K.ToString()));
            if (isCheck("K", this._project.passList[pass_index].TankInfo.selectedIonTypes))
            {
                addSet(title, exportData.Feed.K, exportData.AdjFeed.K, exportData.TPer.K, IonType.K, true);
            }
            else
            {
                addSet(title, exportData.Feed.K, exportData.AdjFeed.K, exportData.TPer.K, IonType.K);
            }
            title = string.Format("{0}", tankInfo.IonCodeToName(IonType.Mg.ToString()));
            if (isCheck("Mg", this._project.passList[pass_index].TankInfo.selectedIonTypes))
            {
                addSet(title, exportData.Feed.Mg, exportData.AdjFeed.Mg, exportData.TPer.Mg, IonType.Mg, true);
            }
            else
            {
                addSet(title, exportData.Feed.Mg, exportData.AdjFeed.Mg, exportData.TPer.Mg, IonType.Mg);
            }
            title = string.Format("{0}", tankInfo.IonCodeToName(IonType.Ca.ToString()));
            if (isCheck("Ca", this._project.passList[pass_index].TankInfo.selectedIonTypes))
            {
                addSet(title, exportData.Feed.Ca, exportData.AdjFeed.Ca, exportData.TPer.Ca, IonType.Ca, true);
            }
            else
            {
                addSet(title, exportData.Feed.Ca, exportData.AdjFeed.Ca, exportData.TPer.Ca, IonType.Ca);
            }
            title = string.Format("{0}", tankInfo.IonCodeToName(IonType.Sr.ToString()));
            if (isCheck("Sr", this._project.passList[pass_index].TankInfo.selectedIonTypes))
            {
                addSet(title, exportData.Feed.Sr, exportData.AdjFeed.Sr, exportData.TPer.Sr, IonType.Sr, true);
            }
            else
            {
                addSet(title, exportData.Feed.Sr, exportData.AdjFeed.Sr, exportData.TPer.Sr, IonType.Sr);
            }
            title = string.Format("{0}", tankInfo.IonCodeToName(IonType.Ba.ToString()));
            if (isCheck("Ba", this._project.passList[pass_index].TankInfo.selectedIonTypes))
            {
                addSet(title, exportData.Feed.Ba, exportData.AdjFeed.Ba, exportData.TPer.Ba, IonType.Ba, true);
            }
            else
            {
                addSet(title, exportData.Feed.Ba, exportData.AdjFeed.Ba, exportData.TPer.Ba, IonType.Ba);
            }
            title = string.Format("{0}", tankInfo.IonCodeToName(IonType.F.ToString()));
            if (isCheck("F", this._project.passList[pass_index].TankInfo.selectedIonTypes))
            {
                addSet(title, exportData.Feed.F, exportData.AdjFeed.F, exportData.TPer.F, IonType.F, true);
            }
            else
            {
                addSet(title, exportData.Feed.F, exportData.AdjFeed.F, exportData.TPer.F, IonType.F);
            }
            title = string.Format("{0}", tankInfo.IonCodeToName(IonType.Cl.ToString()));
            if (isCheck("Cl", this._project.passList[pass_index].TankInfo.selectedIonTypes))
            {
                addSet(title, exportData.Feed.Cl, exportData.AdjFeed.Cl, exportData.TPer.Cl, IonType.Cl, true);
            }
            else
            {
                addSet(title, exportData.Feed.Cl, exportData.AdjFeed.Cl, exportData.TPer.Cl, IonType.Cl);
            }
            title = string.Format("{0}", tankInfo.IonCodeToName(IonType.SO4.ToString()));
            if (isCheck("SO4", this._project.passList[pass_index].TankInfo.selectedIonTypes))
            {
                addSet(title, exportData.Feed.SO4, exportData.AdjFeed.SO4, exportData.TPer.SO4, IonType.SO4, true);
            }
            else
            {
                addSet(title, exportData.Feed.SO4, exportData.AdjFeed.SO4, exportData.TPer.SO4, IonType.SO4);
            }
            title = string.Format("{0}", tankInfo.IonCodeToName(IonType.NO3.ToString()));
            if (isCheck("NO3", this._project.passList[pass_index].TankInfo.selectedIonTypes))
            {
                addSet(title, exportData.Feed.NO3, exportData.AdjFeed.NO3, exportData.TPer.NO3, IonType.NO3, true);
            }
            else
            {
                addSet(title, exportData.Feed.NO3, exportData.AdjFeed.NO3, exportData.TPer.NO3, IonType.NO3);
            }
            title = string.Format("{0}", tankInfo.IonCodeToName(IonType.CO3.ToString()));
            if (isCheck("CO3", this._project.passList[pass_index].TankInfo.selectedIonTypes))
            {
                addSet(title, exportData.Feed.CO3, exportData.AdjFeed.CO3, exportData.TPer.CO3, IonType.CO3, true);
            }
            else
            {
                addSet(title, exportData.Feed.CO3, exportData.AdjFeed.CO3, exportData.TPer.CO3, IonType.CO3);
            }
            title = string.Format("{0}", tankInfo.IonCodeToName(IonType.HCO3.ToString()));
            if (isCheck("HCO3", this._project.passList[pass_index].TankInfo.selectedIonTypes))
            {
                addSet(title, exportData.Feed.HCO3, exportData.AdjFeed.HCO3, exportData.TPer.HCO3, IonType.HCO3, true);
            }
            else
            {
                addSet(title, exportData.Feed.HCO3, exportData.AdjFeed.HCO3, exportData.TPer.HCO3, IonType.HCO3);
            }
            title = string.Format("{0}", tankInfo.IonCodeToName(IonType.B.ToString()));
            if (isCheck("B", this._project.passList[pass_index].TankInfo.selectedIonTypes))
            {
                addSet(title, exportData.Feed.B, exportData.AdjFeed.B, exportData.TPer.B, IonType.B, true);
            }
            else
            {
                addSet(title, exportData.Feed.B, exportData.AdjFeed.B, exportData.TPer.B, IonType.B);
            }
            title = string.Format("{0}", tankInfo.IonCodeToName(IonType.Br.ToString()));
            if (isCheck("Br", this._project.passList[pass_index].TankInfo.selectedIonTypes))
            {
                addSet(title, exportData.Feed.Br, exportData.AdjFeed.Br, exportData.TPer.Br, IonType.Br, true);
            }
            else
            {
                addSet(title, exportData.Feed.Br, exportData.AdjFeed.Br, exportData.TPer.Br, IonType.Br);
            }
            title = string.Format("{0}", tankInfo.IonCodeToName(IonType.SiO2.ToString()));
            if (isCheck("SiO2", this._project.passList[pass_index].TankInfo.selectedIonTypes))
            {
                addSet(title, exportData.Feed.SiO2, exportData.AdjFeed.SiO2, exportData.TPer.SiO2, IonType.SiO2, true);
            }
            else
            {
                addSet(title, exportData.Feed.SiO2, exportData.AdjFeed.SiO2, exportData.TPer.SiO2, IonType.SiO2);
            }

            // The CO2 row ends the panel and takes its values from the pass rather than from
            // exportData. With a target pH it shows raw, adjusted, adjusted. Otherwise, when the
            // adjusted-feed pH equals the design pH, it shows raw, CO2, CO2, and in all other
            // cases the raw value three times.
            if (isCheck("CO2", this._project.passList[pass_index].TankInfo.selectedIonTypes))
            {
                if (_project.passList[pass_index].Chemical.TargetpH > 0)
                {
                    addSet("Carbon dioxide(CO2)", _project.passList[pass_index].CO2_RawWater, _project.passList[pass_index].CO2_AdjFeed, _project.passList[pass_index].CO2_AdjFeed, IonType.CO2, true);
                }
                else
                {
                    if (_project.passExportList[pass_index].AdjFeed.pH == _project.DesignCondition.ph)
                    {
                        addSet("Carbon dioxide(CO2)", _project.passList[pass_index].CO2_RawWater, _project.passList[pass_index].CO2, _project.passList[pass_index].CO2, IonType.CO2, true);
                    }
                    else
                    {
                        addSet("Carbon dioxide(CO2)", _project.passList[pass_index].CO2_RawWater, _project.passList[pass_index].CO2_RawWater, _project.passList[pass_index].CO2_RawWater, IonType.CO2, true);
                    }
                }

            }
            else
            {
                if (_project.passList[pass_index].Chemical.TargetpH > 0)
                {
                    addSet("Carbon dioxide(CO2)", _project.passList[pass_index].CO2_RawWater, _project.passList[pass_index].CO2_AdjFeed, _project.passList[pass_index].CO2_AdjFeed, IonType.CO2);
                }
                else
                {
                    if (_project.passExportList[pass_index].AdjFeed.pH == _project.DesignCondition.ph)
                    {
                        addSet("Carbon dioxide(CO2)", _project.passList[pass_index].CO2_RawWater, _project.passList[pass_index].CO2, _project.passList[pass_index].CO2, IonType.CO2);
                    }
                    else
                    {
                        addSet("Carbon dioxide(CO2)", _project.passList[pass_index].CO2_RawWater, _project.passList[pass_index].CO2_RawWater, _project.passList[pass_index].CO2_RawWater, IonType.CO2);
                    }
                }

            }
        }
        /// <summary>
        /// Removes every row but leaves Top unchanged; setProject resets Top itself before
        /// rebuilding.
        /// </summary>
        void clearRows()
        {
            this.Controls.Clear();
        }
        /// <summary>
        /// Linear, case-sensitive exact match of the code against the saved selection.
        /// </summary>
        bool isCheck(string code, string[] selectedIonTypes)
        {
            for (int i = 0; i < selectedIonTypes.Length; i++)
            {
                if (selectedIonTypes[i] == code) return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the codes of ticked rows in panel order in a fixed three-slot array; unused
        /// slots stay null. Relies on no more than three rows being ticked, since a fourth would
        /// overrun the array.
        /// </summary>
        internal string[] getSelectedCodes()
        {
            string[] codes = new string[3];
            int index = 0;
            foreach (ucTankInfoRow tankRow in Controls)
            {
                if (tankRow._showChecked)
                {
                    codes[index] = tankRow._code.ToString();
                    index++;
                }
            }
            return codes;
        }

        /// <summary>
        /// Disposes the designer component container, if one was created, before the base control
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: 12-pixel Segoe UI, no automatic scaling and a fixed starting size; rows
        /// are added later by setProject.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.Name = "ucTankInfoPanel";
            this.Size = new System.Drawing.Size(1147, 698);
            this.ResumeLayout(false);
        }
    }
}

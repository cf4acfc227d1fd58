/*
 * Backs the design-condition side panel: it captions its controls from language data, copies feed
 * water, temperature, pH, membrane age and flow-rate entries onto the shared _project, and asks
 * _parent to redraw. Flow rates are solved pass by pass through Q_Functions.Flowrate:
 * flowRateCalculate fills pass 1 and the pass 2 feed, flowRateCalculate2 feeds pass 2 with pass 1
 * permeate less a split, and flowRateCalculate3 does the same for pass 3. Average flux comes from
 * QCalculate run on a JSON deep copy of the project. updateProject runs these in that order under
 * _isWriting, and the checkbox handlers return while that flag is set.
 */
using QPlusLib;
using System;
using System.Linq;
using System.Windows.Forms;

namespace QPlus
{
    public partial class ucDesignConditionLeftbox : UserControl
    {
        /// <summary>
        /// Relabels the panel from one language node, each call pairing a control with a key. The
        /// pass 2 flow-rate rows follow the pass 1 pattern with a 2ndPassInfo key. How a key
        /// missing from node is handled rests with LanguageSupporter.changeText.
        /// </summary>
        internal void setLanguageNode(System.Xml.XmlNode node)
        {
            LanguageSupporter.changeText(lblDesignCondition, node, "Main_DesignCondition_Title");

            LanguageSupporter.changeText(lblFeedWatertitle, node, "Main_DesignCondition_FeedWaterInfo_Title");
            LanguageSupporter.changeText(lblTemp, node, "Main_DesignCondition_FeedWaterInfo_Temperature");
            LanguageSupporter.changeText(lblpH, node, "Main_DesignCondition_FeedWaterInfo_pH");
            LanguageSupporter.changeText(btnHysteresis, node, "Main_DesignCondition_FeedWaterInfo_hysteresis");

            LanguageSupporter.changeText(lblMembraneage, node, "Main_DesignCondition_MembraneAgeInfo_Title");
            LanguageSupporter.changeText(lbl_1stPass, node, "Main_DesignCondition_MembraneAgeInfo_1stPass");
            LanguageSupporter.changeText(lbl_2ndPass, node, "Main_DesignCondition_MembraneAgeInfo_2ndPass");

            LanguageSupporter.changeText(lblFlowRate, node, "Main_DesignCondition_FlowRateInfo_Title");

            // The system block title key has no FlowRateInfo prefix while its four rows do, so the
            // title and its rows come from two key groups.
            LanguageSupporter.changeText(lblSystem,             node, "Main_DesignCondition_SystemInfo_Title");
            LanguageSupporter.changeText(lbl_sysfeed,           node, "Main_DesignCondition_FlowRateInfo_SystemInfo_FeedFlow");
            LanguageSupporter.changeText(lbl_syspermeate,       node, "Main_DesignCondition_FlowRateInfo_SystemInfo_PermeateFlow");
            LanguageSupporter.changeText(lbl_sysconc,           node, "Main_DesignCondition_FlowRateInfo_SystemInfo_ConcentrateFlow");
            LanguageSupporter.changeText(lbl_sysrec,            node, "Main_DesignCondition_FlowRateInfo_SystemInfo_Recovery");

            LanguageSupporter.changeText(lbl_1stPass_2,         node, "Main_DesignCondition_FlowRateInfo_1stPassInfo_Title");
            LanguageSupporter.changeText(lbl_2ndPass_2,         node, "Main_DesignCondition_FlowRateInfo_2ndPassInfo_Title");
            LanguageSupporter.changeText(lbl_feed,              node, "Main_DesignCondition_FlowRateInfo_1stPassInfo_FeedFlow");
            LanguageSupporter.changeText(lbl_feed2,             node, "Main_DesignCondition_FlowRateInfo_2ndPassInfo_FeedFlow");
            LanguageSupporter.changeText(lbl_permeate,          node, "Main_DesignCondition_FlowRateInfo_1stPassInfo_PermeateFlow");
            LanguageSupporter.changeText(lbl_permeate2,         node, "Main_DesignCondition_FlowRateInfo_2ndPassInfo_PermeateFlow");
            LanguageSupporter.changeText(lbl_conc,              node, "Main_DesignCondition_FlowRateInfo_1stPassInfo_ConcentrateFlow");
            LanguageSupporter.changeText(lbl_conc2,             node, "Main_DesignCondition_FlowRateInfo_2ndPassInfo_ConcentrateFlow");
            LanguageSupporter.changeText(lbl_rec,               node, "Main_DesignCondition_FlowRateInfo_1stPassInfo_Recovery");
            LanguageSupporter.changeText(lbl_rec2,              node, "Main_DesignCondition_FlowRateInfo_2ndPassInfo_Recovery");
            LanguageSupporter.changeText(lbl_flux,              node, "Main_DesignCondition_FlowRateInfo_1stPassInfo_AvgFlux");
            LanguageSupporter.changeText(lbl_flux2,             node, "Main_DesignCondition_FlowRateInfo_2ndPassInfo_AvgFlux");

            // The unit and language buttons take top-level Main_ keys rather than DesignCondition
            // ones.
            LanguageSupporter.changeText(btn_unit, node, "Main_UnitConversion");
            LanguageSupporter.changeText(btnLanguage, node, "Main_Language");
            LanguageSupporter.changeText(btnWaterSource, node, "Main_DesignCondition_WaterSource");
            LanguageSupporter.changeText(btnWaterType, node, "Main_DesignCondition_WaterType");
        }

        private void txt_1stFlowRatePermeate_EditValueChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Save button: commits every editor on the panel through updateProject.
        /// </summary>
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            updateProject();
        }

        /// <summary>
        /// Commits the whole panel to _project. It solves pass 1, then passes 2 and 3 only when
        /// their usePass is set, copies water type, temperature, pH, membrane ages and flows from
        /// the editors, zeroes the stored energy total and has _parent refresh. passList is indexed
        /// up to 2, so it needs at least three entries. A Double.Parse on an empty or non-numeric
        /// editor throws out of this method, and the finally block still clears _isWriting.
        /// </summary>
        public void updateProject()
        {
            // Average flux of all three passes is cleared before the re-entry guard, so even a
            // nested call that returns at once leaves them at zero. The solvers below refill them
            // only when their flux step succeeds.
            _project.passList[0].AverageFlux = 0;
            _project.passList[1].AverageFlux = 0;
            _project.passList[2].AverageFlux = 0;
            Console.WriteLine("leftpanel updateProject called");
            // Re-entry guard: while it is set, a nested call and the checkbox handlers return
            // without writing.
            if (_isWriting) return;
            _isWriting = true;
            try
            {
                Console.WriteLine("leftpanel updateProject called2");

                // flowRateCalculate reads the DesignCondition use flags as they stand now, before
                // the checked boxes below set them. It also rewrites the pass 1 editors that the
                // later Parse calls read.
                flowRateCalculate(null, null);

                // These blocks only ever turn a flag on. Turning one off happens in the matching
                // CheckedChanged handler.
                if (chkFeed.Checked)
                {
                    _project.DesignCondition.useFeed = true;
                }
                if (chkPermeate.Checked)
                {
                    _project.DesignCondition.usePermeate = true;
                }
                if (chkConcentrate.Checked)
                {
                    _project.DesignCondition.useConcentrate = true;
                }
                if (chkRecovery.Checked)
                {
                    _project.DesignCondition.useRecovery = true;
                }

                // Pass 2 relies on the pass 1 permeate that flowRateCalculate has just stored.
                if (_project.passList[1].usePass)
                {
                    flowRateCalculate2(null, null);
                }

                // The pass 2 flags are set after flowRateCalculate2 has run, so a newly checked
                // box reaches that solver on the next update.
                if (chkPermeate2.Checked)
                {
                    _project.DesignCondition.usePermeate2 = true;
                }
                if (chkConcentrate2.Checked)
                {
                    _project.DesignCondition.useConcentrate2 = true;
                }
                if (chkRecovery2.Checked)
                {
                    _project.DesignCondition.useRecovery2 = true;
                }

                // Pass 3 takes pass 2 permeate as its feed, so it runs after pass 2.
                if (_project.passList[2].usePass)
                {
                    flowRateCalculate3(null, null);
                }

                // Water type is matched by display name in editWaterTypeList. A missing selection,
                // a failed cast or no match (First throws) is swallowed, and the previous
                // WaterType stays.
                try
                {
                    var selectedItem = (System.Web.UI.WebControls.ListItem)cbWaterTypeList.SelectedItem;
                    _project.FeedWaterSource.WaterType = _project.editWaterTypeList.Where(x => x.Name == selectedItem.Text).First<waterType>();
                    _project.FeedWaterSource.WaterType.setIons();
                }
                catch{ }


                // Temperature is always stored in Celsius. A Fahrenheit entry goes through
                // Q_Conversion.FtoC first.
                if (_project.nowUnit.temperature == TempType.C)
                {
                    _project.DesignCondition.temperature = Double.Parse(txtTemp.EditValue.ToString()); 
                }
                else
                {
                    _project.DesignCondition.temperature = Q_Conversion.FtoC(Double.Parse(txtTemp.EditValue.ToString()));
                }


                // pH is read from Text rather than EditValue and is not unit-converted.
                _project.DesignCondition.ph = Double.Parse(txtpH.Text);

                // Pass 1 membrane age must be present, because a null EditValue throws on
                // ToString. An empty pass 2 box stores 0 instead.
                _project.passList[0].MembraneAge = Q_Conversion.doubleParse(txtMembraneAge1.EditValue.ToString());
                if (txtMembraneAge2.EditValue == null)
                {
                    _project.passList[1].MembraneAge = 0;
                }
                else
                {
                    _project.passList[1].MembraneAge = Q_Conversion.doubleParse(txtMembraneAge2.EditValue.ToString());
                }
                //1pass
                _project.passList[0].Recovery = Q_Conversion.doubleParse(txt_Rec_1.EditValue.ToString());
                // An empty pass 2 box is skipped, here and further down, and keeps the stored value.
                if (txt_Rec_2.EditValue != null)
                {
                    _project.passList[1].Recovery = Q_Conversion.doubleParse(txt_Rec_2.EditValue.ToString());
                }

                // Flows are converted from the display unit to the stored unit by
                // flowChangeForSave. These reads overwrite what flowRateCalculate stored with the
                // editor values it wrote back, or with the raw entries when it returned early.
                _project.passList[0].PermeateFlow = Q_Conversion.flowChangeForSave(Double.Parse(txt_Permeate_1.EditValue.ToString()), _project.nowUnit.Flow);
                _project.passList[0].FeedFlow = Q_Conversion.flowChangeForSave(Double.Parse(txt_Feed_1.EditValue.ToString()), _project.nowUnit.Flow);
                _project.passList[0].ConcentrateFlow = Q_Conversion.flowChangeForSave(Double.Parse(txt_Conc_1.EditValue.ToString()), _project.nowUnit.Flow);
                // Recovery is read a second time with Double.Parse, replacing the value set by
                // Q_Conversion.doubleParse above. After a solve the editor holds the value rounded
                // to two decimals, so that rounded value is what gets stored.
                _project.passList[0].Recovery = Double.Parse(txt_Rec_1.EditValue.ToString());

                //2pass
                _project.passList[1].FeedFlow = _project.passList[0].PermeateFlow;
                // The line above sets pass 2 feed to the whole pass 1 permeate. This replaces the
                // feed that flowRateCalculate and flowRateCalculate2 computed after the split
                // deduction.
                if (txt_Permeate_2.EditValue != null) _project.passList[1].PermeateFlow = Q_Conversion.flowChangeForSave(Double.Parse(txt_Permeate_2.EditValue.ToString()), _project.nowUnit.Flow);
                if (txt_Rec_2.EditValue != null) _project.passList[1].Recovery = Double.Parse(txt_Rec_2.EditValue.ToString());
                if (txt_Conc_2.EditValue != null) _project.passList[1].ConcentrateFlow = Q_Conversion.flowChangeForSave(Double.Parse(txt_Conc_2.EditValue.ToString()), _project.nowUnit.Flow);

                // Pass 3 feed follows pass 2 permeate, either just read from its editor or left
                // from before when that box is empty. This replaces the value flowRateCalculate3
                // set.
                _project.passList[2].FeedFlow = _project.passList[1].PermeateFlow;


                //firstStep
                _project.SystemVariables.SysPermeateFlow = Q_Conversion.flowChangeForSave(Double.Parse(txt_Sys_Permeate_1.EditValue.ToString()), _project.nowUnit.Flow);
                // System-level totals come from their own editors and are converted like the pass
                // flows. Recovery is stored as typed.
                _project.SystemVariables.SysFeedFlow = Q_Conversion.flowChangeForSave(Double.Parse(txt_Sys_Feed_1.EditValue.ToString()), _project.nowUnit.Flow);
                _project.SystemVariables.SysConcentrateFlow = Q_Conversion.flowChangeForSave(Double.Parse(txt_Sys_Conc_1.EditValue.ToString()), _project.nowUnit.Flow);
                _project.SystemVariables.SysRecovery = Double.Parse(txt_Sys_Rec_1.EditValue.ToString());

                // The energy total is zeroed whenever inputs are committed, as in every handler
                // below that changes a design value.
                _project.energyEfficiency.TotalEnergy_kwh = 0;

                // The parent refresh runs only after all fields are written, so it sees one
                // consistent set of inputs.
                _parent.updateProjectBoxAllControls();

                _parent.updateControlsProjectInfo();
            }
            finally
            {
                // Cleared in finally, so a parse exception above does not leave later updates and
                // the checkbox handlers blocked.
                _isWriting = false;
            }
        }

        /// <summary>
        /// Stores the main form that btnUnit_Click later hands to the unit dialog.
        /// </summary>
        internal void setLanguageParent(frmMain p)
        {
            this._languageParent = p;
        }
        /// <summary>
        /// Reads the I02 and Global elements of the parent's xdoc and sets captions from named
        /// attributes. When several elements match, the last one's values win. A missing attribute
        /// raises NullReferenceException, which is caught below; captions set before it keep their
        /// new text.
        /// </summary>
        private void setLanguageText(frmMain p)
        {
            this._languageParent = p;
            System.Xml.XmlNodeList i02Nodes = _languageParent.xdoc.SelectNodes("lanStrings/I02");
            System.Xml.XmlNodeList globalNodes = _languageParent.xdoc.SelectNodes("lanStrings/Global");
            try
            {
                foreach (System.Xml.XmlElement node in i02Nodes)
                {
                    lblDesignCondition.Text     = node.Attributes["lblDesignCondition"].Value.ToString();
                    // The water type combo's text takes the feed water type caption.
                    cbWaterTypeList.Text        = node.Attributes["lblFeedWaterType"].Value.ToString();
                    lblTemp.Text                = node.Attributes["lblTemp"].Value.ToString();
                    lblMembraneage.Text         = node.Attributes["lblMembraneage"].Value.ToString();
                    lbl_1stPass.Text            = node.Attributes["lbl_1stPass"].Value.ToString();
                    lbl_2ndPass.Text            = node.Attributes["lbl_2ndPass"].Value.ToString();
                    lblFlowRate.Text            = node.Attributes["lblFlowRate"].Value.ToString();
                    // The flow-rate pass headers reuse the membrane-age pass captions lbl_1stPass
                    // and lbl_2ndPass.
                    lbl_1stPass_2.Text          = node.Attributes["lbl_1stPass"].Value.ToString();
                    lbl_feed.Text               = node.Attributes["lbl_feed"].Value.ToString();
                    lbl_permeate.Text           = node.Attributes["lbl_permeate"].Value.ToString();
                    lbl_conc.Text               = node.Attributes["lbl_concentrate"].Value.ToString();
                    lbl_rec.Text                = node.Attributes["lbl_recovery"].Value.ToString();
                    lbl_2ndPass_2.Text          = node.Attributes["lbl_2ndPass"].Value.ToString();
                    lbl_permeate2.Text          = node.Attributes["lbl_permeate"].Value.ToString();
                    lbl_rec2.Text               = node.Attributes["lbl_recovery"].Value.ToString();
                    // This path leaves the water source and water type buttons with no caption.
                    btnWaterSource.Text         = string.Empty;
                    btnWaterType.Text           = string.Empty;
                }
                foreach (System.Xml.XmlElement node in globalNodes)
                {
                    // Global holds the button captions: btnUpdate takes btn_save and btnUnit takes
                    // btn_cancel.
                    this.btnUpdate.Text     = node.Attributes["btn_save"].Value.ToString();
                    this.btnUnit.Text       = node.Attributes["btn_cancel"].Value.ToString();
                }

            }
            catch (Exception e)
            {
                // Any failure is shown as the full exception text prefixed with two slashes.
                MessageBox.Show("//" + e.ToString());
            }
        }

        /// <summary>
        /// Opens the unit dialog modally with the language form, the main form and this panel.
        /// _languageParent is whatever setLanguageParent or setLanguageText last stored, or null if
        /// neither has run.
        /// </summary>
        private void btnUnit_Click(object sender, EventArgs e)
        {
            frmUnitcs formunit = new frmUnitcs();
            formunit.SetLanguageAndParent(_languageParent, _parent, this);
            formunit.ShowDialog();
        }

        /// <summary>
        /// Toggles the panel between a 31-pixel strip showing only the fold button and a 196-pixel
        /// full view. Any width above 31 counts as expanded, so a width of 31 or less expands on
        /// the next click.
        /// </summary>
        private void btnFolded_Click(object sender, EventArgs e)
        {
            if (this.Width > 31)
            {
                this.Width = 31;
                this.btnFolded.Image = global::QPlus.Properties.Resources.leftFoldedBtn_open;
                // Docking left lets the button fill the narrow strip. It is undocked again on
                // expand.
                btnFolded.Dock = DockStyle.Left;
                panel_ALL.Visible = false;
                lblFeedWatertitle.Visible = false;
                lblDesignCondition.Visible = false;
            }
            else
            {
                this.Width = 196;
                this.btnFolded.Image = global::QPlus.Properties.Resources.leftFoldedBtn;
                panel_ALL.Visible = true;
                btnFolded.Dock = DockStyle.None;
                lblFeedWatertitle.Visible = true;
                lblDesignCondition.Visible = true;
            }
        }

        /// <summary>
        /// Hysteresis button: opens the parent's maximum temperature window.
        /// </summary>
        private void btnHysteresis_Click(object sender, EventArgs e)
        {
            _parent.showMaxtempwindow();
        }

        /// <summary>
        /// Commits only the temperature when the box loses focus, with the same Celsius conversion
        /// as updateProject. It does not check _isWriting and throws on an empty or non-numeric
        /// box. It refreshes only the project box controls, not updateControlsProjectInfo.
        /// </summary>
        private void txtTemp_Leave(object sender, EventArgs e)
        {
            if (_project.nowUnit.temperature == TempType.C)
            {
                _project.DesignCondition.temperature = Double.Parse(txtTemp.EditValue.ToString());
            }
            else
            {
                _project.DesignCondition.temperature = Q_Conversion.FtoC(Double.Parse(txtTemp.EditValue.ToString()));
            }

            _project.energyEfficiency.TotalEnergy_kwh = 0;

            _parent.updateProjectBoxAllControls();
        }

        private void txtTemp_EditValueChanged(object sender, EventArgs e)
        {
        }

        private void txtpH_EditValueChanged(object sender, EventArgs e)
        {

        }

        private void txtMembraneAge1_EditValueChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The checkbox handlers share one pattern. They skip while updateProject is writing. On
        /// uncheck they zero the pass 1 value and clear its use flag; on check they re-read the
        /// editor into the stored unit and set the flag. Then they zero the energy total and
        /// refresh. Example: checking with 100 in txt_Feed_1 stores flowChangeForSave(100, current
        /// flow unit) as pass 1 feed.
        /// </summary>
        private void chkFeed_CheckedChanged(object sender, EventArgs e)
        {
            if (_isWriting) return;
            if (!chkFeed.Checked)
            {
                _project.passList[0].FeedFlow = 0;
                _project.DesignCondition.useFeed = false;
            }
            else
            {
                _project.passList[0].FeedFlow = Q_Conversion.flowChangeForSave(Double.Parse(txt_Feed_1.EditValue.ToString()), _project.nowUnit.Flow);
                _project.DesignCondition.useFeed = true;
            }

            _project.energyEfficiency.TotalEnergy_kwh = 0;

            _parent.updateProjectBoxAllControls();
        }

        private void chkPermeate_CheckedChanged(object sender, EventArgs e)
        {
            if (_isWriting) return;
            if (!chkPermeate.Checked)
            {
                _project.passList[0].PermeateFlow = 0;
                _project.DesignCondition.usePermeate = false;
                // Unchecking permeate also zeroes the system recovery.
                _project.SystemVariables.SysRecovery = 0;
            }
            else
            {
                _project.passList[0].PermeateFlow = Q_Conversion.flowChangeForSave(Double.Parse(txt_Permeate_1.EditValue.ToString()), _project.nowUnit.Flow);
                _project.DesignCondition.usePermeate = true;
            }

            _project.energyEfficiency.TotalEnergy_kwh = 0;

            _parent.updateProjectBoxAllControls();
        }


        private void chkConcentrate_CheckedChanged(object sender, EventArgs e)
        {
            if (_isWriting) return;
            if (!chkConcentrate.Checked)
            {
                _project.passList[0].ConcentrateFlow = 0;
                _project.DesignCondition.useConcentrate = false;
            }
            else
            {
                _project.passList[0].ConcentrateFlow = Q_Conversion.flowChangeForSave(Double.Parse(txt_Conc_1.EditValue.ToString()), _project.nowUnit.Flow);
                _project.DesignCondition.useConcentrate = true;
            }

            _project.energyEfficiency.TotalEnergy_kwh = 0;

            _parent.updateProjectBoxAllControls();
        }

        private void chkRecovery_CheckedChanged(object sender, EventArgs e)
        {
            if (_isWriting) return;
            if (!chkRecovery.Checked)
            {
                _project.passList[0].Recovery = 0;
                _project.DesignCondition.useRecovery = false;
            }
            else
            {
                // Recovery is parsed with Q_Conversion.doubleParse and stored without unit
                // conversion.
                _project.passList[0].Recovery = Q_Conversion.doubleParse(txt_Rec_1.EditValue.ToString());
                _project.DesignCondition.useRecovery = true;

                // With fixed system calculations on, checking recovery also calls
                // DisablePass1Pass2Feed.
                if (_project.DesignCondition.useFixedSystemCalculations)
                {
                    DisablePass1Pass2Feed();
                }
            }

            _project.energyEfficiency.TotalEnergy_kwh = 0;

            _parent.updateProjectBoxAllControls();
        }

        /// <summary>
        /// Solves pass 1 from its four editors and derives pass 2 feed. Values are read from Text
        /// via Q_Math.doubleParse, and flows are converted to the stored unit. Fewer than two
        /// positive entries zero pass 2 feed and return without touching pass 1, its editors or its
        /// flux. Otherwise the solved values are stored, and pass 2 feed becomes pass 1 permeate
        /// less any partial split. The editors are then rewritten in the display unit, and average
        /// flux is computed on a copy.
        /// </summary>
        private void flowRateCalculate(object sender, EventArgs e)
        {
            double _feed = 0;
            double _perm = 0;
            double _recov = 0;
            double _conc = 0;

            _feed = Q_Conversion.flowChangeForSave(Q_Math.doubleParse(txt_Feed_1.Text), _project.nowUnit.Flow);
            _perm = Q_Conversion.flowChangeForSave(Q_Math.doubleParse(txt_Permeate_1.Text), _project.nowUnit.Flow);

            _recov = Q_Math.doubleParse(txt_Rec_1.Text);
            _conc = Q_Conversion.flowChangeForSave(Q_Math.doubleParse(txt_Conc_1.Text), _project.nowUnit.Flow);

            // Counts the positive entries. For example, feed 100 with recovery 75 gives 2 and
            // proceeds, while feed alone gives 1 and stops.
            int i = 0;

            if (_feed > 0)
            {
                i += 1;
            }
            if (_perm > 0)
            {
                i += 1;
            }
            if (_recov > 0)
            {
                i += 1;
            }
            if (_conc > 0)
            {
                i += 1;
            }
            if(i < 2)
            {
                _project.passList[1].FeedFlow = 0;
                return;
            }

            //정상적으로 2개 이상 입력 됨
            if (!_project.DesignCondition.usePermeate)
            {
                _perm = 0;
            }
            // Entries whose use flag is off are zeroed after counting, so the count can pass while
            // fewer values reach the solver.
            if (!_project.DesignCondition.useConcentrate)
            {
                _conc = 0;
            }
            if (!_project.DesignCondition.useFeed)
            {
                _feed = 0;
            }
            if (!_project.DesignCondition.useRecovery)
            {
                _recov = 0;
            }

            // Q_Functions.Flowrate takes all four by reference, and whatever it leaves in them is
            // stored as pass 1.
            Q_Functions.Flowrate(ref _perm, ref _recov, ref _feed, ref _conc);



            _project.passList[0].FeedFlow = _feed;
            _project.passList[0].PermeateFlow = _perm;
            _project.passList[0].Recovery = _recov;
            _project.passList[0].ConcentrateFlow = _conc;

            //2pass Feed
            _project.passList[1].FeedFlow = _project.passList[0].PermeateFlow;

            // A positive partial split is taken off pass 2 feed. It is a percentage of that feed
            // when perc, and otherwise an absolute flow in the stored unit.
            if (_project.passList[0].PermeateSplitInfo.Partial > 0)
            {
                if(_project.passList[0].PermeateSplitInfo.PartialValueType == QPlusLib.ValueType.perc)
                {
                    // Example: pass 1 permeate 200 with Partial 25 perc gives 200 − 200 × 25 / 100
                    // = 150.
                    _project.passList[1].FeedFlow = (_project.passList[1].FeedFlow) - (_project.passList[1].FeedFlow * _project.passList[0].PermeateSplitInfo.Partial / 100);
                }
                else
                {
                    // Example: permeate 200 with Partial 25 not perc gives 200 − 25 = 175. A
                    // partial larger than the permeate gives a negative feed.
                    _project.passList[1].FeedFlow = (_project.passList[1].FeedFlow) - (_project.passList[0].PermeateSplitInfo.Partial);
                }
            }

            // The editors show the solved values converted back to the display unit. Recovery is
            // rounded to two decimals, and updateProject later reads that rounded value.
            txt_Feed_1.EditValue = Q_Conversion.flowChangeForPrint(_feed, _project.nowUnit.Flow);
            txt_Permeate_1.EditValue = Q_Conversion.flowChangeForPrint(_perm, _project.nowUnit.Flow);
            txt_Rec_1.EditValue = Math.Round(_recov, 2);
            txt_Conc_1.EditValue = Q_Conversion.flowChangeForPrint(_conc, _project.nowUnit.Flow);
            txt_Feed_2.EditValue = Q_Conversion.flowChangeForPrint(_project.passList[1].FeedFlow, _project.nowUnit.Flow);

            //cal avg_flux

            Project _project_copy = DeepCopy<Project>(_project);
            // Flux is computed on a deep copy whose export list is reset to one fresh entry, so
            // the calculation writes into the copy and not into _project. Only AverageFlux is
            // copied back.
            QCalculate cs = new QCalculate();
            try
            {
                _project_copy.passExportList.Clear();
                _project_copy.passExportList.Add(new ProjectExportData());
                // startIonbanceCalculate runs for pass 0 on the copy. Any exception here or in the
                // copy-back is swallowed, and any flux not yet copied back is left as it was (zero
                // when called from updateProject).
                cs.startIonbanceCalculate(ref _project_copy, 0);
                txtAverageFlux1.EditValue = Q_Conversion.fluxChangeForPrint(_project_copy.passList[0].AverageFlux, _project_copy.nowUnit.Flux);
                _project.passList[0].AverageFlux = _project_copy.passList[0].AverageFlux;
                // This needs _project.passExportList to hold an entry 0. If it does not, the
                // exception is caught after passList[0] has already been updated.
                _project.passExportList[0].AverageFlux = _project_copy.passList[0].AverageFlux;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Copies by a Json.NET round trip, so the result holds only what Json.NET serializes with
        /// default settings. Objects shared by reference in the source become separate copies. T
        /// must be deserializable by Json.NET.
        /// </summary>
        public static T DeepCopy<T>(T other)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                string serializedObject = Newtonsoft.Json.JsonConvert.SerializeObject(other);
                return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(serializedObject);
            }
        }



        /// <summary>
        /// Solves pass 2. Its feed is pass 1 permeate less the split in _split_gpd_pass1, not the
        /// txt_Feed_2 box. Permeate, recovery and concentrate come from the pass 2 editors. One
        /// positive value is enough to proceed, and no use flag masks the feed. Results go to pass
        /// 2, to pass 3 feed and to the pass 2 editors, and flux is computed on a copy.
        /// </summary>
        private void flowRateCalculate2(object sender, EventArgs e)
        {
            _split_gpd_pass1 = 0;

            // The four checks run in order and each overwrites the last, so a positive Partial
            // wins over Simple. Example: permeate 200 with Simple 10 perc and Partial 30 absolute
            // gives 20, then 30.
            if(_project.passList[0].PermeateSplitInfo.Simple > 0 && _project.passList[0].PermeateSplitInfo.SimpleValueType == QPlusLib.ValueType.perc)
            {
                _split_gpd_pass1 = _project.passList[0].PermeateFlow * _project.passList[0].PermeateSplitInfo.Simple / 100;
            }
            if (_project.passList[0].PermeateSplitInfo.Simple > 0 && _project.passList[0].PermeateSplitInfo.SimpleValueType != QPlusLib.ValueType.perc)
            {
                _split_gpd_pass1 = _project.passList[0].PermeateSplitInfo.Simple;
            }
            if (_project.passList[0].PermeateSplitInfo.Partial > 0 && _project.passList[0].PermeateSplitInfo.PartialValueType == QPlusLib.ValueType.perc)
            {
                _split_gpd_pass1 = _project.passList[0].PermeateFlow * _project.passList[0].PermeateSplitInfo.Partial / 100;
            }
            if (_project.passList[0].PermeateSplitInfo.Partial > 0 && _project.passList[0].PermeateSplitInfo.PartialValueType != QPlusLib.ValueType.perc)
            {
                _split_gpd_pass1 = _project.passList[0].PermeateSplitInfo.Partial;
            }

            double _feed = 0;
            double _perm = 0;
            double _recov = 0;
            double _conc = 0;

            // A split larger than pass 1 permeate leaves the feed at or below zero, so the feed
            // does not count below.
            _feed = _project.passList[0].PermeateFlow - _split_gpd_pass1;
            _perm = Q_Conversion.flowChangeForSave(Q_Math.doubleParse(txt_Permeate_2.Text), _project.nowUnit.Flow);
            _recov = Q_Math.doubleParse(txt_Rec_2.Text);
            _conc = Q_Conversion.flowChangeForSave(Q_Math.doubleParse(txt_Conc_2.Text), _project.nowUnit.Flow);

            int i = 0;

            if (_feed > 0)
            {
                i += 1;
            }
            if (_perm > 0)
            {
                i += 1;
            }
            if (_recov > 0)
            {
                i += 1;
            }
            if (_conc > 0)
            {
                i += 1;
            }
            // A single positive value is enough to proceed. With none, pass 3 feed is zeroed and
            // pass 2 is left as stored.
            if (i < 1)
            {
                _project.passList[2].FeedFlow = 0;
                return;
            }

            // Only permeate, concentrate and recovery are masked, each by its pass 2 flag.
            if (!_project.DesignCondition.usePermeate2)
            {
                _perm = 0;
            }
            if (!_project.DesignCondition.useConcentrate2)
            {
                _conc = 0;
            }
            if (!_project.DesignCondition.useRecovery2)
            {
                _recov = 0;
            }

            Q_Functions.Flowrate(ref _perm, ref _recov, ref _feed, ref _conc);

            _project.passList[1].FeedFlow = _feed;
            _project.passList[1].PermeateFlow = _perm;
            _project.passList[1].Recovery = _recov;
            _project.passList[1].ConcentrateFlow = _conc;

            //3pass Feed
            _project.passList[2].FeedFlow = _perm;

            // Feed and permeate go back to the editors as strings and concentrate as a number.
            // Recovery goes back unrounded, unlike pass 1.
            txt_Feed_2.EditValue = Q_Conversion.flowChangeForPrint(_feed, _project.nowUnit.Flow).ToString();
            txt_Permeate_2.EditValue = Q_Conversion.flowChangeForPrint(_perm, _project.nowUnit.Flow).ToString();
            txt_Rec_2.EditValue = _recov;
            txt_Conc_2.EditValue = Q_Conversion.flowChangeForPrint(_conc, _project.nowUnit.Flow);

            //cal avg_flux

            Project _project_copy = DeepCopy<Project>(_project);
            QCalculate cs = new QCalculate();
            try
            {
                _project_copy.passExportList.Clear();
                _project_copy.passExportList.Add(new ProjectExportData());
                // Pass 1 uses startIonbanceCalculate, while passes 2 and 3 use getAverageFlux with
                // their own index.
                cs.getAverageFlux(ref _project_copy, 1);

                txtAverageFlux2.EditValue = Q_Conversion.fluxChangeForPrint(_project_copy.passList[1].AverageFlux, _project_copy.nowUnit.Flux);
                _project.passList[1].AverageFlux = _project_copy.passList[1].AverageFlux;
                _project.passExportList[1].AverageFlux = _project_copy.passList[1].AverageFlux;
            }
            catch (Exception)
            {
            }
        }
        internal void updateMe(ref Project project)
        {
        }

        /// <summary>
        /// Solves pass 3 from pass 2 permeate less the pass 2 split held in _split_gpd_pass2.
        /// Permeate, recovery and concentrate start at zero and are read from no editor, so the
        /// solver gets only the feed. Results are stored on pass 3 and its flux is computed on a
        /// copy. No editor is updated.
        /// </summary>
        private void flowRateCalculate3(object sender, EventArgs e)
        {
            _split_gpd_pass2 = 0;

            // As in pass 2, Partial overrides Simple when both are positive. Here the perc base is
            // read from the pass 2 permeate text box rather than from the project, in the save unit.
            if (_project.passList[1].PermeateSplitInfo.Simple > 0 && _project.passList[1].PermeateSplitInfo.SimpleValueType == QPlusLib.ValueType.perc)
            {
                // This throws if txt_Permeate_2 is empty. The call sits outside any try, so the
                // exception leaves flowRateCalculate3.
                _split_gpd_pass2 = Q_Conversion.flowChangeForSave(Double.Parse(txt_Permeate_2.EditValue.ToString()), _project.nowUnit.Flow) * _project.passList[1].PermeateSplitInfo.Simple / 100;
            }
            if(_project.passList[1].PermeateSplitInfo.Simple > 0 && _project.passList[1].PermeateSplitInfo.SimpleValueType != QPlusLib.ValueType.perc)
            {
                _split_gpd_pass2 = _project.passList[1].PermeateSplitInfo.Simple;
            }
            if (_project.passList[1].PermeateSplitInfo.Partial > 0 && _project.passList[1].PermeateSplitInfo.PartialValueType == QPlusLib.ValueType.perc)
            {
                _split_gpd_pass2 = Q_Conversion.flowChangeForSave(Double.Parse(txt_Permeate_2.EditValue.ToString()), _project.nowUnit.Flow) * _project.passList[1].PermeateSplitInfo.Partial /100;
            }
            if(_project.passList[1].PermeateSplitInfo.Partial > 0 && _project.passList[1].PermeateSplitInfo.PartialValueType != QPlusLib.ValueType.perc)
            {
                _split_gpd_pass2 = _project.passList[1].PermeateSplitInfo.Partial;
            }

            double _feed = 0;
            double _perm = 0;
            double _recov = 0;
            double _conc = 0;

            _feed = _project.passList[1].PermeateFlow - _split_gpd_pass2;
            

            // With the other three at zero, the count reaches 1 exactly when the feed after the
            // split is positive. Otherwise pass 3 stays as stored.
            int i = 0;

            if (_feed > 0)
            {
                i += 1;
            }
            if (_perm > 0)
            {
                i += 1;
            }
            if (_recov > 0)
            {
                i += 1;
            }
            if (_conc > 0)
            {
                i += 1;
            }
            if (i < 1)
            {
                return;
            }

            if (!_project.DesignCondition.usePermeate3)
            {
                _perm = 0;
            }
            if (!_project.DesignCondition.useConcentrate3)
            {
                _conc = 0;
            }
            if (!_project.DesignCondition.useRecovery3)
            {
                _recov = 0;
            }

            Q_Functions.Flowrate(ref _perm, ref _recov, ref _feed, ref _conc);

            _project.passList[2].FeedFlow = _feed;
            _project.passList[2].PermeateFlow = _perm;
            _project.passList[2].Recovery = _recov;
            _project.passList[2].ConcentrateFlow = _conc;

            //cal avg_flux

            Project _project_copy_2 = DeepCopy<Project>(_project);
            QCalculate cs = new QCalculate();
            try
            {
                _project_copy_2.passExportList.Clear();
                _project_copy_2.passExportList.Add(new ProjectExportData());
                // Pass 3 flux is stored on _project but shown in no text box.
                cs.getAverageFlux(ref _project_copy_2, 2);
                _project.passList[2].AverageFlux = _project_copy_2.passList[2].AverageFlux;
                _project.passExportList[2].AverageFlux = _project_copy_2.passList[2].AverageFlux;
            }

            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Applies a new water type selection and then commits the whole panel. It returns while
        /// _isUpdatingNow is set. The lookup is the same as in updateProject, which repeats it. A
        /// failed lookup is swallowed, and updateProject still runs.
        /// </summary>
        private void cbWaterTypeList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_isUpdatingNow) return;
            try
            {
                var selectedItem = (System.Web.UI.WebControls.ListItem)cbWaterTypeList.SelectedItem;
                _project.FeedWaterSource.WaterType = _project.editWaterTypeList.Where(x => x.Name == selectedItem.Text).First<waterType>();
                _project.FeedWaterSource.WaterType.setIons();
            }
            catch { }
            updateProject();
        }
    }
}

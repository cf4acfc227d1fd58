/*
 * Keeps a project box's menus and dialog windows bound to this control and in step with the shared
 * _Project, resets calculated results, opens modal dialogs, and builds a default three-pass
 * project. updateProjectBoxAllControls moves itself onto the UI thread, skips nested calls through
 * the _updatingNow flag, clears results unless _calculatingNow is set, re-parents every child to
 * this control and then refreshes the WPF canvas. updateControlsProjectInfo pushes the current
 * project into each child window. defaultSetup loads edit data, then fills units, three passes, a
 * seawater ion list, stages, ERD and scaling defaults, all inside one try block.
 */
using System;
using System.Collections.Generic;

using System.Runtime;
using System.Windows;
using System.Windows.Forms;



using System.Windows.Forms.Integration;



using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using GemBox.Spreadsheet;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraSpreadsheet;



namespace QPlus
{
    public partial class ucProjectBox : System.Windows.Forms.UserControl
    {
        #region "for Update projectControls"

        /// <summary>
        /// Refreshes the box after the project changes, and may be called from any thread. The
        /// children must be re-parented before the canvas is refreshed, and all of this work runs
        /// on the control's own thread.
        /// </summary>
        public void updateProjectBoxAllControls()
        {
            // When the call comes from another thread, it is sent to the UI thread through Invoke.
            // Invoke blocks the caller until the UI-thread run has finished, and that run then
            // takes the else branch.
            if (this.InvokeRequired == true)
            {
                updateProjectBoxAllControlsDelegate _updateProjectBoxAllControls = new updateProjectBoxAllControlsDelegate(this.updateProjectBoxAllControls);
                this.Invoke(_updateProjectBoxAllControls);

            }
            else
            {
                // This is a re-entry guard. If a refresh is already under way, the nested call
                // returns at once and leaves the export button and the results as they are.
                if (_updatingNow == true)
                    return;
                // On every refresh that passes the guard, the design export button is both hidden
                // and disabled.
                btnDesignExport.Visible = false;

                btnDesignExport.Enabled = false;
                
                // Results are cleared only while no calculation is running. A refresh that happens
                // during a calculation therefore does not wipe the per-pass tank and export data
                // the calculation is filling.
                if (_calculatingNow == false)
                {                    
                    clearResult();
                }
                
                // The flag is raised after clearResult and before the setParent calls, so any call
                // back into this method from a child's setParent returns early.
                _updatingNow = true;
                // Each menu, info box and dialog window gets this control as its parent, in a
                // fixed order.
                _menuFile.setParent(this);
                _menuDesign.setParent(this);
                _menuDesignTool.setParent(this);
                _menuEdit.setParent(this);
                _menuProperties.setParent(this);
                ucProjectInfoBox1.setParent(this);
                ucDesignConditionLeftbox1.setParent(this);
                _windowDesignCondition.setParent(this);
                _windowFeedWaterInformation.setParent(this);
                _windowSystemConfiguration.setParent(this);
                _windowScalingControl.setParent(this);

                _windowWaterSource.setParent(this);
                _windowWaterTypes.setParent(this);
                _windowProducts.setParent(this);

                _windowTestConditions.setParent(this);
                _windowBatchCalculation.setParent(this);

                _windowInterStage.setParent(this);
                _windowUnits.setParent(this);
                _windowTankInfo2.setParent(this);
                _windowChemicalInjection.setParent(this);
                _windowRecirculationConcentrate.setParent(this);
                _windowRecirculationPermeate.setParent(this);
                _windowSplitPartial.setParent(this);
                _windowSplitSimple.setParent(this);
                _windowERD.setParent(this);
                _windowStageInfo.setParent(this);
                _windowProjectInfoEdit.setParent(this);
                _windowMaxTempConfig.setParent(this);
                _windowRawWaterBlending.setParent(this);
                _windowWizardForm.setParent(this);

                // The canvas receives the project by reference. It is the last step, run after
                // every child has been re-parented, and then the guard flag is lowered.
                _ucWPFCanvas.updateProjectInfo(ref _Project);
                _updatingNow = false;
            }
        }

        void ClearTankInfo()
        {

        }

        #endregion



        /// <summary>
        /// Throws away each pass's calculated tank info, per-pass ion composition, stage warnings
        /// and export data, and keeps the user's selected tank ion types. The three reads of
        /// selectedIonTypes run first, outside the inner try blocks. If passList has fewer than
        /// three passes, for example only two, reading index 2 throws, the outer catch swallows it,
        /// and nothing at all is reset.
        /// </summary>
        internal void clearResult()
        {
            try
            {
                string[] tankIonTypes = this._Project.passList[0].TankInfo.selectedIonTypes;
                string[] tankiontypes1 = this._Project.passList[1].TankInfo.selectedIonTypes;
                string[] tankiontype2 = this._Project.passList[2].TankInfo.selectedIonTypes;
                // Each pass is reset in its own try block, so a failure on one pass still lets the
                // other passes be reset. A fresh CTankInfo replaces the old one, and the saved ion
                // types are then put back into it.
                try
                {
                    this._Project.passList[0].TankInfo = new QPlusLib.CTankInfo();
                    this._Project.passList[0].Per_TotalPPM3 = new _Ioncomposition();
                    this._Project.passList[0].TankInfo.selectedIonTypes = tankIonTypes;
                }
                catch { }

                try
                {
                    this._Project.passList[1].TankInfo = new QPlusLib.CTankInfo();
                    this._Project.passList[1].Per_TotalPPM3 = new _Ioncomposition();
                    this._Project.passList[1].TankInfo.selectedIonTypes = tankiontypes1;
                }
                catch { }

                try
                {
                    this._Project.passList[2].TankInfo = new QPlusLib.CTankInfo();
                    this._Project.passList[2].Per_TotalPPM3 = new _Ioncomposition();
                    this._Project.passList[2].TankInfo.selectedIonTypes = tankiontype2;

                }
                catch { }

                
                // Warnings are cleared for passes 0 to 2. Each message list is replaced by a new
                // empty list rather than cleared in place. A per-pass try block lets a pass with
                // no stage list be skipped without stopping the loop.
                for (int i = 0; i <= 2; i++)
                {
                    try
                    {
                        for (int j = 0; j < this._Project.passList[i].StageList.Count; j++)
                        {
                            this._Project.passList[i].StageList[j].isWarning = false;
                            this._Project.passList[i].StageList[j].warningMsgs = new List<string>();
                        }
                    }
                    catch { }
                }

                
                // Only this first export slot sits outside an inner try block. If it throws, the
                // outer catch also skips slots 1 and 2.
                this._Project.passExportList[0] = new QPlusLib.ProjectExportData();
                try
                {
                    this._Project.passExportList[1] = new QPlusLib.ProjectExportData();
                }
                catch (Exception ex) { }

                try
                {
                    this._Project.passExportList[2] = new QPlusLib.ProjectExportData();
                }
                catch (Exception ex) { }
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// The wizard is reset to its defaults only the first time it opens, and _wizardFirst
        /// records that this has happened. Later opens show whatever the wizard held when it was
        /// last closed. The dialog is modal and is owned by _parent.
        /// </summary>
        internal void showWizardForm()
        {
            if (_wizardFirst == false)
            {
                this._windowWizardForm.setDefault();
                _wizardFirst = true;
            }
            this._windowWizardForm.Owner = this._parent;
            this._windowWizardForm.ShowDialog();
        }
        


        /// <summary>
        /// The bypass counter is reset to zero and bypass mode is switched on before the canvas
        /// starts blinking, so the blink always starts from a count of zero.
        /// </summary>
        internal void blinkBypass()
        {
            this._bypassCount = 0;
            this._bypassMode = true;
            _ucWPFCanvas.startBlinkBypass();
        }



        /// <summary>
        /// Opens the raw water blending window as a modal dialog owned by _parent. The call blocks
        /// until the window is closed.
        /// </summary>
        internal void showRawWaterBlending()
        {
            

            this._windowRawWaterBlending.Owner = this._parent;
            this._windowRawWaterBlending.ShowDialog();
            
        }



        #region Class Initialize/New/First Setup

        /// <summary>
        /// Prepares a new project by loading the edit data and then applying the project's own
        /// defaultSetup. Any exception is swallowed, so a failure while loading skips the defaults
        /// without any report to the caller.
        /// </summary>
        public void SetNewProjectInfo()
        {
            try
            {
                this.loadEditDatasFromFile();
                this._Project.defaultSetup();
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Pushes the current _Project into every child so their displays match it. Only the feed
        /// water window receives the true argument, and only the canvas and the project info editor
        /// receive the project by reference. Unlike updateProjectBoxAllControls, this method checks
        /// neither InvokeRequired nor the _updatingNow flag.
        /// </summary>
        public void updateControlsProjectInfo()
        {
            this.ucProjectInfoBox1.updateProjectInfo();
            this.ucDesignConditionLeftbox1.updateProjectInfo();
            _windowDesignCondition.updateProjectInfo();
            _windowFeedWaterInformation.updateProjectInfo(true);
            _windowSystemConfiguration.updateProjectInfo();
            _windowScalingControl.updateProjectInfo();
            _windowWaterSource.updateProjectInfo();
            _windowWaterTypes.updateProjectInfo();
            _windowProducts.updateProjectInfo();
            _windowTestConditions.updateProjectInfo();
            _windowInterStage.updateProjectInfo();
            _windowBatchCalculation.updateProjectInfo();
            _windowTankInfo2.updateProjectInfo();
            _windowChemicalInjection.updateProjectInfo();
            _windowRecirculationPermeate.updateProjectInfo();
            _windowRecirculationConcentrate.updateProjectInfo();
            _windowSplitSimple.updateProjectInfo();
            _windowSplitPartial.updateProjectInfo();
            _windowERD.updateProjectInfo();
            _windowStageInfo.updateProjectInfo();
            _windowMaxTempConfig.updateProjectInfo();
            _windowRawWaterBlending.updateProjectInfo();
            _ucWPFCanvas.updateProjectInfo(ref _Project);            
            _windowProjectInfoEdit.updateProjectInfo(ref _Project);

        }

        #endregion

        /// <summary>
        /// Shows the ERD window as a modal dialog owned by _parent. The call blocks until the user
        /// closes it.
        /// </summary>
        internal void showERDWindow()
        {
            this._windowERD.Owner = this._parent;
            this._windowERD.ShowDialog();
        }

        /// <summary>
        /// Fills _Project with a starting design. loadEditDatasFromFile and the three header
        /// assignments run outside the try block, so an exception in them reaches the caller.
        /// Everything after them is swallowed on failure, which leaves a partly built project.
        /// </summary>
        private void defaultSetup()
        {
            // stepReached only records the step reached; it is not read anywhere in this method.
            string stepReached = "";
            this.loadEditDatasFromFile();

            
            // The creation time is the local clock, and the customer name starts out as the
            // Windows user name of the current session.
            this._Project.createDate = DateTime.Now;
            this._Project.customerName = Environment.UserName;
            this._Project.programVersion = "V3.0";
            try
            {
                // Default display units are US gallons per minute for flow, PSI for pressure,
                // Centigrade for temperature and lmh for flux.
                this._Project.nowUnit.Flow = QPlusLib.FlowType.USGPM;
                this._Project.nowUnit.Pressure = QPlusLib.PressureType.PSI;
                this._Project.nowUnit.temperature = QPlusLib.TempType.Centigrade;
                this._Project.nowUnit.Flux = QPlusLib.FluxType.lmh;

                // The three passes are appended to passList, not assigned into it. clearResult
                // reads indices 0 to 2, so it only reaches these passes when passList was empty
                // beforehand.
                QPlusLib.CPass Pass1 = new QPlusLib.CPass();
                QPlusLib.CPass Pass2 = new QPlusLib.CPass();
                QPlusLib.CPass Pass3 = new QPlusLib.CPass();

                this._Project.passList.Add(Pass1);
                this._Project.passList.Add(Pass2);
                this._Project.passList.Add(Pass3);

                // Only the first pass is active in a new project. Passes 2 and 3 exist so they can
                // be switched on later without being created first.
                Pass1.usePass = true;
                Pass2.usePass = false;
                Pass3.usePass = false;

                // Pass 1 starts with 7 for both flow loss per year and salt passage increase per
                // year, matching the water source defaults set further down, and with a safety
                // factor of 1.0. Passes 2 and 3 get 0 for all of these, including a safety factor
                // of 0.0. FoulingFactor is set only on passes 2 and 3.
                Pass1.FlowLossPerYear = 7;
                Pass1.SaltPassageIncreasePerYear = 7;
                Pass1.MembraneAge = 0.0;
                Pass1.SafetyFactor = 1.0;
                Pass1.PermeateFlow = 0.0;
                Pass1.FeedFlow = 0.0;
                Pass1.ConcentrateFlow = 0.0;
                Pass1.Recovery = 0.0;
                // Each pass gets its own Chemical, RecirculationInfo and PermeateSplitInfo objects
                // before any of their fields are written. The Pass2 and Pass3 recirculation and
                // split fields written further down depend on these objects already existing.
                Pass1.Chemical = new QPlusLib.CChemical();
                Pass2.Chemical = new QPlusLib.CChemical();
                Pass3.Chemical = new QPlusLib.CChemical();
                Pass1.Chemical.useChemical = false;
                Pass2.Chemical.useChemical = false;
                Pass3.Chemical.useChemical = false;

                Pass1.RecirculationInfo = new QPlusLib.CRecirculation();
                Pass2.RecirculationInfo = new QPlusLib.CRecirculation();
                Pass3.RecirculationInfo = new QPlusLib.CRecirculation();
                Pass1.RecirculationInfo.UseRecirculation = false;
                Pass1.RecirculationInfo.Permeate = 0.0;
                // Across all three passes, recirculation permeate is counted per vessel and
                // concentrate per element. For permeate split, simple is counted per element and
                // partial per vessel.
                Pass1.RecirculationInfo.PermeateValueType = QPlusLib.ValueType.EachVessel;
                Pass1.RecirculationInfo.Concentrate = 0.0;
                Pass1.RecirculationInfo.ConcentrateValueType = QPlusLib.ValueType.EachElement;

                Pass1.PermeateSplitInfo = new QPlusLib.CPermeateSplit();
                Pass2.PermeateSplitInfo = new QPlusLib.CPermeateSplit();
                Pass3.PermeateSplitInfo = new QPlusLib.CPermeateSplit();
                Pass1.PermeateSplitInfo.UsePermeateSplit = false;
                Pass1.PermeateSplitInfo.Simple = 0.0;
                Pass1.PermeateSplitInfo.SimpleValueType = QPlusLib.ValueType.EachElement;
                Pass1.PermeateSplitInfo.Partial = 0.0;
                Pass1.PermeateSplitInfo.PartialValueType = QPlusLib.ValueType.EachVessel;

                Pass2.FlowLossPerYear = 0;
                Pass2.SaltPassageIncreasePerYear = 0;
                Pass2.MembraneAge = 0.0;
                Pass2.FoulingFactor = 0.0;
                Pass2.SafetyFactor = 0.0;
                Pass2.PermeateFlow = 0.0;
                Pass2.Recovery = 0.0;

                Pass2.RecirculationInfo.UseRecirculation = false;
                Pass2.RecirculationInfo.Permeate = 0.0;
                Pass2.RecirculationInfo.PermeateValueType = QPlusLib.ValueType.EachVessel;
                Pass2.RecirculationInfo.Concentrate = 0.0;
                Pass2.RecirculationInfo.ConcentrateValueType = QPlusLib.ValueType.EachElement;

                Pass2.PermeateSplitInfo.UsePermeateSplit = false;
                Pass2.PermeateSplitInfo.Simple = 0.0;
                Pass2.PermeateSplitInfo.SimpleValueType = QPlusLib.ValueType.EachElement;
                Pass2.PermeateSplitInfo.Partial = 0.0;
                Pass2.PermeateSplitInfo.PartialValueType = QPlusLib.ValueType.EachVessel;



                Pass3.FlowLossPerYear = 0;
                Pass3.SaltPassageIncreasePerYear = 0;
                Pass3.MembraneAge = 0.0;
                Pass3.FoulingFactor = 0.0;
                Pass3.SafetyFactor = 0.0;
                Pass3.PermeateFlow = 0.0;
                Pass3.Recovery = 0.0;

                Pass3.RecirculationInfo.UseRecirculation = false;
                Pass3.RecirculationInfo.Permeate = 0.0;
                Pass3.RecirculationInfo.PermeateValueType = QPlusLib.ValueType.EachVessel;
                Pass3.RecirculationInfo.Concentrate = 0.0;
                Pass3.RecirculationInfo.ConcentrateValueType = QPlusLib.ValueType.EachElement;

                Pass3.PermeateSplitInfo.UsePermeateSplit = false;
                Pass3.PermeateSplitInfo.Simple = 0.0;
                Pass3.PermeateSplitInfo.SimpleValueType = QPlusLib.ValueType.EachElement;
                Pass3.PermeateSplitInfo.Partial = 0.0;
                Pass3.PermeateSplitInfo.PartialValueType = QPlusLib.ValueType.EachVessel;

                // The design condition starts at pH 8.0 and 25.0 degrees. The feed water starts
                // with zero TDS and zero osmotic pressure, no charge balancing and no specified
                // ions.
                this._Project.DesignCondition.ph = 8.0;
                this._Project.DesignCondition.temperature = 25.0;
                this._Project.FeedWaterSource.TotalDissolvedSolid = 0.0;
                this._Project.FeedWaterSource.TotalOsmoticPressure = 0.0;
                this._Project.FeedWaterSource.ChargeBalance = QPlusLib.ChargeBalanceType.None;
                this._Project.FeedWaterSource.SpecifiedIons_Calcium = false;
                this._Project.FeedWaterSource.SpecifiedIons_Chloride = false;
                this._Project.FeedWaterSource.SpecifiedIons_Magnesium = false;
                this._Project.FeedWaterSource.SpecifiedIons_Sodium = false;
                this._Project.FeedWaterSource.SpecifiedIons_Sulfate = false;
                // The water source preset uses a flow loss and salt passage increase of 7.0, the
                // same values as Pass1, and an SDI of 5.0.
                this._Project.FeedWaterSource.WaterSource.FlowLoss = 7.0;
                this._Project.FeedWaterSource.WaterSource.Name = "Seawater Open Intake";
                this._Project.FeedWaterSource.WaterSource.SaltPassageIncrease = 7.00;
                this._Project.FeedWaterSource.WaterSource.SDI = 5.0;
                
                // Eighteen ions are appended to IonList in a fixed order, and none are removed
                // first, so calling this method again duplicates them. Every ion's ppmAsCACo3
                // starts at 0.0. BalancedPPM is kept apart from ppm, for example 12543.6 and
                // 12554.82 for sodium.
                QPlusLib.CFeedWaterIon cFeedWaterIon01 = new QPlusLib.CFeedWaterIon()
                {
                    Name = "Ammonium(NH4)",
                    ppm = 0.0,
                    ppmAsCACo3 = 0.0,
                    BalancedPPM = 0.0

                };
                this._Project.FeedWaterSource.WaterType.IonList.Add(cFeedWaterIon01);



                QPlusLib.CFeedWaterIon cFeedWaterIon02 = new QPlusLib.CFeedWaterIon()
                {
                    Name = "Sodium(Na)",
                    ppm = 12543.6,
                    ppmAsCACo3 = 0.0,
                    BalancedPPM = 12554.82
                };
                this._Project.FeedWaterSource.WaterType.IonList.Add(cFeedWaterIon02);


                QPlusLib.CFeedWaterIon cFeedWaterIon03 = new QPlusLib.CFeedWaterIon()
                {
                    Name = "Potassium(K)",
                    ppm = 583.4,
                    ppmAsCACo3 = 0.0,
                    BalancedPPM = 583.92

                };
                this._Project.FeedWaterSource.WaterType.IonList.Add(cFeedWaterIon03);

                QPlusLib.CFeedWaterIon cFeedWaterIon04 = new QPlusLib.CFeedWaterIon()
                {
                    Name = "Magnessium(Mg)",
                    ppm = 1622.2,
                    ppmAsCACo3 = 0.0,
                    BalancedPPM = 1623.65

                };
                this._Project.FeedWaterSource.WaterType.IonList.Add(cFeedWaterIon04);

                QPlusLib.CFeedWaterIon cFeedWaterIon05 = new QPlusLib.CFeedWaterIon()
                {
                    Name = "Calcium(Ca)",
                    ppm = 575.0,
                    ppmAsCACo3 = 0.0,
                    BalancedPPM = 575.51
                };
                this._Project.FeedWaterSource.WaterType.IonList.Add(cFeedWaterIon05);

                QPlusLib.CFeedWaterIon cFeedWaterIon06 = new QPlusLib.CFeedWaterIon()
                {
                    Name = "Strontium(Sr)",
                    ppm = 16.6,
                    ppmAsCACo3 = 0.0,
                    BalancedPPM = 16.61

                };
                this._Project.FeedWaterSource.WaterType.IonList.Add(cFeedWaterIon06);

                QPlusLib.CFeedWaterIon cFeedWaterIon07 = new QPlusLib.CFeedWaterIon()
                {
                    Name = "Barium(Ba)",
                    ppm = 0.0,
                    ppmAsCACo3 = 0.0,
                    BalancedPPM = 0.0
                };
                this._Project.FeedWaterSource.WaterType.IonList.Add(cFeedWaterIon07);


                QPlusLib.CFeedWaterIon cFeedWaterIon08 = new QPlusLib.CFeedWaterIon()
                {
                    Name = "Fluoride(F)",
                    ppm = 1.67,
                    ppmAsCACo3 = 0.0,
                    BalancedPPM = 1.67
                };
                this._Project.FeedWaterSource.WaterType.IonList.Add(cFeedWaterIon08);


                QPlusLib.CFeedWaterIon cFeedWaterIon09 = new QPlusLib.CFeedWaterIon()
                {
                    Name = "Chloride(Cl)",
                    ppm = 23071.9,
                    ppmAsCACo3 = 0.0,
                    BalancedPPM = 23051.3

                };
                this._Project.FeedWaterSource.WaterType.IonList.Add(cFeedWaterIon09);


                QPlusLib.CFeedWaterIon cFeedWaterIon10 = new QPlusLib.CFeedWaterIon()
                {
                    Name = "Sulfate(SO4)",
                    ppm = 3347.2,
                    ppmAsCACo3 = 0.0,
                    BalancedPPM = 3344.21
                };
                this._Project.FeedWaterSource.WaterType.IonList.Add(cFeedWaterIon10);


                QPlusLib.CFeedWaterIon cFeedWaterIon11 = new QPlusLib.CFeedWaterIon()
                {
                    Name = "Nitrate(NO3)",
                    ppm = 82.8,
                    ppmAsCACo3 = 0.0,
                    BalancedPPM = 82.73
                };
                this._Project.FeedWaterSource.WaterType.IonList.Add(cFeedWaterIon11);


                // This is the largest relative gap between ppm and BalancedPPM in the preset, 1.7
                // against 0.29.
                QPlusLib.CFeedWaterIon cFeedWaterIon12 = new QPlusLib.CFeedWaterIon()
                {
                    Name = "Carbornate(CO3)",
                    ppm = 1.7,
                    ppmAsCACo3 = 0.0,
                    BalancedPPM = 0.29
                };
                this._Project.FeedWaterSource.WaterType.IonList.Add(cFeedWaterIon12);


                // Bicarbonate also differs clearly between the two values, 173.3 ppm against
                // 144.99 balanced.
                QPlusLib.CFeedWaterIon cFeedWaterIon13 = new QPlusLib.CFeedWaterIon()
                {
                    Name = "Bicarbonate(HCO3)",
                    ppm = 173.3,
                    ppmAsCACo3 = 0.0,
                    BalancedPPM = 144.99
                };
                this._Project.FeedWaterSource.WaterType.IonList.Add(cFeedWaterIon13);


                QPlusLib.CFeedWaterIon cFeedWaterIon14 = new QPlusLib.CFeedWaterIon()
                {
                    Name = "Boron(B)",
                    ppm = 4.61,
                    ppmAsCACo3 = 0.0,
                    BalancedPPM = 4.61
                };
                this._Project.FeedWaterSource.WaterType.IonList.Add(cFeedWaterIon14);


                QPlusLib.CFeedWaterIon cFeedWaterIon15 = new QPlusLib.CFeedWaterIon()
                {
                    Name = "Bormide(Br)",
                    ppm = 0.0,
                    ppmAsCACo3 = 0.0,
                    BalancedPPM = 0.0

                };
                this._Project.FeedWaterSource.WaterType.IonList.Add(cFeedWaterIon15);


                QPlusLib.CFeedWaterIon cFeedWaterIon16 = new QPlusLib.CFeedWaterIon()
                {
                    Name = "Silica(SiO2)",
                    ppm = 0.6,
                    ppmAsCACo3 = 0.0,
                    BalancedPPM = 0.6

                };
                this._Project.FeedWaterSource.WaterType.IonList.Add(cFeedWaterIon16);


                QPlusLib.CFeedWaterIon cFeedWaterIon17 = new QPlusLib.CFeedWaterIon()
                {
                    Name = "Ferrous(Fe)",
                    ppm = 0.0,
                    ppmAsCACo3 = 0.0,
                    BalancedPPM = 0.0
                };
                this._Project.FeedWaterSource.WaterType.IonList.Add(cFeedWaterIon17);


                QPlusLib.CFeedWaterIon cFeedWaterIon18 = new QPlusLib.CFeedWaterIon()
                {
                    Name = "Phosphate(PO4)",
                    ppm = 0.0,
                    ppmAsCACo3 = 0.0,
                    BalancedPPM = 0.0
                };
                this._Project.FeedWaterSource.WaterType.IonList.Add(cFeedWaterIon18);

                stepReached = "5";
                // Pass 1 gets three stages, because i runs from 0 to 2 inclusive. Each stage has
                // one vessel holding one element with an empty product name.
                for (int i = 0; i <= 2; i++)
                {
                    QPlusLib.CStage stage = new QPlusLib.CStage()
                    {
                        NumberOfVessels = 1
                    };
                    for (int j = 0; j < 1; j++)
                    {
                        QPlusLib.CProduct product = new QPlusLib.CProduct() { ProductName = string.Empty };
                        stage.ElementList.Add(product);
                    }
                    Pass1.StageList.Add(stage);
                }

                stepReached = "6";
                // Pass 2 gets a single stage with two vessels and one unnamed element. The inner
                // loop runs exactly once.
                for (int i = 0; i < 1; i++)
                {
                    QPlusLib.CStage stage = new QPlusLib.CStage() { NumberOfVessels = 2 };
                    for (int j = 0; j < 1; j++)
                    {
                        QPlusLib.CProduct product = new QPlusLib.CProduct() { ProductName = "" };
                        stage.ElementList.Add(product);
                    }
                    Pass2.StageList.Add(stage);
                }

                stepReached = "7";
                // Pass 3 mirrors Pass 2 but with three vessels, so the three passes start with
                // one, two and three vessels per stage.
                for (int i = 0; i < 1; i++)
                {
                    QPlusLib.CStage stage = new QPlusLib.CStage() { NumberOfVessels = 3 };
                    for (int j = 0; j < 1; j++)
                    {
                        QPlusLib.CProduct product = new QPlusLib.CProduct() { ProductName = "" };
                        stage.ElementList.Add(product);
                    }
                    Pass3.StageList.Add(stage);
                }

                stepReached = "8";
                // Plant capacity targets start at zero, and pump efficiency starts at 80.0.
                this._Project.plantCapacity.FinalProductFlowRate = 0;
                this._Project.plantCapacity.OverallSystemRecovery = 0;
                this._Project.energyEfficiency.PumpEfficiency = 80.0;

                // The ERD type defaults to the turbocharger. The isobaric parameters are filled in
                // as well, so switching the type later still finds values there.
                this._Project.ERD.type = QPlusLib.ERDType.ERI_Turbocharger;
                this._Project.ERD.isobaric_HPDifferential = 13.0;
                this._Project.ERD.isobaric_VolumetricMixing = 6.0;
                this._Project.ERD.isobaric_Leakage = 1;
                this._Project.ERD.turboCharger_ExhaustPressure = 14.7;
                this._Project.ERD.turboCharger_TurboEfficiency = 71.0;
                stepReached = "9";
                // Scaling control figures start at zero, and the pH adjustment chemical starts as
                // the sulfuric acid option of ChemicalType.
                this._Project.scalilngControl.DesignSystemInformation.FeedFlow = 0.0;
                this._Project.scalilngControl.DesignSystemInformation.Recovery = 0.0;
                this._Project.scalilngControl.DesignSystemInformation.ConcentrateFlow = 0.0;
                this._Project.scalilngControl.pH_targetpH = 0.0;
                this._Project.scalilngControl.pH_TargetSDI = 0.0;
                this._Project.scalilngControl.pH_Chemical = QPlusLib.ChemicalType._92percent_H2SO4___sulfuric_acid;
                this._Project.scalilngControl.soft_CaLeakage_ppm = 0.0;
                this._Project.scalilngControl.soft_MgLeakage_ppm = 0.0;
                this._Project.scalilngControl.de_OutletCO2_mgl = 0.0;
                stepReached = "10";


            }
            catch (Exception ex) { }
        }
    }
}

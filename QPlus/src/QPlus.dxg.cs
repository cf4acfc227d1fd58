/*
 * Runs the project-box control's side of the main window. It loads the editable product,
 * water-source, test-condition and water-type lists from files, swaps submenu panels, opens the
 * modal edit windows and starts calculations. Each list loader tries BinaryFormatter first and
 * falls back to JSON. The save methods write JSON and then reload all four lists, so _Project and
 * the edit windows stay in step. setParent should run before any dialog opens, because each
 * dialog's Owner comes from _parent. A run disables the action buttons, syncs _Project to the
 * canvas, and starts the loading display and the calculation on separate threads.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using QPlusLib;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using DesignCanvas.Views;
using System.Data.Sql;
using System.Security.Cryptography;
using DesignCanvas;
using Newtonsoft.Json;
using DevExpress.XtraEditors;
using ValueType = QPlusLib.ValueType;

namespace QPlus
{
    public partial class ucProjectBox : UserControl
    {
        /// <summary>
        /// Fills _Project with a fixed sample design: three passes, feed-water ions, stages, plant
        /// capacity, energy recovery, scaling control and units. Because step is passed by ref and
        /// updated before each section, a caller that catches an exception can still read the last
        /// section reached ("2" through "9"). On success the method returns "10".
        /// </summary>
        private string InitializeForMax(ref string step)
        {
            // Reloads the editable lists from disk first, so the sample project carries the
            // current product, water-source, condition and water-type lists.
            loadEditDatasFromFile();
            _Project.createDate = DateTime.Now;
            _Project.customerName = string.Empty;

            step = "2";
            CPass pass1 = new CPass();
            CPass pass2 = new CPass();
            CPass pass3 = new CPass();

            // The passes go into passList before their properties are set. Later assignments still
            // change the listed objects because CPass instances are shared by reference. Index
            // order 0, 1, 2 is the pass order that btnAddPass_Click relies on.
            _Project.passList.Add(pass1);
            _Project.passList.Add(pass2);
            _Project.passList.Add(pass3);

            // All three passes are switched on here, unlike btnAddPass_Click, which enables pass 2
            // and then pass 3 one at a time.
            pass1.usePass = true;
            pass2.usePass = true;
            pass3.usePass = true;

            pass1.FlowLossPerYear = 100;
            pass1.SaltPassageIncreasePerYear = 90;
            pass1.MembraneAge = 30;
            pass1.FoulingFactor = 80;
            pass1.SafetyFactor = 70;

            // Only pass1 gets FeedFlow and ConcentrateFlow. pass2 and pass3 keep whatever values a
            // new CPass starts with for those two properties.
            pass1.PermeateFlow = 1.1f;
            pass1.FeedFlow = 2;
            pass1.ConcentrateFlow = 3;
            pass1.Recovery = 10;

            // Each pass needs its own CRecirculation and CPermeateSplit before the nested
            // properties below can be assigned.
            pass1.RecirculationInfo = new CRecirculation();
            pass2.RecirculationInfo = new CRecirculation();
            pass3.RecirculationInfo = new CRecirculation();

            pass1.RecirculationInfo.UseRecirculation = true;
            pass1.RecirculationInfo.Permeate = 100;
            pass1.RecirculationInfo.PermeateValueType = ValueType.PlantCapacity;
            pass1.RecirculationInfo.Concentrate = 10;
            pass1.RecirculationInfo.ConcentrateValueType = ValueType.Pressure;

            pass1.PermeateSplitInfo = new CPermeateSplit();
            pass2.PermeateSplitInfo = new CPermeateSplit();
            pass3.PermeateSplitInfo = new CPermeateSplit();

            pass1.PermeateSplitInfo.UsePermeateSplit = true;
            pass1.PermeateSplitInfo.Simple = 7;
            pass1.PermeateSplitInfo.SimpleValueType = ValueType.Pressure;
            pass1.PermeateSplitInfo.Partial = 8;
            pass1.PermeateSplitInfo.PartialValueType = ValueType.PlantCapacity;

            pass2.FlowLossPerYear = 90;
            pass2.SaltPassageIncreasePerYear = 80;
            pass2.MembraneAge = 20;
            pass2.FoulingFactor = 70;
            pass2.SafetyFactor = 60;

            pass2.PermeateFlow = 2.1f;
            pass2.Recovery = 20;

            pass2.RecirculationInfo.UseRecirculation = true;
            pass2.RecirculationInfo.Permeate = 100;
            pass2.RecirculationInfo.PermeateValueType = ValueType.PlantCapacity;
            pass2.RecirculationInfo.Concentrate = 10;
            pass2.RecirculationInfo.ConcentrateValueType = ValueType.Pressure;

            pass2.PermeateSplitInfo.UsePermeateSplit = true;
            pass2.PermeateSplitInfo.Simple = 7;
            pass2.PermeateSplitInfo.SimpleValueType = ValueType.Pressure;
            pass2.PermeateSplitInfo.Partial = 8;
            pass2.PermeateSplitInfo.PartialValueType = ValueType.PlantCapacity;

            pass3.FlowLossPerYear = 80;
            pass3.SaltPassageIncreasePerYear = 70;
            pass3.MembraneAge = 10;
            pass3.FoulingFactor = 60;
            pass3.SafetyFactor = 50;

            pass3.PermeateFlow = 3.1f;
            pass3.Recovery = 30;

            pass3.RecirculationInfo.UseRecirculation = true;
            pass3.RecirculationInfo.Permeate = 100;
            pass3.RecirculationInfo.PermeateValueType = ValueType.PlantCapacity;
            pass3.RecirculationInfo.Concentrate = 10;
            pass3.RecirculationInfo.ConcentrateValueType = ValueType.Pressure;

            pass3.PermeateSplitInfo.UsePermeateSplit = true;
            pass3.PermeateSplitInfo.Simple = 7;
            pass3.PermeateSplitInfo.SimpleValueType = ValueType.Pressure;
            pass3.PermeateSplitInfo.Partial = 8;
            pass3.PermeateSplitInfo.PartialValueType = ValueType.PlantCapacity;

            step = "3";


            _Project.FeedWaterSource.TotalDissolvedSolid = 9;
            _Project.FeedWaterSource.TotalOsmoticPressure = 9.8f;
            _Project.FeedWaterSource.ChargeBalance = ChargeBalanceType.Anion;

            _Project.FeedWaterSource.SpecifiedIons_Calcium = true;
            _Project.FeedWaterSource.SpecifiedIons_Chloride = true;
            _Project.FeedWaterSource.SpecifiedIons_Magnesium = true;
            _Project.FeedWaterSource.SpecifiedIons_Sodium = true;
            _Project.FeedWaterSource.SpecifiedIons_Sulfate = true;

            step = "4";
            // Adds ten ions named "a0" to "a9". ppm grows by 0.13 per index, so j = 9 gives 0.13 ×
            // 9 = 1.17, while ppmAsCACo3 and BalancedPPM stay constant.
            for (int j = 0; j < 10; j++)
            {
                CFeedWaterIon item = new CFeedWaterIon { Name = "a" + j, ppm = 0.13f * j, ppmAsCACo3 = 0.5, BalancedPPM = 10 };

                _Project.FeedWaterSource.WaterType.IonList.Add(item);
            }

            step = "5";


            // Each pass gets three stages of four blank-named CProduct elements, which is 12
            // element entries per pass. Only NumberOfVessels differs between passes: 1 here, 2 for
            // pass2 and 3 for pass3.
            for (int i = 0; i < 3; i++)
            {
                CStage s = new CStage();
                s.NumberOfVessels = 1;

                for (int j = 0; j < 4; j++)
                {
                    CProduct product = new CProduct();
                    product.ProductName = ("");

                    s.ElementList.Add(product);

                }

               
                pass1.StageList.Add(s);
            }

            step = "6";


            for (int i = 0; i < 3; i++)
            {
                CStage s = new CStage();
                s.NumberOfVessels = 2;

                for (int j = 0; j < 4; j++)
                {
                    CProduct product = new CProduct();
                    product.ProductName = ("");
                    s.ElementList.Add(product);

                }

               
               
                pass2.StageList.Add(s);
            }

            step = "7";

            for (int i = 0; i < 3; i++)
            {
                CStage s = new CStage();
                s.NumberOfVessels = 3;

                for (int j = 0; j < 4; j++)
                {
                    CProduct product = new CProduct();
                    product.ProductName = "";
                    s.ElementList.Add(product);
                }

             

                pass3.StageList.Add(s);
            }

            step = "8";

            // Plant-level targets and energy-recovery settings. ERD.type is Isobaric, yet the
            // turbocharger fields are filled too, so both sets of values are present in the
            // project.
            _Project.plantCapacity.FinalProductFlowRate = 2.5f;
            _Project.plantCapacity.OverallSystemRecovery = 10f;

            _Project.energyEfficiency.PumpEfficiency = 2.700000047683716;
            _Project.ERD.type = ERDType.Isobaric;
            _Project.ERD.isobaric_HPDifferential = 11.100000381469727;
            _Project.ERD.isobaric_VolumetricMixing = 12;
            _Project.ERD.isobaric_Leakage = 13.100000381469727;
            _Project.ERD.turboCharger_ExhaustPressure = 15.100000381469727;
            _Project.ERD.turboCharger_TurboEfficiency = 16.200000762939453;


            step = "9";


            // Scaling-control values cover the pH adjustment, the softener leakage and the outlet
            // CO2 figures.
            _Project.scalilngControl.pH_targetpH = 1.1f;
            _Project.scalilngControl.pH_TargetSDI = 2.2f;
            _Project.scalilngControl.pH_Chemical = ChemicalType.HCl_36Percent;

            _Project.scalilngControl.soft_CaLeakage_ppm = 3.3f;
            _Project.scalilngControl.soft_MgLeakage_ppm = 4.4f;
            _Project.scalilngControl.de_OutletCO2_mgl = 5.5f;
            step = "10";

            // Display units are fixed to °C, m³/h, bar and LMH for this sample project.
            _Project.nowUnit.temperature = TempType.C;
            _Project.nowUnit.Flow = FlowType.m_h;
            _Project.nowUnit.Pressure = PressureType.Bar;
            _Project.nowUnit.Flux = FluxType.LMH;


            return step;
        }
        internal void setMenuSelected()
        {

        }
        /// <summary>
        /// Reloads each of the four editable lists and pushes each one into its edit window. Every
        /// pair sits in its own empty catch, so one failure does not stop the others. For example,
        /// a missing water-type file leaves editWaterTypeList and its window as they were, while
        /// the other three lists still refresh.
        /// </summary>
        public void loadEditDatasFromFile()
        {
            try
            {
                _Project.editProductList = loadProductList();
                _windowProducts.setProductData(_Project.editProductList);
            }
            catch
            {

            }

            try
            {
                _Project.editWaterSourceList = loadWaterSourceList();
                _windowWaterSource.setWaterSourceData(_Project.editWaterSourceList);
            }
            catch
            {

            }

            try
            {


                _Project.editConditionList = loadConditionList();
                _windowTestConditions.setConditionData(_Project.editConditionList);
            }
            catch
            {
            }

            try
            {


                _Project.editWaterTypeList = loadWaterTypeList();
                _windowWaterTypes.setWaterTypeData(_Project.editWaterTypeList);
            }
            catch
            {
            }

        }
        /// <summary>
        /// Reads the water-type list from _waterTypListBin. The FileStream is opened outside the
        /// try, so a missing or locked file throws to the caller. After the file is open, the
        /// method tries a binary-formatted list, then JSON text, then falls back to an empty list.
        /// </summary>
        public List<waterType> loadWaterTypeList()
        {


            FileStream f;
            f = new FileStream(_waterTypListBin, FileMode.Open);
            try
            {
                BinaryFormatter br = new BinaryFormatter();
                List<waterType> waterTypeList = (List<waterType>)br.Deserialize(f);
                // The stream is closed on success, and also in the catch before the JSON attempt,
                // because File.ReadAllText opens the same path again.
                f.Close();
                f = null;

                return waterTypeList;
            }
            catch
            {
                f.Close();
                f = null;
                try
                {
                    // This JSON branch is the one that reads files written by
                    // savewaterTypeDataToBinary, since that method saves JSON text.
                    return JsonConvert.DeserializeObject<List<waterType>>(File.ReadAllText(_waterTypListBin));
                }
                catch
                {
                    return new List<waterType>();
                }
            }
        }
        /// <summary>
        /// Same three-step load as loadWaterTypeList, for the test-condition list at
        /// _TestConditionListBin. An error from opening the file is not caught here.
        /// </summary>
        List<editCondition> loadConditionList()
        {
            FileStream f;
            f = new FileStream(_TestConditionListBin, FileMode.Open);
            try
            {
                BinaryFormatter br = new BinaryFormatter();
                List<editCondition> waterSourceList = (List<editCondition>)br.Deserialize(f);
                f.Close();
                f = null;

                return waterSourceList;
            }
            catch
            {
                f.Close();
                f = null;
                try
                {
                    return JsonConvert.DeserializeObject<List<editCondition>>(File.ReadAllText(_TestConditionListBin));
                }
                catch
                {
                    return new List<editCondition>();
                }
            }
        }
        /// <summary>
        /// Same three-step load for the water-source list at _windowWaterSourceListBin. An error
        /// from opening the file still reaches the caller.
        /// </summary>
        public List<waterSource> loadWaterSourceList()
        {

            FileStream f;
            f = new FileStream(_windowWaterSourceListBin, FileMode.Open);
            try
            {
                BinaryFormatter br = new BinaryFormatter();
                List<waterSource> waterSourceList = (List<waterSource>)br.Deserialize(f);
                f.Close();
                f = null;

                return waterSourceList;
            }
            catch
            {
                f.Close();
                f = null;
                try
                {
                    return JsonConvert.DeserializeObject<List<waterSource>>(File.ReadAllText(_windowWaterSourceListBin));
                }
                catch
                {
                    return new List<waterSource>();
                }
            }
        }
        /// <summary>
        /// Loads the product list in the same way as the other loaders, with a language-dependent
        /// path and a filter for non-admin builds.
        /// </summary>
        List<products> loadProductList()
        {
            // When defaultLang equals this literal, _productListBin is repointed to "product -
            // Chinese.bin" in the startup folder. The field keeps that value for later loads and
            // for saveProductDataToBinary.
            if (defaultLang == "中文")
            {
                _productListBin = Application.StartupPath + @"\product - Chinese.bin";
            }

            FileStream f;

            f = new FileStream(_productListBin, FileMode.Open);

            try
            {
                BinaryFormatter br = new BinaryFormatter();
                List<products> productList = (List<products>)br.Deserialize(f);
                f.Close();
                f = null;

                return productList; ;

            }
            catch (System.Exception)
            {
                f.Close();
                f = null;

                try
                {
                    List<products> productList = JsonConvert.DeserializeObject<List<products>>(File.ReadAllText(_productListBin));
                    // The named product is removed only in the JSON branch, and only when
                    // isAdminVersion is false. A list read through the binary branch is returned
                    // unfiltered.
                    if (isAdminVersion == false)
                    {
                        products item = productList.Find(product => product.productsName == "SW 440 R G2 L");
                        if (item != null)  productList.Remove(item);                        
                    }

                    return productList; ;
                }
                catch 
                {
                    // Any failure in the JSON step, including the Find or Remove on the result,
                    // ends in an empty product list.
                    return new List<products>();
                }
            }
          
        }
        public void setProjectFile(string path)
        {
        }

        private string SaveProjectToXML()
        {
            return string.Empty;
        }
        private string encodeProjectXML()
        {
            return string.Empty;

        }
        private string decodeProjectXML()
        {
            return string.Empty;
        }
        /// <summary>
        /// Stores the main form as _parent and hands it to every child window, menu and side box
        /// through setLanguageParent. The raw-water blending window uses SetLanguageAndParent
        /// instead. openform and btnBatchCalculation_Click use _parent as each dialog's Owner, so
        /// this call must come first.
        /// </summary>
        internal void setParent(frmMain p)
        {
            _parent = p;

            _windowDesignCondition.setLanguageParent(p);
            _windowFeedWaterInformation.setLanguageParent(p);
            _windowSystemConfiguration.setLanguageParent(p);

            _windowWaterSource.setLanguageParent(p);
            _windowWaterTypes.setLanguageParent(p);
            _windowProducts.setLanguageParent(p);
            _windowTestConditions.setLanguageParent(p);

            _windowBatchCalculation.setLanguageParent(p);
            _windowUnits.setLanguageParent(p);
            _windowTankInfo2.setLanguageParent(p);

            _windowChemicalInjection.setLanguageParent(p);

            _windowRecirculationPermeate.setLanguageParent(p);
            _windowRecirculationConcentrate.setLanguageParent(p);
            _windowSplitPartial.setLanguageParent(p);
            _windowSplitSimple.setLanguageParent(p);

            _windowProjectInfoEdit.setLanguageParent(p);

            _windowERD.setLanguageParent(p);

            _windowStageInfo.setLanguageParent(p);

            _windowMaxTempConfig.setLanguageParent(p);
            _windowRawWaterBlending.SetLanguageAndParent(p);

            _windowScalingControl.setLanguageParent(p);

            _menuFile.setLanguageParent(p);
            _menuDesign.setLanguageParent(p);
            _menuDesignTool.setLanguageParent(p);
            _menuEdit.setLanguageParent(p);
            _menuProperties.setLanguageParent(p);

            ucProjectInfoBox1.setLanguageParent(p);
            ucDesignConditionLeftbox1.setLanguageParent(p);
        }
        /// <summary>
        /// Shows one submenu by replacing everything in panel_submenuBox with the chosen menu
        /// control, docked to fill, and records the choice in _selectedMenu. Matching ignores case,
        /// so "Design" selects _menuDesign. An unknown name leaves the panel and _selectedMenu
        /// unchanged.
        /// </summary>
        public void changeMenuBox(string menu)
        {
            switch (menu.ToLower())
            {
                case "file":
                    {
                        panel_submenuBox.Controls.Clear();
                        panel_submenuBox.Controls.Add(_menuFile);
                        _menuFile.Dock = DockStyle.Fill;

                        _selectedMenu = "file";
                        break;
                    }

                case "design":
                    {
                        panel_submenuBox.Controls.Clear();
                        panel_submenuBox.Controls.Add(_menuDesign);
                        _menuDesign.Dock = DockStyle.Fill;

                        _selectedMenu = "design";
                        break;
                    }

                case "designtool":
                    {
                        panel_submenuBox.Controls.Clear();
                        panel_submenuBox.Controls.Add(_menuDesignTool);
                        _menuDesignTool.Dock = DockStyle.Fill;

                        _selectedMenu = "designtool";
                        break;
                    }

                case "edit":
                    {
                        panel_submenuBox.Controls.Clear();
                        panel_submenuBox.Controls.Add(_menuEdit);
                        _menuEdit.Dock = DockStyle.Fill;

                        _selectedMenu = "edit";
                        break;
                    }

                case "properties":
                    {
                        panel_submenuBox.Controls.Clear();
                        panel_submenuBox.Controls.Add(_menuProperties);
                        _menuProperties.Dock = DockStyle.Fill;
                        _selectedMenu = "properties";
                        break;
                    }
            }
        }

        /// <summary>
        /// Opens the modal window whose key is formName. Matching is case-sensitive and mixes keys
        /// with and without a leading underscore. Setting Owner before ShowDialog ties each dialog
        /// to the main form. ShowDialog blocks until the dialog closes, and then
        /// updateProjectBoxAllControls refreshes the box. That refresh also runs for unknown keys.
        /// </summary>
        public void openform(string formName)
        {
            switch (formName)
            {
                case "windowInterStage":
                    {
                        _windowInterStage.Owner = _parent;
                        // These dialogs are refreshed from the project before they are shown. The
                        // feed-water window is called with true.
                        _windowInterStage.updateProjectInfo();
                        _windowInterStage.ShowDialog();
                        break;
                    }

                case "_windowDesignCondition":
                    {
                        _windowDesignCondition.Owner = _parent;
                        _windowDesignCondition.updateProjectInfo();
                        _windowDesignCondition.ShowDialog();
                        break;
                    }

                case "_windowFeedWaterInformation":
                    {
                        _windowFeedWaterInformation.Owner = _parent;
                        _windowFeedWaterInformation.updateProjectInfo(true);
                        _windowFeedWaterInformation.ShowDialog();
                        break;
                    }

                case "_windowSystemConfiguration":
                    {
                        _windowSystemConfiguration.Owner = _parent;
                        _windowSystemConfiguration.ShowDialog();
                        break;
                    }

                case "_windowWaterSource":
                    {
                        _windowWaterSource.Owner = _parent;
                        _windowWaterSource.ShowDialog();
                        break;
                    }

                case "_windowWaterTypes":
                    {
                        _windowWaterTypes.Owner = _parent;
                        _windowWaterTypes.ShowDialog();
                        break;
                    }

                case "_windowProducts":
                    {
                        try
                        {
                            // Both lists are reloaded from disk so the products window sees the
                            // latest saved data. If opening either file fails, the error message
                            // is shown and the dialog is skipped, but the refresh after the switch
                            // still runs.
                            _Project.editConditionList = loadConditionList();
                            _Project.editProductList = loadProductList();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                            break;
                        }


                        _windowProducts.Owner = _parent;
                        _windowProducts.setProductData(_Project.editProductList);
                        _windowProducts.ShowDialog();
                        break;
                    }

                case "_windowTestConditions":
                    {
                        _windowTestConditions.Owner = _parent;
                        _windowTestConditions.ShowDialog();
                        break;
                    }

                case "_windowBatchCalculation":
                    {
                        _windowBatchCalculation.Owner = _parent;
                        _windowBatchCalculation.ShowDialog();
                        break;
                    }

                case "_windowUnits":
                    {
                        _windowUnits.Owner = _parent;
                        _windowUnits.ShowDialog();
                        break;
                    }

                case "_windowTankInfo2":
                    {
                        _windowTankInfo2.Owner = _parent;
                        _windowTankInfo2.ShowDialog();
                        break;
                    }

                case "_windowChemicalInjection":
                    {
                        _windowChemicalInjection.Owner = _parent;
                        _windowChemicalInjection.ShowDialog();
                        break;
                    }
                case "_windowScalingControl":
                    {
                        _windowScalingControl.Owner = _parent;
                        _windowScalingControl.ShowDialog();
                        break;
                    }



                case "stage_info_click":
                    {
                        _windowStageInfo.Owner = _parent;
                        _windowStageInfo.ShowDialog();
                        break;
                    }


            }

            updateProjectBoxAllControls();
        }
        /// <summary>
        /// Reads the whole file as text and passes it through CAES.decryptFromBase64ToString.
        /// XMLSerializerControl then deserializes the result into a new Project, which replaces
        /// _Project outright rather than merging into it.
        /// </summary>
        public void ReadFileFromXml(string path)
        {
            string originalString = File.ReadAllText(path);
            string projectXml = CAES.decryptFromBase64ToString(originalString);

            XMLSerializerControl serializer = new XMLSerializerControl();
            _Project = serializer.DeSerializeObjectFromString<Project>(projectXml);
        }

        private void panel_submenuBox_Paint(object sender, PaintEventArgs e)
        {

        }
        /// <summary>
        /// Batch calculation needs a saved project file. If _Project.fileName does not exist, the
        /// main form is asked to save. The second check then skips the dialog when the file still
        /// does not exist, for example when the save was abandoned.
        /// </summary>
        private void btnBatchCalculation_Click(object sender, EventArgs e)
        {
            if (!File.Exists(_Project.fileName))
            {
                _parent.projectSave();

            }

            if (File.Exists(_Project.fileName))
            {
                _windowBatchCalculation.Owner = _parent;
                // The batch window gets this control as its parent and refreshes from the project
                // before it opens.
                _windowBatchCalculation.setParent(this);

                _windowBatchCalculation.updateProjectInfo();
                _windowBatchCalculation.ShowDialog();
            }
        }
        /// <summary>
        /// Writes the product list as JSON to _productListBin, using the same language switch as
        /// loadProductList so both methods read and write the same file. It then reloads all four
        /// lists. Write errors are not caught here.
        /// </summary>
        internal void saveProductDataToBinary(List<products> productList)
        {
            string jsonData = JsonConvert.SerializeObject(productList);
            if (defaultLang == "中文")
            {
                _productListBin = Application.StartupPath + @"\product - Chinese.bin";
            }
            File.WriteAllText(_productListBin, jsonData);

            // Reloading re-reads every list from disk, not just the one saved, and pushes each
            // into its window.
            loadEditDatasFromFile();
        }
        /// <summary>
        /// Saves the water-source list as JSON and then reloads all lists. An exception from the
        /// write goes to the caller.
        /// </summary>
        internal void saveWaterSourceListDataToBinary(List<waterSource> waterSourceList)
        {
            string jsonData = JsonConvert.SerializeObject(waterSourceList);
            File.WriteAllText(_windowWaterSourceListBin, jsonData);

            loadEditDatasFromFile();
        }
        /// <summary>
        /// Saves the test-condition list as JSON and then reloads all lists. An exception from the
        /// write goes to the caller.
        /// </summary>
        internal void saveTestConditionDataToBinary(List<editCondition> editConditionList)
        {
            string jsonData = JsonConvert.SerializeObject(editConditionList);
            File.WriteAllText(_TestConditionListBin, jsonData);

            loadEditDatasFromFile();
        }
        /// <summary>
        /// Saves the water-type list as JSON. Unlike the other save methods, it assigns the list to
        /// _Project directly and shows any exception in a message box instead of throwing.
        /// </summary>
        internal void savewaterTypeDataToBinary(List<waterType> waterTypeList)
        {
            try
            {
                string jsonData = JsonConvert.SerializeObject(waterTypeList);
                File.WriteAllText(_waterTypListBin, jsonData);
                // Assigning the list here keeps editWaterTypeList current even if the reload that
                // follows fails silently for that file.
                _Project.editWaterTypeList = waterTypeList;
                loadEditDatasFromFile();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

            }
        }
     
        /// <summary>
        /// Turns on the next unused pass. If pass 2 (index 1) is off it is enabled, otherwise pass
        /// 3 (index 2) is enabled. passList needs at least three entries, as InitializeForMax
        /// creates. The canvas controls are then cleared.
        /// </summary>
        private void btnAddPass_Click(object sender, EventArgs e)
        {
            if (_Project.passList[1].usePass == false)
            {
                _Project.passList[1].usePass = true;
            }
            else
            {
                _Project.passList[2].usePass = true;
            }

            _ucWPFCanvas.clearControls();
        }
        private void showloading()
        {
            _ucWPFCanvas.showLoading();
            Invalidate();

        }
        /// <summary>
        /// Re-enables the run, batch and summary-Excel buttons. When called from a worker thread,
        /// it re-invokes itself on the control's thread through Invoke, which waits for that call
        /// to finish. btnDesignExport, disabled by btnRun_Click, is not re-enabled here.
        /// </summary>
        private void showButtonWithOutReport()
        {
            if (this.InvokeRequired)
            {
                showButtonWithOutReportDelegate doshowButtonWithOutReport = new showButtonWithOutReportDelegate(showButtonWithOutReport);
                this.Invoke(doshowButtonWithOutReport);
            }
            else
            {
                btnRun.Enabled = true;
                btnBatchCalculation.Enabled = true;
                btnSummaryExcel.Enabled = true;
            }
        }
        /// <summary>
        /// Restores the buttons first, then hides the canvas loading display and invalidates the
        /// control so it repaints.
        /// </summary>
        private void hideloading()
        {
            showButtonWithOutReport();
            _ucWPFCanvas.hideLoading();
            Invalidate();
        }
        internal void btnRunClick()
        {
            btnRun_Click(btnRun, null);
        }
        /// <summary>
        /// Prepares the left design-condition box for summary mode and runs START_CALCULATION
        /// directly. Unlike btnRun_Click, the calculation runs on the calling thread.
        /// </summary>
        internal void StartCalculationFromSummaryExcelForm()
        {
            ucDesignConditionLeftbox1.setParentForSummary(this);
            ucDesignConditionLeftbox1.updateProjectInfoForSummary();
            START_CALCULATION(string.Empty);
        }
        /// <summary>
        /// Exports the detailed report for _Project to selectedPath. A null or empty path does
        /// nothing.
        /// </summary>
        public void startDetailedReport(string selectedPath)
        {
            if (string.IsNullOrEmpty(selectedPath) == false)
            {
                ReportExcelSave r = new ReportExcelSave();
                r.exportSummaryDetailReportToPDF(_Project, selectedPath.ToString());
            }
        }
        private void btnRun_Click(object sender, EventArgs e)
        {

            // Disables the action buttons and hides design export so a second run cannot start.
            // Update() repaints each button right away instead of waiting for the next paint.
            btnDesignExport.Enabled = false;
            btnDesignExport.Visible = false;
            btnRun.Enabled = false;
            btnBatchCalculation.Enabled = false;
            btnSummaryExcel.Enabled = false;
            btnRun.Update();
            btnBatchCalculation.Update();
            btnSummaryExcel.Update();
            btnDesignExport.Update();

            // Total energy is reset before each run, so the new result does not include the
            // previous run's total.
            _Project.energyEfficiency.TotalEnergy_kwh = 0;
            // Copies the left-box design conditions into _Project, then passes the project to the
            // canvas by ref and sizes the canvas to match panelForWPF.
            ucDesignConditionLeftbox1.updateProject();
            _ucWPFCanvas.updateMe(ref _Project);
            _ucWPFCanvas.SetPanelWidthHeight(panelForWPF.Width, panelForWPF.Height);

            // The loading display and the calculation each start on a new thread, so the click
            // handler returns at once. START_CALCULATION receives string.Empty as its thread
            // argument.
            Thread loadingThread = new Thread(new ThreadStart(showloading));
            loadingThread.Start();

            Thread calculationThread = new Thread(START_CALCULATION);
            calculationThread.Start(string.Empty);
        }
    }
}

/*
 * Implements the project design screen as a WinForms control that embeds a WPF design canvas,
 * holds one Project, and opens modal edit dialogs when canvas elements are clicked. The
 * constructor first loads message strings from Project.xml and copies any missing balanced ion
 * values into the feed water. It then hosts the canvas, wires its events, and builds the initial
 * project view. Finally it applies label texts from MainPage.xml, and it reapplies them on every
 * invalidation. A canvas click marks the project changed, picks a dialog by element type, shows it
 * owned by _parent and then refreshes every control. addWaterTypeIfNotExist writes the feed
 * water's water type into the saved water type list and reloads that list from file.
 */
using DesignCanvas.Views;
using DevExpress.XtraEditors;
using QPlusLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using System.Xml;

namespace QPlus
{
    public partial class ucProjectBox : UserControl
    {
        /// <summary>
        /// Owning main form. It is used as Owner for every dialog except the spec sheet, and caseAs
        /// calls into it. Nothing in this class assigns it, so it must be set before those methods
        /// run.
        /// </summary>
        internal frmMain _parent;
        /// <summary>
        /// Default message texts. SetLanguage replaces them with attributes from Project.xml when
        /// that file exists. If an attribute is missing, the texts that were read before it are
        /// kept and the rest keep these defaults.
        /// </summary>
        string _BatchCalculation = "_More information is needed to make the calculation - batch calculation";
        string _BatchCalculationFinished = "_Batch Calculation Finished";
        string _CalculationFinished = "_Calculation Finished";
        string _NotFount = "_file not found";
        string _IonCalculation = "_Invalid Ion Calculation reseult.";
        string _IonCalculation2 = "_Invalid Ion Calculation reseult\n- Please Check the Ion Composition.";
        public bool isAdminVersion = false; 
        private IDesignCanvas _ucWPFCanvas;
        public Project _Project = new Project();
        /// <summary>
        /// Each dialog is created once with this control and reused for every click. Anything a
        /// dialog holds internally therefore carries over from one opening to the next.
        /// </summary>
        frm__designCondition _windowDesignCondition = new frm__designCondition();
        frm__feedWaterInformation _windowFeedWaterInformation = new frm__feedWaterInformation();
        frm__SystemConfiguration _windowSystemConfiguration = new frm__SystemConfiguration();
        frm_scalingControl _windowScalingControl = new frm_scalingControl();
        public frm_edit_waterSource _windowWaterSource = new frm_edit_waterSource();
        public frm_edit_waterTypes _windowWaterTypes = new frm_edit_waterTypes();
        frm_edit_products _windowProducts = new frm_edit_products();
        frm_edit_testConditions _windowTestConditions = new frm_edit_testConditions();
        frmBatchCalculation _windowBatchCalculation = new frmBatchCalculation();
        frmUnitcs _windowUnits = new frmUnitcs();
        frm_interstagePressureLoss _windowInterStage = new frm_interstagePressureLoss();
        frm_tankInfo2 _windowTankInfo2 = new frm_tankInfo2();
        frm_drawPopup_chemicalInjection _windowChemicalInjection = new frm_drawPopup_chemicalInjection();
        frmRecirculationPermeate _windowRecirculationPermeate = new frmRecirculationPermeate();
        frmRecirculationConcentrate _windowRecirculationConcentrate = new frmRecirculationConcentrate();
        frmPartialSplit _windowSplitPartial = new frmPartialSplit();
        frmSimpleSplit _windowSplitSimple = new frmSimpleSplit();
        frm_projectInfoEdit _windowProjectInfoEdit = new frm_projectInfoEdit();
        frm_ERD _windowERD = new frm_ERD();
        frm_elementInformation _windowStageInfo = new frm_elementInformation();
        frmMaxTempConfig _windowMaxTempConfig = new frmMaxTempConfig();
        frmRawWaterBlending _windowRawWaterBlending = new frmRawWaterBlending();
        frm_product_spec_Sheet2 _windowSpecSheet = new frm_product_spec_Sheet2();
        frm_wizardForm _windowWizardForm = new frm_wizardForm();
        frmRecirculationIterations _windowRecircIteration = new frmRecirculationIterations();
        frmCompactionCalculation _windowCompaction = new frmCompactionCalculation();
        frmCoefficients _windowCoefficient = new frmCoefficients();
        /// <summary>
        /// Reused for each load of MainPage.xml, both in the constructor and in the Invalidated
        /// handler.
        /// </summary>
        XmlDocument _xdoc = new XmlDocument();
        /// <summary>
        /// Resolved against the executable's folder, so the language file is found no matter what
        /// the working directory is.
        /// </summary>
        string _langFileName = Application.StartupPath + @"\lang\default\MainPage.xml";

        bool _updatingNow = false;
        private Panel panel_projectInfo_SubmenuBox;
        private Label splitter_for_SubmenuBox;
        bool _wizardFirst = false;

        /// <summary>
        /// Together with the two counters below, this decides whether a split dialog is switched
        /// into or out of bypass mode on its first opening. See the split cases in
        /// _ucWPFCanvas_onElementClicked.
        /// </summary>
        bool _bypassMode = false;
        int _bypassCount = 0;
        int _splitCount = 0;

        ucMenu_File _menuFile = new ucMenu_File();
        ucMenu_Design _menuDesign = new ucMenu_Design();
        ucMenu_DesignTool _menuDesignTool = new ucMenu_DesignTool();
        ucMenu_Edit _menuEdit = new ucMenu_Edit();
        ucMenu_Properties _menuProperties = new ucMenu_Properties();


        public string _selectedMenu = "File";
        string _productListBin = Application.StartupPath + "\\product.bin";
        /// <summary>
        /// Field initializers run before the constructor body. If this file is missing or
        /// unreadable, ReadAllText throws and the control cannot be constructed.
        /// </summary>
        string defaultLang = System.IO.File.ReadAllText(Application.StartupPath + @"\lang\default\default.txt");
        string _windowWaterSourceListBin = Application.StartupPath + "\\waterSource.bin";
        string _TestConditionListBin = Application.StartupPath + "\\TestCondition.bin";
        string _waterTypListBin = Application.StartupPath + "\\waterType.bin";
        string warning_filter = string.Empty;
        string warning_filter4 = string.Empty;
        string _warning_fluxOver = string.Empty;
        string _warning_FeedOver = string.Empty;
        string _warning_recoveryOver = string.Empty;
        string _warning_concOver = string.Empty;
        string _warning_ElementDeltaP = string.Empty;
        string _Warning_PressureDeltaP = string.Empty;

        string _warning_concMin = string.Empty;
        string _warning_langFileName = string.Empty;
        XmlDocument _warXdoc = new XmlDocument();
        private Panel panel_submenuBox;
        private Panel panelTopBoxForButtons;

        double _Recir_Flow_Sum = 0;
        private CButton btnRun;
        private CButton btnBatchCalculation;
        private CButton btnDesignExport;
        private ucProjectInfoBox ucProjectInfoBox1;
        private ucDesignConditionLeftbox ucDesignConditionLeftbox1;
        private Panel panelWhite;
        private Panel panelForWPF;
        private Panel panel1;
        private Panel panel2;
        private CButton btnAddPass;
        private CButton btnReport;
        private CButton btnSummaryExcel;
        private SimpleButton simpleButton2;
        private SimpleButton simpleButton1;
        private SimpleButton simpleButton3;
        private SimpleButton simpleButton4;
        bool _calculatingNow = false;





        internal bool _showFinishedMessage = true;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Forwards to the hosted canvas. It is only usable after the constructor has assigned
        /// _ucWPFCanvas.
        /// </summary>
        internal void stopBlink()
        {
            _ucWPFCanvas.stopAllBlinks();
        }
        /// <summary>
        /// Keeps the saved water type list in step with the feed water's current water type, keyed
        /// by its Name. When no entry has that name, the list is reloaded from file, the type is
        /// appended with a new No, and the list is saved. When an entry matches, its ion values,
        /// IonList and TDS are overwritten and the list is saved. Either way the list is reloaded
        /// from file afterwards and the screen is refreshed.
        /// </summary>
        public void addWaterTypeIfNotExist()
        {
            Console.WriteLine("addWaterTypeIfNotExist");

            string waterSourceName = _Project.FeedWaterSource.WaterType.Name;
            // Only spaces are stripped. A name of "  " becomes "" and returns early, but a name
            // holding only a tab passes this check.
            if (waterSourceName == null || waterSourceName.Replace(" ", "") == "" || waterSourceName.Replace(" ", "") == string.Empty)
            {
                return;
            }
            int checkCount = 0;
            // The count is taken against the list as it is in memory now, before any reload from
            // file.
            foreach (waterType waterType in _Project.editWaterTypeList)
            {
                if (waterType.Name == waterSourceName && waterType.Name != "")
                {
                    Console.WriteLine("waterType exist:" + waterType.Name);
                    checkCount++;
                }
            }
            Console.WriteLine("checkCount:" + checkCount);

            if (checkCount == 0)
            {
                // Reloading first means the new No is computed from, and the append goes into, the
                // list as stored on disk, not from a list that may have been changed in memory.
                loadEditDatasFromFile();
                waterType wType = new waterType();
                // The new instance is replaced at once by the feed water's own WaterType, so the
                // entry added is that value with its Name set.
                wType = _Project.FeedWaterSource.WaterType;
                wType.Name = waterSourceName;
                // The new number is one more than the highest existing No. For example, numbers 3
                // and 7 give 8, and gaps are never filled. An empty reloaded list gives 1.
                int newNo = _Project.editWaterTypeList.Any() ? _Project.editWaterTypeList.Max(x => x.No) : 0;
                newNo++;
                wType.No = newNo;
                _Project.editWaterTypeList.Add(wType);
                savewaterTypeDataToBinary(_Project.editWaterTypeList);
            }
            else
            {
                // For a matching name, each ion field is copied onto the first entry with that
                // name. Later entries with the same name are left as they are.
                if (_Project.editWaterTypeList.Where(x => x.Name == waterSourceName).Count() > 0)
                {
                    _Project.editWaterTypeList.Where(x => x.Name == waterSourceName).First().NH4 = _Project.FeedWaterSource.WaterType.NH4;
                    _Project.editWaterTypeList.Where(x => x.Name == waterSourceName).First().Na = _Project.FeedWaterSource.WaterType.Na;
                    _Project.editWaterTypeList.Where(x => x.Name == waterSourceName).First().K = _Project.FeedWaterSource.WaterType.K;
                    _Project.editWaterTypeList.Where(x => x.Name == waterSourceName).First().Mg = _Project.FeedWaterSource.WaterType.Mg;
                    _Project.editWaterTypeList.Where(x => x.Name == waterSourceName).First().Ca = _Project.FeedWaterSource.WaterType.Ca;
                    _Project.editWaterTypeList.Where(x => x.Name == waterSourceName).First().Sr = _Project.FeedWaterSource.WaterType.Sr;
                    _Project.editWaterTypeList.Where(x => x.Name == waterSourceName).First().Ba = _Project.FeedWaterSource.WaterType.Ba;
                    _Project.editWaterTypeList.Where(x => x.Name == waterSourceName).First().F = _Project.FeedWaterSource.WaterType.F;
                    _Project.editWaterTypeList.Where(x => x.Name == waterSourceName).First().Cl = _Project.FeedWaterSource.WaterType.Cl;
                    _Project.editWaterTypeList.Where(x => x.Name == waterSourceName).First().SO4 = _Project.FeedWaterSource.WaterType.SO4;
                    _Project.editWaterTypeList.Where(x => x.Name == waterSourceName).First().NO3 = _Project.FeedWaterSource.WaterType.NO3;
                    _Project.editWaterTypeList.Where(x => x.Name == waterSourceName).First().CO3 = _Project.FeedWaterSource.WaterType.CO3;
                    _Project.editWaterTypeList.Where(x => x.Name == waterSourceName).First().HCO3 = _Project.FeedWaterSource.WaterType.HCO3;
                    _Project.editWaterTypeList.Where(x => x.Name == waterSourceName).First().B = _Project.FeedWaterSource.WaterType.B;
                    _Project.editWaterTypeList.Where(x => x.Name == waterSourceName).First().Br = _Project.FeedWaterSource.WaterType.Br;
                    _Project.editWaterTypeList.Where(x => x.Name == waterSourceName).First().SiO2 = _Project.FeedWaterSource.WaterType.SiO2;
                    _Project.editWaterTypeList.Where(x => x.Name == waterSourceName).First().IonList = _Project.FeedWaterSource.WaterType.IonList;
                    _Project.editWaterTypeList.Where(x => x.Name == waterSourceName).First().TDS = _Project.FeedWaterSource.WaterType.TDS;
                }
                else
                {
                    // This path appends without assigning No, so the entry keeps whatever No the
                    // feed water's type already has.
                    waterType wType = new waterType();
                    wType = _Project.FeedWaterSource.WaterType;
                    wType.Name = waterSourceName;
                    _Project.editWaterTypeList.Add(wType);
                }
                savewaterTypeDataToBinary(_Project.editWaterTypeList);
            }



            // The list is reloaded after the save so that memory matches what was written, and
            // only then are the controls refreshed.
            loadEditDatasFromFile();
            updateProjectBoxAllControls();
            updateControlsProjectInfo();
        }
        /// <summary>
        /// Setup order matters here. The message strings are loaded before the controls exist, and
        /// the canvas is hosted after InitializeComponent has created panelForWPF. The project view
        /// is built next, and the language texts are applied last.
        /// </summary>
        public ucProjectBox()
        {
            SetLanguage();
            this.AutoScaleMode = AutoScaleMode.Dpi;
            InitializeComponent();

            this.KeyPress += UcProjectBox_KeyPress;
            // Each of the following checks fills a feed water ion's BalancedPPM from the
            // project-level value only when the feed value is 0 and the project value is not. For
            // example, a feed Na of 0 with a project Na of 12.5 becomes 12.5, while a feed Na of 3
            // stays 3. The checks run on the Project created by the field initializer.
            if (_Project.FeedWaterSource.WaterType.NH4.BalancedPPM == 0 && _Project.BalancedPPM.NH4 != 0)
            {
                _Project.FeedWaterSource.WaterType.NH4.BalancedPPM = _Project.BalancedPPM.NH4;
            }
            if (_Project.FeedWaterSource.WaterType.Na.BalancedPPM == 0 && _Project.BalancedPPM.Na != 0)
            {
                _Project.FeedWaterSource.WaterType.Na.BalancedPPM = _Project.BalancedPPM.Na;
            }
            if (_Project.FeedWaterSource.WaterType.K.BalancedPPM == 0 && _Project.BalancedPPM.K != 0)
            {
                _Project.FeedWaterSource.WaterType.K.BalancedPPM = _Project.BalancedPPM.K;
            }
            if (_Project.FeedWaterSource.WaterType.Mg.BalancedPPM == 0 && _Project.BalancedPPM.Mg != 0)
            {
                _Project.FeedWaterSource.WaterType.Mg.BalancedPPM = _Project.BalancedPPM.Mg;
            }
            if (_Project.FeedWaterSource.WaterType.Ca.BalancedPPM == 0 && _Project.BalancedPPM.Ca != 0)
            {
                _Project.FeedWaterSource.WaterType.Ca.BalancedPPM = _Project.BalancedPPM.Ca;
            }
            if (_Project.FeedWaterSource.WaterType.Sr.BalancedPPM == 0 && _Project.BalancedPPM.Sr != 0)
            {
                _Project.FeedWaterSource.WaterType.Sr.BalancedPPM = _Project.BalancedPPM.Sr;
            }
            if (_Project.FeedWaterSource.WaterType.Ba.BalancedPPM == 0 && _Project.BalancedPPM.Ba != 0)
            {
                _Project.FeedWaterSource.WaterType.Ba.BalancedPPM = _Project.BalancedPPM.Ba;
            }
            if (_Project.FeedWaterSource.WaterType.Fe.BalancedPPM == 0 && _Project.BalancedPPM.Fe != 0)
            {
                _Project.FeedWaterSource.WaterType.Fe.BalancedPPM = _Project.BalancedPPM.Fe;
            }
            if (_Project.FeedWaterSource.WaterType.F.BalancedPPM == 0 && _Project.BalancedPPM.F != 0)
            {
                _Project.FeedWaterSource.WaterType.F.BalancedPPM = _Project.BalancedPPM.F;
            }
            if (_Project.FeedWaterSource.WaterType.Cl.BalancedPPM == 0 && _Project.BalancedPPM.Cl != 0)
            {
                _Project.FeedWaterSource.WaterType.Cl.BalancedPPM = _Project.BalancedPPM.Cl;
            }
            if (_Project.FeedWaterSource.WaterType.SO4.BalancedPPM == 0 && _Project.BalancedPPM.SO4 != 0)
            {
                _Project.FeedWaterSource.WaterType.SO4.BalancedPPM = _Project.BalancedPPM.SO4;
            }
            if (_Project.FeedWaterSource.WaterType.NO3.BalancedPPM == 0 && _Project.BalancedPPM.NO3 != 0)
            {
                _Project.FeedWaterSource.WaterType.NO3.BalancedPPM = _Project.BalancedPPM.NO3;
            }
            if (_Project.FeedWaterSource.WaterType.Br.BalancedPPM == 0 && _Project.BalancedPPM.Br != 0)
            {
                _Project.FeedWaterSource.WaterType.Br.BalancedPPM = _Project.BalancedPPM.Br;
            }
            if (_Project.FeedWaterSource.WaterType.CO3.BalancedPPM == 0 && _Project.BalancedPPM.CO3 != 0)
            {
                _Project.FeedWaterSource.WaterType.CO3.BalancedPPM = _Project.BalancedPPM.CO3;
            }
            if (_Project.FeedWaterSource.WaterType.HCO3.BalancedPPM == 0 && _Project.BalancedPPM.HCO3 != 0)
            {
                _Project.FeedWaterSource.WaterType.HCO3.BalancedPPM = _Project.BalancedPPM.HCO3;
            }
            if (_Project.FeedWaterSource.WaterType.B.BalancedPPM == 0 && _Project.BalancedPPM.B != 0)
            {
                _Project.FeedWaterSource.WaterType.B.BalancedPPM = _Project.BalancedPPM.B;
            }
            if (_Project.FeedWaterSource.WaterType.PO4.BalancedPPM == 0 && _Project.BalancedPPM.PO4 != 0)
            {
                _Project.FeedWaterSource.WaterType.PO4.BalancedPPM = _Project.BalancedPPM.PO4;
            }
            if (_Project.FeedWaterSource.WaterType.SiO2.BalancedPPM == 0 && _Project.BalancedPPM.SiO2 != 0)
            {
                _Project.FeedWaterSource.WaterType.SiO2.BalancedPPM = _Project.BalancedPPM.SiO2;
            }

            // The canvas handlers are attached before the project setup below, so clicks and drags
            // raised from then on reach this control.
            _ucWPFCanvas = DesignCanvasHost.Host(panelForWPF);

            _ucWPFCanvas.onElementClicked += _ucWPFCanvas_onElementClicked;
            _ucWPFCanvas.onAddNEwElementClicked += _ucWPFCanvas_onAddNEwElementClicked;
            _ucWPFCanvas.fileDragged += _ucWPFCanvas_fileDragged;
            // Any exception from the initial project setup or refresh is swallowed, and
            // construction goes on to the language step.
            try
            {
                this.SetNewProjectInfo();
                this.updateProjectBoxAllControls();
                this.updateControlsProjectInfo();
            }
            catch (Exception)
            {

            }
            // When MainPage.xml is absent, the controls keep their designer texts. The same
            // "lanStrings/lang" node is handed to every child control and menu so that all of them
            // read the same strings.
            if (File.Exists(this._langFileName))
            {
                _xdoc.Load(this._langFileName);
                XmlNode node = _xdoc.SelectSingleNode("lanStrings/lang");
                ucProjectInfoBox1.setLanguageNode(node);
                _menuFile.setLanguageNode(node);
                _menuDesign.setLanguageNode(node);
                _menuDesignTool.setLanguageNode(node);
                _menuEdit.setLanguageNode(node);
                _menuProperties.setLanguageNode(node);
                _ucWPFCanvas.setLanguageNode(node);
                this.ucDesignConditionLeftbox1.setLanguageNode(node);
                LanguageSupporter.changeText(btnRun, node, "Main_Diagram_Run");
                // The simpleButton1 to simpleButton4 labels are set only here. The Invalidated
                // handler relabels the CButtons and btnSummaryExcel instead.
                LanguageSupporter.changeText(simpleButton1, node, "Main_Diagram_Run");
                LanguageSupporter.changeText(btnBatchCalculation, node, "Main_Diagram_BatchCalculate");
                LanguageSupporter.changeText(simpleButton2, node, "Main_Diagram_BatchCalculate");
                LanguageSupporter.changeText(btnDesignExport, node, "Main_Diagram_DesignExport");
                LanguageSupporter.changeText(simpleButton3, node, "Main_Diagram_DesignExport");
                LanguageSupporter.changeText(simpleButton4, node, "Main_Diagram_Summary");


            }
            // This is subscribed last, so the language file has already been applied once before
            // any invalidation can re-run it.
            this.Invalidated += UcProjectBox_Invalidated;

        }
        /// <summary>
        /// Shows the interstage pressure loss dialog modally, owned by _parent. The screen is not
        /// refreshed afterwards.
        /// </summary>
        internal void showInterStage()
        {
            _windowInterStage.Owner = _parent;
            _windowInterStage.ShowDialog();
        }
        /// <summary>
        /// Reads localized message texts from lang\default\Project.xml. Each attribute is read in
        /// turn. A missing attribute makes the indexer return null, and the resulting exception is
        /// caught and its message shown. Texts read before that point keep their new values and the
        /// rest keep their defaults.
        /// </summary>
        private void SetLanguage()
        {
            try
            {
                XmlDocument _xdoc = new XmlDocument();
                string f = Application.StartupPath + @"\lang\default\Project.xml";
                if (File.Exists(f))
                {
                    _xdoc.Load(f);
                    XmlNode xn = _xdoc.SelectSingleNode("lanStrings/lang");
                    _BatchCalculation = xn.Attributes["BatchCalculation"].Value.ToString();
                    _BatchCalculationFinished = xn.Attributes["BatchCalculationFinished"].Value.ToString();
                    _CalculationFinished = xn.Attributes["CalculationFinished"].Value.ToString();
                    _NotFount = xn.Attributes["NotFount"].Value.ToString();
                    _IonCalculation = xn.Attributes["IonCalculation"].Value.ToString();
                    _IonCalculation2 = xn.Attributes["IonCalculation2"].Value.ToString();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Reloads MainPage.xml from disk and relabels the child controls on every invalidation of
        /// this control. Any failure, such as a malformed file, is ignored, and the current labels
        /// stay.
        /// </summary>
        private void UcProjectBox_Invalidated(object sender, InvalidateEventArgs e)
        {
            try
            {
                if (File.Exists(this._langFileName))
                {
                    _xdoc.Load(this._langFileName);
                    XmlNode node = _xdoc.SelectSingleNode("lanStrings/lang");
                    ucProjectInfoBox1.setLanguageNode(node);
                    _menuFile.setLanguageNode(node);
                    _menuDesign.setLanguageNode(node);
                    _menuDesignTool.setLanguageNode(node);
                    _menuEdit.setLanguageNode(node);
                    _menuProperties.setLanguageNode(node);
                    _ucWPFCanvas.setLanguageNode(node);
                    this.ucDesignConditionLeftbox1.setLanguageNode(node);
                    LanguageSupporter.changeText(btnRun, node, "Main_Diagram_Run");
                    LanguageSupporter.changeText(btnBatchCalculation, node, "Main_Diagram_BatchCalculate");
                    LanguageSupporter.changeText(btnDesignExport, node, "Main_Diagram_DesignExport");
                    LanguageSupporter.changeText(btnSummaryExcel, node, "Main_Diagram_Summary");

                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// The edit data is reloaded before the product dialog opens, so the dialog sees the saved
        /// lists. Every control is refreshed after it closes, whatever the user did in it.
        /// </summary>
        private void _ucWPFCanvas_onAddNEwElementClicked(string name)
        {
            this.loadEditDatasFromFile();
            _windowProducts.Owner = _parent;
            _windowProducts.ShowDialog();
            this.updateProjectBoxAllControls();
        }

        /// <summary>
        /// Shows a message box for each character key that reaches this control while it has focus.
        /// </summary>
        private void UcProjectBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            MessageBox.Show("press");
        }

        /// <summary>
        /// The canvas's file-drag notification is re-raised through this public event so that code
        /// outside this control can handle it. The relay does nothing when no handler is
        /// subscribed.
        /// </summary>
        public delegate void fileDraggedEventHandler(string filePath);
        public event fileDraggedEventHandler fileDragged;
        private void _ucWPFCanvas_fileDragged(string filePath)
        {
            if (fileDragged != null)
                fileDragged(filePath);
        }
        
        /// <summary>
        /// Delegates to the main form and requires _parent to be set.
        /// </summary>
        internal void caseAs()
        {
            _parent.CaseAs();
        }
        /// <summary>
        /// Unlike the other show methods, this one assigns no Owner before showing the dialog
        /// modally.
        /// </summary>
        internal void showSpecSheet()
        {
            _windowSpecSheet.ShowDialog();

        }
        internal void showProjectInfoEditBox()
        {
            _windowProjectInfoEdit.Owner = _parent;
            _windowProjectInfoEdit.ShowDialog();
        }
        /// <summary>
        /// Routes a canvas click to the matching modal dialog, using elementType as the key and
        /// passing name to dialogs that edit a specific element. The project is marked changed
        /// before the switch, even for types that open nothing or are not listed. Afterwards every
        /// control and the left design condition box are refreshed, except after the tank and stage
        /// info dialogs.
        /// </summary>
        private void _ucWPFCanvas_onElementClicked(string elementType, string name)
        {
            _Project.dataChanged = true;
            bool updateAgain = true;
            switch (elementType)
            {
                case "injection":
                    _windowChemicalInjection.Owner = _parent;
                    _windowChemicalInjection.setName(name);
                    _windowChemicalInjection.ShowDialog();
                    break;
                case "split_simple":
                    _windowSplitSimple.Owner = _parent;
                    _windowSplitSimple.setName(name);
                    // The dialog is switched out of bypass only on the first such click outside
                    // bypass mode. Once _splitCount is 1, later clicks open it without resetting
                    // the checkbox. The simple and partial split share this counter.
                    if (!_bypassMode && _splitCount == 0)
                    {
                        _splitCount++;
                        _windowSplitSimple.setBypassUncheck();

                    }
                    _windowSplitSimple.ShowDialog();
                    break;
                case "split_partial":
                    _windowSplitPartial.Owner = _parent;
                    _windowSplitPartial.setName(name);
                    if (!_bypassMode && _splitCount == 0)
                    {
                        _splitCount++;
                        _windowSplitPartial.setBypassUncheck();

                    }
                    _windowSplitPartial.ShowDialog();
                    break;
                case "split_simple_bypass":
                    _windowSplitSimple.Owner = _parent;
                    _windowSplitSimple.setName(name);
                    // This mirrors the plain split cases. setBypass is applied only on the first
                    // bypass click while _bypassCount is 0, and that counter is shared by both
                    // bypass split types.
                    if (_bypassMode && _bypassCount == 0)
                    {
                        _bypassCount++;
                        _windowSplitSimple.setBypass();
                    }
                    _windowSplitSimple.ShowDialog();
                    break;
                case "split_partial_bypass":
                    _windowSplitPartial.Owner = _parent;
                    _windowSplitPartial.setName(name);
                    if (_bypassMode && _bypassCount == 0)
                    {
                        _bypassCount++;
                        _windowSplitPartial.setBypass();
                    }
                    _windowSplitPartial.ShowDialog();
                    break;
                case "recirculation_concentrate":
                    _windowRecirculationConcentrate.Owner = _parent;
                    _windowRecirculationConcentrate.setName(name);
                    _windowRecirculationConcentrate.ShowDialog();
                    break;
                case "recirculation_permeate":
                    _windowRecirculationPermeate.Owner = _parent;
                    _windowRecirculationPermeate.setName(name);
                    _windowRecirculationPermeate.ShowDialog();
                    break;
                case "FeedWaterBubble":
                    _windowFeedWaterInformation.Owner = _parent;
                    _windowFeedWaterInformation.ShowDialog();
                    break;
                case "Tank_MouseLeftButtonDown":
                    _windowTankInfo2.Owner = _parent;
                    _windowTankInfo2.setName(name);
                    _windowTankInfo2.ShowDialog();
                    updateAgain = false;
                    break;
                case "addPass_mouseLeftButtonDown":
                    // passList[1] and passList[2] are the second and third passes, so passList
                    // must hold at least three entries. The first click enables the second pass
                    // and a later click enables the third.
                    if (!this._Project.passList[1].usePass)
                    {
                        this._Project.passList[1].usePass = true;
                        // With two or three export entries, slot 1 is replaced by a fresh
                        // ProjectExportData. With any other count the entry is appended; for
                        // example, a count of 1 becomes 2 and the new entry lands at index 1.
                        if (this._Project.passExportList.Count == 2 || this._Project.passExportList.Count == 3)
                        {
                            this._Project.passExportList[1] = new ProjectExportData();
                        }
                        else
                        {
                            this._Project.passExportList.Add(new ProjectExportData());
                        }
                        // Raw water blending is reset to 0 whenever a pass is added, on both
                        // branches.
                        this._Project.RawWaterBlending = 0;
                    }
                    else
                    {
                        this._Project.passList[2].usePass = true;
                        try
                        {
                            // For the third pass, a count of 3 replaces slot 2 and a count of 2
                            // appends to index 2. Any other count leaves the export list as it is.
                            // Exceptions in this block are swallowed.
                            if (this._Project.passExportList.Count == 3)
                            {
                                this._Project.passExportList[2] = new ProjectExportData();
                            }
                            else if (this._Project.passExportList.Count == 2)
                            {
                                this._Project.passExportList.Add(new ProjectExportData());
                            }
                            this._Project.RawWaterBlending = 0;
                        }
                        catch
                        {

                        }
                    }
                    // The canvas is cleared so that the refresh after the switch redraws it with
                    // the new pass.
                    _ucWPFCanvas.clearControls();
                    break;
                // The turbocharger and isobaric device clicks open the same ERD dialog.
                case "TurboChargerClick":
                    _windowERD.Owner = _parent;
                    _windowERD.ShowDialog();
                    break;
                case "IsobaricClick":
                    _windowERD.Owner = _parent;
                    _windowERD.ShowDialog();
                    break;
                case "stage_info_click":
                    _windowStageInfo.Owner = _parent;
                    _windowStageInfo.setName(name);
                    _windowStageInfo.ShowDialog();
                    updateAgain = false;
                    break;
                case "stage_pressure_click":
                    // The project info refresh runs here, and because updateAgain stays true, the
                    // full refresh after the switch runs as well.
                    this.updateControlsProjectInfo();
                    break;
                case "stage_backpressure_click":
                    this.updateControlsProjectInfo();
                    break;
                case "rawWaterBlending":
                    this._windowRawWaterBlending.Owner = this._parent;
                    this._windowRawWaterBlending.ShowDialog();
                    break;
            }

            // The tank and stage info cases set this to false, so closing those dialogs does not
            // trigger the full refresh.
            if (updateAgain)
            {
                this.updateProjectBoxAllControls();
                this.ucDesignConditionLeftbox1.updateProject();
            }

        }
        /// <summary>
        /// Returns the product list held by the product edit dialog, and does not read it from file
        /// here.
        /// </summary>
        internal List<products> getProductList()
        {
            return _windowProducts.getProductList();
        }
        /// <summary>
        /// Returns the water type list held by the water type edit dialog.
        /// </summary>
        internal List<waterType> getWaterTypeList()
        {
            return _windowWaterTypes.getWaterTypeList();
        }

    }
}

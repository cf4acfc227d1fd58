/*
 * Shows and edits the ion composition of a project's feed water: a combo of saved water types, a
 * four-column grid (name, ppm, ppm as CaCO3, balanced ppm), and boxes for total dissolved solids
 * and osmotic pressure. setProject or setParent first loads localized strings from XML files under
 * lang\default, then reads the stored water-type list into _refProject.editWaterTypeList and fills
 * the combo. Choosing a type puts it on _refProject.FeedWaterSource, runs QCalculate's ion balance
 * and rebuilds the grid. Editing a ppm or CaCO3 cell converts it to the other unit and recomputes
 * the totals on a JSON copy of the project. save turns the grid rows back into a waterType, sets
 * it on _refProject, then updates or appends the matching entry in _parent's project list and
 * writes that list out. Grid rows name ions as "Display (Symbol)", and every place that parses a
 * row takes the symbol from the text inside the parentheses.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Schema;
using QPlusLib;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using System.Windows.Forms;
using System.Xml;

namespace QPlus
{
    public partial class ucWizardStep4_IonComposition : DevExpress.XtraEditors.XtraUserControl
    {
        #region Members
        /// <summary>
        /// Data file paths are built from Application.StartupPath when the control is constructed,
        /// so they follow the executable's folder rather than the working directory.
        /// </summary>
        private string _productListBin = Application.StartupPath + @"\product.bin";
        private string _windowWaterSourceListBin = Application.StartupPath + @"\waterSource.bin";
        private string _TestConditionListBin = Application.StartupPath + @"\TestCondition.bin";
        /// <summary>
        /// File read by loadWaterTypeList; it may hold either a BinaryFormatter stream or JSON
        /// text, and both forms are tried in that order.
        /// </summary>
        private string _waterTypListBin = Application.StartupPath + @"\waterType.bin";
        /// <summary>
        /// Owning project box; save and getNewNo reach the shared water-type list through it, and
        /// the ion-selection dialog is owned by its parent.
        /// </summary>
        private ucProjectBox _parent;

        /// <summary>
        /// One document reused by setLanguage for several language files; each Load replaces the
        /// previous content, so attributes are read right after their own Load.
        /// </summary>
        private XmlDocument _xdoc = new XmlDocument();
        private string _langFileName = Application.StartupPath + @"\lang\default\IonComposition.xml";
        private string msg_updated = string.Empty;

        /// <summary>
        /// Localized captions for the four charge-balance modes, filled from DesignWizardSub.xml
        /// and chosen by chargeBalanceConvert; they stay empty if that file is missing.
        /// </summary>
        private string _allIons = string.Empty;
        private string _allCations = string.Empty;
        private string _anions = string.Empty;
        private string _specifiedIons = string.Empty;
        /// <summary>
        /// Placeholder caption, used as the combo's first item and as its initial text.
        /// </summary>
        private string _selectWaterType = string.Empty;
        /// <summary>
        /// Maps ion symbols such as "Na" to display names from IonNames.xml, giving grid row names
        /// like "DisplayName (Na)".
        /// </summary>
        private IonNames _ionNames = new IonNames();

        /// <summary>
        /// Project whose feed water this control reads and writes. When the control is set up
        /// through setParent, this field must already be assigned, because loadWaterTypesToCombobox
        /// dereferences it.
        /// </summary>
        public Project _refProject = null;

        private bool _comboLoaded = false;
#endregion
        /// <summary>
        /// A single dialog instance, created with the control and reused for every click of the
        /// balance-ion-selection label.
        /// </summary>
        frm_IonSelectionForWizard _IonSelection = new frm_IonSelectionForWizard();

        public ucWizardStep4_IonComposition() {
            InitializeComponent();
        }

        /// <summary>
        /// Loads localized strings from up to four XML files, each skipped if absent: control
        /// captions and grid column headers, ion display names, the combo placeholder, and the
        /// charge-balance captions. Every value is read as an attribute of the lang element under
        /// lanStrings.
        /// </summary>
        private void setLanguage() {
            if (System.IO.File.Exists(_langFileName)) {
                _xdoc.Load(_langFileName);
                XmlNode node = _xdoc.SelectSingleNode("lanStrings/lang");
                LanguageSupporter.changeText(this.L01_feedwaterinformation, node, "IonComposition_Title");
                LanguageSupporter.changeText(this.L02_feedwatertype, node, "IonComposition_WaterType");
                LanguageSupporter.changeText(this.Gbtn_edit, node, "IonComposition_WaterType_EditType");
                LanguageSupporter.changeText(this.L04_totaldissolvedsolid, node, "IonComposition_WaterType_TDS");
                LanguageSupporter.changeText(this.L05_totalosmoticpressure, node, "IonComposition_WaterType_TotalOsmoticPressure");
                LanguageSupporter.changeText(this.L06_changebalance, node, "IonComposition_WaterType_ChargeBalance");
                LanguageSupporter.changeText(this.L07_balanceionselection, node, "IonComposition_WaterType_ChargeBalance_IonSelection");
                LanguageSupporter.changeText(this.L08_feedwaterioniccomposition, node, "IonComposition_WaterType_FeedIonDetail");
                msg_updated = node.Attributes["IonComposition_msg_updated"].Value.ToString();
                // Grid column captions are guarded: a missing attribute shows the exception in a
                // message box, and the captions after it keep their old text while those before it
                // are already set.
                try {
                    L09_name.Caption = node.Attributes["caption_name"].Value.ToString();
                    L10_ppm.Caption = node.Attributes["caption_ppm"].Value.ToString();
                    L11_ppmascaco3.Caption = node.Attributes["caption_CaCO3"].Value.ToString();
                    L12_balancedppm.Caption = node.Attributes["caption_balancedppm"].Value.ToString();
                }
                catch (Exception ex) {
                    MessageBox.Show("msg : " + ex.ToString());
                }
            }

            string ionNamesFile = Application.StartupPath + @"\lang\default\IonNames.xml";
            if (System.IO.File.Exists(ionNamesFile)) {
                _ionNames.LoadFile(ionNamesFile);
            }

            // This file is located through the application base directory, and loading it also
            // puts the placeholder into the combo's visible text.
            string comboTitlesFile = AppDomain.CurrentDomain.BaseDirectory + @"\lang\default\ComboboxTitles.xml";
            if (System.IO.File.Exists(comboTitlesFile)) {
                _xdoc.Load(comboTitlesFile);
                XmlNode node = _xdoc.SelectSingleNode("lanStrings/lang");
                _selectWaterType = node.Attributes["SelectWaterType"].Value.ToString();
                this.cbWaterTypeList.Text = node.Attributes["SelectWaterType"].Value.ToString();
            }

            string wizardSubFile = Application.StartupPath + @"\lang\default\DesignWizardSub.xml";
            if (System.IO.File.Exists(wizardSubFile)) {
                _xdoc.Load(wizardSubFile);
                XmlNode node = _xdoc.SelectSingleNode("lanStrings/lang");
                _allIons = node.Attributes["DesignWizard_4thTabWindow_Ions"].Value.ToString();
                _allCations = node.Attributes["DesignWizard_4thTabWindow_Cations"].Value.ToString();
                _anions = node.Attributes["DesignWizard_4thTabWindow_Anions"].Value.ToString();
                _specifiedIons = node.Attributes["DesignWizard_4thTabWindow_Specified"].Value.ToString();
            }
        }

        /// <summary>
        /// Overload through which the caller pushes already-localized texts directly, without
        /// reading any XML; it leaves the grid captions, the placeholder and the charge-balance
        /// strings unchanged.
        /// </summary>
        internal void setLanguage(string ic_title, string ic_sub1, string ic_watertype,
            string ic_watertypeTDS, string ic_osmoticpressure, string ic_chargebalance, string ic_ionselection,
            string ic_sub2, string buttonText) {
            this.labelControl1.Text = ic_title;
            this.L01_feedwaterinformation.Text = ic_sub1;
            this.L02_feedwatertype.Text = ic_watertype;
            this.L04_totaldissolvedsolid.Text = ic_watertypeTDS;
            this.L05_totalosmoticpressure.Text = ic_osmoticpressure;
            this.L06_changebalance.Text = ic_chargebalance;
            this.L07_balanceionselection.Text = ic_ionselection;
            this.L08_feedwaterioniccomposition.Text = ic_sub2;
            this.Gbtn_edit.Text = buttonText;
        }

        /// <summary>
        /// 마법사창에서 호출 시 초기화 해준다.
        /// </summary>
        /// <param name="newProject"></param>
        internal void setProject(ref Project newProject) {
            // Stored before the calls below, because loadWaterTypesToCombobox reads and writes
            // this project.
            _refProject = newProject;

            // setLanguage runs first so the placeholder caption exists when the combo is filled.
            setLanguage();
            loadWaterTypesToCombobox();
        }

        /// <summary>
        /// 메인 프로젝트창에서 호출할 때 초기화 해준다.
        /// </summary>
        /// <param name="p"></param>
        internal void setParent(ucProjectBox p) {
            // Unlike setProject, this does not assign _refProject; the combo load below uses
            // whatever project is already in that field.
            _parent = p;

            setLanguage();
            loadWaterTypesToCombobox();
        }
        /// <summary>
        /// Reads the saved water types, first as a BinaryFormatter stream and, if that fails, as
        /// JSON text from the same file. It does not throw: a missing file, content unreadable in
        /// both formats or any other error yields an empty list.
        /// </summary>
        public List<waterType> loadWaterTypeList() {
            try {
                System.IO.FileStream fs = new System.IO.FileStream(_waterTypListBin, System.IO.FileMode.Open);
                try {
                    System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                    List<waterType> retValue = (List<waterType>)bf.Deserialize(fs);
                    fs.Close();
                    fs = null;
                    return retValue;
                }
                catch {
                    // The open FileStream holds the file, so it is closed before File.ReadAllText
                    // opens the same path again for the JSON attempt.
                    fs.Close();
                    fs = null;
                    try {
                        List<waterType> retValue = JsonConvert.DeserializeObject<List<waterType>>(System.IO.File.ReadAllText(_waterTypListBin));
                        return retValue;
                    }
                    catch{
                        return new List<waterType>();
                    }
                }
            }
            catch{
                return new List<waterType>();
            }
        }

        /// <summary>
        /// Refreshes _refProject.editWaterTypeList from disk on every call, but rebuilds the combo
        /// only while it holds fewer than two items, so after the first fill later calls keep the
        /// existing entries. Each entry is a ListItem whose value is the type's No as text; the
        /// placeholder's value is empty.
        /// </summary>
        private void loadWaterTypesToCombobox() {
            _refProject.editWaterTypeList = loadWaterTypeList();

            if(this.cbWaterTypeList.Properties.Items.Count < 2 ) {
                this.cbWaterTypeList.Properties.Items.Clear();
                this.cbWaterTypeList.Properties.Items.Add(new ListItem(_selectWaterType, string.Empty));
                bool selectChecker = false;
                foreach(waterType type in _refProject.editWaterTypeList) {
                    this.cbWaterTypeList.Properties.Items.Add(new ListItem(type.Name, type.No.ToString()));
                    // Selects the entry whose No matches the project's current water type; if
                    // several match, the last one wins. Example: with Nos 1, 2 and 3 and a current
                    // No of 2, index 2 is selected, since index 0 is the placeholder.
                    if(_refProject.FeedWaterSource.WaterType.No == type.No ) {
                        this.cbWaterTypeList.SelectedIndex = this.cbWaterTypeList.Properties.Items.Count - 1;
                        selectChecker = true;
                    }
                }

                // With no match, the placeholder at index 0 is selected.
                if (!selectChecker) {
                    this.cbWaterTypeList.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// 이온 이름 문자열에 맞는 ion 타입을 리턴한다.
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private IonType getIonType(string str){
            // Takes the text inside the parentheses: "Sodium (Na)" splits into "Sodium " and
            // "Na)", giving "Na". A name without '(' throws IndexOutOfRangeException, and a symbol
            // not listed below returns IonType.None.
            string ionName = str.Split('(')[1].Replace(")", "");
            IonType ionType = IonType.None;
            switch (ionName){
                case "NH4":ionType = IonType.NH4;break;
                case "Na":ionType = IonType.Na;break;
                case "K":ionType = IonType.K;break;
                case "Mg":ionType = IonType.Mg;break;
                case "Ca":ionType = IonType.Ca;break;
                case "Sr":ionType = IonType.Sr;break;
                case "Ba":ionType = IonType.Ba;break;
                case "F":ionType = IonType.F;break;
                case "Fe":ionType = IonType.Fe;break;
                case "Cl":ionType = IonType.Cl;break;
                case "SO4":ionType = IonType.SO4;break;
                case "NO3":ionType = IonType.NO3;break;
                case "CO3":ionType = IonType.CO3;break;
                case "HCO3":ionType = IonType.HCO3;break;
                case "B":ionType = IonType.B;break;
                case "Br":ionType = IonType.Br;break;
                case "SiO2":ionType = IonType.SiO2;break;
                case "TDS": ionType = IonType.TDS; break;
                case "PO4":ionType = IonType.PO4;break;
                case "None": ionType = IonType.None; break;
            }
            return ionType;
        }

        /// <summary>
        /// Next free number for a new water type: the highest No in the parent's list plus one, so
        /// Nos 1, 2 and 5 give 6. An empty list makes Max throw, as does a null _parent, and both
        /// cases fall back to 1.
        /// </summary>
        private int getNewNo() {
            int retValue = 0;
            try {
                int maxNo = _parent.getWaterTypeList().Max(x => x.No);
                retValue = maxNo + 1;
            }
            catch (Exception) {
                retValue = 1;
            }

            return retValue;
        }

        /// <summary>
        /// Rebuilds a waterType from the grid rows, makes it the project's feed water type and
        /// stores it in the parent's water-type list under the name shown in the combo. Any
        /// exception on the way is rethrown as a FormatException that wraps it.
        /// </summary>
        internal void save() {
            // Moving focus off the grid ends a cell edit in progress, so the DataTable holds the
            // last typed value when the rows are read.
            this.txtTDS.Focus();
            string message = "0";

            try {
                waterType newType = new waterType();
                newType.No = getNewNo();
                newType.Name = cbWaterTypeList.Text;


                // The grid's DataSource must be a DataTable, as set by the combo handler,
                // updateProjectInfo or Gbtn_edit_Click; anything else fails this cast and surfaces
                // as the FormatException below.
                DataTable dt = (DataTable)gridFeedWater.DataSource;
                DataRowCollection rows = dt.Rows;

                List<string> names = new List<string>();

                
                // Each row becomes one CFeedWaterIon kept both in IonList and in the per-ion
                // property chosen by its symbol; rows whose symbol maps to None or TDS go into
                // IonList only.
                for (int i = 0; i < rows.Count; i++) {
                    CFeedWaterIon ion = new CFeedWaterIon();
                    ion.ionType = getIonType(rows[i][0].ToString());
                    ion.Name = rows[i][0].ToString();
                    // Columns are read by position, 0 name, 1 ppm, 2 ppm as CaCO3, 3 balanced ppm,
                    // matching the order in which every grid table here is built.
                    ion.ppm = Q_Conversion.doubleParse(rows[i][1].ToString());
                    ion.ppmAsCACo3 = Q_Conversion.doubleParse(rows[i][2].ToString());
                    ion.BalancedPPM = Q_Conversion.doubleParse(rows[i][3].ToString());
                    ion.BalancedPPM = 0;
                    newType.IonList.Add(ion);
                    names.Add(ion.Name + "/" + ion.ppm);
                    switch (ion.ionType) {
                        case IonType.NH4: newType.NH4 = ion; break;
                        case IonType.Na:newType.Na = ion;break;
                        case IonType.K:newType.K = ion;break;
                        case IonType.Mg:newType.Mg = ion;break;
                        case IonType.Ca:newType.Ca = ion;break;
                        case IonType.Sr:newType.Sr = ion;break;
                        case IonType.Ba:newType.Ba = ion;break;
                        case IonType.Fe:newType.Fe = ion;break;
                        case IonType.F:newType.F = ion;break;
                        case IonType.Cl:newType.Cl = ion;break;
                        case IonType.SO4:newType.SO4 = ion;break;
                        case IonType.NO3:newType.NO3 = ion;break;
                        case IonType.CO3:newType.CO3 = ion;break;
                        case IonType.HCO3:newType.HCO3 = ion;break;
                        case IonType.B:newType.B = ion;break;
                        case IonType.Br:newType.Br = ion;break;
                        case IonType.SiO2:newType.SiO2 = ion;break;
                        case IonType.PO4:newType.PO4 = ion;break;
                    }
                }

                newType.TDS.ppm = 0;
                // The project now points to the new object, which carries a number from getNewNo
                // even when its name matches an existing entry.
                _refProject.FeedWaterSource.WaterType = newType;

                // The parent's list is matched by name, not by No: the first entry whose Name
                // equals the combo text gets the new ion list, is marked user-defined and keeps
                // its own No; otherwise the new type is appended. Either way the whole list is
                // then written out through the parent.
                int cnt = _parent._Project.editWaterTypeList.Where(x => x.Name == cbWaterTypeList.Text).Count();
                if (cnt > 0) {
                    waterType editWaterType = _parent._Project.editWaterTypeList.Where(x => x.Name == cbWaterTypeList.Text).First();
                    editWaterType.Type = enumWaterType.user;
                    editWaterType.TDS.ppm = 0;
                    editWaterType.IonList = newType.IonList;
                    _parent.savewaterTypeDataToBinary(_parent._Project.editWaterTypeList);
                }
                else {
                    newType.Type = enumWaterType.user;
                    newType.TDS.ppm = 0;
                    _parent._Project.editWaterTypeList.Add(newType);
                    _parent.savewaterTypeDataToBinary(_parent._Project.editWaterTypeList);
                }               
            }
            // The wizard shows a FormatException's message and keeps this step open.
            catch (Exception ex) { throw new FormatException(ex.Message, ex); }
        }

        /// <summary>
        /// Converts ppm to ppm as CaCO3: ppm times 100, divided by the ion's weight times a factor,
        /// rounded to two decimals. The factor is 2 for NH4, Na, K, F, Cl, NO3, Br, HCO3, B and
        /// SiO2, 1 for Mg, Ca, Sr, Ba, Fe, SO4 and CO3, and 2/3 for PO4. With a weight of 40 and
        /// factor 1, 80 ppm gives 200. Any other name, such as "TDS" or "None", returns 0.
        /// </summary>
        private double ppmToCaco3(string ionType, double ppm) {
            FormulaWeights m_weight = Q_Functions.Molecular_weight();
            double caco3 = 0;
            switch (ionType) {
                case "NH4":caco3 = ppm * 100 / (m_weight.NH4 * 2); break;
                case "Na":caco3 = ppm * 100 / (m_weight.Na * 2); break;
                case "K":caco3 = ppm * 100 / (m_weight.K * 2); break;
                case "Mg":caco3 = ppm * 100 / (m_weight.Mg); break;
                case "Ca":caco3 = ppm * 100 / (m_weight.Ca); break;
                case "Sr":caco3 = ppm * 100 / (m_weight.Sr); break;
                case "Ba":caco3 = ppm * 100 / (m_weight.Ba); break;
                case "Fe":caco3 = ppm * 100 / (m_weight.Fe); break;
                case "F":caco3 = ppm * 100 / (m_weight.F * 2); break;
                case "Cl": caco3 = ppm * 100 / (m_weight.Cl*2); break;
                case "SO4":caco3 = ppm * 100 / (m_weight.SO4); break;
                case "NO3":caco3 = ppm * 100 / (m_weight.NO3 * 2); break;
                case "Br":caco3 = ppm * 100 / (m_weight.Br * 2); break;
                case "CO3":caco3 = ppm * 100 / (m_weight.CO3); break;
                case "HCO3":caco3 = ppm * 100 / (m_weight.HCO3 * 2); break;
                case "B":caco3 = ppm * 100 / (m_weight.B * 2); break;
                case "PO4":caco3 = ppm * 100 / (m_weight.PO4 * 2 / 3); break;
                case "SiO2":caco3 = ppm * 100 / (m_weight.SiO2 * 2); break;
            }

            return Math.Round(caco3,2);
        }

        /// <summary>
        /// Handles a new combo choice. The chosen item's text is looked up by name in
        /// _refProject.editWaterTypeList; the placeholder, or a name with no match, makes First
        /// throw, which sends control to the outer catch that redraws the grid from the project's
        /// current water type instead.
        /// </summary>
        private void cbWaterTypeList_SelectedIndexChanged(object sender, EventArgs e) {
            ListItem item;

            string level = "1";

            // A selected item that is not a ListItem ends the handler with nothing changed.
            try {
                item = (ListItem)this.cbWaterTypeList.SelectedItem;
            }catch (Exception ) { return; }

            try {
                item = (ListItem)this.cbWaterTypeList.SelectedItem;
                waterType targetwater = _refProject.editWaterTypeList.Where(x => x.Name == item.Text).First();
                int cnt = targetwater.setIons();
                _refProject.FeedWaterSource.WaterType = targetwater;

              
                level = "2";
                // Errors from here on are swallowed, so a failure partway through leaves whichever
                // boxes and grid were already updated.
                try {
                    QCalculate calculator = new QCalculate();
                    // Runs the ion balance on the project in place; the osmotic pressure and TDS
                    // shown next come from its results, the pressure converted to the project's
                    // current unit.
                    calculator.startIonbanceCalculate(ref _refProject, 0);
                    level = "3";
                    this.txtOsmoticPressure.EditValue = Q_Conversion.pressureChangeForPrint(_refProject.FeedWaterSource.TotalOsmoticPressure,
                    _refProject.nowUnit.Pressure, false);
                    this.txtTDS.EditValue = _refProject.FeedWaterSource.TotalDissolvedSolid;

                    level = "4";
                    _refProject.FeedWaterSource.WaterType.updateToList();
                    DataTable dt = new DataTable();
                    dt.Columns.Add("name");
                    dt.Columns.Add("ppm");
                    dt.Columns.Add("caco3");
                    dt.Columns.Add("balancedppm");
                    // Counts NH4 entries: the loop stops at the second one, so that entry and
                    // anything after it in IonList are left out of the grid.
                    int ammoniacnt = 0;
                    foreach (CFeedWaterIon ion in _refProject.FeedWaterSource.WaterType.IonList) {
                        string getionName = ion.Name.Split('(')[1].Replace(")", "");
                        if (getionName == "NH4") ammoniacnt++;
                        if (ammoniacnt > 1) break;

                        string[] ionNames = ion.Name.Split('(');

                        // The name is written back into the ion object itself, first with spaces
                        // removed and then, for displayed rows, with the localized display name,
                        // so IonList ends up holding the "Display (Symbol)" form.
                        ion.Name = ionNames[0].Replace(" ", "") + " ("+getionName+")";


                        // Fe, PO4 and TDS entries are not shown in this grid, though they remain
                        // in IonList.
                        if (getionName == "Fe" || getionName == "PO4" || getionName == "TDS") continue;
                            ion.Name = _ionNames.GetIonName(getionName) + " (" + getionName + ")";
                        // ppm as CaCO3 is recomputed from ppm rather than taken from the stored
                        // value; ionType.ToString() serves as the key because the IonType names
                        // are the same symbols ppmToCaco3 switches on.
                        dt.Rows.Add(new object[] 
                            {ion.Name,
                                Math.Round(ion.ppm,2),
                                Math.Round(ppmToCaco3(ion.ionType.ToString(),ion.ppm),2),
                                Math.Round(ion.BalancedPPM,2),
                            });

                    }
                    gridFeedWater.DataSource = dt;
                    // Totals are then recomputed from the new grid, so the TDS box ends up showing
                    // the plain ppm sum in place of the calculator value set above.
                    sumTDS();
                }
                catch (Exception) {
                }
            }
            catch (Exception ) {
                // Fallback path: recalculates with the project's existing water type and lists
                // every ion, including Fe, PO4 and TDS, with unrounded ppm, the stored ppm as
                // CaCO3 and an empty balanced column.
                QCalculate calculator = new QCalculate();
                calculator.startIonbanceCalculate(ref _refProject, 0);

                level = "3";
                this.txtOsmoticPressure.EditValue = Q_Conversion.pressureChangeForPrint(_refProject.FeedWaterSource.TotalOsmoticPressure,
                _refProject.nowUnit.Pressure, false);
                this.txtTDS.EditValue = _refProject.FeedWaterSource.TotalDissolvedSolid;

                DataTable dt = new DataTable();
                dt.Columns.Add("name");
                dt.Columns.Add("ppm");
                dt.Columns.Add("caco3");
                dt.Columns.Add("balancedppm");

                foreach (CFeedWaterIon ion in _refProject.FeedWaterSource.WaterType.IonList) {
                    string[] ionNames = ion.Name.Split('(');
                    string ionName = ionNames[1].Replace(")", string.Empty);
                    string newionName = string.Format("{0} ({1})", _ionNames.GetIonName(ionName), ionName);

                    dt.Rows.Add(new object[]
                        { newionName
                                , ion.ppm
                                , ion.ppmAsCACo3
                                , string.Empty
                        });

                }
                gridFeedWater.DataSource = dt;
            }
        }

        /// <summary>
        /// 이온조정기 버튼을 클릭하면 반응하는 이벤트
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void L07_balanceionselection_Click(object sender, EventArgs e) {
            // The dialog is owned by the parent's parent form and given this control through
            // setOpener; once the modal dialog closes, the charge-balance box shows the localized
            // caption for the mode now on the project.
            _IonSelection.Owner = _parent._parent;
            _IonSelection.setOpener(this);
            _IonSelection.ShowDialog();
            this.txtChargeBalance.Text = chargeBalanceConvert(_refProject.FeedWaterSource.ChargeBalance);
        }

        /// <summary>
        /// Maps a charge-balance mode to the caption read by setLanguage; any other value, or a
        /// missing language file, gives an empty string.
        /// </summary>
        private string chargeBalanceConvert(ChargeBalanceType type) {
            string retValue = string.Empty;
            switch (type) {
                case ChargeBalanceType.Anions: retValue = _anions; break;
                case ChargeBalanceType.Cations: retValue = _allCations; break;
                case ChargeBalanceType.IncludingCationsAndAnions: retValue = _allIons; break;
                case ChargeBalanceType.SpecifiedIons: retValue = _specifiedIons; break;
            }
            return retValue;
        }

        /// <summary>
        /// 이온조정기의 값을 조정하면 업데이트해주는 함수들
        /// </summary>
        internal void updateProjectInfo() {
            // 초기 Unit지정

            this.lblTotalOsmoticPressure_Unit.Text = _refProject.nowUnit.Pressure.ToString(); 
            // Redraws the totals, charge balance and grid from _refProject, then reloads the
            // water-type list.
            this.txtTDS.EditValue = _refProject.FeedWaterSource.TotalDissolvedSolid;
            // Stored osmotic pressure is in psi: it is shown as is when the unit is psi and
            // converted with psi2Bar for any other unit.
            if (_refProject.nowUnit.Pressure == PressureType.psi) {
                this.txtOsmoticPressure.EditValue = _refProject.FeedWaterSource.TotalOsmoticPressure;
            }
            else {
                this.txtOsmoticPressure.EditValue = Q_Conversion.psi2Bar(_refProject.FeedWaterSource.TotalOsmoticPressure);
            }
            this.txtChargeBalance.EditValue = _refProject.FeedWaterSource.ChargeBalance;


            DataTable dt = new DataTable();
            dt.Columns.Add("name");
            dt.Columns.Add("ppm");
            dt.Columns.Add("caco3");
            dt.Columns.Add("balancedppm");
            // Unlike the combo handler, this lists every ion in IonList with no filtering, using
            // the stored ppm as CaCO3 and balanced values, each rounded to two decimals.
            foreach (CFeedWaterIon ion in _refProject.FeedWaterSource.WaterType.IonList) {
                string[] ionNames = ion.Name.Split('(');
                string ionName = ionNames[1].Replace(")", string.Empty);
                string newionName = string.Format("{0} ({1})", _ionNames.GetIonName(ionName), ionName);

                dt.Rows.Add(new object[] {
                    
                    newionName
                    ,Math.Round(ion.ppm,2)
                    ,Math.Round(ion.ppmAsCACo3,2)
                    ,Math.Round(ion.BalancedPPM,2),
                });
            }
            gridFeedWater.DataSource = dt;

            // Also refreshes editWaterTypeList from disk; the combo items themselves are only
            // rebuilt while the combo holds fewer than two entries.
            loadWaterTypesToCombobox();
        }

        private void panel7_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {

        }

        /// <summary>
        /// ppm과 Balanced ppm 기능을 수행하는 함수들.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// 
        bool _isDataBind = false;
        /// <summary>
        /// Keeps ppm and ppm as CaCO3 in step for the edited row, using the same per-ion factors as
        /// ppmToCaco3 but without rounding. The reverse direction multiplies by weight times factor
        /// over 100, so with a weight of 40 and factor 1, 200 as CaCO3 gives 80 ppm. Nothing
        /// happens while _isDataBind is true or when another column was edited.
        /// </summary>
        private void gridView2_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e) {
            if (_isDataBind) return;

            DevExpress.XtraGrid.Views.Grid.GridView view = sender as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view == null) return;

            FormulaWeights m_weight = Q_Functions.Molecular_weight();

            if (e.Column.Name == "L10_ppm" || e.Column.Name == "L11_ppmascaco3") {
                if (e.Column.Name == "L10_ppm") {
                    //ppm

                    string ppm1 = e.Value.ToString();
                    double caco3 = 0;
                    // The symbol comes from the row's name column; a name without '(' throws
                    // IndexOutOfRangeException here, outside the try.
                    string ionName = view.GetRowCellValue(e.RowHandle, view.Columns["name"]).ToString().Split('(')[1].Replace(")", "");
                    // A value double.Parse rejects shows the error and leaves both cells as they
                    // are; an unlisted symbol leaves the result at 0.
                    try {
                        switch (ionName) {
                            case "NH4":caco3 = double.Parse(ppm1) * 100 / (m_weight.NH4 * 2); break;
                            case "Na":caco3 = double.Parse(ppm1) * 100 / (m_weight.Na * 2); break;
                            case "K":caco3 = double.Parse(ppm1) * 100 / (m_weight.K * 2); break;
                            case "Mg":caco3 = double.Parse(ppm1) * 100 / (m_weight.Mg); break;
                            case "Ca":caco3 = double.Parse(ppm1) * 100 / (m_weight.Ca); break;
                            case "Sr":caco3 = double.Parse(ppm1) * 100 / (m_weight.Sr); break;
                            case "Ba":caco3 = double.Parse(ppm1) * 100 / (m_weight.Ba); break;
                            case "Fe":caco3 = double.Parse(ppm1) * 100 / (m_weight.Fe); break;
                            case "F":caco3 = double.Parse(ppm1) * 100 / (m_weight.F * 2); break;
                            case "Cl":caco3 = double.Parse(ppm1) * 100 / (m_weight.Cl * 2); break;
                            case "SO4":caco3 = double.Parse(ppm1) * 100 / (m_weight.SO4); break;
                            case "NO3":caco3 = double.Parse(ppm1) * 100 / (m_weight.NO3 * 2); break;
                            case "Br":caco3 = double.Parse(ppm1) * 100 / (m_weight.Br * 2); break;
                            case "CO3":caco3 = double.Parse(ppm1) * 100 / (m_weight.CO3); break;
                            case "HCO3":caco3 = double.Parse(ppm1) * 100 / (m_weight.HCO3 * 2); break;
                            case "B":caco3 = double.Parse(ppm1) * 100 / (m_weight.B * 2); break;
                            case "PO4":caco3 = double.Parse(ppm1) * 100 / (m_weight.PO4 * 2 / 3); break;
                            case "SiO2":caco3 = double.Parse(ppm1) * 100 / (m_weight.SiO2 * 2); break;
                        }
                    }
                    catch (Exception ex) {
                        MessageBox.Show("[gridView2_CellValueChanged]:" + ex.Message);
                        return;
                    }

                    // If the stored CaCO3 cell cannot be parsed, the message is shown and that
                    // value counts as 0 in the comparison below.
                    double caco3_1 = 0;
                    try{
                        caco3_1 = double.Parse(view.GetRowCellValue(e.RowHandle, L11_ppmascaco3).ToString());
                    }
                    catch(Exception ex) {
                        MessageBox.Show("[gridView2_CellValueChanged]:"+ex.Message);
                    }

                    // Values are compared as text; when the other cell already holds the same
                    // number, nothing is written. Writing back can raise this handler again for
                    // the other column, and this check is what ends that round trip.
                    if (caco3_1.ToString() == caco3.ToString()) {

                        return;
                    }
                    view.SetRowCellValue(e.RowHandle, view.Columns["caco3"], caco3);
                }
                if (e.Column.Name == "L11_ppmascaco3") {
                    //caco3
                    string ppm2 = e.Value.ToString();
                    double ppm = 0;
                    string ionName = view.GetRowCellValue(e.RowHandle, view.Columns["name"]).ToString().Split('(')[1].Replace(")", "");
                    try {
                        switch (ionName) {
                            case "NH4":ppm = double.Parse(ppm2) / 100 * (m_weight.NH4 * 2);break;
                            case "Na":ppm = double.Parse(ppm2) / 100 * (m_weight.Na * 2); break;
                            case "K":ppm = double.Parse(ppm2) / 100 * (m_weight.K * 2); break;
                            case "Mg":ppm = double.Parse(ppm2) / 100 * (m_weight.Mg); break;
                            case "Ca":ppm = double.Parse(ppm2) / 100 * (m_weight.Ca); break;
                            case "Sr":ppm = double.Parse(ppm2) / 100 * (m_weight.Sr); break;
                            case "Ba":ppm = double.Parse(ppm2) / 100 * (m_weight.Ba); break;
                            case "Fe":ppm = double.Parse(ppm2) / 100 * (m_weight.Fe); break;
                            case "F":ppm = double.Parse(ppm2) / 100 * (m_weight.F * 2); break;
                            case "Cl":ppm = double.Parse(ppm2) / 100 * (m_weight.Cl * 2); break;
                            case "SO4":ppm = double.Parse(ppm2) / 100 * (m_weight.SO4); break;
                            case "NO3":ppm = double.Parse(ppm2) / 100 * (m_weight.NO3 * 2); break;
                            case "Br":ppm = double.Parse(ppm2) / 100 * (m_weight.Br * 2); break;
                            case "CO3":ppm = double.Parse(ppm2) / 100 * (m_weight.CO3); break;
                            case "HCO3":ppm = double.Parse(ppm2) / 100 * (m_weight.HCO3 * 2); break;
                            case "B":ppm = double.Parse(ppm2) / 100 * (m_weight.B * 2); break;
                            case "PO4":ppm = double.Parse(ppm2) / 100 * (m_weight.PO4 * 2 / 3); break;
                            case "SiO2":ppm = double.Parse(ppm2) / 100 * (m_weight.SiO2 * 2); break;
                        }
                    }
                    catch (Exception ex) {
                        MessageBox.Show("[gridView2_CellValueChanged]:" + ex.Message);
                        return;
                    }
                    // This side reads the stored ppm with Q_Conversion.doubleParse, where the ppm
                    // side used double.Parse for the CaCO3 cell.
                    double ppm1 = Q_Conversion.doubleParse(view.GetRowCellValue(e.RowHandle, L10_ppm).ToString());

                    if (ppm1.ToString() == ppm.ToString()) {
                        return;
                    }

                    view.SetRowCellValue(e.RowHandle, view.Columns["ppm"], ppm);
                }
                // Reached only when the other cell was rewritten; the early returns above skip the
                // refresh of the totals.
                sumTDS();
            }
        }

        /// <summary>
        /// Sets the TDS box to the sum of the grid's ppm column, so rows of 100, 50 and 25.5 ppm
        /// give 175.5, then sets the osmotic pressure from GetTOP. With no rows the TDS box keeps
        /// its previous value.
        /// </summary>
        private void sumTDS() {
            waterType newType = new waterType();
            newType.No = getNewNo();
            newType.Name = cbWaterTypeList.Text;

            DataTable dt = (DataTable)gridFeedWater.DataSource;
            DataRowCollection rows = dt.Rows;

            double tdsSum = 0;
            for (int i = 0; i < rows.Count; i++) {
                CFeedWaterIon ion = new CFeedWaterIon();
                ion.ionType = getIonType(rows[i][0].ToString());
                ion.Name = rows[i][0].ToString();
                ion.ppm = Q_Conversion.doubleParse(rows[i][1].ToString());
                tdsSum += ion.ppm;
                ion.ppmAsCACo3 = Q_Conversion.doubleParse(rows[i][2].ToString());
                ion.BalancedPPM = Q_Conversion.doubleParse(rows[i][3].ToString());
                ion.BalancedPPM = 0;
                newType.IonList.Add(ion);
                this.txtTDS.EditValue = tdsSum;
            }

            this.txtOsmoticPressure.EditValue = GetTOP();
         }

        /// <summary>
        /// Estimates the total osmotic pressure for the grid as it stands: builds a waterType from
        /// the rows, puts it on a JSON deep copy of _refProject, runs the ion balance on that copy
        /// and returns the result converted for display in the copy's pressure unit. Working on the
        /// copy leaves _refProject's feed water unchanged.
        /// </summary>
        private double GetTOP() {
            waterType newType = new waterType();
            newType.No = getNewNo();
            newType.Name = cbWaterTypeList.Text;

            DataTable dt = (DataTable)gridFeedWater.DataSource;
            DataRowCollection rows = dt.Rows;
            List<string> names = new List<string>();

            for (int i = 0; i < rows.Count; i++) {
                CFeedWaterIon ion = new CFeedWaterIon();
                ion.ionType = getIonType(rows[i][0].ToString());
                ion.Name = rows[i][0].ToString();
                ion.ppm = Q_Conversion.doubleParse(rows[i][1].ToString());
                ion.ppmAsCACo3 = Q_Conversion.doubleParse(rows[i][2].ToString());
                ion.BalancedPPM = Q_Conversion.doubleParse(rows[i][3].ToString());
                ion.BalancedPPM = 0;
                newType.IonList.Add(ion);
                names.Add(ion.Name + "/" + ion.ppm);
                switch (ion.ionType) {
                    case IonType.NH4: newType.NH4 = ion; break;
                    case IonType.Na: newType.Na = ion; break;
                    case IonType.K: newType.K = ion; break;
                    case IonType.Mg: newType.Mg = ion; break;
                    case IonType.Ca: newType.Ca = ion; break;
                    case IonType.Sr: newType.Sr = ion; break;
                    case IonType.Ba: newType.Ba = ion; break;
                    case IonType.Fe: newType.Fe = ion; break;
                    case IonType.F: newType.F = ion; break;
                    case IonType.Cl: newType.Cl = ion; break;
                    case IonType.SO4: newType.SO4 = ion; break;
                    case IonType.NO3: newType.NO3 = ion; break;
                    case IonType.CO3: newType.CO3 = ion; break;
                    case IonType.HCO3: newType.HCO3 = ion; break;
                    case IonType.B: newType.B = ion; break;
                    case IonType.Br: newType.Br = ion; break;
                    case IonType.SiO2: newType.SiO2 = ion; break;
                    case IonType.PO4: newType.PO4 = ion; break;
                }
            }

            newType.TDS.ppm = 0;

            Project p = DeepCopy<Project>(_refProject);
            p.FeedWaterSource.WaterType = newType;
            p.FeedWaterSource.WaterType.Name = cbWaterTypeList.Text;

            QCalculate calculator = new QCalculate();
            calculator.startIonbanceCalculate(ref p, 0);
            return Q_Conversion.pressureChangeForPrint(p.FeedWaterSource.TotalOsmoticPressure,p.nowUnit.Pressure, false);
        }

        /// <summary>
        /// Clones by serializing to JSON and back with Json.NET, so the result is built from new
        /// objects and carries only what Json.NET writes by default, that is public properties and
        /// fields.
        /// </summary>
        public static T DeepCopy<T>(T other) {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream()) {
                string AsJSON = JsonConvert.SerializeObject(other);
                return JsonConvert.DeserializeObject<T>(AsJSON);
            }
        }

        /// <summary>
        /// 그리드의 값으로 이온 밸런스를 계산하여 해당 행의 balanced ppm을 출력한다.
        /// </summary>
        /// <param name="e">(Grid)DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs</param>
        /// <param name="view">(Grid)DevExpress.XtraGrid.Views.Grid.GridView</param>
        private void balancedPPM(DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e, 
            DevExpress.XtraGrid.Views.Grid.GridView view) {

            // Unlike GetTOP, this writes the grid-built type into _refProject itself and runs the
            // ion balance there. It then copies the balanced ppm for the edited row's symbol from
            // _refProject.BalancedPPM into that row's balancedppm cell; a symbol outside the
            // switch leaves the cell unchanged.
            DataTable dt = (DataTable)gridFeedWater.DataSource;
            DataRowCollection rows = dt.Rows;

            waterType newType = new waterType();

            for (int i = 0; i < rows.Count; i++) {
                CFeedWaterIon ion = new CFeedWaterIon();
                ion.ionType = getIonType(rows[i][0].ToString());
                ion.Name = rows[i][0].ToString();
                ion.ppm = Q_Conversion.doubleParse(rows[i][1].ToString());
                ion.ppmAsCACo3 = Q_Conversion.doubleParse(rows[i][3].ToString());
                ion.BalancedPPM = 0;
                newType.IonList.Add(ion);
                switch (ion.ionType) {
                    case IonType.NH4: newType.NH4 = ion; break;
                    case IonType.Na: newType.Na = ion; break;
                    case IonType.K: newType.K = ion; break;
                    case IonType.Mg: newType.Mg = ion; break;
                    case IonType.Ca: newType.Ca = ion; break;
                    case IonType.Sr: newType.Sr = ion; break;
                    case IonType.Ba: newType.Ba = ion; break;
                    case IonType.Fe: newType.Fe = ion; break;
                    case IonType.F: newType.F = ion; break;
                    case IonType.Cl: newType.Cl = ion; break;
                    case IonType.SO4: newType.SO4 = ion; break;
                    case IonType.NO3: newType.NO3 = ion; break;
                    case IonType.CO3: newType.CO3 = ion; break;
                    case IonType.HCO3: newType.HCO3 = ion; break;
                    case IonType.B: newType.B = ion; break;
                    case IonType.Br: newType.Br = ion; break;
                    case IonType.SiO2: newType.SiO2 = ion; break;
                    case IonType.PO4: newType.PO4 = ion; break;
                }
            }
            
            _refProject.FeedWaterSource.WaterType = newType;

            QCalculate calculator = new QCalculate();
            calculator.startIonbanceCalculate(ref _refProject, 0);

            string ionName = view.GetRowCellValue(e.RowHandle, view.Columns["name"]).ToString().Split('(')[1].Replace(")", "");
            Console.WriteLine("ionName2:" + ionName);
            switch (ionName) {
                case "NH4":
                    view.SetRowCellValue(e.RowHandle, view.Columns["balancedppm"], _refProject.BalancedPPM.NH4);
                    Console.WriteLine("balanced PPM:" + _refProject.BalancedPPM.NH4); break;
                case "Na":
                    view.SetRowCellValue(e.RowHandle,view.Columns["balancedppm"], _refProject.BalancedPPM.Na);
                    Console.WriteLine("balanced PPM:" + _refProject.BalancedPPM.Na); break;
                case "K":
                    view.SetRowCellValue(e.RowHandle, view.Columns["balancedppm"], _refProject.BalancedPPM.K); break;
                case "Mg":
                    view.SetRowCellValue(e.RowHandle, view.Columns["balancedppm"], _refProject.BalancedPPM.Mg); break;
                case "Ca":
                    view.SetRowCellValue(e.RowHandle, view.Columns["balancedppm"], _refProject.BalancedPPM.Ca); break;
                case "Sr":
                    view.SetRowCellValue(e.RowHandle, view.Columns["balancedppm"], _refProject.BalancedPPM.Sr); break;
                case "Ba":
                    view.SetRowCellValue(e.RowHandle, view.Columns["balancedppm"], _refProject.BalancedPPM.Ba); break;
                case "F":
                    view.SetRowCellValue(e.RowHandle, view.Columns["balancedppm"], _refProject.BalancedPPM.F); break;
                case "Cl":
                    view.SetRowCellValue(e.RowHandle, view.Columns["balancedppm"], _refProject.BalancedPPM.Cl); break;
                case "SO4":
                    view.SetRowCellValue(e.RowHandle, view.Columns["balancedppm"], _refProject.BalancedPPM.SO4); break;
                case "NO3":
                    view.SetRowCellValue(e.RowHandle, view.Columns["balancedppm"], _refProject.BalancedPPM.NO3); break;
                case "CO3":
                    view.SetRowCellValue(e.RowHandle, view.Columns["balancedppm"], _refProject.BalancedPPM.CO3); break;
                case "HCO3":
                    view.SetRowCellValue(e.RowHandle, view.Columns["balancedppm"], _refProject.BalancedPPM.HCO3); break;
                case "B":
                    view.SetRowCellValue(e.RowHandle, view.Columns["balancedppm"], _refProject.BalancedPPM.B); break;
                case "Br":
                    view.SetRowCellValue(e.RowHandle, view.Columns["balancedppm"], _refProject.BalancedPPM.Br); break;
                case "SiO2":
                    view.SetRowCellValue(e.RowHandle, view.Columns["balancedppm"], _refProject.BalancedPPM.SiO2); break;
                case "Fe":
                    view.SetRowCellValue(e.RowHandle, view.Columns["balancedppm"], _refProject.BalancedPPM.Fe); break;
                case "PO4":
                    view.SetRowCellValue(e.RowHandle, view.Columns["balancedppm"], _refProject.BalancedPPM.PO4); break;
                case "TDS":
                    view.SetRowCellValue(e.RowHandle, view.Columns["balancedppm"], _refProject.BalancedPPM.TDS); break;
            }
            Console.WriteLine("balanced ppm");
        }
        
        bool _keyInput = false;
        private void cbWaterTypeList_KeyDown(object sender, KeyEventArgs e) {
            _keyInput = true;
        }

        /// <summary>
        /// Only changes how ppm, caco3 and balancedppm cells are drawn: numeric values are shown
        /// rounded to two decimals while the stored value keeps full precision, and empty or
        /// non-numeric cells keep their default text.
        /// </summary>
        private void gridView2_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e) {
            if (e.Column.FieldName == "ppm") {
                try {
                    e.DisplayText = Math.Round(double.Parse(e.CellValue.ToString()), 2).ToString();
                }
                catch {
                }
            }
            if (e.Column.FieldName == "caco3") {
                try {
                    e.DisplayText = Math.Round(double.Parse(e.CellValue.ToString()), 2).ToString();
                }
                catch {
                }
            }
            if (e.Column.FieldName == "balancedppm") {
                try {
                    e.DisplayText = Math.Round(double.Parse(e.CellValue.ToString()), 2).ToString();
                }
                catch {
                }
            }
        }

        private void btnClear_Click(object sender, EventArgs e) {
        }

        /// <summary>
        /// Starts a new user water type: clears the combo text, resets both totals to 0 and loads a
        /// grid of sixteen ions, without Fe or PO4, with every value "0", then allows editing of
        /// the ppm and CaCO3 columns. Whatever name is then typed into the combo is the key save
        /// matches on.
        /// </summary>
        private void Gbtn_edit_Click(object sender, EventArgs e) {
            //선택아이템 전부 삭제
            cbWaterTypeList.Text = string.Empty;
            List<string> names = new List<string>();

            names.Add(string.Format("{0} (NH4)",_ionNames.GetIonName("NH4")));
            names.Add(string.Format("{0} (Na)", _ionNames.GetIonName("Na")));
            names.Add(string.Format("{0} (K)", _ionNames.GetIonName("K")));
            names.Add(string.Format("{0} (Mg)", _ionNames.GetIonName("Mg")));
            names.Add(string.Format("{0} (Ca)", _ionNames.GetIonName("Ca")));
            names.Add(string.Format("{0} (Sr)", _ionNames.GetIonName("Sr")));
            names.Add(string.Format("{0} (Ba)", _ionNames.GetIonName("Ba")));
            names.Add(string.Format("{0} (F)", _ionNames.GetIonName("F")));
            names.Add(string.Format("{0} (Cl)", _ionNames.GetIonName("Cl")));
            names.Add(string.Format("{0} (SO4)", _ionNames.GetIonName("SO4")));
            names.Add(string.Format("{0} (NO3)", _ionNames.GetIonName("NO3")));
            names.Add(string.Format("{0} (CO3)", _ionNames.GetIonName("CO3")));
            names.Add(string.Format("{0} (HCO3)", _ionNames.GetIonName("HCO3")));
            names.Add(string.Format("{0} (B)", _ionNames.GetIonName("B")));
            names.Add(string.Format("{0} (Br)", _ionNames.GetIonName("Br")));
            names.Add(string.Format("{0} (SiO2)", _ionNames.GetIonName("SiO2")));

            try {
                this.txtOsmoticPressure.EditValue = 0;
                this.txtTDS.EditValue = 0;
                DataTable dt = new DataTable();
                dt.Columns.Add("name");
                dt.Columns.Add("ppm");
                dt.Columns.Add("caco3");
                dt.Columns.Add("balancedppm");

                foreach (var nameinfo in names) {
                    string[] ionNames = nameinfo.Split('(');
                    string ionName = ionNames[1].Replace(")", string.Empty);
                    // Rebuilds the display name from the symbol, giving the same "Display
                    // (Symbol)" text as the entry taken from names.
                    string newionName = string.Format("{0} ({1})", _ionNames.GetIonName(ionName), ionName);

                    dt.Rows.Add(new string[] {

                        newionName
                        ,"0"
                        ,"0"
                        ,"0"
                    });
                }
                gridFeedWater.DataSource = dt;

                // Editing is switched on only here; no other code in this control changes these
                // two flags.
                L10_ppm.OptionsColumn.AllowEdit = true;
                L11_ppmascaco3.OptionsColumn.AllowEdit = true;
                
            }
            catch (Exception ex) {
                MessageBox.Show("feed water information > updateProjectInfo:" + ex.Message);
            }
        }

        /// <summary>
        /// Enter moves focus down one row, and marking the key handled stops the grid's own Enter
        /// handling from running as well.
        /// </summary>
        private void gridFeedWater_ProcessGridKey(object sender, KeyEventArgs e) {
            if(e.KeyCode == Keys.Return) {
                var grid = gridFeedWater.FocusedView as DevExpress.XtraGrid.Views.Base.ColumnView;
                grid.FocusedRowHandle += 1;
                e.Handled = true;
            }
        }
    }
}

/*
 * A WinForms control that shows and edits the recirculation settings of one pass: an on/off
 * checkbox, permeate and concentrate amounts given as a percentage or a flow, a target pass and a
 * feed option. The owning ucProjectBox must be set through setParent or updateProjectInfo before
 * setData runs, because both loading and saving read the project's flow unit from it. setData
 * copies a CRecirculation into the editors while _isUpdatingNow is raised. Each editor event then
 * calls changeProjectData to write the editors back into that same object. Each such event also
 * zeroes the project's total energy and refreshes every control of the parent box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using QPlusLib;
using System.Xml;

namespace QPlus
{
    public class ucRecirculationBox : UserControl
    {
        private XmlDocument _xdoc = new XmlDocument();
        private string _langFileName = Application.StartupPath + @"\lang\default\" + "Recirculation.xml";
        private string msg_percent = string.Empty;
        private string msg_flow = string.Empty;
        private string msg_erd = string.Empty;

        /// <summary>
        /// Holds the pass count last given to setPassNumberForCombobox.
        /// </summary>
        private int _passNumber;

        /// <summary>
        /// The settings object being edited; setData assigns it and changeProjectData writes into
        /// it through ref.
        /// </summary>
        private CRecirculation _recirculationInfo;
        /// <summary>
        /// Owner that supplies the project, its flow unit and the refresh of all project controls;
        /// it must be non-null before any editor event fires.
        /// </summary>
        private ucProjectBox _parent;
        /// <summary>
        /// True only while setData fills the editors, so changeProjectData ignores the change
        /// events this raises.
        /// </summary>
        private bool _isUpdatingNow = false;
        
        public ucRecirculationBox()
        {

            InitializeComponent();

            
            this.VisibleChanged += new EventHandler(UcRecirculationBox_VisibleChanged);
        }

      

        private void UcRecirculationBox_VisibleChanged(object sender, EventArgs e)
        {  

        }

        private void setLanguage()
        {
          

        }



        /// <summary>
        /// Rebuilds the pass list and selects "pass1"; index 0 is always the "&lt;pass&gt;"
        /// placeholder. With value true only pass1 is offered and the permeate editors are
        /// disabled; with false pass2 is added and they are enabled again.
        /// </summary>
        public void setDirect(bool value)
        {
            if (value)
            {
                cbPassList.Properties.Items.Clear();
                cbPassList.Properties.Items.Add("<pass>");                
                cbPassList.Properties.Items.Add("pass1");
                
                // Changing the selection raises cbPassList_SelectedIndexChanged, which writes the
                // settings back through changeProjectData.
                cbPassList.SelectedIndex = 1;

                txtPermeate.Enabled = false;
                cbPermeate.Enabled = false;
            }
            else
            {
                cbPassList.Properties.Items.Clear();
                cbPassList.Properties.Items.Add("<pass>");                
                cbPassList.Properties.Items.Add("pass1");
                cbPassList.Properties.Items.Add("pass2");                

                cbPassList.SelectedIndex = 1;

                txtPermeate.Enabled = true;
                cbPermeate.Enabled = true;
            }
        }


        /// <summary>
        /// Offers "&lt;pass&gt;" plus pass1 up to passNumber; values other than 1, 2 or 3 leave the
        /// list unchanged. Only the one-pass case selects an entry (pass1); for 2 and 3 no entry is
        /// selected here.
        /// </summary>
        public void setPassNumberForCombobox(int passNumber)
        {
            _passNumber = passNumber;

            switch(_passNumber)
            {
                case 1:
                    {
                        cbPassList.Properties.Items.Clear();
                        cbPassList.Properties.Items.Add("<pass>");                        
                        cbPassList.Properties.Items.Add("pass1");

                        cbPassList.SelectedIndex = 1;

                        break;
                    }
                case 2:
                    {
                        cbPassList.Properties.Items.Clear();
                        cbPassList.Properties.Items.Add("<pass>");
                        cbPassList.Properties.Items.Add("pass1");
                        cbPassList.Properties.Items.Add("pass2");

                        break;
                    }
                case 3:
                    {
                        cbPassList.Properties.Items.Clear();
                        cbPassList.Properties.Items.Add("<pass>");
                        cbPassList.Properties.Items.Add("pass1");
                        cbPassList.Properties.Items.Add("pass2");
                        cbPassList.Properties.Items.Add("pass3");
                        
                        break;
                    }
            }
        }

        public void setRecirculation(string recirculation, string permeate, string concentrate)
        {
            L21_recirculation.Text  = recirculation;
            L24_permeate.Text       = permeate;
            L26_concentrate.Text    = concentrate;
        }

        public void setRecirculationText(string text)
        {
            L21_recirculation.Text = text;
        }

        public void setRecirculationPermeate (string text)
        {
            L24_permeate.Text = text;
        }

        public void setRecirculationConcentrate(string text)
        {
            L26_concentrate.Text = text;
        }

        public void setRecirculationTargetstate(string text)
        {
            lblTargetState.Text = text;
        }


        /// <summary>
        /// Raised by the checkbox handler with the new checked state, after the data write-back and
        /// the visibility change.
        /// </summary>
        public delegate void checkboxClickedHandler(bool checkedValue);
        public event checkboxClickedHandler boxClicked;


        /// <summary>
        /// Runs whenever the checkbox changes, including when setData or setDisable set it. The
        /// flag is stored first. The remaining values are then written back, the parent is
        /// refreshed, the detail editors are shown or hidden to match, and finally boxClicked is
        /// raised.
        /// </summary>
        private void L24_recirculation_CheckedChanged(object sender, EventArgs e)
        {
            _recirculationInfo.UseRecirculation = L21_recirculation.Checked;
            // During setData this call returns at once because _isUpdatingNow is set, but the
            // energy reset and the parent refresh below still run.
            changeProjectData(ref _recirculationInfo, _parent._Project.nowUnit.Flow);
            _parent._Project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
                                    
            if (L21_recirculation.Checked == true)
            {
                
                L24_permeate.Visible = true;
                L26_concentrate.Visible = true;

                txtConcentrate.Visible = true;                
                txtPermeate.Visible = true;

                cbPermeate.Visible = true;
                cbConcentrate.Visible = true;
                
                lblTargetState.Visible = true;

                cbBeforeAfter.Visible = true;
                cbPassList.Visible = true;
            }
            else
            {
               
                L24_permeate.Visible = false;
                L26_concentrate.Visible = false;

                txtConcentrate.Visible = false;                
                txtPermeate.Visible = false;

                cbPermeate.Visible = false;
                cbConcentrate.Visible = false;

                lblTargetState.Visible = false;

                cbBeforeAfter.Visible = false;
                cbPassList.Visible = false;
            }

            if (boxClicked != null)
            { boxClicked(L21_recirculation.Checked); }

        }


        /// <summary>
        /// Loads recirculationInfo into the editors. It reads _parent, so setParent must have been
        /// called first. Each unit list is rebuilt as "%" at index 0 and the project's flow unit at
        /// index 1, and that index layout is what SelectedIndex 0 or 1 means below. For a flow type
        /// other than the five listed, only "%" is added.
        /// </summary>
        internal void setData(CRecirculation recirculationInfo)
        {
            // Guards the selection and check changes below so they do not write half-loaded editor
            // values back into the object.
            _isUpdatingNow = true;

            cbPermeate.Properties.Items.Clear();
            cbConcentrate.Properties.Items.Clear();

            cbPermeate.Properties.Items.Add("%");
            cbConcentrate.Properties.Items.Add("%");

            switch(_parent._Project.nowUnit.Flow)
            {
                case FlowType.us:
                {
                    cbPermeate.Properties.Items.Add("gpd");
                    cbConcentrate.Properties.Items.Add("gpd");
                    break;
                }
                case FlowType.uk:
                {
                    cbPermeate.Properties.Items.Add("gpm");
                    cbConcentrate.Properties.Items.Add("gpm");
                    break;
                }
                case FlowType.si:
                {
                    cbPermeate.Properties.Items.Add("m³/d");
                    cbConcentrate.Properties.Items.Add("m³/d");
                    break;
                }
                case FlowType.mh:
                {
                    cbPermeate.Properties.Items.Add("m³/h");
                    cbConcentrate.Properties.Items.Add("m³/h");
                    break;
                }
                case FlowType.mld:
                {
                    cbPermeate.Properties.Items.Add("mld");
                    cbConcentrate.Properties.Items.Add("mld");
                    break;
                }
            }
            
            // Assigned before the checkbox is set, so the CheckedChanged handler writes into the
            // new object rather than the previous one.
            _recirculationInfo = recirculationInfo;
            
            if (recirculationInfo.UseRecirculation == true)
            {
                L21_recirculation.Checked = true;
            }
            else
            {
                L21_recirculation.Checked = false;
            }

            
            // Flow amounts are stored in one unit and converted to the project's display unit for
            // editing. Percent amounts are shown as stored.
            if (recirculationInfo.PermeateValueType != QPlusLib.ValueType.percent)
            {
                txtPermeate.EditValue = Q_Conversion.flowChangeForPrint(recirculationInfo.Permeate, _parent._Project.nowUnit.Flow, false);
                cbPermeate.SelectedIndex = 1;
            }
            else
            {
                txtPermeate.EditValue = recirculationInfo.Permeate;
                cbPermeate.SelectedIndex = 0;
            }

            if (recirculationInfo.ConcentrateValueType != QPlusLib.ValueType.percent)
            {
                txtConcentrate.EditValue = Q_Conversion.flowChangeForPrint(recirculationInfo.Concentrate, _parent._Project.nowUnit.Flow, false);
                cbConcentrate.SelectedIndex = 1;
            }
            else
            {
                txtConcentrate.EditValue = recirculationInfo.Concentrate;
                cbConcentrate.SelectedIndex = 0;
            }

            // The index equals the pass number because "<pass>" occupies index 0; for example
            // targetPassNumber 2 selects "pass2".
            cbPassList.SelectedIndex = recirculationInfo.targetPassNumber;            

            // Mirrors the mapping in changeProjectData: subtractFeed is index 1 and addFeed is
            // index 2. Any other value leaves the current selection as it is.
            switch(recirculationInfo.pumpBeforeAfter)
            {
                case beforeAfterPump.subtractFeed:
                {
                    cbBeforeAfter.SelectedIndex = 1;
                    break;
                }
                case beforeAfterPump.addFeed:
                {
                    cbBeforeAfter.SelectedIndex = 2;
                    break;
                }
            }

            _isUpdatingNow = false;
        }

        /// <summary>
        /// Copies the editors into recirculationInfo. When the box is unchecked, only
        /// UseRecirculation is cleared and the other stored values are kept.
        /// </summary>
        internal void changeProjectData(ref CRecirculation recirculationInfo, FlowType ftype)
        {
            if (_isUpdatingNow == true) return;            

            if (L21_recirculation.Checked == true)
            {
                recirculationInfo.UseRecirculation = true;
                // Each combo's text ("%" or a flow unit) decides how the matching text box is
                // read.
                recirculationInfo.PermeateValueType = Q_Conversion.StringToValueType(cbPermeate.EditValue.ToString());
                recirculationInfo.ConcentrateValueType = Q_Conversion.StringToValueType(cbConcentrate.EditValue.ToString());
                double amount;

                if(recirculationInfo.PermeateValueType == QPlusLib.ValueType.percent)
                {
                    // Double.TryParse uses the current culture. Empty or unreadable text keeps
                    // the stored amount.
                    if (Double.TryParse(txtPermeate.Text, out amount)) recirculationInfo.Permeate = amount;
                }
                else
                {
                    // A flow typed in the display unit is converted back to the stored unit, the
                    // reverse of flowChangeForPrint in setData.
                    if (Double.TryParse(txtPermeate.Text, out amount)) recirculationInfo.Permeate = Q_Conversion.flowChangeForSave(amount, _parent._Project.nowUnit.Flow);
                }

                if (recirculationInfo.ConcentrateValueType == QPlusLib.ValueType.percent)
                {
                    if (Double.TryParse(txtConcentrate.Text, out amount)) recirculationInfo.Concentrate = amount;
                }
                else
                {
                    if (Double.TryParse(txtConcentrate.Text, out amount)) recirculationInfo.Concentrate = Q_Conversion.flowChangeForSave(amount, _parent._Project.nowUnit.Flow);
                }

                // Index 0 is the "<pass>" placeholder and keeps the stored target; indexes 1 to 3
                // map directly to pass numbers.
                switch (cbPassList.SelectedIndex)
                {
                    case 0: { break; }
                    case 1: { recirculationInfo.targetPassNumber = 1; break; }
                    case 2: { recirculationInfo.targetPassNumber = 2; break; }
                    case 3: { recirculationInfo.targetPassNumber = 3; break; }
                }

                // Index 0 is the "< before, after >" placeholder and keeps the stored option.
                switch (cbBeforeAfter.SelectedIndex)
                {
                    case 0: { break; }
                    case 1: { recirculationInfo.pumpBeforeAfter = beforeAfterPump.subtractFeed; break; }
                    case 2: { recirculationInfo.pumpBeforeAfter = beforeAfterPump.addFeed; break; }
                }
            }
            else
            {
                recirculationInfo.UseRecirculation = false;
            }
          
        }

        /// <summary>
        /// Unchecking fires the CheckedChanged handler if the box was checked, which stores
        /// UseRecirculation false, hides the detail editors and raises boxClicked.
        /// </summary>
        internal void setDisable()
        {
            L21_recirculation.Checked = false;
        }


        /// <summary>
        /// Shared by both amount text boxes, so a click selects the whole value for retyping.
        /// </summary>
        private void txtPermeate_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as TextEdit).SelectAll();
        }

        internal void setParent(ucProjectBox parent)
        {
            _parent = parent;
        }

        /// <summary>
        /// Shows the recirculation of the pass (0-based) of the system configuration's project.
        /// </summary>
        internal void updateProjectInfo(int passIndex, frm__SystemConfiguration configuration)
        {
            // The parent is taken from the configuration form before setData, which depends on it;
            // passIndex indexes passList directly.
            _parent = configuration._parent;
            setData(_parent._Project.passList[passIndex].RecirculationInfo);
        }

        /// <summary>
        /// Amounts are committed when focus leaves the box, not on each keystroke.
        /// </summary>
        private void txtPermeate_Leave(object sender, EventArgs e)
        {
            changeProjectData(ref _recirculationInfo, _parent._Project.nowUnit.Flow);
            _parent._Project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        private void txtConcentrate_Leave(object sender, EventArgs e)
        {
            changeProjectData(ref _recirculationInfo, _parent._Project.nowUnit.Flow);
            _parent._Project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        /// <summary>
        /// Switching between "%" and the flow unit changes only how the existing text is
        /// interpreted; the text itself is not converted.
        /// </summary>
        private void cbPermeate_SelectedIndexChanged(object sender, EventArgs e)
        {
            changeProjectData(ref _recirculationInfo, _parent._Project.nowUnit.Flow);
            _parent._Project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        private void cbConcentrate_SelectedIndexChanged(object sender, EventArgs e)
        {
            changeProjectData(ref _recirculationInfo, _parent._Project.nowUnit.Flow);
            _parent._Project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        private void cbPassList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // setDirect and setPassNumberForCombobox change this selection too; any exception from
            // the write-back or refresh, such as one from _parent still being null, is caught and
            // ignored here.
            try
            {
                changeProjectData(ref _recirculationInfo, _parent._Project.nowUnit.Flow);
                _parent._Project.energyEfficiency.TotalEnergy_kwh = 0;
                _parent.updateProjectBoxAllControls();
            }
            catch
            {

            }
        }

        private void cbBeforeAfter_SelectedIndexChanged(object sender, EventArgs e)
        {
            changeProjectData(ref _recirculationInfo, _parent._Project.nowUnit.Flow);
            _parent._Project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The unit lists set here are replaced by setData, and all detail editors
        /// start hidden until the checkbox is checked.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel11 = new System.Windows.Forms.Panel();
            this.L21_recirculation = new DevExpress.XtraEditors.CheckEdit();
            this.L24_permeate = new DevExpress.XtraEditors.LabelControl();
            this.txtPermeate = new DevExpress.XtraEditors.TextEdit();
            this.L26_concentrate = new DevExpress.XtraEditors.LabelControl();
            this.txtConcentrate = new DevExpress.XtraEditors.TextEdit();
            this.cbPermeate = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbConcentrate = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblTargetState = new DevExpress.XtraEditors.LabelControl();
            this.cbPassList = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cbBeforeAfter = new DevExpress.XtraEditors.ComboBoxEdit();
            this.panel11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.L21_recirculation.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPermeate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtConcentrate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbPermeate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbConcentrate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbPassList.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbBeforeAfter.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panel11
            // 
            this.panel11.BackColor = System.Drawing.Color.LightGray;
            this.panel11.Controls.Add(this.L21_recirculation);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel11.Location = new System.Drawing.Point(0, 0);
            this.panel11.Margin = new System.Windows.Forms.Padding(0);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(279, 30);
            this.panel11.TabIndex = 241;
            // 
            // L21_recirculation
            // 
            this.L21_recirculation.Location = new System.Drawing.Point(20, 2);
            this.L21_recirculation.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L21_recirculation.Name = "L21_recirculation";
            this.L21_recirculation.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L21_recirculation.Properties.Appearance.Options.UseFont = true;
            this.L21_recirculation.Properties.Caption = "Recirculation";
            this.L21_recirculation.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L21_recirculation.Size = new System.Drawing.Size(256, 19);
            this.L21_recirculation.TabIndex = 234;
            this.L21_recirculation.CheckedChanged += new System.EventHandler(this.L24_recirculation_CheckedChanged);
            // 
            // L24_permeate
            // 
            this.L24_permeate.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L24_permeate.Appearance.Options.UseFont = true;
            this.L24_permeate.Location = new System.Drawing.Point(7, 39);
            this.L24_permeate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L24_permeate.Name = "L24_permeate";
            this.L24_permeate.Size = new System.Drawing.Size(53, 15);
            this.L24_permeate.TabIndex = 242;
            this.L24_permeate.Text = "Permeate ";
            this.L24_permeate.Visible = false;
            // 
            // txtPermeate
            // 
            this.txtPermeate.Location = new System.Drawing.Point(85, 35);
            this.txtPermeate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtPermeate.Name = "txtPermeate";
            this.txtPermeate.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtPermeate.Properties.Appearance.Options.UseFont = true;
            this.txtPermeate.Properties.DisplayFormat.FormatString = "0.##";
            this.txtPermeate.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtPermeate.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtPermeate.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtPermeate.Size = new System.Drawing.Size(59, 22);
            this.txtPermeate.TabIndex = 243;
            this.txtPermeate.Visible = false;
            this.txtPermeate.Leave += new System.EventHandler(this.txtPermeate_Leave);
            this.txtPermeate.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtPermeate_MouseUp);
            // 
            // L26_concentrate
            // 
            this.L26_concentrate.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L26_concentrate.Appearance.Options.UseFont = true;
            this.L26_concentrate.Location = new System.Drawing.Point(7, 64);
            this.L26_concentrate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L26_concentrate.Name = "L26_concentrate";
            this.L26_concentrate.Size = new System.Drawing.Size(68, 15);
            this.L26_concentrate.TabIndex = 244;
            this.L26_concentrate.Text = "Concentrate ";
            this.L26_concentrate.Visible = false;
            // 
            // txtConcentrate
            // 
            this.txtConcentrate.Location = new System.Drawing.Point(85, 60);
            this.txtConcentrate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtConcentrate.Name = "txtConcentrate";
            this.txtConcentrate.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtConcentrate.Properties.Appearance.Options.UseFont = true;
            this.txtConcentrate.Properties.DisplayFormat.FormatString = "0.##";
            this.txtConcentrate.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtConcentrate.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtConcentrate.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtConcentrate.Size = new System.Drawing.Size(59, 22);
            this.txtConcentrate.TabIndex = 245;
            this.txtConcentrate.Visible = false;
            this.txtConcentrate.Leave += new System.EventHandler(this.txtConcentrate_Leave);
            this.txtConcentrate.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtPermeate_MouseUp);
            // 
            // cbPermeate
            // 
            this.cbPermeate.EditValue = "m³/h";
            this.cbPermeate.Location = new System.Drawing.Point(147, 35);
            this.cbPermeate.Margin = new System.Windows.Forms.Padding(0);
            this.cbPermeate.Name = "cbPermeate";
            this.cbPermeate.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbPermeate.Properties.Appearance.Options.UseFont = true;
            this.cbPermeate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbPermeate.Properties.Items.AddRange(new object[] {
            "gpd",
            "gpm",
            "m³/d",
            "m³/h",
            "mld",
            "%"});
            this.cbPermeate.Size = new System.Drawing.Size(60, 22);
            this.cbPermeate.TabIndex = 246;
            this.cbPermeate.Visible = false;
            this.cbPermeate.SelectedIndexChanged += new System.EventHandler(this.cbPermeate_SelectedIndexChanged);
            // 
            // cbConcentrate
            // 
            this.cbConcentrate.EditValue = "m³/h";
            this.cbConcentrate.Location = new System.Drawing.Point(147, 60);
            this.cbConcentrate.Margin = new System.Windows.Forms.Padding(0);
            this.cbConcentrate.Name = "cbConcentrate";
            this.cbConcentrate.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbConcentrate.Properties.Appearance.Options.UseFont = true;
            this.cbConcentrate.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbConcentrate.Properties.Items.AddRange(new object[] {
            "gpd",
            "gpm",
            "m³/d",
            "m³/h",
            "mld",
            "%"});
            this.cbConcentrate.Size = new System.Drawing.Size(60, 22);
            this.cbConcentrate.TabIndex = 247;
            this.cbConcentrate.Visible = false;
            this.cbConcentrate.SelectedIndexChanged += new System.EventHandler(this.cbConcentrate_SelectedIndexChanged);
            // 
            // lblTargetState
            // 
            this.lblTargetState.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblTargetState.Appearance.Options.UseFont = true;
            this.lblTargetState.Location = new System.Drawing.Point(8, 90);
            this.lblTargetState.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.lblTargetState.Name = "lblTargetState";
            this.lblTargetState.Size = new System.Drawing.Size(60, 15);
            this.lblTargetState.TabIndex = 248;
            this.lblTargetState.Text = "target State";
            this.lblTargetState.Visible = false;
            // 
            // cbPassList
            // 
            this.cbPassList.EditValue = "";
            this.cbPassList.Location = new System.Drawing.Point(85, 86);
            this.cbPassList.Margin = new System.Windows.Forms.Padding(0);
            this.cbPassList.Name = "cbPassList";
            this.cbPassList.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbPassList.Properties.Appearance.Options.UseFont = true;
            this.cbPassList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbPassList.Properties.Items.AddRange(new object[] {
            "<pass>",
            "pass1",
            "pass2",
            "pass3"});
            this.cbPassList.Size = new System.Drawing.Size(60, 22);
            this.cbPassList.TabIndex = 249;
            this.cbPassList.Visible = false;
            this.cbPassList.SelectedIndexChanged += new System.EventHandler(this.cbPassList_SelectedIndexChanged);
            // 
            // cbBeforeAfter
            // 
            this.cbBeforeAfter.EditValue = "< before, after >";
            this.cbBeforeAfter.Location = new System.Drawing.Point(147, 86);
            this.cbBeforeAfter.Margin = new System.Windows.Forms.Padding(0);
            this.cbBeforeAfter.Name = "cbBeforeAfter";
            this.cbBeforeAfter.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbBeforeAfter.Properties.Appearance.Options.UseFont = true;
            this.cbBeforeAfter.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbBeforeAfter.Properties.Items.AddRange(new object[] {
            "< before, after >",
            "Subtract from Feed",
            "Add to Feed"});
            this.cbBeforeAfter.Size = new System.Drawing.Size(129, 22);
            this.cbBeforeAfter.TabIndex = 250;
            this.cbBeforeAfter.Visible = false;
            this.cbBeforeAfter.SelectedIndexChanged += new System.EventHandler(this.cbBeforeAfter_SelectedIndexChanged);
            // 
            // ucRecirculationBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(227)))), ((int)(((byte)(227)))));
            this.Controls.Add(this.cbBeforeAfter);
            this.Controls.Add(this.cbPassList);
            this.Controls.Add(this.lblTargetState);
            this.Controls.Add(this.cbConcentrate);
            this.Controls.Add(this.cbPermeate);
            this.Controls.Add(this.txtConcentrate);
            this.Controls.Add(this.L26_concentrate);
            this.Controls.Add(this.txtPermeate);
            this.Controls.Add(this.L24_permeate);
            this.Controls.Add(this.panel11);
            this.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "ucRecirculationBox";
            this.Size = new System.Drawing.Size(279, 116);
            this.panel11.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.L21_recirculation.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPermeate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtConcentrate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbPermeate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbConcentrate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbPassList.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbBeforeAfter.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Controls created in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.Panel panel11;
        private DevExpress.XtraEditors.CheckEdit L21_recirculation;
        private DevExpress.XtraEditors.LabelControl L24_permeate;
        private DevExpress.XtraEditors.TextEdit txtPermeate;
        private DevExpress.XtraEditors.LabelControl L26_concentrate;
        private DevExpress.XtraEditors.TextEdit txtConcentrate;
        private DevExpress.XtraEditors.ComboBoxEdit cbPermeate;
        private DevExpress.XtraEditors.ComboBoxEdit cbConcentrate;
        private DevExpress.XtraEditors.LabelControl lblTargetState;
        private DevExpress.XtraEditors.ComboBoxEdit cbPassList;
        private DevExpress.XtraEditors.ComboBoxEdit cbBeforeAfter;
    }
}

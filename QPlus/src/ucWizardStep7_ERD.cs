/*
 * Shows and edits a project's pump efficiency and energy recovery device settings as one wizard
 * page. The constructor may replace the device captions from a language XML file, and setLanguage
 * replaces the label captions. setProject copies the Project's values into the editors, converting
 * pressures to the current display unit, and shows the panel for the stored device type. The combo
 * handler keeps the panels in step with the selection, and save parses the editors back into the
 * same Project object. Combo indices 0, 1 and 2 map to NONE, ISO and TURBO in every direction, and
 * setProject must run before save.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using QPlusLib;
namespace QPlus
{
    public class ucWizardStep7_ERD : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Holds the Project given to setProject, and save writes into this object. It is null
        /// until setProject runs, so calling save earlier throws a NullReferenceException.
        /// </summary>
        QPlusLib.Project _refProject;
        ucProjectBox _parent;
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private Panel panel19;
        private PanelControl panelIsobaric;
        private DevExpress.XtraEditors.LabelControl labelControl38;
        private DevExpress.XtraEditors.LabelControl L49_leakage;
        private DevExpress.XtraEditors.LabelControl labelControl33;
        private DevExpress.XtraEditors.TextEdit txtLeakage;
        private DevExpress.XtraEditors.TextEdit txtVolumetric;
        private DevExpress.XtraEditors.LabelControl L48_volumetricmixing;
        private DevExpress.XtraEditors.LabelControl lbl_unitPressure1;
        private DevExpress.XtraEditors.TextEdit txtHp;
        private DevExpress.XtraEditors.LabelControl L47_HPdifferential;
        private PanelControl panelTurboCharger;
        private DevExpress.XtraEditors.LabelControl labelControl39;
        private DevExpress.XtraEditors.TextEdit txtTurbo;
        private DevExpress.XtraEditors.LabelControl L46_Turboefficiency;
        private DevExpress.XtraEditors.LabelControl lbl_unitPressure2;
        private DevExpress.XtraEditors.TextEdit txtExhaust;
        private DevExpress.XtraEditors.LabelControl L45_exhaustpressure;
        private DevExpress.XtraEditors.ComboBoxEdit cbERD;
        private DevExpress.XtraEditors.LabelControl L44_erd;
        private DevExpress.XtraEditors.TextEdit txtPumpEfficiency;
        private DevExpress.XtraEditors.LabelControl labelControl30;
        private DevExpress.XtraEditors.LabelControl L43_pumpefficiency;
        private DevExpress.XtraEditors.LabelControl L01_systemconfiguration;
        /// <summary>
        /// Captions read from ERD.xml. They stay empty when the file is absent.
        /// </summary>
        private string _isobaric = string.Empty;
        private string _turbo = string.Empty;
        private string _none = string.Empty;
        private DevExpress.XtraEditors.LabelControl labelControl1;

        public ucWizardStep7_ERD()
        {
            InitializeComponent();

            System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
            // The combo captions come from this file. If it is missing, the designer list stays in
            // place and _none, _isobaric and _turbo stay empty; setProject selects by index, so
            // the designer captions are shown.
            string filePath = System.Windows.Forms.Application.StartupPath + "\\lang\\default\\ERD.xml";
            if (System.IO.File.Exists(filePath))
            {
                xmldoc.Load(filePath);
                // The lanStrings/lang node must exist and carry all three attributes. A missing
                // node or attribute yields null here or from the indexer, so the next .Value or
                // .Attributes access throws and the constructor fails.
                System.Xml.XmlNode root = xmldoc.SelectSingleNode("lanStrings/lang");
                _isobaric = root.Attributes["EnergyRecoveryDevice_Isobaric"].Value.ToString();
                _turbo = root.Attributes["EnergyRecoveryDevice_Turbo"].Value.ToString();
                _none = root.Attributes["EnergyRecoveryDevice_None"].Value.ToString();

                // Items are re-added in this order so their indices match the ones used by
                // setProject, the selection handler and save.
                cbERD.Properties.Items.Clear();
                cbERD.Properties.Items.Add(_none);
                cbERD.Properties.Items.Add(_isobaric);
                cbERD.Properties.Items.Add(_turbo);
            }
        }

        /// <summary>
        /// Assigns the nine captions to the title, the section heading and the field labels. The
        /// unit labels and "%" labels keep their designer text.
        /// </summary>
        internal void setLanguage(string erd_title, string erd_sub1, string erd_pumpEfficiency, string erd_erdType, string erd_hpdifferential, string erd_volumetricMixing, string erd_leakage, string erd_exhaustPressure, string erd_turboEfficiency)
        {
            labelControl1.Text = erd_title;
            L01_systemconfiguration.Text = erd_sub1;
            L43_pumpefficiency.Text = erd_pumpEfficiency;
            L44_erd.Text = erd_erdType;
            L47_HPdifferential.Text = erd_hpdifferential;
            L48_volumetricmixing.Text = erd_volumetricMixing;
            L49_leakage.Text = erd_leakage;
            L45_exhaustpressure.Text = erd_exhaustPressure;
            L46_Turboefficiency.Text = erd_turboEfficiency;
        }


        internal void setProject(ref Project newProject)
        {
            _refProject = newProject;
            txtPumpEfficiency.EditValue = _refProject.energyEfficiency.PumpEfficiency;

            // The first assignment is replaced by selecting the matching item in each known case. It is
            // left on screen only if the type falls outside the three cases, and then both panels
            // keep their previous visibility.
            cbERD.Text = _refProject.ERD.type.ToString();
            switch (_refProject.ERD.type)
            {
                case ERDType.NONE:
                    // Setting SelectedIndex raises SelectedIndexChanged only when the index
                    // changes. The explicit visibility lines still apply when the combo already
                    // held this index.
                    cbERD.SelectedIndex = 0;
                    panelIsobaric.Visible = false;
                    panelTurboCharger.Visible = false;
                    break;
                case ERDType.ISO:
                    cbERD.SelectedIndex = 1;
                    panelIsobaric.Visible = true;
                    panelTurboCharger.Visible = false;
                    break;
                case ERDType.TURBO:
                    cbERD.SelectedIndex = 2;
                    panelIsobaric.Visible = false;
                    panelTurboCharger.Visible = true;
                    break;
            }
            // Both device panels are filled whatever the type, so switching the combo shows the
            // values stored for the other device. Pressures are converted to the project's current
            // pressure unit here. save converts them back with pressureChangeForSave using the
            // unit it finds then.
            txtHp.EditValue = Q_Conversion.pressureChangeForPrint(_refProject.ERD.isobaric_HPDifferential, _refProject.nowUnit.Pressure, false);
            txtVolumetric.EditValue = _refProject.ERD.isobaric_VolumetricMixing;
            txtLeakage.EditValue = _refProject.ERD.isobaric_Leakage;

            txtExhaust.EditValue = Q_Conversion.pressureChangeForPrint(_refProject.ERD.turboCharger_ExhaustPressure, _refProject.nowUnit.Pressure, false);
            txtTurbo.EditValue = _refProject.ERD.turboCharger_TurboEfficiency;

            // Both unit labels show the unit the pressures were just converted to.
            lbl_unitPressure1.Text = _refProject.nowUnit.Pressure.ToString();
            lbl_unitPressure2.Text = _refProject.nowUnit.Pressure.ToString();
        }

        internal void setParent(ucProjectBox p)
        {
            _parent = p;
        }

        /// <summary>
        /// Hides both panels, then shows at most one. Index 0 and index -1 (no item selected) leave
        /// both hidden.
        /// </summary>
        private void cbERD_SelectedIndexChanged(object sender, EventArgs e)
        {
            int i = cbERD.SelectedIndex;
            panelIsobaric.Visible = false;
            panelTurboCharger.Visible = false;
            switch (i)
            {
                case 0:
                    break;
                case 1:
                    panelIsobaric.Visible = true;
                    break;
                case 2:
                    panelTurboCharger.Visible = true;
                    break;
            }
        }

        internal void save()
        {
            // Double.Parse uses the current culture and throws FormatException on empty or
            // non-numeric text. Pump efficiency is written first, so a later parse failure leaves
            // it saved while the ERD fields stay unchanged.
            _refProject.energyEfficiency.PumpEfficiency = Double.Parse(txtPumpEfficiency.Text.ToString());
            // Only the selected device's fields are written, and the other device keeps its stored
            // values. For example, index 2 sets TURBO and writes exhaust pressure and turbo
            // efficiency, while the isobaric fields stay as loaded.
            if (cbERD.SelectedIndex == 1) //Isobaric
            {
                _refProject.ERD.type = ERDType.ISO;
                _refProject.ERD.isobaric_HPDifferential = Q_Conversion.pressureChangeForSave(Double.Parse(txtHp.EditValue.ToString()), _refProject.nowUnit.Pressure);
                _refProject.ERD.isobaric_VolumetricMixing = Double.Parse(txtVolumetric.EditValue.ToString());
                _refProject.ERD.isobaric_Leakage = Double.Parse(txtLeakage.EditValue.ToString());
            }
            else if (cbERD.SelectedIndex == 2) //Turbocharger
            {
                _refProject.ERD.type = ERDType.TURBO;
                _refProject.ERD.turboCharger_ExhaustPressure = Q_Conversion.pressureChangeForSave(Double.Parse(txtExhaust.EditValue.ToString()), _refProject.nowUnit.Pressure);
                _refProject.ERD.turboCharger_TurboEfficiency = Double.Parse(txtTurbo.EditValue.ToString());
            }
            else
            {
                // Reached for index 0 and also for -1, so a combo with no item selected saves as
                // NONE without writing any device values.
                _refProject.ERD.type = ERDType.NONE;
            }
        }

        /// <summary>
        /// Shared MouseUp handler for all six numeric editors. It selects the whole text on click,
        /// so typing replaces the current value.
        /// </summary>
        private void txtPumpEfficiency_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as DevExpress.XtraEditors.TextEdit).SelectAll();
        }

        private void txtHp_Leave(object sender, EventArgs e)
        {

        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when one exists. Child controls are disposed by the
            // base class through the Controls collection.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.panel19 = new System.Windows.Forms.Panel();
            this.panelIsobaric = new DevExpress.XtraEditors.PanelControl();
            this.labelControl38 = new DevExpress.XtraEditors.LabelControl();
            this.L49_leakage = new DevExpress.XtraEditors.LabelControl();
            this.labelControl33 = new DevExpress.XtraEditors.LabelControl();
            this.txtLeakage = new DevExpress.XtraEditors.TextEdit();
            this.txtVolumetric = new DevExpress.XtraEditors.TextEdit();
            this.L48_volumetricmixing = new DevExpress.XtraEditors.LabelControl();
            this.lbl_unitPressure1 = new DevExpress.XtraEditors.LabelControl();
            this.txtHp = new DevExpress.XtraEditors.TextEdit();
            this.L47_HPdifferential = new DevExpress.XtraEditors.LabelControl();
            this.panelTurboCharger = new DevExpress.XtraEditors.PanelControl();
            this.labelControl39 = new DevExpress.XtraEditors.LabelControl();
            this.txtTurbo = new DevExpress.XtraEditors.TextEdit();
            this.L46_Turboefficiency = new DevExpress.XtraEditors.LabelControl();
            this.lbl_unitPressure2 = new DevExpress.XtraEditors.LabelControl();
            this.txtExhaust = new DevExpress.XtraEditors.TextEdit();
            this.L45_exhaustpressure = new DevExpress.XtraEditors.LabelControl();
            this.cbERD = new DevExpress.XtraEditors.ComboBoxEdit();
            this.L44_erd = new DevExpress.XtraEditors.LabelControl();
            this.txtPumpEfficiency = new DevExpress.XtraEditors.TextEdit();
            this.labelControl30 = new DevExpress.XtraEditors.LabelControl();
            this.L43_pumpefficiency = new DevExpress.XtraEditors.LabelControl();
            this.L01_systemconfiguration = new DevExpress.XtraEditors.LabelControl();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            this.panelControl3.SuspendLayout();
            this.panel19.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelIsobaric)).BeginInit();
            this.panelIsobaric.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtLeakage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVolumetric.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHp.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelTurboCharger)).BeginInit();
            this.panelTurboCharger.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTurbo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtExhaust.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbERD.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPumpEfficiency.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelControl3
            // 
            this.panelControl3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl3.Controls.Add(this.panel19);
            this.panelControl3.Controls.Add(this.L01_systemconfiguration);
            this.panelControl3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl3.Location = new System.Drawing.Point(0, 42);
            this.panelControl3.Margin = new System.Windows.Forms.Padding(2);
            this.panelControl3.Name = "panelControl3";
            this.panelControl3.Size = new System.Drawing.Size(651, 421);
            this.panelControl3.TabIndex = 39;
            // 
            // panel19
            // 
            this.panel19.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(227)))), ((int)(((byte)(227)))));
            this.panel19.Controls.Add(this.panelIsobaric);
            this.panel19.Controls.Add(this.panelTurboCharger);
            this.panel19.Controls.Add(this.cbERD);
            this.panel19.Controls.Add(this.L44_erd);
            this.panel19.Controls.Add(this.txtPumpEfficiency);
            this.panel19.Controls.Add(this.labelControl30);
            this.panel19.Controls.Add(this.L43_pumpefficiency);
            this.panel19.Location = new System.Drawing.Point(14, 109);
            this.panel19.Margin = new System.Windows.Forms.Padding(2);
            this.panel19.Name = "panel19";
            this.panel19.Size = new System.Drawing.Size(620, 120);
            this.panel19.TabIndex = 265;
            // 
            // panelIsobaric
            // 
            this.panelIsobaric.Controls.Add(this.labelControl38);
            this.panelIsobaric.Controls.Add(this.L49_leakage);
            this.panelIsobaric.Controls.Add(this.labelControl33);
            this.panelIsobaric.Controls.Add(this.txtLeakage);
            this.panelIsobaric.Controls.Add(this.txtVolumetric);
            this.panelIsobaric.Controls.Add(this.L48_volumetricmixing);
            this.panelIsobaric.Controls.Add(this.lbl_unitPressure1);
            this.panelIsobaric.Controls.Add(this.txtHp);
            this.panelIsobaric.Controls.Add(this.L47_HPdifferential);
            this.panelIsobaric.Location = new System.Drawing.Point(415, 9);
            this.panelIsobaric.Margin = new System.Windows.Forms.Padding(2);
            this.panelIsobaric.Name = "panelIsobaric";
            this.panelIsobaric.Size = new System.Drawing.Size(192, 99);
            this.panelIsobaric.TabIndex = 230;
            this.panelIsobaric.Visible = false;
            // 
            // labelControl38
            // 
            this.labelControl38.Appearance.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelControl38.Appearance.Options.UseFont = true;
            this.labelControl38.Location = new System.Drawing.Point(161, 71);
            this.labelControl38.Margin = new System.Windows.Forms.Padding(2);
            this.labelControl38.Name = "labelControl38";
            this.labelControl38.Size = new System.Drawing.Size(9, 13);
            this.labelControl38.TabIndex = 24;
            this.labelControl38.Text = "%";
            // 
            // L49_leakage
            // 
            this.L49_leakage.Appearance.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L49_leakage.Appearance.Options.UseFont = true;
            this.L49_leakage.Appearance.Options.UseTextOptions = true;
            this.L49_leakage.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L49_leakage.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L49_leakage.Location = new System.Drawing.Point(5, 70);
            this.L49_leakage.Margin = new System.Windows.Forms.Padding(2);
            this.L49_leakage.Name = "L49_leakage";
            this.L49_leakage.Size = new System.Drawing.Size(103, 15);
            this.L49_leakage.TabIndex = 23;
            this.L49_leakage.Text = "Leakage              :";
            // 
            // labelControl33
            // 
            this.labelControl33.Appearance.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelControl33.Appearance.Options.UseFont = true;
            this.labelControl33.Location = new System.Drawing.Point(161, 40);
            this.labelControl33.Margin = new System.Windows.Forms.Padding(2);
            this.labelControl33.Name = "labelControl33";
            this.labelControl33.Size = new System.Drawing.Size(9, 13);
            this.labelControl33.TabIndex = 22;
            this.labelControl33.Text = "%";
            // 
            // txtLeakage
            // 
            this.txtLeakage.Location = new System.Drawing.Point(115, 67);
            this.txtLeakage.Margin = new System.Windows.Forms.Padding(2);
            this.txtLeakage.Name = "txtLeakage";
            this.txtLeakage.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtLeakage.Properties.Appearance.Options.UseFont = true;
            this.txtLeakage.Properties.DisplayFormat.FormatString = "0.##";
            this.txtLeakage.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtLeakage.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtLeakage.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtLeakage.Size = new System.Drawing.Size(42, 20);
            this.txtLeakage.TabIndex = 21;
            this.txtLeakage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtPumpEfficiency_MouseUp);
            // 
            // txtVolumetric
            // 
            this.txtVolumetric.Location = new System.Drawing.Point(115, 36);
            this.txtVolumetric.Margin = new System.Windows.Forms.Padding(2);
            this.txtVolumetric.Name = "txtVolumetric";
            this.txtVolumetric.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtVolumetric.Properties.Appearance.Options.UseFont = true;
            this.txtVolumetric.Properties.DisplayFormat.FormatString = "0.##";
            this.txtVolumetric.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtVolumetric.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtVolumetric.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtVolumetric.Size = new System.Drawing.Size(42, 20);
            this.txtVolumetric.TabIndex = 20;
            this.txtVolumetric.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtPumpEfficiency_MouseUp);
            // 
            // L48_volumetricmixing
            // 
            this.L48_volumetricmixing.Appearance.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L48_volumetricmixing.Appearance.Options.UseFont = true;
            this.L48_volumetricmixing.Appearance.Options.UseTextOptions = true;
            this.L48_volumetricmixing.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L48_volumetricmixing.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L48_volumetricmixing.Location = new System.Drawing.Point(5, 39);
            this.L48_volumetricmixing.Margin = new System.Windows.Forms.Padding(2);
            this.L48_volumetricmixing.Name = "L48_volumetricmixing";
            this.L48_volumetricmixing.Size = new System.Drawing.Size(103, 15);
            this.L48_volumetricmixing.TabIndex = 19;
            this.L48_volumetricmixing.Text = "Volumetric Mixing :";
            // 
            // lbl_unitPressure1
            // 
            this.lbl_unitPressure1.Appearance.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_unitPressure1.Appearance.Options.UseFont = true;
            this.lbl_unitPressure1.Location = new System.Drawing.Point(161, 11);
            this.lbl_unitPressure1.Margin = new System.Windows.Forms.Padding(2);
            this.lbl_unitPressure1.Name = "lbl_unitPressure1";
            this.lbl_unitPressure1.Size = new System.Drawing.Size(15, 13);
            this.lbl_unitPressure1.TabIndex = 17;
            this.lbl_unitPressure1.Text = "psi";
            // 
            // txtHp
            // 
            this.txtHp.Location = new System.Drawing.Point(115, 7);
            this.txtHp.Margin = new System.Windows.Forms.Padding(2);
            this.txtHp.Name = "txtHp";
            this.txtHp.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtHp.Properties.Appearance.Options.UseFont = true;
            this.txtHp.Properties.DisplayFormat.FormatString = "0.##";
            this.txtHp.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtHp.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtHp.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtHp.Size = new System.Drawing.Size(42, 20);
            this.txtHp.TabIndex = 18;
            this.txtHp.Leave += new System.EventHandler(this.txtHp_Leave);
            this.txtHp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtPumpEfficiency_MouseUp);
            // 
            // L47_HPdifferential
            // 
            this.L47_HPdifferential.Appearance.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L47_HPdifferential.Appearance.Options.UseFont = true;
            this.L47_HPdifferential.Appearance.Options.UseTextOptions = true;
            this.L47_HPdifferential.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L47_HPdifferential.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L47_HPdifferential.Location = new System.Drawing.Point(5, 10);
            this.L47_HPdifferential.Margin = new System.Windows.Forms.Padding(2);
            this.L47_HPdifferential.Name = "L47_HPdifferential";
            this.L47_HPdifferential.Size = new System.Drawing.Size(103, 15);
            this.L47_HPdifferential.TabIndex = 16;
            this.L47_HPdifferential.Text = "HP Differential       :";
            // 
            // panelTurboCharger
            // 
            this.panelTurboCharger.Controls.Add(this.labelControl39);
            this.panelTurboCharger.Controls.Add(this.txtTurbo);
            this.panelTurboCharger.Controls.Add(this.L46_Turboefficiency);
            this.panelTurboCharger.Controls.Add(this.lbl_unitPressure2);
            this.panelTurboCharger.Controls.Add(this.txtExhaust);
            this.panelTurboCharger.Controls.Add(this.L45_exhaustpressure);
            this.panelTurboCharger.Location = new System.Drawing.Point(415, 9);
            this.panelTurboCharger.Margin = new System.Windows.Forms.Padding(2);
            this.panelTurboCharger.Name = "panelTurboCharger";
            this.panelTurboCharger.Size = new System.Drawing.Size(192, 69);
            this.panelTurboCharger.TabIndex = 231;
            this.panelTurboCharger.Visible = false;
            // 
            // labelControl39
            // 
            this.labelControl39.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelControl39.Appearance.Options.UseFont = true;
            this.labelControl39.Location = new System.Drawing.Point(161, 40);
            this.labelControl39.Margin = new System.Windows.Forms.Padding(2);
            this.labelControl39.Name = "labelControl39";
            this.labelControl39.Size = new System.Drawing.Size(10, 15);
            this.labelControl39.TabIndex = 28;
            this.labelControl39.Text = "%";
            // 
            // txtTurbo
            // 
            this.txtTurbo.Location = new System.Drawing.Point(115, 36);
            this.txtTurbo.Margin = new System.Windows.Forms.Padding(2);
            this.txtTurbo.Name = "txtTurbo";
            this.txtTurbo.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtTurbo.Properties.Appearance.Options.UseFont = true;
            this.txtTurbo.Properties.DisplayFormat.FormatString = "0.##";
            this.txtTurbo.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtTurbo.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtTurbo.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtTurbo.Size = new System.Drawing.Size(42, 22);
            this.txtTurbo.TabIndex = 27;
            this.txtTurbo.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtPumpEfficiency_MouseUp);
            // 
            // L46_Turboefficiency
            // 
            this.L46_Turboefficiency.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L46_Turboefficiency.Appearance.Options.UseFont = true;
            this.L46_Turboefficiency.Appearance.Options.UseTextOptions = true;
            this.L46_Turboefficiency.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L46_Turboefficiency.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L46_Turboefficiency.Location = new System.Drawing.Point(10, 40);
            this.L46_Turboefficiency.Margin = new System.Windows.Forms.Padding(2);
            this.L46_Turboefficiency.Name = "L46_Turboefficiency";
            this.L46_Turboefficiency.Size = new System.Drawing.Size(98, 15);
            this.L46_Turboefficiency.TabIndex = 26;
            this.L46_Turboefficiency.Text = "Turbo efficiency :";
            // 
            // lbl_unitPressure2
            // 
            this.lbl_unitPressure2.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_unitPressure2.Appearance.Options.UseFont = true;
            this.lbl_unitPressure2.Location = new System.Drawing.Point(161, 7);
            this.lbl_unitPressure2.Margin = new System.Windows.Forms.Padding(2);
            this.lbl_unitPressure2.Name = "lbl_unitPressure2";
            this.lbl_unitPressure2.Size = new System.Drawing.Size(15, 15);
            this.lbl_unitPressure2.TabIndex = 24;
            this.lbl_unitPressure2.Text = "psi";
            // 
            // txtExhaust
            // 
            this.txtExhaust.Location = new System.Drawing.Point(115, 3);
            this.txtExhaust.Margin = new System.Windows.Forms.Padding(2);
            this.txtExhaust.Name = "txtExhaust";
            this.txtExhaust.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtExhaust.Properties.Appearance.Options.UseFont = true;
            this.txtExhaust.Properties.DisplayFormat.FormatString = "0.##";
            this.txtExhaust.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtExhaust.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtExhaust.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtExhaust.Size = new System.Drawing.Size(42, 22);
            this.txtExhaust.TabIndex = 25;
            this.txtExhaust.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtPumpEfficiency_MouseUp);
            // 
            // L45_exhaustpressure
            // 
            this.L45_exhaustpressure.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L45_exhaustpressure.Appearance.Options.UseFont = true;
            this.L45_exhaustpressure.Appearance.Options.UseTextOptions = true;
            this.L45_exhaustpressure.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L45_exhaustpressure.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L45_exhaustpressure.Location = new System.Drawing.Point(10, 7);
            this.L45_exhaustpressure.Margin = new System.Windows.Forms.Padding(2);
            this.L45_exhaustpressure.Name = "L45_exhaustpressure";
            this.L45_exhaustpressure.Size = new System.Drawing.Size(98, 15);
            this.L45_exhaustpressure.TabIndex = 23;
            this.L45_exhaustpressure.Text = "Exhaust Pressure :";
            // 
            // cbERD
            // 
            this.cbERD.EditValue = "< select Device >";
            this.cbERD.Location = new System.Drawing.Point(264, 10);
            this.cbERD.Margin = new System.Windows.Forms.Padding(2);
            this.cbERD.Name = "cbERD";
            this.cbERD.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbERD.Properties.Appearance.Options.UseFont = true;
            this.cbERD.Properties.AppearanceDropDown.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbERD.Properties.AppearanceDropDown.Options.UseFont = true;
            this.cbERD.Properties.AppearanceFocused.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbERD.Properties.AppearanceFocused.Options.UseFont = true;
            this.cbERD.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbERD.Properties.Items.AddRange(new object[] {
            "None",
            "Isobaric",
            "Turbo charger"});
            this.cbERD.Size = new System.Drawing.Size(147, 22);
            this.cbERD.TabIndex = 229;
            this.cbERD.SelectedIndexChanged += new System.EventHandler(this.cbERD_SelectedIndexChanged);
            // 
            // L44_erd
            // 
            this.L44_erd.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L44_erd.Appearance.Options.UseFont = true;
            this.L44_erd.Appearance.Options.UseTextOptions = true;
            this.L44_erd.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L44_erd.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L44_erd.Location = new System.Drawing.Point(168, 10);
            this.L44_erd.Margin = new System.Windows.Forms.Padding(2);
            this.L44_erd.Name = "L44_erd";
            this.L44_erd.Size = new System.Drawing.Size(92, 20);
            this.L44_erd.TabIndex = 228;
            this.L44_erd.Text = "ERD Type          :";
            // 
            // txtPumpEfficiency
            // 
            this.txtPumpEfficiency.Location = new System.Drawing.Point(110, 10);
            this.txtPumpEfficiency.Margin = new System.Windows.Forms.Padding(2);
            this.txtPumpEfficiency.Name = "txtPumpEfficiency";
            this.txtPumpEfficiency.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtPumpEfficiency.Properties.Appearance.Options.UseFont = true;
            this.txtPumpEfficiency.Properties.DisplayFormat.FormatString = "0.##";
            this.txtPumpEfficiency.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtPumpEfficiency.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtPumpEfficiency.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtPumpEfficiency.Size = new System.Drawing.Size(42, 20);
            this.txtPumpEfficiency.TabIndex = 227;
            this.txtPumpEfficiency.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtPumpEfficiency_MouseUp);
            // 
            // labelControl30
            // 
            this.labelControl30.Appearance.Font = new System.Drawing.Font("Segoe UI", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelControl30.Appearance.Options.UseFont = true;
            this.labelControl30.Location = new System.Drawing.Point(155, 14);
            this.labelControl30.Margin = new System.Windows.Forms.Padding(2);
            this.labelControl30.Name = "labelControl30";
            this.labelControl30.Size = new System.Drawing.Size(9, 13);
            this.labelControl30.TabIndex = 226;
            this.labelControl30.Text = "%";
            // 
            // L43_pumpefficiency
            // 
            this.L43_pumpefficiency.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L43_pumpefficiency.Appearance.Options.UseFont = true;
            this.L43_pumpefficiency.Appearance.Options.UseTextOptions = true;
            this.L43_pumpefficiency.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L43_pumpefficiency.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L43_pumpefficiency.Location = new System.Drawing.Point(2, 12);
            this.L43_pumpefficiency.Margin = new System.Windows.Forms.Padding(2);
            this.L43_pumpefficiency.Name = "L43_pumpefficiency";
            this.L43_pumpefficiency.Size = new System.Drawing.Size(104, 17);
            this.L43_pumpefficiency.TabIndex = 225;
            this.L43_pumpefficiency.Text = "Pump Efficiency :";
            // 
            // L01_systemconfiguration
            // 
            this.L01_systemconfiguration.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L01_systemconfiguration.Appearance.Options.UseFont = true;
            this.L01_systemconfiguration.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.L01_systemconfiguration.Location = new System.Drawing.Point(20, 90);
            this.L01_systemconfiguration.Margin = new System.Windows.Forms.Padding(2);
            this.L01_systemconfiguration.Name = "L01_systemconfiguration";
            this.L01_systemconfiguration.Size = new System.Drawing.Size(95, 15);
            this.L01_systemconfiguration.TabIndex = 264;
            this.L01_systemconfiguration.Text = "Energy Efficiency";
            // 
            // panelControl1
            // 
            this.panelControl1.Appearance.BackColor = System.Drawing.Color.Silver;
            this.panelControl1.Appearance.Options.UseBackColor = true;
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.labelControl1);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Margin = new System.Windows.Forms.Padding(2);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(651, 42);
            this.panelControl1.TabIndex = 37;
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelControl1.Location = new System.Drawing.Point(0, 0);
            this.labelControl1.Margin = new System.Windows.Forms.Padding(2);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Padding = new System.Windows.Forms.Padding(14, 0, 0, 0);
            this.labelControl1.Size = new System.Drawing.Size(651, 42);
            this.labelControl1.TabIndex = 1;
            this.labelControl1.Text = "6. ERD";
            // 
            // ucWizardStep7_ERD
            // 
            this.Appearance.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Appearance.Options.UseFont = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelControl3);
            this.Controls.Add(this.panelControl1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "ucWizardStep7_ERD";
            this.Size = new System.Drawing.Size(651, 463);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            this.panelControl3.ResumeLayout(false);
            this.panelControl3.PerformLayout();
            this.panel19.ResumeLayout(false);
            this.panel19.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelIsobaric)).EndInit();
            this.panelIsobaric.ResumeLayout(false);
            this.panelIsobaric.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtLeakage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtVolumetric.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtHp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelTurboCharger)).EndInit();
            this.panelTurboCharger.ResumeLayout(false);
            this.panelTurboCharger.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTurbo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtExhaust.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbERD.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPumpEfficiency.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

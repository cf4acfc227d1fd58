namespace QPlus
{
    partial class ucBatchCalculation_NormalCase
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.txtFPBrine3 = new DevExpress.XtraEditors.TextEdit();
            this.txtFPBrine2 = new DevExpress.XtraEditors.TextEdit();
            this.txtFPBrine1 = new DevExpress.XtraEditors.TextEdit();
            this.txtFP3_3 = new DevExpress.XtraEditors.TextEdit();
            this.txtFP2_3 = new DevExpress.XtraEditors.TextEdit();
            this.txtFP1_3 = new DevExpress.XtraEditors.TextEdit();
            this.txtFP3_2 = new DevExpress.XtraEditors.TextEdit();
            this.txtFP2_2 = new DevExpress.XtraEditors.TextEdit();
            this.txtFP1_2 = new DevExpress.XtraEditors.TextEdit();
            this.txtFP3_1 = new DevExpress.XtraEditors.TextEdit();
            this.txtFP2_1 = new DevExpress.XtraEditors.TextEdit();
            this.txtFP1_1 = new DevExpress.XtraEditors.TextEdit();
            this.L14_1stpassbrine = new DevExpress.XtraEditors.LabelControl();
            this.L13_3rdpass = new DevExpress.XtraEditors.LabelControl();
            this.L12_2ndpass = new DevExpress.XtraEditors.LabelControl();
            this.L11_1stpass = new DevExpress.XtraEditors.LabelControl();
            this.L06_flowparameter = new DevExpress.XtraEditors.LabelControl();
            this.txtMbBrine3 = new DevExpress.XtraEditors.TextEdit();
            this.txtMbBrine2 = new DevExpress.XtraEditors.TextEdit();
            this.txtMbBrine1 = new DevExpress.XtraEditors.TextEdit();
            this.txtMb3_3 = new DevExpress.XtraEditors.TextEdit();
            this.txtMb2_3 = new DevExpress.XtraEditors.TextEdit();
            this.txtMb1_3 = new DevExpress.XtraEditors.TextEdit();
            this.txtMb3_2 = new DevExpress.XtraEditors.TextEdit();
            this.txtMb2_2 = new DevExpress.XtraEditors.TextEdit();
            this.txtMb1_2 = new DevExpress.XtraEditors.TextEdit();
            this.txtMb3_1 = new DevExpress.XtraEditors.TextEdit();
            this.txtMb2_1 = new DevExpress.XtraEditors.TextEdit();
            this.txtMb1_1 = new DevExpress.XtraEditors.TextEdit();
            this.L10_1stpassbrine = new DevExpress.XtraEditors.LabelControl();
            this.L09_3rdpass = new DevExpress.XtraEditors.LabelControl();
            this.L08_2ndpass = new DevExpress.XtraEditors.LabelControl();
            this.L07_1stpass = new DevExpress.XtraEditors.LabelControl();
            this.txtpH3 = new DevExpress.XtraEditors.TextEdit();
            this.txtpH2 = new DevExpress.XtraEditors.TextEdit();
            this.txtpH1 = new DevExpress.XtraEditors.TextEdit();
            this.txtTemp3 = new DevExpress.XtraEditors.TextEdit();
            this.txtTemp2 = new DevExpress.XtraEditors.TextEdit();
            this.txtTemp1 = new DevExpress.XtraEditors.TextEdit();
            this.L17_increment = new DevExpress.XtraEditors.LabelControl();
            this.L16_endpoint = new DevExpress.XtraEditors.LabelControl();
            this.L15_startpoint = new DevExpress.XtraEditors.LabelControl();
            this.L05_membraneage = new DevExpress.XtraEditors.LabelControl();
            this.L03_feedph = new DevExpress.XtraEditors.LabelControl();
            this.L02_feedtemperature = new DevExpress.XtraEditors.LabelControl();
            this.radioTemp = new System.Windows.Forms.RadioButton();
            this.radiopH = new System.Windows.Forms.RadioButton();
            this.radioMA = new System.Windows.Forms.RadioButton();
            this.radioFP = new System.Windows.Forms.RadioButton();
            this.cbFlux = new DevExpress.XtraEditors.ComboBoxEdit();
            this.L04_Flux = new DevExpress.XtraEditors.LabelControl();
            this.cbPressure = new DevExpress.XtraEditors.ComboBoxEdit();
            this.L03_pressure = new DevExpress.XtraEditors.LabelControl();
            this.cbFlow = new DevExpress.XtraEditors.ComboBoxEdit();
            this.L02_flow = new DevExpress.XtraEditors.LabelControl();
            this.cbTemp = new DevExpress.XtraEditors.ComboBoxEdit();
            this.L01_temp = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.txtFPBrine3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFPBrine2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFPBrine1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFP3_3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFP2_3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFP1_3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFP3_2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFP2_2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFP1_2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFP3_1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFP2_1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFP1_1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMbBrine3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMbBrine2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMbBrine1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMb3_3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMb2_3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMb1_3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMb3_2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMb2_2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMb1_2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMb3_1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMb2_1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMb1_1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtpH3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtpH2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtpH1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTemp3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTemp2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTemp1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFlux.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbPressure.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFlow.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbTemp.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // txtFPBrine3
            // 
            this.txtFPBrine3.EditValue = "0";
            this.txtFPBrine3.Location = new System.Drawing.Point(458, 564);
            this.txtFPBrine3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtFPBrine3.Name = "txtFPBrine3";
            this.txtFPBrine3.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtFPBrine3.Properties.Appearance.Options.UseFont = true;
            this.txtFPBrine3.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtFPBrine3.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtFPBrine3.Size = new System.Drawing.Size(119, 22);
            this.txtFPBrine3.TabIndex = 98;
            this.txtFPBrine3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtFPBrine2
            // 
            this.txtFPBrine2.EditValue = "0";
            this.txtFPBrine2.Location = new System.Drawing.Point(333, 564);
            this.txtFPBrine2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtFPBrine2.Name = "txtFPBrine2";
            this.txtFPBrine2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtFPBrine2.Properties.Appearance.Options.UseFont = true;
            this.txtFPBrine2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtFPBrine2.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtFPBrine2.Size = new System.Drawing.Size(119, 22);
            this.txtFPBrine2.TabIndex = 97;
            this.txtFPBrine2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtFPBrine1
            // 
            this.txtFPBrine1.EditValue = "0";
            this.txtFPBrine1.Location = new System.Drawing.Point(209, 564);
            this.txtFPBrine1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtFPBrine1.Name = "txtFPBrine1";
            this.txtFPBrine1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtFPBrine1.Properties.Appearance.Options.UseFont = true;
            this.txtFPBrine1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtFPBrine1.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtFPBrine1.Size = new System.Drawing.Size(119, 22);
            this.txtFPBrine1.TabIndex = 96;
            this.txtFPBrine1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtFP3_3
            // 
            this.txtFP3_3.EditValue = "0";
            this.txtFP3_3.Enabled = false;
            this.txtFP3_3.Location = new System.Drawing.Point(458, 496);
            this.txtFP3_3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtFP3_3.Name = "txtFP3_3";
            this.txtFP3_3.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtFP3_3.Properties.Appearance.Options.UseFont = true;
            this.txtFP3_3.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtFP3_3.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtFP3_3.Size = new System.Drawing.Size(119, 22);
            this.txtFP3_3.TabIndex = 95;
            this.txtFP3_3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtFP2_3
            // 
            this.txtFP2_3.EditValue = "0";
            this.txtFP2_3.Enabled = false;
            this.txtFP2_3.Location = new System.Drawing.Point(333, 496);
            this.txtFP2_3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtFP2_3.Name = "txtFP2_3";
            this.txtFP2_3.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtFP2_3.Properties.Appearance.Options.UseFont = true;
            this.txtFP2_3.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtFP2_3.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtFP2_3.Size = new System.Drawing.Size(119, 22);
            this.txtFP2_3.TabIndex = 94;
            this.txtFP2_3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtFP1_3
            // 
            this.txtFP1_3.EditValue = "0.00";
            this.txtFP1_3.Enabled = false;
            this.txtFP1_3.Location = new System.Drawing.Point(845, 76);
            this.txtFP1_3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtFP1_3.Name = "txtFP1_3";
            this.txtFP1_3.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtFP1_3.Properties.Appearance.Options.UseFont = true;
            this.txtFP1_3.Properties.DisplayFormat.FormatString = "0.00";
            this.txtFP1_3.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtFP1_3.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtFP1_3.Size = new System.Drawing.Size(119, 22);
            this.txtFP1_3.TabIndex = 93;
            this.txtFP1_3.Visible = false;
            this.txtFP1_3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtFP3_2
            // 
            this.txtFP3_2.EditValue = "0";
            this.txtFP3_2.Enabled = false;
            this.txtFP3_2.Location = new System.Drawing.Point(458, 464);
            this.txtFP3_2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtFP3_2.Name = "txtFP3_2";
            this.txtFP3_2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtFP3_2.Properties.Appearance.Options.UseFont = true;
            this.txtFP3_2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtFP3_2.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtFP3_2.Size = new System.Drawing.Size(119, 22);
            this.txtFP3_2.TabIndex = 92;
            this.txtFP3_2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtFP2_2
            // 
            this.txtFP2_2.EditValue = "0";
            this.txtFP2_2.Enabled = false;
            this.txtFP2_2.Location = new System.Drawing.Point(333, 464);
            this.txtFP2_2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtFP2_2.Name = "txtFP2_2";
            this.txtFP2_2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtFP2_2.Properties.Appearance.Options.UseFont = true;
            this.txtFP2_2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtFP2_2.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtFP2_2.Size = new System.Drawing.Size(119, 22);
            this.txtFP2_2.TabIndex = 91;
            this.txtFP2_2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtFP1_2
            // 
            this.txtFP1_2.EditValue = "0.00";
            this.txtFP1_2.Enabled = false;
            this.txtFP1_2.Location = new System.Drawing.Point(845, 46);
            this.txtFP1_2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtFP1_2.Name = "txtFP1_2";
            this.txtFP1_2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtFP1_2.Properties.Appearance.Options.UseFont = true;
            this.txtFP1_2.Properties.DisplayFormat.FormatString = "0.00";
            this.txtFP1_2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtFP1_2.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtFP1_2.Size = new System.Drawing.Size(119, 22);
            this.txtFP1_2.TabIndex = 90;
            this.txtFP1_2.Visible = false;
            this.txtFP1_2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtFP3_1
            // 
            this.txtFP3_1.EditValue = "0.00";
            this.txtFP3_1.Enabled = false;
            this.txtFP3_1.Location = new System.Drawing.Point(1095, 16);
            this.txtFP3_1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtFP3_1.Name = "txtFP3_1";
            this.txtFP3_1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtFP3_1.Properties.Appearance.Options.UseFont = true;
            this.txtFP3_1.Properties.DisplayFormat.FormatString = "0.00";
            this.txtFP3_1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtFP3_1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtFP3_1.Size = new System.Drawing.Size(119, 22);
            this.txtFP3_1.TabIndex = 89;
            this.txtFP3_1.Visible = false;
            this.txtFP3_1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtFP2_1
            // 
            this.txtFP2_1.EditValue = "0.00";
            this.txtFP2_1.Enabled = false;
            this.txtFP2_1.Location = new System.Drawing.Point(971, 16);
            this.txtFP2_1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtFP2_1.Name = "txtFP2_1";
            this.txtFP2_1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtFP2_1.Properties.Appearance.Options.UseFont = true;
            this.txtFP2_1.Properties.DisplayFormat.FormatString = "0.00";
            this.txtFP2_1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtFP2_1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtFP2_1.Size = new System.Drawing.Size(119, 22);
            this.txtFP2_1.TabIndex = 88;
            this.txtFP2_1.Visible = false;
            this.txtFP2_1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtFP1_1
            // 
            this.txtFP1_1.EditValue = "0.00";
            this.txtFP1_1.Enabled = false;
            this.txtFP1_1.Location = new System.Drawing.Point(845, 16);
            this.txtFP1_1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtFP1_1.Name = "txtFP1_1";
            this.txtFP1_1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtFP1_1.Properties.Appearance.Options.UseFont = true;
            this.txtFP1_1.Properties.DisplayFormat.FormatString = "0.00";
            this.txtFP1_1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtFP1_1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtFP1_1.Size = new System.Drawing.Size(119, 22);
            this.txtFP1_1.TabIndex = 87;
            this.txtFP1_1.Visible = false;
            this.txtFP1_1.EditValueChanged += new System.EventHandler(this.txtFP1_1_EditValueChanged);
            this.txtFP1_1.Leave += new System.EventHandler(this.txtFP1_1_Leave);
            this.txtFP1_1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // L14_1stpassbrine
            // 
            this.L14_1stpassbrine.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L14_1stpassbrine.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L14_1stpassbrine.Appearance.ForeColor = System.Drawing.Color.White;
            this.L14_1stpassbrine.Appearance.Options.UseBackColor = true;
            this.L14_1stpassbrine.Appearance.Options.UseFont = true;
            this.L14_1stpassbrine.Appearance.Options.UseForeColor = true;
            this.L14_1stpassbrine.Appearance.Options.UseTextOptions = true;
            this.L14_1stpassbrine.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L14_1stpassbrine.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L14_1stpassbrine.Location = new System.Drawing.Point(111, 564);
            this.L14_1stpassbrine.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L14_1stpassbrine.Name = "L14_1stpassbrine";
            this.L14_1stpassbrine.Size = new System.Drawing.Size(92, 25);
            this.L14_1stpassbrine.TabIndex = 86;
            this.L14_1stpassbrine.Text = "1st pass Brine";
            // 
            // L13_3rdpass
            // 
            this.L13_3rdpass.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L13_3rdpass.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L13_3rdpass.Appearance.ForeColor = System.Drawing.Color.White;
            this.L13_3rdpass.Appearance.Options.UseBackColor = true;
            this.L13_3rdpass.Appearance.Options.UseFont = true;
            this.L13_3rdpass.Appearance.Options.UseForeColor = true;
            this.L13_3rdpass.Appearance.Options.UseTextOptions = true;
            this.L13_3rdpass.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L13_3rdpass.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L13_3rdpass.Location = new System.Drawing.Point(748, 76);
            this.L13_3rdpass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L13_3rdpass.Name = "L13_3rdpass";
            this.L13_3rdpass.Size = new System.Drawing.Size(92, 22);
            this.L13_3rdpass.TabIndex = 85;
            this.L13_3rdpass.Text = "3rd pass";
            this.L13_3rdpass.Visible = false;
            this.L13_3rdpass.Click += new System.EventHandler(this.L13_3rdpass_Click);
            // 
            // L12_2ndpass
            // 
            this.L12_2ndpass.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L12_2ndpass.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L12_2ndpass.Appearance.ForeColor = System.Drawing.Color.White;
            this.L12_2ndpass.Appearance.Options.UseBackColor = true;
            this.L12_2ndpass.Appearance.Options.UseFont = true;
            this.L12_2ndpass.Appearance.Options.UseForeColor = true;
            this.L12_2ndpass.Appearance.Options.UseTextOptions = true;
            this.L12_2ndpass.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L12_2ndpass.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L12_2ndpass.Location = new System.Drawing.Point(748, 46);
            this.L12_2ndpass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L12_2ndpass.Name = "L12_2ndpass";
            this.L12_2ndpass.Size = new System.Drawing.Size(92, 22);
            this.L12_2ndpass.TabIndex = 84;
            this.L12_2ndpass.Text = "2nd pass";
            this.L12_2ndpass.Visible = false;
            this.L12_2ndpass.Click += new System.EventHandler(this.L12_2ndpass_Click);
            // 
            // L11_1stpass
            // 
            this.L11_1stpass.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L11_1stpass.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L11_1stpass.Appearance.ForeColor = System.Drawing.Color.White;
            this.L11_1stpass.Appearance.Options.UseBackColor = true;
            this.L11_1stpass.Appearance.Options.UseFont = true;
            this.L11_1stpass.Appearance.Options.UseForeColor = true;
            this.L11_1stpass.Appearance.Options.UseTextOptions = true;
            this.L11_1stpass.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L11_1stpass.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L11_1stpass.Location = new System.Drawing.Point(748, 16);
            this.L11_1stpass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L11_1stpass.Name = "L11_1stpass";
            this.L11_1stpass.Size = new System.Drawing.Size(92, 22);
            this.L11_1stpass.TabIndex = 83;
            this.L11_1stpass.Text = "1st pass";
            this.L11_1stpass.Visible = false;
            this.L11_1stpass.Click += new System.EventHandler(this.L11_1stpass_Click);
            // 
            // L06_flowparameter
            // 
            this.L06_flowparameter.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L06_flowparameter.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L06_flowparameter.Appearance.ForeColor = System.Drawing.Color.White;
            this.L06_flowparameter.Appearance.Options.UseBackColor = true;
            this.L06_flowparameter.Appearance.Options.UseFont = true;
            this.L06_flowparameter.Appearance.Options.UseForeColor = true;
            this.L06_flowparameter.Appearance.Options.UseTextOptions = true;
            this.L06_flowparameter.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L06_flowparameter.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L06_flowparameter.Location = new System.Drawing.Point(644, 16);
            this.L06_flowparameter.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L06_flowparameter.Name = "L06_flowparameter";
            this.L06_flowparameter.Size = new System.Drawing.Size(97, 82);
            this.L06_flowparameter.TabIndex = 82;
            this.L06_flowparameter.Text = "Flow parameter";
            this.L06_flowparameter.Visible = false;
            this.L06_flowparameter.Click += new System.EventHandler(this.L06_flowparameter_Click);
            // 
            // txtMbBrine3
            // 
            this.txtMbBrine3.EditValue = "0";
            this.txtMbBrine3.Location = new System.Drawing.Point(458, 531);
            this.txtMbBrine3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtMbBrine3.Name = "txtMbBrine3";
            this.txtMbBrine3.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMbBrine3.Properties.Appearance.Options.UseFont = true;
            this.txtMbBrine3.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtMbBrine3.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtMbBrine3.Size = new System.Drawing.Size(119, 22);
            this.txtMbBrine3.TabIndex = 81;
            this.txtMbBrine3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtMbBrine2
            // 
            this.txtMbBrine2.EditValue = "0";
            this.txtMbBrine2.Location = new System.Drawing.Point(333, 531);
            this.txtMbBrine2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtMbBrine2.Name = "txtMbBrine2";
            this.txtMbBrine2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMbBrine2.Properties.Appearance.Options.UseFont = true;
            this.txtMbBrine2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtMbBrine2.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtMbBrine2.Size = new System.Drawing.Size(119, 22);
            this.txtMbBrine2.TabIndex = 80;
            this.txtMbBrine2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtMbBrine1
            // 
            this.txtMbBrine1.EditValue = "0";
            this.txtMbBrine1.Location = new System.Drawing.Point(209, 531);
            this.txtMbBrine1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtMbBrine1.Name = "txtMbBrine1";
            this.txtMbBrine1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMbBrine1.Properties.Appearance.Options.UseFont = true;
            this.txtMbBrine1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtMbBrine1.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtMbBrine1.Size = new System.Drawing.Size(119, 22);
            this.txtMbBrine1.TabIndex = 79;
            this.txtMbBrine1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtMb3_3
            // 
            this.txtMb3_3.EditValue = "0.00";
            this.txtMb3_3.Enabled = false;
            this.txtMb3_3.Location = new System.Drawing.Point(480, 162);
            this.txtMb3_3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtMb3_3.Name = "txtMb3_3";
            this.txtMb3_3.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMb3_3.Properties.Appearance.Options.UseFont = true;
            this.txtMb3_3.Properties.DisplayFormat.FormatString = "0.00";
            this.txtMb3_3.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtMb3_3.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtMb3_3.Size = new System.Drawing.Size(119, 22);
            this.txtMb3_3.TabIndex = 78;
            this.txtMb3_3.Visible = false;
            this.txtMb3_3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtMb2_3
            // 
            this.txtMb2_3.EditValue = "0.00";
            this.txtMb2_3.Enabled = false;
            this.txtMb2_3.Location = new System.Drawing.Point(356, 162);
            this.txtMb2_3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtMb2_3.Name = "txtMb2_3";
            this.txtMb2_3.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMb2_3.Properties.Appearance.Options.UseFont = true;
            this.txtMb2_3.Properties.DisplayFormat.FormatString = "0.00";
            this.txtMb2_3.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtMb2_3.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtMb2_3.Size = new System.Drawing.Size(119, 22);
            this.txtMb2_3.TabIndex = 77;
            this.txtMb2_3.Visible = false;
            this.txtMb2_3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtMb1_3
            // 
            this.txtMb1_3.EditValue = "0.00";
            this.txtMb1_3.Enabled = false;
            this.txtMb1_3.Location = new System.Drawing.Point(230, 162);
            this.txtMb1_3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtMb1_3.Name = "txtMb1_3";
            this.txtMb1_3.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMb1_3.Properties.Appearance.Options.UseFont = true;
            this.txtMb1_3.Properties.DisplayFormat.FormatString = "0.00";
            this.txtMb1_3.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtMb1_3.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtMb1_3.Size = new System.Drawing.Size(119, 22);
            this.txtMb1_3.TabIndex = 76;
            this.txtMb1_3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtMb3_2
            // 
            this.txtMb3_2.EditValue = "0.00";
            this.txtMb3_2.Enabled = false;
            this.txtMb3_2.Location = new System.Drawing.Point(480, 134);
            this.txtMb3_2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtMb3_2.Name = "txtMb3_2";
            this.txtMb3_2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMb3_2.Properties.Appearance.Options.UseFont = true;
            this.txtMb3_2.Properties.DisplayFormat.FormatString = "0.00";
            this.txtMb3_2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtMb3_2.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtMb3_2.Size = new System.Drawing.Size(119, 22);
            this.txtMb3_2.TabIndex = 75;
            this.txtMb3_2.Visible = false;
            this.txtMb3_2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtMb2_2
            // 
            this.txtMb2_2.EditValue = "0.00";
            this.txtMb2_2.Enabled = false;
            this.txtMb2_2.Location = new System.Drawing.Point(356, 134);
            this.txtMb2_2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtMb2_2.Name = "txtMb2_2";
            this.txtMb2_2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMb2_2.Properties.Appearance.Options.UseFont = true;
            this.txtMb2_2.Properties.DisplayFormat.FormatString = "0.00";
            this.txtMb2_2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtMb2_2.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtMb2_2.Size = new System.Drawing.Size(119, 22);
            this.txtMb2_2.TabIndex = 74;
            this.txtMb2_2.Visible = false;
            this.txtMb2_2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtMb1_2
            // 
            this.txtMb1_2.EditValue = "0.00";
            this.txtMb1_2.Enabled = false;
            this.txtMb1_2.Location = new System.Drawing.Point(230, 134);
            this.txtMb1_2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtMb1_2.Name = "txtMb1_2";
            this.txtMb1_2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMb1_2.Properties.Appearance.Options.UseFont = true;
            this.txtMb1_2.Properties.DisplayFormat.FormatString = "0.00";
            this.txtMb1_2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtMb1_2.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtMb1_2.Size = new System.Drawing.Size(119, 22);
            this.txtMb1_2.TabIndex = 73;
            this.txtMb1_2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtMb3_1
            // 
            this.txtMb3_1.EditValue = "0.00";
            this.txtMb3_1.Enabled = false;
            this.txtMb3_1.Location = new System.Drawing.Point(480, 108);
            this.txtMb3_1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtMb3_1.Name = "txtMb3_1";
            this.txtMb3_1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMb3_1.Properties.Appearance.Options.UseFont = true;
            this.txtMb3_1.Properties.DisplayFormat.FormatString = "0.00";
            this.txtMb3_1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtMb3_1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtMb3_1.Size = new System.Drawing.Size(119, 22);
            this.txtMb3_1.TabIndex = 72;
            this.txtMb3_1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtMb2_1
            // 
            this.txtMb2_1.EditValue = "0.00";
            this.txtMb2_1.Enabled = false;
            this.txtMb2_1.Location = new System.Drawing.Point(356, 108);
            this.txtMb2_1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtMb2_1.Name = "txtMb2_1";
            this.txtMb2_1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMb2_1.Properties.Appearance.Options.UseFont = true;
            this.txtMb2_1.Properties.DisplayFormat.FormatString = "0.00";
            this.txtMb2_1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtMb2_1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtMb2_1.Size = new System.Drawing.Size(119, 22);
            this.txtMb2_1.TabIndex = 71;
            this.txtMb2_1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtMb1_1
            // 
            this.txtMb1_1.EditValue = "0.00";
            this.txtMb1_1.Enabled = false;
            this.txtMb1_1.Location = new System.Drawing.Point(230, 108);
            this.txtMb1_1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtMb1_1.Name = "txtMb1_1";
            this.txtMb1_1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMb1_1.Properties.Appearance.Options.UseFont = true;
            this.txtMb1_1.Properties.DisplayFormat.FormatString = "0.00";
            this.txtMb1_1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtMb1_1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtMb1_1.Size = new System.Drawing.Size(119, 22);
            this.txtMb1_1.TabIndex = 70;
            this.txtMb1_1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // L10_1stpassbrine
            // 
            this.L10_1stpassbrine.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L10_1stpassbrine.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L10_1stpassbrine.Appearance.ForeColor = System.Drawing.Color.White;
            this.L10_1stpassbrine.Appearance.Options.UseBackColor = true;
            this.L10_1stpassbrine.Appearance.Options.UseFont = true;
            this.L10_1stpassbrine.Appearance.Options.UseForeColor = true;
            this.L10_1stpassbrine.Appearance.Options.UseTextOptions = true;
            this.L10_1stpassbrine.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L10_1stpassbrine.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L10_1stpassbrine.Location = new System.Drawing.Point(111, 531);
            this.L10_1stpassbrine.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L10_1stpassbrine.Name = "L10_1stpassbrine";
            this.L10_1stpassbrine.Size = new System.Drawing.Size(92, 25);
            this.L10_1stpassbrine.TabIndex = 69;
            this.L10_1stpassbrine.Text = "1st pass Brine";
            // 
            // L09_3rdpass
            // 
            this.L09_3rdpass.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L09_3rdpass.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L09_3rdpass.Appearance.ForeColor = System.Drawing.Color.White;
            this.L09_3rdpass.Appearance.Options.UseBackColor = true;
            this.L09_3rdpass.Appearance.Options.UseFont = true;
            this.L09_3rdpass.Appearance.Options.UseForeColor = true;
            this.L09_3rdpass.Appearance.Options.UseTextOptions = true;
            this.L09_3rdpass.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L09_3rdpass.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L09_3rdpass.Location = new System.Drawing.Point(133, 162);
            this.L09_3rdpass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L09_3rdpass.Name = "L09_3rdpass";
            this.L09_3rdpass.Size = new System.Drawing.Size(92, 22);
            this.L09_3rdpass.TabIndex = 68;
            this.L09_3rdpass.Text = "3rd pass";
            this.L09_3rdpass.Click += new System.EventHandler(this.L09_3rdpass_Click);
            // 
            // L08_2ndpass
            // 
            this.L08_2ndpass.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L08_2ndpass.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L08_2ndpass.Appearance.ForeColor = System.Drawing.Color.White;
            this.L08_2ndpass.Appearance.Options.UseBackColor = true;
            this.L08_2ndpass.Appearance.Options.UseFont = true;
            this.L08_2ndpass.Appearance.Options.UseForeColor = true;
            this.L08_2ndpass.Appearance.Options.UseTextOptions = true;
            this.L08_2ndpass.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L08_2ndpass.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L08_2ndpass.Location = new System.Drawing.Point(133, 134);
            this.L08_2ndpass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L08_2ndpass.Name = "L08_2ndpass";
            this.L08_2ndpass.Size = new System.Drawing.Size(92, 22);
            this.L08_2ndpass.TabIndex = 67;
            this.L08_2ndpass.Text = "2nd pass";
            this.L08_2ndpass.Click += new System.EventHandler(this.L08_2ndpass_Click);
            // 
            // L07_1stpass
            // 
            this.L07_1stpass.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L07_1stpass.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L07_1stpass.Appearance.ForeColor = System.Drawing.Color.White;
            this.L07_1stpass.Appearance.Options.UseBackColor = true;
            this.L07_1stpass.Appearance.Options.UseFont = true;
            this.L07_1stpass.Appearance.Options.UseForeColor = true;
            this.L07_1stpass.Appearance.Options.UseTextOptions = true;
            this.L07_1stpass.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L07_1stpass.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L07_1stpass.Location = new System.Drawing.Point(133, 108);
            this.L07_1stpass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L07_1stpass.Name = "L07_1stpass";
            this.L07_1stpass.Size = new System.Drawing.Size(92, 22);
            this.L07_1stpass.TabIndex = 66;
            this.L07_1stpass.Text = "1st pass";
            this.L07_1stpass.Click += new System.EventHandler(this.L07_1stpass_Click);
            // 
            // txtpH3
            // 
            this.txtpH3.EditValue = "0.00";
            this.txtpH3.Enabled = false;
            this.txtpH3.Location = new System.Drawing.Point(480, 78);
            this.txtpH3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtpH3.Name = "txtpH3";
            this.txtpH3.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtpH3.Properties.Appearance.Options.UseFont = true;
            this.txtpH3.Properties.DisplayFormat.FormatString = "0.00";
            this.txtpH3.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtpH3.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtpH3.Size = new System.Drawing.Size(119, 22);
            this.txtpH3.TabIndex = 62;
            this.txtpH3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtpH2
            // 
            this.txtpH2.EditValue = "0.00";
            this.txtpH2.Enabled = false;
            this.txtpH2.Location = new System.Drawing.Point(356, 78);
            this.txtpH2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtpH2.Name = "txtpH2";
            this.txtpH2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtpH2.Properties.Appearance.Options.UseFont = true;
            this.txtpH2.Properties.DisplayFormat.FormatString = "0.00";
            this.txtpH2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtpH2.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtpH2.Size = new System.Drawing.Size(119, 22);
            this.txtpH2.TabIndex = 61;
            this.txtpH2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtpH1
            // 
            this.txtpH1.EditValue = "0.00";
            this.txtpH1.Enabled = false;
            this.txtpH1.Location = new System.Drawing.Point(230, 78);
            this.txtpH1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtpH1.Name = "txtpH1";
            this.txtpH1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtpH1.Properties.Appearance.Options.UseFont = true;
            this.txtpH1.Properties.DisplayFormat.FormatString = "0.00";
            this.txtpH1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtpH1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtpH1.Size = new System.Drawing.Size(119, 22);
            this.txtpH1.TabIndex = 60;
            this.txtpH1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtTemp3
            // 
            this.txtTemp3.EditValue = "0.00";
            this.txtTemp3.Location = new System.Drawing.Point(480, 50);
            this.txtTemp3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtTemp3.Name = "txtTemp3";
            this.txtTemp3.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtTemp3.Properties.Appearance.Options.UseFont = true;
            this.txtTemp3.Properties.DisplayFormat.FormatString = "0.00";
            this.txtTemp3.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtTemp3.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtTemp3.Size = new System.Drawing.Size(119, 22);
            this.txtTemp3.TabIndex = 59;
            this.txtTemp3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtTemp2
            // 
            this.txtTemp2.EditValue = "0.00";
            this.txtTemp2.Location = new System.Drawing.Point(356, 50);
            this.txtTemp2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtTemp2.Name = "txtTemp2";
            this.txtTemp2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtTemp2.Properties.Appearance.Options.UseFont = true;
            this.txtTemp2.Properties.DisplayFormat.FormatString = "0.00";
            this.txtTemp2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtTemp2.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtTemp2.Size = new System.Drawing.Size(119, 22);
            this.txtTemp2.TabIndex = 58;
            this.txtTemp2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // txtTemp1
            // 
            this.txtTemp1.EditValue = "0.00";
            this.txtTemp1.Location = new System.Drawing.Point(230, 50);
            this.txtTemp1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtTemp1.Name = "txtTemp1";
            this.txtTemp1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtTemp1.Properties.Appearance.Options.UseFont = true;
            this.txtTemp1.Properties.DisplayFormat.FormatString = "0.00";
            this.txtTemp1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtTemp1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtTemp1.Size = new System.Drawing.Size(119, 22);
            this.txtTemp1.TabIndex = 57;
            this.txtTemp1.Click += new System.EventHandler(this.txtTemp1_Click);
            this.txtTemp1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit22_MouseUp);
            // 
            // L17_increment
            // 
            this.L17_increment.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L17_increment.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L17_increment.Appearance.ForeColor = System.Drawing.Color.White;
            this.L17_increment.Appearance.Options.UseBackColor = true;
            this.L17_increment.Appearance.Options.UseFont = true;
            this.L17_increment.Appearance.Options.UseForeColor = true;
            this.L17_increment.Appearance.Options.UseTextOptions = true;
            this.L17_increment.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L17_increment.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L17_increment.Location = new System.Drawing.Point(480, 18);
            this.L17_increment.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L17_increment.Name = "L17_increment";
            this.L17_increment.Size = new System.Drawing.Size(119, 28);
            this.L17_increment.TabIndex = 56;
            this.L17_increment.Text = "Increment";
            // 
            // L16_endpoint
            // 
            this.L16_endpoint.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L16_endpoint.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L16_endpoint.Appearance.ForeColor = System.Drawing.Color.White;
            this.L16_endpoint.Appearance.Options.UseBackColor = true;
            this.L16_endpoint.Appearance.Options.UseFont = true;
            this.L16_endpoint.Appearance.Options.UseForeColor = true;
            this.L16_endpoint.Appearance.Options.UseTextOptions = true;
            this.L16_endpoint.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L16_endpoint.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L16_endpoint.Location = new System.Drawing.Point(356, 18);
            this.L16_endpoint.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L16_endpoint.Name = "L16_endpoint";
            this.L16_endpoint.Size = new System.Drawing.Size(119, 28);
            this.L16_endpoint.TabIndex = 55;
            this.L16_endpoint.Text = "End Point";
            // 
            // L15_startpoint
            // 
            this.L15_startpoint.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L15_startpoint.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L15_startpoint.Appearance.ForeColor = System.Drawing.Color.White;
            this.L15_startpoint.Appearance.Options.UseBackColor = true;
            this.L15_startpoint.Appearance.Options.UseFont = true;
            this.L15_startpoint.Appearance.Options.UseForeColor = true;
            this.L15_startpoint.Appearance.Options.UseTextOptions = true;
            this.L15_startpoint.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L15_startpoint.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L15_startpoint.Location = new System.Drawing.Point(230, 18);
            this.L15_startpoint.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L15_startpoint.Name = "L15_startpoint";
            this.L15_startpoint.Size = new System.Drawing.Size(119, 28);
            this.L15_startpoint.TabIndex = 54;
            this.L15_startpoint.Text = "Start Point";
            // 
            // L05_membraneage
            // 
            this.L05_membraneage.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L05_membraneage.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L05_membraneage.Appearance.ForeColor = System.Drawing.Color.White;
            this.L05_membraneage.Appearance.Options.UseBackColor = true;
            this.L05_membraneage.Appearance.Options.UseFont = true;
            this.L05_membraneage.Appearance.Options.UseForeColor = true;
            this.L05_membraneage.Appearance.Options.UseTextOptions = true;
            this.L05_membraneage.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L05_membraneage.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L05_membraneage.Location = new System.Drawing.Point(29, 106);
            this.L05_membraneage.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L05_membraneage.Name = "L05_membraneage";
            this.L05_membraneage.Size = new System.Drawing.Size(97, 78);
            this.L05_membraneage.TabIndex = 53;
            this.L05_membraneage.Text = "Membrane Age";
            this.L05_membraneage.Click += new System.EventHandler(this.L05_membraneage_Click);
            // 
            // L03_feedph
            // 
            this.L03_feedph.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L03_feedph.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L03_feedph.Appearance.ForeColor = System.Drawing.Color.White;
            this.L03_feedph.Appearance.Options.UseBackColor = true;
            this.L03_feedph.Appearance.Options.UseFont = true;
            this.L03_feedph.Appearance.Options.UseForeColor = true;
            this.L03_feedph.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L03_feedph.Location = new System.Drawing.Point(29, 78);
            this.L03_feedph.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L03_feedph.Name = "L03_feedph";
            this.L03_feedph.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.L03_feedph.Size = new System.Drawing.Size(195, 22);
            this.L03_feedph.TabIndex = 51;
            this.L03_feedph.Text = "Feed pH :";
            this.L03_feedph.Click += new System.EventHandler(this.L03_feedph_Click);
            // 
            // L02_feedtemperature
            // 
            this.L02_feedtemperature.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L02_feedtemperature.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L02_feedtemperature.Appearance.ForeColor = System.Drawing.Color.White;
            this.L02_feedtemperature.Appearance.Options.UseBackColor = true;
            this.L02_feedtemperature.Appearance.Options.UseFont = true;
            this.L02_feedtemperature.Appearance.Options.UseForeColor = true;
            this.L02_feedtemperature.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L02_feedtemperature.Location = new System.Drawing.Point(29, 50);
            this.L02_feedtemperature.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L02_feedtemperature.Name = "L02_feedtemperature";
            this.L02_feedtemperature.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.L02_feedtemperature.Size = new System.Drawing.Size(195, 22);
            this.L02_feedtemperature.TabIndex = 50;
            this.L02_feedtemperature.Text = "Feed Temperature :";
            this.L02_feedtemperature.Click += new System.EventHandler(this.L02_feedtemperature_Click);
            // 
            // radioTemp
            // 
            this.radioTemp.AutoSize = true;
            this.radioTemp.Checked = true;
            this.radioTemp.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.radioTemp.Location = new System.Drawing.Point(6, 55);
            this.radioTemp.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.radioTemp.Name = "radioTemp";
            this.radioTemp.Size = new System.Drawing.Size(14, 13);
            this.radioTemp.TabIndex = 99;
            this.radioTemp.TabStop = true;
            this.radioTemp.UseVisualStyleBackColor = true;
            this.radioTemp.CheckedChanged += new System.EventHandler(this.radioTemp_CheckedChanged);
            this.radioTemp.Click += new System.EventHandler(this.radioTemp_Click);
            // 
            // radiopH
            // 
            this.radiopH.AutoSize = true;
            this.radiopH.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.radiopH.Location = new System.Drawing.Point(6, 82);
            this.radiopH.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.radiopH.Name = "radiopH";
            this.radiopH.Size = new System.Drawing.Size(14, 13);
            this.radiopH.TabIndex = 100;
            this.radiopH.UseVisualStyleBackColor = true;
            this.radiopH.CheckedChanged += new System.EventHandler(this.radiopH_CheckedChanged);
            this.radiopH.Click += new System.EventHandler(this.radiopH_Click);
            // 
            // radioMA
            // 
            this.radioMA.AutoSize = true;
            this.radioMA.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.radioMA.Location = new System.Drawing.Point(6, 139);
            this.radioMA.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.radioMA.Name = "radioMA";
            this.radioMA.Size = new System.Drawing.Size(14, 13);
            this.radioMA.TabIndex = 101;
            this.radioMA.UseVisualStyleBackColor = true;
            this.radioMA.Click += new System.EventHandler(this.radioMA_Click);
            // 
            // radioFP
            // 
            this.radioFP.AutoSize = true;
            this.radioFP.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.radioFP.Location = new System.Drawing.Point(625, 55);
            this.radioFP.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.radioFP.Name = "radioFP";
            this.radioFP.Size = new System.Drawing.Size(14, 13);
            this.radioFP.TabIndex = 102;
            this.radioFP.UseVisualStyleBackColor = true;
            this.radioFP.Visible = false;
            this.radioFP.CheckedChanged += new System.EventHandler(this.radioFP_CheckedChanged);
            this.radioFP.Click += new System.EventHandler(this.radioFP_Click);
            // 
            // cbFlux
            // 
            this.cbFlux.EditValue = "gfd";
            this.cbFlux.Location = new System.Drawing.Point(80, 284);
            this.cbFlux.Margin = new System.Windows.Forms.Padding(2);
            this.cbFlux.Name = "cbFlux";
            this.cbFlux.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbFlux.Properties.Appearance.Options.UseFont = true;
            this.cbFlux.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbFlux.Properties.Items.AddRange(new object[] {
            "gfd",
            "lmh"});
            this.cbFlux.Size = new System.Drawing.Size(88, 22);
            this.cbFlux.TabIndex = 110;
            this.cbFlux.Visible = false;
            // 
            // L04_Flux
            // 
            this.L04_Flux.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L04_Flux.Appearance.Options.UseFont = true;
            this.L04_Flux.Appearance.Options.UseTextOptions = true;
            this.L04_Flux.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L04_Flux.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L04_Flux.Location = new System.Drawing.Point(29, 291);
            this.L04_Flux.Margin = new System.Windows.Forms.Padding(2);
            this.L04_Flux.Name = "L04_Flux";
            this.L04_Flux.Size = new System.Drawing.Size(44, 12);
            this.L04_Flux.TabIndex = 109;
            this.L04_Flux.Text = "Flux";
            this.L04_Flux.Visible = false;
            // 
            // cbPressure
            // 
            this.cbPressure.EditValue = "psi";
            this.cbPressure.Location = new System.Drawing.Point(80, 255);
            this.cbPressure.Margin = new System.Windows.Forms.Padding(2);
            this.cbPressure.Name = "cbPressure";
            this.cbPressure.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbPressure.Properties.Appearance.Options.UseFont = true;
            this.cbPressure.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbPressure.Properties.Items.AddRange(new object[] {
            "psi",
            "bar",
            "MPa"});
            this.cbPressure.Size = new System.Drawing.Size(88, 22);
            this.cbPressure.TabIndex = 108;
            this.cbPressure.Visible = false;
            // 
            // L03_pressure
            // 
            this.L03_pressure.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L03_pressure.Appearance.Options.UseFont = true;
            this.L03_pressure.Appearance.Options.UseTextOptions = true;
            this.L03_pressure.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L03_pressure.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L03_pressure.Location = new System.Drawing.Point(29, 262);
            this.L03_pressure.Margin = new System.Windows.Forms.Padding(2);
            this.L03_pressure.Name = "L03_pressure";
            this.L03_pressure.Size = new System.Drawing.Size(44, 12);
            this.L03_pressure.TabIndex = 107;
            this.L03_pressure.Text = "Pressure";
            this.L03_pressure.Visible = false;
            // 
            // cbFlow
            // 
            this.cbFlow.EditValue = "gpd";
            this.cbFlow.Location = new System.Drawing.Point(80, 226);
            this.cbFlow.Margin = new System.Windows.Forms.Padding(2);
            this.cbFlow.Name = "cbFlow";
            this.cbFlow.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbFlow.Properties.Appearance.Options.UseFont = true;
            this.cbFlow.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbFlow.Properties.Items.AddRange(new object[] {
            "gpd",
            "gpm",
            "m³/d",
            "m³/h",
            "mld"});
            this.cbFlow.Size = new System.Drawing.Size(88, 22);
            this.cbFlow.TabIndex = 106;
            this.cbFlow.Visible = false;
            // 
            // L02_flow
            // 
            this.L02_flow.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L02_flow.Appearance.Options.UseFont = true;
            this.L02_flow.Appearance.Options.UseTextOptions = true;
            this.L02_flow.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L02_flow.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L02_flow.Location = new System.Drawing.Point(29, 233);
            this.L02_flow.Margin = new System.Windows.Forms.Padding(2);
            this.L02_flow.Name = "L02_flow";
            this.L02_flow.Size = new System.Drawing.Size(44, 12);
            this.L02_flow.TabIndex = 105;
            this.L02_flow.Text = "Flow";
            this.L02_flow.Visible = false;
            // 
            // cbTemp
            // 
            this.cbTemp.EditValue = "°C-Celsius";
            this.cbTemp.Location = new System.Drawing.Point(80, 197);
            this.cbTemp.Margin = new System.Windows.Forms.Padding(2);
            this.cbTemp.Name = "cbTemp";
            this.cbTemp.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbTemp.Properties.Appearance.Options.UseFont = true;
            this.cbTemp.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbTemp.Properties.Items.AddRange(new object[] {
            "°C-Celsius",
            "°F-Fahrenheit"});
            this.cbTemp.Size = new System.Drawing.Size(88, 22);
            this.cbTemp.TabIndex = 104;
            this.cbTemp.Visible = false;
            // 
            // L01_temp
            // 
            this.L01_temp.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L01_temp.Appearance.Options.UseFont = true;
            this.L01_temp.Appearance.Options.UseTextOptions = true;
            this.L01_temp.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L01_temp.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L01_temp.Location = new System.Drawing.Point(29, 202);
            this.L01_temp.Margin = new System.Windows.Forms.Padding(2);
            this.L01_temp.Name = "L01_temp";
            this.L01_temp.Size = new System.Drawing.Size(44, 16);
            this.L01_temp.TabIndex = 103;
            this.L01_temp.Text = "Temp";
            this.L01_temp.Visible = false;
            // 
            // ucBatchCalculation_NormalCase
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.cbFlux);
            this.Controls.Add(this.L04_Flux);
            this.Controls.Add(this.cbPressure);
            this.Controls.Add(this.L03_pressure);
            this.Controls.Add(this.cbFlow);
            this.Controls.Add(this.L02_flow);
            this.Controls.Add(this.cbTemp);
            this.Controls.Add(this.L01_temp);
            this.Controls.Add(this.radioFP);
            this.Controls.Add(this.radioMA);
            this.Controls.Add(this.radiopH);
            this.Controls.Add(this.radioTemp);
            this.Controls.Add(this.txtFPBrine3);
            this.Controls.Add(this.txtFPBrine2);
            this.Controls.Add(this.txtFPBrine1);
            this.Controls.Add(this.txtFP3_3);
            this.Controls.Add(this.txtFP2_3);
            this.Controls.Add(this.txtFP1_3);
            this.Controls.Add(this.txtFP3_2);
            this.Controls.Add(this.txtFP2_2);
            this.Controls.Add(this.txtFP1_2);
            this.Controls.Add(this.txtFP3_1);
            this.Controls.Add(this.txtFP2_1);
            this.Controls.Add(this.txtFP1_1);
            this.Controls.Add(this.L14_1stpassbrine);
            this.Controls.Add(this.L13_3rdpass);
            this.Controls.Add(this.L12_2ndpass);
            this.Controls.Add(this.L11_1stpass);
            this.Controls.Add(this.L06_flowparameter);
            this.Controls.Add(this.txtMbBrine3);
            this.Controls.Add(this.txtMbBrine2);
            this.Controls.Add(this.txtMbBrine1);
            this.Controls.Add(this.txtMb3_3);
            this.Controls.Add(this.txtMb2_3);
            this.Controls.Add(this.txtMb1_3);
            this.Controls.Add(this.txtMb3_2);
            this.Controls.Add(this.txtMb2_2);
            this.Controls.Add(this.txtMb1_2);
            this.Controls.Add(this.txtMb3_1);
            this.Controls.Add(this.txtMb2_1);
            this.Controls.Add(this.txtMb1_1);
            this.Controls.Add(this.L10_1stpassbrine);
            this.Controls.Add(this.L09_3rdpass);
            this.Controls.Add(this.L08_2ndpass);
            this.Controls.Add(this.L07_1stpass);
            this.Controls.Add(this.txtpH3);
            this.Controls.Add(this.txtpH2);
            this.Controls.Add(this.txtpH1);
            this.Controls.Add(this.txtTemp3);
            this.Controls.Add(this.txtTemp2);
            this.Controls.Add(this.txtTemp1);
            this.Controls.Add(this.L17_increment);
            this.Controls.Add(this.L16_endpoint);
            this.Controls.Add(this.L15_startpoint);
            this.Controls.Add(this.L05_membraneage);
            this.Controls.Add(this.L03_feedph);
            this.Controls.Add(this.L02_feedtemperature);
            this.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "ucBatchCalculation_NormalCase";
            this.Size = new System.Drawing.Size(1222, 462);
            ((System.ComponentModel.ISupportInitialize)(this.txtFPBrine3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFPBrine2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFPBrine1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFP3_3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFP2_3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFP1_3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFP3_2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFP2_2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFP1_2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFP3_1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFP2_1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFP1_1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMbBrine3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMbBrine2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMbBrine1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMb3_3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMb2_3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMb1_3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMb3_2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMb2_2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMb1_2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMb3_1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMb2_1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMb1_1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtpH3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtpH2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtpH1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTemp3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTemp2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTemp1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFlux.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbPressure.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFlow.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbTemp.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.TextEdit txtFPBrine3;
        private DevExpress.XtraEditors.TextEdit txtFPBrine2;
        private DevExpress.XtraEditors.TextEdit txtFPBrine1;
        private DevExpress.XtraEditors.TextEdit txtFP3_3;
        private DevExpress.XtraEditors.TextEdit txtFP2_3;
        private DevExpress.XtraEditors.TextEdit txtFP1_3;
        private DevExpress.XtraEditors.TextEdit txtFP3_2;
        private DevExpress.XtraEditors.TextEdit txtFP2_2;
        private DevExpress.XtraEditors.TextEdit txtFP1_2;
        private DevExpress.XtraEditors.TextEdit txtFP3_1;
        private DevExpress.XtraEditors.TextEdit txtFP2_1;
        private DevExpress.XtraEditors.TextEdit txtFP1_1;
        private DevExpress.XtraEditors.LabelControl L14_1stpassbrine;
        private DevExpress.XtraEditors.LabelControl L13_3rdpass;
        private DevExpress.XtraEditors.LabelControl L12_2ndpass;
        private DevExpress.XtraEditors.LabelControl L11_1stpass;
        private DevExpress.XtraEditors.LabelControl L06_flowparameter;
        private DevExpress.XtraEditors.TextEdit txtMbBrine3;
        private DevExpress.XtraEditors.TextEdit txtMbBrine2;
        private DevExpress.XtraEditors.TextEdit txtMbBrine1;
        private DevExpress.XtraEditors.TextEdit txtMb3_3;
        private DevExpress.XtraEditors.TextEdit txtMb2_3;
        private DevExpress.XtraEditors.TextEdit txtMb1_3;
        private DevExpress.XtraEditors.TextEdit txtMb3_2;
        private DevExpress.XtraEditors.TextEdit txtMb2_2;
        private DevExpress.XtraEditors.TextEdit txtMb1_2;
        private DevExpress.XtraEditors.TextEdit txtMb3_1;
        private DevExpress.XtraEditors.TextEdit txtMb2_1;
        private DevExpress.XtraEditors.TextEdit txtMb1_1;
        private DevExpress.XtraEditors.LabelControl L10_1stpassbrine;
        private DevExpress.XtraEditors.LabelControl L09_3rdpass;
        private DevExpress.XtraEditors.LabelControl L08_2ndpass;
        private DevExpress.XtraEditors.LabelControl L07_1stpass;
        private DevExpress.XtraEditors.TextEdit txtpH3;
        private DevExpress.XtraEditors.TextEdit txtpH2;
        private DevExpress.XtraEditors.TextEdit txtpH1;
        private DevExpress.XtraEditors.TextEdit txtTemp3;
        private DevExpress.XtraEditors.TextEdit txtTemp2;
        private DevExpress.XtraEditors.TextEdit txtTemp1;
        private DevExpress.XtraEditors.LabelControl L17_increment;
        private DevExpress.XtraEditors.LabelControl L16_endpoint;
        private DevExpress.XtraEditors.LabelControl L15_startpoint;
        private DevExpress.XtraEditors.LabelControl L05_membraneage;
        private DevExpress.XtraEditors.LabelControl L03_feedph;
        private DevExpress.XtraEditors.LabelControl L02_feedtemperature;
        private System.Windows.Forms.RadioButton radioTemp;
        private System.Windows.Forms.RadioButton radiopH;
        private System.Windows.Forms.RadioButton radioMA;
        private System.Windows.Forms.RadioButton radioFP;
        private DevExpress.XtraEditors.ComboBoxEdit cbFlux;
        private DevExpress.XtraEditors.LabelControl L04_Flux;
        private DevExpress.XtraEditors.ComboBoxEdit cbPressure;
        private DevExpress.XtraEditors.LabelControl L03_pressure;
        private DevExpress.XtraEditors.ComboBoxEdit cbFlow;
        private DevExpress.XtraEditors.LabelControl L02_flow;
        private DevExpress.XtraEditors.ComboBoxEdit cbTemp;
        private DevExpress.XtraEditors.LabelControl L01_temp;
    }
}

namespace QPlus
{
    partial class ucBatchCalculation_SpecificCase
    {
        private void InitializeComponent()
        {
            this.L14_1stpassbrine = new DevExpress.XtraEditors.LabelControl();
            this.L13_3rdpass = new DevExpress.XtraEditors.LabelControl();
            this.L12_2ndpass = new DevExpress.XtraEditors.LabelControl();
            this.L11_1stpass = new DevExpress.XtraEditors.LabelControl();
            this.L06_flowparameter = new DevExpress.XtraEditors.LabelControl();
            this.L10_1stpassbrine = new DevExpress.XtraEditors.LabelControl();
            this.L09_3rdpass = new DevExpress.XtraEditors.LabelControl();
            this.L08_2ndpass = new DevExpress.XtraEditors.LabelControl();
            this.L07_1stpass = new DevExpress.XtraEditors.LabelControl();
            this.L05_membraneage = new DevExpress.XtraEditors.LabelControl();
            this.L04_feedtds = new DevExpress.XtraEditors.LabelControl();
            this.L03_feedph = new DevExpress.XtraEditors.LabelControl();
            this.L02_feedtemperature = new DevExpress.XtraEditors.LabelControl();
            this.cb_TDS7 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.txt_flowParameter7_1passBrine = new DevExpress.XtraEditors.TextEdit();
            this.txt_flowParameter7_3pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_flowParameter7_2pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_flowParameter7_1pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge7_1passBrine = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge7_3pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge7_2pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge7_1pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_pH7 = new DevExpress.XtraEditors.TextEdit();
            this.txt_temp7 = new DevExpress.XtraEditors.TextEdit();
            this.L23_condition7 = new DevExpress.XtraEditors.LabelControl();
            this.cb_TDS6 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.txt_flowParameter6_1passBrine = new DevExpress.XtraEditors.TextEdit();
            this.txt_flowParameter6_3pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_flowParameter6_2pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_flowParameter6_1pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge6_1passBrine = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge6_3pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge6_2pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge6_1pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_pH6 = new DevExpress.XtraEditors.TextEdit();
            this.txt_temp6 = new DevExpress.XtraEditors.TextEdit();
            this.L23_condition6 = new DevExpress.XtraEditors.LabelControl();
            this.cb_TDS5 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.txt_flowParameter5_1passBrine = new DevExpress.XtraEditors.TextEdit();
            this.txt_flowParameter5_3pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_flowParameter5_2pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_flowParameter5_1pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge5_1passBrine = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge5_3pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge5_2pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge5_1pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_pH5 = new DevExpress.XtraEditors.TextEdit();
            this.txt_temp5 = new DevExpress.XtraEditors.TextEdit();
            this.L23_condition5 = new DevExpress.XtraEditors.LabelControl();
            this.cb_TDS4 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.txt_flowParameter4_1passBrine = new DevExpress.XtraEditors.TextEdit();
            this.txt_flowParameter4_3pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_flowParameter4_2pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_flowParameter4_1pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge4_1passBrine = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge4_3pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge4_2pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge4_1pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_pH4 = new DevExpress.XtraEditors.TextEdit();
            this.txt_temp4 = new DevExpress.XtraEditors.TextEdit();
            this.L23_condition4 = new DevExpress.XtraEditors.LabelControl();
            this.cb_TDS3 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.txt_flowParameter3_1passBrine = new DevExpress.XtraEditors.TextEdit();
            this.txt_flowParameter3_3pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_flowParameter3_2pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_flowParameter3_1pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge3_1passBrine = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge3_3pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge3_2pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge3_1pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_pH3 = new DevExpress.XtraEditors.TextEdit();
            this.txt_temp3 = new DevExpress.XtraEditors.TextEdit();
            this.L23_condition3 = new DevExpress.XtraEditors.LabelControl();
            this.cb_TDS2 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.txt_flowParameter2_1passBrine = new DevExpress.XtraEditors.TextEdit();
            this.txt_flowParameter2_3pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_flowParameter2_2pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_flowParameter2_1pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge2_1passBrine = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge2_3pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge2_2pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge2_1pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_pH2 = new DevExpress.XtraEditors.TextEdit();
            this.txt_temp2 = new DevExpress.XtraEditors.TextEdit();
            this.L23_condition2 = new DevExpress.XtraEditors.LabelControl();
            this.cb_TDS1 = new DevExpress.XtraEditors.ComboBoxEdit();
            this.txt_flowParameter1_1passBrine = new DevExpress.XtraEditors.TextEdit();
            this.txt_flowParameter1_3pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_flowParameter1_2pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_flowParameter1_1pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge1_1passBrine = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge1_3pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge1_2pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_membraneAge1_1pass = new DevExpress.XtraEditors.TextEdit();
            this.txt_pH1 = new DevExpress.XtraEditors.TextEdit();
            this.txt_temp1 = new DevExpress.XtraEditors.TextEdit();
            this.L23_condition1 = new DevExpress.XtraEditors.LabelControl();
            this.cbFlux = new DevExpress.XtraEditors.ComboBoxEdit();
            this.L04_Flux = new DevExpress.XtraEditors.LabelControl();
            this.cbPressure = new DevExpress.XtraEditors.ComboBoxEdit();
            this.L03_pressure = new DevExpress.XtraEditors.LabelControl();
            this.cbFlow = new DevExpress.XtraEditors.ComboBoxEdit();
            this.L02_flow = new DevExpress.XtraEditors.LabelControl();
            this.cbTemp = new DevExpress.XtraEditors.ComboBoxEdit();
            this.L01_temp = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.cb_TDS7.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter7_1passBrine.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter7_3pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter7_2pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter7_1pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge7_1passBrine.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge7_3pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge7_2pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge7_1pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_pH7.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_temp7.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb_TDS6.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter6_1passBrine.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter6_3pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter6_2pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter6_1pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge6_1passBrine.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge6_3pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge6_2pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge6_1pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_pH6.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_temp6.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb_TDS5.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter5_1passBrine.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter5_3pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter5_2pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter5_1pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge5_1passBrine.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge5_3pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge5_2pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge5_1pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_pH5.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_temp5.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb_TDS4.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter4_1passBrine.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter4_3pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter4_2pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter4_1pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge4_1passBrine.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge4_3pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge4_2pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge4_1pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_pH4.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_temp4.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb_TDS3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter3_1passBrine.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter3_3pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter3_2pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter3_1pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge3_1passBrine.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge3_3pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge3_2pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge3_1pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_pH3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_temp3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb_TDS2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter2_1passBrine.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter2_3pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter2_2pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter2_1pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge2_1passBrine.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge2_3pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge2_2pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge2_1pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_pH2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_temp2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb_TDS1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter1_1passBrine.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter1_3pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter1_2pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter1_1pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge1_1passBrine.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge1_3pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge1_2pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge1_1pass.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_pH1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_temp1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFlux.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbPressure.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFlow.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbTemp.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // L14_1stpassbrine
            // 
            this.L14_1stpassbrine.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L14_1stpassbrine.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L14_1stpassbrine.Appearance.ForeColor = System.Drawing.Color.White;
            this.L14_1stpassbrine.Appearance.Options.UseBackColor = true;
            this.L14_1stpassbrine.Appearance.Options.UseFont = true;
            this.L14_1stpassbrine.Appearance.Options.UseForeColor = true;
            this.L14_1stpassbrine.Appearance.Options.UseTextOptions = true;
            this.L14_1stpassbrine.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L14_1stpassbrine.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L14_1stpassbrine.Location = new System.Drawing.Point(67, 682);
            this.L14_1stpassbrine.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L14_1stpassbrine.Name = "L14_1stpassbrine";
            this.L14_1stpassbrine.Size = new System.Drawing.Size(92, 25);
            this.L14_1stpassbrine.TabIndex = 279;
            this.L14_1stpassbrine.Text = "1st pass Brine";
            this.L14_1stpassbrine.Visible = false;
            // 
            // L13_3rdpass
            // 
            this.L13_3rdpass.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L13_3rdpass.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L13_3rdpass.Appearance.ForeColor = System.Drawing.Color.White;
            this.L13_3rdpass.Appearance.Options.UseBackColor = true;
            this.L13_3rdpass.Appearance.Options.UseFont = true;
            this.L13_3rdpass.Appearance.Options.UseForeColor = true;
            this.L13_3rdpass.Appearance.Options.UseTextOptions = true;
            this.L13_3rdpass.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L13_3rdpass.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L13_3rdpass.Location = new System.Drawing.Point(171, 597);
            this.L13_3rdpass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L13_3rdpass.Name = "L13_3rdpass";
            this.L13_3rdpass.Size = new System.Drawing.Size(92, 22);
            this.L13_3rdpass.TabIndex = 278;
            this.L13_3rdpass.Text = "3rd pass";
            this.L13_3rdpass.Visible = false;
            // 
            // L12_2ndpass
            // 
            this.L12_2ndpass.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L12_2ndpass.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L12_2ndpass.Appearance.ForeColor = System.Drawing.Color.White;
            this.L12_2ndpass.Appearance.Options.UseBackColor = true;
            this.L12_2ndpass.Appearance.Options.UseFont = true;
            this.L12_2ndpass.Appearance.Options.UseForeColor = true;
            this.L12_2ndpass.Appearance.Options.UseTextOptions = true;
            this.L12_2ndpass.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L12_2ndpass.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L12_2ndpass.Location = new System.Drawing.Point(171, 571);
            this.L12_2ndpass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L12_2ndpass.Name = "L12_2ndpass";
            this.L12_2ndpass.Size = new System.Drawing.Size(92, 22);
            this.L12_2ndpass.TabIndex = 277;
            this.L12_2ndpass.Text = "2nd pass";
            this.L12_2ndpass.Visible = false;
            // 
            // L11_1stpass
            // 
            this.L11_1stpass.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L11_1stpass.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L11_1stpass.Appearance.ForeColor = System.Drawing.Color.White;
            this.L11_1stpass.Appearance.Options.UseBackColor = true;
            this.L11_1stpass.Appearance.Options.UseFont = true;
            this.L11_1stpass.Appearance.Options.UseForeColor = true;
            this.L11_1stpass.Appearance.Options.UseTextOptions = true;
            this.L11_1stpass.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L11_1stpass.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L11_1stpass.Location = new System.Drawing.Point(171, 544);
            this.L11_1stpass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L11_1stpass.Name = "L11_1stpass";
            this.L11_1stpass.Size = new System.Drawing.Size(92, 22);
            this.L11_1stpass.TabIndex = 276;
            this.L11_1stpass.Text = "1st pass";
            this.L11_1stpass.Visible = false;
            // 
            // L06_flowparameter
            // 
            this.L06_flowparameter.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L06_flowparameter.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L06_flowparameter.Appearance.ForeColor = System.Drawing.Color.White;
            this.L06_flowparameter.Appearance.Options.UseBackColor = true;
            this.L06_flowparameter.Appearance.Options.UseFont = true;
            this.L06_flowparameter.Appearance.Options.UseForeColor = true;
            this.L06_flowparameter.Appearance.Options.UseTextOptions = true;
            this.L06_flowparameter.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L06_flowparameter.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L06_flowparameter.Location = new System.Drawing.Point(67, 544);
            this.L06_flowparameter.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L06_flowparameter.Name = "L06_flowparameter";
            this.L06_flowparameter.Size = new System.Drawing.Size(97, 76);
            this.L06_flowparameter.TabIndex = 275;
            this.L06_flowparameter.Text = "Flow parameter";
            this.L06_flowparameter.Visible = false;
            // 
            // L10_1stpassbrine
            // 
            this.L10_1stpassbrine.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L10_1stpassbrine.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L10_1stpassbrine.Appearance.ForeColor = System.Drawing.Color.White;
            this.L10_1stpassbrine.Appearance.Options.UseBackColor = true;
            this.L10_1stpassbrine.Appearance.Options.UseFont = true;
            this.L10_1stpassbrine.Appearance.Options.UseForeColor = true;
            this.L10_1stpassbrine.Appearance.Options.UseTextOptions = true;
            this.L10_1stpassbrine.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L10_1stpassbrine.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L10_1stpassbrine.Location = new System.Drawing.Point(67, 629);
            this.L10_1stpassbrine.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L10_1stpassbrine.Name = "L10_1stpassbrine";
            this.L10_1stpassbrine.Size = new System.Drawing.Size(92, 25);
            this.L10_1stpassbrine.TabIndex = 274;
            this.L10_1stpassbrine.Text = "1st pass Brine";
            this.L10_1stpassbrine.Visible = false;
            // 
            // L09_3rdpass
            // 
            this.L09_3rdpass.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L09_3rdpass.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L09_3rdpass.Appearance.ForeColor = System.Drawing.Color.White;
            this.L09_3rdpass.Appearance.Options.UseBackColor = true;
            this.L09_3rdpass.Appearance.Options.UseFont = true;
            this.L09_3rdpass.Appearance.Options.UseForeColor = true;
            this.L09_3rdpass.Appearance.Options.UseTextOptions = true;
            this.L09_3rdpass.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L09_3rdpass.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L09_3rdpass.Location = new System.Drawing.Point(112, 181);
            this.L09_3rdpass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L09_3rdpass.Name = "L09_3rdpass";
            this.L09_3rdpass.Size = new System.Drawing.Size(92, 22);
            this.L09_3rdpass.TabIndex = 273;
            this.L09_3rdpass.Text = "3rd pass";
            // 
            // L08_2ndpass
            // 
            this.L08_2ndpass.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L08_2ndpass.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L08_2ndpass.Appearance.ForeColor = System.Drawing.Color.White;
            this.L08_2ndpass.Appearance.Options.UseBackColor = true;
            this.L08_2ndpass.Appearance.Options.UseFont = true;
            this.L08_2ndpass.Appearance.Options.UseForeColor = true;
            this.L08_2ndpass.Appearance.Options.UseTextOptions = true;
            this.L08_2ndpass.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L08_2ndpass.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L08_2ndpass.Location = new System.Drawing.Point(112, 154);
            this.L08_2ndpass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L08_2ndpass.Name = "L08_2ndpass";
            this.L08_2ndpass.Size = new System.Drawing.Size(92, 22);
            this.L08_2ndpass.TabIndex = 272;
            this.L08_2ndpass.Text = "2nd pass";
            // 
            // L07_1stpass
            // 
            this.L07_1stpass.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L07_1stpass.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L07_1stpass.Appearance.ForeColor = System.Drawing.Color.White;
            this.L07_1stpass.Appearance.Options.UseBackColor = true;
            this.L07_1stpass.Appearance.Options.UseFont = true;
            this.L07_1stpass.Appearance.Options.UseForeColor = true;
            this.L07_1stpass.Appearance.Options.UseTextOptions = true;
            this.L07_1stpass.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L07_1stpass.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L07_1stpass.Location = new System.Drawing.Point(112, 126);
            this.L07_1stpass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L07_1stpass.Name = "L07_1stpass";
            this.L07_1stpass.Size = new System.Drawing.Size(92, 22);
            this.L07_1stpass.TabIndex = 271;
            this.L07_1stpass.Text = "1st pass";
            // 
            // L05_membraneage
            // 
            this.L05_membraneage.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L05_membraneage.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L05_membraneage.Appearance.ForeColor = System.Drawing.Color.White;
            this.L05_membraneage.Appearance.Options.UseBackColor = true;
            this.L05_membraneage.Appearance.Options.UseFont = true;
            this.L05_membraneage.Appearance.Options.UseForeColor = true;
            this.L05_membraneage.Appearance.Options.UseTextOptions = true;
            this.L05_membraneage.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L05_membraneage.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L05_membraneage.Location = new System.Drawing.Point(8, 126);
            this.L05_membraneage.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L05_membraneage.Name = "L05_membraneage";
            this.L05_membraneage.Size = new System.Drawing.Size(97, 78);
            this.L05_membraneage.TabIndex = 270;
            this.L05_membraneage.Text = "Membrane Age";
            // 
            // L04_feedtds
            // 
            this.L04_feedtds.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L04_feedtds.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L04_feedtds.Appearance.ForeColor = System.Drawing.Color.White;
            this.L04_feedtds.Appearance.Options.UseBackColor = true;
            this.L04_feedtds.Appearance.Options.UseFont = true;
            this.L04_feedtds.Appearance.Options.UseForeColor = true;
            this.L04_feedtds.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L04_feedtds.Location = new System.Drawing.Point(8, 99);
            this.L04_feedtds.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L04_feedtds.Name = "L04_feedtds";
            this.L04_feedtds.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.L04_feedtds.Size = new System.Drawing.Size(195, 22);
            this.L04_feedtds.TabIndex = 269;
            this.L04_feedtds.Text = "Feed TDS :";
            // 
            // L03_feedph
            // 
            this.L03_feedph.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L03_feedph.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L03_feedph.Appearance.ForeColor = System.Drawing.Color.White;
            this.L03_feedph.Appearance.Options.UseBackColor = true;
            this.L03_feedph.Appearance.Options.UseFont = true;
            this.L03_feedph.Appearance.Options.UseForeColor = true;
            this.L03_feedph.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L03_feedph.Location = new System.Drawing.Point(8, 71);
            this.L03_feedph.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L03_feedph.Name = "L03_feedph";
            this.L03_feedph.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.L03_feedph.Size = new System.Drawing.Size(195, 22);
            this.L03_feedph.TabIndex = 268;
            this.L03_feedph.Text = "Feed pH :";
            // 
            // L02_feedtemperature
            // 
            this.L02_feedtemperature.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L02_feedtemperature.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L02_feedtemperature.Appearance.ForeColor = System.Drawing.Color.White;
            this.L02_feedtemperature.Appearance.Options.UseBackColor = true;
            this.L02_feedtemperature.Appearance.Options.UseFont = true;
            this.L02_feedtemperature.Appearance.Options.UseForeColor = true;
            this.L02_feedtemperature.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L02_feedtemperature.Location = new System.Drawing.Point(8, 42);
            this.L02_feedtemperature.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L02_feedtemperature.Name = "L02_feedtemperature";
            this.L02_feedtemperature.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.L02_feedtemperature.Size = new System.Drawing.Size(195, 22);
            this.L02_feedtemperature.TabIndex = 267;
            this.L02_feedtemperature.Text = "Feed Temperature :";
            // 
            // cb_TDS7
            // 
            this.cb_TDS7.Location = new System.Drawing.Point(959, 101);
            this.cb_TDS7.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_TDS7.Name = "cb_TDS7";
            this.cb_TDS7.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.cb_TDS7.Properties.Appearance.Options.UseFont = true;
            this.cb_TDS7.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cb_TDS7.Size = new System.Drawing.Size(119, 22);
            this.cb_TDS7.TabIndex = 266;
            // 
            // txt_flowParameter7_1passBrine
            // 
            this.txt_flowParameter7_1passBrine.EditValue = "0";
            this.txt_flowParameter7_1passBrine.Location = new System.Drawing.Point(914, 684);
            this.txt_flowParameter7_1passBrine.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter7_1passBrine.Name = "txt_flowParameter7_1passBrine";
            this.txt_flowParameter7_1passBrine.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter7_1passBrine.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter7_1passBrine.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter7_1passBrine.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter7_1passBrine.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter7_1passBrine.TabIndex = 265;
            this.txt_flowParameter7_1passBrine.Visible = false;
            this.txt_flowParameter7_1passBrine.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_flowParameter7_3pass
            // 
            this.txt_flowParameter7_3pass.EditValue = "0.00";
            this.txt_flowParameter7_3pass.Enabled = false;
            this.txt_flowParameter7_3pass.Location = new System.Drawing.Point(1018, 600);
            this.txt_flowParameter7_3pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter7_3pass.Name = "txt_flowParameter7_3pass";
            this.txt_flowParameter7_3pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter7_3pass.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter7_3pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_flowParameter7_3pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter7_3pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter7_3pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_flowParameter7_3pass.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter7_3pass.TabIndex = 264;
            this.txt_flowParameter7_3pass.Visible = false;
            this.txt_flowParameter7_3pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_flowParameter7_2pass
            // 
            this.txt_flowParameter7_2pass.EditValue = "0.00";
            this.txt_flowParameter7_2pass.Enabled = false;
            this.txt_flowParameter7_2pass.Location = new System.Drawing.Point(1018, 573);
            this.txt_flowParameter7_2pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter7_2pass.Name = "txt_flowParameter7_2pass";
            this.txt_flowParameter7_2pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter7_2pass.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter7_2pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_flowParameter7_2pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter7_2pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter7_2pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_flowParameter7_2pass.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter7_2pass.TabIndex = 263;
            this.txt_flowParameter7_2pass.Visible = false;
            this.txt_flowParameter7_2pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_flowParameter7_1pass
            // 
            this.txt_flowParameter7_1pass.EditValue = "0.00";
            this.txt_flowParameter7_1pass.Location = new System.Drawing.Point(1018, 544);
            this.txt_flowParameter7_1pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter7_1pass.Name = "txt_flowParameter7_1pass";
            this.txt_flowParameter7_1pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter7_1pass.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter7_1pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_flowParameter7_1pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter7_1pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter7_1pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_flowParameter7_1pass.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter7_1pass.TabIndex = 262;
            this.txt_flowParameter7_1pass.Visible = false;
            this.txt_flowParameter7_1pass.Leave += new System.EventHandler(this.txt_flowParameter7_1pass_Leave);
            this.txt_flowParameter7_1pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge7_1passBrine
            // 
            this.txt_membraneAge7_1passBrine.EditValue = "0";
            this.txt_membraneAge7_1passBrine.Location = new System.Drawing.Point(914, 630);
            this.txt_membraneAge7_1passBrine.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge7_1passBrine.Name = "txt_membraneAge7_1passBrine";
            this.txt_membraneAge7_1passBrine.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge7_1passBrine.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge7_1passBrine.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge7_1passBrine.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge7_1passBrine.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge7_1passBrine.TabIndex = 261;
            this.txt_membraneAge7_1passBrine.Visible = false;
            this.txt_membraneAge7_1passBrine.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge7_3pass
            // 
            this.txt_membraneAge7_3pass.EditValue = "0.00";
            this.txt_membraneAge7_3pass.Enabled = false;
            this.txt_membraneAge7_3pass.Location = new System.Drawing.Point(959, 182);
            this.txt_membraneAge7_3pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge7_3pass.Name = "txt_membraneAge7_3pass";
            this.txt_membraneAge7_3pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge7_3pass.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge7_3pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_membraneAge7_3pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge7_3pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge7_3pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_membraneAge7_3pass.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge7_3pass.TabIndex = 260;
            this.txt_membraneAge7_3pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge7_2pass
            // 
            this.txt_membraneAge7_2pass.EditValue = "0.00";
            this.txt_membraneAge7_2pass.Enabled = false;
            this.txt_membraneAge7_2pass.Location = new System.Drawing.Point(959, 155);
            this.txt_membraneAge7_2pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge7_2pass.Name = "txt_membraneAge7_2pass";
            this.txt_membraneAge7_2pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge7_2pass.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge7_2pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_membraneAge7_2pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge7_2pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge7_2pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_membraneAge7_2pass.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge7_2pass.TabIndex = 259;
            this.txt_membraneAge7_2pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge7_1pass
            // 
            this.txt_membraneAge7_1pass.EditValue = "0.00";
            this.txt_membraneAge7_1pass.Location = new System.Drawing.Point(959, 126);
            this.txt_membraneAge7_1pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge7_1pass.Name = "txt_membraneAge7_1pass";
            this.txt_membraneAge7_1pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge7_1pass.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge7_1pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_membraneAge7_1pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge7_1pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge7_1pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_membraneAge7_1pass.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge7_1pass.TabIndex = 258;
            this.txt_membraneAge7_1pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_pH7
            // 
            this.txt_pH7.EditValue = "0";
            this.txt_pH7.Location = new System.Drawing.Point(959, 74);
            this.txt_pH7.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_pH7.Name = "txt_pH7";
            this.txt_pH7.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_pH7.Properties.Appearance.Options.UseFont = true;
            this.txt_pH7.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_pH7.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_pH7.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_pH7.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_pH7.Size = new System.Drawing.Size(119, 22);
            this.txt_pH7.TabIndex = 257;
            this.txt_pH7.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit49_MouseUp);
            // 
            // txt_temp7
            // 
            this.txt_temp7.EditValue = "0";
            this.txt_temp7.Location = new System.Drawing.Point(959, 45);
            this.txt_temp7.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_temp7.Name = "txt_temp7";
            this.txt_temp7.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_temp7.Properties.Appearance.Options.UseFont = true;
            this.txt_temp7.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_temp7.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_temp7.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_temp7.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_temp7.Size = new System.Drawing.Size(119, 22);
            this.txt_temp7.TabIndex = 256;
            this.txt_temp7.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit49_MouseUp);
            // 
            // L23_condition7
            // 
            this.L23_condition7.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L23_condition7.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L23_condition7.Appearance.ForeColor = System.Drawing.Color.White;
            this.L23_condition7.Appearance.Options.UseBackColor = true;
            this.L23_condition7.Appearance.Options.UseFont = true;
            this.L23_condition7.Appearance.Options.UseForeColor = true;
            this.L23_condition7.Appearance.Options.UseTextOptions = true;
            this.L23_condition7.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L23_condition7.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L23_condition7.Location = new System.Drawing.Point(959, 11);
            this.L23_condition7.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L23_condition7.Name = "L23_condition7";
            this.L23_condition7.Size = new System.Drawing.Size(119, 28);
            this.L23_condition7.TabIndex = 255;
            this.L23_condition7.Text = "Condition #7";
            // 
            // cb_TDS6
            // 
            this.cb_TDS6.Location = new System.Drawing.Point(834, 101);
            this.cb_TDS6.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_TDS6.Name = "cb_TDS6";
            this.cb_TDS6.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.cb_TDS6.Properties.Appearance.Options.UseFont = true;
            this.cb_TDS6.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cb_TDS6.Size = new System.Drawing.Size(119, 22);
            this.cb_TDS6.TabIndex = 254;
            // 
            // txt_flowParameter6_1passBrine
            // 
            this.txt_flowParameter6_1passBrine.EditValue = "0";
            this.txt_flowParameter6_1passBrine.Location = new System.Drawing.Point(789, 684);
            this.txt_flowParameter6_1passBrine.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter6_1passBrine.Name = "txt_flowParameter6_1passBrine";
            this.txt_flowParameter6_1passBrine.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter6_1passBrine.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter6_1passBrine.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter6_1passBrine.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter6_1passBrine.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter6_1passBrine.TabIndex = 253;
            this.txt_flowParameter6_1passBrine.Visible = false;
            this.txt_flowParameter6_1passBrine.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_flowParameter6_3pass
            // 
            this.txt_flowParameter6_3pass.EditValue = "0.00";
            this.txt_flowParameter6_3pass.Enabled = false;
            this.txt_flowParameter6_3pass.Location = new System.Drawing.Point(893, 600);
            this.txt_flowParameter6_3pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter6_3pass.Name = "txt_flowParameter6_3pass";
            this.txt_flowParameter6_3pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter6_3pass.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter6_3pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_flowParameter6_3pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter6_3pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter6_3pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_flowParameter6_3pass.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter6_3pass.TabIndex = 252;
            this.txt_flowParameter6_3pass.Visible = false;
            this.txt_flowParameter6_3pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_flowParameter6_2pass
            // 
            this.txt_flowParameter6_2pass.EditValue = "0.00";
            this.txt_flowParameter6_2pass.Enabled = false;
            this.txt_flowParameter6_2pass.Location = new System.Drawing.Point(893, 573);
            this.txt_flowParameter6_2pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter6_2pass.Name = "txt_flowParameter6_2pass";
            this.txt_flowParameter6_2pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter6_2pass.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter6_2pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_flowParameter6_2pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter6_2pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter6_2pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_flowParameter6_2pass.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter6_2pass.TabIndex = 251;
            this.txt_flowParameter6_2pass.Visible = false;
            this.txt_flowParameter6_2pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_flowParameter6_1pass
            // 
            this.txt_flowParameter6_1pass.EditValue = "0.00";
            this.txt_flowParameter6_1pass.Location = new System.Drawing.Point(893, 544);
            this.txt_flowParameter6_1pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter6_1pass.Name = "txt_flowParameter6_1pass";
            this.txt_flowParameter6_1pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter6_1pass.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter6_1pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_flowParameter6_1pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter6_1pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter6_1pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_flowParameter6_1pass.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter6_1pass.TabIndex = 250;
            this.txt_flowParameter6_1pass.Visible = false;
            this.txt_flowParameter6_1pass.Leave += new System.EventHandler(this.txt_flowParameter6_1pass_Leave);
            this.txt_flowParameter6_1pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge6_1passBrine
            // 
            this.txt_membraneAge6_1passBrine.EditValue = "0";
            this.txt_membraneAge6_1passBrine.Location = new System.Drawing.Point(789, 630);
            this.txt_membraneAge6_1passBrine.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge6_1passBrine.Name = "txt_membraneAge6_1passBrine";
            this.txt_membraneAge6_1passBrine.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge6_1passBrine.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge6_1passBrine.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge6_1passBrine.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge6_1passBrine.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge6_1passBrine.TabIndex = 249;
            this.txt_membraneAge6_1passBrine.Visible = false;
            this.txt_membraneAge6_1passBrine.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge6_3pass
            // 
            this.txt_membraneAge6_3pass.EditValue = "0.00";
            this.txt_membraneAge6_3pass.Enabled = false;
            this.txt_membraneAge6_3pass.Location = new System.Drawing.Point(834, 182);
            this.txt_membraneAge6_3pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge6_3pass.Name = "txt_membraneAge6_3pass";
            this.txt_membraneAge6_3pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge6_3pass.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge6_3pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_membraneAge6_3pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge6_3pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge6_3pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_membraneAge6_3pass.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge6_3pass.TabIndex = 248;
            this.txt_membraneAge6_3pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge6_2pass
            // 
            this.txt_membraneAge6_2pass.EditValue = "0.00";
            this.txt_membraneAge6_2pass.Enabled = false;
            this.txt_membraneAge6_2pass.Location = new System.Drawing.Point(834, 155);
            this.txt_membraneAge6_2pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge6_2pass.Name = "txt_membraneAge6_2pass";
            this.txt_membraneAge6_2pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge6_2pass.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge6_2pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_membraneAge6_2pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge6_2pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge6_2pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_membraneAge6_2pass.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge6_2pass.TabIndex = 247;
            this.txt_membraneAge6_2pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge6_1pass
            // 
            this.txt_membraneAge6_1pass.EditValue = "0.00";
            this.txt_membraneAge6_1pass.Location = new System.Drawing.Point(834, 126);
            this.txt_membraneAge6_1pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge6_1pass.Name = "txt_membraneAge6_1pass";
            this.txt_membraneAge6_1pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge6_1pass.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge6_1pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_membraneAge6_1pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge6_1pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge6_1pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_membraneAge6_1pass.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge6_1pass.TabIndex = 246;
            this.txt_membraneAge6_1pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_pH6
            // 
            this.txt_pH6.EditValue = "0";
            this.txt_pH6.Location = new System.Drawing.Point(834, 74);
            this.txt_pH6.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_pH6.Name = "txt_pH6";
            this.txt_pH6.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_pH6.Properties.Appearance.Options.UseFont = true;
            this.txt_pH6.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_pH6.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_pH6.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_pH6.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_pH6.Size = new System.Drawing.Size(119, 22);
            this.txt_pH6.TabIndex = 245;
            this.txt_pH6.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit49_MouseUp);
            // 
            // txt_temp6
            // 
            this.txt_temp6.EditValue = "0";
            this.txt_temp6.Location = new System.Drawing.Point(834, 45);
            this.txt_temp6.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_temp6.Name = "txt_temp6";
            this.txt_temp6.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_temp6.Properties.Appearance.Options.UseFont = true;
            this.txt_temp6.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_temp6.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_temp6.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_temp6.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_temp6.Size = new System.Drawing.Size(119, 22);
            this.txt_temp6.TabIndex = 244;
            this.txt_temp6.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit49_MouseUp);
            // 
            // L23_condition6
            // 
            this.L23_condition6.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L23_condition6.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L23_condition6.Appearance.ForeColor = System.Drawing.Color.White;
            this.L23_condition6.Appearance.Options.UseBackColor = true;
            this.L23_condition6.Appearance.Options.UseFont = true;
            this.L23_condition6.Appearance.Options.UseForeColor = true;
            this.L23_condition6.Appearance.Options.UseTextOptions = true;
            this.L23_condition6.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L23_condition6.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L23_condition6.Location = new System.Drawing.Point(834, 11);
            this.L23_condition6.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L23_condition6.Name = "L23_condition6";
            this.L23_condition6.Size = new System.Drawing.Size(119, 28);
            this.L23_condition6.TabIndex = 243;
            this.L23_condition6.Text = "Condition #6";
            // 
            // cb_TDS5
            // 
            this.cb_TDS5.Location = new System.Drawing.Point(708, 100);
            this.cb_TDS5.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_TDS5.Name = "cb_TDS5";
            this.cb_TDS5.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.cb_TDS5.Properties.Appearance.Options.UseFont = true;
            this.cb_TDS5.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cb_TDS5.Size = new System.Drawing.Size(119, 22);
            this.cb_TDS5.TabIndex = 242;
            // 
            // txt_flowParameter5_1passBrine
            // 
            this.txt_flowParameter5_1passBrine.EditValue = "0";
            this.txt_flowParameter5_1passBrine.Location = new System.Drawing.Point(663, 682);
            this.txt_flowParameter5_1passBrine.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter5_1passBrine.Name = "txt_flowParameter5_1passBrine";
            this.txt_flowParameter5_1passBrine.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter5_1passBrine.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter5_1passBrine.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter5_1passBrine.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter5_1passBrine.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter5_1passBrine.TabIndex = 241;
            this.txt_flowParameter5_1passBrine.Visible = false;
            this.txt_flowParameter5_1passBrine.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_flowParameter5_3pass
            // 
            this.txt_flowParameter5_3pass.EditValue = "0.00";
            this.txt_flowParameter5_3pass.Enabled = false;
            this.txt_flowParameter5_3pass.Location = new System.Drawing.Point(767, 599);
            this.txt_flowParameter5_3pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter5_3pass.Name = "txt_flowParameter5_3pass";
            this.txt_flowParameter5_3pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter5_3pass.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter5_3pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_flowParameter5_3pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter5_3pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter5_3pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_flowParameter5_3pass.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter5_3pass.TabIndex = 240;
            this.txt_flowParameter5_3pass.Visible = false;
            this.txt_flowParameter5_3pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_flowParameter5_2pass
            // 
            this.txt_flowParameter5_2pass.EditValue = "0.00";
            this.txt_flowParameter5_2pass.Enabled = false;
            this.txt_flowParameter5_2pass.Location = new System.Drawing.Point(767, 573);
            this.txt_flowParameter5_2pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter5_2pass.Name = "txt_flowParameter5_2pass";
            this.txt_flowParameter5_2pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter5_2pass.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter5_2pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_flowParameter5_2pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter5_2pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter5_2pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_flowParameter5_2pass.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter5_2pass.TabIndex = 239;
            this.txt_flowParameter5_2pass.Visible = false;
            this.txt_flowParameter5_2pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_flowParameter5_1pass
            // 
            this.txt_flowParameter5_1pass.EditValue = "0.00";
            this.txt_flowParameter5_1pass.Location = new System.Drawing.Point(767, 544);
            this.txt_flowParameter5_1pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter5_1pass.Name = "txt_flowParameter5_1pass";
            this.txt_flowParameter5_1pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter5_1pass.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter5_1pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_flowParameter5_1pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter5_1pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter5_1pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_flowParameter5_1pass.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter5_1pass.TabIndex = 238;
            this.txt_flowParameter5_1pass.Visible = false;
            this.txt_flowParameter5_1pass.Leave += new System.EventHandler(this.txt_flowParameter5_1pass_Leave);
            this.txt_flowParameter5_1pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge5_1passBrine
            // 
            this.txt_membraneAge5_1passBrine.EditValue = "0";
            this.txt_membraneAge5_1passBrine.Location = new System.Drawing.Point(663, 629);
            this.txt_membraneAge5_1passBrine.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge5_1passBrine.Name = "txt_membraneAge5_1passBrine";
            this.txt_membraneAge5_1passBrine.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge5_1passBrine.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge5_1passBrine.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge5_1passBrine.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge5_1passBrine.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge5_1passBrine.TabIndex = 237;
            this.txt_membraneAge5_1passBrine.Visible = false;
            this.txt_membraneAge5_1passBrine.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge5_3pass
            // 
            this.txt_membraneAge5_3pass.EditValue = "0.00";
            this.txt_membraneAge5_3pass.Enabled = false;
            this.txt_membraneAge5_3pass.Location = new System.Drawing.Point(708, 181);
            this.txt_membraneAge5_3pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge5_3pass.Name = "txt_membraneAge5_3pass";
            this.txt_membraneAge5_3pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge5_3pass.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge5_3pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_membraneAge5_3pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge5_3pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge5_3pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_membraneAge5_3pass.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge5_3pass.TabIndex = 236;
            this.txt_membraneAge5_3pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge5_2pass
            // 
            this.txt_membraneAge5_2pass.EditValue = "0.00";
            this.txt_membraneAge5_2pass.Enabled = false;
            this.txt_membraneAge5_2pass.Location = new System.Drawing.Point(708, 154);
            this.txt_membraneAge5_2pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge5_2pass.Name = "txt_membraneAge5_2pass";
            this.txt_membraneAge5_2pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge5_2pass.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge5_2pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_membraneAge5_2pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge5_2pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge5_2pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_membraneAge5_2pass.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge5_2pass.TabIndex = 235;
            this.txt_membraneAge5_2pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge5_1pass
            // 
            this.txt_membraneAge5_1pass.EditValue = "0.00";
            this.txt_membraneAge5_1pass.Location = new System.Drawing.Point(708, 126);
            this.txt_membraneAge5_1pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge5_1pass.Name = "txt_membraneAge5_1pass";
            this.txt_membraneAge5_1pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge5_1pass.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge5_1pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_membraneAge5_1pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge5_1pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge5_1pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_membraneAge5_1pass.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge5_1pass.TabIndex = 234;
            this.txt_membraneAge5_1pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_pH5
            // 
            this.txt_pH5.EditValue = "0";
            this.txt_pH5.Location = new System.Drawing.Point(708, 72);
            this.txt_pH5.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_pH5.Name = "txt_pH5";
            this.txt_pH5.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_pH5.Properties.Appearance.Options.UseFont = true;
            this.txt_pH5.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_pH5.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_pH5.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_pH5.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_pH5.Size = new System.Drawing.Size(119, 22);
            this.txt_pH5.TabIndex = 233;
            this.txt_pH5.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit49_MouseUp);
            // 
            // txt_temp5
            // 
            this.txt_temp5.EditValue = "0";
            this.txt_temp5.Location = new System.Drawing.Point(708, 44);
            this.txt_temp5.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_temp5.Name = "txt_temp5";
            this.txt_temp5.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_temp5.Properties.Appearance.Options.UseFont = true;
            this.txt_temp5.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_temp5.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_temp5.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_temp5.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_temp5.Size = new System.Drawing.Size(119, 22);
            this.txt_temp5.TabIndex = 232;
            this.txt_temp5.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit49_MouseUp);
            // 
            // L23_condition5
            // 
            this.L23_condition5.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L23_condition5.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L23_condition5.Appearance.ForeColor = System.Drawing.Color.White;
            this.L23_condition5.Appearance.Options.UseBackColor = true;
            this.L23_condition5.Appearance.Options.UseFont = true;
            this.L23_condition5.Appearance.Options.UseForeColor = true;
            this.L23_condition5.Appearance.Options.UseTextOptions = true;
            this.L23_condition5.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L23_condition5.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L23_condition5.Location = new System.Drawing.Point(708, 11);
            this.L23_condition5.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L23_condition5.Name = "L23_condition5";
            this.L23_condition5.Size = new System.Drawing.Size(119, 28);
            this.L23_condition5.TabIndex = 231;
            this.L23_condition5.Text = "Condition #5";
            // 
            // cb_TDS4
            // 
            this.cb_TDS4.Location = new System.Drawing.Point(584, 100);
            this.cb_TDS4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_TDS4.Name = "cb_TDS4";
            this.cb_TDS4.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.cb_TDS4.Properties.Appearance.Options.UseFont = true;
            this.cb_TDS4.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cb_TDS4.Size = new System.Drawing.Size(119, 22);
            this.cb_TDS4.TabIndex = 230;
            // 
            // txt_flowParameter4_1passBrine
            // 
            this.txt_flowParameter4_1passBrine.EditValue = "0";
            this.txt_flowParameter4_1passBrine.Location = new System.Drawing.Point(539, 682);
            this.txt_flowParameter4_1passBrine.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter4_1passBrine.Name = "txt_flowParameter4_1passBrine";
            this.txt_flowParameter4_1passBrine.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter4_1passBrine.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter4_1passBrine.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter4_1passBrine.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter4_1passBrine.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter4_1passBrine.TabIndex = 229;
            this.txt_flowParameter4_1passBrine.Visible = false;
            this.txt_flowParameter4_1passBrine.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_flowParameter4_3pass
            // 
            this.txt_flowParameter4_3pass.EditValue = "0.00";
            this.txt_flowParameter4_3pass.Enabled = false;
            this.txt_flowParameter4_3pass.Location = new System.Drawing.Point(643, 599);
            this.txt_flowParameter4_3pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter4_3pass.Name = "txt_flowParameter4_3pass";
            this.txt_flowParameter4_3pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter4_3pass.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter4_3pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_flowParameter4_3pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter4_3pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter4_3pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_flowParameter4_3pass.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter4_3pass.TabIndex = 228;
            this.txt_flowParameter4_3pass.Visible = false;
            this.txt_flowParameter4_3pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_flowParameter4_2pass
            // 
            this.txt_flowParameter4_2pass.EditValue = "0.00";
            this.txt_flowParameter4_2pass.Enabled = false;
            this.txt_flowParameter4_2pass.Location = new System.Drawing.Point(643, 573);
            this.txt_flowParameter4_2pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter4_2pass.Name = "txt_flowParameter4_2pass";
            this.txt_flowParameter4_2pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter4_2pass.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter4_2pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_flowParameter4_2pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter4_2pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter4_2pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_flowParameter4_2pass.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter4_2pass.TabIndex = 227;
            this.txt_flowParameter4_2pass.Visible = false;
            this.txt_flowParameter4_2pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_flowParameter4_1pass
            // 
            this.txt_flowParameter4_1pass.EditValue = "0.00";
            this.txt_flowParameter4_1pass.Location = new System.Drawing.Point(643, 544);
            this.txt_flowParameter4_1pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter4_1pass.Name = "txt_flowParameter4_1pass";
            this.txt_flowParameter4_1pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter4_1pass.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter4_1pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_flowParameter4_1pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter4_1pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter4_1pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_flowParameter4_1pass.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter4_1pass.TabIndex = 226;
            this.txt_flowParameter4_1pass.Visible = false;
            this.txt_flowParameter4_1pass.Leave += new System.EventHandler(this.txt_flowParameter4_1pass_Leave);
            this.txt_flowParameter4_1pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge4_1passBrine
            // 
            this.txt_membraneAge4_1passBrine.EditValue = "0";
            this.txt_membraneAge4_1passBrine.Location = new System.Drawing.Point(539, 629);
            this.txt_membraneAge4_1passBrine.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge4_1passBrine.Name = "txt_membraneAge4_1passBrine";
            this.txt_membraneAge4_1passBrine.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge4_1passBrine.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge4_1passBrine.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge4_1passBrine.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge4_1passBrine.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge4_1passBrine.TabIndex = 225;
            this.txt_membraneAge4_1passBrine.Visible = false;
            this.txt_membraneAge4_1passBrine.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge4_3pass
            // 
            this.txt_membraneAge4_3pass.EditValue = "0.00";
            this.txt_membraneAge4_3pass.Enabled = false;
            this.txt_membraneAge4_3pass.Location = new System.Drawing.Point(584, 181);
            this.txt_membraneAge4_3pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge4_3pass.Name = "txt_membraneAge4_3pass";
            this.txt_membraneAge4_3pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge4_3pass.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge4_3pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_membraneAge4_3pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge4_3pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge4_3pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_membraneAge4_3pass.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge4_3pass.TabIndex = 224;
            this.txt_membraneAge4_3pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge4_2pass
            // 
            this.txt_membraneAge4_2pass.EditValue = "0.00";
            this.txt_membraneAge4_2pass.Enabled = false;
            this.txt_membraneAge4_2pass.Location = new System.Drawing.Point(584, 154);
            this.txt_membraneAge4_2pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge4_2pass.Name = "txt_membraneAge4_2pass";
            this.txt_membraneAge4_2pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge4_2pass.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge4_2pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_membraneAge4_2pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge4_2pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge4_2pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_membraneAge4_2pass.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge4_2pass.TabIndex = 223;
            this.txt_membraneAge4_2pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge4_1pass
            // 
            this.txt_membraneAge4_1pass.EditValue = "0.00";
            this.txt_membraneAge4_1pass.Location = new System.Drawing.Point(584, 126);
            this.txt_membraneAge4_1pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge4_1pass.Name = "txt_membraneAge4_1pass";
            this.txt_membraneAge4_1pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge4_1pass.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge4_1pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_membraneAge4_1pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge4_1pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge4_1pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_membraneAge4_1pass.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge4_1pass.TabIndex = 222;
            this.txt_membraneAge4_1pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_pH4
            // 
            this.txt_pH4.EditValue = "0";
            this.txt_pH4.Location = new System.Drawing.Point(584, 72);
            this.txt_pH4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_pH4.Name = "txt_pH4";
            this.txt_pH4.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_pH4.Properties.Appearance.Options.UseFont = true;
            this.txt_pH4.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_pH4.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_pH4.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_pH4.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_pH4.Size = new System.Drawing.Size(119, 22);
            this.txt_pH4.TabIndex = 221;
            this.txt_pH4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit49_MouseUp);
            // 
            // txt_temp4
            // 
            this.txt_temp4.EditValue = "0";
            this.txt_temp4.Location = new System.Drawing.Point(584, 44);
            this.txt_temp4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_temp4.Name = "txt_temp4";
            this.txt_temp4.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_temp4.Properties.Appearance.Options.UseFont = true;
            this.txt_temp4.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_temp4.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_temp4.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_temp4.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_temp4.Size = new System.Drawing.Size(119, 22);
            this.txt_temp4.TabIndex = 220;
            this.txt_temp4.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit49_MouseUp);
            // 
            // L23_condition4
            // 
            this.L23_condition4.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L23_condition4.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L23_condition4.Appearance.ForeColor = System.Drawing.Color.White;
            this.L23_condition4.Appearance.Options.UseBackColor = true;
            this.L23_condition4.Appearance.Options.UseFont = true;
            this.L23_condition4.Appearance.Options.UseForeColor = true;
            this.L23_condition4.Appearance.Options.UseTextOptions = true;
            this.L23_condition4.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L23_condition4.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L23_condition4.Location = new System.Drawing.Point(584, 11);
            this.L23_condition4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L23_condition4.Name = "L23_condition4";
            this.L23_condition4.Size = new System.Drawing.Size(119, 28);
            this.L23_condition4.TabIndex = 219;
            this.L23_condition4.Text = "Condition #4";
            // 
            // cb_TDS3
            // 
            this.cb_TDS3.Location = new System.Drawing.Point(459, 100);
            this.cb_TDS3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_TDS3.Name = "cb_TDS3";
            this.cb_TDS3.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.cb_TDS3.Properties.Appearance.Options.UseFont = true;
            this.cb_TDS3.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cb_TDS3.Size = new System.Drawing.Size(119, 22);
            this.cb_TDS3.TabIndex = 218;
            // 
            // txt_flowParameter3_1passBrine
            // 
            this.txt_flowParameter3_1passBrine.EditValue = "0";
            this.txt_flowParameter3_1passBrine.Location = new System.Drawing.Point(414, 682);
            this.txt_flowParameter3_1passBrine.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter3_1passBrine.Name = "txt_flowParameter3_1passBrine";
            this.txt_flowParameter3_1passBrine.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter3_1passBrine.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter3_1passBrine.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter3_1passBrine.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter3_1passBrine.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter3_1passBrine.TabIndex = 217;
            this.txt_flowParameter3_1passBrine.Visible = false;
            this.txt_flowParameter3_1passBrine.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_flowParameter3_3pass
            // 
            this.txt_flowParameter3_3pass.EditValue = "0.00";
            this.txt_flowParameter3_3pass.Enabled = false;
            this.txt_flowParameter3_3pass.Location = new System.Drawing.Point(518, 599);
            this.txt_flowParameter3_3pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter3_3pass.Name = "txt_flowParameter3_3pass";
            this.txt_flowParameter3_3pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter3_3pass.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter3_3pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_flowParameter3_3pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter3_3pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter3_3pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_flowParameter3_3pass.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter3_3pass.TabIndex = 216;
            this.txt_flowParameter3_3pass.Visible = false;
            this.txt_flowParameter3_3pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_flowParameter3_2pass
            // 
            this.txt_flowParameter3_2pass.EditValue = "0.00";
            this.txt_flowParameter3_2pass.Enabled = false;
            this.txt_flowParameter3_2pass.Location = new System.Drawing.Point(518, 573);
            this.txt_flowParameter3_2pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter3_2pass.Name = "txt_flowParameter3_2pass";
            this.txt_flowParameter3_2pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter3_2pass.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter3_2pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_flowParameter3_2pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter3_2pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter3_2pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_flowParameter3_2pass.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter3_2pass.TabIndex = 215;
            this.txt_flowParameter3_2pass.Visible = false;
            this.txt_flowParameter3_2pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_flowParameter3_1pass
            // 
            this.txt_flowParameter3_1pass.EditValue = "0.00";
            this.txt_flowParameter3_1pass.Location = new System.Drawing.Point(518, 544);
            this.txt_flowParameter3_1pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter3_1pass.Name = "txt_flowParameter3_1pass";
            this.txt_flowParameter3_1pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter3_1pass.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter3_1pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_flowParameter3_1pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter3_1pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter3_1pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_flowParameter3_1pass.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter3_1pass.TabIndex = 214;
            this.txt_flowParameter3_1pass.Visible = false;
            this.txt_flowParameter3_1pass.Leave += new System.EventHandler(this.txt_flowParameter3_1pass_Leave);
            this.txt_flowParameter3_1pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge3_1passBrine
            // 
            this.txt_membraneAge3_1passBrine.EditValue = "0";
            this.txt_membraneAge3_1passBrine.Location = new System.Drawing.Point(414, 629);
            this.txt_membraneAge3_1passBrine.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge3_1passBrine.Name = "txt_membraneAge3_1passBrine";
            this.txt_membraneAge3_1passBrine.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge3_1passBrine.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge3_1passBrine.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge3_1passBrine.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge3_1passBrine.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge3_1passBrine.TabIndex = 213;
            this.txt_membraneAge3_1passBrine.Visible = false;
            this.txt_membraneAge3_1passBrine.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge3_3pass
            // 
            this.txt_membraneAge3_3pass.EditValue = "0.00";
            this.txt_membraneAge3_3pass.Enabled = false;
            this.txt_membraneAge3_3pass.Location = new System.Drawing.Point(459, 181);
            this.txt_membraneAge3_3pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge3_3pass.Name = "txt_membraneAge3_3pass";
            this.txt_membraneAge3_3pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge3_3pass.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge3_3pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_membraneAge3_3pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge3_3pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge3_3pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_membraneAge3_3pass.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge3_3pass.TabIndex = 212;
            this.txt_membraneAge3_3pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge3_2pass
            // 
            this.txt_membraneAge3_2pass.EditValue = "0.00";
            this.txt_membraneAge3_2pass.Enabled = false;
            this.txt_membraneAge3_2pass.Location = new System.Drawing.Point(459, 154);
            this.txt_membraneAge3_2pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge3_2pass.Name = "txt_membraneAge3_2pass";
            this.txt_membraneAge3_2pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge3_2pass.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge3_2pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_membraneAge3_2pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge3_2pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge3_2pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_membraneAge3_2pass.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge3_2pass.TabIndex = 211;
            this.txt_membraneAge3_2pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge3_1pass
            // 
            this.txt_membraneAge3_1pass.EditValue = "0.00";
            this.txt_membraneAge3_1pass.Location = new System.Drawing.Point(459, 126);
            this.txt_membraneAge3_1pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge3_1pass.Name = "txt_membraneAge3_1pass";
            this.txt_membraneAge3_1pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge3_1pass.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge3_1pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_membraneAge3_1pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge3_1pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge3_1pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_membraneAge3_1pass.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge3_1pass.TabIndex = 210;
            this.txt_membraneAge3_1pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_pH3
            // 
            this.txt_pH3.EditValue = "0";
            this.txt_pH3.Location = new System.Drawing.Point(459, 72);
            this.txt_pH3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_pH3.Name = "txt_pH3";
            this.txt_pH3.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_pH3.Properties.Appearance.Options.UseFont = true;
            this.txt_pH3.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_pH3.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_pH3.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_pH3.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_pH3.Size = new System.Drawing.Size(119, 22);
            this.txt_pH3.TabIndex = 209;
            this.txt_pH3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit49_MouseUp);
            // 
            // txt_temp3
            // 
            this.txt_temp3.EditValue = "0";
            this.txt_temp3.Location = new System.Drawing.Point(459, 44);
            this.txt_temp3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_temp3.Name = "txt_temp3";
            this.txt_temp3.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_temp3.Properties.Appearance.Options.UseFont = true;
            this.txt_temp3.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_temp3.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_temp3.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_temp3.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_temp3.Size = new System.Drawing.Size(119, 22);
            this.txt_temp3.TabIndex = 208;
            this.txt_temp3.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit49_MouseUp);
            // 
            // L23_condition3
            // 
            this.L23_condition3.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L23_condition3.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L23_condition3.Appearance.ForeColor = System.Drawing.Color.White;
            this.L23_condition3.Appearance.Options.UseBackColor = true;
            this.L23_condition3.Appearance.Options.UseFont = true;
            this.L23_condition3.Appearance.Options.UseForeColor = true;
            this.L23_condition3.Appearance.Options.UseTextOptions = true;
            this.L23_condition3.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L23_condition3.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L23_condition3.Location = new System.Drawing.Point(459, 11);
            this.L23_condition3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L23_condition3.Name = "L23_condition3";
            this.L23_condition3.Size = new System.Drawing.Size(119, 28);
            this.L23_condition3.TabIndex = 207;
            this.L23_condition3.Text = "Condition #3";
            // 
            // cb_TDS2
            // 
            this.cb_TDS2.Location = new System.Drawing.Point(335, 99);
            this.cb_TDS2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_TDS2.Name = "cb_TDS2";
            this.cb_TDS2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.cb_TDS2.Properties.Appearance.Options.UseFont = true;
            this.cb_TDS2.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cb_TDS2.Size = new System.Drawing.Size(119, 22);
            this.cb_TDS2.TabIndex = 206;
            this.cb_TDS2.SelectedIndexChanged += new System.EventHandler(this.cb_TDS2_SelectedIndexChanged);
            // 
            // txt_flowParameter2_1passBrine
            // 
            this.txt_flowParameter2_1passBrine.EditValue = "0";
            this.txt_flowParameter2_1passBrine.Location = new System.Drawing.Point(290, 681);
            this.txt_flowParameter2_1passBrine.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter2_1passBrine.Name = "txt_flowParameter2_1passBrine";
            this.txt_flowParameter2_1passBrine.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter2_1passBrine.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter2_1passBrine.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter2_1passBrine.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter2_1passBrine.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter2_1passBrine.TabIndex = 205;
            this.txt_flowParameter2_1passBrine.Visible = false;
            this.txt_flowParameter2_1passBrine.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_flowParameter2_3pass
            // 
            this.txt_flowParameter2_3pass.EditValue = "0.00";
            this.txt_flowParameter2_3pass.Enabled = false;
            this.txt_flowParameter2_3pass.Location = new System.Drawing.Point(394, 597);
            this.txt_flowParameter2_3pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter2_3pass.Name = "txt_flowParameter2_3pass";
            this.txt_flowParameter2_3pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter2_3pass.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter2_3pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_flowParameter2_3pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter2_3pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter2_3pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_flowParameter2_3pass.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter2_3pass.TabIndex = 204;
            this.txt_flowParameter2_3pass.Visible = false;
            this.txt_flowParameter2_3pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_flowParameter2_2pass
            // 
            this.txt_flowParameter2_2pass.EditValue = "0.00";
            this.txt_flowParameter2_2pass.Enabled = false;
            this.txt_flowParameter2_2pass.Location = new System.Drawing.Point(394, 571);
            this.txt_flowParameter2_2pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter2_2pass.Name = "txt_flowParameter2_2pass";
            this.txt_flowParameter2_2pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter2_2pass.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter2_2pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_flowParameter2_2pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter2_2pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter2_2pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_flowParameter2_2pass.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter2_2pass.TabIndex = 203;
            this.txt_flowParameter2_2pass.Visible = false;
            this.txt_flowParameter2_2pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_flowParameter2_1pass
            // 
            this.txt_flowParameter2_1pass.EditValue = "0.00";
            this.txt_flowParameter2_1pass.Location = new System.Drawing.Point(394, 544);
            this.txt_flowParameter2_1pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter2_1pass.Name = "txt_flowParameter2_1pass";
            this.txt_flowParameter2_1pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter2_1pass.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter2_1pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_flowParameter2_1pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter2_1pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter2_1pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_flowParameter2_1pass.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter2_1pass.TabIndex = 202;
            this.txt_flowParameter2_1pass.Visible = false;
            this.txt_flowParameter2_1pass.Leave += new System.EventHandler(this.txt_flowParameter2_1pass_Leave);
            this.txt_flowParameter2_1pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge2_1passBrine
            // 
            this.txt_membraneAge2_1passBrine.EditValue = "0";
            this.txt_membraneAge2_1passBrine.Location = new System.Drawing.Point(290, 628);
            this.txt_membraneAge2_1passBrine.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge2_1passBrine.Name = "txt_membraneAge2_1passBrine";
            this.txt_membraneAge2_1passBrine.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge2_1passBrine.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge2_1passBrine.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge2_1passBrine.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge2_1passBrine.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge2_1passBrine.TabIndex = 201;
            this.txt_membraneAge2_1passBrine.Visible = false;
            this.txt_membraneAge2_1passBrine.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge2_3pass
            // 
            this.txt_membraneAge2_3pass.EditValue = "0.00";
            this.txt_membraneAge2_3pass.Enabled = false;
            this.txt_membraneAge2_3pass.Location = new System.Drawing.Point(335, 180);
            this.txt_membraneAge2_3pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge2_3pass.Name = "txt_membraneAge2_3pass";
            this.txt_membraneAge2_3pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge2_3pass.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge2_3pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_membraneAge2_3pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge2_3pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge2_3pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_membraneAge2_3pass.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge2_3pass.TabIndex = 200;
            this.txt_membraneAge2_3pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge2_2pass
            // 
            this.txt_membraneAge2_2pass.EditValue = "0.00";
            this.txt_membraneAge2_2pass.Enabled = false;
            this.txt_membraneAge2_2pass.Location = new System.Drawing.Point(335, 152);
            this.txt_membraneAge2_2pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge2_2pass.Name = "txt_membraneAge2_2pass";
            this.txt_membraneAge2_2pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge2_2pass.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge2_2pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_membraneAge2_2pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge2_2pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge2_2pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_membraneAge2_2pass.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge2_2pass.TabIndex = 199;
            this.txt_membraneAge2_2pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge2_1pass
            // 
            this.txt_membraneAge2_1pass.EditValue = "0.00";
            this.txt_membraneAge2_1pass.Location = new System.Drawing.Point(335, 126);
            this.txt_membraneAge2_1pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge2_1pass.Name = "txt_membraneAge2_1pass";
            this.txt_membraneAge2_1pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge2_1pass.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge2_1pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_membraneAge2_1pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge2_1pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge2_1pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_membraneAge2_1pass.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge2_1pass.TabIndex = 198;
            this.txt_membraneAge2_1pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_pH2
            // 
            this.txt_pH2.EditValue = "0";
            this.txt_pH2.Location = new System.Drawing.Point(335, 71);
            this.txt_pH2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_pH2.Name = "txt_pH2";
            this.txt_pH2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_pH2.Properties.Appearance.Options.UseFont = true;
            this.txt_pH2.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_pH2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_pH2.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_pH2.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_pH2.Size = new System.Drawing.Size(119, 22);
            this.txt_pH2.TabIndex = 197;
            this.txt_pH2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit49_MouseUp);
            // 
            // txt_temp2
            // 
            this.txt_temp2.EditValue = "0";
            this.txt_temp2.Location = new System.Drawing.Point(335, 42);
            this.txt_temp2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_temp2.Name = "txt_temp2";
            this.txt_temp2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_temp2.Properties.Appearance.Options.UseFont = true;
            this.txt_temp2.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_temp2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_temp2.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_temp2.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_temp2.Size = new System.Drawing.Size(119, 22);
            this.txt_temp2.TabIndex = 196;
            this.txt_temp2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit49_MouseUp);
            // 
            // L23_condition2
            // 
            this.L23_condition2.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L23_condition2.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L23_condition2.Appearance.ForeColor = System.Drawing.Color.White;
            this.L23_condition2.Appearance.Options.UseBackColor = true;
            this.L23_condition2.Appearance.Options.UseFont = true;
            this.L23_condition2.Appearance.Options.UseForeColor = true;
            this.L23_condition2.Appearance.Options.UseTextOptions = true;
            this.L23_condition2.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L23_condition2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L23_condition2.Location = new System.Drawing.Point(335, 11);
            this.L23_condition2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L23_condition2.Name = "L23_condition2";
            this.L23_condition2.Size = new System.Drawing.Size(119, 28);
            this.L23_condition2.TabIndex = 195;
            this.L23_condition2.Text = "Condition #2";
            // 
            // cb_TDS1
            // 
            this.cb_TDS1.Location = new System.Drawing.Point(209, 99);
            this.cb_TDS1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cb_TDS1.Name = "cb_TDS1";
            this.cb_TDS1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.cb_TDS1.Properties.Appearance.Options.UseFont = true;
            this.cb_TDS1.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cb_TDS1.Size = new System.Drawing.Size(119, 22);
            this.cb_TDS1.TabIndex = 194;
            this.cb_TDS1.SelectedIndexChanged += new System.EventHandler(this.cb_TDS1_SelectedIndexChanged);
            // 
            // txt_flowParameter1_1passBrine
            // 
            this.txt_flowParameter1_1passBrine.EditValue = "0";
            this.txt_flowParameter1_1passBrine.Location = new System.Drawing.Point(164, 681);
            this.txt_flowParameter1_1passBrine.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter1_1passBrine.Name = "txt_flowParameter1_1passBrine";
            this.txt_flowParameter1_1passBrine.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter1_1passBrine.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter1_1passBrine.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter1_1passBrine.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter1_1passBrine.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter1_1passBrine.TabIndex = 193;
            this.txt_flowParameter1_1passBrine.Visible = false;
            this.txt_flowParameter1_1passBrine.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_flowParameter1_3pass
            // 
            this.txt_flowParameter1_3pass.EditValue = "0.00";
            this.txt_flowParameter1_3pass.Enabled = false;
            this.txt_flowParameter1_3pass.Location = new System.Drawing.Point(268, 597);
            this.txt_flowParameter1_3pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter1_3pass.Name = "txt_flowParameter1_3pass";
            this.txt_flowParameter1_3pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter1_3pass.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter1_3pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_flowParameter1_3pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter1_3pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter1_3pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_flowParameter1_3pass.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter1_3pass.TabIndex = 192;
            this.txt_flowParameter1_3pass.Visible = false;
            this.txt_flowParameter1_3pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_flowParameter1_2pass
            // 
            this.txt_flowParameter1_2pass.EditValue = "0.00";
            this.txt_flowParameter1_2pass.Enabled = false;
            this.txt_flowParameter1_2pass.Location = new System.Drawing.Point(268, 571);
            this.txt_flowParameter1_2pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter1_2pass.Name = "txt_flowParameter1_2pass";
            this.txt_flowParameter1_2pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter1_2pass.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter1_2pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_flowParameter1_2pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter1_2pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter1_2pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_flowParameter1_2pass.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter1_2pass.TabIndex = 191;
            this.txt_flowParameter1_2pass.Visible = false;
            this.txt_flowParameter1_2pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_flowParameter1_1pass
            // 
            this.txt_flowParameter1_1pass.EditValue = "0.00";
            this.txt_flowParameter1_1pass.Location = new System.Drawing.Point(268, 544);
            this.txt_flowParameter1_1pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_flowParameter1_1pass.Name = "txt_flowParameter1_1pass";
            this.txt_flowParameter1_1pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_flowParameter1_1pass.Properties.Appearance.Options.UseFont = true;
            this.txt_flowParameter1_1pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_flowParameter1_1pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter1_1pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_flowParameter1_1pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_flowParameter1_1pass.Size = new System.Drawing.Size(119, 22);
            this.txt_flowParameter1_1pass.TabIndex = 190;
            this.txt_flowParameter1_1pass.Visible = false;
            this.txt_flowParameter1_1pass.Leave += new System.EventHandler(this.txt_flowParameter1_1pass_Leave);
            this.txt_flowParameter1_1pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge1_1passBrine
            // 
            this.txt_membraneAge1_1passBrine.EditValue = "0";
            this.txt_membraneAge1_1passBrine.Location = new System.Drawing.Point(164, 628);
            this.txt_membraneAge1_1passBrine.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge1_1passBrine.Name = "txt_membraneAge1_1passBrine";
            this.txt_membraneAge1_1passBrine.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge1_1passBrine.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge1_1passBrine.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge1_1passBrine.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge1_1passBrine.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge1_1passBrine.TabIndex = 189;
            this.txt_membraneAge1_1passBrine.Visible = false;
            this.txt_membraneAge1_1passBrine.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge1_3pass
            // 
            this.txt_membraneAge1_3pass.EditValue = "0.00";
            this.txt_membraneAge1_3pass.Enabled = false;
            this.txt_membraneAge1_3pass.Location = new System.Drawing.Point(209, 180);
            this.txt_membraneAge1_3pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge1_3pass.Name = "txt_membraneAge1_3pass";
            this.txt_membraneAge1_3pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge1_3pass.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge1_3pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_membraneAge1_3pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge1_3pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge1_3pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_membraneAge1_3pass.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge1_3pass.TabIndex = 188;
            this.txt_membraneAge1_3pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge1_2pass
            // 
            this.txt_membraneAge1_2pass.EditValue = "0.00";
            this.txt_membraneAge1_2pass.Enabled = false;
            this.txt_membraneAge1_2pass.Location = new System.Drawing.Point(209, 152);
            this.txt_membraneAge1_2pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge1_2pass.Name = "txt_membraneAge1_2pass";
            this.txt_membraneAge1_2pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge1_2pass.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge1_2pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_membraneAge1_2pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge1_2pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge1_2pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_membraneAge1_2pass.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge1_2pass.TabIndex = 187;
            this.txt_membraneAge1_2pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_membraneAge1_1pass
            // 
            this.txt_membraneAge1_1pass.EditValue = "0.00";
            this.txt_membraneAge1_1pass.Location = new System.Drawing.Point(209, 126);
            this.txt_membraneAge1_1pass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_membraneAge1_1pass.Name = "txt_membraneAge1_1pass";
            this.txt_membraneAge1_1pass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_membraneAge1_1pass.Properties.Appearance.Options.UseFont = true;
            this.txt_membraneAge1_1pass.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_membraneAge1_1pass.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge1_1pass.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_membraneAge1_1pass.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_membraneAge1_1pass.Size = new System.Drawing.Size(119, 22);
            this.txt_membraneAge1_1pass.TabIndex = 186;
            this.txt_membraneAge1_1pass.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit41_MouseUp);
            // 
            // txt_pH1
            // 
            this.txt_pH1.EditValue = "0";
            this.txt_pH1.Location = new System.Drawing.Point(209, 71);
            this.txt_pH1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_pH1.Name = "txt_pH1";
            this.txt_pH1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_pH1.Properties.Appearance.Options.UseFont = true;
            this.txt_pH1.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_pH1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_pH1.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_pH1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_pH1.Size = new System.Drawing.Size(119, 22);
            this.txt_pH1.TabIndex = 185;
            this.txt_pH1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit49_MouseUp);
            // 
            // txt_temp1
            // 
            this.txt_temp1.EditValue = "0";
            this.txt_temp1.Location = new System.Drawing.Point(209, 42);
            this.txt_temp1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txt_temp1.Name = "txt_temp1";
            this.txt_temp1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.txt_temp1.Properties.Appearance.Options.UseFont = true;
            this.txt_temp1.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_temp1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_temp1.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_temp1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt_temp1.Size = new System.Drawing.Size(119, 22);
            this.txt_temp1.TabIndex = 184;
            this.txt_temp1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.textEdit49_MouseUp);
            // 
            // L23_condition1
            // 
            this.L23_condition1.Appearance.BackColor = System.Drawing.Color.Gray;
            this.L23_condition1.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L23_condition1.Appearance.ForeColor = System.Drawing.Color.White;
            this.L23_condition1.Appearance.Options.UseBackColor = true;
            this.L23_condition1.Appearance.Options.UseFont = true;
            this.L23_condition1.Appearance.Options.UseForeColor = true;
            this.L23_condition1.Appearance.Options.UseTextOptions = true;
            this.L23_condition1.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.L23_condition1.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L23_condition1.Location = new System.Drawing.Point(209, 11);
            this.L23_condition1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.L23_condition1.Name = "L23_condition1";
            this.L23_condition1.Size = new System.Drawing.Size(119, 28);
            this.L23_condition1.TabIndex = 183;
            this.L23_condition1.Text = "Condition #1";
            // 
            // cbFlux
            // 
            this.cbFlux.EditValue = "gfd";
            this.cbFlux.Location = new System.Drawing.Point(67, 297);
            this.cbFlux.Margin = new System.Windows.Forms.Padding(2);
            this.cbFlux.Name = "cbFlux";
            this.cbFlux.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.cbFlux.Properties.Appearance.Options.UseFont = true;
            this.cbFlux.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbFlux.Properties.Items.AddRange(new object[] {
            "gfd",
            "lmh"});
            this.cbFlux.Size = new System.Drawing.Size(88, 22);
            this.cbFlux.TabIndex = 287;
            this.cbFlux.Visible = false;
            // 
            // L04_Flux
            // 
            this.L04_Flux.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L04_Flux.Appearance.Options.UseFont = true;
            this.L04_Flux.Appearance.Options.UseTextOptions = true;
            this.L04_Flux.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L04_Flux.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L04_Flux.Location = new System.Drawing.Point(16, 304);
            this.L04_Flux.Margin = new System.Windows.Forms.Padding(2);
            this.L04_Flux.Name = "L04_Flux";
            this.L04_Flux.Size = new System.Drawing.Size(44, 12);
            this.L04_Flux.TabIndex = 286;
            this.L04_Flux.Text = "Flux";
            this.L04_Flux.Visible = false;
            // 
            // cbPressure
            // 
            this.cbPressure.EditValue = "psi";
            this.cbPressure.Location = new System.Drawing.Point(67, 268);
            this.cbPressure.Margin = new System.Windows.Forms.Padding(2);
            this.cbPressure.Name = "cbPressure";
            this.cbPressure.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.cbPressure.Properties.Appearance.Options.UseFont = true;
            this.cbPressure.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbPressure.Properties.Items.AddRange(new object[] {
            "psi",
            "bar",
            "MPa"});
            this.cbPressure.Size = new System.Drawing.Size(88, 22);
            this.cbPressure.TabIndex = 285;
            this.cbPressure.Visible = false;
            // 
            // L03_pressure
            // 
            this.L03_pressure.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L03_pressure.Appearance.Options.UseFont = true;
            this.L03_pressure.Appearance.Options.UseTextOptions = true;
            this.L03_pressure.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L03_pressure.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L03_pressure.Location = new System.Drawing.Point(16, 275);
            this.L03_pressure.Margin = new System.Windows.Forms.Padding(2);
            this.L03_pressure.Name = "L03_pressure";
            this.L03_pressure.Size = new System.Drawing.Size(44, 12);
            this.L03_pressure.TabIndex = 284;
            this.L03_pressure.Text = "Pressure";
            this.L03_pressure.Visible = false;
            // 
            // cbFlow
            // 
            this.cbFlow.EditValue = "gpd";
            this.cbFlow.Location = new System.Drawing.Point(67, 239);
            this.cbFlow.Margin = new System.Windows.Forms.Padding(2);
            this.cbFlow.Name = "cbFlow";
            this.cbFlow.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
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
            this.cbFlow.TabIndex = 283;
            this.cbFlow.Visible = false;
            // 
            // L02_flow
            // 
            this.L02_flow.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L02_flow.Appearance.Options.UseFont = true;
            this.L02_flow.Appearance.Options.UseTextOptions = true;
            this.L02_flow.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L02_flow.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L02_flow.Location = new System.Drawing.Point(16, 246);
            this.L02_flow.Margin = new System.Windows.Forms.Padding(2);
            this.L02_flow.Name = "L02_flow";
            this.L02_flow.Size = new System.Drawing.Size(44, 12);
            this.L02_flow.TabIndex = 282;
            this.L02_flow.Text = "Flow";
            this.L02_flow.Visible = false;
            // 
            // cbTemp
            // 
            this.cbTemp.EditValue = "°C-Celsius";
            this.cbTemp.Location = new System.Drawing.Point(67, 210);
            this.cbTemp.Margin = new System.Windows.Forms.Padding(2);
            this.cbTemp.Name = "cbTemp";
            this.cbTemp.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.cbTemp.Properties.Appearance.Options.UseFont = true;
            this.cbTemp.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbTemp.Properties.Items.AddRange(new object[] {
            "°C-Celsius",
            "°F-Fahrenheit"});
            this.cbTemp.Size = new System.Drawing.Size(88, 22);
            this.cbTemp.TabIndex = 281;
            this.cbTemp.Visible = false;
            // 
            // L01_temp
            // 
            this.L01_temp.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.L01_temp.Appearance.Options.UseFont = true;
            this.L01_temp.Appearance.Options.UseTextOptions = true;
            this.L01_temp.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L01_temp.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L01_temp.Location = new System.Drawing.Point(16, 215);
            this.L01_temp.Margin = new System.Windows.Forms.Padding(2);
            this.L01_temp.Name = "L01_temp";
            this.L01_temp.Size = new System.Drawing.Size(44, 16);
            this.L01_temp.TabIndex = 280;
            this.L01_temp.Text = "Temp";
            this.L01_temp.Visible = false;
            // 
            // ucBatchCalculation_SpecificCase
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
            this.Controls.Add(this.L14_1stpassbrine);
            this.Controls.Add(this.L13_3rdpass);
            this.Controls.Add(this.L12_2ndpass);
            this.Controls.Add(this.L11_1stpass);
            this.Controls.Add(this.L06_flowparameter);
            this.Controls.Add(this.L10_1stpassbrine);
            this.Controls.Add(this.L09_3rdpass);
            this.Controls.Add(this.L08_2ndpass);
            this.Controls.Add(this.L07_1stpass);
            this.Controls.Add(this.L05_membraneage);
            this.Controls.Add(this.L04_feedtds);
            this.Controls.Add(this.L03_feedph);
            this.Controls.Add(this.L02_feedtemperature);
            this.Controls.Add(this.cb_TDS7);
            this.Controls.Add(this.txt_flowParameter7_1passBrine);
            this.Controls.Add(this.txt_flowParameter7_3pass);
            this.Controls.Add(this.txt_flowParameter7_2pass);
            this.Controls.Add(this.txt_flowParameter7_1pass);
            this.Controls.Add(this.txt_membraneAge7_1passBrine);
            this.Controls.Add(this.txt_membraneAge7_3pass);
            this.Controls.Add(this.txt_membraneAge7_2pass);
            this.Controls.Add(this.txt_membraneAge7_1pass);
            this.Controls.Add(this.txt_pH7);
            this.Controls.Add(this.txt_temp7);
            this.Controls.Add(this.L23_condition7);
            this.Controls.Add(this.cb_TDS6);
            this.Controls.Add(this.txt_flowParameter6_1passBrine);
            this.Controls.Add(this.txt_flowParameter6_3pass);
            this.Controls.Add(this.txt_flowParameter6_2pass);
            this.Controls.Add(this.txt_flowParameter6_1pass);
            this.Controls.Add(this.txt_membraneAge6_1passBrine);
            this.Controls.Add(this.txt_membraneAge6_3pass);
            this.Controls.Add(this.txt_membraneAge6_2pass);
            this.Controls.Add(this.txt_membraneAge6_1pass);
            this.Controls.Add(this.txt_pH6);
            this.Controls.Add(this.txt_temp6);
            this.Controls.Add(this.L23_condition6);
            this.Controls.Add(this.cb_TDS5);
            this.Controls.Add(this.txt_flowParameter5_1passBrine);
            this.Controls.Add(this.txt_flowParameter5_3pass);
            this.Controls.Add(this.txt_flowParameter5_2pass);
            this.Controls.Add(this.txt_flowParameter5_1pass);
            this.Controls.Add(this.txt_membraneAge5_1passBrine);
            this.Controls.Add(this.txt_membraneAge5_3pass);
            this.Controls.Add(this.txt_membraneAge5_2pass);
            this.Controls.Add(this.txt_membraneAge5_1pass);
            this.Controls.Add(this.txt_pH5);
            this.Controls.Add(this.txt_temp5);
            this.Controls.Add(this.L23_condition5);
            this.Controls.Add(this.cb_TDS4);
            this.Controls.Add(this.txt_flowParameter4_1passBrine);
            this.Controls.Add(this.txt_flowParameter4_3pass);
            this.Controls.Add(this.txt_flowParameter4_2pass);
            this.Controls.Add(this.txt_flowParameter4_1pass);
            this.Controls.Add(this.txt_membraneAge4_1passBrine);
            this.Controls.Add(this.txt_membraneAge4_3pass);
            this.Controls.Add(this.txt_membraneAge4_2pass);
            this.Controls.Add(this.txt_membraneAge4_1pass);
            this.Controls.Add(this.txt_pH4);
            this.Controls.Add(this.txt_temp4);
            this.Controls.Add(this.L23_condition4);
            this.Controls.Add(this.cb_TDS3);
            this.Controls.Add(this.txt_flowParameter3_1passBrine);
            this.Controls.Add(this.txt_flowParameter3_3pass);
            this.Controls.Add(this.txt_flowParameter3_2pass);
            this.Controls.Add(this.txt_flowParameter3_1pass);
            this.Controls.Add(this.txt_membraneAge3_1passBrine);
            this.Controls.Add(this.txt_membraneAge3_3pass);
            this.Controls.Add(this.txt_membraneAge3_2pass);
            this.Controls.Add(this.txt_membraneAge3_1pass);
            this.Controls.Add(this.txt_pH3);
            this.Controls.Add(this.txt_temp3);
            this.Controls.Add(this.L23_condition3);
            this.Controls.Add(this.cb_TDS2);
            this.Controls.Add(this.txt_flowParameter2_1passBrine);
            this.Controls.Add(this.txt_flowParameter2_3pass);
            this.Controls.Add(this.txt_flowParameter2_2pass);
            this.Controls.Add(this.txt_flowParameter2_1pass);
            this.Controls.Add(this.txt_membraneAge2_1passBrine);
            this.Controls.Add(this.txt_membraneAge2_3pass);
            this.Controls.Add(this.txt_membraneAge2_2pass);
            this.Controls.Add(this.txt_membraneAge2_1pass);
            this.Controls.Add(this.txt_pH2);
            this.Controls.Add(this.txt_temp2);
            this.Controls.Add(this.L23_condition2);
            this.Controls.Add(this.cb_TDS1);
            this.Controls.Add(this.txt_flowParameter1_1passBrine);
            this.Controls.Add(this.txt_flowParameter1_3pass);
            this.Controls.Add(this.txt_flowParameter1_2pass);
            this.Controls.Add(this.txt_flowParameter1_1pass);
            this.Controls.Add(this.txt_membraneAge1_1passBrine);
            this.Controls.Add(this.txt_membraneAge1_3pass);
            this.Controls.Add(this.txt_membraneAge1_2pass);
            this.Controls.Add(this.txt_membraneAge1_1pass);
            this.Controls.Add(this.txt_pH1);
            this.Controls.Add(this.txt_temp1);
            this.Controls.Add(this.L23_condition1);
            this.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "ucBatchCalculation_SpecificCase";
            this.Size = new System.Drawing.Size(1119, 724);
            ((System.ComponentModel.ISupportInitialize)(this.cb_TDS7.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter7_1passBrine.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter7_3pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter7_2pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter7_1pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge7_1passBrine.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge7_3pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge7_2pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge7_1pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_pH7.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_temp7.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb_TDS6.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter6_1passBrine.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter6_3pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter6_2pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter6_1pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge6_1passBrine.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge6_3pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge6_2pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge6_1pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_pH6.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_temp6.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb_TDS5.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter5_1passBrine.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter5_3pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter5_2pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter5_1pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge5_1passBrine.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge5_3pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge5_2pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge5_1pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_pH5.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_temp5.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb_TDS4.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter4_1passBrine.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter4_3pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter4_2pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter4_1pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge4_1passBrine.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge4_3pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge4_2pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge4_1pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_pH4.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_temp4.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb_TDS3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter3_1passBrine.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter3_3pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter3_2pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter3_1pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge3_1passBrine.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge3_3pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge3_2pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge3_1pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_pH3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_temp3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb_TDS2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter2_1passBrine.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter2_3pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter2_2pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter2_1pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge2_1passBrine.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge2_3pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge2_2pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge2_1pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_pH2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_temp2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cb_TDS1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter1_1passBrine.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter1_3pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter1_2pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_flowParameter1_1pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge1_1passBrine.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge1_3pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge1_2pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_membraneAge1_1pass.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_pH1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_temp1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFlux.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbPressure.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFlow.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbTemp.Properties)).EndInit();
            this.ResumeLayout(false);

        }
    }
}

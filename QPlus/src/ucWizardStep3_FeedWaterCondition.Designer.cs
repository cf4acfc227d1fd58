namespace QPlus
{
    partial class ucWizardStep3_FeedWaterCondition
    {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스를 삭제해야 하면 true이고, 그렇지 않으면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 구성 요소 디자이너에서 생성한 코드

        private void InitializeComponent()
        {
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.L01_FeedWaterCondition = new DevExpress.XtraEditors.LabelControl();
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.btn_edit = new DevExpress.XtraEditors.SimpleButton();
            this.txtpH = new DevExpress.XtraEditors.TextEdit();
            this.lblpH = new DevExpress.XtraEditors.LabelControl();
            this.btnHysteresis = new DevExpress.XtraEditors.LabelControl();
            this.lbl_unitTemp = new DevExpress.XtraEditors.LabelControl();
            this.txtTemp = new DevExpress.XtraEditors.TextEdit();
            this.lblTemp = new DevExpress.XtraEditors.LabelControl();
            this.Radio_2ndpass = new DevExpress.XtraEditors.CheckEdit();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txt2ndSafetyfactor = new DevExpress.XtraEditors.TextEdit();
            this.second_flowlossperyear = new DevExpress.XtraEditors.LabelControl();
            this.second_safetyfactor = new DevExpress.XtraEditors.LabelControl();
            this.txt2ndFlowLoss = new DevExpress.XtraEditors.TextEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.second_saltpassageincreaseperyear = new DevExpress.XtraEditors.LabelControl();
            this.txt2ndFoulingfactor = new DevExpress.XtraEditors.TextEdit();
            this.txt2ndSaltPassage = new DevExpress.XtraEditors.TextEdit();
            this.second_foulingfactor = new DevExpress.XtraEditors.LabelControl();
            this.second_membraneage = new DevExpress.XtraEditors.LabelControl();
            this.txt2ndMembraneAge = new DevExpress.XtraEditors.TextEdit();
            this.Radio_1stpass = new DevExpress.XtraEditors.CheckEdit();
            this.panel9 = new System.Windows.Forms.Panel();
            this.txt1stSafetyfactor = new DevExpress.XtraEditors.TextEdit();
            this.L07_flowlossperyear = new DevExpress.XtraEditors.LabelControl();
            this.L11_safetyfactor = new DevExpress.XtraEditors.LabelControl();
            this.txt1stFlowLoss = new DevExpress.XtraEditors.TextEdit();
            this.labelControl28 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl23 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl27 = new DevExpress.XtraEditors.LabelControl();
            this.L08_saltpassageincreaseperyear = new DevExpress.XtraEditors.LabelControl();
            this.txt1stFoulingfactor = new DevExpress.XtraEditors.TextEdit();
            this.txt1stSaltPassage = new DevExpress.XtraEditors.TextEdit();
            this.L10_foulingfactor = new DevExpress.XtraEditors.LabelControl();
            this.L09_membraneage = new DevExpress.XtraEditors.LabelControl();
            this.txt1stMembraneAge = new DevExpress.XtraEditors.TextEdit();
            this.cbFeedWaterSource = new DevExpress.XtraEditors.ComboBoxEdit();
            this.L02_feedwatersource = new DevExpress.XtraEditors.LabelControl();
            this.L01_frmDesignCondition = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            this.panelControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtpH.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTemp.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Radio_2ndpass.Properties)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txt2ndSafetyfactor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt2ndFlowLoss.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt2ndFoulingfactor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt2ndSaltPassage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt2ndMembraneAge.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Radio_1stpass.Properties)).BeginInit();
            this.panel9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txt1stSafetyfactor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt1stFlowLoss.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt1stFoulingfactor.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt1stSaltPassage.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt1stMembraneAge.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFeedWaterSource.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Appearance.BackColor = System.Drawing.Color.Silver;
            this.panelControl1.Appearance.Options.UseBackColor = true;
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.L01_FeedWaterCondition);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Margin = new System.Windows.Forms.Padding(4);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(762, 45);
            this.panelControl1.TabIndex = 32;
            // 
            // L01_FeedWaterCondition
            // 
            this.L01_FeedWaterCondition.Appearance.Font = new System.Drawing.Font("Segoe UI", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L01_FeedWaterCondition.Appearance.Options.UseFont = true;
            this.L01_FeedWaterCondition.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L01_FeedWaterCondition.Location = new System.Drawing.Point(0, 0);
            this.L01_FeedWaterCondition.Margin = new System.Windows.Forms.Padding(4);
            this.L01_FeedWaterCondition.Name = "L01_FeedWaterCondition";
            this.L01_FeedWaterCondition.Padding = new System.Windows.Forms.Padding(30, 0, 0, 0);
            this.L01_FeedWaterCondition.Size = new System.Drawing.Size(762, 42);
            this.L01_FeedWaterCondition.TabIndex = 1;
            this.L01_FeedWaterCondition.Text = "3. Water Source";
            // 
            // panelControl3
            // 
            this.panelControl3.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.panelControl3.Appearance.Options.UseFont = true;
            this.panelControl3.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl3.Controls.Add(this.btn_edit);
            this.panelControl3.Controls.Add(this.txtpH);
            this.panelControl3.Controls.Add(this.lblpH);
            this.panelControl3.Controls.Add(this.btnHysteresis);
            this.panelControl3.Controls.Add(this.lbl_unitTemp);
            this.panelControl3.Controls.Add(this.txtTemp);
            this.panelControl3.Controls.Add(this.lblTemp);
            this.panelControl3.Controls.Add(this.Radio_2ndpass);
            this.panelControl3.Controls.Add(this.panel1);
            this.panelControl3.Controls.Add(this.Radio_1stpass);
            this.panelControl3.Controls.Add(this.panel9);
            this.panelControl3.Controls.Add(this.cbFeedWaterSource);
            this.panelControl3.Controls.Add(this.L02_feedwatersource);
            this.panelControl3.Controls.Add(this.L01_frmDesignCondition);
            this.panelControl3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl3.Location = new System.Drawing.Point(0, 45);
            this.panelControl3.Margin = new System.Windows.Forms.Padding(4);
            this.panelControl3.Name = "panelControl3";
            this.panelControl3.Size = new System.Drawing.Size(762, 560);
            this.panelControl3.TabIndex = 34;
            // 
            // btn_edit
            // 
            this.btn_edit.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btn_edit.Appearance.Options.UseFont = true;
            this.btn_edit.Location = new System.Drawing.Point(596, 66);
            this.btn_edit.LookAndFeel.SkinName = "Visual Studio 2013 Light";
            this.btn_edit.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btn_edit.Margin = new System.Windows.Forms.Padding(4);
            this.btn_edit.Name = "btn_edit";
            this.btn_edit.Size = new System.Drawing.Size(96, 33);
            this.btn_edit.TabIndex = 247;
            this.btn_edit.Text = "Edit";
            this.btn_edit.Click += new System.EventHandler(this.btn_edit_Click);
            // 
            // txtpH
            // 
            this.txtpH.EditValue = "0.00";
            this.txtpH.Location = new System.Drawing.Point(412, 145);
            this.txtpH.Name = "txtpH";
            this.txtpH.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.txtpH.Properties.Appearance.BorderColor = System.Drawing.Color.DarkGray;
            this.txtpH.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtpH.Properties.Appearance.Options.UseBackColor = true;
            this.txtpH.Properties.Appearance.Options.UseBorderColor = true;
            this.txtpH.Properties.Appearance.Options.UseFont = true;
            this.txtpH.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.txtpH.Properties.DisplayFormat.FormatString = "0.00";
            this.txtpH.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtpH.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtpH.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtpH.Size = new System.Drawing.Size(118, 22);
            this.txtpH.TabIndex = 246;
            this.txtpH.Leave += new System.EventHandler(this.txtpH_Leave);
            this.txtpH.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtTemp_MouseUp);
            // 
            // lblpH
            // 
            this.lblpH.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblpH.Appearance.Options.UseFont = true;
            this.lblpH.Appearance.Options.UseTextOptions = true;
            this.lblpH.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblpH.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblpH.Location = new System.Drawing.Point(308, 144);
            this.lblpH.Margin = new System.Windows.Forms.Padding(4);
            this.lblpH.Name = "lblpH";
            this.lblpH.Size = new System.Drawing.Size(96, 24);
            this.lblpH.TabIndex = 245;
            this.lblpH.Text = "pH";
            // 
            // btnHysteresis
            // 
            this.btnHysteresis.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnHysteresis.Appearance.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.btnHysteresis.Appearance.Options.UseFont = true;
            this.btnHysteresis.Appearance.Options.UseForeColor = true;
            this.btnHysteresis.Location = new System.Drawing.Point(120, 183);
            this.btnHysteresis.Margin = new System.Windows.Forms.Padding(4);
            this.btnHysteresis.Name = "btnHysteresis";
            this.btnHysteresis.Size = new System.Drawing.Size(53, 15);
            this.btnHysteresis.TabIndex = 244;
            this.btnHysteresis.Text = "Hysteresis";
            // 
            // lbl_unitTemp
            // 
            this.lbl_unitTemp.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_unitTemp.Appearance.Options.UseFont = true;
            this.lbl_unitTemp.Location = new System.Drawing.Point(235, 149);
            this.lbl_unitTemp.Margin = new System.Windows.Forms.Padding(4);
            this.lbl_unitTemp.Name = "lbl_unitTemp";
            this.lbl_unitTemp.Size = new System.Drawing.Size(11, 15);
            this.lbl_unitTemp.TabIndex = 243;
            this.lbl_unitTemp.Text = "℃";
            // 
            // txtTemp
            // 
            this.txtTemp.EditValue = "0.00";
            this.txtTemp.Location = new System.Drawing.Point(112, 145);
            this.txtTemp.Name = "txtTemp";
            this.txtTemp.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.txtTemp.Properties.Appearance.BorderColor = System.Drawing.Color.DarkGray;
            this.txtTemp.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtTemp.Properties.Appearance.Options.UseBackColor = true;
            this.txtTemp.Properties.Appearance.Options.UseBorderColor = true;
            this.txtTemp.Properties.Appearance.Options.UseFont = true;
            this.txtTemp.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.txtTemp.Properties.DisplayFormat.FormatString = "0.00";
            this.txtTemp.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtTemp.Properties.EditFormat.FormatString = "f";
            this.txtTemp.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtTemp.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtTemp.Properties.NullText = "0";
            this.txtTemp.Size = new System.Drawing.Size(118, 22);
            this.txtTemp.TabIndex = 242;
            this.txtTemp.Leave += new System.EventHandler(this.txtTemp_Leave);
            this.txtTemp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtTemp_MouseUp);
            // 
            // lblTemp
            // 
            this.lblTemp.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblTemp.Appearance.Options.UseFont = true;
            this.lblTemp.Appearance.Options.UseTextOptions = true;
            this.lblTemp.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.lblTemp.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblTemp.Location = new System.Drawing.Point(14, 145);
            this.lblTemp.Margin = new System.Windows.Forms.Padding(4);
            this.lblTemp.Name = "lblTemp";
            this.lblTemp.Size = new System.Drawing.Size(90, 22);
            this.lblTemp.TabIndex = 241;
            this.lblTemp.Text = "temp";
            // 
            // Radio_2ndpass
            // 
            this.Radio_2ndpass.Location = new System.Drawing.Point(357, 227);
            this.Radio_2ndpass.Margin = new System.Windows.Forms.Padding(4);
            this.Radio_2ndpass.Name = "Radio_2ndpass";
            this.Radio_2ndpass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Radio_2ndpass.Properties.Appearance.Options.UseFont = true;
            this.Radio_2ndpass.Properties.AppearanceFocused.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Radio_2ndpass.Properties.AppearanceFocused.Options.UseFont = true;
            this.Radio_2ndpass.Properties.Caption = "2nd Pass";
            this.Radio_2ndpass.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.Radio_2ndpass.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.Radio_2ndpass.Properties.RadioGroupIndex = 0;
            this.Radio_2ndpass.Size = new System.Drawing.Size(93, 23);
            this.Radio_2ndpass.TabIndex = 240;
            this.Radio_2ndpass.TabStop = false;
            this.Radio_2ndpass.CheckedChanged += new System.EventHandler(this.Radio_2ndpass_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(227)))), ((int)(((byte)(227)))));
            this.panel1.Controls.Add(this.txt2ndSafetyfactor);
            this.panel1.Controls.Add(this.second_flowlossperyear);
            this.panel1.Controls.Add(this.second_safetyfactor);
            this.panel1.Controls.Add(this.txt2ndFlowLoss);
            this.panel1.Controls.Add(this.labelControl3);
            this.panel1.Controls.Add(this.labelControl8);
            this.panel1.Controls.Add(this.labelControl4);
            this.panel1.Controls.Add(this.second_saltpassageincreaseperyear);
            this.panel1.Controls.Add(this.txt2ndFoulingfactor);
            this.panel1.Controls.Add(this.txt2ndSaltPassage);
            this.panel1.Controls.Add(this.second_foulingfactor);
            this.panel1.Controls.Add(this.second_membraneage);
            this.panel1.Controls.Add(this.txt2ndMembraneAge);
            this.panel1.Location = new System.Drawing.Point(357, 258);
            this.panel1.Margin = new System.Windows.Forms.Padding(4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(335, 231);
            this.panel1.TabIndex = 239;
            // 
            // txt2ndSafetyfactor
            // 
            this.txt2ndSafetyfactor.EditValue = "0.00";
            this.txt2ndSafetyfactor.Location = new System.Drawing.Point(208, 190);
            this.txt2ndSafetyfactor.Margin = new System.Windows.Forms.Padding(4);
            this.txt2ndSafetyfactor.Name = "txt2ndSafetyfactor";
            this.txt2ndSafetyfactor.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txt2ndSafetyfactor.Properties.Appearance.Options.UseFont = true;
            this.txt2ndSafetyfactor.Properties.DisplayFormat.FormatString = "0.00";
            this.txt2ndSafetyfactor.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt2ndSafetyfactor.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt2ndSafetyfactor.Size = new System.Drawing.Size(88, 22);
            this.txt2ndSafetyfactor.TabIndex = 31;
            this.txt2ndSafetyfactor.EditValueChanged += new System.EventHandler(this.txt2ndFlowLoss_EditValueChanged);
            this.txt2ndSafetyfactor.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtTemp_MouseUp);
            // 
            // second_flowlossperyear
            // 
            this.second_flowlossperyear.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.second_flowlossperyear.Appearance.Options.UseFont = true;
            this.second_flowlossperyear.Appearance.Options.UseTextOptions = true;
            this.second_flowlossperyear.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.second_flowlossperyear.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.second_flowlossperyear.Location = new System.Drawing.Point(15, 16);
            this.second_flowlossperyear.Margin = new System.Windows.Forms.Padding(4);
            this.second_flowlossperyear.Name = "second_flowlossperyear";
            this.second_flowlossperyear.Size = new System.Drawing.Size(188, 24);
            this.second_flowlossperyear.TabIndex = 19;
            this.second_flowlossperyear.Text = "Flow Loss per year :";
            // 
            // second_safetyfactor
            // 
            this.second_safetyfactor.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.second_safetyfactor.Appearance.Options.UseFont = true;
            this.second_safetyfactor.Appearance.Options.UseTextOptions = true;
            this.second_safetyfactor.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.second_safetyfactor.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.second_safetyfactor.Location = new System.Drawing.Point(15, 189);
            this.second_safetyfactor.Margin = new System.Windows.Forms.Padding(4);
            this.second_safetyfactor.Name = "second_safetyfactor";
            this.second_safetyfactor.Size = new System.Drawing.Size(188, 24);
            this.second_safetyfactor.TabIndex = 30;
            this.second_safetyfactor.Text = "Safety factor :";
            // 
            // txt2ndFlowLoss
            // 
            this.txt2ndFlowLoss.EditValue = "0.00";
            this.txt2ndFlowLoss.Location = new System.Drawing.Point(208, 17);
            this.txt2ndFlowLoss.Margin = new System.Windows.Forms.Padding(4);
            this.txt2ndFlowLoss.Name = "txt2ndFlowLoss";
            this.txt2ndFlowLoss.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txt2ndFlowLoss.Properties.Appearance.Options.UseFont = true;
            this.txt2ndFlowLoss.Properties.DisplayFormat.FormatString = "0.00";
            this.txt2ndFlowLoss.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt2ndFlowLoss.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt2ndFlowLoss.Size = new System.Drawing.Size(88, 22);
            this.txt2ndFlowLoss.TabIndex = 21;
            this.txt2ndFlowLoss.EditValueChanged += new System.EventHandler(this.txt2ndFlowLoss_EditValueChanged);
            this.txt2ndFlowLoss.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtTemp_MouseUp);
            // 
            // labelControl3
            // 
            this.labelControl3.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelControl3.Appearance.Options.UseFont = true;
            this.labelControl3.Location = new System.Drawing.Point(305, 109);
            this.labelControl3.Margin = new System.Windows.Forms.Padding(4);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(11, 15);
            this.labelControl3.TabIndex = 29;
            this.labelControl3.Text = "Yr";
            // 
            // labelControl8
            // 
            this.labelControl8.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelControl8.Appearance.Options.UseFont = true;
            this.labelControl8.Location = new System.Drawing.Point(305, 21);
            this.labelControl8.Margin = new System.Windows.Forms.Padding(4);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(10, 15);
            this.labelControl8.TabIndex = 20;
            this.labelControl8.Text = "%";
            // 
            // labelControl4
            // 
            this.labelControl4.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelControl4.Appearance.Options.UseFont = true;
            this.labelControl4.Location = new System.Drawing.Point(305, 63);
            this.labelControl4.Margin = new System.Windows.Forms.Padding(4);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(10, 15);
            this.labelControl4.TabIndex = 28;
            this.labelControl4.Text = "%";
            // 
            // second_saltpassageincreaseperyear
            // 
            this.second_saltpassageincreaseperyear.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.second_saltpassageincreaseperyear.Appearance.Options.UseFont = true;
            this.second_saltpassageincreaseperyear.Appearance.Options.UseTextOptions = true;
            this.second_saltpassageincreaseperyear.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.second_saltpassageincreaseperyear.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.second_saltpassageincreaseperyear.Location = new System.Drawing.Point(15, 58);
            this.second_saltpassageincreaseperyear.Margin = new System.Windows.Forms.Padding(4);
            this.second_saltpassageincreaseperyear.Name = "second_saltpassageincreaseperyear";
            this.second_saltpassageincreaseperyear.Size = new System.Drawing.Size(188, 24);
            this.second_saltpassageincreaseperyear.TabIndex = 22;
            this.second_saltpassageincreaseperyear.Text = "Salt Passage Increase per year :";
            // 
            // txt2ndFoulingfactor
            // 
            this.txt2ndFoulingfactor.EditValue = "0.00";
            this.txt2ndFoulingfactor.Location = new System.Drawing.Point(208, 147);
            this.txt2ndFoulingfactor.Margin = new System.Windows.Forms.Padding(4);
            this.txt2ndFoulingfactor.Name = "txt2ndFoulingfactor";
            this.txt2ndFoulingfactor.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
            this.txt2ndFoulingfactor.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txt2ndFoulingfactor.Properties.Appearance.Options.UseBackColor = true;
            this.txt2ndFoulingfactor.Properties.Appearance.Options.UseFont = true;
            this.txt2ndFoulingfactor.Properties.DisplayFormat.FormatString = "0.00";
            this.txt2ndFoulingfactor.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt2ndFoulingfactor.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt2ndFoulingfactor.Properties.ReadOnly = true;
            this.txt2ndFoulingfactor.Size = new System.Drawing.Size(88, 22);
            this.txt2ndFoulingfactor.TabIndex = 27;
            // 
            // txt2ndSaltPassage
            // 
            this.txt2ndSaltPassage.EditValue = "0.00";
            this.txt2ndSaltPassage.Location = new System.Drawing.Point(208, 59);
            this.txt2ndSaltPassage.Margin = new System.Windows.Forms.Padding(4);
            this.txt2ndSaltPassage.Name = "txt2ndSaltPassage";
            this.txt2ndSaltPassage.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txt2ndSaltPassage.Properties.Appearance.Options.UseFont = true;
            this.txt2ndSaltPassage.Properties.DisplayFormat.FormatString = "0.00";
            this.txt2ndSaltPassage.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt2ndSaltPassage.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt2ndSaltPassage.Size = new System.Drawing.Size(88, 22);
            this.txt2ndSaltPassage.TabIndex = 23;
            this.txt2ndSaltPassage.EditValueChanged += new System.EventHandler(this.txt2ndFlowLoss_EditValueChanged);
            this.txt2ndSaltPassage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtTemp_MouseUp);
            // 
            // second_foulingfactor
            // 
            this.second_foulingfactor.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.second_foulingfactor.Appearance.Options.UseFont = true;
            this.second_foulingfactor.Appearance.Options.UseTextOptions = true;
            this.second_foulingfactor.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.second_foulingfactor.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.second_foulingfactor.Location = new System.Drawing.Point(15, 146);
            this.second_foulingfactor.Margin = new System.Windows.Forms.Padding(4);
            this.second_foulingfactor.Name = "second_foulingfactor";
            this.second_foulingfactor.Size = new System.Drawing.Size(188, 24);
            this.second_foulingfactor.TabIndex = 26;
            this.second_foulingfactor.Text = "Fouling factor :";
            // 
            // second_membraneage
            // 
            this.second_membraneage.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.second_membraneage.Appearance.Options.UseFont = true;
            this.second_membraneage.Appearance.Options.UseTextOptions = true;
            this.second_membraneage.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.second_membraneage.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.second_membraneage.Location = new System.Drawing.Point(15, 104);
            this.second_membraneage.Margin = new System.Windows.Forms.Padding(4);
            this.second_membraneage.Name = "second_membraneage";
            this.second_membraneage.Size = new System.Drawing.Size(188, 24);
            this.second_membraneage.TabIndex = 24;
            this.second_membraneage.Text = "Membrane age :";
            // 
            // txt2ndMembraneAge
            // 
            this.txt2ndMembraneAge.EditValue = "0.00";
            this.txt2ndMembraneAge.Location = new System.Drawing.Point(208, 105);
            this.txt2ndMembraneAge.Margin = new System.Windows.Forms.Padding(4);
            this.txt2ndMembraneAge.Name = "txt2ndMembraneAge";
            this.txt2ndMembraneAge.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txt2ndMembraneAge.Properties.Appearance.Options.UseFont = true;
            this.txt2ndMembraneAge.Properties.DisplayFormat.FormatString = "0.00";
            this.txt2ndMembraneAge.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt2ndMembraneAge.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt2ndMembraneAge.Size = new System.Drawing.Size(88, 22);
            this.txt2ndMembraneAge.TabIndex = 25;
            this.txt2ndMembraneAge.EditValueChanged += new System.EventHandler(this.txt2ndFlowLoss_EditValueChanged);
            this.txt2ndMembraneAge.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtTemp_MouseUp);
            // 
            // Radio_1stpass
            // 
            this.Radio_1stpass.EditValue = true;
            this.Radio_1stpass.Location = new System.Drawing.Point(22, 227);
            this.Radio_1stpass.Margin = new System.Windows.Forms.Padding(4);
            this.Radio_1stpass.Name = "Radio_1stpass";
            this.Radio_1stpass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Radio_1stpass.Properties.Appearance.Options.UseFont = true;
            this.Radio_1stpass.Properties.AppearanceFocused.Font = new System.Drawing.Font("Segoe UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Radio_1stpass.Properties.AppearanceFocused.Options.UseFont = true;
            this.Radio_1stpass.Properties.Caption = "1st Pass";
            this.Radio_1stpass.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.Radio_1stpass.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.Radio_1stpass.Properties.RadioGroupIndex = 0;
            this.Radio_1stpass.Size = new System.Drawing.Size(82, 23);
            this.Radio_1stpass.TabIndex = 238;
            this.Radio_1stpass.CheckedChanged += new System.EventHandler(this.Radio_1stpass_CheckedChanged);
            // 
            // panel9
            // 
            this.panel9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(227)))), ((int)(((byte)(227)))));
            this.panel9.Controls.Add(this.txt1stSafetyfactor);
            this.panel9.Controls.Add(this.L07_flowlossperyear);
            this.panel9.Controls.Add(this.L11_safetyfactor);
            this.panel9.Controls.Add(this.txt1stFlowLoss);
            this.panel9.Controls.Add(this.labelControl28);
            this.panel9.Controls.Add(this.labelControl23);
            this.panel9.Controls.Add(this.labelControl27);
            this.panel9.Controls.Add(this.L08_saltpassageincreaseperyear);
            this.panel9.Controls.Add(this.txt1stFoulingfactor);
            this.panel9.Controls.Add(this.txt1stSaltPassage);
            this.panel9.Controls.Add(this.L10_foulingfactor);
            this.panel9.Controls.Add(this.L09_membraneage);
            this.panel9.Controls.Add(this.txt1stMembraneAge);
            this.panel9.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.panel9.Location = new System.Drawing.Point(14, 258);
            this.panel9.Margin = new System.Windows.Forms.Padding(4);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(326, 231);
            this.panel9.TabIndex = 237;
            // 
            // txt1stSafetyfactor
            // 
            this.txt1stSafetyfactor.EditValue = "0.00";
            this.txt1stSafetyfactor.Location = new System.Drawing.Point(195, 190);
            this.txt1stSafetyfactor.Margin = new System.Windows.Forms.Padding(4);
            this.txt1stSafetyfactor.Name = "txt1stSafetyfactor";
            this.txt1stSafetyfactor.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.txt1stSafetyfactor.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txt1stSafetyfactor.Properties.Appearance.Options.UseBackColor = true;
            this.txt1stSafetyfactor.Properties.Appearance.Options.UseFont = true;
            this.txt1stSafetyfactor.Properties.DisplayFormat.FormatString = "0.00";
            this.txt1stSafetyfactor.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt1stSafetyfactor.Properties.EditFormat.FormatString = "f";
            this.txt1stSafetyfactor.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt1stSafetyfactor.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt1stSafetyfactor.Size = new System.Drawing.Size(88, 22);
            this.txt1stSafetyfactor.TabIndex = 18;
            this.txt1stSafetyfactor.EditValueChanged += new System.EventHandler(this.txt1stFlowLoss_EditValueChanged);
            this.txt1stSafetyfactor.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtTemp_MouseUp);
            // 
            // L07_flowlossperyear
            // 
            this.L07_flowlossperyear.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L07_flowlossperyear.Appearance.Options.UseFont = true;
            this.L07_flowlossperyear.Appearance.Options.UseTextOptions = true;
            this.L07_flowlossperyear.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L07_flowlossperyear.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L07_flowlossperyear.Location = new System.Drawing.Point(19, 16);
            this.L07_flowlossperyear.Margin = new System.Windows.Forms.Padding(4);
            this.L07_flowlossperyear.Name = "L07_flowlossperyear";
            this.L07_flowlossperyear.Size = new System.Drawing.Size(168, 24);
            this.L07_flowlossperyear.TabIndex = 6;
            this.L07_flowlossperyear.Text = "Flow Loss per year :";
            // 
            // L11_safetyfactor
            // 
            this.L11_safetyfactor.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L11_safetyfactor.Appearance.Options.UseFont = true;
            this.L11_safetyfactor.Appearance.Options.UseTextOptions = true;
            this.L11_safetyfactor.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L11_safetyfactor.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L11_safetyfactor.Location = new System.Drawing.Point(19, 189);
            this.L11_safetyfactor.Margin = new System.Windows.Forms.Padding(4);
            this.L11_safetyfactor.Name = "L11_safetyfactor";
            this.L11_safetyfactor.Size = new System.Drawing.Size(168, 24);
            this.L11_safetyfactor.TabIndex = 17;
            this.L11_safetyfactor.Text = "Safety factor :";
            // 
            // txt1stFlowLoss
            // 
            this.txt1stFlowLoss.EditValue = "0.00";
            this.txt1stFlowLoss.Location = new System.Drawing.Point(195, 17);
            this.txt1stFlowLoss.Margin = new System.Windows.Forms.Padding(4);
            this.txt1stFlowLoss.Name = "txt1stFlowLoss";
            this.txt1stFlowLoss.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txt1stFlowLoss.Properties.Appearance.Options.UseFont = true;
            this.txt1stFlowLoss.Properties.DisplayFormat.FormatString = "0.00";
            this.txt1stFlowLoss.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt1stFlowLoss.Properties.EditFormat.FormatString = "f";
            this.txt1stFlowLoss.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt1stFlowLoss.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt1stFlowLoss.Size = new System.Drawing.Size(88, 22);
            this.txt1stFlowLoss.TabIndex = 8;
            this.txt1stFlowLoss.EditValueChanged += new System.EventHandler(this.txt1stFlowLoss_EditValueChanged);
            this.txt1stFlowLoss.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtTemp_MouseUp);
            // 
            // labelControl28
            // 
            this.labelControl28.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelControl28.Appearance.Options.UseFont = true;
            this.labelControl28.Location = new System.Drawing.Point(293, 109);
            this.labelControl28.Margin = new System.Windows.Forms.Padding(4);
            this.labelControl28.Name = "labelControl28";
            this.labelControl28.Size = new System.Drawing.Size(11, 15);
            this.labelControl28.TabIndex = 16;
            this.labelControl28.Text = "Yr";
            // 
            // labelControl23
            // 
            this.labelControl23.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelControl23.Appearance.Options.UseFont = true;
            this.labelControl23.Location = new System.Drawing.Point(293, 21);
            this.labelControl23.Margin = new System.Windows.Forms.Padding(4);
            this.labelControl23.Name = "labelControl23";
            this.labelControl23.Size = new System.Drawing.Size(10, 15);
            this.labelControl23.TabIndex = 7;
            this.labelControl23.Text = "%";
            // 
            // labelControl27
            // 
            this.labelControl27.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelControl27.Appearance.Options.UseFont = true;
            this.labelControl27.Location = new System.Drawing.Point(293, 63);
            this.labelControl27.Margin = new System.Windows.Forms.Padding(4);
            this.labelControl27.Name = "labelControl27";
            this.labelControl27.Size = new System.Drawing.Size(10, 15);
            this.labelControl27.TabIndex = 15;
            this.labelControl27.Text = "%";
            // 
            // L08_saltpassageincreaseperyear
            // 
            this.L08_saltpassageincreaseperyear.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L08_saltpassageincreaseperyear.Appearance.Options.UseFont = true;
            this.L08_saltpassageincreaseperyear.Appearance.Options.UseTextOptions = true;
            this.L08_saltpassageincreaseperyear.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L08_saltpassageincreaseperyear.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L08_saltpassageincreaseperyear.Location = new System.Drawing.Point(19, 58);
            this.L08_saltpassageincreaseperyear.Margin = new System.Windows.Forms.Padding(4);
            this.L08_saltpassageincreaseperyear.Name = "L08_saltpassageincreaseperyear";
            this.L08_saltpassageincreaseperyear.Size = new System.Drawing.Size(168, 24);
            this.L08_saltpassageincreaseperyear.TabIndex = 9;
            this.L08_saltpassageincreaseperyear.Text = "Salt Passage Increase per year :";
            // 
            // txt1stFoulingfactor
            // 
            this.txt1stFoulingfactor.EditValue = "0.00";
            this.txt1stFoulingfactor.Location = new System.Drawing.Point(195, 147);
            this.txt1stFoulingfactor.Margin = new System.Windows.Forms.Padding(4);
            this.txt1stFoulingfactor.Name = "txt1stFoulingfactor";
            this.txt1stFoulingfactor.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
            this.txt1stFoulingfactor.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txt1stFoulingfactor.Properties.Appearance.Options.UseBackColor = true;
            this.txt1stFoulingfactor.Properties.Appearance.Options.UseFont = true;
            this.txt1stFoulingfactor.Properties.DisplayFormat.FormatString = "0.00";
            this.txt1stFoulingfactor.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt1stFoulingfactor.Properties.EditFormat.FormatString = "f";
            this.txt1stFoulingfactor.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt1stFoulingfactor.Properties.Mask.EditMask = "f";
            this.txt1stFoulingfactor.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt1stFoulingfactor.Properties.ReadOnly = true;
            this.txt1stFoulingfactor.Size = new System.Drawing.Size(88, 22);
            this.txt1stFoulingfactor.TabIndex = 14;
            // 
            // txt1stSaltPassage
            // 
            this.txt1stSaltPassage.EditValue = "0.00";
            this.txt1stSaltPassage.Location = new System.Drawing.Point(195, 59);
            this.txt1stSaltPassage.Margin = new System.Windows.Forms.Padding(4);
            this.txt1stSaltPassage.Name = "txt1stSaltPassage";
            this.txt1stSaltPassage.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txt1stSaltPassage.Properties.Appearance.Options.UseFont = true;
            this.txt1stSaltPassage.Properties.DisplayFormat.FormatString = "0.00";
            this.txt1stSaltPassage.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt1stSaltPassage.Properties.EditFormat.FormatString = "f";
            this.txt1stSaltPassage.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt1stSaltPassage.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt1stSaltPassage.Size = new System.Drawing.Size(88, 22);
            this.txt1stSaltPassage.TabIndex = 10;
            this.txt1stSaltPassage.EditValueChanged += new System.EventHandler(this.txt1stFlowLoss_EditValueChanged);
            this.txt1stSaltPassage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtTemp_MouseUp);
            // 
            // L10_foulingfactor
            // 
            this.L10_foulingfactor.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L10_foulingfactor.Appearance.Options.UseFont = true;
            this.L10_foulingfactor.Appearance.Options.UseTextOptions = true;
            this.L10_foulingfactor.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L10_foulingfactor.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L10_foulingfactor.Location = new System.Drawing.Point(19, 146);
            this.L10_foulingfactor.Margin = new System.Windows.Forms.Padding(4);
            this.L10_foulingfactor.Name = "L10_foulingfactor";
            this.L10_foulingfactor.Size = new System.Drawing.Size(168, 24);
            this.L10_foulingfactor.TabIndex = 13;
            this.L10_foulingfactor.Text = "Fouling factor :";
            // 
            // L09_membraneage
            // 
            this.L09_membraneage.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L09_membraneage.Appearance.Options.UseFont = true;
            this.L09_membraneage.Appearance.Options.UseTextOptions = true;
            this.L09_membraneage.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L09_membraneage.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L09_membraneage.Location = new System.Drawing.Point(19, 104);
            this.L09_membraneage.Margin = new System.Windows.Forms.Padding(4);
            this.L09_membraneage.Name = "L09_membraneage";
            this.L09_membraneage.Size = new System.Drawing.Size(168, 24);
            this.L09_membraneage.TabIndex = 11;
            this.L09_membraneage.Text = "Membrane age :";
            // 
            // txt1stMembraneAge
            // 
            this.txt1stMembraneAge.EditValue = "0.00";
            this.txt1stMembraneAge.Location = new System.Drawing.Point(195, 105);
            this.txt1stMembraneAge.Margin = new System.Windows.Forms.Padding(4);
            this.txt1stMembraneAge.Name = "txt1stMembraneAge";
            this.txt1stMembraneAge.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txt1stMembraneAge.Properties.Appearance.Options.UseFont = true;
            this.txt1stMembraneAge.Properties.DisplayFormat.FormatString = "0.00";
            this.txt1stMembraneAge.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt1stMembraneAge.Properties.EditFormat.FormatString = "f";
            this.txt1stMembraneAge.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt1stMembraneAge.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txt1stMembraneAge.Size = new System.Drawing.Size(88, 22);
            this.txt1stMembraneAge.TabIndex = 12;
            this.txt1stMembraneAge.EditValueChanged += new System.EventHandler(this.txt1stFlowLoss_EditValueChanged);
            this.txt1stMembraneAge.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtTemp_MouseUp);
            // 
            // cbFeedWaterSource
            // 
            this.cbFeedWaterSource.EditValue = "< Feed Water Source >";
            this.cbFeedWaterSource.Location = new System.Drawing.Point(235, 71);
            this.cbFeedWaterSource.Margin = new System.Windows.Forms.Padding(4);
            this.cbFeedWaterSource.Name = "cbFeedWaterSource";
            this.cbFeedWaterSource.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbFeedWaterSource.Properties.Appearance.Options.UseFont = true;
            this.cbFeedWaterSource.Properties.AppearanceDropDown.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbFeedWaterSource.Properties.AppearanceDropDown.Options.UseFont = true;
            this.cbFeedWaterSource.Properties.AppearanceFocused.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbFeedWaterSource.Properties.AppearanceFocused.Options.UseFont = true;
            this.cbFeedWaterSource.Properties.AppearanceReadOnly.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbFeedWaterSource.Properties.AppearanceReadOnly.Options.UseFont = true;
            this.cbFeedWaterSource.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.cbFeedWaterSource.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbFeedWaterSource.Size = new System.Drawing.Size(353, 22);
            this.cbFeedWaterSource.TabIndex = 29;
            this.cbFeedWaterSource.SelectedIndexChanged += new System.EventHandler(this.cbFeedWaterSource_SelectedIndexChanged);
            // 
            // L02_feedwatersource
            // 
            this.L02_feedwatersource.Appearance.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L02_feedwatersource.Appearance.Options.UseFont = true;
            this.L02_feedwatersource.Appearance.Options.UseTextOptions = true;
            this.L02_feedwatersource.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L02_feedwatersource.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L02_feedwatersource.Location = new System.Drawing.Point(22, 67);
            this.L02_feedwatersource.Margin = new System.Windows.Forms.Padding(4);
            this.L02_feedwatersource.Name = "L02_feedwatersource";
            this.L02_feedwatersource.Size = new System.Drawing.Size(208, 30);
            this.L02_feedwatersource.TabIndex = 28;
            this.L02_feedwatersource.Text = "Feed Water Source :";
            // 
            // L01_frmDesignCondition
            // 
            this.L01_frmDesignCondition.Appearance.Font = new System.Drawing.Font("Segoe UI", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L01_frmDesignCondition.Appearance.Options.UseFont = true;
            this.L01_frmDesignCondition.Location = new System.Drawing.Point(20, 19);
            this.L01_frmDesignCondition.Margin = new System.Windows.Forms.Padding(4);
            this.L01_frmDesignCondition.Name = "L01_frmDesignCondition";
            this.L01_frmDesignCondition.Size = new System.Drawing.Size(114, 19);
            this.L01_frmDesignCondition.TabIndex = 27;
            this.L01_frmDesignCondition.Text = "Design Condition";
            // 
            // ucWizardStep3_FeedWaterCondition
            // 
            this.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Appearance.Options.UseFont = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelControl3);
            this.Controls.Add(this.panelControl1);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ucWizardStep3_FeedWaterCondition";
            this.Size = new System.Drawing.Size(762, 605);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            this.panelControl3.ResumeLayout(false);
            this.panelControl3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtpH.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTemp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Radio_2ndpass.Properties)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txt2ndSafetyfactor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt2ndFlowLoss.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt2ndFoulingfactor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt2ndSaltPassage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt2ndMembraneAge.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Radio_1stpass.Properties)).EndInit();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txt1stSafetyfactor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt1stFlowLoss.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt1stFoulingfactor.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt1stSaltPassage.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt1stMembraneAge.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbFeedWaterSource.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.PanelControl panelControl3;
        private DevExpress.XtraEditors.TextEdit txt1stSafetyfactor;
        private DevExpress.XtraEditors.LabelControl L11_safetyfactor;
        private DevExpress.XtraEditors.LabelControl labelControl28;
        private DevExpress.XtraEditors.LabelControl labelControl27;
        private DevExpress.XtraEditors.TextEdit txt1stFoulingfactor;
        private DevExpress.XtraEditors.LabelControl L10_foulingfactor;
        private DevExpress.XtraEditors.TextEdit txt1stMembraneAge;
        private DevExpress.XtraEditors.LabelControl L09_membraneage;
        private DevExpress.XtraEditors.TextEdit txt1stSaltPassage;
        private DevExpress.XtraEditors.LabelControl L08_saltpassageincreaseperyear;
        private DevExpress.XtraEditors.LabelControl labelControl23;
        private DevExpress.XtraEditors.TextEdit txt1stFlowLoss;
        private DevExpress.XtraEditors.LabelControl L07_flowlossperyear;
        private DevExpress.XtraEditors.TextEdit txt2ndSafetyfactor;
        private DevExpress.XtraEditors.LabelControl second_safetyfactor;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.TextEdit txt2ndFoulingfactor;
        private DevExpress.XtraEditors.LabelControl second_foulingfactor;
        private DevExpress.XtraEditors.TextEdit txt2ndMembraneAge;
        private DevExpress.XtraEditors.LabelControl second_membraneage;
        private DevExpress.XtraEditors.TextEdit txt2ndSaltPassage;
        private DevExpress.XtraEditors.LabelControl second_saltpassageincreaseperyear;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.TextEdit txt2ndFlowLoss;
        private DevExpress.XtraEditors.LabelControl second_flowlossperyear;
        private DevExpress.XtraEditors.ComboBoxEdit cbFeedWaterSource;
        private DevExpress.XtraEditors.LabelControl L02_feedwatersource;
        private DevExpress.XtraEditors.LabelControl L01_frmDesignCondition;
        private DevExpress.XtraEditors.LabelControl L01_FeedWaterCondition;
        private DevExpress.XtraEditors.CheckEdit Radio_1stpass;
        private System.Windows.Forms.Panel panel9;
        private DevExpress.XtraEditors.CheckEdit Radio_2ndpass;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraEditors.LabelControl btnHysteresis;
        private DevExpress.XtraEditors.LabelControl lbl_unitTemp;
        private DevExpress.XtraEditors.TextEdit txtTemp;
        private DevExpress.XtraEditors.LabelControl lblTemp;
        private DevExpress.XtraEditors.TextEdit txtpH;
        private DevExpress.XtraEditors.LabelControl lblpH;
        private DevExpress.XtraEditors.SimpleButton btn_edit;
    }
}

namespace QPlus
{
    partial class ucWizardStep4_IonComposition
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent() {
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.gridFeedWater = new DevExpress.XtraGrid.GridControl();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.L09_name = new DevExpress.XtraGrid.Columns.GridColumn();
            this.L10_ppm = new DevExpress.XtraGrid.Columns.GridColumn();
            this.L11_ppmascaco3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.L12_balancedppm = new DevExpress.XtraGrid.Columns.GridColumn();
            this.panel9 = new System.Windows.Forms.Panel();
            this.L08_feedwaterioniccomposition = new DevExpress.XtraEditors.LabelControl();
            this.panel8 = new System.Windows.Forms.Panel();
            this.L07_balanceionselection = new DevExpress.XtraEditors.SimpleButton();
            this.panel10 = new System.Windows.Forms.Panel();
            this.L04_totaldissolvedsolid = new DevExpress.XtraEditors.LabelControl();
            this.txtTDS = new DevExpress.XtraEditors.TextEdit();
            this.labelControl46 = new DevExpress.XtraEditors.LabelControl();
            this.L05_totalosmoticpressure = new DevExpress.XtraEditors.LabelControl();
            this.txtOsmoticPressure = new DevExpress.XtraEditors.TextEdit();
            this.txtChargeBalance = new DevExpress.XtraEditors.TextEdit();
            this.lblTotalOsmoticPressure_Unit = new DevExpress.XtraEditors.LabelControl();
            this.L06_changebalance = new DevExpress.XtraEditors.LabelControl();
            this.panel7 = new System.Windows.Forms.Panel();
            this.Gbtn_edit = new DevExpress.XtraEditors.SimpleButton();
            this.L01_feedwaterinformation = new DevExpress.XtraEditors.LabelControl();
            this.L02_feedwatertype = new DevExpress.XtraEditors.LabelControl();
            this.cbWaterTypeList = new DevExpress.XtraEditors.ComboBoxEdit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridFeedWater)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.panel9.SuspendLayout();
            this.panel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTDS.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOsmoticPressure.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtChargeBalance.Properties)).BeginInit();
            this.panel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbWaterTypeList.Properties)).BeginInit();
            this.SuspendLayout();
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
            this.panelControl1.Size = new System.Drawing.Size(657, 42);
            this.panelControl1.TabIndex = 32;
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
            this.labelControl1.Size = new System.Drawing.Size(657, 42);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "4. Ion Composition";
            // 
            // panelControl2
            // 
            this.panelControl2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl2.Controls.Add(this.gridFeedWater);
            this.panelControl2.Controls.Add(this.panel9);
            this.panelControl2.Controls.Add(this.panel8);
            this.panelControl2.Controls.Add(this.panel7);
            this.panelControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl2.Location = new System.Drawing.Point(0, 42);
            this.panelControl2.Margin = new System.Windows.Forms.Padding(2);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Size = new System.Drawing.Size(657, 621);
            this.panelControl2.TabIndex = 33;
            // 
            // gridFeedWater
            // 
            this.gridFeedWater.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridFeedWater.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(2);
            this.gridFeedWater.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.gridFeedWater.Location = new System.Drawing.Point(0, 163);
            this.gridFeedWater.MainView = this.gridView2;
            this.gridFeedWater.Margin = new System.Windows.Forms.Padding(2);
            this.gridFeedWater.Name = "gridFeedWater";
            this.gridFeedWater.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.gridFeedWater.Size = new System.Drawing.Size(657, 458);
            this.gridFeedWater.TabIndex = 61;
            this.gridFeedWater.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView2});
            this.gridFeedWater.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(this.gridFeedWater_ProcessGridKey);
            // 
            // gridView2
            // 
            this.gridView2.Appearance.HeaderPanel.Options.UseTextOptions = true;
            this.gridView2.Appearance.HeaderPanel.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gridView2.Appearance.Row.Font = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.gridView2.Appearance.Row.Options.UseFont = true;
            this.gridView2.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.L09_name,
            this.L10_ppm,
            this.L11_ppmascaco3,
            this.L12_balancedppm});
            this.gridView2.GridControl = this.gridFeedWater;
            this.gridView2.Name = "gridView2";
            this.gridView2.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridView2.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridView2.OptionsBehavior.EditorShowMode = DevExpress.Utils.EditorShowMode.MouseUp;
            this.gridView2.OptionsView.ShowGroupPanel = false;
            this.gridView2.RowHeight = 22;
            this.gridView2.CustomDrawCell += new DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventHandler(this.gridView2_CustomDrawCell);
            this.gridView2.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView2_CellValueChanged);
            // 
            // L09_name
            // 
            this.L09_name.AppearanceCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.L09_name.AppearanceCell.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L09_name.AppearanceCell.Options.UseBackColor = true;
            this.L09_name.AppearanceCell.Options.UseFont = true;
            this.L09_name.AppearanceHeader.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L09_name.AppearanceHeader.Options.UseFont = true;
            this.L09_name.Caption = "Name";
            this.L09_name.FieldName = "name";
            this.L09_name.Name = "L09_name";
            this.L09_name.OptionsColumn.AllowEdit = false;
            this.L09_name.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.L09_name.Visible = true;
            this.L09_name.VisibleIndex = 0;
            // 
            // L10_ppm
            // 
            this.L10_ppm.AppearanceCell.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L10_ppm.AppearanceCell.Options.UseFont = true;
            this.L10_ppm.AppearanceCell.Options.UseTextOptions = true;
            this.L10_ppm.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L10_ppm.AppearanceHeader.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L10_ppm.AppearanceHeader.Options.UseFont = true;
            this.L10_ppm.Caption = "mg/L";
            this.L10_ppm.DisplayFormat.FormatString = "#.00";
            this.L10_ppm.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.L10_ppm.FieldName = "ppm";
            this.L10_ppm.Name = "L10_ppm";
            this.L10_ppm.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.L10_ppm.Visible = true;
            this.L10_ppm.VisibleIndex = 1;
            // 
            // L11_ppmascaco3
            // 
            this.L11_ppmascaco3.AppearanceCell.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L11_ppmascaco3.AppearanceCell.Options.UseFont = true;
            this.L11_ppmascaco3.AppearanceCell.Options.UseTextOptions = true;
            this.L11_ppmascaco3.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L11_ppmascaco3.AppearanceHeader.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L11_ppmascaco3.AppearanceHeader.Options.UseFont = true;
            this.L11_ppmascaco3.Caption = "mg/L as CaCO3";
            this.L11_ppmascaco3.ColumnEdit = this.repositoryItemTextEdit1;
            this.L11_ppmascaco3.DisplayFormat.FormatString = "#.00";
            this.L11_ppmascaco3.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.L11_ppmascaco3.FieldName = "caco3";
            this.L11_ppmascaco3.Name = "L11_ppmascaco3";
            this.L11_ppmascaco3.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.L11_ppmascaco3.Visible = true;
            this.L11_ppmascaco3.VisibleIndex = 2;
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.EditFormat.FormatString = "#.00";
            this.repositoryItemTextEdit1.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemTextEdit1.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // L12_balancedppm
            // 
            this.L12_balancedppm.AppearanceCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.L12_balancedppm.AppearanceCell.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L12_balancedppm.AppearanceCell.Options.UseBackColor = true;
            this.L12_balancedppm.AppearanceCell.Options.UseFont = true;
            this.L12_balancedppm.AppearanceCell.Options.UseTextOptions = true;
            this.L12_balancedppm.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L12_balancedppm.AppearanceHeader.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L12_balancedppm.AppearanceHeader.Options.UseFont = true;
            this.L12_balancedppm.Caption = "Balanced mg/L";
            this.L12_balancedppm.DisplayFormat.FormatString = "#.00";
            this.L12_balancedppm.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.L12_balancedppm.FieldName = "balancedppm";
            this.L12_balancedppm.Name = "L12_balancedppm";
            this.L12_balancedppm.OptionsColumn.AllowEdit = false;
            this.L12_balancedppm.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.L12_balancedppm.Visible = true;
            this.L12_balancedppm.VisibleIndex = 3;
            // 
            // panel9
            // 
            this.panel9.BackColor = System.Drawing.Color.LightGray;
            this.panel9.Controls.Add(this.L08_feedwaterioniccomposition);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel9.Location = new System.Drawing.Point(0, 142);
            this.panel9.Margin = new System.Windows.Forms.Padding(2);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(657, 21);
            this.panel9.TabIndex = 60;
            // 
            // L08_feedwaterioniccomposition
            // 
            this.L08_feedwaterioniccomposition.Appearance.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L08_feedwaterioniccomposition.Appearance.Options.UseFont = true;
            this.L08_feedwaterioniccomposition.Location = new System.Drawing.Point(5, 3);
            this.L08_feedwaterioniccomposition.Margin = new System.Windows.Forms.Padding(2);
            this.L08_feedwaterioniccomposition.Name = "L08_feedwaterioniccomposition";
            this.L08_feedwaterioniccomposition.Size = new System.Drawing.Size(185, 17);
            this.L08_feedwaterioniccomposition.TabIndex = 37;
            this.L08_feedwaterioniccomposition.Text = "Feed Water Ionic composition";
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(227)))), ((int)(((byte)(227)))));
            this.panel8.Controls.Add(this.L07_balanceionselection);
            this.panel8.Controls.Add(this.panel10);
            this.panel8.Controls.Add(this.L04_totaldissolvedsolid);
            this.panel8.Controls.Add(this.txtTDS);
            this.panel8.Controls.Add(this.labelControl46);
            this.panel8.Controls.Add(this.L05_totalosmoticpressure);
            this.panel8.Controls.Add(this.txtOsmoticPressure);
            this.panel8.Controls.Add(this.txtChargeBalance);
            this.panel8.Controls.Add(this.lblTotalOsmoticPressure_Unit);
            this.panel8.Controls.Add(this.L06_changebalance);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel8.Location = new System.Drawing.Point(0, 54);
            this.panel8.Margin = new System.Windows.Forms.Padding(2);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(657, 88);
            this.panel8.TabIndex = 59;
            // 
            // L07_balanceionselection
            // 
            this.L07_balanceionselection.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L07_balanceionselection.Appearance.Options.UseFont = true;
            this.L07_balanceionselection.Location = new System.Drawing.Point(282, 58);
            this.L07_balanceionselection.LookAndFeel.SkinName = "Visual Studio 2013 Light";
            this.L07_balanceionselection.LookAndFeel.UseDefaultLookAndFeel = false;
            this.L07_balanceionselection.Margin = new System.Windows.Forms.Padding(2);
            this.L07_balanceionselection.Name = "L07_balanceionselection";
            this.L07_balanceionselection.Size = new System.Drawing.Size(193, 18);
            this.L07_balanceionselection.TabIndex = 249;
            this.L07_balanceionselection.Text = "Balance Ion Selection";
            this.L07_balanceionselection.Click += new System.EventHandler(this.L07_balanceionselection_Click);
            // 
            // panel10
            // 
            this.panel10.Location = new System.Drawing.Point(481, 10);
            this.panel10.Margin = new System.Windows.Forms.Padding(2);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(143, 17);
            this.panel10.TabIndex = 53;
            // 
            // L04_totaldissolvedsolid
            // 
            this.L04_totaldissolvedsolid.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L04_totaldissolvedsolid.Appearance.Options.UseFont = true;
            this.L04_totaldissolvedsolid.Appearance.Options.UseTextOptions = true;
            this.L04_totaldissolvedsolid.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L04_totaldissolvedsolid.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L04_totaldissolvedsolid.Location = new System.Drawing.Point(21, 10);
            this.L04_totaldissolvedsolid.Margin = new System.Windows.Forms.Padding(2);
            this.L04_totaldissolvedsolid.Name = "L04_totaldissolvedsolid";
            this.L04_totaldissolvedsolid.Size = new System.Drawing.Size(152, 16);
            this.L04_totaldissolvedsolid.TabIndex = 39;
            this.L04_totaldissolvedsolid.Text = "Total Dissolved Solid (TDS)";
            // 
            // txtTDS
            // 
            this.txtTDS.Location = new System.Drawing.Point(180, 7);
            this.txtTDS.Margin = new System.Windows.Forms.Padding(2);
            this.txtTDS.Name = "txtTDS";
            this.txtTDS.Properties.Appearance.BackColor = System.Drawing.Color.Beige;
            this.txtTDS.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtTDS.Properties.Appearance.Options.UseBackColor = true;
            this.txtTDS.Properties.Appearance.Options.UseFont = true;
            this.txtTDS.Properties.DisplayFormat.FormatString = "##.##";
            this.txtTDS.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtTDS.Properties.ReadOnly = true;
            this.txtTDS.Size = new System.Drawing.Size(98, 22);
            this.txtTDS.TabIndex = 40;
            // 
            // labelControl46
            // 
            this.labelControl46.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.labelControl46.Appearance.Options.UseFont = true;
            this.labelControl46.Location = new System.Drawing.Point(282, 11);
            this.labelControl46.Margin = new System.Windows.Forms.Padding(2);
            this.labelControl46.Name = "labelControl46";
            this.labelControl46.Size = new System.Drawing.Size(29, 15);
            this.labelControl46.TabIndex = 41;
            this.labelControl46.Text = "mg/L";
            // 
            // L05_totalosmoticpressure
            // 
            this.L05_totalosmoticpressure.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L05_totalosmoticpressure.Appearance.Options.UseFont = true;
            this.L05_totalosmoticpressure.Appearance.Options.UseTextOptions = true;
            this.L05_totalosmoticpressure.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L05_totalosmoticpressure.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L05_totalosmoticpressure.Location = new System.Drawing.Point(21, 35);
            this.L05_totalosmoticpressure.Margin = new System.Windows.Forms.Padding(2);
            this.L05_totalosmoticpressure.Name = "L05_totalosmoticpressure";
            this.L05_totalosmoticpressure.Size = new System.Drawing.Size(152, 16);
            this.L05_totalosmoticpressure.TabIndex = 42;
            this.L05_totalosmoticpressure.Text = "Total Osmotic pressure ";
            // 
            // txtOsmoticPressure
            // 
            this.txtOsmoticPressure.Location = new System.Drawing.Point(180, 32);
            this.txtOsmoticPressure.Margin = new System.Windows.Forms.Padding(2);
            this.txtOsmoticPressure.Name = "txtOsmoticPressure";
            this.txtOsmoticPressure.Properties.Appearance.BackColor = System.Drawing.Color.Beige;
            this.txtOsmoticPressure.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtOsmoticPressure.Properties.Appearance.Options.UseBackColor = true;
            this.txtOsmoticPressure.Properties.Appearance.Options.UseFont = true;
            this.txtOsmoticPressure.Properties.DisplayFormat.FormatString = "0.00";
            this.txtOsmoticPressure.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtOsmoticPressure.Properties.EditFormat.FormatString = "f";
            this.txtOsmoticPressure.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtOsmoticPressure.Properties.Mask.EditMask = "f";
            this.txtOsmoticPressure.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtOsmoticPressure.Properties.ReadOnly = true;
            this.txtOsmoticPressure.Size = new System.Drawing.Size(98, 22);
            this.txtOsmoticPressure.TabIndex = 43;
            // 
            // txtChargeBalance
            // 
            this.txtChargeBalance.Location = new System.Drawing.Point(180, 56);
            this.txtChargeBalance.Margin = new System.Windows.Forms.Padding(2);
            this.txtChargeBalance.Name = "txtChargeBalance";
            this.txtChargeBalance.Properties.Appearance.BackColor = System.Drawing.Color.Beige;
            this.txtChargeBalance.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtChargeBalance.Properties.Appearance.Options.UseBackColor = true;
            this.txtChargeBalance.Properties.Appearance.Options.UseFont = true;
            this.txtChargeBalance.Properties.Mask.EditMask = "f";
            this.txtChargeBalance.Properties.ReadOnly = true;
            this.txtChargeBalance.Size = new System.Drawing.Size(98, 22);
            this.txtChargeBalance.TabIndex = 46;
            // 
            // lblTotalOsmoticPressure_Unit
            // 
            this.lblTotalOsmoticPressure_Unit.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblTotalOsmoticPressure_Unit.Appearance.Options.UseFont = true;
            this.lblTotalOsmoticPressure_Unit.Location = new System.Drawing.Point(282, 36);
            this.lblTotalOsmoticPressure_Unit.Margin = new System.Windows.Forms.Padding(2);
            this.lblTotalOsmoticPressure_Unit.Name = "lblTotalOsmoticPressure_Unit";
            this.lblTotalOsmoticPressure_Unit.Size = new System.Drawing.Size(15, 15);
            this.lblTotalOsmoticPressure_Unit.TabIndex = 44;
            this.lblTotalOsmoticPressure_Unit.Text = "psi";
            // 
            // L06_changebalance
            // 
            this.L06_changebalance.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L06_changebalance.Appearance.Options.UseFont = true;
            this.L06_changebalance.Appearance.Options.UseTextOptions = true;
            this.L06_changebalance.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L06_changebalance.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L06_changebalance.Location = new System.Drawing.Point(21, 59);
            this.L06_changebalance.Margin = new System.Windows.Forms.Padding(2);
            this.L06_changebalance.Name = "L06_changebalance";
            this.L06_changebalance.Size = new System.Drawing.Size(152, 16);
            this.L06_changebalance.TabIndex = 45;
            this.L06_changebalance.Text = "Charge Balance";
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.SystemColors.Control;
            this.panel7.Controls.Add(this.Gbtn_edit);
            this.panel7.Controls.Add(this.L01_feedwaterinformation);
            this.panel7.Controls.Add(this.L02_feedwatertype);
            this.panel7.Controls.Add(this.cbWaterTypeList);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel7.Location = new System.Drawing.Point(0, 0);
            this.panel7.Margin = new System.Windows.Forms.Padding(2);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(657, 54);
            this.panel7.TabIndex = 58;
            this.panel7.Paint += new System.Windows.Forms.PaintEventHandler(this.panel7_Paint);
            // 
            // Gbtn_edit
            // 
            this.Gbtn_edit.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Gbtn_edit.Appearance.Options.UseFont = true;
            this.Gbtn_edit.Location = new System.Drawing.Point(449, 28);
            this.Gbtn_edit.LookAndFeel.SkinName = "Visual Studio 2013 Light";
            this.Gbtn_edit.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Gbtn_edit.Margin = new System.Windows.Forms.Padding(2);
            this.Gbtn_edit.Name = "Gbtn_edit";
            this.Gbtn_edit.Size = new System.Drawing.Size(72, 22);
            this.Gbtn_edit.TabIndex = 248;
            this.Gbtn_edit.Text = "Edit";
            this.Gbtn_edit.Click += new System.EventHandler(this.Gbtn_edit_Click);
            // 
            // L01_feedwaterinformation
            // 
            this.L01_feedwaterinformation.Appearance.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L01_feedwaterinformation.Appearance.Options.UseFont = true;
            this.L01_feedwaterinformation.Location = new System.Drawing.Point(7, 5);
            this.L01_feedwaterinformation.Margin = new System.Windows.Forms.Padding(2);
            this.L01_feedwaterinformation.Name = "L01_feedwaterinformation";
            this.L01_feedwaterinformation.Size = new System.Drawing.Size(148, 17);
            this.L01_feedwaterinformation.TabIndex = 35;
            this.L01_feedwaterinformation.Text = "Feed Water Information";
            // 
            // L02_feedwatertype
            // 
            this.L02_feedwatertype.Appearance.Font = new System.Drawing.Font("Segoe UI", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L02_feedwatertype.Appearance.Options.UseFont = true;
            this.L02_feedwatertype.Appearance.Options.UseTextOptions = true;
            this.L02_feedwatertype.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L02_feedwatertype.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L02_feedwatertype.Location = new System.Drawing.Point(7, 27);
            this.L02_feedwatertype.Margin = new System.Windows.Forms.Padding(2);
            this.L02_feedwatertype.Name = "L02_feedwatertype";
            this.L02_feedwatertype.Size = new System.Drawing.Size(121, 16);
            this.L02_feedwatertype.TabIndex = 36;
            this.L02_feedwatertype.Text = "Feed Water Type :";
            // 
            // cbWaterTypeList
            // 
            this.cbWaterTypeList.EditValue = "< Feed Water type >";
            this.cbWaterTypeList.Location = new System.Drawing.Point(133, 28);
            this.cbWaterTypeList.Margin = new System.Windows.Forms.Padding(2);
            this.cbWaterTypeList.Name = "cbWaterTypeList";
            this.cbWaterTypeList.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbWaterTypeList.Properties.Appearance.Options.UseFont = true;
            this.cbWaterTypeList.Properties.AppearanceDropDown.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbWaterTypeList.Properties.AppearanceDropDown.Options.UseFont = true;
            this.cbWaterTypeList.Properties.AppearanceFocused.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbWaterTypeList.Properties.AppearanceFocused.Options.UseFont = true;
            this.cbWaterTypeList.Properties.AutoComplete = false;
            this.cbWaterTypeList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbWaterTypeList.Properties.MaxLength = 18;
            this.cbWaterTypeList.Size = new System.Drawing.Size(312, 22);
            this.cbWaterTypeList.TabIndex = 37;
            this.cbWaterTypeList.SelectedIndexChanged += new System.EventHandler(this.cbWaterTypeList_SelectedIndexChanged);
            this.cbWaterTypeList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.cbWaterTypeList_KeyDown);
            // 
            // ucWizardStep4_IonComposition
            // 
            this.Appearance.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Appearance.Options.UseFont = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelControl2);
            this.Controls.Add(this.panelControl1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "ucWizardStep4_IonComposition";
            this.Size = new System.Drawing.Size(657, 663);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridFeedWater)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.panel9.ResumeLayout(false);
            this.panel9.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTDS.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtOsmoticPressure.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtChargeBalance.Properties)).EndInit();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbWaterTypeList.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.PanelControl panelControl2;
        private DevExpress.XtraGrid.GridControl gridFeedWater;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DevExpress.XtraGrid.Columns.GridColumn L09_name;
        private DevExpress.XtraGrid.Columns.GridColumn L10_ppm;
        private DevExpress.XtraGrid.Columns.GridColumn L11_ppmascaco3;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn L12_balancedppm;
        private System.Windows.Forms.Panel panel9;
        private DevExpress.XtraEditors.LabelControl L08_feedwaterioniccomposition;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel10;
        private DevExpress.XtraEditors.LabelControl L04_totaldissolvedsolid;
        private DevExpress.XtraEditors.TextEdit txtTDS;
        private DevExpress.XtraEditors.LabelControl labelControl46;
        private DevExpress.XtraEditors.LabelControl L05_totalosmoticpressure;
        private DevExpress.XtraEditors.TextEdit txtOsmoticPressure;
        private DevExpress.XtraEditors.TextEdit txtChargeBalance;
        private DevExpress.XtraEditors.LabelControl lblTotalOsmoticPressure_Unit;
        private DevExpress.XtraEditors.LabelControl L06_changebalance;
        private System.Windows.Forms.Panel panel7;
        private DevExpress.XtraEditors.LabelControl L01_feedwaterinformation;
        private DevExpress.XtraEditors.LabelControl L02_feedwatertype;
        private DevExpress.XtraEditors.ComboBoxEdit cbWaterTypeList;
        private DevExpress.XtraEditors.SimpleButton Gbtn_edit;
        private DevExpress.XtraEditors.SimpleButton L07_balanceionselection;
    }
}

namespace QPlus
{
    partial class frm_scalingControl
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_scalingControl));
            this.panel_groupTop = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panelMenuBox = new System.Windows.Forms.Panel();
            this.panel_barTop = new System.Windows.Forms.Panel();
            this.panel_topLeftLOGO = new System.Windows.Forms.Panel();
            this.picture_logo = new System.Windows.Forms.PictureBox();
            this.panel_logoLeft = new System.Windows.Forms.Panel();
            this.panel_logoTOP = new System.Windows.Forms.Panel();
            this.panel_logoConer = new System.Windows.Forms.Panel();
            this.panel_groupTopRightFormButtons = new System.Windows.Forms.Panel();
            this.panel_groupTop_buttonBox = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panelCloseRightCorner = new System.Windows.Forms.Panel();
            this.btnMaximize = new System.Windows.Forms.Panel();
            this.btnMinimize = new System.Windows.Forms.Panel();
            this.panel_borderBottom = new System.Windows.Forms.Panel();
            this.panel_leftBottomConer = new System.Windows.Forms.Panel();
            this.panelRightCorner = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel13 = new System.Windows.Forms.Panel();
            this.panel17 = new System.Windows.Forms.Panel();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.L15_subject = new DevExpress.XtraGrid.Columns.GridColumn();
            this.L16_rawwater = new DevExpress.XtraGrid.Columns.GridColumn();
            this.L17_adjfeedwater = new DevExpress.XtraGrid.Columns.GridColumn();
            this.L18_concentrate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.L19_saturationlimits = new DevExpress.XtraGrid.Columns.GridColumn();
            this.panel7 = new System.Windows.Forms.Panel();
            this.L20_caution = new DevExpress.XtraEditors.GroupControl();
            this.L21_cautionText = new DevExpress.XtraEditors.LabelControl();
            this.panel12 = new System.Windows.Forms.Panel();
            this.panel16 = new System.Windows.Forms.Panel();
            this.L06_R3_degasser = new DevExpress.XtraEditors.CheckEdit();
            this.panel15 = new System.Windows.Forms.Panel();
            this.L06_R2_softening = new DevExpress.XtraEditors.CheckEdit();
            this.panel14 = new System.Windows.Forms.Panel();
            this.L06_R1_phAdjustment = new DevExpress.XtraEditors.CheckEdit();
            this.L01_designsysteminformation = new DevExpress.XtraEditors.LabelControl();
            this.panelDegasser = new System.Windows.Forms.Panel();
            this.labelControl15 = new DevExpress.XtraEditors.LabelControl();
            this.txtCo2 = new DevExpress.XtraEditors.TextEdit();
            this.L14_ouletco2 = new DevExpress.XtraEditors.LabelControl();
            this.panelSoftening = new System.Windows.Forms.Panel();
            this.txtCa = new DevExpress.XtraEditors.TextEdit();
            this.L12_caleakage = new DevExpress.XtraEditors.LabelControl();
            this.L13_mgleakage = new DevExpress.XtraEditors.LabelControl();
            this.txtMg = new DevExpress.XtraEditors.TextEdit();
            this.labelControl12 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl11 = new DevExpress.XtraEditors.LabelControl();
            this.panel8 = new System.Windows.Forms.Panel();
            this.L02_feedflow = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl9 = new DevExpress.XtraEditors.LabelControl();
            this.L03_recovery = new DevExpress.XtraEditors.LabelControl();
            this.txtConcentrate = new DevExpress.XtraEditors.TextEdit();
            this.L04_concentrateflow = new DevExpress.XtraEditors.LabelControl();
            this.labelControl10 = new DevExpress.XtraEditors.LabelControl();
            this.txtFeedFlow = new DevExpress.XtraEditors.TextEdit();
            this.txtRecovery = new DevExpress.XtraEditors.TextEdit();
            this.panelAdjustment = new System.Windows.Forms.Panel();
            this.txtTargetpH = new DevExpress.XtraEditors.TextEdit();
            this.L09_targetph = new DevExpress.XtraEditors.LabelControl();
            this.txtTargetSDi = new DevExpress.XtraEditors.TextEdit();
            this.L10_targetsdi = new DevExpress.XtraEditors.LabelControl();
            this.L11_chemical = new DevExpress.XtraEditors.LabelControl();
            this.cbChemical = new DevExpress.XtraEditors.ComboBoxEdit();
            this.L05_scalingcontrol = new DevExpress.XtraEditors.LabelControl();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnCancel = new CButton();
            this.btnSave = new CButton();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel_boderRight = new System.Windows.Forms.Panel();
            this.panel_borderLeft = new System.Windows.Forms.Panel();
            this.panel_groupTop.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel_topLeftLOGO.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picture_logo)).BeginInit();
            this.panel_logoTOP.SuspendLayout();
            this.panel_groupTopRightFormButtons.SuspendLayout();
            this.panel_groupTop_buttonBox.SuspendLayout();
            this.btnClose.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel_borderBottom.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel13.SuspendLayout();
            this.panel17.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            this.panel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.L20_caution)).BeginInit();
            this.L20_caution.SuspendLayout();
            this.panel12.SuspendLayout();
            this.panel16.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.L06_R3_degasser.Properties)).BeginInit();
            this.panel15.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.L06_R2_softening.Properties)).BeginInit();
            this.panel14.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.L06_R1_phAdjustment.Properties)).BeginInit();
            this.panelDegasser.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtCo2.Properties)).BeginInit();
            this.panelSoftening.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtCa.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMg.Properties)).BeginInit();
            this.panel8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtConcentrate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFeedFlow.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRecovery.Properties)).BeginInit();
            this.panelAdjustment.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTargetpH.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTargetSDi.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbChemical.Properties)).BeginInit();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_groupTop
            // 
            this.panel_groupTop.BackColor = System.Drawing.Color.FromArgb(68, 67, 68);
            this.panel_groupTop.Controls.Add(this.panel2);
            this.panel_groupTop.Controls.Add(this.panel_topLeftLOGO);
            this.panel_groupTop.Controls.Add(this.panel_groupTopRightFormButtons);
            this.panel_groupTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_groupTop.Location = new System.Drawing.Point(0, 0);
            this.panel_groupTop.Margin = new System.Windows.Forms.Padding(0);
            this.panel_groupTop.Name = "panel_groupTop";
            this.panel_groupTop.Size = new System.Drawing.Size(929, 62);
            this.panel_groupTop.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panelMenuBox);
            this.panel2.Controls.Add(this.panel_barTop);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(202, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(622, 62);
            this.panel2.TabIndex = 6;
            // 
            // panelMenuBox
            // 
            this.panelMenuBox.Cursor = System.Windows.Forms.Cursors.Default;
            this.panelMenuBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMenuBox.Location = new System.Drawing.Point(0, 6);
            this.panelMenuBox.Name = "panelMenuBox";
            this.panelMenuBox.Size = new System.Drawing.Size(622, 56);
            this.panelMenuBox.TabIndex = 8;
            this.panelMenuBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_groupTop_MouseDown);
            this.panelMenuBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_groupTop_MouseMove);
            this.panelMenuBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_groupTop_MouseUp);
            // 
            // panel_barTop
            // 
            this.panel_barTop.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.panel_barTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_barTop.Location = new System.Drawing.Point(0, 0);
            this.panel_barTop.Name = "panel_barTop";
            this.panel_barTop.Size = new System.Drawing.Size(622, 6);
            this.panel_barTop.TabIndex = 7;
            this.panel_barTop.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_barTop_MouseDown);
            this.panel_barTop.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_barTop_MouseMove);
            this.panel_barTop.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_barTop_MouseUp);
            // 
            // panel_topLeftLOGO
            // 
            this.panel_topLeftLOGO.BackgroundImage = global::QPlus.Properties.Resources.logo;
            this.panel_topLeftLOGO.Controls.Add(this.picture_logo);
            this.panel_topLeftLOGO.Controls.Add(this.panel_logoLeft);
            this.panel_topLeftLOGO.Controls.Add(this.panel_logoTOP);
            this.panel_topLeftLOGO.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_topLeftLOGO.Location = new System.Drawing.Point(0, 0);
            this.panel_topLeftLOGO.Name = "panel_topLeftLOGO";
            this.panel_topLeftLOGO.Size = new System.Drawing.Size(202, 62);
            this.panel_topLeftLOGO.TabIndex = 4;
            this.panel_topLeftLOGO.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_topLeftLOGO_MouseDown);
            this.panel_topLeftLOGO.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_topLeftLOGO_MouseMove);
            this.panel_topLeftLOGO.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_topLeftLOGO_MouseUp);
            // 
            // picture_logo
            // 
            this.picture_logo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picture_logo.Image = global::QPlus.Properties.Resources.VelnoRel_white_3x;
            this.picture_logo.Location = new System.Drawing.Point(6, 6);
            this.picture_logo.Name = "picture_logo";
            this.picture_logo.Size = new System.Drawing.Size(196, 56);
            this.picture_logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picture_logo.TabIndex = 3;
            this.picture_logo.TabStop = false;
            // 
            // panel_logoLeft
            // 
            this.panel_logoLeft.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.panel_logoLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_logoLeft.Location = new System.Drawing.Point(0, 6);
            this.panel_logoLeft.Name = "panel_logoLeft";
            this.panel_logoLeft.Size = new System.Drawing.Size(6, 56);
            this.panel_logoLeft.TabIndex = 1;
            this.panel_logoLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_borderLeft_MouseDown);
            this.panel_logoLeft.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_borderLeft_MouseMove);
            this.panel_logoLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_borderLeft_MouseUp);
            // 
            // panel_logoTOP
            // 
            this.panel_logoTOP.Controls.Add(this.panel_logoConer);
            this.panel_logoTOP.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.panel_logoTOP.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_logoTOP.Location = new System.Drawing.Point(0, 0);
            this.panel_logoTOP.Name = "panel_logoTOP";
            this.panel_logoTOP.Size = new System.Drawing.Size(202, 6);
            this.panel_logoTOP.TabIndex = 0;
            // 
            // panel_logoConer
            // 
            this.panel_logoConer.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            this.panel_logoConer.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_logoConer.Location = new System.Drawing.Point(0, 0);
            this.panel_logoConer.Name = "panel_logoConer";
            this.panel_logoConer.Size = new System.Drawing.Size(6, 6);
            this.panel_logoConer.TabIndex = 0;
            this.panel_logoConer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_logoConer_MouseDown);
            this.panel_logoConer.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_logoConer_MouseMove);
            this.panel_logoConer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_logoConer_MouseUp);
            // 
            // panel_groupTopRightFormButtons
            // 
            this.panel_groupTopRightFormButtons.Controls.Add(this.panel_groupTop_buttonBox);
            this.panel_groupTopRightFormButtons.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel_groupTopRightFormButtons.Location = new System.Drawing.Point(824, 0);
            this.panel_groupTopRightFormButtons.Name = "panel_groupTopRightFormButtons";
            this.panel_groupTopRightFormButtons.Size = new System.Drawing.Size(105, 62);
            this.panel_groupTopRightFormButtons.TabIndex = 1;
            // 
            // panel_groupTop_buttonBox
            // 
            this.panel_groupTop_buttonBox.Controls.Add(this.btnClose);
            this.panel_groupTop_buttonBox.Controls.Add(this.btnMaximize);
            this.panel_groupTop_buttonBox.Controls.Add(this.btnMinimize);
            this.panel_groupTop_buttonBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_groupTop_buttonBox.Location = new System.Drawing.Point(0, 0);
            this.panel_groupTop_buttonBox.Name = "panel_groupTop_buttonBox";
            this.panel_groupTop_buttonBox.Size = new System.Drawing.Size(105, 30);
            this.panel_groupTop_buttonBox.TabIndex = 2;
            // 
            // btnClose
            // 
            this.btnClose.BackgroundImage = global::QPlus.Properties.Resources.form_button_close;
            this.btnClose.Controls.Add(this.panel3);
            this.btnClose.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnClose.Location = new System.Drawing.Point(70, 0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(35, 30);
            this.btnClose.TabIndex = 2;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.btnClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnClose_MouseDown);
            this.btnClose.MouseLeave += new System.EventHandler(this.btnClose_MouseLeave);
            this.btnClose.MouseHover += new System.EventHandler(this.btnClose_MouseHover);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.Transparent;
            this.panel3.Controls.Add(this.panelCloseRightCorner);
            this.panel3.Cursor = System.Windows.Forms.Cursors.Default;
            this.panel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel3.Location = new System.Drawing.Point(29, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(6, 30);
            this.panel3.TabIndex = 2;
            // 
            // panelCloseRightCorner
            // 
            this.panelCloseRightCorner.BackColor = System.Drawing.Color.Transparent;
            this.panelCloseRightCorner.Cursor = System.Windows.Forms.Cursors.SizeNESW;
            this.panelCloseRightCorner.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelCloseRightCorner.Location = new System.Drawing.Point(0, 0);
            this.panelCloseRightCorner.Name = "panelCloseRightCorner";
            this.panelCloseRightCorner.Size = new System.Drawing.Size(6, 6);
            this.panelCloseRightCorner.TabIndex = 2;
            this.panelCloseRightCorner.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelCloseRightCorner_MouseDown);
            this.panelCloseRightCorner.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelCloseRightCorner_MouseMove);
            this.panelCloseRightCorner.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelCloseRightCorner_MouseUp);
            // 
            // btnMaximize
            // 
            this.btnMaximize.BackgroundImage = global::QPlus.Properties.Resources.form_button_maximize;
            this.btnMaximize.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnMaximize.Location = new System.Drawing.Point(35, 0);
            this.btnMaximize.Name = "btnMaximize";
            this.btnMaximize.Size = new System.Drawing.Size(35, 30);
            this.btnMaximize.TabIndex = 1;
            this.btnMaximize.Click += new System.EventHandler(this.btnMaximize_Click);
            this.btnMaximize.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMaximize_MouseDown);
            this.btnMaximize.MouseLeave += new System.EventHandler(this.btnMaximize_MouseLeave);
            this.btnMaximize.MouseHover += new System.EventHandler(this.btnMaximize_MouseHover);
            // 
            // btnMinimize
            // 
            this.btnMinimize.BackgroundImage = global::QPlus.Properties.Resources.form_button_minimize;
            this.btnMinimize.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnMinimize.Location = new System.Drawing.Point(0, 0);
            this.btnMinimize.Name = "btnMinimize";
            this.btnMinimize.Size = new System.Drawing.Size(35, 30);
            this.btnMinimize.TabIndex = 0;
            this.btnMinimize.Click += new System.EventHandler(this.btnMinimize_Click);
            this.btnMinimize.Paint += new System.Windows.Forms.PaintEventHandler(this.btnMinimize_Paint);
            this.btnMinimize.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnMinimize_MouseDown);
            this.btnMinimize.MouseEnter += new System.EventHandler(this.btnMinimize_MouseEnter);
            this.btnMinimize.MouseLeave += new System.EventHandler(this.btnMinimize_MouseLeave);
            this.btnMinimize.MouseHover += new System.EventHandler(this.btnMinimize_MouseHover);
            // 
            // panel_borderBottom
            // 
            this.panel_borderBottom.BackColor = System.Drawing.Color.FromArgb(68, 67, 68);
            this.panel_borderBottom.Controls.Add(this.panel_leftBottomConer);
            this.panel_borderBottom.Controls.Add(this.panelRightCorner);
            this.panel_borderBottom.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.panel_borderBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_borderBottom.Location = new System.Drawing.Point(0, 778);
            this.panel_borderBottom.Margin = new System.Windows.Forms.Padding(0);
            this.panel_borderBottom.Name = "panel_borderBottom";
            this.panel_borderBottom.Size = new System.Drawing.Size(929, 10);
            this.panel_borderBottom.TabIndex = 5;
            this.panel_borderBottom.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_borderBottom_MouseDown);
            this.panel_borderBottom.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_borderBottom_MouseMove);
            this.panel_borderBottom.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_borderBottom_MouseUp);
            // 
            // panel_leftBottomConer
            // 
            this.panel_leftBottomConer.Cursor = System.Windows.Forms.Cursors.SizeNESW;
            this.panel_leftBottomConer.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_leftBottomConer.Location = new System.Drawing.Point(0, 0);
            this.panel_leftBottomConer.Name = "panel_leftBottomConer";
            this.panel_leftBottomConer.Size = new System.Drawing.Size(6, 10);
            this.panel_leftBottomConer.TabIndex = 2;
            this.panel_leftBottomConer.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_leftBottomConer_MouseDown);
            this.panel_leftBottomConer.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_leftBottomConer_MouseMove);
            this.panel_leftBottomConer.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_leftBottomConer_MouseUp);
            // 
            // panelRightCorner
            // 
            this.panelRightCorner.BackColor = System.Drawing.Color.Transparent;
            this.panelRightCorner.Cursor = System.Windows.Forms.Cursors.SizeNWSE;
            this.panelRightCorner.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRightCorner.Location = new System.Drawing.Point(923, 0);
            this.panelRightCorner.Name = "panelRightCorner";
            this.panelRightCorner.Size = new System.Drawing.Size(6, 10);
            this.panelRightCorner.TabIndex = 1;
            this.panelRightCorner.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelRightCorner_MouseDown);
            this.panelRightCorner.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelRightCorner_MouseMove);
            this.panelRightCorner.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelRightCorner_MouseUp);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.panel6);
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Controls.Add(this.panel_boderRight);
            this.panel1.Controls.Add(this.panel_borderLeft);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 62);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(929, 716);
            this.panel1.TabIndex = 6;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.panel13);
            this.panel6.Controls.Add(this.panel12);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(6, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(917, 642);
            this.panel6.TabIndex = 9;
            // 
            // panel13
            // 
            this.panel13.Controls.Add(this.panel17);
            this.panel13.Controls.Add(this.panel7);
            this.panel13.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel13.Location = new System.Drawing.Point(0, 300);
            this.panel13.Name = "panel13";
            this.panel13.Padding = new System.Windows.Forms.Padding(4);
            this.panel13.Size = new System.Drawing.Size(917, 342);
            this.panel13.TabIndex = 246;
            // 
            // panel17
            // 
            this.panel17.Controls.Add(this.gridControl1);
            this.panel17.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel17.Location = new System.Drawing.Point(4, 4);
            this.panel17.Name = "panel17";
            this.panel17.Size = new System.Drawing.Size(909, 204);
            this.panel17.TabIndex = 6;
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(909, 204);
            this.gridControl1.TabIndex = 4;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Appearance.HeaderPanel.Options.UseTextOptions = true;
            this.gridView1.Appearance.HeaderPanel.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.gridView1.ColumnPanelRowHeight = 40;
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.L15_subject,
            this.L16_rawwater,
            this.L17_adjfeedwater,
            this.L18_concentrate,
            this.L19_saturationlimits});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // L15_subject
            // 
            this.L15_subject.FieldName = "subject";
            this.L15_subject.Name = "L15_subject";
            this.L15_subject.OptionsColumn.AllowEdit = false;
            this.L15_subject.Visible = true;
            this.L15_subject.VisibleIndex = 0;
            this.L15_subject.Width = 157;
            // 
            // L16_rawwater
            // 
            this.L16_rawwater.Caption = "Raw water";
            this.L16_rawwater.FieldName = "rawwater";
            this.L16_rawwater.Name = "L16_rawwater";
            this.L16_rawwater.Visible = true;
            this.L16_rawwater.VisibleIndex = 1;
            this.L16_rawwater.Width = 179;
            // 
            // L17_adjfeedwater
            // 
            this.L17_adjfeedwater.Caption = "Adj.Feed water";
            this.L17_adjfeedwater.FieldName = "feedwater";
            this.L17_adjfeedwater.Name = "L17_adjfeedwater";
            this.L17_adjfeedwater.Visible = true;
            this.L17_adjfeedwater.VisibleIndex = 2;
            this.L17_adjfeedwater.Width = 179;
            // 
            // L18_concentrate
            // 
            this.L18_concentrate.Caption = "Concentrate";
            this.L18_concentrate.FieldName = "concentrate";
            this.L18_concentrate.Name = "L18_concentrate";
            this.L18_concentrate.Visible = true;
            this.L18_concentrate.VisibleIndex = 3;
            this.L18_concentrate.Width = 179;
            // 
            // L19_saturationlimits
            // 
            this.L19_saturationlimits.Caption = "Saturation limits guideline \\n with typical anti-scalant";
            this.L19_saturationlimits.FieldName = "etc";
            this.L19_saturationlimits.Name = "L19_saturationlimits";
            this.L19_saturationlimits.Visible = true;
            this.L19_saturationlimits.VisibleIndex = 4;
            this.L19_saturationlimits.Width = 185;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.L20_caution);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel7.Location = new System.Drawing.Point(4, 208);
            this.panel7.Name = "panel7";
            this.panel7.Padding = new System.Windows.Forms.Padding(0, 20, 0, 0);
            this.panel7.Size = new System.Drawing.Size(909, 130);
            this.panel7.TabIndex = 5;
            // 
            // L20_caution
            // 
            this.L20_caution.Controls.Add(this.L21_cautionText);
            this.L20_caution.Dock = System.Windows.Forms.DockStyle.Fill;
            this.L20_caution.Location = new System.Drawing.Point(0, 20);
            this.L20_caution.Name = "L20_caution";
            this.L20_caution.Size = new System.Drawing.Size(909, 110);
            this.L20_caution.TabIndex = 0;
            this.L20_caution.Text = "CAUTION";
            // 
            // L21_cautionText
            // 
            this.L21_cautionText.Appearance.Options.UseTextOptions = true;
            this.L21_cautionText.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.Wrap;
            this.L21_cautionText.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.L21_cautionText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.L21_cautionText.Location = new System.Drawing.Point(2, 23);
            this.L21_cautionText.Name = "L21_cautionText";
            this.L21_cautionText.Padding = new System.Windows.Forms.Padding(15, 10, 15, 10);
            this.L21_cautionText.Size = new System.Drawing.Size(905, 85);
            this.L21_cautionText.TabIndex = 1;
            // 
            // panel12
            // 
            this.panel12.Controls.Add(this.panel16);
            this.panel12.Controls.Add(this.panel15);
            this.panel12.Controls.Add(this.panel14);
            this.panel12.Controls.Add(this.L01_designsysteminformation);
            this.panel12.Controls.Add(this.panelDegasser);
            this.panel12.Controls.Add(this.panelSoftening);
            this.panel12.Controls.Add(this.panel8);
            this.panel12.Controls.Add(this.panelAdjustment);
            this.panel12.Controls.Add(this.L05_scalingcontrol);
            this.panel12.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel12.Location = new System.Drawing.Point(0, 0);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(917, 300);
            this.panel12.TabIndex = 245;
            // 
            // panel16
            // 
            this.panel16.BackColor = System.Drawing.Color.LightGray;
            this.panel16.Controls.Add(this.L06_R3_degasser);
            this.panel16.Location = new System.Drawing.Point(612, 172);
            this.panel16.Name = "panel16";
            this.panel16.Size = new System.Drawing.Size(302, 24);
            this.panel16.TabIndex = 247;
            // 
            // L06_R3_degasser
            // 
            this.L06_R3_degasser.Location = new System.Drawing.Point(2, 3);
            this.L06_R3_degasser.Name = "L06_R3_degasser";
            this.L06_R3_degasser.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.L06_R3_degasser.Properties.Appearance.Options.UseFont = true;
            this.L06_R3_degasser.Properties.Caption = "Degasser";
            this.L06_R3_degasser.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.L06_R3_degasser.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L06_R3_degasser.Properties.RadioGroupIndex = 0;
            this.L06_R3_degasser.Size = new System.Drawing.Size(92, 20);
            this.L06_R3_degasser.TabIndex = 241;
            this.L06_R3_degasser.TabStop = false;
            this.L06_R3_degasser.CheckedChanged += new System.EventHandler(this.L06_R3_degasser_CheckedChanged);
            // 
            // panel15
            // 
            this.panel15.BackColor = System.Drawing.Color.LightGray;
            this.panel15.Controls.Add(this.L06_R2_softening);
            this.panel15.Location = new System.Drawing.Point(308, 172);
            this.panel15.Name = "panel15";
            this.panel15.Size = new System.Drawing.Size(302, 24);
            this.panel15.TabIndex = 246;
            // 
            // L06_R2_softening
            // 
            this.L06_R2_softening.Location = new System.Drawing.Point(4, 2);
            this.L06_R2_softening.Name = "L06_R2_softening";
            this.L06_R2_softening.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.L06_R2_softening.Properties.Appearance.Options.UseFont = true;
            this.L06_R2_softening.Properties.Caption = "Softening";
            this.L06_R2_softening.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.L06_R2_softening.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L06_R2_softening.Properties.RadioGroupIndex = 0;
            this.L06_R2_softening.Size = new System.Drawing.Size(105, 20);
            this.L06_R2_softening.TabIndex = 240;
            this.L06_R2_softening.TabStop = false;
            this.L06_R2_softening.CheckedChanged += new System.EventHandler(this.L06_R2_softening_CheckedChanged);
            // 
            // panel14
            // 
            this.panel14.BackColor = System.Drawing.Color.LightGray;
            this.panel14.Controls.Add(this.L06_R1_phAdjustment);
            this.panel14.Location = new System.Drawing.Point(4, 172);
            this.panel14.Name = "panel14";
            this.panel14.Size = new System.Drawing.Size(302, 24);
            this.panel14.TabIndex = 245;
            // 
            // L06_R1_phAdjustment
            // 
            this.L06_R1_phAdjustment.EditValue = true;
            this.L06_R1_phAdjustment.Location = new System.Drawing.Point(3, 2);
            this.L06_R1_phAdjustment.Name = "L06_R1_phAdjustment";
            this.L06_R1_phAdjustment.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.L06_R1_phAdjustment.Properties.Appearance.Options.UseFont = true;
            this.L06_R1_phAdjustment.Properties.Caption = "pH Adjustment";
            this.L06_R1_phAdjustment.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            this.L06_R1_phAdjustment.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.L06_R1_phAdjustment.Properties.RadioGroupIndex = 0;
            this.L06_R1_phAdjustment.Size = new System.Drawing.Size(122, 20);
            this.L06_R1_phAdjustment.TabIndex = 239;
            this.L06_R1_phAdjustment.CheckedChanged += new System.EventHandler(this.L06_R1_phadjustment_CheckedChanged);
            // 
            // L01_designsysteminformation
            // 
            this.L01_designsysteminformation.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.L01_designsysteminformation.Appearance.Options.UseFont = true;
            this.L01_designsysteminformation.Location = new System.Drawing.Point(10, 17);
            this.L01_designsysteminformation.Name = "L01_designsysteminformation";
            this.L01_designsysteminformation.Size = new System.Drawing.Size(132, 11);
            this.L01_designsysteminformation.TabIndex = 31;
            this.L01_designsysteminformation.Text = "Design system information";
            // 
            // panelDegasser
            // 
            this.panelDegasser.BackColor = System.Drawing.Color.FromArgb(227, 227, 227);
            this.panelDegasser.Controls.Add(this.labelControl15);
            this.panelDegasser.Controls.Add(this.txtCo2);
            this.panelDegasser.Controls.Add(this.L14_ouletco2);
            this.panelDegasser.Enabled = false;
            this.panelDegasser.Location = new System.Drawing.Point(612, 196);
            this.panelDegasser.Name = "panelDegasser";
            this.panelDegasser.Size = new System.Drawing.Size(302, 94);
            this.panelDegasser.TabIndex = 244;
            // 
            // labelControl15
            // 
            this.labelControl15.Location = new System.Drawing.Point(176, 17);
            this.labelControl15.Name = "labelControl15";
            this.labelControl15.Size = new System.Drawing.Size(20, 13);
            this.labelControl15.TabIndex = 46;
            this.labelControl15.Text = "mg/l";
            // 
            // txtCo2
            // 
            this.txtCo2.Location = new System.Drawing.Point(109, 14);
            this.txtCo2.Name = "txtCo2";
            this.txtCo2.Size = new System.Drawing.Size(59, 20);
            this.txtCo2.TabIndex = 45;
            // 
            // L14_ouletco2
            // 
            this.L14_ouletco2.Location = new System.Drawing.Point(35, 17);
            this.L14_ouletco2.Name = "L14_ouletco2";
            this.L14_ouletco2.Size = new System.Drawing.Size(60, 13);
            this.L14_ouletco2.TabIndex = 44;
            this.L14_ouletco2.Text = "Oulet CO2 : ";
            // 
            // panelSoftening
            // 
            this.panelSoftening.BackColor = System.Drawing.Color.FromArgb(227, 227, 227);
            this.panelSoftening.Controls.Add(this.txtCa);
            this.panelSoftening.Controls.Add(this.L12_caleakage);
            this.panelSoftening.Controls.Add(this.L13_mgleakage);
            this.panelSoftening.Controls.Add(this.txtMg);
            this.panelSoftening.Controls.Add(this.labelControl12);
            this.panelSoftening.Controls.Add(this.labelControl11);
            this.panelSoftening.Enabled = false;
            this.panelSoftening.Location = new System.Drawing.Point(308, 196);
            this.panelSoftening.Name = "panelSoftening";
            this.panelSoftening.Size = new System.Drawing.Size(302, 94);
            this.panelSoftening.TabIndex = 243;
            // 
            // txtCa
            // 
            this.txtCa.Location = new System.Drawing.Point(116, 14);
            this.txtCa.Name = "txtCa";
            this.txtCa.Size = new System.Drawing.Size(59, 20);
            this.txtCa.TabIndex = 40;
            // 
            // L12_caleakage
            // 
            this.L12_caleakage.Location = new System.Drawing.Point(35, 17);
            this.L12_caleakage.Name = "L12_caleakage";
            this.L12_caleakage.Size = new System.Drawing.Size(66, 13);
            this.L12_caleakage.TabIndex = 38;
            this.L12_caleakage.Text = "Ca Leakage : ";
            // 
            // L13_mgleakage
            // 
            this.L13_mgleakage.Location = new System.Drawing.Point(35, 41);
            this.L13_mgleakage.Name = "L13_mgleakage";
            this.L13_mgleakage.Size = new System.Drawing.Size(67, 13);
            this.L13_mgleakage.TabIndex = 39;
            this.L13_mgleakage.Text = "Mg LEakage : ";
            // 
            // txtMg
            // 
            this.txtMg.Location = new System.Drawing.Point(117, 38);
            this.txtMg.Name = "txtMg";
            this.txtMg.Size = new System.Drawing.Size(59, 20);
            this.txtMg.TabIndex = 41;
            // 
            // labelControl12
            // 
            this.labelControl12.Location = new System.Drawing.Point(181, 17);
            this.labelControl12.Name = "labelControl12";
            this.labelControl12.Size = new System.Drawing.Size(20, 13);
            this.labelControl12.TabIndex = 42;
            this.labelControl12.Text = "ppm";
            // 
            // labelControl11
            // 
            this.labelControl11.Location = new System.Drawing.Point(179, 41);
            this.labelControl11.Name = "labelControl11";
            this.labelControl11.Size = new System.Drawing.Size(20, 13);
            this.labelControl11.TabIndex = 43;
            this.labelControl11.Text = "ppm";
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.Color.FromArgb(227, 227, 227);
            this.panel8.Controls.Add(this.L02_feedflow);
            this.panel8.Controls.Add(this.labelControl8);
            this.panel8.Controls.Add(this.labelControl9);
            this.panel8.Controls.Add(this.L03_recovery);
            this.panel8.Controls.Add(this.txtConcentrate);
            this.panel8.Controls.Add(this.L04_concentrateflow);
            this.panel8.Controls.Add(this.labelControl10);
            this.panel8.Controls.Add(this.txtFeedFlow);
            this.panel8.Controls.Add(this.txtRecovery);
            this.panel8.Location = new System.Drawing.Point(4, 39);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(910, 89);
            this.panel8.TabIndex = 52;
            // 
            // L02_feedflow
            // 
            this.L02_feedflow.Location = new System.Drawing.Point(67, 14);
            this.L02_feedflow.Name = "L02_feedflow";
            this.L02_feedflow.Size = new System.Drawing.Size(50, 13);
            this.L02_feedflow.TabIndex = 32;
            this.L02_feedflow.Text = "Feed flow ";
            // 
            // labelControl8
            // 
            this.labelControl8.Location = new System.Drawing.Point(194, 14);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(27, 13);
            this.labelControl8.TabIndex = 38;
            this.labelControl8.Text = "m³/hr";
            // 
            // labelControl9
            // 
            this.labelControl9.Location = new System.Drawing.Point(191, 38);
            this.labelControl9.Name = "labelControl9";
            this.labelControl9.Size = new System.Drawing.Size(11, 13);
            this.labelControl9.TabIndex = 39;
            this.labelControl9.Text = "%";
            // 
            // L03_recovery
            // 
            this.L03_recovery.Location = new System.Drawing.Point(71, 38);
            this.L03_recovery.Name = "L03_recovery";
            this.L03_recovery.Size = new System.Drawing.Size(49, 13);
            this.L03_recovery.TabIndex = 33;
            this.L03_recovery.Text = "Recovery ";
            // 
            // txtConcentrate
            // 
            this.txtConcentrate.Location = new System.Drawing.Point(129, 59);
            this.txtConcentrate.Name = "txtConcentrate";
            this.txtConcentrate.Size = new System.Drawing.Size(59, 20);
            this.txtConcentrate.TabIndex = 37;
            // 
            // L04_concentrateflow
            // 
            this.L04_concentrateflow.Location = new System.Drawing.Point(26, 62);
            this.L04_concentrateflow.Name = "L04_concentrateflow";
            this.L04_concentrateflow.Size = new System.Drawing.Size(86, 13);
            this.L04_concentrateflow.TabIndex = 34;
            this.L04_concentrateflow.Text = "Concentrate flow ";
            // 
            // labelControl10
            // 
            this.labelControl10.Location = new System.Drawing.Point(191, 62);
            this.labelControl10.Name = "labelControl10";
            this.labelControl10.Size = new System.Drawing.Size(27, 13);
            this.labelControl10.TabIndex = 40;
            this.labelControl10.Text = "m³/hr";
            // 
            // txtFeedFlow
            // 
            this.txtFeedFlow.Location = new System.Drawing.Point(129, 11);
            this.txtFeedFlow.Name = "txtFeedFlow";
            this.txtFeedFlow.Size = new System.Drawing.Size(59, 20);
            this.txtFeedFlow.TabIndex = 35;
            // 
            // txtRecovery
            // 
            this.txtRecovery.Location = new System.Drawing.Point(129, 35);
            this.txtRecovery.Name = "txtRecovery";
            this.txtRecovery.Size = new System.Drawing.Size(59, 20);
            this.txtRecovery.TabIndex = 36;
            // 
            // panelAdjustment
            // 
            this.panelAdjustment.BackColor = System.Drawing.Color.FromArgb(227, 227, 227);
            this.panelAdjustment.Controls.Add(this.txtTargetpH);
            this.panelAdjustment.Controls.Add(this.L09_targetph);
            this.panelAdjustment.Controls.Add(this.txtTargetSDi);
            this.panelAdjustment.Controls.Add(this.L10_targetsdi);
            this.panelAdjustment.Controls.Add(this.L11_chemical);
            this.panelAdjustment.Controls.Add(this.cbChemical);
            this.panelAdjustment.Location = new System.Drawing.Point(4, 196);
            this.panelAdjustment.Name = "panelAdjustment";
            this.panelAdjustment.Size = new System.Drawing.Size(302, 94);
            this.panelAdjustment.TabIndex = 242;
            // 
            // txtTargetpH
            // 
            this.txtTargetpH.Location = new System.Drawing.Point(128, 14);
            this.txtTargetpH.Name = "txtTargetpH";
            this.txtTargetpH.Size = new System.Drawing.Size(100, 20);
            this.txtTargetpH.TabIndex = 35;
            // 
            // L09_targetph
            // 
            this.L09_targetph.Location = new System.Drawing.Point(35, 17);
            this.L09_targetph.Name = "L09_targetph";
            this.L09_targetph.Size = new System.Drawing.Size(56, 13);
            this.L09_targetph.TabIndex = 32;
            this.L09_targetph.Text = "target pH : ";
            // 
            // txtTargetSDi
            // 
            this.txtTargetSDi.Location = new System.Drawing.Point(128, 37);
            this.txtTargetSDi.Name = "txtTargetSDi";
            this.txtTargetSDi.Size = new System.Drawing.Size(100, 20);
            this.txtTargetSDi.TabIndex = 36;
            // 
            // L10_targetsdi
            // 
            this.L10_targetsdi.Location = new System.Drawing.Point(35, 40);
            this.L10_targetsdi.Name = "L10_targetsdi";
            this.L10_targetsdi.Size = new System.Drawing.Size(75, 13);
            this.L10_targetsdi.TabIndex = 33;
            this.L10_targetsdi.Text = "Target S && DI : ";
            // 
            // L11_chemical
            // 
            this.L11_chemical.Location = new System.Drawing.Point(35, 60);
            this.L11_chemical.Name = "L11_chemical";
            this.L11_chemical.Size = new System.Drawing.Size(52, 13);
            this.L11_chemical.TabIndex = 34;
            this.L11_chemical.Text = "Chemical : ";
            // 
            // cbChemical
            // 
            this.cbChemical.EditValue = "HCI";
            this.cbChemical.Location = new System.Drawing.Point(128, 60);
            this.cbChemical.Name = "cbChemical";
            this.cbChemical.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbChemical.Properties.Items.AddRange(new object[] {
            "HCI",
            "H₂SO₄",
            "NaOH"});
            this.cbChemical.Size = new System.Drawing.Size(100, 20);
            this.cbChemical.TabIndex = 37;
            // 
            // L05_scalingcontrol
            // 
            this.L05_scalingcontrol.Appearance.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.L05_scalingcontrol.Appearance.Options.UseFont = true;
            this.L05_scalingcontrol.Location = new System.Drawing.Point(10, 150);
            this.L05_scalingcontrol.Name = "L05_scalingcontrol";
            this.L05_scalingcontrol.Size = new System.Drawing.Size(96, 16);
            this.L05_scalingcontrol.TabIndex = 54;
            this.L05_scalingcontrol.Text = "Scaling Control";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.btnCancel);
            this.panel4.Controls.Add(this.btnSave);
            this.panel4.Controls.Add(this.panel5);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel4.Location = new System.Drawing.Point(6, 642);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(917, 74);
            this.panel4.TabIndex = 8;
            // 
            // btnCancel
            // 
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancel.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnCancel.Image = null;
            this.btnCancel.Location = new System.Drawing.Point(489, 24);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSave.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnSave.Image = null;
            this.btnSave.Location = new System.Drawing.Point(408, 24);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 5;
            this.btnSave.Text = "Save";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // panel5
            // 
            this.panel5.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel5.BackgroundImage")));
            this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel5.Location = new System.Drawing.Point(804, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(113, 74);
            this.panel5.TabIndex = 0;
            this.panel5.Visible = false;
            // 
            // panel_boderRight
            // 
            this.panel_boderRight.BackColor = System.Drawing.Color.FromArgb(68, 67, 68);
            this.panel_boderRight.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.panel_boderRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel_boderRight.Location = new System.Drawing.Point(923, 0);
            this.panel_boderRight.Name = "panel_boderRight";
            this.panel_boderRight.Size = new System.Drawing.Size(6, 716);
            this.panel_boderRight.TabIndex = 6;
            this.panel_boderRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_boderRight_MouseDown);
            this.panel_boderRight.MouseHover += new System.EventHandler(this.panel_boderRight_MouseHover);
            this.panel_boderRight.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_boderRight_MouseMove);
            this.panel_boderRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_boderRight_MouseUp);
            // 
            // panel_borderLeft
            // 
            this.panel_borderLeft.BackColor = System.Drawing.Color.FromArgb(68, 67, 68);
            this.panel_borderLeft.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.panel_borderLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_borderLeft.Location = new System.Drawing.Point(0, 0);
            this.panel_borderLeft.Name = "panel_borderLeft";
            this.panel_borderLeft.Size = new System.Drawing.Size(6, 716);
            this.panel_borderLeft.TabIndex = 5;
            this.panel_borderLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_borderLeft_MouseDown);
            this.panel_borderLeft.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_borderLeft_MouseMove);
            this.panel_borderLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_borderLeft_MouseUp);
            // 
            // frm_scalingControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(236, 236, 236);
            this.ClientSize = new System.Drawing.Size(929, 788);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel_borderBottom);
            this.Controls.Add(this.panel_groupTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frm_scalingControl";
            this.Text = "frm__designCondition";
            this.Load += new System.EventHandler(this.frm_scalingControl_Load);
            this.panel_groupTop.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel_topLeftLOGO.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picture_logo)).EndInit();
            this.panel_logoTOP.ResumeLayout(false);
            this.panel_groupTopRightFormButtons.ResumeLayout(false);
            this.panel_groupTop_buttonBox.ResumeLayout(false);
            this.btnClose.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel_borderBottom.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel13.ResumeLayout(false);
            this.panel17.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            this.panel7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.L20_caution)).EndInit();
            this.L20_caution.ResumeLayout(false);
            this.panel12.ResumeLayout(false);
            this.panel12.PerformLayout();
            this.panel16.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.L06_R3_degasser.Properties)).EndInit();
            this.panel15.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.L06_R2_softening.Properties)).EndInit();
            this.panel14.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.L06_R1_phAdjustment.Properties)).EndInit();
            this.panelDegasser.ResumeLayout(false);
            this.panelDegasser.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtCo2.Properties)).EndInit();
            this.panelSoftening.ResumeLayout(false);
            this.panelSoftening.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtCa.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMg.Properties)).EndInit();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtConcentrate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtFeedFlow.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtRecovery.Properties)).EndInit();
            this.panelAdjustment.ResumeLayout(false);
            this.panelAdjustment.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtTargetpH.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTargetSDi.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbChemical.Properties)).EndInit();
            this.panel4.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel_groupTop;
        private System.Windows.Forms.Panel panel_groupTopRightFormButtons;
        private System.Windows.Forms.Panel panel_groupTop_buttonBox;
        private System.Windows.Forms.Panel btnClose;
        private System.Windows.Forms.Panel btnMaximize;
        private System.Windows.Forms.Panel btnMinimize;
        private System.Windows.Forms.Panel panel_borderBottom;
        private System.Windows.Forms.Panel panelRightCorner;
        private System.Windows.Forms.Panel panel_leftBottomConer;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel_boderRight;
        private System.Windows.Forms.Panel panel_borderLeft;
        private System.Windows.Forms.Panel panel_topLeftLOGO;
        private System.Windows.Forms.Panel panel_logoLeft;
        private System.Windows.Forms.Panel panel_logoTOP;
        private System.Windows.Forms.Panel panel_logoConer;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panelMenuBox;
        private System.Windows.Forms.Panel panel_barTop;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panelCloseRightCorner;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel6;
        private DevExpress.XtraEditors.LabelControl L01_designsysteminformation;
        private DevExpress.XtraEditors.LabelControl L02_feedflow;
        private DevExpress.XtraEditors.LabelControl L03_recovery;
        private DevExpress.XtraEditors.LabelControl L04_concentrateflow;
        private DevExpress.XtraEditors.TextEdit txtFeedFlow;
        private DevExpress.XtraEditors.TextEdit txtRecovery;
        private DevExpress.XtraEditors.LabelControl labelControl10;
        private DevExpress.XtraEditors.TextEdit txtConcentrate;
        private DevExpress.XtraEditors.LabelControl labelControl9;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private System.Windows.Forms.Panel panel8;
        private DevExpress.XtraEditors.LabelControl L05_scalingcontrol;
        private DevExpress.XtraEditors.CheckEdit L06_R1_phAdjustment;
        private DevExpress.XtraEditors.CheckEdit L06_R3_degasser;
        private DevExpress.XtraEditors.CheckEdit L06_R2_softening;
        private System.Windows.Forms.Panel panelDegasser;
        private DevExpress.XtraEditors.LabelControl labelControl15;
        private DevExpress.XtraEditors.TextEdit txtCo2;
        private DevExpress.XtraEditors.LabelControl L14_ouletco2;
        private System.Windows.Forms.Panel panelSoftening;
        private DevExpress.XtraEditors.TextEdit txtCa;
        private DevExpress.XtraEditors.LabelControl L12_caleakage;
        private DevExpress.XtraEditors.LabelControl L13_mgleakage;
        private DevExpress.XtraEditors.TextEdit txtMg;
        private DevExpress.XtraEditors.LabelControl labelControl12;
        private DevExpress.XtraEditors.LabelControl labelControl11;
        private System.Windows.Forms.Panel panelAdjustment;
        private DevExpress.XtraEditors.TextEdit txtTargetpH;
        private DevExpress.XtraEditors.LabelControl L09_targetph;
        private DevExpress.XtraEditors.TextEdit txtTargetSDi;
        private DevExpress.XtraEditors.LabelControl L10_targetsdi;
        private DevExpress.XtraEditors.LabelControl L11_chemical;
        private DevExpress.XtraEditors.ComboBoxEdit cbChemical;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.Panel panel13;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn L15_subject;
        private DevExpress.XtraGrid.Columns.GridColumn L16_rawwater;
        private DevExpress.XtraGrid.Columns.GridColumn L17_adjfeedwater;
        private DevExpress.XtraGrid.Columns.GridColumn L18_concentrate;
        private DevExpress.XtraGrid.Columns.GridColumn L19_saturationlimits;
        private System.Windows.Forms.Panel panel14;
        private System.Windows.Forms.Panel panel16;
        private System.Windows.Forms.Panel panel15;
        private System.Windows.Forms.Panel panel17;
        private System.Windows.Forms.Panel panel7;
        private DevExpress.XtraEditors.GroupControl L20_caution;
        private DevExpress.XtraEditors.LabelControl L21_cautionText;
        private CButton btnCancel;
        private CButton btnSave;
        private System.Windows.Forms.PictureBox picture_logo;
    }
}

namespace QPlus
{
    partial class ucMenu_DesignTool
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.xtraScrollableControl1 = new DevExpress.XtraEditors.XtraScrollableControl();
            this.panel20 = new System.Windows.Forms.Panel();
            this.btnCoefficient = new System.Windows.Forms.PictureBox();
            this.lblCoefficient = new DevExpress.XtraEditors.LabelControl();
            this.panel19 = new System.Windows.Forms.Panel();
            this.btnIterations = new System.Windows.Forms.PictureBox();
            this.lblIterations = new DevExpress.XtraEditors.LabelControl();
            this.panel10 = new System.Windows.Forms.Panel();
            this.btnCompaction = new System.Windows.Forms.PictureBox();
            this.lblCompaction = new DevExpress.XtraEditors.LabelControl();
            this.panel9 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.btnInterStage = new System.Windows.Forms.PictureBox();
            this.lblInterStage = new DevExpress.XtraEditors.LabelControl();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel18 = new System.Windows.Forms.Panel();
            this.btnERD = new System.Windows.Forms.PictureBox();
            this.lblERD = new DevExpress.XtraEditors.LabelControl();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel17 = new System.Windows.Forms.Panel();
            this.btnBackPressure = new System.Windows.Forms.PictureBox();
            this.lblBackPressure = new DevExpress.XtraEditors.LabelControl();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel16 = new System.Windows.Forms.Panel();
            this.btnBoostPressure = new System.Windows.Forms.PictureBox();
            this.lblBoostPressure = new DevExpress.XtraEditors.LabelControl();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel15 = new System.Windows.Forms.Panel();
            this.btnRawWaterBlending = new System.Windows.Forms.PictureBox();
            this.lblRawWaterBlending = new DevExpress.XtraEditors.LabelControl();
            this.panel_byPass = new System.Windows.Forms.Panel();
            this.panel14 = new System.Windows.Forms.Panel();
            this.btnByPass = new System.Windows.Forms.PictureBox();
            this.lblByPass = new DevExpress.XtraEditors.LabelControl();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel13 = new System.Windows.Forms.Panel();
            this.btnSplit = new System.Windows.Forms.PictureBox();
            this.lblSplit = new DevExpress.XtraEditors.LabelControl();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel12 = new System.Windows.Forms.Panel();
            this.btnRecirculation = new System.Windows.Forms.PictureBox();
            this.lblRecurculation = new DevExpress.XtraEditors.LabelControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel11 = new System.Windows.Forms.Panel();
            this.btnChemicalInjection = new System.Windows.Forms.PictureBox();
            this.lblChemicalInjection = new DevExpress.XtraEditors.LabelControl();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip3 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip4 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip5 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip6 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip7 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip8 = new System.Windows.Forms.ToolTip(this.components);
            this.xtraScrollableControl1.SuspendLayout();
            this.panel20.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnCoefficient)).BeginInit();
            this.panel19.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnIterations)).BeginInit();
            this.panel10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnCompaction)).BeginInit();
            this.panel9.SuspendLayout();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnInterStage)).BeginInit();
            this.panel8.SuspendLayout();
            this.panel18.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnERD)).BeginInit();
            this.panel7.SuspendLayout();
            this.panel17.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBackPressure)).BeginInit();
            this.panel6.SuspendLayout();
            this.panel16.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnBoostPressure)).BeginInit();
            this.panel5.SuspendLayout();
            this.panel15.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnRawWaterBlending)).BeginInit();
            this.panel_byPass.SuspendLayout();
            this.panel14.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnByPass)).BeginInit();
            this.panel3.SuspendLayout();
            this.panel13.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnSplit)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel12.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnRecirculation)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnChemicalInjection)).BeginInit();
            this.SuspendLayout();
            // 
            // xtraScrollableControl1
            // 
            this.xtraScrollableControl1.Controls.Add(this.panel20);
            this.xtraScrollableControl1.Controls.Add(this.panel19);
            this.xtraScrollableControl1.Controls.Add(this.panel10);
            this.xtraScrollableControl1.Controls.Add(this.panel9);
            this.xtraScrollableControl1.Controls.Add(this.panel8);
            this.xtraScrollableControl1.Controls.Add(this.panel7);
            this.xtraScrollableControl1.Controls.Add(this.panel6);
            this.xtraScrollableControl1.Controls.Add(this.panel5);
            this.xtraScrollableControl1.Controls.Add(this.panel_byPass);
            this.xtraScrollableControl1.Controls.Add(this.panel3);
            this.xtraScrollableControl1.Controls.Add(this.panel2);
            this.xtraScrollableControl1.Controls.Add(this.panel1);
            this.xtraScrollableControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraScrollableControl1.Location = new System.Drawing.Point(0, 0);
            this.xtraScrollableControl1.Name = "xtraScrollableControl1";
            this.xtraScrollableControl1.Size = new System.Drawing.Size(1191, 150);
            this.xtraScrollableControl1.TabIndex = 0;
            // 
            // panel20
            // 
            this.panel20.Controls.Add(this.btnCoefficient);
            this.panel20.Controls.Add(this.lblCoefficient);
            this.panel20.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel20.Location = new System.Drawing.Point(974, 0);
            this.panel20.Name = "panel20";
            this.panel20.Size = new System.Drawing.Size(100, 150);
            this.panel20.TabIndex = 11;
            // 
            // btnCoefficient
            // 
            this.btnCoefficient.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnCoefficient.Image = global::QPlus.Properties.Resources.btn_version;
            this.btnCoefficient.Location = new System.Drawing.Point(0, 0);
            this.btnCoefficient.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCoefficient.Name = "btnCoefficient";
            this.btnCoefficient.Size = new System.Drawing.Size(100, 120);
            this.btnCoefficient.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnCoefficient.TabIndex = 15;
            this.btnCoefficient.TabStop = false;
            this.btnCoefficient.Click += new System.EventHandler(this.btnCoefficient_Click);
            // 
            // lblCoefficient
            // 
            this.lblCoefficient.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblCoefficient.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblCoefficient.Appearance.Options.UseFont = true;
            this.lblCoefficient.Appearance.Options.UseForeColor = true;
            this.lblCoefficient.Appearance.Options.UseTextOptions = true;
            this.lblCoefficient.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblCoefficient.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblCoefficient.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblCoefficient.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblCoefficient.Location = new System.Drawing.Point(0, 120);
            this.lblCoefficient.Name = "lblCoefficient";
            this.lblCoefficient.Size = new System.Drawing.Size(100, 30);
            this.lblCoefficient.TabIndex = 14;
            this.lblCoefficient.Text = "Coefficient";
            // 
            // panel19
            // 
            this.panel19.Controls.Add(this.btnIterations);
            this.panel19.Controls.Add(this.lblIterations);
            this.panel19.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel19.Location = new System.Drawing.Point(874, 0);
            this.panel19.Name = "panel19";
            this.panel19.Size = new System.Drawing.Size(100, 150);
            this.panel19.TabIndex = 10;
            // 
            // btnIterations
            // 
            this.btnIterations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnIterations.Image = global::QPlus.Properties.Resources.btn_version;
            this.btnIterations.Location = new System.Drawing.Point(0, 0);
            this.btnIterations.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnIterations.Name = "btnIterations";
            this.btnIterations.Size = new System.Drawing.Size(100, 120);
            this.btnIterations.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnIterations.TabIndex = 15;
            this.btnIterations.TabStop = false;
            this.btnIterations.Click += new System.EventHandler(this.btnIterations_Click);
            // 
            // lblIterations
            // 
            this.lblIterations.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblIterations.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblIterations.Appearance.Options.UseFont = true;
            this.lblIterations.Appearance.Options.UseForeColor = true;
            this.lblIterations.Appearance.Options.UseTextOptions = true;
            this.lblIterations.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblIterations.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblIterations.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblIterations.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblIterations.Location = new System.Drawing.Point(0, 120);
            this.lblIterations.Name = "lblIterations";
            this.lblIterations.Size = new System.Drawing.Size(100, 30);
            this.lblIterations.TabIndex = 14;
            this.lblIterations.Text = "Iteration";
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.btnCompaction);
            this.panel10.Controls.Add(this.lblCompaction);
            this.panel10.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel10.Location = new System.Drawing.Point(774, 0);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(100, 150);
            this.panel10.TabIndex = 9;
            // 
            // btnCompaction
            // 
            this.btnCompaction.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnCompaction.Image = global::QPlus.Properties.Resources.CompactionIcon;
            this.btnCompaction.Location = new System.Drawing.Point(0, 0);
            this.btnCompaction.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCompaction.Name = "btnCompaction";
            this.btnCompaction.Size = new System.Drawing.Size(100, 120);
            this.btnCompaction.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnCompaction.TabIndex = 7;
            this.btnCompaction.TabStop = false;
            this.btnCompaction.Click += new System.EventHandler(this.btnCompaction_Click);
            // 
            // lblCompaction
            // 
            this.lblCompaction.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblCompaction.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblCompaction.Appearance.Options.UseFont = true;
            this.lblCompaction.Appearance.Options.UseForeColor = true;
            this.lblCompaction.Appearance.Options.UseTextOptions = true;
            this.lblCompaction.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblCompaction.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblCompaction.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblCompaction.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblCompaction.Location = new System.Drawing.Point(0, 120);
            this.lblCompaction.Name = "lblCompaction";
            this.lblCompaction.Size = new System.Drawing.Size(100, 30);
            this.lblCompaction.TabIndex = 6;
            this.lblCompaction.Text = "Compaction";
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.panel4);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel9.Location = new System.Drawing.Point(650, 0);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(124, 150);
            this.panel9.TabIndex = 8;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.btnInterStage);
            this.panel4.Controls.Add(this.lblInterStage);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel4.Name = "panel4";
            this.panel4.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel4.Size = new System.Drawing.Size(124, 150);
            this.panel4.TabIndex = 22;
            // 
            // btnInterStage
            // 
            this.btnInterStage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnInterStage.Image = global::QPlus.Properties.Resources.btn_interStage1;
            this.btnInterStage.Location = new System.Drawing.Point(3, 4);
            this.btnInterStage.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnInterStage.Name = "btnInterStage";
            this.btnInterStage.Size = new System.Drawing.Size(118, 112);
            this.btnInterStage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnInterStage.TabIndex = 1;
            this.btnInterStage.TabStop = false;
            this.btnInterStage.Click += new System.EventHandler(this.btnInterStage_Click);
            this.btnInterStage.MouseEnter += new System.EventHandler(this.btnInterStage_MouseEnter);
            this.btnInterStage.MouseLeave += new System.EventHandler(this.btnInterStage_MouseLeave);
            // 
            // lblInterStage
            // 
            this.lblInterStage.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblInterStage.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblInterStage.Appearance.Options.UseFont = true;
            this.lblInterStage.Appearance.Options.UseForeColor = true;
            this.lblInterStage.Appearance.Options.UseTextOptions = true;
            this.lblInterStage.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblInterStage.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblInterStage.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblInterStage.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblInterStage.Location = new System.Drawing.Point(3, 116);
            this.lblInterStage.Name = "lblInterStage";
            this.lblInterStage.Size = new System.Drawing.Size(118, 30);
            this.lblInterStage.TabIndex = 0;
            this.lblInterStage.Text = "Inter-stage \r\nPressure Loss";
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.panel18);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel8.Location = new System.Drawing.Point(570, 0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(80, 150);
            this.panel8.TabIndex = 7;
            // 
            // panel18
            // 
            this.panel18.Controls.Add(this.btnERD);
            this.panel18.Controls.Add(this.lblERD);
            this.panel18.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel18.Location = new System.Drawing.Point(0, 0);
            this.panel18.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel18.Name = "panel18";
            this.panel18.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel18.Size = new System.Drawing.Size(80, 150);
            this.panel18.TabIndex = 21;
            // 
            // btnERD
            // 
            this.btnERD.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnERD.Image = global::QPlus.Properties.Resources.erd_new45x;
            this.btnERD.Location = new System.Drawing.Point(3, 4);
            this.btnERD.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnERD.Name = "btnERD";
            this.btnERD.Size = new System.Drawing.Size(74, 112);
            this.btnERD.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnERD.TabIndex = 1;
            this.btnERD.TabStop = false;
            this.btnERD.Click += new System.EventHandler(this.btnERD_Click);
            this.btnERD.MouseEnter += new System.EventHandler(this.btnERD_MouseEnter);
            this.btnERD.MouseLeave += new System.EventHandler(this.btnERD_MouseLeave);
            // 
            // lblERD
            // 
            this.lblERD.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblERD.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblERD.Appearance.Options.UseFont = true;
            this.lblERD.Appearance.Options.UseForeColor = true;
            this.lblERD.Appearance.Options.UseTextOptions = true;
            this.lblERD.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblERD.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblERD.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblERD.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblERD.Location = new System.Drawing.Point(3, 116);
            this.lblERD.Name = "lblERD";
            this.lblERD.Size = new System.Drawing.Size(74, 30);
            this.lblERD.TabIndex = 0;
            this.lblERD.Text = "ERD";
            this.lblERD.Click += new System.EventHandler(this.lblERD_Click);
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.panel17);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel7.Location = new System.Drawing.Point(480, 0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(90, 150);
            this.panel7.TabIndex = 6;
            // 
            // panel17
            // 
            this.panel17.Controls.Add(this.btnBackPressure);
            this.panel17.Controls.Add(this.lblBackPressure);
            this.panel17.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel17.Location = new System.Drawing.Point(0, 0);
            this.panel17.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel17.Name = "panel17";
            this.panel17.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel17.Size = new System.Drawing.Size(90, 150);
            this.panel17.TabIndex = 20;
            // 
            // btnBackPressure
            // 
            this.btnBackPressure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnBackPressure.Image = global::QPlus.Properties.Resources.backpressure_new;
            this.btnBackPressure.Location = new System.Drawing.Point(3, 4);
            this.btnBackPressure.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnBackPressure.Name = "btnBackPressure";
            this.btnBackPressure.Size = new System.Drawing.Size(84, 112);
            this.btnBackPressure.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnBackPressure.TabIndex = 1;
            this.btnBackPressure.TabStop = false;
            this.btnBackPressure.Click += new System.EventHandler(this.btnBackPressure_Click);
            this.btnBackPressure.MouseEnter += new System.EventHandler(this.btnBackPressure_MouseEnter);
            this.btnBackPressure.MouseLeave += new System.EventHandler(this.btnBackPressure_MouseLeave);
            // 
            // lblBackPressure
            // 
            this.lblBackPressure.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblBackPressure.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblBackPressure.Appearance.Options.UseFont = true;
            this.lblBackPressure.Appearance.Options.UseForeColor = true;
            this.lblBackPressure.Appearance.Options.UseTextOptions = true;
            this.lblBackPressure.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblBackPressure.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblBackPressure.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblBackPressure.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblBackPressure.Location = new System.Drawing.Point(3, 116);
            this.lblBackPressure.Name = "lblBackPressure";
            this.lblBackPressure.Size = new System.Drawing.Size(84, 30);
            this.lblBackPressure.TabIndex = 0;
            this.lblBackPressure.Text = "Back\r\nPressure";
            this.lblBackPressure.Click += new System.EventHandler(this.lblBackPressure_Click);
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.panel16);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel6.Location = new System.Drawing.Point(400, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(80, 150);
            this.panel6.TabIndex = 5;
            // 
            // panel16
            // 
            this.panel16.Controls.Add(this.btnBoostPressure);
            this.panel16.Controls.Add(this.lblBoostPressure);
            this.panel16.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel16.Location = new System.Drawing.Point(0, 0);
            this.panel16.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel16.Name = "panel16";
            this.panel16.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel16.Size = new System.Drawing.Size(80, 150);
            this.panel16.TabIndex = 19;
            // 
            // btnBoostPressure
            // 
            this.btnBoostPressure.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnBoostPressure.Image = global::QPlus.Properties.Resources.boostPressure_new40x;
            this.btnBoostPressure.Location = new System.Drawing.Point(3, 4);
            this.btnBoostPressure.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnBoostPressure.Name = "btnBoostPressure";
            this.btnBoostPressure.Size = new System.Drawing.Size(74, 112);
            this.btnBoostPressure.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnBoostPressure.TabIndex = 1;
            this.btnBoostPressure.TabStop = false;
            this.btnBoostPressure.Click += new System.EventHandler(this.btnBoostPressure_Click);
            this.btnBoostPressure.MouseEnter += new System.EventHandler(this.btnBoostPressure_MouseEnter);
            this.btnBoostPressure.MouseLeave += new System.EventHandler(this.btnBoostPressure_MouseLeave);
            // 
            // lblBoostPressure
            // 
            this.lblBoostPressure.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblBoostPressure.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblBoostPressure.Appearance.Options.UseFont = true;
            this.lblBoostPressure.Appearance.Options.UseForeColor = true;
            this.lblBoostPressure.Appearance.Options.UseTextOptions = true;
            this.lblBoostPressure.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblBoostPressure.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblBoostPressure.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblBoostPressure.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblBoostPressure.Location = new System.Drawing.Point(3, 116);
            this.lblBoostPressure.Name = "lblBoostPressure";
            this.lblBoostPressure.Size = new System.Drawing.Size(74, 30);
            this.lblBoostPressure.TabIndex = 0;
            this.lblBoostPressure.Text = "Boost\r\nPressure";
            this.lblBoostPressure.Click += new System.EventHandler(this.lblBoostPressure_Click);
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.panel15);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel5.Location = new System.Drawing.Point(320, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(80, 150);
            this.panel5.TabIndex = 4;
            // 
            // panel15
            // 
            this.panel15.Controls.Add(this.btnRawWaterBlending);
            this.panel15.Controls.Add(this.lblRawWaterBlending);
            this.panel15.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel15.Location = new System.Drawing.Point(0, 0);
            this.panel15.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel15.Name = "panel15";
            this.panel15.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel15.Size = new System.Drawing.Size(80, 150);
            this.panel15.TabIndex = 18;
            // 
            // btnRawWaterBlending
            // 
            this.btnRawWaterBlending.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnRawWaterBlending.Image = global::QPlus.Properties.Resources.btn_rawwater2;
            this.btnRawWaterBlending.Location = new System.Drawing.Point(3, 4);
            this.btnRawWaterBlending.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnRawWaterBlending.Name = "btnRawWaterBlending";
            this.btnRawWaterBlending.Size = new System.Drawing.Size(74, 112);
            this.btnRawWaterBlending.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnRawWaterBlending.TabIndex = 1;
            this.btnRawWaterBlending.TabStop = false;
            this.btnRawWaterBlending.Click += new System.EventHandler(this.btnRawWaterBlending_Click);
            this.btnRawWaterBlending.MouseEnter += new System.EventHandler(this.btnRawWaterBlending_MouseEnter);
            this.btnRawWaterBlending.MouseLeave += new System.EventHandler(this.btnRawWaterBlending_MouseLeave);
            // 
            // lblRawWaterBlending
            // 
            this.lblRawWaterBlending.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblRawWaterBlending.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblRawWaterBlending.Appearance.Options.UseFont = true;
            this.lblRawWaterBlending.Appearance.Options.UseForeColor = true;
            this.lblRawWaterBlending.Appearance.Options.UseTextOptions = true;
            this.lblRawWaterBlending.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblRawWaterBlending.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblRawWaterBlending.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblRawWaterBlending.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblRawWaterBlending.Location = new System.Drawing.Point(3, 116);
            this.lblRawWaterBlending.Name = "lblRawWaterBlending";
            this.lblRawWaterBlending.Size = new System.Drawing.Size(74, 30);
            this.lblRawWaterBlending.TabIndex = 0;
            this.lblRawWaterBlending.Text = "Raw Water\r\nBlending";
            this.lblRawWaterBlending.Click += new System.EventHandler(this.lblRawWaterBlending_Click);
            // 
            // panel_byPass
            // 
            this.panel_byPass.Controls.Add(this.panel14);
            this.panel_byPass.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_byPass.Location = new System.Drawing.Point(240, 0);
            this.panel_byPass.Name = "panel_byPass";
            this.panel_byPass.Size = new System.Drawing.Size(80, 150);
            this.panel_byPass.TabIndex = 3;
            this.panel_byPass.Visible = false;
            // 
            // panel14
            // 
            this.panel14.Controls.Add(this.btnByPass);
            this.panel14.Controls.Add(this.lblByPass);
            this.panel14.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel14.Location = new System.Drawing.Point(0, 0);
            this.panel14.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel14.Name = "panel14";
            this.panel14.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel14.Size = new System.Drawing.Size(52, 150);
            this.panel14.TabIndex = 17;
            this.panel14.Visible = false;
            // 
            // btnByPass
            // 
            this.btnByPass.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnByPass.Image = global::QPlus.Properties.Resources.btn_rawwater;
            this.btnByPass.Location = new System.Drawing.Point(3, 4);
            this.btnByPass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnByPass.Name = "btnByPass";
            this.btnByPass.Size = new System.Drawing.Size(46, 112);
            this.btnByPass.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnByPass.TabIndex = 1;
            this.btnByPass.TabStop = false;
            this.btnByPass.Click += new System.EventHandler(this.btnByPass_Click);
            this.btnByPass.MouseEnter += new System.EventHandler(this.btnByPass_MouseEnter);
            this.btnByPass.MouseLeave += new System.EventHandler(this.btnByPass_MouseLeave);
            // 
            // lblByPass
            // 
            this.lblByPass.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblByPass.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblByPass.Appearance.Options.UseFont = true;
            this.lblByPass.Appearance.Options.UseForeColor = true;
            this.lblByPass.Appearance.Options.UseTextOptions = true;
            this.lblByPass.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblByPass.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblByPass.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblByPass.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblByPass.Location = new System.Drawing.Point(3, 116);
            this.lblByPass.Name = "lblByPass";
            this.lblByPass.Size = new System.Drawing.Size(46, 30);
            this.lblByPass.TabIndex = 0;
            this.lblByPass.Text = "By Pass";
            this.lblByPass.Click += new System.EventHandler(this.lblByPass_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.panel13);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(160, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(80, 150);
            this.panel3.TabIndex = 2;
            // 
            // panel13
            // 
            this.panel13.Controls.Add(this.btnSplit);
            this.panel13.Controls.Add(this.lblSplit);
            this.panel13.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel13.Location = new System.Drawing.Point(0, 0);
            this.panel13.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel13.Name = "panel13";
            this.panel13.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel13.Size = new System.Drawing.Size(80, 150);
            this.panel13.TabIndex = 16;
            // 
            // btnSplit
            // 
            this.btnSplit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnSplit.Image = global::QPlus.Properties.Resources.btn_split;
            this.btnSplit.Location = new System.Drawing.Point(3, 4);
            this.btnSplit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSplit.Name = "btnSplit";
            this.btnSplit.Size = new System.Drawing.Size(74, 112);
            this.btnSplit.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnSplit.TabIndex = 1;
            this.btnSplit.TabStop = false;
            this.btnSplit.Click += new System.EventHandler(this.btnSplit_Click);
            this.btnSplit.MouseEnter += new System.EventHandler(this.btnSplit_MouseEnter);
            this.btnSplit.MouseLeave += new System.EventHandler(this.btnSplit_MouseLeave);
            // 
            // lblSplit
            // 
            this.lblSplit.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblSplit.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblSplit.Appearance.Options.UseFont = true;
            this.lblSplit.Appearance.Options.UseForeColor = true;
            this.lblSplit.Appearance.Options.UseTextOptions = true;
            this.lblSplit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblSplit.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblSplit.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblSplit.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblSplit.Location = new System.Drawing.Point(3, 116);
            this.lblSplit.Name = "lblSplit";
            this.lblSplit.Size = new System.Drawing.Size(74, 30);
            this.lblSplit.TabIndex = 0;
            this.lblSplit.Text = "Split";
            this.lblSplit.Click += new System.EventHandler(this.lblSplit_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel12);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(80, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(80, 150);
            this.panel2.TabIndex = 1;
            // 
            // panel12
            // 
            this.panel12.Controls.Add(this.btnRecirculation);
            this.panel12.Controls.Add(this.lblRecurculation);
            this.panel12.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel12.Location = new System.Drawing.Point(0, 0);
            this.panel12.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel12.Name = "panel12";
            this.panel12.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel12.Size = new System.Drawing.Size(80, 150);
            this.panel12.TabIndex = 15;
            // 
            // btnRecirculation
            // 
            this.btnRecirculation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnRecirculation.Image = global::QPlus.Properties.Resources.btn_recirculation;
            this.btnRecirculation.Location = new System.Drawing.Point(3, 4);
            this.btnRecirculation.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnRecirculation.Name = "btnRecirculation";
            this.btnRecirculation.Size = new System.Drawing.Size(74, 112);
            this.btnRecirculation.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnRecirculation.TabIndex = 1;
            this.btnRecirculation.TabStop = false;
            this.btnRecirculation.Click += new System.EventHandler(this.btnRecirculation_Click);
            this.btnRecirculation.MouseEnter += new System.EventHandler(this.btnRecirculation_MouseEnter);
            this.btnRecirculation.MouseLeave += new System.EventHandler(this.btnRecirculation_MouseLeave);
            // 
            // lblRecurculation
            // 
            this.lblRecurculation.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblRecurculation.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblRecurculation.Appearance.Options.UseFont = true;
            this.lblRecurculation.Appearance.Options.UseForeColor = true;
            this.lblRecurculation.Appearance.Options.UseTextOptions = true;
            this.lblRecurculation.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblRecurculation.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblRecurculation.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblRecurculation.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblRecurculation.Location = new System.Drawing.Point(3, 116);
            this.lblRecurculation.Name = "lblRecurculation";
            this.lblRecurculation.Size = new System.Drawing.Size(74, 30);
            this.lblRecurculation.TabIndex = 0;
            this.lblRecurculation.Text = "Recirculation";
            this.lblRecurculation.Click += new System.EventHandler(this.lblRecurculation_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel11);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(80, 150);
            this.panel1.TabIndex = 0;
            // 
            // panel11
            // 
            this.panel11.Controls.Add(this.btnChemicalInjection);
            this.panel11.Controls.Add(this.lblChemicalInjection);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel11.Location = new System.Drawing.Point(0, 0);
            this.panel11.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel11.Name = "panel11";
            this.panel11.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel11.Size = new System.Drawing.Size(80, 150);
            this.panel11.TabIndex = 13;
            // 
            // btnChemicalInjection
            // 
            this.btnChemicalInjection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnChemicalInjection.Image = global::QPlus.Properties.Resources.btn_chemical;
            this.btnChemicalInjection.Location = new System.Drawing.Point(3, 4);
            this.btnChemicalInjection.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnChemicalInjection.Name = "btnChemicalInjection";
            this.btnChemicalInjection.Size = new System.Drawing.Size(74, 112);
            this.btnChemicalInjection.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnChemicalInjection.TabIndex = 1;
            this.btnChemicalInjection.TabStop = false;
            this.btnChemicalInjection.Click += new System.EventHandler(this.btnChemicalInjection_Click);
            this.btnChemicalInjection.MouseEnter += new System.EventHandler(this.btnChemicalInjection_MouseEnter);
            this.btnChemicalInjection.MouseLeave += new System.EventHandler(this.btnChemicalInjection_MouseLeave);
            // 
            // lblChemicalInjection
            // 
            this.lblChemicalInjection.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblChemicalInjection.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblChemicalInjection.Appearance.Options.UseFont = true;
            this.lblChemicalInjection.Appearance.Options.UseForeColor = true;
            this.lblChemicalInjection.Appearance.Options.UseTextOptions = true;
            this.lblChemicalInjection.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblChemicalInjection.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblChemicalInjection.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblChemicalInjection.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblChemicalInjection.Location = new System.Drawing.Point(3, 116);
            this.lblChemicalInjection.Name = "lblChemicalInjection";
            this.lblChemicalInjection.Size = new System.Drawing.Size(74, 30);
            this.lblChemicalInjection.TabIndex = 0;
            this.lblChemicalInjection.Text = "Chemical\r\nInjection";
            this.lblChemicalInjection.Click += new System.EventHandler(this.lblChemicalInjection_Click);
            // 
            // ucMenu_DesignTool
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.xtraScrollableControl1);
            this.Name = "ucMenu_DesignTool";
            this.Size = new System.Drawing.Size(1191, 150);
            this.xtraScrollableControl1.ResumeLayout(false);
            this.panel20.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnCoefficient)).EndInit();
            this.panel19.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnIterations)).EndInit();
            this.panel10.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnCompaction)).EndInit();
            this.panel9.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnInterStage)).EndInit();
            this.panel8.ResumeLayout(false);
            this.panel18.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnERD)).EndInit();
            this.panel7.ResumeLayout(false);
            this.panel17.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnBackPressure)).EndInit();
            this.panel6.ResumeLayout(false);
            this.panel16.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnBoostPressure)).EndInit();
            this.panel5.ResumeLayout(false);
            this.panel15.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnRawWaterBlending)).EndInit();
            this.panel_byPass.ResumeLayout(false);
            this.panel14.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnByPass)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel13.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnSplit)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel12.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnRecirculation)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel11.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnChemicalInjection)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraEditors.XtraScrollableControl xtraScrollableControl1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel_byPass;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.PictureBox btnChemicalInjection;
        private DevExpress.XtraEditors.LabelControl lblChemicalInjection;
        private System.Windows.Forms.Panel panel12;
        private System.Windows.Forms.PictureBox btnRecirculation;
        private DevExpress.XtraEditors.LabelControl lblRecurculation;
        private System.Windows.Forms.Panel panel13;
        private System.Windows.Forms.PictureBox btnSplit;
        private DevExpress.XtraEditors.LabelControl lblSplit;
        private System.Windows.Forms.Panel panel14;
        private System.Windows.Forms.PictureBox btnByPass;
        private DevExpress.XtraEditors.LabelControl lblByPass;
        private System.Windows.Forms.Panel panel15;
        private System.Windows.Forms.PictureBox btnRawWaterBlending;
        private DevExpress.XtraEditors.LabelControl lblRawWaterBlending;
        private System.Windows.Forms.Panel panel16;
        private System.Windows.Forms.PictureBox btnBoostPressure;
        private DevExpress.XtraEditors.LabelControl lblBoostPressure;
        private System.Windows.Forms.Panel panel17;
        private System.Windows.Forms.PictureBox btnBackPressure;
        private DevExpress.XtraEditors.LabelControl lblBackPressure;
        private System.Windows.Forms.Panel panel18;
        private System.Windows.Forms.PictureBox btnERD;
        private DevExpress.XtraEditors.LabelControl lblERD;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolTip toolTip2;
        private System.Windows.Forms.ToolTip toolTip3;
        private System.Windows.Forms.ToolTip toolTip4;
        private System.Windows.Forms.ToolTip toolTip5;
        private System.Windows.Forms.ToolTip toolTip6;
        private System.Windows.Forms.ToolTip toolTip7;
        private System.Windows.Forms.ToolTip toolTip8;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.PictureBox btnInterStage;
        private DevExpress.XtraEditors.LabelControl lblInterStage;
        private System.Windows.Forms.Panel panel19;
        private System.Windows.Forms.Panel panel20;
        private System.Windows.Forms.PictureBox btnCoefficient;
        private DevExpress.XtraEditors.LabelControl lblCoefficient;
        private System.Windows.Forms.PictureBox btnIterations;
        private DevExpress.XtraEditors.LabelControl lblIterations;
        private System.Windows.Forms.PictureBox btnCompaction;
        private DevExpress.XtraEditors.LabelControl lblCompaction;
    }
}

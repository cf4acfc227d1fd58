namespace QPlus
{
    partial class ucMenu_File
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucMenu_File));
            this.pnOpen = new System.Windows.Forms.Panel();
            this.btnOpen = new System.Windows.Forms.PictureBox();
            this.lblOpen = new DevExpress.XtraEditors.LabelControl();
            this.pnSave = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.PictureBox();
            this.lblSave = new DevExpress.XtraEditors.LabelControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnSaveAs = new System.Windows.Forms.PictureBox();
            this.lblSaveAs = new DevExpress.XtraEditors.LabelControl();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnLoadOldFile = new System.Windows.Forms.PictureBox();
            this.lblLoadOldVersionFile = new DevExpress.XtraEditors.LabelControl();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnNewProject = new System.Windows.Forms.PictureBox();
            this.lblNewProject = new DevExpress.XtraEditors.LabelControl();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip3 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip4 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip5 = new System.Windows.Forms.ToolTip(this.components);
            this.panel4 = new System.Windows.Forms.Panel();
            this.picReset = new DevExpress.XtraEditors.PictureEdit();
            this.lblReset = new DevExpress.XtraEditors.LabelControl();
            this.behaviorManager1 = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
            this.xtraScrollableControl1 = new DevExpress.XtraEditors.XtraScrollableControl();
            this.panel11 = new System.Windows.Forms.Panel();
            this.panel10 = new System.Windows.Forms.Panel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.panel20 = new System.Windows.Forms.Panel();
            this.btnCaseAs = new System.Windows.Forms.PictureBox();
            this.lblCaseAs = new DevExpress.XtraEditors.LabelControl();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.toolTip6 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip7 = new System.Windows.Forms.ToolTip(this.components);
            this.alertControl1 = new DevExpress.XtraBars.Alerter.AlertControl(this.components);
            this.pnOpen.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnOpen)).BeginInit();
            this.pnSave.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnSaveAs)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnLoadOldFile)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnNewProject)).BeginInit();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picReset.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).BeginInit();
            this.xtraScrollableControl1.SuspendLayout();
            this.panel11.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel20.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnCaseAs)).BeginInit();
            this.panel7.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel5.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnOpen
            // 
            this.pnOpen.Controls.Add(this.btnOpen);
            this.pnOpen.Controls.Add(this.lblOpen);
            this.pnOpen.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnOpen.Location = new System.Drawing.Point(0, 0);
            this.pnOpen.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pnOpen.Name = "pnOpen";
            this.pnOpen.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pnOpen.Size = new System.Drawing.Size(80, 94);
            this.pnOpen.TabIndex = 0;
            // 
            // btnOpen
            // 
            this.btnOpen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnOpen.Image = global::QPlus.Properties.Resources.btn_open;
            this.btnOpen.Location = new System.Drawing.Point(3, 4);
            this.btnOpen.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(74, 56);
            this.btnOpen.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnOpen.TabIndex = 1;
            this.btnOpen.TabStop = false;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            this.btnOpen.MouseEnter += new System.EventHandler(this.btnOpen_MouseEnter);
            this.btnOpen.MouseLeave += new System.EventHandler(this.btnOpen_MouseLeave);
            // 
            // lblOpen
            // 
            this.lblOpen.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblOpen.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblOpen.Appearance.Options.UseFont = true;
            this.lblOpen.Appearance.Options.UseForeColor = true;
            this.lblOpen.Appearance.Options.UseTextOptions = true;
            this.lblOpen.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblOpen.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblOpen.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblOpen.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblOpen.Location = new System.Drawing.Point(3, 60);
            this.lblOpen.Name = "lblOpen";
            this.lblOpen.Size = new System.Drawing.Size(74, 30);
            this.lblOpen.TabIndex = 0;
            this.lblOpen.Text = "Open";
            this.lblOpen.Click += new System.EventHandler(this.lblOpen_Click);
            // 
            // pnSave
            // 
            this.pnSave.Controls.Add(this.btnSave);
            this.pnSave.Controls.Add(this.lblSave);
            this.pnSave.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnSave.Location = new System.Drawing.Point(0, 0);
            this.pnSave.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pnSave.Name = "pnSave";
            this.pnSave.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pnSave.Size = new System.Drawing.Size(80, 94);
            this.pnSave.TabIndex = 1;
            // 
            // btnSave
            // 
            this.btnSave.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnSave.Image = global::QPlus.Properties.Resources.btn_save;
            this.btnSave.Location = new System.Drawing.Point(3, 4);
            this.btnSave.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(74, 56);
            this.btnSave.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnSave.TabIndex = 1;
            this.btnSave.TabStop = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.btnSave.MouseEnter += new System.EventHandler(this.btnSave_MouseEnter);
            this.btnSave.MouseLeave += new System.EventHandler(this.btnSave_MouseLeave);
            // 
            // lblSave
            // 
            this.lblSave.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblSave.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblSave.Appearance.Options.UseFont = true;
            this.lblSave.Appearance.Options.UseForeColor = true;
            this.lblSave.Appearance.Options.UseTextOptions = true;
            this.lblSave.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblSave.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblSave.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblSave.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblSave.Location = new System.Drawing.Point(3, 60);
            this.lblSave.Name = "lblSave";
            this.lblSave.Size = new System.Drawing.Size(74, 30);
            this.lblSave.TabIndex = 0;
            this.lblSave.Text = "Save";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnSaveAs);
            this.panel1.Controls.Add(this.lblSaveAs);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel1.Size = new System.Drawing.Size(80, 94);
            this.panel1.TabIndex = 2;
            // 
            // btnSaveAs
            // 
            this.btnSaveAs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnSaveAs.Image = global::QPlus.Properties.Resources.btn_saveas;
            this.btnSaveAs.Location = new System.Drawing.Point(3, 4);
            this.btnSaveAs.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnSaveAs.Name = "btnSaveAs";
            this.btnSaveAs.Size = new System.Drawing.Size(74, 56);
            this.btnSaveAs.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnSaveAs.TabIndex = 1;
            this.btnSaveAs.TabStop = false;
            this.btnSaveAs.Click += new System.EventHandler(this.btnSaveAs_Click);
            this.btnSaveAs.MouseEnter += new System.EventHandler(this.btnSaveAs_MouseEnter);
            this.btnSaveAs.MouseLeave += new System.EventHandler(this.btnSaveAs_MouseLeave);
            // 
            // lblSaveAs
            // 
            this.lblSaveAs.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblSaveAs.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblSaveAs.Appearance.Options.UseFont = true;
            this.lblSaveAs.Appearance.Options.UseForeColor = true;
            this.lblSaveAs.Appearance.Options.UseTextOptions = true;
            this.lblSaveAs.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblSaveAs.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblSaveAs.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblSaveAs.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblSaveAs.Location = new System.Drawing.Point(3, 60);
            this.lblSaveAs.Name = "lblSaveAs";
            this.lblSaveAs.Size = new System.Drawing.Size(74, 30);
            this.lblSaveAs.TabIndex = 0;
            this.lblSaveAs.Text = "Save As";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnLoadOldFile);
            this.panel2.Controls.Add(this.lblLoadOldVersionFile);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel2.Name = "panel2";
            this.panel2.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel2.Size = new System.Drawing.Size(80, 94);
            this.panel2.TabIndex = 3;
            // 
            // btnLoadOldFile
            // 
            this.btnLoadOldFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnLoadOldFile.Image = global::QPlus.Properties.Resources.btn_load;
            this.btnLoadOldFile.Location = new System.Drawing.Point(3, 4);
            this.btnLoadOldFile.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnLoadOldFile.Name = "btnLoadOldFile";
            this.btnLoadOldFile.Size = new System.Drawing.Size(74, 56);
            this.btnLoadOldFile.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnLoadOldFile.TabIndex = 1;
            this.btnLoadOldFile.TabStop = false;
            this.btnLoadOldFile.Click += new System.EventHandler(this.btnLoadOldFile_Click);
            this.btnLoadOldFile.MouseEnter += new System.EventHandler(this.btnLoadOldFile_MouseEnter);
            this.btnLoadOldFile.MouseLeave += new System.EventHandler(this.btnLoadOldFile_MouseLeave);
            // 
            // lblLoadOldVersionFile
            // 
            this.lblLoadOldVersionFile.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblLoadOldVersionFile.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblLoadOldVersionFile.Appearance.Options.UseFont = true;
            this.lblLoadOldVersionFile.Appearance.Options.UseForeColor = true;
            this.lblLoadOldVersionFile.Appearance.Options.UseTextOptions = true;
            this.lblLoadOldVersionFile.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblLoadOldVersionFile.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblLoadOldVersionFile.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblLoadOldVersionFile.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblLoadOldVersionFile.Location = new System.Drawing.Point(3, 60);
            this.lblLoadOldVersionFile.Name = "lblLoadOldVersionFile";
            this.lblLoadOldVersionFile.Size = new System.Drawing.Size(74, 30);
            this.lblLoadOldVersionFile.TabIndex = 0;
            this.lblLoadOldVersionFile.Text = "Load old \r\nversion file";
            this.lblLoadOldVersionFile.Click += new System.EventHandler(this.lblLoadOldVersionFile_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnNewProject);
            this.panel3.Controls.Add(this.lblNewProject);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel3.Size = new System.Drawing.Size(80, 94);
            this.panel3.TabIndex = 4;
            // 
            // btnNewProject
            // 
            this.btnNewProject.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnNewProject.Image = global::QPlus.Properties.Resources.newProject;
            this.btnNewProject.Location = new System.Drawing.Point(3, 4);
            this.btnNewProject.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnNewProject.Name = "btnNewProject";
            this.btnNewProject.Size = new System.Drawing.Size(74, 56);
            this.btnNewProject.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnNewProject.TabIndex = 1;
            this.btnNewProject.TabStop = false;
            this.btnNewProject.Click += new System.EventHandler(this.btnNewProject_Click);
            this.btnNewProject.MouseEnter += new System.EventHandler(this.btnNewProject_MouseEnter);
            this.btnNewProject.MouseLeave += new System.EventHandler(this.btnNewProject_MouseLeave);
            // 
            // lblNewProject
            // 
            this.lblNewProject.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblNewProject.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblNewProject.Appearance.Options.UseFont = true;
            this.lblNewProject.Appearance.Options.UseForeColor = true;
            this.lblNewProject.Appearance.Options.UseTextOptions = true;
            this.lblNewProject.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblNewProject.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblNewProject.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblNewProject.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblNewProject.Location = new System.Drawing.Point(3, 60);
            this.lblNewProject.Name = "lblNewProject";
            this.lblNewProject.Size = new System.Drawing.Size(74, 30);
            this.lblNewProject.TabIndex = 0;
            this.lblNewProject.Text = "New Project";
            this.lblNewProject.Click += new System.EventHandler(this.lblNewProject_Click);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.picReset);
            this.panel4.Controls.Add(this.lblReset);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel4.Location = new System.Drawing.Point(0, 0);
            this.panel4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel4.Name = "panel4";
            this.panel4.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel4.Size = new System.Drawing.Size(80, 94);
            this.panel4.TabIndex = 5;
            // 
            // picReset
            // 
            this.picReset.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picReset.EditValue = resources.GetObject("picReset.EditValue");
            this.picReset.Location = new System.Drawing.Point(3, 4);
            this.picReset.Name = "picReset";
            this.picReset.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.picReset.Properties.Appearance.Options.UseBackColor = true;
            this.picReset.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.picReset.Properties.ShowCameraMenuItem = DevExpress.XtraEditors.Controls.CameraMenuItemVisibility.Auto;
            this.picReset.Size = new System.Drawing.Size(74, 56);
            this.picReset.TabIndex = 1;
            this.picReset.EditValueChanged += new System.EventHandler(this.pictureEdit1_EditValueChanged);
            this.picReset.Click += new System.EventHandler(this.pictureEdit1_Click);
            this.picReset.MouseEnter += new System.EventHandler(this.pictureEdit1_MouseEnter);
            this.picReset.MouseLeave += new System.EventHandler(this.pictureEdit1_MouseLeave);
            // 
            // lblReset
            // 
            this.lblReset.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblReset.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblReset.Appearance.Options.UseFont = true;
            this.lblReset.Appearance.Options.UseForeColor = true;
            this.lblReset.Appearance.Options.UseTextOptions = true;
            this.lblReset.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblReset.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblReset.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblReset.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblReset.Location = new System.Drawing.Point(3, 60);
            this.lblReset.Name = "lblReset";
            this.lblReset.Size = new System.Drawing.Size(74, 30);
            this.lblReset.TabIndex = 0;
            this.lblReset.Text = "Reset";
            this.lblReset.Click += new System.EventHandler(this.label1_Click);
            // 
            // xtraScrollableControl1
            // 
            this.xtraScrollableControl1.Controls.Add(this.panel11);
            this.xtraScrollableControl1.Controls.Add(this.panel10);
            this.xtraScrollableControl1.Controls.Add(this.panel9);
            this.xtraScrollableControl1.Controls.Add(this.panel8);
            this.xtraScrollableControl1.Controls.Add(this.panel7);
            this.xtraScrollableControl1.Controls.Add(this.panel6);
            this.xtraScrollableControl1.Controls.Add(this.panel5);
            this.xtraScrollableControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraScrollableControl1.Location = new System.Drawing.Point(0, 5);
            this.xtraScrollableControl1.Name = "xtraScrollableControl1";
            this.xtraScrollableControl1.Size = new System.Drawing.Size(1403, 94);
            this.xtraScrollableControl1.TabIndex = 6;
            // 
            // panel11
            // 
            this.panel11.Controls.Add(this.panel4);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel11.Location = new System.Drawing.Point(480, 0);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(80, 94);
            this.panel11.TabIndex = 8;
            // 
            // panel10
            // 
            this.panel10.Controls.Add(this.panel3);
            this.panel10.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel10.Location = new System.Drawing.Point(400, 0);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(80, 94);
            this.panel10.TabIndex = 7;
            // 
            // panel9
            // 
            this.panel9.Controls.Add(this.panel2);
            this.panel9.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel9.Location = new System.Drawing.Point(320, 0);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(80, 94);
            this.panel9.TabIndex = 6;
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.panel20);
            this.panel8.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel8.Location = new System.Drawing.Point(240, 0);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(80, 94);
            this.panel8.TabIndex = 5;
            // 
            // panel20
            // 
            this.panel20.Controls.Add(this.btnCaseAs);
            this.panel20.Controls.Add(this.lblCaseAs);
            this.panel20.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel20.Location = new System.Drawing.Point(0, 0);
            this.panel20.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel20.Name = "panel20";
            this.panel20.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel20.Size = new System.Drawing.Size(80, 94);
            this.panel20.TabIndex = 24;
            // 
            // btnCaseAs
            // 
            this.btnCaseAs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnCaseAs.Image = global::QPlus.Properties.Resources.btn_caseas;
            this.btnCaseAs.Location = new System.Drawing.Point(3, 4);
            this.btnCaseAs.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCaseAs.Name = "btnCaseAs";
            this.btnCaseAs.Size = new System.Drawing.Size(74, 56);
            this.btnCaseAs.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnCaseAs.TabIndex = 1;
            this.btnCaseAs.TabStop = false;
            this.btnCaseAs.Click += new System.EventHandler(this.btnCaseAs_Click);
            this.btnCaseAs.MouseEnter += new System.EventHandler(this.btnCaseAs_MouseEnter);
            this.btnCaseAs.MouseLeave += new System.EventHandler(this.btnCaseAs_MouseLeave);
            // 
            // lblCaseAs
            // 
            this.lblCaseAs.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblCaseAs.Appearance.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(68)))), ((int)(((byte)(68)))));
            this.lblCaseAs.Appearance.Options.UseFont = true;
            this.lblCaseAs.Appearance.Options.UseForeColor = true;
            this.lblCaseAs.Appearance.Options.UseTextOptions = true;
            this.lblCaseAs.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblCaseAs.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblCaseAs.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblCaseAs.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblCaseAs.Location = new System.Drawing.Point(3, 60);
            this.lblCaseAs.Name = "lblCaseAs";
            this.lblCaseAs.Size = new System.Drawing.Size(74, 30);
            this.lblCaseAs.TabIndex = 0;
            this.lblCaseAs.Text = "Case As";
            this.lblCaseAs.Click += new System.EventHandler(this.lblCaseAs_Click);
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.panel1);
            this.panel7.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel7.Location = new System.Drawing.Point(160, 0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(80, 94);
            this.panel7.TabIndex = 4;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.pnSave);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel6.Location = new System.Drawing.Point(80, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(80, 94);
            this.panel6.TabIndex = 2;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.pnOpen);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel5.Location = new System.Drawing.Point(0, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(80, 94);
            this.panel5.TabIndex = 0;
            // 
            // ucMenu_File
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.xtraScrollableControl1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(0, 0, 0, 6);
            this.Name = "ucMenu_File";
            this.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.Size = new System.Drawing.Size(1403, 104);
            this.Load += new System.EventHandler(this.ucMenu_File_Load);
            this.pnOpen.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnOpen)).EndInit();
            this.pnSave.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnSave)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnSaveAs)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnLoadOldFile)).EndInit();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnNewProject)).EndInit();
            this.panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picReset.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).EndInit();
            this.xtraScrollableControl1.ResumeLayout(false);
            this.panel11.ResumeLayout(false);
            this.panel10.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel20.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnCaseAs)).EndInit();
            this.panel7.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel pnOpen;
        private DevExpress.XtraEditors.LabelControl lblOpen;
        private System.Windows.Forms.PictureBox btnOpen;
        private System.Windows.Forms.Panel pnSave;
        private System.Windows.Forms.PictureBox btnSave;
        private DevExpress.XtraEditors.LabelControl lblSave;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox btnSaveAs;
        private DevExpress.XtraEditors.LabelControl lblSaveAs;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.PictureBox btnLoadOldFile;
        private DevExpress.XtraEditors.LabelControl lblLoadOldVersionFile;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.PictureBox btnNewProject;
        private DevExpress.XtraEditors.LabelControl lblNewProject;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolTip toolTip2;
        private System.Windows.Forms.ToolTip toolTip3;
        private System.Windows.Forms.ToolTip toolTip4;
        private System.Windows.Forms.ToolTip toolTip5;
        private System.Windows.Forms.Panel panel4;
        private DevExpress.XtraEditors.LabelControl lblReset;
        private DevExpress.XtraEditors.PictureEdit picReset;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager1;
        private DevExpress.XtraEditors.XtraScrollableControl xtraScrollableControl1;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel20;
        private System.Windows.Forms.PictureBox btnCaseAs;
        private DevExpress.XtraEditors.LabelControl lblCaseAs;
        private System.Windows.Forms.ToolTip toolTip6;
        private System.Windows.Forms.ToolTip toolTip7;
        private DevExpress.XtraBars.Alerter.AlertControl alertControl1;
    }
}

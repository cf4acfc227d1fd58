namespace QPlus
{
    partial class ucProjectBox
    {
        /// <summary>
        /// Menu strip and project information on top, design inputs on the left, and the run
        /// buttons above the flow diagram panel.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel_projectInfo_SubmenuBox = new System.Windows.Forms.Panel();
            this.panel_submenuBox = new System.Windows.Forms.Panel();
            this.splitter_for_SubmenuBox = new System.Windows.Forms.Label();
            this.ucProjectInfoBox1 = new QPlus.ucProjectInfoBox();
            this.ucDesignConditionLeftbox1 = new QPlus.ucDesignConditionLeftbox();
            this.panelWhite = new System.Windows.Forms.Panel();
            this.panelForWPF = new System.Windows.Forms.Panel();
            this.panelTopBoxForButtons = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnRun = new QPlus.CButton();
            this.btnBatchCalculation = new QPlus.CButton();
            this.btnDesignExport = new QPlus.CButton();
            this.btnAddPass = new QPlus.CButton();
            this.btnReport = new QPlus.CButton();
            this.btnSummaryExcel = new QPlus.CButton();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton3 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton4 = new DevExpress.XtraEditors.SimpleButton();
            this.panel_projectInfo_SubmenuBox.SuspendLayout();
            this.panelWhite.SuspendLayout();
            this.panelTopBoxForButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_projectInfo_SubmenuBox
            // 
            this.panel_projectInfo_SubmenuBox.Controls.Add(this.panel_submenuBox);
            this.panel_projectInfo_SubmenuBox.Controls.Add(this.splitter_for_SubmenuBox);
            this.panel_projectInfo_SubmenuBox.Controls.Add(this.ucProjectInfoBox1);
            this.panel_projectInfo_SubmenuBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_projectInfo_SubmenuBox.Name = "panel_projectInfo_SubmenuBox";
            this.panel_projectInfo_SubmenuBox.Size = new System.Drawing.Size(1400, 135);
            this.panel_projectInfo_SubmenuBox.TabIndex = 0;
            // 
            // panel_submenuBox
            // 
            this.panel_submenuBox.BackColor = System.Drawing.Color.White;
            this.panel_submenuBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_submenuBox.Name = "panel_submenuBox";
            this.panel_submenuBox.TabIndex = 0;
            this.panel_submenuBox.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_submenuBox_Paint);
            // 
            // splitter_for_SubmenuBox
            // 
            this.splitter_for_SubmenuBox.BackColor = System.Drawing.Color.FromArgb(255, 200, 200, 200);
            this.splitter_for_SubmenuBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter_for_SubmenuBox.Name = "splitter_for_SubmenuBox";
            this.splitter_for_SubmenuBox.Size = new System.Drawing.Size(1400, 1);
            // 
            // ucProjectInfoBox1
            // 
            this.ucProjectInfoBox1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ucProjectInfoBox1.Name = "ucProjectInfoBox1";
            this.ucProjectInfoBox1.Size = new System.Drawing.Size(1400, 30);
            this.ucProjectInfoBox1.TabIndex = 1;
            // 
            // ucDesignConditionLeftbox1
            // 
            this.ucDesignConditionLeftbox1.AutoScroll = true;
            this.ucDesignConditionLeftbox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.ucDesignConditionLeftbox1.Name = "ucDesignConditionLeftbox1";
            this.ucDesignConditionLeftbox1.Size = new System.Drawing.Size(215, 700);
            this.ucDesignConditionLeftbox1.TabIndex = 1;
            // 
            // panelWhite
            // 
            this.panelWhite.BackColor = System.Drawing.Color.White;
            this.panelWhite.Controls.Add(this.panelForWPF);
            this.panelWhite.Controls.Add(this.panel2);
            this.panelWhite.Controls.Add(this.panelTopBoxForButtons);
            this.panelWhite.Controls.Add(this.panel1);
            this.panelWhite.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelWhite.Name = "panelWhite";
            this.panelWhite.TabIndex = 2;
            // 
            // panelForWPF
            // 
            this.panelForWPF.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelForWPF.Name = "panelForWPF";
            this.panelForWPF.TabIndex = 0;
            this.panelForWPF.Paint += new System.Windows.Forms.PaintEventHandler(this.panelForWPF_Paint);
            // 
            // panel1, panel2: margins left of and below the buttons
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(10, 700);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1000, 4);
            // 
            // panelTopBoxForButtons
            // 
            this.panelTopBoxForButtons.Controls.Add(this.btnSummaryExcel);
            this.panelTopBoxForButtons.Controls.Add(this.btnReport);
            this.panelTopBoxForButtons.Controls.Add(this.btnAddPass);
            this.panelTopBoxForButtons.Controls.Add(this.btnDesignExport);
            this.panelTopBoxForButtons.Controls.Add(this.btnBatchCalculation);
            this.panelTopBoxForButtons.Controls.Add(this.btnRun);
            this.panelTopBoxForButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTopBoxForButtons.Name = "panelTopBoxForButtons";
            this.panelTopBoxForButtons.Padding = new System.Windows.Forms.Padding(0, 6, 0, 6);
            this.panelTopBoxForButtons.Size = new System.Drawing.Size(1000, 42);
            this.panelTopBoxForButtons.TabIndex = 1;
            // 
            // simpleButton1..4: not shown
            // 
            // btnRun, btnBatchCalculation, btnDesignExport, btnSummaryExcel: run, batch calculation,
            // design export (shown by the code after a run), summary; btnAddPass, btnReport: hidden
            // 
            this.btnRun.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(110, 30);
            this.btnRun.Text = "Run";
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            this.btnBatchCalculation.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnBatchCalculation.Name = "btnBatchCalculation";
            this.btnBatchCalculation.Size = new System.Drawing.Size(150, 30);
            this.btnBatchCalculation.Text = "Batch Calculation";
            this.btnBatchCalculation.Click += new System.EventHandler(this.btnBatchCalculation_Click);
            this.btnDesignExport.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnDesignExport.Name = "btnDesignExport";
            this.btnDesignExport.Size = new System.Drawing.Size(130, 30);
            this.btnDesignExport.Text = "Design Export";
            this.btnDesignExport.Visible = false;
            this.btnDesignExport.Click += new System.EventHandler(this.btnDesignExport_Click);
            this.btnAddPass.Name = "btnAddPass";
            this.btnAddPass.Text = "Add Pass";
            this.btnAddPass.Visible = false;
            this.btnAddPass.Click += new System.EventHandler(this.btnAddPass_Click);
            this.btnReport.Name = "btnReport";
            this.btnReport.Text = "Report";
            this.btnReport.Visible = false;
            this.btnReport.Click += new System.EventHandler(this.btnReport_Click);
            this.btnSummaryExcel.Dock = System.Windows.Forms.DockStyle.Left;
            this.btnSummaryExcel.Name = "btnSummaryExcel";
            this.btnSummaryExcel.Size = new System.Drawing.Size(110, 30);
            this.btnSummaryExcel.Text = "Summary";
            this.btnSummaryExcel.Click += new System.EventHandler(this.btnSummaryExcel_Click);
            // 
            // ucProjectBox
            // 
            this.Controls.Add(this.panelWhite);
            this.Controls.Add(this.ucDesignConditionLeftbox1);
            this.Controls.Add(this.panel_projectInfo_SubmenuBox);
            this.BackColor = System.Drawing.Color.White;
            this.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "ucProjectBox";
            this.Size = new System.Drawing.Size(1400, 840);
            this.panel_projectInfo_SubmenuBox.ResumeLayout(false);
            this.panelTopBoxForButtons.ResumeLayout(false);
            this.panelWhite.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

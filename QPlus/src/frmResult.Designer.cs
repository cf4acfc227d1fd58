namespace QPlus
{
    partial class frmResult
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmResult));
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
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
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
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_groupTop
            // 
            this.panel_groupTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(67)))), ((int)(((byte)(68)))));
            this.panel_groupTop.Controls.Add(this.panel2);
            this.panel_groupTop.Controls.Add(this.panel_topLeftLOGO);
            this.panel_groupTop.Controls.Add(this.panel_groupTopRightFormButtons);
            this.panel_groupTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_groupTop.Location = new System.Drawing.Point(0, 0);
            this.panel_groupTop.Margin = new System.Windows.Forms.Padding(0);
            this.panel_groupTop.Name = "panel_groupTop";
            this.panel_groupTop.Size = new System.Drawing.Size(1312, 62);
            this.panel_groupTop.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panelMenuBox);
            this.panel2.Controls.Add(this.panel_barTop);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(202, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1005, 62);
            this.panel2.TabIndex = 6;
            // 
            // panelMenuBox
            // 
            this.panelMenuBox.Cursor = System.Windows.Forms.Cursors.Default;
            this.panelMenuBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMenuBox.Location = new System.Drawing.Point(0, 6);
            this.panelMenuBox.Name = "panelMenuBox";
            this.panelMenuBox.Size = new System.Drawing.Size(1005, 56);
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
            this.panel_barTop.Size = new System.Drawing.Size(1005, 6);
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
            this.panel_groupTopRightFormButtons.Location = new System.Drawing.Point(1207, 0);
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
            this.panel_borderBottom.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(67)))), ((int)(((byte)(68)))));
            this.panel_borderBottom.Controls.Add(this.panel_leftBottomConer);
            this.panel_borderBottom.Controls.Add(this.panelRightCorner);
            this.panel_borderBottom.Cursor = System.Windows.Forms.Cursors.SizeNS;
            this.panel_borderBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_borderBottom.Location = new System.Drawing.Point(0, 702);
            this.panel_borderBottom.Margin = new System.Windows.Forms.Padding(0);
            this.panel_borderBottom.Name = "panel_borderBottom";
            this.panel_borderBottom.Size = new System.Drawing.Size(1312, 6);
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
            this.panel_leftBottomConer.Size = new System.Drawing.Size(6, 6);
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
            this.panelRightCorner.Location = new System.Drawing.Point(1306, 0);
            this.panelRightCorner.Name = "panelRightCorner";
            this.panelRightCorner.Size = new System.Drawing.Size(6, 6);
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
            this.panel1.Size = new System.Drawing.Size(1312, 640);
            this.panel1.TabIndex = 6;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.listBox1);
            this.panel6.Controls.Add(this.panel7);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel6.Location = new System.Drawing.Point(6, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(1300, 566);
            this.panel6.TabIndex = 9;
            // 
            // listBox1
            // 
            this.listBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(0, 100);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(1300, 466);
            this.listBox1.TabIndex = 1;
            // 
            // panel7
            // 
            this.panel7.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel7.Location = new System.Drawing.Point(0, 0);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(1300, 100);
            this.panel7.TabIndex = 0;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.panel5);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel4.Location = new System.Drawing.Point(6, 566);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(1300, 74);
            this.panel4.TabIndex = 8;
            // 
            // panel5
            // 
            this.panel5.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel5.BackgroundImage")));
            this.panel5.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel5.Location = new System.Drawing.Point(1187, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(113, 74);
            this.panel5.TabIndex = 0;
            this.panel5.Visible = false;
            // 
            // panel_boderRight
            // 
            this.panel_boderRight.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(67)))), ((int)(((byte)(68)))));
            this.panel_boderRight.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.panel_boderRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel_boderRight.Location = new System.Drawing.Point(1306, 0);
            this.panel_boderRight.Name = "panel_boderRight";
            this.panel_boderRight.Size = new System.Drawing.Size(6, 640);
            this.panel_boderRight.TabIndex = 6;
            this.panel_boderRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_boderRight_MouseDown);
            this.panel_boderRight.MouseHover += new System.EventHandler(this.panel_boderRight_MouseHover);
            this.panel_boderRight.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_boderRight_MouseMove);
            this.panel_boderRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_boderRight_MouseUp);
            // 
            // panel_borderLeft
            // 
            this.panel_borderLeft.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(68)))), ((int)(((byte)(67)))), ((int)(((byte)(68)))));
            this.panel_borderLeft.Cursor = System.Windows.Forms.Cursors.SizeWE;
            this.panel_borderLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel_borderLeft.Location = new System.Drawing.Point(0, 0);
            this.panel_borderLeft.Name = "panel_borderLeft";
            this.panel_borderLeft.Size = new System.Drawing.Size(6, 640);
            this.panel_borderLeft.TabIndex = 5;
            this.panel_borderLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel_borderLeft_MouseDown);
            this.panel_borderLeft.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel_borderLeft_MouseMove);
            this.panel_borderLeft.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel_borderLeft_MouseUp);
            // 
            // frmResult
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(236)))), ((int)(((byte)(236)))));
            this.ClientSize = new System.Drawing.Size(1312, 708);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel_borderBottom);
            this.Controls.Add(this.panel_groupTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmResult";
            this.Text = "frm__designCondition";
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
        private System.Windows.Forms.PictureBox picture_logo;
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
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.ListBox listBox1;
    }
}

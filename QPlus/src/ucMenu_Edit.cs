/*
 * A strip of four picture tiles (water source, water type, products and test condition), each with
 * a caption below it; clicking either the picture or its caption asks the owning project box to
 * open a window by name. setParent must run before any click, since every click handler reads
 * _parent, and it also hides the water-source and test-condition tiles outside the admin version.
 * setLanguageNode rewrites the captions from an XML node and then copies the new text into the
 * pictures' tooltips. Hovering a picture recolours its caption and leaving restores it.
 */
using QPlus.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace QPlus {
    /// <summary>
    /// Menu UI for the "Edit" tab in the project
    /// </summary>
    public class ucMenu_Edit : UserControl {
        /// <summary>
        /// The project
        /// </summary>
        private ucProjectBox _parent = null;
        /// <summary>
        /// Set only through setLanguageParent.
        /// </summary>
        private frmMain _frmMain;

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox btnWaterType;
        private DevExpress.XtraEditors.LabelControl lblWaterType;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.PictureBox btnProduct;
        private DevExpress.XtraEditors.LabelControl lblProduct;
        private System.Windows.Forms.Panel panelTestCondition;
        private System.Windows.Forms.PictureBox btnTestCondition;
        private DevExpress.XtraEditors.LabelControl lblTestCondition;
        /// <summary>
        /// One tooltip per picture; all four are created on the components container, so Dispose
        /// releases them.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolTip toolTip2;
        private System.Windows.Forms.ToolTip toolTip3;
        private System.Windows.Forms.ToolTip toolTip4;
        private DevExpress.XtraEditors.XtraScrollableControl xtraScrollableControl1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panelWaterSource;
        private System.Windows.Forms.PictureBox btnWaterSource;
        private DevExpress.XtraEditors.LabelControl lblWaterSource;

        /// <summary>
        /// Set language nodes accordingly to the menu selection
        /// </summary>
        /// <param name="node">XML node which contains the data</param>
        public void setLanguageNode(XmlNode node) {
            // Captions are changed first because the tooltip step below reads the resulting label
            // text.
            LanguageSupporter.changeText(this.lblWaterSource, node, "Main_Tab_Edit_SetWaterSourceInfo");
            LanguageSupporter.changeText(this.lblWaterType, node, "Main_Tab_Edit_SetWaterIonCompositionInfo");
            LanguageSupporter.changeText(this.lblProduct, node, "Main_Tab_Edit_SetElementSpecInfo");
            LanguageSupporter.changeText(this.lblTestCondition, node, "Main_Tab_Edit_SetElementTestCondition");
   
            // Any exception while setting tooltips is swallowed, leaving the captions already
            // updated.
            try {
                toolTip1.SetToolTip(this.btnWaterSource, this.lblWaterSource.Text);
                toolTip2.SetToolTip(this.btnWaterType, this.lblWaterType.Text);
                toolTip3.SetToolTip(this.btnProduct, this.lblProduct.Text);
                toolTip4.SetToolTip(this.btnTestCondition, this.lblTestCondition.Text);
            } catch { }
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public ucMenu_Edit() {
            // Builds the tile layout only; _parent stays null until setParent is called.
            InitializeComponent();

        }
        /// <summary>
        /// Hover highlight for a caption; only the pictures wire MouseEnter/MouseLeave, so pointing
        /// at a caption alone does not recolour it.
        /// </summary>
        private void mouseEnter(DevExpress.XtraEditors.LabelControl sender)
        {
            sender.ForeColor = Color.FromArgb(255, 165, 0, 52);
        }
        private void mouseLeave(DevExpress.XtraEditors.LabelControl sender)
        {
            // Same RGB (68, 68, 68) the designer gives every caption, so leaving returns the label
            // to its initial look.
            sender.ForeColor = Color.FromArgb(255, 68, 68, 68);
        }

        private void btnWaterSource_MouseEnter(object sender, EventArgs e)
        {
            mouseEnter(lblWaterSource);
        }

        private void btnWaterSource_MouseLeave(object sender, EventArgs e)
        {
            mouseLeave(lblWaterSource);
        }

        private void btnWaterType_MouseEnter(object sender, EventArgs e)
        {
            mouseEnter(lblWaterType);
        }

        private void btnWaterType_MouseLeave(object sender, EventArgs e)
        {
            mouseLeave(lblWaterType);
        }

        private void btnTestCondition_MouseEnter(object sender, EventArgs e)
        {
            mouseEnter(lblTestCondition);
        }

        private void btnTestCondition_MouseLeave(object sender, EventArgs e)
        {
            mouseLeave(lblTestCondition);
        }
        /// <summary>
        /// Set the parent of the menu (the ProjectBox UI) and filters some menu pictures if the user
        /// is not an admin.
        /// </summary>
        /// <param name="p">The parent</param>
        internal void setParent(ucProjectBox p) {
            this._parent = p;
            // Hiding panel2 and panelWaterSource removes the water-source tile; hiding
            // panelTestCondition hides the test-condition tile while its outer panel6 stays
            // visible.
            if (!_parent.isAdminVersion)
            {
                this.panel2.Visible = false;
                this.panelWaterSource.Visible = false;
                this.panelTestCondition.Visible = false;
            }
        }

        private void btnProduct_MouseEnter(object sender, EventArgs e)
        {
            mouseEnter(lblProduct);
        }

        private void btnProduct_MouseLeave(object sender, EventArgs e)
        {
            mouseLeave(lblProduct);
        }

        private void btnWaterSource_Click(object sender, EventArgs e) {
            // The string is a window key interpreted by ucProjectBox.openform; the caption's Click
            // is wired to this same handler.
            _parent.openform("_windowWaterSource");
        }
        /// <summary>
        /// Calls the _parent to open the Ion selection table
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnWaterType_Click(object sender, EventArgs e) {
            // Also reached by clicking lblWaterType.
            _parent.openform("_windowWaterTypes");
        }
        /// <summary>
        /// Calls the _parent to open the Element Specification dialog
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnProduct_Click(object sender, EventArgs e) {
            _parent.openform("_windowProducts");
        }

        internal void setLanguageParent(frmMain p) {
            this._frmMain = p;
        }

        private void btnTestCondition_Click(object sender, EventArgs e) {
            // Also reached by clicking lblTestCondition.
            _parent.openform("_windowTestConditions");
        }

        private void btnWaterSource_MouseHover(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                // Releases the container, which owns the four tooltips created in
                // InitializeComponent.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnWaterType = new System.Windows.Forms.PictureBox();
            this.lblWaterType = new DevExpress.XtraEditors.LabelControl();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnProduct = new System.Windows.Forms.PictureBox();
            this.lblProduct = new DevExpress.XtraEditors.LabelControl();
            this.panelTestCondition = new System.Windows.Forms.Panel();
            this.btnTestCondition = new System.Windows.Forms.PictureBox();
            this.lblTestCondition = new DevExpress.XtraEditors.LabelControl();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip3 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip4 = new System.Windows.Forms.ToolTip(this.components);
            this.xtraScrollableControl1 = new DevExpress.XtraEditors.XtraScrollableControl();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnWaterSource = new System.Windows.Forms.PictureBox();
            this.panelWaterSource = new System.Windows.Forms.Panel();
            this.lblWaterSource = new DevExpress.XtraEditors.LabelControl();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnWaterType)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnProduct)).BeginInit();
            this.panelTestCondition.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnTestCondition)).BeginInit();
            this.xtraScrollableControl1.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnWaterSource)).BeginInit();
            this.panelWaterSource.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnWaterType);
            this.panel1.Controls.Add(this.lblWaterType);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel1.Name = "panel1";
            this.panel1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel1.Size = new System.Drawing.Size(80, 80);
            this.panel1.TabIndex = 5;
            // 
            // btnWaterType
            // 
            this.btnWaterType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnWaterType.Image = global::QPlus.Properties.Resources.btn_watertype;
            this.btnWaterType.Location = new System.Drawing.Point(3, 4);
            this.btnWaterType.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnWaterType.Name = "btnWaterType";
            this.btnWaterType.Size = new System.Drawing.Size(74, 42);
            this.btnWaterType.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnWaterType.TabIndex = 1;
            this.btnWaterType.TabStop = false;
            this.btnWaterType.Click += new System.EventHandler(this.btnWaterType_Click);
            this.btnWaterType.MouseEnter += new System.EventHandler(this.btnWaterType_MouseEnter);
            this.btnWaterType.MouseLeave += new System.EventHandler(this.btnWaterType_MouseLeave);
            // 
            // lblWaterType
            // 
            this.lblWaterType.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblWaterType.Appearance.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.lblWaterType.Appearance.Options.UseFont = true;
            this.lblWaterType.Appearance.Options.UseForeColor = true;
            this.lblWaterType.Appearance.Options.UseTextOptions = true;
            this.lblWaterType.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblWaterType.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblWaterType.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblWaterType.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblWaterType.Location = new System.Drawing.Point(3, 46);
            this.lblWaterType.Name = "lblWaterType";
            this.lblWaterType.Size = new System.Drawing.Size(74, 30);
            this.lblWaterType.TabIndex = 0;
            this.lblWaterType.Text = "Water\r\nType";
            this.lblWaterType.Click += new System.EventHandler(this.btnWaterType_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnProduct);
            this.panel3.Controls.Add(this.lblProduct);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel3.Name = "panel3";
            this.panel3.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel3.Size = new System.Drawing.Size(80, 80);
            this.panel3.TabIndex = 6;
            // 
            // btnProduct
            // 
            this.btnProduct.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnProduct.Image = global::QPlus.Properties.Resources.btn_products;
            this.btnProduct.Location = new System.Drawing.Point(3, 4);
            this.btnProduct.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnProduct.Name = "btnProduct";
            this.btnProduct.Size = new System.Drawing.Size(74, 42);
            this.btnProduct.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnProduct.TabIndex = 1;
            this.btnProduct.TabStop = false;
            this.btnProduct.Click += new System.EventHandler(this.btnProduct_Click);
            this.btnProduct.MouseEnter += new System.EventHandler(this.btnProduct_MouseEnter);
            this.btnProduct.MouseLeave += new System.EventHandler(this.btnProduct_MouseLeave);
            // 
            // lblProduct
            // 
            this.lblProduct.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblProduct.Appearance.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.lblProduct.Appearance.Options.UseFont = true;
            this.lblProduct.Appearance.Options.UseForeColor = true;
            this.lblProduct.Appearance.Options.UseTextOptions = true;
            this.lblProduct.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblProduct.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblProduct.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblProduct.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblProduct.Location = new System.Drawing.Point(3, 46);
            this.lblProduct.Name = "lblProduct";
            this.lblProduct.Size = new System.Drawing.Size(74, 30);
            this.lblProduct.TabIndex = 0;
            this.lblProduct.Text = "Products";
            this.lblProduct.Click += new System.EventHandler(this.btnProduct_Click);
            // 
            // panelTestCondition
            // 
            this.panelTestCondition.Controls.Add(this.btnTestCondition);
            this.panelTestCondition.Controls.Add(this.lblTestCondition);
            this.panelTestCondition.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelTestCondition.Location = new System.Drawing.Point(0, 0);
            this.panelTestCondition.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelTestCondition.Name = "panelTestCondition";
            this.panelTestCondition.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelTestCondition.Size = new System.Drawing.Size(90, 80);
            this.panelTestCondition.TabIndex = 7;
            // 
            // btnTestCondition
            // 
            this.btnTestCondition.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnTestCondition.Image = global::QPlus.Properties.Resources.btn_testcondition;
            this.btnTestCondition.Location = new System.Drawing.Point(3, 4);
            this.btnTestCondition.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnTestCondition.Name = "btnTestCondition";
            this.btnTestCondition.Size = new System.Drawing.Size(84, 42);
            this.btnTestCondition.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnTestCondition.TabIndex = 1;
            this.btnTestCondition.TabStop = false;
            this.btnTestCondition.Click += new System.EventHandler(this.btnTestCondition_Click);
            this.btnTestCondition.MouseEnter += new System.EventHandler(this.btnTestCondition_MouseEnter);
            this.btnTestCondition.MouseLeave += new System.EventHandler(this.btnTestCondition_MouseLeave);
            // 
            // lblTestCondition
            // 
            this.lblTestCondition.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblTestCondition.Appearance.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.lblTestCondition.Appearance.Options.UseFont = true;
            this.lblTestCondition.Appearance.Options.UseForeColor = true;
            this.lblTestCondition.Appearance.Options.UseTextOptions = true;
            this.lblTestCondition.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblTestCondition.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblTestCondition.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblTestCondition.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblTestCondition.Location = new System.Drawing.Point(3, 46);
            this.lblTestCondition.Name = "lblTestCondition";
            this.lblTestCondition.Size = new System.Drawing.Size(84, 30);
            this.lblTestCondition.TabIndex = 0;
            this.lblTestCondition.Text = "Test Condition";
            this.lblTestCondition.Click += new System.EventHandler(this.btnTestCondition_Click);
            // 
            // xtraScrollableControl1
            // 
            this.xtraScrollableControl1.Controls.Add(this.panel6);
            this.xtraScrollableControl1.Controls.Add(this.panel5);
            this.xtraScrollableControl1.Controls.Add(this.panel4);
            this.xtraScrollableControl1.Controls.Add(this.panel2);
            this.xtraScrollableControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraScrollableControl1.Location = new System.Drawing.Point(0, 5);
            this.xtraScrollableControl1.Name = "xtraScrollableControl1";
            this.xtraScrollableControl1.Size = new System.Drawing.Size(1021, 80);
            this.xtraScrollableControl1.TabIndex = 8;
            // 
            // panel6
            // 
            this.panel6.Controls.Add(this.panelTestCondition);
            this.panel6.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel6.Location = new System.Drawing.Point(240, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(90, 80);
            this.panel6.TabIndex = 3;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.panel3);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel5.Location = new System.Drawing.Point(160, 0);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(80, 80);
            this.panel5.TabIndex = 2;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.panel1);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel4.Location = new System.Drawing.Point(80, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(80, 80);
            this.panel4.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panelWaterSource);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(80, 80);
            this.panel2.TabIndex = 0;
            // 
            // btnWaterSource
            // 
            this.btnWaterSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btnWaterSource.Image = global::QPlus.Properties.Resources.btn_watersource;
            this.btnWaterSource.Location = new System.Drawing.Point(3, 4);
            this.btnWaterSource.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnWaterSource.Name = "btnWaterSource";
            this.btnWaterSource.Size = new System.Drawing.Size(74, 42);
            this.btnWaterSource.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnWaterSource.TabIndex = 1;
            this.btnWaterSource.TabStop = false;
            this.btnWaterSource.Click += new System.EventHandler(this.btnWaterSource_Click);
            this.btnWaterSource.MouseEnter += new System.EventHandler(this.btnWaterSource_MouseEnter);
            this.btnWaterSource.MouseLeave += new System.EventHandler(this.btnWaterSource_MouseLeave);
            this.btnWaterSource.MouseHover += new System.EventHandler(this.btnWaterSource_MouseHover);
            // 
            // panelWaterSource
            // 
            this.panelWaterSource.Controls.Add(this.btnWaterSource);
            this.panelWaterSource.Controls.Add(this.lblWaterSource);
            this.panelWaterSource.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelWaterSource.Location = new System.Drawing.Point(0, 0);
            this.panelWaterSource.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelWaterSource.Name = "panelWaterSource";
            this.panelWaterSource.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelWaterSource.Size = new System.Drawing.Size(80, 80);
            this.panelWaterSource.TabIndex = 4;
            // 
            // lblWaterSource
            // 
            this.lblWaterSource.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblWaterSource.Appearance.ForeColor = System.Drawing.Color.FromArgb(68, 68, 68);
            this.lblWaterSource.Appearance.Options.UseFont = true;
            this.lblWaterSource.Appearance.Options.UseForeColor = true;
            this.lblWaterSource.Appearance.Options.UseTextOptions = true;
            this.lblWaterSource.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.lblWaterSource.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
            this.lblWaterSource.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.lblWaterSource.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblWaterSource.Location = new System.Drawing.Point(3, 46);
            this.lblWaterSource.Name = "lblWaterSource";
            this.lblWaterSource.Size = new System.Drawing.Size(74, 30);
            this.lblWaterSource.TabIndex = 0;
            this.lblWaterSource.Text = "Water\r\nSource";
            this.lblWaterSource.Click += new System.EventHandler(this.btnWaterSource_Click);
            // 
            // ucMenu_Edit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.xtraScrollableControl1);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "ucMenu_Edit";
            this.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.Size = new System.Drawing.Size(1021, 90);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnWaterType)).EndInit();
            this.panel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnProduct)).EndInit();
            this.panelTestCondition.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnTestCondition)).EndInit();
            this.xtraScrollableControl1.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnWaterSource)).EndInit();
            this.panelWaterSource.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

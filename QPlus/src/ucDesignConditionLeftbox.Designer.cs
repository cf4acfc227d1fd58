using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace QPlus
{
    public partial class ucDesignConditionLeftbox : UserControl
    {
        /// <summary>
        /// Child panels dock Top in reverse add order, so the last added appears first.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucDesignConditionLeftbox));
            this.right1pxBorder = new DevExpress.XtraEditors.LabelControl();
            this.right2pxBorder = new DevExpress.XtraEditors.LabelControl();
            this.left2pxBorder = new DevExpress.XtraEditors.LabelControl();
            this.panelHiddenTop = new System.Windows.Forms.Panel();
            this.panelFoldedBox = new System.Windows.Forms.Panel();
            this.lblFeedWatertitle = new DevExpress.XtraEditors.LabelControl();
            this.lblDesignCondition = new DevExpress.XtraEditors.LabelControl();
            this.btnFolded = new System.Windows.Forms.PictureBox();
            this.panel_ALL = new System.Windows.Forms.Panel();
            this.panel_buttonBox = new System.Windows.Forms.Panel();
            this.btnLanguage = new DevExpress.XtraEditors.SimpleButton();
            this.btn_unit = new DevExpress.XtraEditors.SimpleButton();
            this.panel_2ndPassBox = new System.Windows.Forms.Panel();
            this.chkRecovery2 = new DevExpress.XtraEditors.CheckEdit();
            this.chkConcentrate2 = new DevExpress.XtraEditors.CheckEdit();
            this.chkPermeate2 = new DevExpress.XtraEditors.CheckEdit();
            this.lbl_unit_flow_8 = new DevExpress.XtraEditors.LabelControl();
            this.txt_Feed_2 = new DevExpress.XtraEditors.TextEdit();
            this.lbl_feed2 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_unitflow_5 = new DevExpress.XtraEditors.LabelControl();
            this.txt_Conc_2 = new DevExpress.XtraEditors.TextEdit();
            this.lbl_conc2 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_unit_flux2 = new DevExpress.XtraEditors.LabelControl();
            this.txtAverageFlux2 = new DevExpress.XtraEditors.TextEdit();
            this.lbl_flux2 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_Percent_2 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_unitFlow4 = new DevExpress.XtraEditors.LabelControl();
            this.txt_Rec_2 = new DevExpress.XtraEditors.TextEdit();
            this.txt_Permeate_2 = new DevExpress.XtraEditors.TextEdit();
            this.lbl_rec2 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_permeate2 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_2ndPass_2 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_2ndPassTop1pxMargin = new DevExpress.XtraEditors.LabelControl();
            this.panel_flowRateBox = new System.Windows.Forms.Panel();
            this.chkRecovery = new DevExpress.XtraEditors.CheckEdit();
            this.chkConcentrate = new DevExpress.XtraEditors.CheckEdit();
            this.chkPermeate = new DevExpress.XtraEditors.CheckEdit();
            this.chkFeed = new DevExpress.XtraEditors.CheckEdit();
            this.lbl_unit_flux1 = new DevExpress.XtraEditors.LabelControl();
            this.txtAverageFlux1 = new DevExpress.XtraEditors.TextEdit();
            this.lbl_flux = new DevExpress.XtraEditors.LabelControl();
            this.lbl_Percent_1 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_unitFlow3 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_unitFlow2 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_unitFlow1 = new DevExpress.XtraEditors.LabelControl();
            this.txt_Rec_1 = new DevExpress.XtraEditors.TextEdit();
            this.txt_Conc_1 = new DevExpress.XtraEditors.TextEdit();
            this.lbl_rec = new DevExpress.XtraEditors.LabelControl();
            this.lbl_conc = new DevExpress.XtraEditors.LabelControl();
            this.txt_Permeate_1 = new DevExpress.XtraEditors.TextEdit();
            this.txt_Feed_1 = new DevExpress.XtraEditors.TextEdit();
            this.lbl_permeate = new DevExpress.XtraEditors.LabelControl();
            this.lbl_1stPass_2 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_feed = new DevExpress.XtraEditors.LabelControl();
            this.panel3 = new System.Windows.Forms.Panel();
            this.lblSystem = new DevExpress.XtraEditors.LabelControl();
            this.lblFlowRate = new DevExpress.XtraEditors.LabelControl();
            this.chkSysRecovery = new DevExpress.XtraEditors.CheckEdit();
            this.chkSysPermeate = new DevExpress.XtraEditors.CheckEdit();
            this.lbl_SysPercent_1 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_unitSysFlow3 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_unitSysFlow2 = new DevExpress.XtraEditors.LabelControl();
            this.lbl_unitSysFlow1 = new DevExpress.XtraEditors.LabelControl();
            this.txt_Sys_Rec_1 = new DevExpress.XtraEditors.TextEdit();
            this.txt_Sys_Conc_1 = new DevExpress.XtraEditors.TextEdit();
            this.lbl_sysrec = new DevExpress.XtraEditors.LabelControl();
            this.lbl_sysconc = new DevExpress.XtraEditors.LabelControl();
            this.txt_Sys_Permeate_1 = new DevExpress.XtraEditors.TextEdit();
            this.txt_Sys_Feed_1 = new DevExpress.XtraEditors.TextEdit();
            this.lbl_syspermeate = new DevExpress.XtraEditors.LabelControl();
            this.lbl_sysfeed = new DevExpress.XtraEditors.LabelControl();
            this.btnUpdate = new DevExpress.XtraEditors.LabelControl();
            this.panel_space_3 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel_space2 = new System.Windows.Forms.Panel();
            this.txtMembraneAge2 = new DevExpress.XtraEditors.TextEdit();
            this.txtMembraneAge1 = new DevExpress.XtraEditors.TextEdit();
            this.lbl_2ndPass = new DevExpress.XtraEditors.LabelControl();
            this.lbl_1stPass = new DevExpress.XtraEditors.LabelControl();
            this.lblMembraneage = new DevExpress.XtraEditors.LabelControl();
            this.panel_space = new System.Windows.Forms.Panel();
            this.panelFwwdWaterInput = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnWaterSource = new DevExpress.XtraEditors.SimpleButton();
            this.btnWaterType = new DevExpress.XtraEditors.SimpleButton();
            this.btnHysteresis = new DevExpress.XtraEditors.LabelControl();
            this.lbl_unitTemp = new DevExpress.XtraEditors.LabelControl();
            this.txtpH = new DevExpress.XtraEditors.TextEdit();
            this.txtTemp = new DevExpress.XtraEditors.TextEdit();
            this.lblpH = new DevExpress.XtraEditors.LabelControl();
            this.lblTemp = new DevExpress.XtraEditors.LabelControl();
            this.panelFeedWaterTypeBox = new System.Windows.Forms.Panel();
            this.cbWaterTypeList = new DevExpress.XtraEditors.ComboBoxEdit();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.btnUnit = new DevExpress.XtraEditors.LabelControl();
            this.xtraScrollableControl1 = new DevExpress.XtraEditors.XtraScrollableControl();
            this.panelFoldedBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnFolded)).BeginInit();
            this.panel_ALL.SuspendLayout();
            this.panel_buttonBox.SuspendLayout();
            this.panel_2ndPassBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkRecovery2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkConcentrate2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPermeate2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Feed_2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Conc_2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAverageFlux2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Rec_2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Permeate_2.Properties)).BeginInit();
            this.panel_flowRateBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkRecovery.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkConcentrate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPermeate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFeed.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAverageFlux1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Rec_1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Conc_1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Permeate_1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Feed_1.Properties)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkSysRecovery.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSysPermeate.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Sys_Rec_1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Sys_Conc_1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Sys_Permeate_1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Sys_Feed_1.Properties)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtMembraneAge2.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMembraneAge1.Properties)).BeginInit();
            this.panelFwwdWaterInput.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtpH.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTemp.Properties)).BeginInit();
            this.panelFeedWaterTypeBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbWaterTypeList.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.xtraScrollableControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // right1pxBorder
            // 
            this.right1pxBorder.Dock = System.Windows.Forms.DockStyle.Right;
            this.right1pxBorder.Location = new System.Drawing.Point(196, 0);
            this.right1pxBorder.Name = "right1pxBorder";
            this.right1pxBorder.Size = new System.Drawing.Size(0, 13);
            this.right1pxBorder.TabIndex = 3;
            // 
            // right2pxBorder
            // 
            this.right2pxBorder.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.right2pxBorder.Appearance.Options.UseBackColor = true;
            this.right2pxBorder.Dock = System.Windows.Forms.DockStyle.Right;
            this.right2pxBorder.Location = new System.Drawing.Point(196, 0);
            this.right2pxBorder.Name = "right2pxBorder";
            this.right2pxBorder.Size = new System.Drawing.Size(0, 13);
            this.right2pxBorder.TabIndex = 4;
            // 
            // left2pxBorder
            // 
            this.left2pxBorder.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.left2pxBorder.Appearance.Options.UseBackColor = true;
            this.left2pxBorder.Dock = System.Windows.Forms.DockStyle.Left;
            this.left2pxBorder.Location = new System.Drawing.Point(0, 0);
            this.left2pxBorder.Name = "left2pxBorder";
            this.left2pxBorder.Size = new System.Drawing.Size(0, 13);
            this.left2pxBorder.TabIndex = 7;
            // 
            // panelHiddenTop
            // 
            this.panelHiddenTop.BackColor = System.Drawing.Color.Transparent;
            this.panelHiddenTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelHiddenTop.Location = new System.Drawing.Point(0, 0);
            this.panelHiddenTop.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelHiddenTop.Name = "panelHiddenTop";
            this.panelHiddenTop.Size = new System.Drawing.Size(196, 0);
            this.panelHiddenTop.TabIndex = 10;
            this.panelHiddenTop.Visible = false;
            // 
            // panelFoldedBox
            // 
            this.panelFoldedBox.BackColor = System.Drawing.SystemColors.Control;
            this.panelFoldedBox.Controls.Add(this.lblFeedWatertitle);
            this.panelFoldedBox.Controls.Add(this.lblDesignCondition);
            this.panelFoldedBox.Controls.Add(this.btnFolded);
            this.panelFoldedBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFoldedBox.Location = new System.Drawing.Point(0, 0);
            this.panelFoldedBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelFoldedBox.Name = "panelFoldedBox";
            this.panelFoldedBox.Padding = new System.Windows.Forms.Padding(0, 12, 0, 0);
            this.panelFoldedBox.Size = new System.Drawing.Size(196, 62);
            this.panelFoldedBox.TabIndex = 11;
            // 
            // lblFeedWatertitle
            // 
            this.lblFeedWatertitle.Appearance.BackColor = System.Drawing.Color.LightGray;
            this.lblFeedWatertitle.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblFeedWatertitle.Appearance.Options.UseBackColor = true;
            this.lblFeedWatertitle.Appearance.Options.UseFont = true;
            this.lblFeedWatertitle.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblFeedWatertitle.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblFeedWatertitle.Location = new System.Drawing.Point(0, 41);
            this.lblFeedWatertitle.Name = "lblFeedWatertitle";
            this.lblFeedWatertitle.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.lblFeedWatertitle.Size = new System.Drawing.Size(196, 21);
            this.lblFeedWatertitle.TabIndex = 2;
            this.lblFeedWatertitle.Text = "Feed Water";
            // 
            // lblDesignCondition
            // 
            this.lblDesignCondition.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblDesignCondition.Appearance.Options.UseFont = true;
            this.lblDesignCondition.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblDesignCondition.Location = new System.Drawing.Point(0, 12);
            this.lblDesignCondition.Name = "lblDesignCondition";
            this.lblDesignCondition.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.lblDesignCondition.Size = new System.Drawing.Size(150, 15);
            this.lblDesignCondition.TabIndex = 1;
            this.lblDesignCondition.Text = "Design Condition";
            this.lblDesignCondition.Click += new System.EventHandler(this.lblDesignCondition_Click);
            // 
            // btnFolded
            // 
            this.btnFolded.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnFolded.Image = global::QPlus.Properties.Resources.leftFoldedBtn;
            this.btnFolded.Location = new System.Drawing.Point(160, 12);
            this.btnFolded.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnFolded.Name = "btnFolded";
            this.btnFolded.Size = new System.Drawing.Size(31, 22);
            this.btnFolded.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.btnFolded.TabIndex = 0;
            this.btnFolded.TabStop = false;
            this.btnFolded.Click += new System.EventHandler(this.btnFolded_Click);
            // 
            // panel_ALL
            // 
            this.panel_ALL.Controls.Add(this.panel_buttonBox);
            this.panel_ALL.Controls.Add(this.panel_2ndPassBox);
            this.panel_ALL.Controls.Add(this.panel_flowRateBox);
            this.panel_ALL.Controls.Add(this.panel3);
            this.panel_ALL.Controls.Add(this.btnUpdate);
            this.panel_ALL.Controls.Add(this.panel_space_3);
            this.panel_ALL.Controls.Add(this.panel1);
            this.panel_ALL.Controls.Add(this.panel_space);
            this.panel_ALL.Controls.Add(this.panelFwwdWaterInput);
            this.panel_ALL.Controls.Add(this.panelFeedWaterTypeBox);
            this.panel_ALL.Cursor = System.Windows.Forms.Cursors.Default;
            this.panel_ALL.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_ALL.Location = new System.Drawing.Point(0, 0);
            this.panel_ALL.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel_ALL.Name = "panel_ALL";
            this.panel_ALL.Size = new System.Drawing.Size(196, 798);
            this.panel_ALL.TabIndex = 22;
            // 
            // panel_buttonBox
            // 
            this.panel_buttonBox.BackColor = System.Drawing.Color.LightGray;
            this.panel_buttonBox.Controls.Add(this.btnLanguage);
            this.panel_buttonBox.Controls.Add(this.btn_unit);
            this.panel_buttonBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_buttonBox.Location = new System.Drawing.Point(0, 686);
            this.panel_buttonBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel_buttonBox.Name = "panel_buttonBox";
            this.panel_buttonBox.Size = new System.Drawing.Size(196, 39);
            this.panel_buttonBox.TabIndex = 46;
            // 
            // btnLanguage
            // 
            this.btnLanguage.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnLanguage.Appearance.Options.UseFont = true;
            this.btnLanguage.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnLanguage.ImageOptions.Image")));
            this.btnLanguage.Location = new System.Drawing.Point(9, 5);
            this.btnLanguage.LookAndFeel.SkinName = "Glass Oceans";
            this.btnLanguage.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnLanguage.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnLanguage.Name = "btnLanguage";
            this.btnLanguage.Size = new System.Drawing.Size(82, 26);
            this.btnLanguage.TabIndex = 269;
            this.btnLanguage.Text = "Language";
            this.btnLanguage.Click += new System.EventHandler(this.btnLanguage_Click);
            // 
            // btn_unit
            // 
            this.btn_unit.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btn_unit.Appearance.Options.UseFont = true;
            this.btn_unit.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btn_unit.ImageOptions.Image")));
            this.btn_unit.Location = new System.Drawing.Point(101, 5);
            this.btn_unit.LookAndFeel.SkinName = "Glass Oceans";
            this.btn_unit.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btn_unit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btn_unit.Name = "btn_unit";
            this.btn_unit.Size = new System.Drawing.Size(75, 26);
            this.btn_unit.TabIndex = 267;
            this.btn_unit.Text = "Unit";
            this.btn_unit.Click += new System.EventHandler(this.btn_unit_Click);
            // 
            // panel_2ndPassBox
            // 
            this.panel_2ndPassBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(227)))), ((int)(((byte)(227)))));
            this.panel_2ndPassBox.Controls.Add(this.chkRecovery2);
            this.panel_2ndPassBox.Controls.Add(this.chkConcentrate2);
            this.panel_2ndPassBox.Controls.Add(this.chkPermeate2);
            this.panel_2ndPassBox.Controls.Add(this.lbl_unit_flow_8);
            this.panel_2ndPassBox.Controls.Add(this.txt_Feed_2);
            this.panel_2ndPassBox.Controls.Add(this.lbl_feed2);
            this.panel_2ndPassBox.Controls.Add(this.lbl_unitflow_5);
            this.panel_2ndPassBox.Controls.Add(this.txt_Conc_2);
            this.panel_2ndPassBox.Controls.Add(this.lbl_conc2);
            this.panel_2ndPassBox.Controls.Add(this.lbl_unit_flux2);
            this.panel_2ndPassBox.Controls.Add(this.txtAverageFlux2);
            this.panel_2ndPassBox.Controls.Add(this.lbl_flux2);
            this.panel_2ndPassBox.Controls.Add(this.lbl_Percent_2);
            this.panel_2ndPassBox.Controls.Add(this.lbl_unitFlow4);
            this.panel_2ndPassBox.Controls.Add(this.txt_Rec_2);
            this.panel_2ndPassBox.Controls.Add(this.txt_Permeate_2);
            this.panel_2ndPassBox.Controls.Add(this.lbl_rec2);
            this.panel_2ndPassBox.Controls.Add(this.lbl_permeate2);
            this.panel_2ndPassBox.Controls.Add(this.lbl_2ndPass_2);
            this.panel_2ndPassBox.Controls.Add(this.lbl_2ndPassTop1pxMargin);
            this.panel_2ndPassBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_2ndPassBox.Location = new System.Drawing.Point(0, 546);
            this.panel_2ndPassBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel_2ndPassBox.Name = "panel_2ndPassBox";
            this.panel_2ndPassBox.Size = new System.Drawing.Size(196, 140);
            this.panel_2ndPassBox.TabIndex = 45;
            // 
            // chkRecovery2
            // 
            this.chkRecovery2.Enabled = false;
            this.chkRecovery2.Location = new System.Drawing.Point(61, 88);
            this.chkRecovery2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkRecovery2.Name = "chkRecovery2";
            this.chkRecovery2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkRecovery2.Properties.Appearance.Options.UseFont = true;
            this.chkRecovery2.Properties.Caption = "";
            this.chkRecovery2.Size = new System.Drawing.Size(16, 20);
            this.chkRecovery2.TabIndex = 41;
            this.chkRecovery2.CheckedChanged += new System.EventHandler(this.chkRecovery2_CheckedChanged);
            this.chkRecovery2.MouseLeave += new System.EventHandler(this.chkRecovery2_MouseLeave);
            this.chkRecovery2.MouseHover += new System.EventHandler(this.chkRecovery2_MouseHover);
            // 
            // chkConcentrate2
            // 
            this.chkConcentrate2.Enabled = false;
            this.chkConcentrate2.Location = new System.Drawing.Point(61, 65);
            this.chkConcentrate2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkConcentrate2.Name = "chkConcentrate2";
            this.chkConcentrate2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkConcentrate2.Properties.Appearance.Options.UseFont = true;
            this.chkConcentrate2.Properties.Caption = "";
            this.chkConcentrate2.Size = new System.Drawing.Size(16, 20);
            this.chkConcentrate2.TabIndex = 40;
            this.chkConcentrate2.CheckedChanged += new System.EventHandler(this.chkConcentrate2_CheckedChanged);
            this.chkConcentrate2.MouseLeave += new System.EventHandler(this.chkConcentrate2_MouseLeave);
            this.chkConcentrate2.MouseHover += new System.EventHandler(this.chkConcentrate2_MouseHover);
            // 
            // chkPermeate2
            // 
            this.chkPermeate2.Enabled = false;
            this.chkPermeate2.Location = new System.Drawing.Point(61, 42);
            this.chkPermeate2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkPermeate2.Name = "chkPermeate2";
            this.chkPermeate2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkPermeate2.Properties.Appearance.Options.UseFont = true;
            this.chkPermeate2.Properties.Caption = "";
            this.chkPermeate2.Size = new System.Drawing.Size(16, 20);
            this.chkPermeate2.TabIndex = 39;
            this.chkPermeate2.CheckedChanged += new System.EventHandler(this.chkPermeate2_CheckedChanged);
            this.chkPermeate2.MouseLeave += new System.EventHandler(this.chkPermeate2_MouseLeave);
            this.chkPermeate2.MouseHover += new System.EventHandler(this.chkPermeate2_MouseHover);
            // 
            // lbl_unit_flow_8
            // 
            this.lbl_unit_flow_8.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_unit_flow_8.Appearance.Options.UseFont = true;
            this.lbl_unit_flow_8.Location = new System.Drawing.Point(143, 19);
            this.lbl_unit_flow_8.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_unit_flow_8.Name = "lbl_unit_flow_8";
            this.lbl_unit_flow_8.Size = new System.Drawing.Size(28, 15);
            this.lbl_unit_flow_8.TabIndex = 37;
            this.lbl_unit_flow_8.Text = "㎥/hr";
            this.lbl_unit_flow_8.Visible = false;
            // 
            // txt_Feed_2
            // 
            this.txt_Feed_2.EditValue = ((object)(0D));
            this.txt_Feed_2.Enabled = false;
            this.txt_Feed_2.Location = new System.Drawing.Point(78, 17);
            this.txt_Feed_2.Margin = new System.Windows.Forms.Padding(2);
            this.txt_Feed_2.Name = "txt_Feed_2";
            this.txt_Feed_2.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.txt_Feed_2.Properties.Appearance.BorderColor = System.Drawing.Color.DarkGray;
            this.txt_Feed_2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txt_Feed_2.Properties.Appearance.Options.UseBackColor = true;
            this.txt_Feed_2.Properties.Appearance.Options.UseBorderColor = true;
            this.txt_Feed_2.Properties.Appearance.Options.UseFont = true;
            this.txt_Feed_2.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.txt_Feed_2.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_Feed_2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_Feed_2.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.txt_Feed_2.Size = new System.Drawing.Size(62, 22);
            this.txt_Feed_2.TabIndex = 36;
            // 
            // lbl_feed2
            // 
            this.lbl_feed2.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_feed2.Appearance.Options.UseFont = true;
            this.lbl_feed2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.lbl_feed2.Location = new System.Drawing.Point(5, 20);
            this.lbl_feed2.Name = "lbl_feed2";
            this.lbl_feed2.Size = new System.Drawing.Size(25, 15);
            this.lbl_feed2.TabIndex = 35;
            this.lbl_feed2.Text = "Feed";
            // 
            // lbl_unitflow_5
            // 
            this.lbl_unitflow_5.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_unitflow_5.Appearance.Options.UseFont = true;
            this.lbl_unitflow_5.Location = new System.Drawing.Point(143, 65);
            this.lbl_unitflow_5.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_unitflow_5.Name = "lbl_unitflow_5";
            this.lbl_unitflow_5.Size = new System.Drawing.Size(28, 15);
            this.lbl_unitflow_5.TabIndex = 34;
            this.lbl_unitflow_5.Text = "㎥/hr";
            // 
            // txt_Conc_2
            // 
            this.txt_Conc_2.EditValue = ((object)(0D));
            this.txt_Conc_2.Location = new System.Drawing.Point(78, 63);
            this.txt_Conc_2.Margin = new System.Windows.Forms.Padding(2);
            this.txt_Conc_2.Name = "txt_Conc_2";
            this.txt_Conc_2.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.txt_Conc_2.Properties.Appearance.BorderColor = System.Drawing.Color.DarkGray;
            this.txt_Conc_2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txt_Conc_2.Properties.Appearance.Options.UseBackColor = true;
            this.txt_Conc_2.Properties.Appearance.Options.UseBorderColor = true;
            this.txt_Conc_2.Properties.Appearance.Options.UseFont = true;
            this.txt_Conc_2.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.txt_Conc_2.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_Conc_2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_Conc_2.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.txt_Conc_2.Size = new System.Drawing.Size(62, 22);
            this.txt_Conc_2.TabIndex = 33;
            this.txt_Conc_2.Leave += new System.EventHandler(this.txt_Conc_2_Leave);
            // 
            // lbl_conc2
            // 
            this.lbl_conc2.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_conc2.Appearance.Options.UseFont = true;
            this.lbl_conc2.Location = new System.Drawing.Point(5, 66);
            this.lbl_conc2.Name = "lbl_conc2";
            this.lbl_conc2.Size = new System.Drawing.Size(28, 15);
            this.lbl_conc2.TabIndex = 32;
            this.lbl_conc2.Text = "Conc";
            // 
            // lbl_unit_flux2
            // 
            this.lbl_unit_flux2.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_unit_flux2.Appearance.Options.UseFont = true;
            this.lbl_unit_flux2.Location = new System.Drawing.Point(143, 111);
            this.lbl_unit_flux2.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_unit_flux2.Name = "lbl_unit_flux2";
            this.lbl_unit_flux2.Size = new System.Drawing.Size(21, 15);
            this.lbl_unit_flux2.TabIndex = 31;
            this.lbl_unit_flux2.Text = "lmh";
            // 
            // txtAverageFlux2
            // 
            this.txtAverageFlux2.EditValue = ((object)(0D));
            this.txtAverageFlux2.Location = new System.Drawing.Point(78, 109);
            this.txtAverageFlux2.Margin = new System.Windows.Forms.Padding(2);
            this.txtAverageFlux2.Name = "txtAverageFlux2";
            this.txtAverageFlux2.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.txtAverageFlux2.Properties.Appearance.BorderColor = System.Drawing.Color.DarkGray;
            this.txtAverageFlux2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtAverageFlux2.Properties.Appearance.Options.UseBackColor = true;
            this.txtAverageFlux2.Properties.Appearance.Options.UseBorderColor = true;
            this.txtAverageFlux2.Properties.Appearance.Options.UseFont = true;
            this.txtAverageFlux2.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.txtAverageFlux2.Properties.DisplayFormat.FormatString = "0.00";
            this.txtAverageFlux2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtAverageFlux2.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.txtAverageFlux2.Properties.ReadOnly = true;
            this.txtAverageFlux2.Size = new System.Drawing.Size(62, 22);
            this.txtAverageFlux2.TabIndex = 30;
            // 
            // lbl_flux2
            // 
            this.lbl_flux2.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_flux2.Appearance.Options.UseFont = true;
            this.lbl_flux2.Location = new System.Drawing.Point(5, 112);
            this.lbl_flux2.Name = "lbl_flux2";
            this.lbl_flux2.Size = new System.Drawing.Size(46, 15);
            this.lbl_flux2.TabIndex = 29;
            this.lbl_flux2.Text = "Avg.Flux";
            // 
            // lbl_Percent_2
            // 
            this.lbl_Percent_2.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_Percent_2.Appearance.Options.UseFont = true;
            this.lbl_Percent_2.Location = new System.Drawing.Point(143, 88);
            this.lbl_Percent_2.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_Percent_2.Name = "lbl_Percent_2";
            this.lbl_Percent_2.Size = new System.Drawing.Size(10, 15);
            this.lbl_Percent_2.TabIndex = 26;
            this.lbl_Percent_2.Text = "%";
            // 
            // lbl_unitFlow4
            // 
            this.lbl_unitFlow4.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_unitFlow4.Appearance.Options.UseFont = true;
            this.lbl_unitFlow4.Location = new System.Drawing.Point(143, 42);
            this.lbl_unitFlow4.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_unitFlow4.Name = "lbl_unitFlow4";
            this.lbl_unitFlow4.Size = new System.Drawing.Size(28, 15);
            this.lbl_unitFlow4.TabIndex = 25;
            this.lbl_unitFlow4.Text = "㎥/hr";
            // 
            // txt_Rec_2
            // 
            this.txt_Rec_2.EditValue = ((object)(0D));
            this.txt_Rec_2.Location = new System.Drawing.Point(78, 86);
            this.txt_Rec_2.Margin = new System.Windows.Forms.Padding(2);
            this.txt_Rec_2.Name = "txt_Rec_2";
            this.txt_Rec_2.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.txt_Rec_2.Properties.Appearance.BorderColor = System.Drawing.Color.DarkGray;
            this.txt_Rec_2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txt_Rec_2.Properties.Appearance.Options.UseBackColor = true;
            this.txt_Rec_2.Properties.Appearance.Options.UseBorderColor = true;
            this.txt_Rec_2.Properties.Appearance.Options.UseFont = true;
            this.txt_Rec_2.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.txt_Rec_2.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_Rec_2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_Rec_2.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.txt_Rec_2.Size = new System.Drawing.Size(62, 22);
            this.txt_Rec_2.TabIndex = 22;
            this.txt_Rec_2.Leave += new System.EventHandler(this.txt_Rec_2_Leave);
            this.txt_Rec_2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TextEdit_MouseUp);
            // 
            // txt_Permeate_2
            // 
            this.txt_Permeate_2.EditValue = ((object)(0D));
            this.txt_Permeate_2.Location = new System.Drawing.Point(78, 40);
            this.txt_Permeate_2.Margin = new System.Windows.Forms.Padding(2);
            this.txt_Permeate_2.Name = "txt_Permeate_2";
            this.txt_Permeate_2.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.txt_Permeate_2.Properties.Appearance.BorderColor = System.Drawing.Color.DarkGray;
            this.txt_Permeate_2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txt_Permeate_2.Properties.Appearance.Options.UseBackColor = true;
            this.txt_Permeate_2.Properties.Appearance.Options.UseBorderColor = true;
            this.txt_Permeate_2.Properties.Appearance.Options.UseFont = true;
            this.txt_Permeate_2.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.txt_Permeate_2.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_Permeate_2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_Permeate_2.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.txt_Permeate_2.Size = new System.Drawing.Size(62, 22);
            this.txt_Permeate_2.TabIndex = 21;
            this.txt_Permeate_2.Leave += new System.EventHandler(this.txt_Permeate_2_Leave);
            this.txt_Permeate_2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TextEdit_MouseUp);
            // 
            // lbl_rec2
            // 
            this.lbl_rec2.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_rec2.Appearance.Options.UseFont = true;
            this.lbl_rec2.Location = new System.Drawing.Point(5, 89);
            this.lbl_rec2.Name = "lbl_rec2";
            this.lbl_rec2.Size = new System.Drawing.Size(48, 15);
            this.lbl_rec2.TabIndex = 20;
            this.lbl_rec2.Text = "Recovery";
            // 
            // lbl_permeate2
            // 
            this.lbl_permeate2.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_permeate2.Appearance.Options.UseFont = true;
            this.lbl_permeate2.Location = new System.Drawing.Point(5, 43);
            this.lbl_permeate2.Name = "lbl_permeate2";
            this.lbl_permeate2.Size = new System.Drawing.Size(50, 15);
            this.lbl_permeate2.TabIndex = 4;
            this.lbl_permeate2.Text = "Permeate";
            // 
            // lbl_2ndPass_2
            // 
            this.lbl_2ndPass_2.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_2ndPass_2.Appearance.Options.UseFont = true;
            this.lbl_2ndPass_2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lbl_2ndPass_2.Location = new System.Drawing.Point(6, 0);
            this.lbl_2ndPass_2.Name = "lbl_2ndPass_2";
            this.lbl_2ndPass_2.Size = new System.Drawing.Size(70, 15);
            this.lbl_2ndPass_2.TabIndex = 1;
            this.lbl_2ndPass_2.Text = "Pass #2";
            // 
            // lbl_2ndPassTop1pxMargin
            // 
            this.lbl_2ndPassTop1pxMargin.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.lbl_2ndPassTop1pxMargin.Appearance.Options.UseBackColor = true;
            this.lbl_2ndPassTop1pxMargin.Dock = System.Windows.Forms.DockStyle.Top;
            this.lbl_2ndPassTop1pxMargin.Location = new System.Drawing.Point(0, 0);
            this.lbl_2ndPassTop1pxMargin.Name = "lbl_2ndPassTop1pxMargin";
            this.lbl_2ndPassTop1pxMargin.Size = new System.Drawing.Size(0, 13);
            this.lbl_2ndPassTop1pxMargin.TabIndex = 0;
            // 
            // panel_flowRateBox
            // 
            this.panel_flowRateBox.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(227)))), ((int)(((byte)(227)))));
            this.panel_flowRateBox.Controls.Add(this.chkRecovery);
            this.panel_flowRateBox.Controls.Add(this.chkConcentrate);
            this.panel_flowRateBox.Controls.Add(this.chkPermeate);
            this.panel_flowRateBox.Controls.Add(this.chkFeed);
            this.panel_flowRateBox.Controls.Add(this.lbl_unit_flux1);
            this.panel_flowRateBox.Controls.Add(this.txtAverageFlux1);
            this.panel_flowRateBox.Controls.Add(this.lbl_flux);
            this.panel_flowRateBox.Controls.Add(this.lbl_Percent_1);
            this.panel_flowRateBox.Controls.Add(this.lbl_unitFlow3);
            this.panel_flowRateBox.Controls.Add(this.lbl_unitFlow2);
            this.panel_flowRateBox.Controls.Add(this.lbl_unitFlow1);
            this.panel_flowRateBox.Controls.Add(this.txt_Rec_1);
            this.panel_flowRateBox.Controls.Add(this.txt_Conc_1);
            this.panel_flowRateBox.Controls.Add(this.lbl_rec);
            this.panel_flowRateBox.Controls.Add(this.lbl_conc);
            this.panel_flowRateBox.Controls.Add(this.txt_Permeate_1);
            this.panel_flowRateBox.Controls.Add(this.txt_Feed_1);
            this.panel_flowRateBox.Controls.Add(this.lbl_permeate);
            this.panel_flowRateBox.Controls.Add(this.lbl_1stPass_2);
            this.panel_flowRateBox.Controls.Add(this.lbl_feed);
            this.panel_flowRateBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_flowRateBox.Location = new System.Drawing.Point(0, 406);
            this.panel_flowRateBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel_flowRateBox.Name = "panel_flowRateBox";
            this.panel_flowRateBox.Size = new System.Drawing.Size(196, 140);
            this.panel_flowRateBox.TabIndex = 44;
            // 
            // chkRecovery
            // 
            this.chkRecovery.Location = new System.Drawing.Point(62, 90);
            this.chkRecovery.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkRecovery.Name = "chkRecovery";
            this.chkRecovery.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkRecovery.Properties.Appearance.Options.UseFont = true;
            this.chkRecovery.Properties.Caption = "";
            this.chkRecovery.Size = new System.Drawing.Size(16, 20);
            this.chkRecovery.TabIndex = 32;
            this.chkRecovery.CheckedChanged += new System.EventHandler(this.chkRecovery_CheckedChanged);
            this.chkRecovery.MouseLeave += new System.EventHandler(this.chkRecovery_MouseLeave);
            this.chkRecovery.MouseHover += new System.EventHandler(this.chkRecovery_MouseHover);
            // 
            // chkConcentrate
            // 
            this.chkConcentrate.Location = new System.Drawing.Point(62, 67);
            this.chkConcentrate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkConcentrate.Name = "chkConcentrate";
            this.chkConcentrate.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkConcentrate.Properties.Appearance.Options.UseFont = true;
            this.chkConcentrate.Properties.Caption = "";
            this.chkConcentrate.Size = new System.Drawing.Size(16, 20);
            this.chkConcentrate.TabIndex = 31;
            this.chkConcentrate.CheckedChanged += new System.EventHandler(this.chkConcentrate_CheckedChanged);
            this.chkConcentrate.MouseLeave += new System.EventHandler(this.chkConcentrate_MouseLeave);
            this.chkConcentrate.MouseHover += new System.EventHandler(this.chkConcentrate_MouseHover);
            // 
            // chkPermeate
            // 
            this.chkPermeate.Location = new System.Drawing.Point(62, 44);
            this.chkPermeate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkPermeate.Name = "chkPermeate";
            this.chkPermeate.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkPermeate.Properties.Appearance.Options.UseFont = true;
            this.chkPermeate.Properties.Caption = "";
            this.chkPermeate.Size = new System.Drawing.Size(16, 20);
            this.chkPermeate.TabIndex = 30;
            this.chkPermeate.CheckedChanged += new System.EventHandler(this.chkPermeate_CheckedChanged);
            this.chkPermeate.MouseLeave += new System.EventHandler(this.chkPermeate_MouseLeave);
            this.chkPermeate.MouseHover += new System.EventHandler(this.chkPermeate_MouseHover);
            // 
            // chkFeed
            // 
            this.chkFeed.Location = new System.Drawing.Point(62, 21);
            this.chkFeed.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkFeed.Name = "chkFeed";
            this.chkFeed.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkFeed.Properties.Appearance.Options.UseFont = true;
            this.chkFeed.Properties.Caption = "";
            this.chkFeed.Size = new System.Drawing.Size(16, 20);
            this.chkFeed.TabIndex = 29;
            this.chkFeed.CheckedChanged += new System.EventHandler(this.chkFeed_CheckedChanged);
            this.chkFeed.MouseLeave += new System.EventHandler(this.chkFeed_MouseLeave);
            this.chkFeed.MouseHover += new System.EventHandler(this.chkFeed_MouseHover);
            // 
            // lbl_unit_flux1
            // 
            this.lbl_unit_flux1.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_unit_flux1.Appearance.Options.UseFont = true;
            this.lbl_unit_flux1.Location = new System.Drawing.Point(143, 113);
            this.lbl_unit_flux1.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_unit_flux1.Name = "lbl_unit_flux1";
            this.lbl_unit_flux1.Size = new System.Drawing.Size(21, 15);
            this.lbl_unit_flux1.TabIndex = 28;
            this.lbl_unit_flux1.Text = "lmh";
            // 
            // txtAverageFlux1
            // 
            this.txtAverageFlux1.EditValue = ((object)(0D));
            this.txtAverageFlux1.Location = new System.Drawing.Point(79, 111);
            this.txtAverageFlux1.Margin = new System.Windows.Forms.Padding(2);
            this.txtAverageFlux1.Name = "txtAverageFlux1";
            this.txtAverageFlux1.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.txtAverageFlux1.Properties.Appearance.BorderColor = System.Drawing.Color.DarkGray;
            this.txtAverageFlux1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtAverageFlux1.Properties.Appearance.Options.UseBackColor = true;
            this.txtAverageFlux1.Properties.Appearance.Options.UseBorderColor = true;
            this.txtAverageFlux1.Properties.Appearance.Options.UseFont = true;
            this.txtAverageFlux1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.txtAverageFlux1.Properties.DisplayFormat.FormatString = "0.00";
            this.txtAverageFlux1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtAverageFlux1.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.txtAverageFlux1.Size = new System.Drawing.Size(62, 22);
            this.txtAverageFlux1.TabIndex = 27;
            // 
            // lbl_flux
            // 
            this.lbl_flux.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_flux.Appearance.Options.UseFont = true;
            this.lbl_flux.Location = new System.Drawing.Point(8, 115);
            this.lbl_flux.Name = "lbl_flux";
            this.lbl_flux.Size = new System.Drawing.Size(49, 15);
            this.lbl_flux.TabIndex = 26;
            this.lbl_flux.Text = "Avg. Flux";
            // 
            // lbl_Percent_1
            // 
            this.lbl_Percent_1.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_Percent_1.Appearance.Options.UseFont = true;
            this.lbl_Percent_1.Location = new System.Drawing.Point(143, 90);
            this.lbl_Percent_1.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_Percent_1.Name = "lbl_Percent_1";
            this.lbl_Percent_1.Size = new System.Drawing.Size(10, 15);
            this.lbl_Percent_1.TabIndex = 25;
            this.lbl_Percent_1.Text = "%";
            // 
            // lbl_unitFlow3
            // 
            this.lbl_unitFlow3.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_unitFlow3.Appearance.Options.UseFont = true;
            this.lbl_unitFlow3.Location = new System.Drawing.Point(143, 67);
            this.lbl_unitFlow3.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_unitFlow3.Name = "lbl_unitFlow3";
            this.lbl_unitFlow3.Size = new System.Drawing.Size(28, 15);
            this.lbl_unitFlow3.TabIndex = 24;
            this.lbl_unitFlow3.Text = "㎥/hr";
            // 
            // lbl_unitFlow2
            // 
            this.lbl_unitFlow2.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_unitFlow2.Appearance.Options.UseFont = true;
            this.lbl_unitFlow2.Location = new System.Drawing.Point(143, 44);
            this.lbl_unitFlow2.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_unitFlow2.Name = "lbl_unitFlow2";
            this.lbl_unitFlow2.Size = new System.Drawing.Size(28, 15);
            this.lbl_unitFlow2.TabIndex = 23;
            this.lbl_unitFlow2.Text = "㎥/hr";
            // 
            // lbl_unitFlow1
            // 
            this.lbl_unitFlow1.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_unitFlow1.Appearance.Options.UseFont = true;
            this.lbl_unitFlow1.Location = new System.Drawing.Point(143, 21);
            this.lbl_unitFlow1.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_unitFlow1.Name = "lbl_unitFlow1";
            this.lbl_unitFlow1.Size = new System.Drawing.Size(28, 15);
            this.lbl_unitFlow1.TabIndex = 22;
            this.lbl_unitFlow1.Text = "㎥/hr";
            // 
            // txt_Rec_1
            // 
            this.txt_Rec_1.EditValue = ((object)(0D));
            this.txt_Rec_1.Location = new System.Drawing.Point(79, 88);
            this.txt_Rec_1.Margin = new System.Windows.Forms.Padding(2);
            this.txt_Rec_1.Name = "txt_Rec_1";
            this.txt_Rec_1.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.txt_Rec_1.Properties.Appearance.BorderColor = System.Drawing.Color.DarkGray;
            this.txt_Rec_1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txt_Rec_1.Properties.Appearance.Options.UseBackColor = true;
            this.txt_Rec_1.Properties.Appearance.Options.UseBorderColor = true;
            this.txt_Rec_1.Properties.Appearance.Options.UseFont = true;
            this.txt_Rec_1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.txt_Rec_1.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_Rec_1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_Rec_1.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.txt_Rec_1.Size = new System.Drawing.Size(62, 22);
            this.txt_Rec_1.TabIndex = 21;
            this.txt_Rec_1.Leave += new System.EventHandler(this.txt_Rec_1_Leave);
            this.txt_Rec_1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TextEdit_MouseUp);
            // 
            // txt_Conc_1
            // 
            this.txt_Conc_1.EditValue = ((object)(0D));
            this.txt_Conc_1.Location = new System.Drawing.Point(79, 65);
            this.txt_Conc_1.Margin = new System.Windows.Forms.Padding(2);
            this.txt_Conc_1.Name = "txt_Conc_1";
            this.txt_Conc_1.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.txt_Conc_1.Properties.Appearance.BorderColor = System.Drawing.Color.DarkGray;
            this.txt_Conc_1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txt_Conc_1.Properties.Appearance.Options.UseBackColor = true;
            this.txt_Conc_1.Properties.Appearance.Options.UseBorderColor = true;
            this.txt_Conc_1.Properties.Appearance.Options.UseFont = true;
            this.txt_Conc_1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.txt_Conc_1.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_Conc_1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_Conc_1.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.txt_Conc_1.Size = new System.Drawing.Size(62, 22);
            this.txt_Conc_1.TabIndex = 20;
            this.txt_Conc_1.Leave += new System.EventHandler(this.txt_Conc_1_Leave);
            this.txt_Conc_1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TextEdit_MouseUp);
            // 
            // lbl_rec
            // 
            this.lbl_rec.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_rec.Appearance.Options.UseFont = true;
            this.lbl_rec.Location = new System.Drawing.Point(8, 92);
            this.lbl_rec.Name = "lbl_rec";
            this.lbl_rec.Size = new System.Drawing.Size(48, 15);
            this.lbl_rec.TabIndex = 19;
            this.lbl_rec.Text = "Recovery";
            // 
            // lbl_conc
            // 
            this.lbl_conc.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_conc.Appearance.Options.UseFont = true;
            this.lbl_conc.Location = new System.Drawing.Point(8, 69);
            this.lbl_conc.Name = "lbl_conc";
            this.lbl_conc.Size = new System.Drawing.Size(31, 15);
            this.lbl_conc.TabIndex = 18;
            this.lbl_conc.Text = "Conc.";
            // 
            // txt_Permeate_1
            // 
            this.txt_Permeate_1.EditValue = ((object)(0D));
            this.txt_Permeate_1.Location = new System.Drawing.Point(79, 42);
            this.txt_Permeate_1.Margin = new System.Windows.Forms.Padding(2);
            this.txt_Permeate_1.Name = "txt_Permeate_1";
            this.txt_Permeate_1.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.txt_Permeate_1.Properties.Appearance.BorderColor = System.Drawing.Color.DarkGray;
            this.txt_Permeate_1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txt_Permeate_1.Properties.Appearance.Options.UseBackColor = true;
            this.txt_Permeate_1.Properties.Appearance.Options.UseBorderColor = true;
            this.txt_Permeate_1.Properties.Appearance.Options.UseFont = true;
            this.txt_Permeate_1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.txt_Permeate_1.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_Permeate_1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_Permeate_1.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.txt_Permeate_1.Size = new System.Drawing.Size(62, 22);
            this.txt_Permeate_1.TabIndex = 17;
            this.txt_Permeate_1.Leave += new System.EventHandler(this.txt_Permeate_1_Leave);
            this.txt_Permeate_1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TextEdit_MouseUp);
            // 
            // txt_Feed_1
            // 
            this.txt_Feed_1.EditValue = ((object)(0D));
            this.txt_Feed_1.Location = new System.Drawing.Point(79, 19);
            this.txt_Feed_1.Margin = new System.Windows.Forms.Padding(2);
            this.txt_Feed_1.Name = "txt_Feed_1";
            this.txt_Feed_1.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.txt_Feed_1.Properties.Appearance.BorderColor = System.Drawing.Color.DarkGray;
            this.txt_Feed_1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txt_Feed_1.Properties.Appearance.Options.UseBackColor = true;
            this.txt_Feed_1.Properties.Appearance.Options.UseBorderColor = true;
            this.txt_Feed_1.Properties.Appearance.Options.UseFont = true;
            this.txt_Feed_1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.txt_Feed_1.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_Feed_1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_Feed_1.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.txt_Feed_1.Size = new System.Drawing.Size(62, 22);
            this.txt_Feed_1.TabIndex = 16;
            this.txt_Feed_1.Leave += new System.EventHandler(this.txt_Feed_1_Leave);
            this.txt_Feed_1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TextEdit_MouseUp);
            // 
            // lbl_permeate
            // 
            this.lbl_permeate.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_permeate.Appearance.Options.UseFont = true;
            this.lbl_permeate.Location = new System.Drawing.Point(8, 46);
            this.lbl_permeate.Name = "lbl_permeate";
            this.lbl_permeate.Size = new System.Drawing.Size(50, 15);
            this.lbl_permeate.TabIndex = 3;
            this.lbl_permeate.Text = "Permeate";
            // 
            // lbl_1stPass_2
            // 
            this.lbl_1stPass_2.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_1stPass_2.Appearance.Options.UseFont = true;
            this.lbl_1stPass_2.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lbl_1stPass_2.Location = new System.Drawing.Point(6, 6);
            this.lbl_1stPass_2.Name = "lbl_1stPass_2";
            this.lbl_1stPass_2.Size = new System.Drawing.Size(70, 15);
            this.lbl_1stPass_2.TabIndex = 1;
            this.lbl_1stPass_2.Text = "Pass #1";
            // 
            // lbl_feed
            // 
            this.lbl_feed.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_feed.Appearance.Options.UseFont = true;
            this.lbl_feed.Location = new System.Drawing.Point(8, 23);
            this.lbl_feed.Name = "lbl_feed";
            this.lbl_feed.Size = new System.Drawing.Size(25, 15);
            this.lbl_feed.TabIndex = 2;
            this.lbl_feed.Text = "Feed";
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(227)))), ((int)(((byte)(227)))));
            this.panel3.Controls.Add(this.lblSystem);
            this.panel3.Controls.Add(this.lblFlowRate);
            this.panel3.Controls.Add(this.chkSysRecovery);
            this.panel3.Controls.Add(this.chkSysPermeate);
            this.panel3.Controls.Add(this.lbl_SysPercent_1);
            this.panel3.Controls.Add(this.lbl_unitSysFlow3);
            this.panel3.Controls.Add(this.lbl_unitSysFlow2);
            this.panel3.Controls.Add(this.lbl_unitSysFlow1);
            this.panel3.Controls.Add(this.txt_Sys_Rec_1);
            this.panel3.Controls.Add(this.txt_Sys_Conc_1);
            this.panel3.Controls.Add(this.lbl_sysrec);
            this.panel3.Controls.Add(this.lbl_sysconc);
            this.panel3.Controls.Add(this.txt_Sys_Permeate_1);
            this.panel3.Controls.Add(this.txt_Sys_Feed_1);
            this.panel3.Controls.Add(this.lbl_syspermeate);
            this.panel3.Controls.Add(this.lbl_sysfeed);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 254);
            this.panel3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(196, 152);
            this.panel3.TabIndex = 42;
            // 
            // lblSystem
            // 
            this.lblSystem.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblSystem.Appearance.Options.UseFont = true;
            this.lblSystem.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblSystem.Location = new System.Drawing.Point(6, 32);
            this.lblSystem.Name = "lblSystem";
            this.lblSystem.Size = new System.Drawing.Size(70, 15);
            this.lblSystem.TabIndex = 45;
            this.lblSystem.Text = "System";
            // 
            // lblFlowRate
            // 
            this.lblFlowRate.Appearance.BackColor = System.Drawing.Color.LightGray;
            this.lblFlowRate.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblFlowRate.Appearance.Options.UseBackColor = true;
            this.lblFlowRate.Appearance.Options.UseFont = true;
            this.lblFlowRate.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblFlowRate.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblFlowRate.Location = new System.Drawing.Point(0, 0);
            this.lblFlowRate.Name = "lblFlowRate";
            this.lblFlowRate.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.lblFlowRate.Size = new System.Drawing.Size(196, 26);
            this.lblFlowRate.TabIndex = 44;
            this.lblFlowRate.Text = "Flow rate";
            // 
            // chkSysRecovery
            // 
            this.chkSysRecovery.Location = new System.Drawing.Point(62, 121);
            this.chkSysRecovery.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkSysRecovery.Name = "chkSysRecovery";
            this.chkSysRecovery.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkSysRecovery.Properties.Appearance.Options.UseFont = true;
            this.chkSysRecovery.Properties.Caption = "";
            this.chkSysRecovery.Size = new System.Drawing.Size(16, 20);
            this.chkSysRecovery.TabIndex = 32;
            this.chkSysRecovery.CheckedChanged += new System.EventHandler(this.chkSysRecovery_CheckedChanged);
            this.chkSysRecovery.MouseLeave += new System.EventHandler(this.chkSysRecovery_MouseLeave);
            this.chkSysRecovery.MouseHover += new System.EventHandler(this.chkSysRecovery_MouseHover);
            // 
            // chkSysPermeate
            // 
            this.chkSysPermeate.Location = new System.Drawing.Point(62, 75);
            this.chkSysPermeate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.chkSysPermeate.Name = "chkSysPermeate";
            this.chkSysPermeate.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkSysPermeate.Properties.Appearance.Options.UseFont = true;
            this.chkSysPermeate.Properties.Caption = "";
            this.chkSysPermeate.Size = new System.Drawing.Size(16, 20);
            this.chkSysPermeate.TabIndex = 30;
            this.chkSysPermeate.CheckedChanged += new System.EventHandler(this.chkSysPermeate_CheckedChanged);
            this.chkSysPermeate.MouseLeave += new System.EventHandler(this.chkSysPermeate_MouseLeave);
            this.chkSysPermeate.MouseHover += new System.EventHandler(this.chkSysPermeate_MouseHover);
            // 
            // lbl_SysPercent_1
            // 
            this.lbl_SysPercent_1.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_SysPercent_1.Appearance.Options.UseFont = true;
            this.lbl_SysPercent_1.Location = new System.Drawing.Point(143, 121);
            this.lbl_SysPercent_1.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_SysPercent_1.Name = "lbl_SysPercent_1";
            this.lbl_SysPercent_1.Size = new System.Drawing.Size(10, 15);
            this.lbl_SysPercent_1.TabIndex = 25;
            this.lbl_SysPercent_1.Text = "%";
            // 
            // lbl_unitSysFlow3
            // 
            this.lbl_unitSysFlow3.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_unitSysFlow3.Appearance.Options.UseFont = true;
            this.lbl_unitSysFlow3.Location = new System.Drawing.Point(143, 98);
            this.lbl_unitSysFlow3.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_unitSysFlow3.Name = "lbl_unitSysFlow3";
            this.lbl_unitSysFlow3.Size = new System.Drawing.Size(28, 15);
            this.lbl_unitSysFlow3.TabIndex = 24;
            this.lbl_unitSysFlow3.Text = "㎥/hr";
            // 
            // lbl_unitSysFlow2
            // 
            this.lbl_unitSysFlow2.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_unitSysFlow2.Appearance.Options.UseFont = true;
            this.lbl_unitSysFlow2.Location = new System.Drawing.Point(143, 75);
            this.lbl_unitSysFlow2.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_unitSysFlow2.Name = "lbl_unitSysFlow2";
            this.lbl_unitSysFlow2.Size = new System.Drawing.Size(28, 15);
            this.lbl_unitSysFlow2.TabIndex = 23;
            this.lbl_unitSysFlow2.Text = "㎥/hr";
            // 
            // lbl_unitSysFlow1
            // 
            this.lbl_unitSysFlow1.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_unitSysFlow1.Appearance.Options.UseFont = true;
            this.lbl_unitSysFlow1.Location = new System.Drawing.Point(143, 52);
            this.lbl_unitSysFlow1.Margin = new System.Windows.Forms.Padding(0);
            this.lbl_unitSysFlow1.Name = "lbl_unitSysFlow1";
            this.lbl_unitSysFlow1.Size = new System.Drawing.Size(28, 15);
            this.lbl_unitSysFlow1.TabIndex = 22;
            this.lbl_unitSysFlow1.Text = "㎥/hr";
            // 
            // txt_Sys_Rec_1
            // 
            this.txt_Sys_Rec_1.EditValue = ((object)(0D));
            this.txt_Sys_Rec_1.Enabled = false;
            this.txt_Sys_Rec_1.Location = new System.Drawing.Point(79, 119);
            this.txt_Sys_Rec_1.Margin = new System.Windows.Forms.Padding(2);
            this.txt_Sys_Rec_1.Name = "txt_Sys_Rec_1";
            this.txt_Sys_Rec_1.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.txt_Sys_Rec_1.Properties.Appearance.BorderColor = System.Drawing.Color.DarkGray;
            this.txt_Sys_Rec_1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txt_Sys_Rec_1.Properties.Appearance.Options.UseBackColor = true;
            this.txt_Sys_Rec_1.Properties.Appearance.Options.UseBorderColor = true;
            this.txt_Sys_Rec_1.Properties.Appearance.Options.UseFont = true;
            this.txt_Sys_Rec_1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.txt_Sys_Rec_1.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_Sys_Rec_1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_Sys_Rec_1.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.txt_Sys_Rec_1.Size = new System.Drawing.Size(62, 22);
            this.txt_Sys_Rec_1.TabIndex = 21;
            this.txt_Sys_Rec_1.Leave += new System.EventHandler(this.txt_Sys_Rec_1_Leave);
            this.txt_Sys_Rec_1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TextEdit_MouseUp);
            // 
            // txt_Sys_Conc_1
            // 
            this.txt_Sys_Conc_1.EditValue = ((object)(0D));
            this.txt_Sys_Conc_1.Enabled = false;
            this.txt_Sys_Conc_1.Location = new System.Drawing.Point(79, 96);
            this.txt_Sys_Conc_1.Margin = new System.Windows.Forms.Padding(2);
            this.txt_Sys_Conc_1.Name = "txt_Sys_Conc_1";
            this.txt_Sys_Conc_1.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.txt_Sys_Conc_1.Properties.Appearance.BorderColor = System.Drawing.Color.DarkGray;
            this.txt_Sys_Conc_1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txt_Sys_Conc_1.Properties.Appearance.Options.UseBackColor = true;
            this.txt_Sys_Conc_1.Properties.Appearance.Options.UseBorderColor = true;
            this.txt_Sys_Conc_1.Properties.Appearance.Options.UseFont = true;
            this.txt_Sys_Conc_1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.txt_Sys_Conc_1.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_Sys_Conc_1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_Sys_Conc_1.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.txt_Sys_Conc_1.Size = new System.Drawing.Size(62, 22);
            this.txt_Sys_Conc_1.TabIndex = 20;
            // 
            // lbl_sysrec
            // 
            this.lbl_sysrec.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_sysrec.Appearance.Options.UseFont = true;
            this.lbl_sysrec.Location = new System.Drawing.Point(8, 123);
            this.lbl_sysrec.Name = "lbl_sysrec";
            this.lbl_sysrec.Size = new System.Drawing.Size(48, 15);
            this.lbl_sysrec.TabIndex = 19;
            this.lbl_sysrec.Text = "Recovery";
            // 
            // lbl_sysconc
            // 
            this.lbl_sysconc.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_sysconc.Appearance.Options.UseFont = true;
            this.lbl_sysconc.Location = new System.Drawing.Point(8, 100);
            this.lbl_sysconc.Name = "lbl_sysconc";
            this.lbl_sysconc.Size = new System.Drawing.Size(31, 15);
            this.lbl_sysconc.TabIndex = 18;
            this.lbl_sysconc.Text = "Conc.";
            // 
            // txt_Sys_Permeate_1
            // 
            this.txt_Sys_Permeate_1.EditValue = ((object)(0D));
            this.txt_Sys_Permeate_1.Enabled = false;
            this.txt_Sys_Permeate_1.Location = new System.Drawing.Point(79, 73);
            this.txt_Sys_Permeate_1.Margin = new System.Windows.Forms.Padding(2);
            this.txt_Sys_Permeate_1.Name = "txt_Sys_Permeate_1";
            this.txt_Sys_Permeate_1.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.txt_Sys_Permeate_1.Properties.Appearance.BorderColor = System.Drawing.Color.DarkGray;
            this.txt_Sys_Permeate_1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txt_Sys_Permeate_1.Properties.Appearance.Options.UseBackColor = true;
            this.txt_Sys_Permeate_1.Properties.Appearance.Options.UseBorderColor = true;
            this.txt_Sys_Permeate_1.Properties.Appearance.Options.UseFont = true;
            this.txt_Sys_Permeate_1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.txt_Sys_Permeate_1.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_Sys_Permeate_1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_Sys_Permeate_1.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.txt_Sys_Permeate_1.Size = new System.Drawing.Size(62, 22);
            this.txt_Sys_Permeate_1.TabIndex = 17;
            this.txt_Sys_Permeate_1.Leave += new System.EventHandler(this.txt_Sys_Permeate_1_Leave);
            this.txt_Sys_Permeate_1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TextEdit_MouseUp);
            // 
            // txt_Sys_Feed_1
            // 
            this.txt_Sys_Feed_1.EditValue = ((object)(0D));
            this.txt_Sys_Feed_1.Enabled = false;
            this.txt_Sys_Feed_1.Location = new System.Drawing.Point(79, 50);
            this.txt_Sys_Feed_1.Margin = new System.Windows.Forms.Padding(2);
            this.txt_Sys_Feed_1.Name = "txt_Sys_Feed_1";
            this.txt_Sys_Feed_1.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.txt_Sys_Feed_1.Properties.Appearance.BorderColor = System.Drawing.Color.DarkGray;
            this.txt_Sys_Feed_1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txt_Sys_Feed_1.Properties.Appearance.Options.UseBackColor = true;
            this.txt_Sys_Feed_1.Properties.Appearance.Options.UseBorderColor = true;
            this.txt_Sys_Feed_1.Properties.Appearance.Options.UseFont = true;
            this.txt_Sys_Feed_1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.txt_Sys_Feed_1.Properties.DisplayFormat.FormatString = "0.00";
            this.txt_Sys_Feed_1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txt_Sys_Feed_1.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.txt_Sys_Feed_1.Size = new System.Drawing.Size(62, 22);
            this.txt_Sys_Feed_1.TabIndex = 16;
            // 
            // lbl_syspermeate
            // 
            this.lbl_syspermeate.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_syspermeate.Appearance.Options.UseFont = true;
            this.lbl_syspermeate.Location = new System.Drawing.Point(8, 77);
            this.lbl_syspermeate.Name = "lbl_syspermeate";
            this.lbl_syspermeate.Size = new System.Drawing.Size(50, 15);
            this.lbl_syspermeate.TabIndex = 3;
            this.lbl_syspermeate.Text = "Permeate";
            // 
            // lbl_sysfeed
            // 
            this.lbl_sysfeed.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_sysfeed.Appearance.Options.UseFont = true;
            this.lbl_sysfeed.Location = new System.Drawing.Point(8, 54);
            this.lbl_sysfeed.Name = "lbl_sysfeed";
            this.lbl_sysfeed.Size = new System.Drawing.Size(25, 15);
            this.lbl_sysfeed.TabIndex = 2;
            this.lbl_sysfeed.Text = "Feed";
            // 
            // btnUpdate
            // 
            this.btnUpdate.Appearance.Image = global::QPlus.Properties.Resources.designcondition_btnBg;
            this.btnUpdate.Appearance.Options.UseImage = true;
            this.btnUpdate.Appearance.Options.UseTextOptions = true;
            this.btnUpdate.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.btnUpdate.LineVisible = true;
            this.btnUpdate.Location = new System.Drawing.Point(42, 988);
            this.btnUpdate.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(89, 26);
            this.btnUpdate.TabIndex = 22;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.Visible = false;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // panel_space_3
            // 
            this.panel_space_3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_space_3.Location = new System.Drawing.Point(0, 249);
            this.panel_space_3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel_space_3.Name = "panel_space_3";
            this.panel_space_3.Size = new System.Drawing.Size(196, 5);
            this.panel_space_3.TabIndex = 39;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(227)))), ((int)(((byte)(227)))), ((int)(((byte)(227)))));
            this.panel1.Controls.Add(this.panel_space2);
            this.panel1.Controls.Add(this.txtMembraneAge2);
            this.panel1.Controls.Add(this.txtMembraneAge1);
            this.panel1.Controls.Add(this.lbl_2ndPass);
            this.panel1.Controls.Add(this.lbl_1stPass);
            this.panel1.Controls.Add(this.lblMembraneage);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 166);
            this.panel1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(196, 83);
            this.panel1.TabIndex = 32;
            // 
            // panel_space2
            // 
            this.panel_space2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_space2.Location = new System.Drawing.Point(0, 78);
            this.panel_space2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel_space2.Name = "panel_space2";
            this.panel_space2.Size = new System.Drawing.Size(196, 5);
            this.panel_space2.TabIndex = 27;
            // 
            // txtMembraneAge2
            // 
            this.txtMembraneAge2.Location = new System.Drawing.Point(78, 52);
            this.txtMembraneAge2.Margin = new System.Windows.Forms.Padding(2);
            this.txtMembraneAge2.Name = "txtMembraneAge2";
            this.txtMembraneAge2.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.txtMembraneAge2.Properties.Appearance.BorderColor = System.Drawing.Color.DarkGray;
            this.txtMembraneAge2.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMembraneAge2.Properties.Appearance.Options.UseBackColor = true;
            this.txtMembraneAge2.Properties.Appearance.Options.UseBorderColor = true;
            this.txtMembraneAge2.Properties.Appearance.Options.UseFont = true;
            this.txtMembraneAge2.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.txtMembraneAge2.Properties.DisplayFormat.FormatString = "0.00";
            this.txtMembraneAge2.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtMembraneAge2.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtMembraneAge2.Size = new System.Drawing.Size(63, 22);
            this.txtMembraneAge2.TabIndex = 16;
            this.txtMembraneAge2.EditValueChanged += new System.EventHandler(this.txtTemp_EditValueChanged);
            this.txtMembraneAge2.Leave += new System.EventHandler(this.txtMembraneAge2_Leave);
            this.txtMembraneAge2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TextEdit_MouseUp);
            // 
            // txtMembraneAge1
            // 
            this.txtMembraneAge1.Location = new System.Drawing.Point(78, 29);
            this.txtMembraneAge1.Margin = new System.Windows.Forms.Padding(2);
            this.txtMembraneAge1.Name = "txtMembraneAge1";
            this.txtMembraneAge1.Properties.Appearance.BackColor = System.Drawing.Color.White;
            this.txtMembraneAge1.Properties.Appearance.BorderColor = System.Drawing.Color.DarkGray;
            this.txtMembraneAge1.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMembraneAge1.Properties.Appearance.Options.UseBackColor = true;
            this.txtMembraneAge1.Properties.Appearance.Options.UseBorderColor = true;
            this.txtMembraneAge1.Properties.Appearance.Options.UseFont = true;
            this.txtMembraneAge1.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.txtMembraneAge1.Properties.DisplayFormat.FormatString = "0.00";
            this.txtMembraneAge1.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.txtMembraneAge1.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.txtMembraneAge1.Size = new System.Drawing.Size(63, 22);
            this.txtMembraneAge1.TabIndex = 15;
            this.txtMembraneAge1.EditValueChanged += new System.EventHandler(this.txtMembraneAge1_EditValueChanged);
            this.txtMembraneAge1.Leave += new System.EventHandler(this.txtMembraneAge1_Leave);
            this.txtMembraneAge1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TextEdit_MouseUp);
            // 
            // lbl_2ndPass
            // 
            this.lbl_2ndPass.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_2ndPass.Appearance.Options.UseFont = true;
            this.lbl_2ndPass.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lbl_2ndPass.Location = new System.Drawing.Point(14, 55);
            this.lbl_2ndPass.Name = "lbl_2ndPass";
            this.lbl_2ndPass.Size = new System.Drawing.Size(47, 15);
            this.lbl_2ndPass.TabIndex = 2;
            this.lbl_2ndPass.Text = "2nd pass";
            // 
            // lbl_1stPass
            // 
            this.lbl_1stPass.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_1stPass.Appearance.Options.UseFont = true;
            this.lbl_1stPass.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lbl_1stPass.Location = new System.Drawing.Point(14, 32);
            this.lbl_1stPass.Name = "lbl_1stPass";
            this.lbl_1stPass.Size = new System.Drawing.Size(43, 15);
            this.lbl_1stPass.TabIndex = 1;
            this.lbl_1stPass.Text = "1st pass";
            // 
            // lblMembraneage
            // 
            this.lblMembraneage.Appearance.BackColor = System.Drawing.Color.LightGray;
            this.lblMembraneage.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblMembraneage.Appearance.Options.UseBackColor = true;
            this.lblMembraneage.Appearance.Options.UseFont = true;
            this.lblMembraneage.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblMembraneage.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblMembraneage.Location = new System.Drawing.Point(0, 0);
            this.lblMembraneage.Name = "lblMembraneage";
            this.lblMembraneage.Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
            this.lblMembraneage.Size = new System.Drawing.Size(196, 27);
            this.lblMembraneage.TabIndex = 0;
            this.lblMembraneage.Text = "Membrane age";
            // 
            // panel_space
            // 
            this.panel_space.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_space.Location = new System.Drawing.Point(0, 161);
            this.panel_space.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel_space.Name = "panel_space";
            this.panel_space.Size = new System.Drawing.Size(196, 5);
            this.panel_space.TabIndex = 24;
            // 
            // panelFwwdWaterInput
            // 
            this.panelFwwdWaterInput.Controls.Add(this.panel2);
            this.panelFwwdWaterInput.Controls.Add(this.btnHysteresis);
            this.panelFwwdWaterInput.Controls.Add(this.lbl_unitTemp);
            this.panelFwwdWaterInput.Controls.Add(this.txtpH);
            this.panelFwwdWaterInput.Controls.Add(this.txtTemp);
            this.panelFwwdWaterInput.Controls.Add(this.lblpH);
            this.panelFwwdWaterInput.Controls.Add(this.lblTemp);
            this.panelFwwdWaterInput.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFwwdWaterInput.Location = new System.Drawing.Point(0, 25);
            this.panelFwwdWaterInput.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelFwwdWaterInput.Name = "panelFwwdWaterInput";
            this.panelFwwdWaterInput.Size = new System.Drawing.Size(196, 136);
            this.panelFwwdWaterInput.TabIndex = 23;
            this.panelFwwdWaterInput.Paint += new System.Windows.Forms.PaintEventHandler(this.panelFwwdWaterInput_Paint);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.LightGray;
            this.panel2.Controls.Add(this.btnWaterSource);
            this.panel2.Controls.Add(this.btnWaterType);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(196, 65);
            this.panel2.TabIndex = 41;
            // 
            // btnWaterSource
            // 
            this.btnWaterSource.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnWaterSource.Appearance.Options.UseFont = true;
            this.btnWaterSource.ImageOptions.Image = global::QPlus.Properties.Resources.btn_feedwater16x16;
            this.btnWaterSource.Location = new System.Drawing.Point(9, 4);
            this.btnWaterSource.LookAndFeel.SkinName = "Visual Studio 2013 Light";
            this.btnWaterSource.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnWaterSource.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnWaterSource.Name = "btnWaterSource";
            this.btnWaterSource.Size = new System.Drawing.Size(177, 26);
            this.btnWaterSource.TabIndex = 269;
            this.btnWaterSource.Text = "Feed source";
            this.btnWaterSource.Click += new System.EventHandler(this.btnWaterSource_Click);
            // 
            // btnWaterType
            // 
            this.btnWaterType.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnWaterType.Appearance.Options.UseFont = true;
            this.btnWaterType.ImageOptions.Image = global::QPlus.Properties.Resources.btn_ion16x16;
            this.btnWaterType.Location = new System.Drawing.Point(9, 33);
            this.btnWaterType.LookAndFeel.SkinName = "Visual Studio 2013 Light";
            this.btnWaterType.LookAndFeel.UseDefaultLookAndFeel = false;
            this.btnWaterType.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnWaterType.Name = "btnWaterType";
            this.btnWaterType.Size = new System.Drawing.Size(177, 26);
            this.btnWaterType.TabIndex = 267;
            this.btnWaterType.Text = "Feed type";
            this.btnWaterType.Click += new System.EventHandler(this.btnWaterType_Click);
            // 
            // btnHysteresis
            // 
            this.btnHysteresis.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnHysteresis.Appearance.ForeColor = System.Drawing.SystemColors.HotTrack;
            this.btnHysteresis.Appearance.Options.UseFont = true;
            this.btnHysteresis.Appearance.Options.UseForeColor = true;
            this.btnHysteresis.Location = new System.Drawing.Point(83, 92);
            this.btnHysteresis.Name = "btnHysteresis";
            this.btnHysteresis.Size = new System.Drawing.Size(53, 15);
            this.btnHysteresis.TabIndex = 24;
            this.btnHysteresis.Text = "Hysteresis";
            this.btnHysteresis.Visible = false;
            this.btnHysteresis.Click += new System.EventHandler(this.btnHysteresis_Click);
            // 
            // lbl_unitTemp
            // 
            this.lbl_unitTemp.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_unitTemp.Appearance.Options.UseFont = true;
            this.lbl_unitTemp.Location = new System.Drawing.Point(143, 74);
            this.lbl_unitTemp.Name = "lbl_unitTemp";
            this.lbl_unitTemp.Size = new System.Drawing.Size(11, 15);
            this.lbl_unitTemp.TabIndex = 23;
            this.lbl_unitTemp.Text = "℃";
            // 
            // txtpH
            // 
            this.txtpH.Location = new System.Drawing.Point(79, 108);
            this.txtpH.Margin = new System.Windows.Forms.Padding(2);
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
            this.txtpH.Size = new System.Drawing.Size(63, 22);
            this.txtpH.TabIndex = 15;
            this.txtpH.EditValueChanged += new System.EventHandler(this.txtpH_EditValueChanged);
            this.txtpH.Leave += new System.EventHandler(this.txtpH_Leave);
            this.txtpH.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtpH_MouseUp);
            // 
            // txtTemp
            // 
            this.txtTemp.Location = new System.Drawing.Point(79, 69);
            this.txtTemp.Margin = new System.Windows.Forms.Padding(2);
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
            this.txtTemp.Size = new System.Drawing.Size(63, 22);
            this.txtTemp.TabIndex = 14;
            this.txtTemp.EditValueChanged += new System.EventHandler(this.txtTemp_EditValueChanged);
            this.txtTemp.Leave += new System.EventHandler(this.txtTemp_Leave);
            this.txtTemp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.txtTemp_MouseUp);
            // 
            // lblpH
            // 
            this.lblpH.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblpH.Appearance.Options.UseFont = true;
            this.lblpH.Location = new System.Drawing.Point(18, 112);
            this.lblpH.Name = "lblpH";
            this.lblpH.Size = new System.Drawing.Size(16, 15);
            this.lblpH.TabIndex = 1;
            this.lblpH.Text = "pH";
            // 
            // lblTemp
            // 
            this.lblTemp.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblTemp.Appearance.Options.UseFont = true;
            this.lblTemp.Location = new System.Drawing.Point(18, 73);
            this.lblTemp.Name = "lblTemp";
            this.lblTemp.Size = new System.Drawing.Size(28, 15);
            this.lblTemp.TabIndex = 0;
            this.lblTemp.Text = "temp";
            // 
            // panelFeedWaterTypeBox
            // 
            this.panelFeedWaterTypeBox.BackColor = System.Drawing.Color.White;
            this.panelFeedWaterTypeBox.Controls.Add(this.cbWaterTypeList);
            this.panelFeedWaterTypeBox.Controls.Add(this.pictureBox1);
            this.panelFeedWaterTypeBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelFeedWaterTypeBox.Location = new System.Drawing.Point(0, 0);
            this.panelFeedWaterTypeBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelFeedWaterTypeBox.Name = "panelFeedWaterTypeBox";
            this.panelFeedWaterTypeBox.Size = new System.Drawing.Size(196, 25);
            this.panelFeedWaterTypeBox.TabIndex = 22;
            // 
            // cbWaterTypeList
            // 
            this.cbWaterTypeList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbWaterTypeList.EditValue = "< Feed Water Type >";
            this.cbWaterTypeList.Location = new System.Drawing.Point(0, 0);
            this.cbWaterTypeList.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.cbWaterTypeList.Name = "cbWaterTypeList";
            this.cbWaterTypeList.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbWaterTypeList.Properties.Appearance.Options.UseFont = true;
            this.cbWaterTypeList.Properties.AppearanceDropDown.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbWaterTypeList.Properties.AppearanceDropDown.Options.UseFont = true;
            this.cbWaterTypeList.Properties.AppearanceFocused.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbWaterTypeList.Properties.AppearanceFocused.Options.UseFont = true;
            this.cbWaterTypeList.Properties.AppearanceReadOnly.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cbWaterTypeList.Properties.AppearanceReadOnly.Options.UseFont = true;
            this.cbWaterTypeList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbWaterTypeList.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.cbWaterTypeList.Size = new System.Drawing.Size(186, 22);
            this.cbWaterTypeList.TabIndex = 26;
            this.cbWaterTypeList.SelectedIndexChanged += new System.EventHandler(this.cbWaterTypeList_SelectedIndexChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Right;
            this.pictureBox1.Location = new System.Drawing.Point(186, 0);
            this.pictureBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(10, 25);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // btnUnit
            // 
            this.btnUnit.Appearance.Image = global::QPlus.Properties.Resources.designcondition_btnBg;
            this.btnUnit.Appearance.Options.UseImage = true;
            this.btnUnit.Appearance.Options.UseTextOptions = true;
            this.btnUnit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.btnUnit.Location = new System.Drawing.Point(92, 1070);
            this.btnUnit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnUnit.Name = "btnUnit";
            this.btnUnit.Size = new System.Drawing.Size(89, 26);
            this.btnUnit.TabIndex = 23;
            this.btnUnit.Text = "Unit";
            this.btnUnit.Visible = false;
            this.btnUnit.Click += new System.EventHandler(this.btnUnit_Click);
            // 
            // xtraScrollableControl1
            // 
            this.xtraScrollableControl1.Controls.Add(this.btnUnit);
            this.xtraScrollableControl1.Controls.Add(this.panel_ALL);
            this.xtraScrollableControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraScrollableControl1.Location = new System.Drawing.Point(0, 62);
            this.xtraScrollableControl1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.xtraScrollableControl1.Name = "xtraScrollableControl1";
            this.xtraScrollableControl1.Size = new System.Drawing.Size(196, 1202);
            this.xtraScrollableControl1.TabIndex = 23;
            // 
            // ucDesignConditionLeftbox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.xtraScrollableControl1);
            this.Controls.Add(this.panelFoldedBox);
            this.Controls.Add(this.panelHiddenTop);
            this.Controls.Add(this.left2pxBorder);
            this.Controls.Add(this.right2pxBorder);
            this.Controls.Add(this.right1pxBorder);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "ucDesignConditionLeftbox";
            this.Size = new System.Drawing.Size(196, 1264);
            this.Load += new System.EventHandler(this.ucDesignConditionLeftbox_Load);
            this.panelFoldedBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.btnFolded)).EndInit();
            this.panel_ALL.ResumeLayout(false);
            this.panel_ALL.PerformLayout();
            this.panel_buttonBox.ResumeLayout(false);
            this.panel_2ndPassBox.ResumeLayout(false);
            this.panel_2ndPassBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkRecovery2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkConcentrate2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPermeate2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Feed_2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Conc_2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAverageFlux2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Rec_2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Permeate_2.Properties)).EndInit();
            this.panel_flowRateBox.ResumeLayout(false);
            this.panel_flowRateBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkRecovery.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkConcentrate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkPermeate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkFeed.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtAverageFlux1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Rec_1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Conc_1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Permeate_1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Feed_1.Properties)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkSysRecovery.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSysPermeate.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Sys_Rec_1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Sys_Conc_1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Sys_Permeate_1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txt_Sys_Feed_1.Properties)).EndInit();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtMembraneAge2.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMembraneAge1.Properties)).EndInit();
            this.panelFwwdWaterInput.ResumeLayout(false);
            this.panelFwwdWaterInput.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.txtpH.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTemp.Properties)).EndInit();
            this.panelFeedWaterTypeBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbWaterTypeList.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.xtraScrollableControl1.ResumeLayout(false);
            this.xtraScrollableControl1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

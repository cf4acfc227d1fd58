using PropertyGridEx;

namespace Brarivik.EthernetIpTool.EipPropertyGrid
{
    partial class EipPropertyGrid
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container( );
            this.statusStrip = new System.Windows.Forms.StatusStrip( );
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel( );
            this.propertyGridEx = new PropertyGridEx.PropertyGridEx( );
            this.toolStripDropDownButton_Language = new System.Windows.Forms.ToolStripDropDownButton( );
            this.toolStripMenuItem_German = new System.Windows.Forms.ToolStripMenuItem( );
            this.toolStripMenuItem_English = new System.Windows.Forms.ToolStripMenuItem( );
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator( );
            this.toolStripButton_IP = new System.Windows.Forms.ToolStripButton( );
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator( );
            this.toolStripButton_ReadAll = new System.Windows.Forms.ToolStripButton( );
            this.toolStripButton_ReadSelected = new System.Windows.Forms.ToolStripButton( );
            this.toolStripButton_WriteAll = new System.Windows.Forms.ToolStripButton( );
            this.toolStripButton_WriteSelected = new System.Windows.Forms.ToolStripButton( );
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator( );
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator( );
            this.toolStripButton_Close = new System.Windows.Forms.ToolStripButton( );
            this.statusStrip.SuspendLayout( );
            this.SuspendLayout( );
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel} );
            this.statusStrip.Location = new System.Drawing.Point( 0, 361 );
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size( 595, 22 );
            this.statusStrip.TabIndex = 2;
            this.statusStrip.Text = "statusStrip1";
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size( 0, 17 );
            // 
            // propertyGridEx
            // 
            this.propertyGridEx.AutoSizeProperties = true;
            this.propertyGridEx.DocCommentDescription.AutoEllipsis = true;
            this.propertyGridEx.DocCommentDescription.Cursor = System.Windows.Forms.Cursors.Default;
            this.propertyGridEx.DocCommentDescription.Location = new System.Drawing.Point( 3, 18 );
            this.propertyGridEx.DocCommentDescription.Name = "";
            this.propertyGridEx.DocCommentDescription.Size = new System.Drawing.Size( 589, 37 );
            this.propertyGridEx.DocCommentDescription.TabIndex = 1;
            this.propertyGridEx.DocCommentImage = null;
            // 
            // 
            // 
            this.propertyGridEx.DocCommentTitle.Cursor = System.Windows.Forms.Cursors.Default;
            this.propertyGridEx.DocCommentTitle.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold );
            this.propertyGridEx.DocCommentTitle.Location = new System.Drawing.Point( 3, 3 );
            this.propertyGridEx.DocCommentTitle.Name = "";
            this.propertyGridEx.DocCommentTitle.Size = new System.Drawing.Size( 589, 15 );
            this.propertyGridEx.DocCommentTitle.TabIndex = 0;
            this.propertyGridEx.DocCommentTitle.UseMnemonic = false;
            this.propertyGridEx.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGridEx.DrawFlatToolbar = true;
            this.propertyGridEx.LargeButtons = true;
            this.propertyGridEx.Location = new System.Drawing.Point( 0, 0 );
            this.propertyGridEx.Name = "propertyGridEx";
            this.propertyGridEx.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.propertyGridEx.Size = new System.Drawing.Size( 595, 383 );
            this.propertyGridEx.TabIndex = 1;
            // 
            // 
            // 
            this.propertyGridEx.ToolStrip.AccessibleName = "ToolBar";
            this.propertyGridEx.ToolStrip.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
            this.propertyGridEx.ToolStrip.AllowMerge = false;
            this.propertyGridEx.ToolStrip.AutoSize = false;
            this.propertyGridEx.ToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.propertyGridEx.ToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.propertyGridEx.ToolStrip.ImageScalingSize = new System.Drawing.Size( 32, 32 );
            this.propertyGridEx.ToolStrip.Items.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButton_Language,
            this.toolStripSeparator2,
            this.toolStripButton_IP,
            this.toolStripSeparator1,
            this.toolStripButton_ReadAll,
            this.toolStripButton_ReadSelected,
            this.toolStripButton_WriteAll,
            this.toolStripButton_WriteSelected,
            this.toolStripSeparator3,
            this.toolStripSeparator4,
            this.toolStripButton_Close} );
            this.propertyGridEx.ToolStrip.Location = new System.Drawing.Point( 0, 1 );
            this.propertyGridEx.ToolStrip.MinimumSize = new System.Drawing.Size( 0, 70 );
            this.propertyGridEx.ToolStrip.Name = "";
            this.propertyGridEx.ToolStrip.Padding = new System.Windows.Forms.Padding( 2, 0, 1, 0 );
            this.propertyGridEx.ToolStrip.Size = new System.Drawing.Size( 595, 70 );
            this.propertyGridEx.ToolStrip.Stretch = true;
            this.propertyGridEx.ToolStrip.TabIndex = 1;
            this.propertyGridEx.ToolStrip.TabStop = true;
            this.propertyGridEx.ToolStrip.Text = "PropertyGridToolBar";
            this.propertyGridEx.ViewForeColor = System.Drawing.Color.Black;
            this.propertyGridEx.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler( this.propertyGridEx_PropertyValueChanged );
            // 
            // toolStripDropDownButton_Language
            // 
            this.toolStripDropDownButton_Language.DropDownItems.AddRange( new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem_German,
            this.toolStripMenuItem_English} );
            this.toolStripDropDownButton_Language.Image = global::Brarivik.EthernetIpTool.EipPropertyGrid.Properties.Resources.German2;
            this.toolStripDropDownButton_Language.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripDropDownButton_Language.ImageTransparentColor = System.Drawing.Color.White;
            this.toolStripDropDownButton_Language.Name = "toolStripDropDownButton_Language";
            this.toolStripDropDownButton_Language.Size = new System.Drawing.Size( 45, 67 );
            this.toolStripDropDownButton_Language.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.toolStripDropDownButton_Language.Visible = false;
            // 
            // toolStripMenuItem_German
            // 
            this.toolStripMenuItem_German.Image = global::Brarivik.EthernetIpTool.EipPropertyGrid.Properties.Resources.German2;
            this.toolStripMenuItem_German.Name = "toolStripMenuItem_German";
            this.toolStripMenuItem_German.Size = new System.Drawing.Size( 117, 22 );
            this.toolStripMenuItem_German.Text = "Deutsch";
            // 
            // toolStripMenuItem_English
            // 
            this.toolStripMenuItem_English.Image = global::Brarivik.EthernetIpTool.EipPropertyGrid.Properties.Resources.English2;
            this.toolStripMenuItem_English.Name = "toolStripMenuItem_English";
            this.toolStripMenuItem_English.Size = new System.Drawing.Size( 117, 22 );
            this.toolStripMenuItem_English.Text = "English";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size( 6, 70 );
            this.toolStripSeparator2.Visible = false;
            // 
            // toolStripButton_IP
            // 
            this.toolStripButton_IP.Font = new System.Drawing.Font( "Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)( 0 )) );
            this.toolStripButton_IP.Image = global::Brarivik.EthernetIpTool.EipPropertyGrid.Properties.Resources.IP;
            this.toolStripButton_IP.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_IP.Name = "toolStripButton_IP";
            this.toolStripButton_IP.Size = new System.Drawing.Size( 36, 67 );
            this.toolStripButton_IP.Tag = "-1";
            this.toolStripButton_IP.Text = "IP";
            this.toolStripButton_IP.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size( 6, 70 );
            // 
            // toolStripButton_ReadAll
            // 
            this.toolStripButton_ReadAll.Image = global::Brarivik.EthernetIpTool.EipPropertyGrid.Properties.Resources.ReadAll2;
            this.toolStripButton_ReadAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButton_ReadAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_ReadAll.Name = "toolStripButton_ReadAll";
            this.toolStripButton_ReadAll.Size = new System.Drawing.Size( 36, 67 );
            this.toolStripButton_ReadAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toolStripButton_ReadSelected
            // 
            this.toolStripButton_ReadSelected.Image = global::Brarivik.EthernetIpTool.EipPropertyGrid.Properties.Resources.ReadSelected2;
            this.toolStripButton_ReadSelected.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButton_ReadSelected.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_ReadSelected.Name = "toolStripButton_ReadSelected";
            this.toolStripButton_ReadSelected.Size = new System.Drawing.Size( 36, 67 );
            this.toolStripButton_ReadSelected.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toolStripButton_WriteAll
            // 
            this.toolStripButton_WriteAll.Image = global::Brarivik.EthernetIpTool.EipPropertyGrid.Properties.Resources.WriteAll2;
            this.toolStripButton_WriteAll.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButton_WriteAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_WriteAll.Name = "toolStripButton_WriteAll";
            this.toolStripButton_WriteAll.Size = new System.Drawing.Size( 36, 67 );
            this.toolStripButton_WriteAll.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toolStripButton_WriteSelected
            // 
            this.toolStripButton_WriteSelected.Image = global::Brarivik.EthernetIpTool.EipPropertyGrid.Properties.Resources.WriteSelected2;
            this.toolStripButton_WriteSelected.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButton_WriteSelected.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_WriteSelected.Name = "toolStripButton_WriteSelected";
            this.toolStripButton_WriteSelected.Size = new System.Drawing.Size( 36, 67 );
            this.toolStripButton_WriteSelected.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size( 6, 70 );
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size( 6, 70 );
            // 
            // toolStripButton_Close
            // 
            this.toolStripButton_Close.Image = global::Brarivik.EthernetIpTool.EipPropertyGrid.Properties.Resources.CloseProgram2;
            this.toolStripButton_Close.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.toolStripButton_Close.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Close.Name = "toolStripButton_Close";
            this.toolStripButton_Close.Size = new System.Drawing.Size( 48, 67 );
            this.toolStripButton_Close.Text = "[Close]";
            this.toolStripButton_Close.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            // 
            // EipPropertyGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add( this.statusStrip );
            this.Controls.Add( this.propertyGridEx );
            this.Name = "EipPropertyGrid";
            this.Size = new System.Drawing.Size( 595, 383 );
            this.Load += new System.EventHandler( this.TE_EipPropertyGrid_Load );
            this.statusStrip.ResumeLayout( false );
            this.statusStrip.PerformLayout( );
            this.ResumeLayout( false );
            this.PerformLayout( );

        }

        #endregion

        private PropertyGridEx.PropertyGridEx propertyGridEx;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripButton toolStripButton_IP;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButton_ReadAll;
        private System.Windows.Forms.ToolStripButton toolStripButton_ReadSelected;
        private System.Windows.Forms.ToolStripButton toolStripButton_WriteAll;
        private System.Windows.Forms.ToolStripButton toolStripButton_WriteSelected;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton_Language;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_German;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_English;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButton_Close;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
    }
}

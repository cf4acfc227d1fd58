namespace QPlus {
    partial class uc_permeateSplitBox {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            panel11 = new System.Windows.Forms.Panel();
            L30_permeatesplit = new DevExpress.XtraEditors.CheckEdit();
            cbPartial = new DevExpress.XtraEditors.ComboBoxEdit();
            cbSimple = new DevExpress.XtraEditors.ComboBoxEdit();
            txtPartial = new DevExpress.XtraEditors.TextEdit();
            L34_partial = new DevExpress.XtraEditors.LabelControl();
            txtSimple = new DevExpress.XtraEditors.TextEdit();
            L33_simple = new DevExpress.XtraEditors.LabelControl();
            radioSimple = new DevExpress.XtraEditors.CheckEdit();
            radioPartial = new DevExpress.XtraEditors.CheckEdit();
            chkUseBypass = new DevExpress.XtraEditors.CheckEdit();
            panel11.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)L30_permeatesplit.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbPartial.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbSimple.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtPartial.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)txtSimple.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)radioSimple.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)radioPartial.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkUseBypass.Properties).BeginInit();
            SuspendLayout();
            // 
            // panel11
            // 
            panel11.BackColor = System.Drawing.Color.LightGray;
            panel11.Controls.Add(L30_permeatesplit);
            panel11.Dock = System.Windows.Forms.DockStyle.Top;
            panel11.Location = new System.Drawing.Point(0, 0);
            panel11.Margin = new System.Windows.Forms.Padding(0);
            panel11.Name = "panel11";
            panel11.Size = new System.Drawing.Size(279, 30);
            panel11.TabIndex = 242;
            // 
            // L30_permeatesplit
            // 
            L30_permeatesplit.Location = new System.Drawing.Point(20, 2);
            L30_permeatesplit.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            L30_permeatesplit.Name = "L30_permeatesplit";
            L30_permeatesplit.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, 0);
            L30_permeatesplit.Properties.Appearance.Options.UseFont = true;
            L30_permeatesplit.Properties.Caption = "Permeate split";
            L30_permeatesplit.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            L30_permeatesplit.Size = new System.Drawing.Size(256, 19);
            L30_permeatesplit.TabIndex = 236;
            L30_permeatesplit.CheckedChanged += L30_permeatesplit_CheckedChanged;
            // 
            // cbPartial
            // 
            cbPartial.EditValue = "m3/hr";
            cbPartial.Location = new System.Drawing.Point(153, 61);
            cbPartial.Margin = new System.Windows.Forms.Padding(0);
            cbPartial.Name = "cbPartial";
            cbPartial.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            cbPartial.Properties.Appearance.Options.UseFont = true;
            cbPartial.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            cbPartial.Properties.Items.AddRange(new object[] { "m3/hr", "%" });
            cbPartial.Size = new System.Drawing.Size(60, 22);
            cbPartial.TabIndex = 243;
            cbPartial.Visible = false;
            cbPartial.SelectedIndexChanged += cbPartial_SelectedIndexChanged;
            // 
            // cbSimple
            // 
            cbSimple.EditValue = "m3/hr";
            cbSimple.Location = new System.Drawing.Point(153, 35);
            cbSimple.Margin = new System.Windows.Forms.Padding(0);
            cbSimple.Name = "cbSimple";
            cbSimple.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            cbSimple.Properties.Appearance.Options.UseFont = true;
            cbSimple.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            cbSimple.Properties.Items.AddRange(new object[] { "m3/hr", "%" });
            cbSimple.Size = new System.Drawing.Size(60, 22);
            cbSimple.TabIndex = 242;
            cbSimple.Visible = false;
            cbSimple.SelectedIndexChanged += cbSimple_SelectedIndexChanged;
            // 
            // txtPartial
            // 
            txtPartial.Location = new System.Drawing.Point(90, 61);
            txtPartial.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtPartial.Name = "txtPartial";
            txtPartial.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            txtPartial.Properties.Appearance.Options.UseFont = true;
            txtPartial.Properties.DisplayFormat.FormatString = "0.##";
            txtPartial.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtPartial.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtPartial.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            txtPartial.Size = new System.Drawing.Size(59, 22);
            txtPartial.TabIndex = 241;
            txtPartial.Visible = false;
            txtPartial.Leave += txtPartial_Leave;
            txtPartial.MouseUp += txtPartial_MouseUp;
            // 
            // L34_partial
            // 
            L34_partial.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            L34_partial.Appearance.Options.UseFont = true;
            L34_partial.Location = new System.Drawing.Point(41, 65);
            L34_partial.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            L34_partial.Name = "L34_partial";
            L34_partial.Size = new System.Drawing.Size(36, 15);
            L34_partial.TabIndex = 240;
            L34_partial.Text = "Partial ";
            L34_partial.Visible = false;
            // 
            // txtSimple
            // 
            txtSimple.Location = new System.Drawing.Point(90, 35);
            txtSimple.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            txtSimple.Name = "txtSimple";
            txtSimple.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            txtSimple.Properties.Appearance.Options.UseFont = true;
            txtSimple.Properties.DisplayFormat.FormatString = "0.##";
            txtSimple.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtSimple.Properties.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            txtSimple.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            txtSimple.Size = new System.Drawing.Size(59, 22);
            txtSimple.TabIndex = 239;
            txtSimple.Visible = false;
            txtSimple.Leave += txtSimple_Leave;
            txtSimple.MouseUp += txtSimple_MouseUp;
            // 
            // L33_simple
            // 
            L33_simple.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            L33_simple.Appearance.Options.UseFont = true;
            L33_simple.Location = new System.Drawing.Point(41, 39);
            L33_simple.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            L33_simple.Name = "L33_simple";
            L33_simple.Size = new System.Drawing.Size(39, 15);
            L33_simple.TabIndex = 238;
            L33_simple.Text = "Simple ";
            L33_simple.Visible = false;
            // 
            // radioSimple
            // 
            radioSimple.EditValue = true;
            radioSimple.Location = new System.Drawing.Point(14, 38);
            radioSimple.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            radioSimple.Name = "radioSimple";
            radioSimple.Properties.Caption = "";
            radioSimple.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            radioSimple.Properties.RadioGroupIndex = 0;
            radioSimple.Size = new System.Drawing.Size(15, 19);
            radioSimple.TabIndex = 244;
            radioSimple.Visible = false;
            radioSimple.CheckedChanged += radioSimple_CheckedChanged;
            // 
            // radioPartial
            // 
            radioPartial.Location = new System.Drawing.Point(14, 62);
            radioPartial.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            radioPartial.Name = "radioPartial";
            radioPartial.Properties.Caption = "";
            radioPartial.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.Radio;
            radioPartial.Properties.RadioGroupIndex = 0;
            radioPartial.Size = new System.Drawing.Size(15, 19);
            radioPartial.TabIndex = 245;
            radioPartial.TabStop = false;
            radioPartial.Visible = false;
            radioPartial.CheckedChanged += radioPartial_CheckedChanged;
            // 
            // chkUseBypass
            // 
            chkUseBypass.Location = new System.Drawing.Point(14, 88);
            chkUseBypass.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            chkUseBypass.Name = "chkUseBypass";
            chkUseBypass.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            chkUseBypass.Properties.Appearance.Options.UseFont = true;
            chkUseBypass.Properties.Caption = "use bypass";
            chkUseBypass.Size = new System.Drawing.Size(90, 19);
            chkUseBypass.TabIndex = 246;
            chkUseBypass.Visible = false;
            chkUseBypass.CheckedChanged += chkUseBypass_CheckedChanged;
            // 
            // uc_permeateSplitBox
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            BackColor = System.Drawing.Color.FromArgb(227,227,227);
            Controls.Add(chkUseBypass);
            Controls.Add(radioPartial);
            Controls.Add(radioSimple);
            Controls.Add(cbPartial);
            Controls.Add(panel11);
            Controls.Add(cbSimple);
            Controls.Add(txtSimple);
            Controls.Add(txtPartial);
            Controls.Add(L33_simple);
            Controls.Add(L34_partial);
            Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, 0);
            Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            Name = "uc_permeateSplitBox";
            Size = new System.Drawing.Size(279, 124);
            panel11.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)L30_permeatesplit.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbPartial.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbSimple.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtPartial.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)txtSimple.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)radioSimple.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)radioPartial.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkUseBypass.Properties).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel panel11;
        private DevExpress.XtraEditors.CheckEdit L30_permeatesplit;
        private DevExpress.XtraEditors.ComboBoxEdit cbPartial;
        private DevExpress.XtraEditors.ComboBoxEdit cbSimple;
        private DevExpress.XtraEditors.TextEdit txtPartial;
        private DevExpress.XtraEditors.LabelControl L34_partial;
        private DevExpress.XtraEditors.TextEdit txtSimple;
        private DevExpress.XtraEditors.LabelControl L33_simple;
        private DevExpress.XtraEditors.CheckEdit radioSimple;
        private DevExpress.XtraEditors.CheckEdit radioPartial;
        private DevExpress.XtraEditors.CheckEdit chkUseBypass;
    }
}

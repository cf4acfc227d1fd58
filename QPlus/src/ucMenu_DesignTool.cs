/*
 * Provides the design-tool strip of picture-box buttons with captions under them, where each
 * button click hands the action to the owning ucProjectBox. Most buttons make the parent blink a
 * feature (chemical injection, recirculation, split, bypass, boost and back pressure), while raw
 * water blending, ERD, inter-stage, compaction, iteration and coefficient call the parent's show
 * methods. Hovering over a button recolors its own caption, and leaving restores the grey set in
 * the designer. setParent must run before any click, since every handler dereferences _parent;
 * setLanguageNode can run at any time to relabel captions and refresh tooltips.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QPlus
{
    public partial class ucMenu_DesignTool : UserControl
    {
        private frmMain _frmMain;
        /// <summary>
        /// Owner that receives every action; it stays null until setParent is called, so a click
        /// before that throws a NullReferenceException.
        /// </summary>
        private ucProjectBox _parent;

        private int _bypassCount = 0;

        //-------------------------------------------------------
        public ucMenu_DesignTool()
        {
            InitializeComponent();
        }

        //-------------------------------------------------------
        internal void setLanguageParent(frmMain p)
        {
            _frmMain = p;
        }

        //-------------------------------------------------------
        internal void setParent(ucProjectBox ucProjectBox)
        {
            // Also read once here to decide which admin-only buttons stay visible; a later change
            // to isAdminVersion is not picked up unless setParent is called again.
            _parent = ucProjectBox;    

            // Only the picture boxes and labels are hidden; their 100-pixel panels stay visible
            // and docked, so the strip keeps two empty slots at its right end.
            if(!_parent.isAdminVersion)
            {
                btnIterations.Visible = false;
                lblIterations.Visible = false;
                btnCoefficient.Visible = false;
                lblCoefficient.Visible = false;
            }
        }

        //-------------------------------------------------------
        private void btnChemicalInjection_Click(object sender, EventArgs e)
        {
            // Button clicks take focus onto this control before the parent blinks, while the
            // matching caption clicks further down call the same parent method without this step.
            this.Focus();
            _parent.blinkChemicalInjection();
        }

        //-------------------------------------------------------
        private void btnRecirculation_Click(object sender, EventArgs e)
        {
            this.Focus();
            _parent.blinkRecirculation();
        }

        //-------------------------------------------------------
        private void btnSplit_Click(object sender, EventArgs e)
        {
            this.Focus();
            _parent.blinkSplit();
        }

        //-------------------------------------------------------
        private void btnByPass_Click(object sender, EventArgs e)
        {
            this.Focus();
            _parent.blinkBypass();
        }

        //-------------------------------------------------------
        private void btnRawWaterBlending_Click(object sender, EventArgs e)
        {
            // Opens a window through the parent instead of blinking, and unlike the blink handlers
            // it does not take focus first.
            _parent.showRawWaterBlending();
        }

        //-------------------------------------------------------
        private void btnBoostPressure_Click(object sender, EventArgs e)
        {
            this.Focus();
            _parent.blinkBoostPressure();
        }

        //-------------------------------------------------------
        private void btnBackPressure_Click(object sender, EventArgs e)
        {
            this.Focus();
            _parent.blinkBackPressure();
        }

        //-------------------------------------------------------
        private void btnERD_Click(object sender, EventArgs e)
        {
            // Same path as lblERD_Click, so the image and its caption behave alike.
            _parent.showERDWindow();
        }

        //-------------------------------------------------------
        private void mouseEnter(DevExpress.XtraEditors.LabelControl sender)
        {
            // Highlight used while the pointer is over a button; the alpha of 255 keeps the
            // caption fully opaque.
            sender.ForeColor = Color.FromArgb(255, 165, 0, 52);
        }

        //-------------------------------------------------------
        private void mouseLeave(DevExpress.XtraEditors.LabelControl sender)
        {
            // Restores the 68,68,68 grey that the designer assigns to every caption, so a caption
            // returns to its starting look.
            sender.ForeColor = Color.FromArgb(255, 68, 68, 68);
        }

        //-------------------------------------------------------
        private void btnChemicalInjection_MouseEnter(object sender, EventArgs e)
        {
            // The hover handlers recolor the caption that belongs to the hovered picture box, not
            // the picture box itself, so each pair must name the matching label.
            mouseEnter(lblChemicalInjection);
        }

        //-------------------------------------------------------
        private void btnChemicalInjection_MouseLeave(object sender, EventArgs e)
        {
            mouseLeave(lblChemicalInjection);
        }

        //-------------------------------------------------------
        private void btnRecirculation_MouseEnter(object sender, EventArgs e)
        {
            mouseEnter(lblRecurculation);
        }

        //-------------------------------------------------------
        private void btnRecirculation_MouseLeave(object sender, EventArgs e)
        {
            mouseLeave(lblRecurculation);
        }

        //-------------------------------------------------------
        private void lblChemicalInjection_Click(object sender, EventArgs e)
        {
            // Caption clicks mirror the button clicks, so clicking either the image or the text
            // triggers the same blink.
            _parent.blinkChemicalInjection();
        }

        //-------------------------------------------------------
        private void lblRecurculation_Click(object sender, EventArgs e)
        {
            _parent.blinkRecirculation();
        }

        //-------------------------------------------------------
        private void lblSplit_Click(object sender, EventArgs e)
        {
            _parent.blinkSplit();

        }

        //-------------------------------------------------------
        private void lblByPass_Click(object sender, EventArgs e)
        {
            _parent.blinkBypass();

        }

        //-------------------------------------------------------
        private void lblRawWaterBlending_Click(object sender, EventArgs e)
        {
            _parent.showRawWaterBlending();
        }

        //-------------------------------------------------------
        private void lblBoostPressure_Click(object sender, EventArgs e)
        {
            _parent.blinkBoostPressure();

        }

        //-------------------------------------------------------
        private void lblBackPressure_Click(object sender, EventArgs e)
        {
            _parent.blinkBackPressure();
        }

        //-------------------------------------------------------
        private void lblERD_Click(object sender, EventArgs e)
        {
            _parent.showERDWindow();
        }

        //-------------------------------------------------------
        public void setLanguageNode(System.Xml.XmlNode node)
        {
            // Ten captions are relabeled from the language node; the iteration and coefficient
            // captions are not, so they keep their designer text in every language.
            LanguageSupporter.changeText(lblChemicalInjection, node, "Main_Tab_Design_ChemicalInjection");
            LanguageSupporter.changeText(lblRecurculation,node , "Main_Tab_Design_Recirculation");
            LanguageSupporter.changeText(lblSplit,node , "Main_Tab_Design_Split");
            LanguageSupporter.changeText(lblByPass,node , "Main_Tab_Design_PermeateBypass" );
            LanguageSupporter.changeText(lblRawWaterBlending,node , "Main_Tab_Design_RawWaterBlending");
            LanguageSupporter.changeText(lblBoostPressure,node , "Main_Tab_Design_BoostPressure");
            LanguageSupporter.changeText(lblBackPressure,node , "Main_Tab_Design_PermeateBackPressure");
            LanguageSupporter.changeText(lblERD, node, "Main_Tab_Design_EnergyRecoveryDevice");
            LanguageSupporter.changeText(lblInterStage, node, "Main_Tab_Design_InterStagePressureLoss");
            LanguageSupporter.changeText(lblCompaction, node, "Main_Tab_Design_Compaction");


            // Tooltips copy the caption text that was just set, so relabeling has to come first;
            // only the eight buttons from chemical injection to ERD get a tooltip.
            try
            {
                // The empty catch below swallows any exception here, and a failure on one line
                // leaves all the tooltips after it unchanged.
                toolTip1.SetToolTip(btnChemicalInjection, lblChemicalInjection.Text);
                toolTip2.SetToolTip(btnRecirculation, lblRecurculation.Text);
                toolTip3.SetToolTip(btnSplit, lblSplit.Text);
                toolTip4.SetToolTip(btnByPass, lblByPass.Text);
                toolTip5.SetToolTip(btnRawWaterBlending, lblRawWaterBlending.Text);
                toolTip6.SetToolTip(btnBoostPressure, lblBoostPressure.Text);
                toolTip7.SetToolTip(btnBackPressure, lblBackPressure.Text);
                toolTip8.SetToolTip(btnERD, lblERD.Text);
            }
            catch { }
        }

        /// <summary>
        /// The split, bypass, raw water, boost, back pressure, ERD and inter-stage hover pairs
        /// follow the same enter/leave pattern as the first two buttons.
        /// </summary>
        private void btnSplit_MouseEnter(object sender, EventArgs e)
        {
            mouseEnter(lblSplit);
        }

        private void btnSplit_MouseLeave(object sender, EventArgs e)
        {
            mouseLeave(lblSplit);
        }

        private void btnByPass_MouseEnter(object sender, EventArgs e)
        {
            mouseEnter(lblByPass);
        }

        private void btnByPass_MouseLeave(object sender, EventArgs e)
        {
            mouseLeave(lblByPass);
        }

        private void btnRawWaterBlending_MouseEnter(object sender, EventArgs e)
        {
            mouseEnter(lblRawWaterBlending);
        }

        private void btnRawWaterBlending_MouseLeave(object sender, EventArgs e)
        {
            mouseLeave(lblRawWaterBlending);
        }

        private void btnBoostPressure_MouseEnter(object sender, EventArgs e)
        {
            mouseEnter(lblBoostPressure);
        }

        private void btnBoostPressure_MouseLeave(object sender, EventArgs e)
        {
            mouseLeave(lblBoostPressure);
        }

        private void btnBackPressure_MouseEnter(object sender, EventArgs e)
        {
            mouseEnter(lblBackPressure);
        }

        private void btnBackPressure_MouseLeave(object sender, EventArgs e)
        {
            mouseLeave(lblBackPressure);
        }

        private void btnERD_MouseEnter(object sender, EventArgs e)
        {
            mouseEnter(lblERD);
        }

        private void btnERD_MouseLeave(object sender, EventArgs e)
        {
            mouseLeave(lblERD);
        }

        private void btnInterStage_MouseEnter(object sender, EventArgs e)
        {
            mouseEnter(lblInterStage);
        }

        private void btnInterStage_MouseLeave(object sender, EventArgs e)
        {
            mouseLeave(lblInterStage);
        }

        /// <summary>
        /// Inter-stage, compaction, iteration and coefficient have no caption click or tooltip, so
        /// only their picture boxes react, and only the inter-stage one is highlighted on hover.
        /// </summary>
        private void btnInterStage_Click(object sender, EventArgs e)
        {
            _parent.showInterStage();
        }

        /// <summary>
        /// Reachable only when the parent reports the admin version, because setParent hides this
        /// button otherwise and a hidden control receives no clicks.
        /// </summary>
        private void btnIterations_Click(object sender, EventArgs e)
        {
            _parent.showRecircIteration();
        }

        private void btnCoefficient_Click(object sender, EventArgs e)
        {
            _parent.showCoefficient();
        }

        private void labelControl1_Click(object sender, EventArgs e)
        {

        }

        private void btnCompaction_Click(object sender, EventArgs e)
        {
            _parent.showCompaction();
        }
    }
}

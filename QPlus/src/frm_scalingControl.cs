/*
 * Shows and edits a project's scaling-control choice (pH adjustment, softening or degasser) and
 * the values for each method, in a borderless dialog that draws its own title bar and resize
 * borders. The caller passes in the project box through setParent, which loads the first pass's
 * flows and the stored scaling settings into the editors. The caller passes in the main form
 * through setLanguageParent, which relabels the controls from that form's XML strings. The three
 * radio handlers uncheck the other two methods and enable only the checked method's panel. Save
 * parses every editor back into the project, marks it changed and refreshes the project box before
 * closing with OK; Cancel and the close button close with Cancel. The remaining handlers move,
 * resize, maximize and minimize the window from mouse events on the edge and corner panels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using QPlusLib;

namespace QPlus
{
    public partial class frm_scalingControl : Form
    {
        /// <summary>
        /// Project box that supplied the project; Save calls back into it to refresh its controls.
        /// </summary>
        private ucProjectBox _parent;
        /// <summary>
        /// Project being edited, taken from the project box in setParent; it is null until
        /// setParent runs, and both updateProjectInfo and Save rely on it.
        /// </summary>
        private Project _project;
        /// <summary>
        /// Main form whose xdoc holds the language strings read by setLanguageText.
        /// </summary>
        private frmMain _languageParent;

        #region Private fields

        /// <summary>
        /// Pointer position at mouse down, in the pressed panel's own coordinates. Every move and
        /// resize handler shares this field, and each mouse down overwrites it.
        /// </summary>
        private Point lastLocation;
        /// <summary>
        /// Set while the title-bar area is held for dragging the window.
        /// </summary>
        private bool _mouseDown = false;
        /// <summary>
        /// Each of these flags marks one drag in progress, from mouse down on a border or corner
        /// panel until its mouse up. A panel's MouseMove therefore acts only while its own drag is
        /// held.
        /// </summary>
        private bool _mouseWidthDown = false;
        private bool _mouseHeightDown = false;
        private bool _mouseWidthheightDown = false;
        private bool _borderLeftMouseDown = false;
        private bool _borderTopMouseDown = false;
        private bool _leftTopConerMouseDown = false;
        private bool _leftBottomConerMousedown = false;
        Color _defaultColor = Color.FromArgb(255, 97, 97, 97);
        private bool _rightTopConerMousedown = false;

        #endregion 

        public frm_scalingControl()
        {
            InitializeComponent();
        }

        private void panel_groupTopRightFormButtons_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Stores the project box and its project, then fills the editors at once, so it has to be
        /// called before the form is shown or saved.
        /// </summary>
        internal void setParent(ucProjectBox p) {
            _parent = p;
            _project = p._Project;
            updateProjectInfo();

        }

        /// <summary>
        /// Stores the main form and relabels the controls straight away from its language document.
        /// </summary>
        internal void setLanguageParent(frmMain p) {
            _languageParent = p;
            setLanguageText();

        }

        /// <summary>
        /// Copies each F07 attribute onto the matching label, radio button, grid caption or caution
        /// box. If several F07 nodes match, the last one wins. A missing attribute makes the
        /// indexer return null, so .Value throws; the catch then shows the exception text, and
        /// controls not yet reached keep their designer text.
        /// </summary>
        void setLanguageText() {
            try {
                System.Xml.XmlNodeList F04list = _languageParent.xdoc.SelectNodes("lanStrings/F07");
                System.Xml.XmlNodeList Gloablist = _languageParent.xdoc.SelectNodes("lanStrings/Global");

                foreach (System.Xml.XmlElement xn in F04list) {
                    L01_designsysteminformation.Text = xn.Attributes["L01_designsysteminformation"].Value.ToString();
                    L02_feedflow.Text = xn.Attributes["L02_feedflow"].Value.ToString();
                    L03_recovery.Text = xn.Attributes["L03_recovery"].Value.ToString();
                    L04_concentrateflow.Text = xn.Attributes["L04_concentrateflow"].Value.ToString();

                    L05_scalingcontrol.Text = xn.Attributes["L05_scalingcontrol"].Value.ToString();

                    L06_R1_phAdjustment.Text = xn.Attributes["L06_R1_phAdjustment"].Value.ToString();
                    L06_R2_softening.Text = xn.Attributes["L06_R2_softening"].Value.ToString();
                    L06_R3_degasser.Text = xn.Attributes["L06_R3_degasser"].Value.ToString();

                    L09_targetph.Text = xn.Attributes["L09_targetph"].Value.ToString();
                    L10_targetsdi.Text = xn.Attributes["L10_targetsdi"].Value.ToString();
                    L11_chemical.Text = xn.Attributes["L11_chemical"].Value.ToString();

                    L12_caleakage.Text = xn.Attributes["L12_caleakage"].Value.ToString();
                    L13_mgleakage.Text = xn.Attributes["L13_mgleakage"].Value.ToString();
                    L14_ouletco2.Text = xn.Attributes["L14_ouletco2"].Value.ToString();

                    L15_subject.Caption = xn.Attributes["L15_subject"].Value.ToString();
                    L16_rawwater.Caption = xn.Attributes["L16_rawwater"].Value.ToString();
                    
                    L17_adjfeedwater.Caption = xn.Attributes["L17_adjfeedwater"].Value.ToString();
                    L18_concentrate.Caption= xn.Attributes["L18_concentrate"].Value.ToString();
                    L19_saturationlimits.Caption = xn.Attributes["L19_saturationlimits"].Value.ToString();

                    L20_caution.Text = xn.Attributes["L20_caution"].Value.ToString();
                    L21_cautionText.Text= xn.Attributes["L21_cautionText"].Value.ToString();

                }

                // Save and Cancel captions come from the shared Global node rather than from this
                // form's F07 node.
                foreach (System.Xml.XmlElement xn in Gloablist) {
                    btnSave.Text = (xn.Attributes["btn_save"].Value.ToString());
                    btnCancel.Text = (xn.Attributes["btn_cancel"].Value.ToString());

                }


            } catch (Exception ex) {

                System.Windows.Forms.MessageBox.Show(ex.ToString());
            }


        }

        internal void updateProjectInfo() {

            // Flows and recovery come from the first pass only, so passList must hold at least one
            // entry or the index throws.
            txtFeedFlow.Text = _project.passList[0].FeedFlow.ToString();
            txtConcentrate.Text = _project.passList[0].ConcentrateFlow.ToString();
            txtRecovery.Text = _project.passList[0].Recovery.ToString();

            // All three are cleared first so that the one set below changes from false to true.
            // That change fires its CheckedChanged handler, which enables its panel and disables
            // the other two, even when the designer had already checked pH adjustment.
            L06_R1_phAdjustment.Checked = false;
            L06_R2_softening.Checked = false;
            L06_R3_degasser.Checked = false;

            // Any type other than pHAdjustment and lime_softening selects the degasser button.
            if (_project.scalilngControl.type == ScalingControlType.pHAdjustment) {
                L06_R1_phAdjustment.Checked = true;
                L06_R2_softening.Checked = false;
                L06_R3_degasser.Checked = false;
            } else if (_project.scalilngControl.type == ScalingControlType.lime_softening) {
                L06_R2_softening.Checked = true;
                L06_R1_phAdjustment.Checked = false;
                L06_R3_degasser.Checked = false;
            } else {
                L06_R3_degasser.Checked = true;
                L06_R1_phAdjustment.Checked = false;
                L06_R2_softening.Checked = false;
            }

            // The values of all three methods are loaded whatever method is chosen, so switching
            // methods in the dialog shows each method's stored numbers.
            txtTargetpH.Text = _project.scalilngControl.pH_targetpH.ToString();
            txtTargetSDi.Text = _project.scalilngControl.pH_TargetSDI.ToString();
            // Any chemical other than sulfuric or hydrochloric acid is shown as NaOH.
            if (_project.scalilngControl.pH_Chemical == ChemicalType.sulfuricAcid) {
                cbChemical.Text = "H₂SO₄";
            } else if (_project.scalilngControl.pH_Chemical == ChemicalType.hydrochloricAcid) {
                cbChemical.Text = "HCl";
            } else {
                cbChemical.Text = "NaOH";
            }

            txtCa.Text = _project.scalilngControl.soft_CaLeakage_ppm.ToString();
            txtMg.Text = _project.scalilngControl.soft_MgLeakage_ppm.ToString();
            txtCo2.Text = _project.scalilngControl.de_OutletCO2_mgl.ToString();
        }

        #region Minimize button event handler 

        private void btnMinimize_Click(object sender, EventArgs e) {
            WindowState = FormWindowState.Minimized;
        }

        #endregion

        #region Maximize button

        /// <summary>
        /// Toggles between maximized and normal; the maximized size is bounded by MaximizedBounds,
        /// which the Load handler sets.
        /// </summary>
        private void btnMaximize_Click(object sender, EventArgs e) {
            if (WindowState == FormWindowState.Maximized) {
                WindowState = FormWindowState.Normal;
            } else {
                WindowState = FormWindowState.Maximized;
            }
        }

        #endregion 


        #region Close button eventhandler

        /// <summary>
        /// Setting DialogResult on a form shown with ShowDialog closes it, so the close button acts
        /// like Cancel and writes nothing to the project.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
        }

        #endregion 




        #region Mouse event handler
        /// <summary>
        /// Starts a window drag and remembers where in the pressed panel the pointer went down.
        /// </summary>
        private void CustomMouseDown(object sender, MouseEventArgs e) {
            _mouseDown = true;
            lastLocation = e.Location;
        }

        /// <summary>
        /// The pressed panel moves with the form, so e and lastLocation share one frame, and their
        /// difference is the pointer movement since the last step. Example: pressed at (10,5),
        /// pointer now at (14,3): the form moves 4 right and 2 up, which puts the pointer back at
        /// (10,5) in the panel. A maximized window is first restored to normal.
        /// </summary>
        private void CustomMouseMove(object sender, MouseEventArgs e) {
            if (_mouseDown) {
                WindowState = FormWindowState.Normal;
                Location = new Point((Location.X - lastLocation.X) + e.X, (Location.Y - lastLocation.Y) + e.Y);
                // Update repaints invalidated areas immediately instead of waiting for the next
                // paint message.
                this.Update();
            }
        }

        private void CustomMouseUp() {
            _mouseDown = false;
        }


        #endregion

        #region event handler for mouse event


        private void frmMainWithoutDevexpress_MouseDown(object sender, MouseEventArgs e) {
            CustomMouseDown(sender, e);
        }

        private void frmMainWithoutDevexpress_MouseMove(object sender, MouseEventArgs e) {
            CustomMouseMove(sender, e);
        }

        private void frmMainWithoutDevexpress_MouseUp(object sender, MouseEventArgs e) {
            CustomMouseUp();
        }

        /// <summary>
        /// The menu area of the title bar and the logo panel both route into the shared drag logic
        /// above.
        /// </summary>
        private void panel_groupTop_MouseDown(object sender, MouseEventArgs e) {
            CustomMouseDown(sender, e);
        }


        private void panel_groupTop_MouseMove(object sender, MouseEventArgs e) {
            CustomMouseMove(sender, e);
        }

        private void panel_groupTop_MouseUp(object sender, MouseEventArgs e) {
            CustomMouseUp();
        }

        private void panel_topLeftLOGO_MouseDown(object sender, MouseEventArgs e) {

            CustomMouseDown(sender, e);
        }

        private void panel_topLeftLOGO_MouseMove(object sender, MouseEventArgs e) {

            CustomMouseMove(sender, e);
        }

        private void panel_topLeftLOGO_MouseUp(object sender, MouseEventArgs e) {

            CustomMouseUp();
        }

        #endregion 



        #region Window Closing menu button event

        /// <summary>
        /// Minimize, maximize and close each swap their background image: the hover image on hover,
        /// the click image on press, and the plain image on leave.
        /// </summary>
        private void btnMinimize_MouseHover(object sender, EventArgs e) {

            btnMinimize.BackgroundImage = Properties.Resources.form_button_minimize_hover;

        }

        private void btnMinimize_Paint(object sender, PaintEventArgs e) {
        }

        private void btnMinimize_MouseLeave(object sender, EventArgs e) {

            btnMinimize.BackgroundImage = Properties.Resources.form_button_minimize;

        }

        private void btnMaximize_MouseHover(object sender, EventArgs e) {

            btnMaximize.BackgroundImage = Properties.Resources.form_button_maximize_hover;
        }

        private void btnMaximize_MouseLeave(object sender, EventArgs e) {

            btnMaximize.BackgroundImage = Properties.Resources.form_button_maximize;

        }

        private void btnClose_MouseHover(object sender, EventArgs e) {
            btnClose.BackgroundImage = Properties.Resources.form_button_close_hover;

        }

        private void btnClose_MouseLeave(object sender, EventArgs e) {
            btnClose.BackgroundImage = Properties.Resources.form_button_close;

        }


        private void btnMinimize_MouseDown(object sender, MouseEventArgs e) {
            btnMinimize.BackgroundImage = Properties.Resources.form_button_minimize_click;
        }

        private void btnMaximize_MouseDown(object sender, MouseEventArgs e) {
            btnMaximize.BackgroundImage = Properties.Resources.form_button_maximize_click;
        }

        private void btnClose_MouseDown(object sender, MouseEventArgs e) {
            btnClose.BackgroundImage = Properties.Resources.form_button_close_click;
        }

        #endregion





        #region Resize event handler

        private void panel_boderRight_MouseHover(object sender, EventArgs e) {

        }


        /// <summary>
        /// lastLocation is taken in the right border's coordinates. The border sits on the right
        /// edge and moves with it as the form grows.
        /// </summary>
        private void panel_boderRight_MouseDown(object sender, MouseEventArgs e) {
            _mouseWidthDown = true;
            lastLocation = e.Location;
        }

        /// <summary>
        /// Width changes by the horizontal pointer movement. Example: pressed at x=3 and moved to
        /// x=8, the width grows by 5; a negative difference shrinks it.
        /// </summary>
        private void panel_boderRight_MouseMove(object sender, MouseEventArgs e) {
            if (_mouseWidthDown) {
                this.Width += e.X - lastLocation.X;
                this.Update();
            }
        }


        private void panel_boderRight_MouseUp(object sender, MouseEventArgs e) {
            _mouseWidthDown = false;
        }

        private void frmMainWithoutDevexpress_Load(object sender, EventArgs e) {
            panel_boderRight.BackColor = Color.FromArgb(255, 68, 68, 68);
            panel_borderBottom.BackColor = Color.FromArgb(255, 68, 68, 68);
        }

        /// <summary>
        /// Bottom edge: the height changes by the vertical movement, in the same way the right edge
        /// changes the width.
        /// </summary>
        private void panel_borderBottom_MouseDown(object sender, MouseEventArgs e) {
            _mouseHeightDown = true;
            lastLocation = e.Location;
        }

        private void panel_borderBottom_MouseMove(object sender, MouseEventArgs e) {
            if (_mouseHeightDown) {
                this.Height += e.Y - lastLocation.Y;
                this.Update();

            }
        }

        private void panel_borderBottom_MouseUp(object sender, MouseEventArgs e) {
            _mouseHeightDown = false;

        }

        /// <summary>
        /// Bottom-right corner: width and height both follow the pointer movement.
        /// </summary>
        private void panelRightCorner_MouseDown(object sender, MouseEventArgs e) {
            _mouseWidthheightDown = true;
            lastLocation = e.Location;
        }

        private void panelRightCorner_MouseMove(object sender, MouseEventArgs e) {
            if (_mouseWidthheightDown) {
                this.Width += e.X - lastLocation.X;
                this.Height += e.Y - lastLocation.Y;
                this.Update();

            }
        }

        private void panelRightCorner_MouseUp(object sender, MouseEventArgs e) {
            _mouseWidthheightDown = false;

        }

        private void panel_borderLeft_MouseDown(object sender, MouseEventArgs e) {
            _borderLeftMouseDown = true;
            lastLocation = e.Location;
        }

        /// <summary>
        /// Left edge: the form moves by the horizontal movement and the width shrinks by the same
        /// amount, so the right edge stays put. Example: the pointer moves from x=3 to x=-1, so the
        /// form moves 4 left and the width grows by 4.
        /// </summary>
        private void panel_borderLeft_MouseMove(object sender, MouseEventArgs e) {
            if (_borderLeftMouseDown) {
                Location = new System.Drawing.Point(Location.X - lastLocation.X + e.X, Location.Y);

                this.Width -= e.X - lastLocation.X;
                this.Update();

            }
        }

        private void panel_borderLeft_MouseUp(object sender, MouseEventArgs e) {
            _borderLeftMouseDown = false;
        }


        private void panel_barTop_MouseDown(object sender, MouseEventArgs e) {
            _borderTopMouseDown = true;
            lastLocation = e.Location;
        }

        /// <summary>
        /// Top edge: the height shrinks by the vertical movement and the form moves down by the
        /// same amount, so the bottom edge stays fixed.
        /// </summary>
        private void panel_barTop_MouseMove(object sender, MouseEventArgs e) {
            if (_borderTopMouseDown) {
                this.Height -= e.Y - lastLocation.Y;
                Location = new Point(Location.X, (Location.Y - lastLocation.Y) + e.Y);
                this.Update();

            }
        }

        private void panel_barTop_MouseUp(object sender, MouseEventArgs e) {
            _borderTopMouseDown = false;
        }

        private void panel_logoConer_MouseDown(object sender, MouseEventArgs e) {
            _leftTopConerMouseDown = true;
            lastLocation = e.Location;
        }

        /// <summary>
        /// Top-left corner combines the left-edge rule and the top-edge rule on both axes at once.
        /// </summary>
        private void panel_logoConer_MouseMove(object sender, MouseEventArgs e) {
            if (_leftTopConerMouseDown) {
                this.Width -= e.X - lastLocation.X;
                this.Height -= e.Y - lastLocation.Y;
                Location = new Point((Location.X - lastLocation.X) + e.X, (Location.Y - lastLocation.Y) + e.Y);
                this.Update();

            }
        }

        private void panel_logoConer_MouseUp(object sender, MouseEventArgs e) {
            _leftTopConerMouseDown = false;

        }

        private void panel_leftBottomConer_MouseDown(object sender, MouseEventArgs e) {
            _leftBottomConerMousedown = true;
            lastLocation = e.Location;
        }

        /// <summary>
        /// Bottom-left corner: the width and left edge follow the left-edge rule. Height -=
        /// lastLocation.Y - e.Y grows the height by the downward movement, as the bottom edge does,
        /// while the top stays fixed.
        /// </summary>
        private void panel_leftBottomConer_MouseMove(object sender, MouseEventArgs e) {
            if (_leftBottomConerMousedown) {
                this.Width -= e.X - lastLocation.X;
                this.Height -= lastLocation.Y - e.Y;
                Location = new Point((Location.X - lastLocation.X) + e.X, Location.Y);
                this.Update();

            }
        }

        private void panel_leftBottomConer_MouseUp(object sender, MouseEventArgs e) {
            _leftBottomConerMousedown = false;

        }



        #endregion
        private void frmMainWithoutDevexpress_Paint(object sender, PaintEventArgs e) {

        }

        private void ucMainMenuBox1_MouseDown(object sender, MouseEventArgs e) {

        }

        private void clicked(object sender, EventArgs e) {
            System.Windows.Forms.Label l = sender as System.Windows.Forms.Label;

            l.BackColor = Color.White;
            l.ForeColor = Color.Black;
        }



        /// <summary>
        /// Entering the minimize button shows its hover image at once, without waiting for the
        /// hover delay.
        /// </summary>
        private void btnMinimize_MouseEnter(object sender, EventArgs e) {
            btnMinimize.BackgroundImage = Properties.Resources.form_button_minimize_hover;

        }

        private void panelCloseRightCorner_MouseDown(object sender, MouseEventArgs e) {
            _rightTopConerMousedown = true;
            lastLocation = e.Location;
        }

        /// <summary>
        /// Top-right corner: the width follows the right-edge rule, and the height and top follow
        /// the top-edge rule.
        /// </summary>
        private void panelCloseRightCorner_MouseMove(object sender, MouseEventArgs e) {
            if (_rightTopConerMousedown) {
                this.Width += e.X - lastLocation.X;
                this.Height -= e.Y - lastLocation.Y;
                Location = new Point(Location.X, (Location.Y - lastLocation.Y) + e.Y);
                this.Update();

            }
        }

        private void panelCloseRightCorner_MouseUp(object sender, MouseEventArgs e) {
            _rightTopConerMousedown = false;
        }

        /// <summary>
        /// Acts only when this button becomes checked. Unchecking the other two fires their
        /// handlers as well, but those do nothing for an unchecked button, so the calls do not
        /// cascade. The checked method's panel is enabled and the other two panels are disabled.
        /// </summary>
        private void L06_R1_phadjustment_CheckedChanged(object sender, EventArgs e) {
            if (L06_R1_phAdjustment.Checked) {
                panelAdjustment.Enabled = true;

                L06_R2_softening.Checked = false;
                L06_R3_degasser.Checked = false;

                panelSoftening.Enabled = false;
                panelDegasser.Enabled = false;
            }
        }

        /// <summary>
        /// Same rule for softening: only the Ca and Mg leakage panel stays enabled.
        /// </summary>
        private void L06_R2_softening_CheckedChanged(object sender, EventArgs e) {
            if (L06_R2_softening.Checked) {
                panelSoftening.Enabled = true;

                L06_R1_phAdjustment.Checked = false;
                L06_R3_degasser.Checked = false;

                panelAdjustment.Enabled = false;
                panelDegasser.Enabled = false;

            }
        }

        /// <summary>
        /// Same rule for the degasser: only the outlet CO2 panel stays enabled.
        /// </summary>
        private void L06_R3_degasser_CheckedChanged(object sender, EventArgs e) {
            if (L06_R3_degasser.Checked) {
                panelDegasser.Enabled = true;

                L06_R1_phAdjustment.Checked = false;
                L06_R2_softening.Checked = false;

                panelAdjustment.Enabled = false;
                panelSoftening.Enabled = false;

            }
        }

        /// <summary>
        /// Writes the chosen method and the values of all three methods back into the project,
        /// the reverse of updateProjectInfo, and refreshes the project box.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e) {
            // The type is taken from the check states; with neither pH adjustment nor softening
            // checked, the project gets Degasser.
            if (L06_R1_phAdjustment.Checked) {
                _project.scalilngControl.type = ScalingControlType.pHAdjustment;
            } else if (L06_R2_softening.Checked) {
                _project.scalilngControl.type = ScalingControlType.lime_softening;
            } else {
                _project.scalilngControl.type = ScalingControlType.Degasser;
            }

            // double.Parse uses the current culture and throws on empty or non-numeric text.
            // Nothing here catches it, so a bad entry ends Save with the earlier fields already
            // assigned and with DialogResult unset.
            _project.scalilngControl.pH_targetpH = double.Parse(txtTargetpH.Text);
            _project.scalilngControl.pH_TargetSDI = double.Parse(txtTargetSDi.Text);
            // Combo text is matched exactly: H₂SO₄ maps to sulfuric acid, HCl to hydrochloric
            // acid, and any other text to NaOH.
            if (cbChemical.Text == "H₂SO₄") {
                _project.scalilngControl.pH_Chemical = ChemicalType.sulfuricAcid;
            } else if (cbChemical.Text == "HCl") {
                _project.scalilngControl.pH_Chemical = ChemicalType.hydrochloricAcid;
            } else {
                _project.scalilngControl.pH_Chemical = ChemicalType.NaOH;
            }

            // Leakage and outlet values are saved whatever method is chosen, so the values of
            // inactive methods are kept as well.
            _project.scalilngControl.soft_CaLeakage_ppm = double.Parse(txtCa.Text);
            _project.scalilngControl.soft_MgLeakage_ppm = double.Parse(txtMg.Text);
            _project.scalilngControl.de_OutletCO2_mgl = double.Parse(txtCo2.Text);

            // The project is flagged as changed and the project box is refreshed before the dialog
            // closes, so the box already shows the new settings when OK is returned.
            _project.dataChanged = true;
            _parent.updateProjectBoxAllControls();
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Closes with Cancel; only Save writes back, so the project stays as it was.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;

        }

        /// <summary>
        /// Limits maximizing to the working area of the screen that holds the form, which is the
        /// size the maximize button then gives the borderless window.
        /// </summary>
        private void frm_scalingControl_Load(object sender, EventArgs e) {
            this.MaximizedBounds = Screen.FromHandle(this.Handle).WorkingArea;
        }
    }
}

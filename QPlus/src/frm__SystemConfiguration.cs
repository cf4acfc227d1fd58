/*
 * Runs a borderless dialog for setting up a one-, two- or three-pass system: stage counts, flows
 * and recovery per pass, recirculation, permeate split, plant capacity and the energy recovery
 * device (ERD). The owner calls setParent with a project box, which stores the box and its project
 * and fills the fields; later ERD choices write straight into that project and ask the box to
 * redraw. Labels are translated from an XML file each time the form is shown or its visibility
 * changes. The window frame is made of panels, so moving and resizing are done by
 * MouseDown/MouseMove/MouseUp handler triples that share lastLocation and one flag per edge or
 * corner. Escape and the close panel both end the dialog with Cancel.
 */
using DevExpress.XtraEditors;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace QPlus
{
    public partial class frm__SystemConfiguration : Form
    {
        /// <summary>
        /// Designer-built controls, null until InitializeComponent in the constructor assigns them,
        /// so nothing below may touch them before that call.
        /// </summary>
        private Panel panel_groupTop;
        private Panel panel_groupTopRightFormButtons;
        private Panel panel_groupTop_buttonBox;
        private Panel btnClose;
        private Panel btnMaximize;
        private Panel btnMinimize;
        private Panel panel_borderBottom;
        private Panel panelRightCorner;
        private Panel panel_leftBottomConer;
        private Panel panel1;
        private Panel panel_boderRight;
        private Panel panel_borderLeft;
        private Panel panel_topLeftLOGO;
        private Panel panel_logoLeft;
        private Panel panel_logoTOP;
        private Panel panel_logoConer;
        private Panel panel2;
        private Panel panelMenuBox;
        private Panel panel_barTop;
        private Panel panel3;
        private Panel panelCloseRightCorner;
        private Panel panel4;
        private Panel panel5;
        private Panel panel6;
        private LabelControl L01_systemconfiguration;
        private Panel panelSingle;
        private Panel panel7;
        private LabelControl L10_1stpass;
        private CheckEdit L02_R1_singlepass;
        private Panel panel9;
        private LabelControl L09_flowrate;
        private TextEdit txt_Permeate_1;
        private LabelControl lbl_unitFlow3;
        private LabelControl labelControl79;
        private LabelControl lbl_unitFlow2;
        private LabelControl lbl_unitFlow1;
        private TextEdit txt_Rec_1;
        private LabelControl L16_recovery;
        private LabelControl L13_permeateflow;
        private TextEdit txt_Conc_1;
        private LabelControl L15_concentrateflow;
        private LabelControl L14_feedflow;
        private TextEdit txt_Feed_1;
        private LabelControl L06_numberofstage;
        private TextEdit txtSinglePassNumber;
        /// <summary>
        /// One recirculation box per pass; the constructor gives each its pass number (1, 2, 3),
        /// and only the first one's click is listened to.
        /// </summary>
        private ucRecirculationBox ucRecirculationBox1;
        private uc_permeateSplitBox uc_permeateSplitBox1;
        private CheckEdit L02_R2_doublepass;
        private Panel panel13;
        private LabelControl L07_numberofstage;
        private TextEdit txtDoublePassNumber;
        private CheckEdit L02_R3_triplepass;
        private Panel panel17;
        private LabelControl L08_numberofstage;
        private TextEdit txtTriplePassNumber;
        private Panel panel8;
        private Panel panelTriple;
        private ucRecirculationBox ucRecirculationBox3;
        private Panel panel15;
        private LabelControl L19_permeateflow;
        private TextEdit txt_Permeate_3;
        private LabelControl labelControl16;
        private LabelControl L20_recovery;
        private LabelControl lbl_unitFlow5;
        private TextEdit txt_Rec_3;
        private Panel panel16;
        private LabelControl L12_3rdpass;
        private Panel panelDouble;
        private uc_permeateSplitBox uc_permeateSplitBox2;
        private ucRecirculationBox ucRecirculationBox2;
        private Panel panel11;
        private LabelControl L17_permeateflow;
        private TextEdit txt_Permeate_2;
        private LabelControl labelControl6;
        private LabelControl L18_recovery;
        private LabelControl lbl_unitFlow4;
        private TextEdit txt_Rec_2;
        private Panel panel12;
        private LabelControl L11_2ndpass;
        private Panel panel19;
        private Panel panel18;
        private TextEdit txtOverallRecovery;
        private LabelControl L41_overallsystemrecovery;
        private LabelControl labelControl76;
        private TextEdit txtFinalFlowRate;
        private LabelControl lbl_unitFlow6;
        private LabelControl L40_finalproductflowrate;
        /// <summary>
        /// Indexes 0, 1 and 2 map to Pelton, Isobaric and Turbocharger in
        /// cbERD_SelectedIndexChanged; panelIsobaric and panelTurboCharger hold the extra inputs
        /// shown for the last two.
        /// </summary>
        private ComboBoxEdit cbERD;
        private LabelControl L44_erd;
        private TextEdit txtPumpEfficiency;
        private LabelControl labelControl30;
        private LabelControl L43_pumpefficiency;
        private PanelControl panelIsobaric;
        private LabelControl labelControl38;
        private LabelControl L49_leakage;
        private LabelControl labelControl33;
        private TextEdit txtLeakage;
        private TextEdit txtVolumetric;
        private LabelControl L48_volumetricmixing;
        private LabelControl lbl_unitPressure1;
        private TextEdit txtHp;
        private LabelControl L47_HPdifferential;
        private PanelControl panelTurboCharger;
        private LabelControl labelControl39;
        private TextEdit txtTurbo;
        private LabelControl L46_Turboefficiency;
        private LabelControl labelControl41;
        private TextEdit txtExhaust;
        private LabelControl L45_exhaustpressure;
        private LabelControl L42_energyefficiency;
        private LabelControl L39_plantcapacity;
        private SimpleButton btn_unit;
        private CButton btnCancel;
        private CButton btnSave;
        private CheckEdit chkDirect;
        private CButton btnUnit;
        private TextEdit txt_Feed_2;
        private LabelControl labelControl1;
        private LabelControl lbl_unitFlow10;
        private LabelControl labelControl3;
        private TextEdit txt_Conc_2;
        private LabelControl lbl_unitFlow9;
        private TextEdit txt_Feed_3;
        private LabelControl labelControl5;
        private LabelControl lbl_unitFlow8;
        private LabelControl labelControl8;
        private TextEdit txt_Conc_3;
        private LabelControl lbl_unitFlow7;
        private CheckEdit chkRecovery;
        private CheckEdit chkConcentrate;
        private CheckEdit chkPermeate;
        private CheckEdit chkFeed;
        private CheckEdit chkRecovery2;
        private CheckEdit chkConcentrate2;
        private CheckEdit chkPermeate2;
        private CheckEdit chkRecovery3;
        private CheckEdit chkconcentrate3;
        private CheckEdit chkPermeate3;
        private PictureBox picture_logo;
        private SimpleButton btnLanguage;
        private IContainer components = null;

        /// <summary>
        /// Catches Escape before the focused editor sees it, so the dialog can be cancelled from
        /// any field.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                // On a form shown with ShowDialog, setting DialogResult closes it and returns
                // Cancel to the caller, the same result as btnClose_Click.
                this.DialogResult = DialogResult.Cancel;
            }
            // The key is still handed to the base class, so normal key processing goes on after
            // Escape is noted.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Pointer position recorded by every MouseDown, in the pressed control's own coordinates;
        /// the move and resize handlers measure their delta against it and never refresh it during
        /// a drag, so the delta is the distance from the original grab point.
        /// </summary>
        Point lastLocation;
        bool _chkFeed1_hover = false;
        bool _chkPer1_hover = false;
        bool _chkPer2_hover = false;
        bool _chkPer3_hover = false;
        bool _chkConc1_hover = false;
        bool _chkConc2_hover = false;
        bool _chkConc3_hover = false;
        bool _chkRec1_hover = false;
        bool _chkRec2_hover = false;
        bool _chkRec3_hover = false;
        /// <summary>
        /// Project box that opened the dialog, set by setParent; cbERD_SelectedIndexChanged changes
        /// the ERD type on its project and asks it to redraw all its controls.
        /// </summary>
        internal ucProjectBox _parent;
        /// <summary>
        /// Same project object that _parent._Project held when setParent ran, so edits through
        /// either reference reach one project.
        /// </summary>
        private QPlusLib.Project _project;
        private frmMain _languageParent;
        /// <summary>
        /// One XML document reused by every setLanguage call; each Load replaces what it held
        /// before.
        /// </summary>
        private XmlDocument _xdoc = new XmlDocument();
        /// <summary>
        /// Language file under the program's startup folder; if it is absent, setLanguage does
        /// nothing and the designer texts stay.
        /// </summary>
        private string _langFileName = Application.StartupPath + "\\lang\\default\\Configuration.xml";
        /// <summary>
        /// Drag flags, one per edge or corner panel: its MouseDown sets it, its MouseUp clears it,
        /// and its MouseMove acts only while it is set, so moving over a panel without a press
        /// changes nothing.
        /// </summary>
        bool _mouseDown = false;
        bool _mouseWidthDown = false;
        bool _mouseHeightDown = false;
        bool _mouseWidthheightDown = false;
        bool _borderLeftMouseDown = false;
        bool _borderTopMouseDown = false;
        bool _leftTopConerMouseDown = false;
        bool _leftBottomConerMousedown = false;
        Color _defaultColor = Color.FromArgb(255, 97, 97, 97);
        bool _rightTopConerMousedown = false;
        string msg = string.Empty;
        bool _isWriting = false;
        double _split_gpd_pass1 = 0;
        double _split_gpd_pass2 = 0;
        /// <summary>
        /// Wires the recirculation boxes and the language refresh; setParent and setLanguageParent
        /// must still be called by the owner to load project data and language.
        /// </summary>
        public frm__SystemConfiguration()
        {
            // Must come first, since the lines after it subscribe to and call controls that this
            // call creates.
            InitializeComponent();
            // The coupling between recirculation and ERD type goes both ways: checking box 1
            // forces Pelton here, and choosing Isobaric or Turbocharger disables box 1 in
            // cbERD_SelectedIndexChanged.
            ucRecirculationBox1.boxClicked += UcRecirculationBox1_boxClicked;
            ucRecirculationBox1.setPassNumberForCombobox(1);
            ucRecirculationBox2.setPassNumberForCombobox(2);
            ucRecirculationBox3.setPassNumberForCombobox(3);
            // Shown fires on first display and VisibleChanged on every show and hide, so
            // setLanguage can run several times; each run rereads the file and sets the same texts
            // again.
            Shown += Frm__SystemConfiguration_Shown;
            this.VisibleChanged += Frm__SystemConfiguration_VisibleChanged;
        }

        /// <summary>
        /// Reads the language file and sets the text of each label, check box and pass box from
        /// keys under lanStrings/lang; each changeText call takes the control, the root node and
        /// one key.
        /// </summary>
        private void setLanguage()
        {

            // Without the file no text changes and no exception is raised.
            if (File.Exists(_langFileName))
            {
                _xdoc.Load(_langFileName);
                // SelectSingleNode returns null when the path is missing, and that null is what
                // the changeText calls receive.
                XmlNode root = _xdoc.SelectSingleNode("lanStrings/lang");
                LanguageSupporter.changeText(L01_systemconfiguration, root, "SystemConfiguration_Title");
                LanguageSupporter.changeText(btn_unit, root, "SystemConfiguration_Unit");
                LanguageSupporter.changeText(L02_R1_singlepass, root, "SystemConfiguration_Choose1stPass");
                LanguageSupporter.changeText(L06_numberofstage, root, "SystemConfiguration_Choose1stPass_StageNumber");
                LanguageSupporter.changeText(L02_R2_doublepass, root, "SystemConfiguration_Choose2ndPass");
                LanguageSupporter.changeText(L07_numberofstage, root, "SystemConfiguration_Choose2ndPass_StageNumber");
                LanguageSupporter.changeText(L02_R3_triplepass, root, "SystemConfiguration_Choose3rdPass");
                LanguageSupporter.changeText(L08_numberofstage, root, "SystemConfiguration_Choose3rdPass_StageNumber");
                LanguageSupporter.changeText(L09_flowrate, root, "SystemConfiguration_FlowRateInfo");
                LanguageSupporter.changeText(L10_1stpass, root, "SystemConfiguration_FlowRateInfo_1stPass_Title");
                LanguageSupporter.changeText(L14_feedflow, root, "SystemConfiguration_FlowRateInfo_1stPass_FeedFlow");
                LanguageSupporter.changeText(L13_permeateflow, root, "SystemConfiguration_FlowRateInfo_1stPass_PermeateFlow");
                LanguageSupporter.changeText(L15_concentrateflow, root, "SystemConfiguration_FlowRateInfo_1stPass_ConcentrateFlow");
                LanguageSupporter.changeText(L16_recovery, root, "SystemConfiguration_FlowRateInfo_1stPass_Recovery");

                // Four keys go to the same recirculation box in turn; which part of the box each
                // key labels is decided inside changeText and the box, not here.
                LanguageSupporter.changeText(ucRecirculationBox1, root, "SystemConfiguration_FlowRateInfo_1stPass_Recirculation");
                LanguageSupporter.changeText(ucRecirculationBox1, root, "SystemConfiguration_FlowRateInfo_1stPass_RecirculationPermeate");
                LanguageSupporter.changeText(ucRecirculationBox1, root, "SystemConfiguration_FlowRateInfo_1stPass_RecirculationConcentrate");
                LanguageSupporter.changeText(ucRecirculationBox1, root, "SystemConfiguration_FlowRateInfo_1stPass_RecirculationTargetstate");               

                // Same pattern for the first pass's permeate split box: four keys sent to one
                // control.
                LanguageSupporter.changeText(uc_permeateSplitBox1, root, "SystemConfiguration_FlowRateInfo_1stPass_PermeateSplit");
                LanguageSupporter.changeText(uc_permeateSplitBox1, root, "SystemConfiguration_FlowRateInfo_1stPass_PermeateSplitSimple");
                LanguageSupporter.changeText(uc_permeateSplitBox1, root, "SystemConfiguration_FlowRateInfo_1stPass_PermeateSplitPartial");
                LanguageSupporter.changeText(uc_permeateSplitBox1, root, "SystemConfiguration_FlowRateInfo_1stPass_PermeateSplitUsebypass");


                // The second pass's feed and concentrate labels are the generic labelControl1 and
                // labelControl3, not L-numbered fields, so a renamed designer field must be
                // updated here too.
                LanguageSupporter.changeText(L11_2ndpass, root, "SystemConfiguration_FlowRateInfo_2ndPass_Title");
                LanguageSupporter.changeText(labelControl1, root, "SystemConfiguration_FlowRateInfo_2ndPass_FeedFlow");
                LanguageSupporter.changeText(L17_permeateflow, root, "SystemConfiguration_FlowRateInfo_2ndPass_PermeateFlow");
                LanguageSupporter.changeText(labelControl3, root, "SystemConfiguration_FlowRateInfo_2ndPass_ConcentrateFlow");
                LanguageSupporter.changeText(L18_recovery, root, "SystemConfiguration_FlowRateInfo_2ndPass_Recovery");
                LanguageSupporter.changeText(chkDirect, root, "SystemConfiguration_FlowRateInfo_2ndPass_NoIntermediatePump");

                LanguageSupporter.changeText(ucRecirculationBox2, root, "SystemConfiguration_FlowRateInfo_2ndPass_Recirculation");
                LanguageSupporter.changeText(ucRecirculationBox2, root, "SystemConfiguration_FlowRateInfo_2stPass_RecirculationPermeate");
                LanguageSupporter.changeText(ucRecirculationBox2, root, "SystemConfiguration_FlowRateInfo_2stPass_RecirculationConcentrate");
                LanguageSupporter.changeText(ucRecirculationBox2, root, "SystemConfiguration_FlowRateInfo_2stPass_RecirculationTargetstate");

                LanguageSupporter.changeText(uc_permeateSplitBox2, root, "SystemConfiguration_FlowRateInfo_2ndPass_PermeateSplit");
                LanguageSupporter.changeText(uc_permeateSplitBox2, root, "SystemConfiguration_FlowRateInfo_2stPass_PermeateSplitSimple");
                LanguageSupporter.changeText(uc_permeateSplitBox2, root, "SystemConfiguration_FlowRateInfo_2stPass_PermeateSplitPartial");
                LanguageSupporter.changeText(uc_permeateSplitBox2, root, "SystemConfiguration_FlowRateInfo_2stPass_PermeateSplitUsebypass");

                // The third pass has a recirculation box but no permeate split box, so it gets
                // only recirculation keys.
                LanguageSupporter.changeText(L12_3rdpass, root, "SystemConfiguration_FlowRateInfo_3rdPass_Title");
                LanguageSupporter.changeText(labelControl5, root, "SystemConfiguration_FlowRateInfo_3rdPass_FeedFlow");
                LanguageSupporter.changeText(L19_permeateflow, root, "SystemConfiguration_FlowRateInfo_3rdPass_PermeateFlow");
                LanguageSupporter.changeText(labelControl8, root, "SystemConfiguration_FlowRateInfo_3rdPass_ConcentrateFlow");
                LanguageSupporter.changeText(L20_recovery, root, "SystemConfiguration_FlowRateInfo_3rdPass_Recovery");
                LanguageSupporter.changeText(ucRecirculationBox3, root, "SystemConfiguration_FlowRateInfo_2ndPass_Recirculation");
                LanguageSupporter.changeText(ucRecirculationBox3, root, "SystemConfiguration_FlowRateInfo_3stPass_RecirculationPermeate");
                LanguageSupporter.changeText(ucRecirculationBox3, root, "SystemConfiguration_FlowRateInfo_3stPass_RecirculationConcentrate");
                LanguageSupporter.changeText(ucRecirculationBox3, root, "SystemConfiguration_FlowRateInfo_3stPass_RecirculationTargetstate");
                LanguageSupporter.changeText(L39_plantcapacity, root, "SystemConfiguration_PlantCapacity_Title");
                LanguageSupporter.changeText(L40_finalproductflowrate, root, "SystemConfiguration_PlantCapacity_FinalPermeateFlowRate");
                LanguageSupporter.changeText(L41_overallsystemrecovery, root, "SystemConfiguration_PlantCapacity_OverallSystemRecovery");
                LanguageSupporter.changeText(L42_energyefficiency, root, "SystemConfiguration_EnergyEfficiency_Title");
                LanguageSupporter.changeText(L43_pumpefficiency, root, "SystemConfiguration_EnergyEfficiency_PumpEfficiency");
                LanguageSupporter.changeText(L44_erd, root, "SystemConfiguration_EnergyEfficiency_ERDType");
                // The isobaric and turbocharger labels are set whether or not their panel is
                // currently visible, so switching ERD later shows translated text.
                LanguageSupporter.changeText(L47_HPdifferential, root, "SystemConfiguration_EenrgyRecoveryDevice_Isobaric_HPDifferential");
                LanguageSupporter.changeText(L48_volumetricmixing, root, "SystemConfiguration_EenrgyRecoveryDevice_Isobaric_VolumetricMixing");
                LanguageSupporter.changeText(L49_leakage, root, "SystemConfiguration_EenrgyRecoveryDevice_Isobaric_Leakage");
                LanguageSupporter.changeText(L45_exhaustpressure, root, "SystemConfiguration_EnergyRecoveryDevice_Turbo_ExhaustPressure");
                LanguageSupporter.changeText(L46_Turboefficiency, root, "SystemConfiguration_EnergyRecoveryDevice_Turbo_Efficiency");
            }
        }
        void Frm__SystemConfiguration_VisibleChanged(object sender, EventArgs e)
        {
            setLanguage();
        }
        private void Frm__SystemConfiguration_Shown(object sender, EventArgs e)
        {
            setLanguage();
        }

        /// <summary>
        /// Handler for clicks on the first recirculation box, with checkedValue being its new
        /// state.
        /// </summary>
        private void UcRecirculationBox1_boxClicked(bool checkedValue)
        {       
            if (checkedValue)
            {
                // Choosing index 0 selects Pelton; if the index actually changes,
                // cbERD_SelectedIndexChanged runs, hides both ERD panels and resets the project's
                // total energy. Unchecking leaves the ERD choice alone.
                cbERD.SelectedIndex = 0;
            }
        }      

        private void panel_groupTopRightFormButtons_Paint(object sender, PaintEventArgs e)
        {
        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            
       }

        private void btnMaximize_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Ends the dialog with Cancel, the same result as pressing Escape.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Shared start of a window move for the form surface, the top panel and the logo panel.
        /// </summary>
        private void CustomMouseDown(object sender, MouseEventArgs e)
        {
            _mouseDown = true;
            lastLocation = e.Location;
        }

        /// <summary>
        /// Moves the form so the grabbed point stays under the pointer: pressed at (40, 10),
        /// pointer now at (55, 8) in the panel, the form moves 15 right and 2 up. The panel moves
        /// with the form, so e stays a local position and the delta does not pile up.
        /// </summary>
        private void CustomMouseMove(object sender, MouseEventArgs e)
        {
            if (_mouseDown)
            {
                // Dragging a maximized form first returns it to normal size, since a maximized
                // window cannot be moved.
                WindowState = FormWindowState.Normal;
                this.Location = new Point(
                  (this.Location.X - lastLocation.X) + e.X, (this.Location.Y - lastLocation.Y) + e.Y);


                // Repaints at once so the form follows the pointer without waiting for the message
                // queue.
                this.Update();
            }


        }

        private void CustomMouseUp()
        {
            _mouseDown = false;
        }

        /// <summary>
        /// The form's own mouse events use the shared move logic; the top panel and logo panel
        /// below do the same, so any of the three can drag the window.
        /// </summary>
        private void frmMainWithoutDevexpress_MouseDown(object sender, MouseEventArgs e)
        {
            CustomMouseDown(sender, e);

        }

        private void frmMainWithoutDevexpress_MouseMove(object sender, MouseEventArgs e)
        {
            CustomMouseMove(sender, e);

        }

        private void frmMainWithoutDevexpress_MouseUp(object sender, MouseEventArgs e)
        {
            CustomMouseUp();

        }

        private void panel_groupTop_MouseDown(object sender, MouseEventArgs e)
        {

            CustomMouseDown(sender, e);

        }

        private void panel_groupTop_MouseMove(object sender, MouseEventArgs e)
        {
            CustomMouseMove(sender, e);

        }

        private void panel_groupTop_MouseUp(object sender, MouseEventArgs e)
        {

            CustomMouseUp();

        }




        private void panel_topLeftLOGO_MouseDown(object sender, MouseEventArgs e)
        {

            CustomMouseDown(sender, e);

        }

        private void panel_topLeftLOGO_MouseMove(object sender, MouseEventArgs e)
        {
            CustomMouseMove(sender, e);

        }

        private void panel_topLeftLOGO_MouseUp(object sender, MouseEventArgs e)
        {

            CustomMouseUp();

        }

        private void btnMinimize_MouseHover(object sender, EventArgs e)
        {
                       
        }

        private void btnMinimize_Paint(object sender, PaintEventArgs e)
        {
           
        }

        private void btnMinimize_MouseLeave(object sender, EventArgs e)
        {
            
        }

        private void btnMaximize_MouseHover(object sender, EventArgs e)
        {

        }

        private void btnMaximize_MouseLeave(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Swaps the close panel image for hover, leave and press; the three handlers share one
        /// panel and only change its BackgroundImage.
        /// </summary>
        private void btnClose_MouseHover(object sender, EventArgs e)
        {
            btnClose.BackgroundImage = global::QPlus.Properties.Resources.form_button_close_hover;
        }

        private void btnClose_MouseLeave(object sender, EventArgs e)
        {
            btnClose.BackgroundImage = global::QPlus.Properties.Resources.form_button_close;
        }

        private void btnMinimize_MouseDown(object sender, MouseEventArgs e)
        {
           
        }

        private void btnMaximize_MouseDown(object sender, MouseEventArgs e)
        {
            
        }

        private void btnClose_MouseDown(object sender, MouseEventArgs e)
        {
            btnClose.BackgroundImage = global::QPlus.Properties.Resources.form_button_close_click;
        }

        private void panel_boderRight_MouseHover(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Starts widening or narrowing from the right edge.
        /// </summary>
        private void panel_boderRight_MouseDown(object sender, MouseEventArgs e)
        {
            _mouseWidthDown = true;
            lastLocation = e.Location;
        }

        private void panel_boderRight_MouseMove(object sender, MouseEventArgs e)
        {
            // Width grows by the pointer's move along x: pressed at x=3, pointer now at x=10,
            // width grows by 7; a move to x=-2 shrinks it by 5.
            if (_mouseWidthDown)
            {
                this.Width += (e.X - lastLocation.X);
                this.Update();
            }
        }

        private void panel_boderRight_MouseUp(object sender, MouseEventArgs e)
        {
            _mouseWidthDown = false;
        }

        /// <summary>
        /// Sets the right and bottom border panels to a dark grey at load time.
        /// </summary>
        private void frmMainWithoutDevexpress_Load(object sender, EventArgs e)
        {
            panel_boderRight.BackColor = Color.FromArgb(255, 68, 68, 68);
            panel_borderBottom.BackColor = Color.FromArgb(255, 68, 68, 68);
        }

        /// <summary>
        /// Starts resizing from the bottom edge; the move handler adds the y delta to Height the
        /// same way the right edge does for Width.
        /// </summary>
        private void panel_borderBottom_MouseDown(object sender, MouseEventArgs e)
        {
            _mouseHeightDown = true;
            lastLocation = e.Location;
        }

        private void panel_borderBottom_MouseMove(object sender, MouseEventArgs e)
        {
            if (_mouseHeightDown)
            {
                this.Height += (e.Y - lastLocation.Y);
                this.Update();
            }
        }

        private void panel_borderBottom_MouseUp(object sender, MouseEventArgs e)
        {
            _mouseHeightDown = false;
        }

        /// <summary>
        /// Bottom-right corner: the move changes width by the x delta and height by the y delta at
        /// the same time.
        /// </summary>
        private void panelRightCorner_MouseDown(object sender, MouseEventArgs e)
        {
            _mouseWidthheightDown = true;
            lastLocation = e.Location;
        }

        private void panelRightCorner_MouseMove(object sender, MouseEventArgs e)
        {
            if (_mouseWidthheightDown)
            {
                this.Width += (e.X - lastLocation.X);
                this.Height += (e.Y - lastLocation.Y);
                this.Update();
            }
        }

        private void panelRightCorner_MouseUp(object sender, MouseEventArgs e)
        {
            _mouseWidthheightDown = false;
        }

        /// <summary>
        /// Starts resizing from the left edge, which must move the form and change its width
        /// together.
        /// </summary>
        private void panel_borderLeft_MouseDown(object sender, MouseEventArgs e)
        {
            _borderLeftMouseDown = true;
            lastLocation = e.Location;
        }

        /// <summary>
        /// The left edge moves by the x delta while the width changes by the opposite amount, so
        /// the right edge stays put: x delta 6 moves Location.X 6 right and narrows the form by 6.
        /// </summary>
        private void panel_borderLeft_MouseMove(object sender, MouseEventArgs e)
        {
            if (_borderLeftMouseDown)
            {
                this.Location = new Point((this.Location.X - lastLocation.X) + e.X, this.Location.Y );
                this.Width -= (e.X - lastLocation.X);
                this.Update();
            }
        }

        private void panel_borderLeft_MouseUp(object sender, MouseEventArgs e)
        {
            _borderLeftMouseDown = false;
        }

        private void panel_barTop_MouseDown(object sender, MouseEventArgs e)
        {
            _borderTopMouseDown = true;
            lastLocation = e.Location;
        }

        /// <summary>
        /// Top edge: height shrinks by the y delta and the form moves down by the same amount,
        /// keeping the bottom edge fixed; y delta -4 raises the top 4 and adds 4 to the height.
        /// </summary>
        private void panel_barTop_MouseMove(object sender, MouseEventArgs e)
        {
            if (_borderTopMouseDown)
            {
                this.Height -= (e.Y - lastLocation.Y);
                 this.Location = new Point(this.Location.X, (this.Location.Y - lastLocation.Y) + e.Y);
                this.Update();
            }
        }

        private void panel_barTop_MouseUp(object sender, MouseEventArgs e)
        {
            _borderTopMouseDown = false;
        }

        /// <summary>
        /// Top-left corner joins the left and top edge rules: width and height both shrink by their
        /// deltas while the form moves by them, so the bottom-right corner stays fixed.
        /// </summary>
        private void panel_logoConer_MouseDown(object sender, MouseEventArgs e)
        {
            _leftTopConerMouseDown = true;
            lastLocation = e.Location;
        }

        private void panel_logoConer_MouseMove(object sender, MouseEventArgs e)
        {
            if (_leftTopConerMouseDown)
            {
                this.Width -= (e.X - lastLocation.X);
                this.Height -= (e.Y - lastLocation.Y);
                this.Location = new Point((this.Location.X - lastLocation.X) + e.X, (this.Location.Y - lastLocation.Y) + e.Y);
                this.Update();
            }
        }

        private void panel_logoConer_MouseUp(object sender, MouseEventArgs e)
        {
            _leftTopConerMouseDown = false;
        }

        private void panel_leftBottomConer_MouseDown(object sender, MouseEventArgs e)
        {
            _leftBottomConerMousedown = true;
            lastLocation = e.Location;
        }

        /// <summary>
        /// Bottom-left corner: width and position follow the left-edge rule, while the height line
        /// is the same as Height += e.Y - lastLocation.Y, so dragging down 8 makes the form 8
        /// taller with the top edge in place.
        /// </summary>
        private void panel_leftBottomConer_MouseMove(object sender, MouseEventArgs e)
        {
            if (_leftBottomConerMousedown)
            {
                this.Width -= (e.X - lastLocation.X);
                this.Height -= (-e.Y + lastLocation.Y);
                this.Location = new Point( (this.Location.X - lastLocation.X) + e.X, this.Location.Y);
                this.Update();
            }
        }

        private void panel_leftBottomConer_MouseUp(object sender, MouseEventArgs e)
        {
            _leftBottomConerMousedown = false;
        }

        private void frmMainWithoutDevexpress_Paint(object sender, PaintEventArgs e)
        {
        }

        private void ucMainMenuBox1_MouseDown(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Gives the clicked label a white background and black text.
        /// </summary>
        private void clicked(object sender, EventArgs e)
        {
            // The cast yields null for any sender that is not a Label, and the next line would
            // then throw, so this handler may only be attached to Label controls.
            Label senderLable = sender as Label;
            senderLable.BackColor = Color.White;
            senderLable.ForeColor = Color.Black;
        }

        private void btnMinimize_MouseEnter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Top-right corner: the right edge follows the x delta and the top edge follows the y
        /// delta, with the bottom-left corner staying where it is.
        /// </summary>
        private void panelCloseRightCorner_MouseDown(object sender, MouseEventArgs e)
        {
            _rightTopConerMousedown = true;
            lastLocation = e.Location;
        }

        /// <summary>
        /// Width grows by the x delta while height shrinks and the form moves down by the y delta:
        /// deltas (5, -3) make it 5 wider and 3 taller, raising the top edge 3.
        /// </summary>
        private void panelCloseRightCorner_MouseMove(object sender, MouseEventArgs e)
        {
            if (_rightTopConerMousedown)
            {
                this.Width += (e.X - lastLocation.X);
                this.Height -= (e.Y - lastLocation.Y);
                this.Location = new Point(this.Location.X, (this.Location.Y - lastLocation.Y) + e.Y);
                this.Update();
            }
        }

        private void panelCloseRightCorner_MouseUp(object sender, MouseEventArgs e)
        {
            _rightTopConerMousedown = false;
        }




        /// <summary>
        /// Applies the chosen ERD type to the parent's project and shows the matching input panel.
        /// It needs setParent to have run first, because it dereferences _parent and _project.
        /// </summary>
        private void cbERD_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = cbERD.SelectedIndex;

            // Both panels are hidden first so that at most the chosen type's panel is visible
            // afterwards.
            panelIsobaric.Visible = false;
            panelTurboCharger.Visible = false;

            switch (index)
            {
                case 0:
                    _parent._Project.ERD.type = QPlusLib.ERDType.Pelton;
                    break;
                // Isobaric and turbocharger both turn off the first pass's recirculation box, the
                // other side of the rule enforced in UcRecirculationBox1_boxClicked.
                case 1:
                    panelIsobaric.Visible = true;
                    ucRecirculationBox1.setDisable();

                    _parent._Project.ERD.type = QPlusLib.ERDType.Isobaric;
                    break;
                case 2:
                    panelTurboCharger.Visible = true;
                    ucRecirculationBox1.setDisable();

                    _parent._Project.ERD.type = QPlusLib.ERDType.Turbocharger;
                    break;

                // An index outside 0 to 2, such as -1 for no selection, hides both panels and
                // leaves the project's ERD type unchanged.
                default:
                    break;
            }

            // Any change, including an out-of-range index, clears the stored total energy and
            // redraws the project box, so no energy figure from the old ERD stays on show.
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
        }

        /// <summary>
        /// Must run before the dialog is used: it stores the project box and its project, then
        /// loads the project's values into the form.
        /// </summary>
        internal void setParent(ucProjectBox p)
        {
            _parent = p;
            _project = p._Project;
            updateProjectInfo();            
        }
        /// <summary>
        /// Stores the main form as the source of language settings and applies its texts at once.
        /// </summary>
        internal void setLanguageParent(frmMain p)
        {
            _languageParent = p;
            setLanguageText();

        }



        
    }
}

/*
 * Runs a borderless dialog where the user picks the ion types shown in one pass's tank info, and
 * writes that choice back into the project. The caller calls setParent first, which stores the
 * project box and its project, then setName, which works out the pass index and hands the project
 * and index to the embedded panel. When the form is shown, it centres itself on its owner and
 * loads its texts from the language XML files. Apply saves the selection and refreshes the parent
 * box. The title-bar and edge panels move and resize the window by hand, using the shared
 * lastLocation field and one pressed flag per edge.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using DevExpress.Utils;

namespace QPlus
{
    public partial class frm_tankInfo2 : Form
    {
        /// <summary>
        /// Set by setParent; btn_apply_Click calls it to refresh the project box after saving.
        /// </summary>
        ucProjectBox _parent;
        QPlusLib.Project _project;
        frmMain _languageParent = null;
        /// <summary>
        /// Mouse position, in the pressed control's own coordinates, at the moment a move or resize
        /// drag began; all drag and resize handlers share it.
        /// </summary>
        Point lastLocation;

        /// <summary>
        /// Escape sets DialogResult to Cancel, which closes a modal dialog. The key is still passed
        /// to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// The message strings below stay empty unless setLanguage finds TankInfo.xml, so the Apply
        /// dialogs then show blank text.
        /// </summary>
        System.Xml.XmlDocument _xdoc = new System.Xml.XmlDocument();
        string _langFileName = Application.StartupPath + @"\lang\default\TankInfo.xml";
        string msg_updated = string.Empty;
        string confirmMsg = string.Empty;
        string confirmTitle = string.Empty;
        string errorMsg = string.Empty;
        string saved = string.Empty;
        QPlusLib.IonNames _ionNames = new QPlusLib.IonNames();

        public frm_tankInfo2()
        {
            InitializeComponent();
            // Positioning is done in Shown rather than the constructor because Owner and the final
            // size are known only once the form is shown.
            Shown += Frm_tankInfo2_Shown;
        }

        /// <summary>
        /// Owner is dereferenced, so the form must be shown with an owner. Example: an 1000x800
        /// owner and this 620x683 form give an offset of (190, 58) from the owner's top-left
        /// corner.
        /// </summary>
        private void Frm_tankInfo2_Shown(object sender, EventArgs e)
        {
            this.Location = Owner.Location;
            int x = (Owner.Width - this.Width) / 2;
            int y = (Owner.Height - this.Height) / 2;
            this.Location = new Point(this.Location.X + x, this.Location.Y + y);

            setLanguage();
        }

        private void setLanguage()
        {
            // Each attribute read below assumes the attribute exists; if it is missing,
            // Attributes[...] returns null and .Value throws.
            if (System.IO.File.Exists(_langFileName))
            { 
                _xdoc.Load(_langFileName);

                System.Xml.XmlNode _node;
                _node = _xdoc.SelectSingleNode("lanStrings/lang");

                LanguageSupporter.changeText(L01_ion, _node, "Ion");
                LanguageSupporter.changeText(L02_rawwater, _node, "RawWater");
                LanguageSupporter.changeText(L03_adj, _node, "AdjFeedWater");
                LanguageSupporter.changeText(L04_permeatwater, _node, "PermeateWater");
                LanguageSupporter.changeText(L05_text, _node, "Only3Msg");
                LanguageSupporter.changeText(btn_apply, _node, "btnApply");
                LanguageSupporter.changeText(btn_cancel, _node, "btnCancel");
                confirmMsg = _node.Attributes["ApplyConfirmMsg"].Value.ToString();
                confirmTitle = _node.Attributes["ConfirmWindowTitle"].Value.ToString();
                errorMsg = _node.Attributes["Only3MsgPopup"].Value.ToString();
                saved = _node.Attributes["Saved"].Value.ToString();
            }
            
            // Ion names come from a separate file, loaded even when TankInfo.xml is absent.
            string name = Application.StartupPath + @"\lang\default\" + "IonNames.xml";
            if (System.IO.File.Exists(name))
            {
                _ionNames.LoadFile(name);
            }
        }

        private void panel_groupTopRightFormButtons_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// The project must be stored here before setName runs, because setName passes _project on
        /// to the panel.
        /// </summary>
        internal void setParent(ucProjectBox p)
        {
            _parent = p;
            _project = p._Project;
            updateProjectInfo();
        }

        internal void setLanguageParent(frmMain p)
        {
            _languageParent = p;
            setLanguageText();
        }

        private void setLanguageText()
        {

        }

        internal void updateProjectInfo()
        {
        }


        private void btnMinimize_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        private void btnMaximize_Click(object sender, EventArgs e)
        {

        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private bool _mouseDown = false;
        /// <summary>
        /// Entry point for title-bar dragging; the title-bar panels and the minimize/maximize
        /// panels route their MouseDown here through panel_groupTop_MouseDown.
        /// </summary>
        private void CustomMouseDown(object sender, MouseEventArgs e)
        {
            _mouseDown = true;
            lastLocation = e.Location;
        }

        /// <summary>
        /// The form shifts by the mouse's offset from its press point. Example: a press at (10,5)
        /// and a move to (15,8) move the form by (5,3). Because the pressed control moves with the
        /// form, the pointer stays at the same spot inside it. The window is set back to Normal
        /// first, so dragging a maximized window restores it.
        /// </summary>
        private void CustomMouseMove(object sender, MouseEventArgs e)
        {
            if (_mouseDown == true)
            {
                WindowState = FormWindowState.Normal;
                this.Location = new Point((this.Location.X - lastLocation.X) + e.X, (this.Location.Y - lastLocation.Y) + e.Y);

                this.Update();
            }
        }

        private void CustomMouseUp()
        {
            _mouseDown = false;
        }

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

        
        int _pass_index = -1;
        /// <summary>
        /// Takes the number after the first underscore, minus one, as a zero-based pass index.
        /// Example: "pass_2" gives 1. A name with no underscore throws IndexOutOfRangeException,
        /// and a non-numeric part throws FormatException.
        /// </summary>
        internal void setName(string name)
        {
            _pass_index = int.Parse(name.Split('_')[1]) - 1;
            ucTankInfoPanel1.setProject(ref _project, _pass_index);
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
            btnMinimize.BackgroundImage = Properties.Resources.form_button_minimize_hover;
        }

        private void btnMinimize_Paint(object sender, PaintEventArgs e)
        {

        }

        private void btnMinimize_MouseLeave(object sender, EventArgs e)
        {
            btnMinimize.BackgroundImage = Properties.Resources.form_button_minimize;
        }

        private void btnMaximize_MouseHover(object sender, EventArgs e)
        {
            btnMaximize.BackgroundImage = Properties.Resources.form_button_maximize_hover;
        }

        private void btnMaximize_MouseLeave(object sender, EventArgs e)
        {
            btnMaximize.BackgroundImage = Properties.Resources.form_button_maximize;
        }

        /// <summary>
        /// Only the close button has its hover, leave and press image swaps wired in the designer.
        /// The minimize and maximize image handlers are not attached to any event there.
        /// </summary>
        private void btnClose_MouseHover(object sender, EventArgs e)
        {
            btnClose.BackgroundImage = Properties.Resources.form_button_close_hover;
        }

        private void btnClose_MouseLeave(object sender, EventArgs e)
        {
            btnClose.BackgroundImage = Properties.Resources.form_button_close;
        }

        private void btnMinimize_MouseDown(object sender, MouseEventArgs e)
        {
            btnMinimize.BackgroundImage = Properties.Resources.form_button_minimize_click;
        }

        private void btnMaximize_MouseDown(object sender, MouseEventArgs e)
        {
            btnMaximize.BackgroundImage = Properties.Resources.form_button_maximize_click;
        }

        private void btnClose_MouseDown(object sender, MouseEventArgs e)
        {
            btnClose.BackgroundImage = Properties.Resources.form_button_close_click;
        }

        private void panel_boderRight_MouseHover(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// There is one flag per edge or corner, so a MouseMove resizes only if the drag started on
        /// that same control. The control that got the press keeps receiving the moves until the
        /// button is released.
        /// </summary>
        bool _mouseWidthDown = false;
        bool _mouseHeightDown = false;
        bool _mouseWidthheightDown = false;
        bool _borderLeftMouseDown = false;
        bool _borderTopMouseDown = false;
        bool _leftTopConerMouseDown = false;
        bool _leftBottomConerMousedown = false;
        Color _defaultColor = Color.FromArgb(255, 97, 97, 97);
        private void panel_boderRight_MouseDown(object sender, MouseEventArgs e)
        {
            _mouseWidthDown = true;
            lastLocation = e.Location;
        }

        /// <summary>
        /// Width grows by the horizontal distance from the press point. Example: a press at x=3 and
        /// a move to x=7 add 4 pixels. The border is docked right, so it moves with the new edge
        /// and the pointer comes back near its press point. The designer sets both minimum and
        /// maximum width to 620, so the form clamps any width change.
        /// </summary>
        private void panel_boderRight_MouseMove(object sender, MouseEventArgs e)
        {
           if(_mouseWidthDown == true)
            { 
                this.Width = this.Width + (e.X - lastLocation.X);
                this.Update();

            }
        }

        private void panel_boderRight_MouseUp(object sender, MouseEventArgs e)
        {
            _mouseWidthDown = false;
        }

        private void frmMainWithoutDevexpress_Load(object sender, EventArgs e)
        {
            this.panel_boderRight.BackColor = Color.FromArgb(255, 68, 68, 68);
            this.panel_borderBottom.BackColor = Color.FromArgb(255, 68, 68, 68);
        }

        private void panel_borderBottom_MouseDown(object sender, MouseEventArgs e)
        {
            _mouseHeightDown = true;
            lastLocation = e.Location;
        }

        /// <summary>
        /// Same incremental scheme as the right border, applied to height. The designer limits
        /// height to between 500 and 752.
        /// </summary>
        private void panel_borderBottom_MouseMove(object sender, MouseEventArgs e)
        {
            if (_mouseHeightDown == true)
            {
                this.Height = this.Height + (e.Y - lastLocation.Y);
                this.Update();
            }
        }

        private void panel_borderBottom_MouseUp(object sender, MouseEventArgs e)
        {
            _mouseHeightDown = false;
        }

        private void panelRightCorner_MouseDown(object sender, MouseEventArgs e)
        {
            _mouseWidthheightDown = true;
            lastLocation = e.Location;
        }

        /// <summary>
        /// Combines the right-border and bottom-border rules, so dragging the bottom-right corner
        /// changes width and height together.
        /// </summary>
        private void panelRightCorner_MouseMove(object sender, MouseEventArgs e)
        {
            if (_mouseWidthheightDown == true)
            {
                this.Width = this.Width + (e.X - lastLocation.X);
                this.Height = this.Height + (e.Y - lastLocation.Y);
                this.Update();
            }

        }

        private void panelRightCorner_MouseUp(object sender, MouseEventArgs e)
        {
            _mouseWidthheightDown = false;
        }

        private void panel_borderLeft_MouseDown(object sender, MouseEventArgs e)
        {
            _borderLeftMouseDown = true;
            lastLocation = e.Location;
        }

        /// <summary>
        /// The left edge follows the mouse while the width shrinks by the same amount, which keeps
        /// the right edge fixed. These handlers are also attached to panel_logoLeft.
        /// </summary>
        private void panel_borderLeft_MouseMove(object sender, MouseEventArgs e)
        {
            if (_borderLeftMouseDown == true)
            {
                this.Location = new Point((this.Location.X - lastLocation.X) + e.X, this.Location.Y);
                this.Width = this.Width - (e.X - lastLocation.X);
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
        /// Height shrinks by as much as the top edge moves down, which keeps the bottom edge fixed.
        /// </summary>
        private void panel_barTop_MouseMove(object sender, MouseEventArgs e)
        {
            if (_borderTopMouseDown == true)
            {
                this.Height = this.Height - (e.Y - lastLocation.Y);
                this.Location = new Point(this.Location.X, (this.Location.Y - lastLocation.Y) + e.Y);
                this.Update();
            }
        }


        private void panel_barTop_MouseUp(object sender, MouseEventArgs e)
        {
            _borderTopMouseDown = false;
            
        }

        private void panel_logoConer_MouseDown(object sender, MouseEventArgs e)
        {
            _leftTopConerMouseDown = true;
            lastLocation = e.Location;

        }

        /// <summary>
        /// Top-left corner: width and height shrink by the mouse delta while the location shifts by
        /// it, so the bottom-right corner stays put.
        /// </summary>
        private void panel_logoConer_MouseMove(object sender, MouseEventArgs e)
        {
            if (_leftTopConerMouseDown == true)
            {
                this.Width = this.Width - (e.X - lastLocation.X);
                this.Height = this.Height - (e.Y - lastLocation.Y);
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

        private void panel_leftBottomConer_MouseMove(object sender, MouseEventArgs e)
        {
            if (_leftBottomConerMousedown == true)
            {
                // Bottom-left corner: subtracting (lastLocation.Y - e.Y) means height grows as the
                // mouse moves down, while the left edge follows the mouse horizontally.
                this.Width = this.Width - (e.X - lastLocation.X);
                this.Height = this.Height - (lastLocation.Y - e.Y);
                this.Location = new Point((this.Location.X - lastLocation.X) + e.X, this.Location.Y);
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

        private void clicked(object sender, EventArgs e)
        {
            var label = sender as Label;
            label.BackColor = Color.White;
            label.ForeColor = Color.Black;
        }

        private void btnMinimize_MouseEnter(object sender, EventArgs e)
        {
            btnMinimize.BackgroundImage = Properties.Resources.form_button_minimize_hover;
        }

        bool _rightTopConerMousedown = false;
        private void panelCloseRightCorner_MouseDown(object sender, MouseEventArgs e)
        {
            _rightTopConerMousedown = true;
            lastLocation = e.Location;
        }

        /// <summary>
        /// Top-right corner: width grows with rightward movement, and the top edge follows the
        /// mouse vertically while height compensates.
        /// </summary>
        private void panelCloseRightCorner_MouseMove(object sender, MouseEventArgs e)
        {
            if (_rightTopConerMousedown == true)
            {
                this.Width = this.Width + (e.X - lastLocation.X);
                this.Height = this.Height - (e.Y - lastLocation.Y);
                this.Location = new Point(this.Location.X, (this.Location.Y - lastLocation.Y) + e.Y);
                this.Update();
            }
        }

        private void panelCloseRightCorner_MouseUp(object sender, MouseEventArgs e)
        {
            _rightTopConerMousedown = false;
        }

        /// <summary>
        /// Reads the selected ion codes before asking for confirmation. The current pass is updated
        /// whatever the answer is.
        /// </summary>
        private void btn_apply_Click(object sender, EventArgs e)
        {
            string[] ionstrs = ucTankInfoPanel1.getSelectedCodes();
            DialogResult re = MessageBox.Show(confirmMsg, confirmTitle, MessageBoxButtons.YesNo);
            _project.passList[_pass_index].TankInfo.selectedIonTypes = ionstrs;
            // A Yes answer assigns the same array to passes 0, 1 and 2, so passList must then hold
            // at least three passes, and all of them share one array instance.
            if (re == DialogResult.Yes)
            {
                _project.passList[0].TankInfo.selectedIonTypes = ionstrs;
                _project.passList[1].TankInfo.selectedIonTypes = ionstrs;
                _project.passList[2].TankInfo.selectedIonTypes = ionstrs;
            }
            _project.dataChanged = true;
            // The stored total energy is reset to 0 because the ion selection changed.
            _project.energyEfficiency.TotalEnergy_kwh = 0;
            _parent.updateProjectBoxAllControls();
            _parent.updateControlsProjectInfo();
            MessageBox.Show(saved);
            // The form closes with Cancel after a save as well, so the caller cannot tell Apply
            // from Cancel by DialogResult.
            this.DialogResult = DialogResult.Cancel;
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void frm_tankInfo2_Load(object sender, EventArgs e)
        {
            // Reading Handle creates the window if needed. Maximizing then fills the working area
            // of the screen the form is on, leaving the taskbar uncovered.
            this.MaximizedBounds = Screen.FromHandle(this.Handle).WorkingArea;
        }

        private void panel4_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}

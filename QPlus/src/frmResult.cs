/*
 * Runs a borderless result window that lists the strings passed to setValue and hides itself on
 * Escape or a click on the close panel. With no system frame, thin panels along the edges move and
 * resize the form. Every drag works the same way: MouseDown sets that edge's own flag and stores
 * the press point in the shared lastLocation, MouseMove applies the offset from that point while
 * the flag is set, and MouseUp clears the flag. Owner references are supplied after construction
 * through SetLanguageAndParent or setParent.
 */
using QPlus.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace QPlus
{
    public partial class frmResult : Form
    {

        /// <summary>
        /// Catches Escape before any child control can handle it.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                // Hides the form rather than closing it, so the instance and its list items
                // survive and the form can be shown again.
                this.Hide();

            }
            // Escape is still passed to the base implementation, and its result is returned
            // whatever the key.
            return base.ProcessCmdKey(ref msg, keyData);
        }


        /// <summary>
        /// References to the owning objects, stored by SetLanguageAndParent; setParent can later
        /// replace _parent alone.
        /// </summary>
        private ucProjectBox _parent;
        frmMain _languageParent;
        frm__SystemConfiguration _parentR;


        //mouse & resize--------------------------
        private bool _mouseDown = false;
        /// <summary>
        /// One flag per drag kind, each set only by its own panel's MouseDown and cleared by its
        /// MouseUp.
        /// </summary>
        private bool _mouseWidthDown = false;
        private bool _mouseHeightDown = false;
        private bool _mouseWidthheightDown = false;
        /// <summary>
        /// Press point in the coordinates of whichever panel was pressed. All drag kinds share it,
        /// and each MouseDown overwrites it. Moves never update it, because the grabbed panel moves
        /// with the form and so stays under the cursor at the press point.
        /// </summary>
        Point lastLocation;
        private bool _borderLeftMouseDown = false;
        private bool _borderTopMouseDown = false;
        private bool _leftTopConerMouseDown = false;
        private bool _leftBottomConerMousedown = false;
        /// <summary>
        /// Opaque gray with red, green and blue all set to 97.
        /// </summary>
        private Color _defaultColor = Color.FromArgb((int)(((byte)(255))), (int)(((byte)(97))), (int)(((byte)(97))), (int)(((byte)(97))));
        private bool _rightTopConerMousedown = false;
        //mouse & resize------------------------------

        public frmResult()
        {
            InitializeComponent();
        }




        /// <summary>
        /// Stores the references first so that the two refresh calls after it can read them.
        /// </summary>
        internal void SetLanguageAndParent(frmMain languageParent, ucProjectBox parent, frm__SystemConfiguration parentR)
        {
            _languageParent = languageParent;
            _parent = parent;
            _parentR = parentR;
            setLanguageText();
            updateProjectInfo();
        }
        private void setLanguageText()
        {
            try
            {

            }
            catch (Exception e)
            {
                // Any exception is shown to the user in a message box rather than propagated to
                // the caller.
                MessageBox.Show("//" + e.ToString());
            }
        }
        internal void updateProjectInfo()
        {
            try
            {





            }
            catch (Exception e)
            {
                // Errors are reported in a message box, so callers never see an exception from
                // this method.
                MessageBox.Show(e.ToString());
            }
        }

        internal void setParent(ucProjectBox p)
        {
            _parent = p;
        }

        private void btnMinimize_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }
        /// <summary>
        /// Toggles between maximized and normal. From a minimized state this goes to maximized.
        /// </summary>
        private void btnMaximize_Click(object sender, EventArgs e)
        {
            if (WindowState == FormWindowState.Maximized)
                WindowState = FormWindowState.Normal;
            else
                WindowState = FormWindowState.Maximized;
        }
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Hides instead of closing, matching the Escape key.
            this.Hide();
        }

        //mouse & resize-----------------

        private void CustomMouseDown(object sender, MouseEventArgs e)
        {
            _mouseDown = true;
            lastLocation = e.Location;
        }

        private void CustomMouseMove(object sender, MouseEventArgs e)
        {
            if (_mouseDown)
            {
                // Dragging a maximized window first restores it to normal size, then moves it.
                WindowState = FormWindowState.Normal;
                // New position is the old one shifted by the cursor's offset from the press point.
                // Pressing at (10,5) and moving to (25,5) moves the form 15 pixels right.
                Location = new Point(
                    Location.X - lastLocation.X + e.X, Location.Y - lastLocation.Y + e.Y);

                // Repaints the invalidated areas at once, so the window redraws during the drag
                // instead of after it.
                this.Update();
            }
        }

        private void CustomMouseUp()
        {
            _mouseDown = false;
        }


        private void frmMainWithoutDevexpress_MouseDown(object sender, MouseEventArgs e)
        {
            this.CustomMouseDown(sender, e);
        }

        private void frmMainWithoutDevexpress_MouseMove(object sender, MouseEventArgs e)
        {
            this.CustomMouseMove(sender, e);
        }

        private void frmMainWithoutDevexpress_MouseUp(object sender, MouseEventArgs e)
        {
            this.CustomMouseUp();
        }

        private void panel_groupTop_MouseDown(object sender, MouseEventArgs e)
        {
            this.CustomMouseDown(sender, e);
        }

        private void panel_groupTop_MouseMove(object sender, MouseEventArgs e)
        {
            this.CustomMouseMove(sender, e);
        }

        private void panel_groupTop_MouseUp(object sender, MouseEventArgs e)
        {
            this.CustomMouseUp();
        }

        private void panel_topLeftLOGO_MouseDown(object sender, MouseEventArgs e)
        {
            this.CustomMouseDown(sender, e);
        }

        private void panel_topLeftLOGO_MouseMove(object sender, MouseEventArgs e)
        {
            this.CustomMouseMove(sender, e);
        }

        private void panel_topLeftLOGO_MouseUp(object sender, MouseEventArgs e)
        {
            this.CustomMouseUp();
        }

        private void btnMinimize_MouseHover(object sender, EventArgs e)
        {
            // MouseHover fires only after the pointer rests on the panel. Minimize also handles
            // MouseEnter, so its hover image appears at once.
            btnMinimize.BackgroundImage = global::QPlus.Properties.Resources.form_button_minimize_hover;
        }

        private void btnMinimize_Paint(object sender, PaintEventArgs e)
        {
        }

        private void btnMinimize_MouseLeave(object sender, EventArgs e)
        {
            btnMinimize.BackgroundImage = global::QPlus.Properties.Resources.form_button_minimize;
        }

        private void btnMaximize_MouseHover(object sender, EventArgs e)
        {
            btnMaximize.BackgroundImage = global::QPlus.Properties.Resources.form_button_maximize_hover;
        }

        private void btnMaximize_MouseLeave(object sender, EventArgs e)
        {
            btnMaximize.BackgroundImage = global::QPlus.Properties.Resources.form_button_maximize;
        }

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
            // The pressed image stays until MouseLeave, because no MouseUp handler restores it.
            btnMinimize.BackgroundImage = global::QPlus.Properties.Resources.form_button_minimize_click;
        }

        private void btnMaximize_MouseDown(object sender, MouseEventArgs e)
        {
            btnMaximize.BackgroundImage = global::QPlus.Properties.Resources.form_button_maximize_click;
        }

        private void btnClose_MouseDown(object sender, MouseEventArgs e)
        {
            btnClose.BackgroundImage = global::QPlus.Properties.Resources.form_button_close_click;
        }


        //width resize
        private void panel_boderRight_MouseHover(object sender, EventArgs e)
        {

        }

        private void panel_boderRight_MouseDown(object sender, MouseEventArgs e)
        {
            _mouseWidthDown = true;
            lastLocation = e.Location;
        }

        private void panel_boderRight_MouseMove(object sender, MouseEventArgs e)
        {
            if (_mouseWidthDown)
            {
                // The border is docked right and moves with the new width, so the next move event
                // measures from the shifted panel. Growing by the offset therefore keeps the edge
                // under the cursor.
                this.Width += e.X - lastLocation.X;

                this.Update();
            }
        }

        private void panel_boderRight_MouseUp(object sender, MouseEventArgs e)
        {
            _mouseWidthDown = false;
        }

        private void frmMainWithoutDevexpress_Load(object sender, EventArgs e)
        {
            // Replaces the designer colour of the right and bottom borders with opaque (68,68,68).
            panel_boderRight.BackColor = Color.FromArgb((int)(((byte)(255))), (int)(((byte)(68))), (int)(((byte)(68))), (int)(((byte)(68))));
            panel_borderBottom.BackColor = Color.FromArgb((int)(((byte)(255))), (int)(((byte)(68))), (int)(((byte)(68))), (int)(((byte)(68))));
        }
        //height resize
        private void panel_borderBottom_MouseDown(object sender, MouseEventArgs e)
        {
            _mouseHeightDown = true;
            lastLocation = e.Location;
        }

        private void panel_borderBottom_MouseMove(object sender, MouseEventArgs e)
        {
            if (_mouseHeightDown)
            {
                // Height follows the vertical offset in the same way, with the bottom border
                // moving along with it.
                this.Height += e.Y - lastLocation.Y;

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

        private void panelRightCorner_MouseMove(object sender, MouseEventArgs e)
        {
            if (_mouseWidthheightDown)
            {
                // Both dimensions grow by the offset while the top-left corner stays in place.
                this.Width += e.X - lastLocation.X;
                this.Height += e.Y - lastLocation.Y;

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

        private void panel_borderLeft_MouseMove(object sender, MouseEventArgs e)
        {
            if (_borderLeftMouseDown)
            {
                // Moves the left edge by the offset and shrinks the width by the same amount, so
                // the right edge stays fixed. Pressing at x=3 and moving to x=10 shifts the form 7
                // right and makes it 7 narrower.
                Location = new Point(
                    Location.X - lastLocation.X + e.X, Location.Y);
                this.Width -= e.X - lastLocation.X;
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

        private void panel_barTop_MouseMove(object sender, MouseEventArgs e)
        {
            if (_borderTopMouseDown)
            {
                // Shrinking the height by the offset while moving the top down by the same amount
                // keeps the bottom edge fixed.
                this.Height -= e.Y - lastLocation.Y;

                Location = new Point(Location.X,
                    Location.Y - lastLocation.Y + e.Y);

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

        private void panel_logoConer_MouseMove(object sender, MouseEventArgs e)
        {
            if (_leftTopConerMouseDown)
            {
                // Top-left corner: width and height shrink by the offset and the location shifts
                // by it on both axes, so the bottom-right corner stays fixed.
                this.Width -= e.X - lastLocation.X;
                this.Height -= e.Y - lastLocation.Y;

                Location = new Point(
                    Location.X - lastLocation.X + e.X, Location.Y - lastLocation.Y + e.Y);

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
            if (_leftBottomConerMousedown)
            {
                this.Width -= e.X - lastLocation.X;
                // The subtraction is written in reverse, so moving down by 4 grows the height by
                // 4. Only the X position changes, which keeps the top edge and the right edge
                // fixed.
                this.Height -= lastLocation.Y - e.Y;


                Location = new Point(
                    Location.X - lastLocation.X + e.X, Location.Y);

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
            // Expects the sender to be a Label and recolours it white with black text.
            System.Windows.Forms.Label i = sender as System.Windows.Forms.Label;
            i.BackColor = Color.White;
            i.ForeColor = Color.Black;
        }

        private void btnMinimize_MouseEnter(object sender, EventArgs e)
        {
            // Shows the hover image as soon as the pointer enters, without waiting for MouseHover.
            btnMinimize.BackgroundImage = global::QPlus.Properties.Resources.form_button_minimize_hover;
        }

        private void panelCloseRightCorner_MouseDown(object sender, MouseEventArgs e)
        {
            _rightTopConerMousedown = true;
            lastLocation = e.Location;
        }

        private void panelCloseRightCorner_MouseMove(object sender, MouseEventArgs e)
        {
            if (_rightTopConerMousedown)
            {
                // Top-right corner: width grows by the horizontal offset, height shrinks by the
                // vertical offset and the top moves by it. The left and bottom edges stay fixed.
                this.Width += e.X - lastLocation.X;
                this.Height -= e.Y - lastLocation.Y;
                Location = new Point(
                    Location.X, Location.Y - lastLocation.Y + e.Y);

                this.Update();
            }
        }

        private void panelCloseRightCorner_MouseUp(object sender, MouseEventArgs e)
        {
            _rightTopConerMousedown = false;
        }


        /// <summary>
        /// A null list is ignored. Each string is appended in order, duplicates included, and
        /// existing items are never cleared, so repeated calls accumulate entries.
        /// </summary>
        internal void setValue(List<string> result)
        {
            if (result != null)
            {
                foreach (string m in result)
                {
                    listBox1.Items.Add(m);
                }
            }
        }
    }
}

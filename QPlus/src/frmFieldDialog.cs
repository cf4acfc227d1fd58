using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using QPlusLib;

namespace QPlus
{
    /// <summary>
    /// Plain edit window for the dialogs of the design tools: one row (caption and box) per value
    /// of the project it edits. The rows are read from the project each time the window shows;
    /// Save writes every row back and closes, Close leaves the project as it was.
    /// </summary>
    public abstract class frmFieldDialog : frmPlainDialog
    {
        private readonly TableLayoutPanel table = new TableLayoutPanel();
        private readonly List<Action> _writers = new List<Action>();
        protected readonly Button btnSave = new Button();
        protected readonly Button btnClose = new Button();

        protected frmFieldDialog()
        {
            this.Controls.Clear();
            this.Size = new Size(460, 420);
            table.Dock = DockStyle.Fill;
            table.AutoScroll = true;
            table.ColumnCount = 2;
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 55));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 45));
            btnSave.Click += btnSave_Click;
            this.Controls.Add(table);
            addButtons(this, btnSave, btnClose);
        }

        /// <summary>The Save and Close buttons at the foot of an edit window; Close leaves it unsaved.</summary>
        internal static void addButtons(Form form, Button save, Button close)
        {
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            close.Name = "btnClose";
            close.Text = "Close";
            close.Click += (s, e) => form.Close();
            save.Name = "btnSave";
            save.Text = "Save";
            buttons.Controls.Add(close);
            buttons.Controls.Add(save);
            form.Controls.Add(buttons);
        }

        /// <summary>The project the rows edit: the project box's one, unless a form names another.</summary>
        protected virtual Project EditedProject => _parent._Project;

        /// <summary>Adds the rows for the current project; the pass or stage comes from the element name.</summary>
        protected abstract void addFields();

        /// <summary>Pass index (0-based) from an element name such as "injection_2" or "stage_1_2"; 0 if none.</summary>
        protected int passIndexFromName()
        {
            string digits = new string(_name.SkipWhile(c => !char.IsDigit(c)).TakeWhile(char.IsDigit).ToArray());
            int n;
            return int.TryParse(digits, out n) && n > 0 ? n - 1 : 0;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (this.Visible) rebuild();
            base.OnVisibleChanged(e);
        }

        internal void rebuild()
        {
            table.SuspendLayout();
            table.Controls.Clear();
            table.RowStyles.Clear();
            table.RowCount = 0;
            _writers.Clear();
            if (canEdit) addFields();
            // A last row takes the rest of the height, so the rows keep their own.
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            table.RowCount++;
            table.ResumeLayout();
        }

        /// <summary>False while the window has no project to show yet.</summary>
        protected virtual bool canEdit => _parent != null;

        private void addRow(string caption, Control box)
        {
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 30));
            table.Controls.Add(new Label { Text = caption, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft }, 0, table.RowCount);
            box.Dock = DockStyle.Fill;
            table.Controls.Add(box, 1, table.RowCount);
            table.RowCount++;
        }

        protected void addNumber(string name, string caption, double value, Action<double> set)
        {
            string shown = value.ToString("0.###", CultureInfo.CurrentCulture);
            TextBox txt = new TextBox { Name = "txt" + name, Text = shown };
            addRow(caption, txt);
            // A box left as shown keeps the stored value, so rounding and unit conversion do not drift it.
            _writers.Add(() => { if (txt.Text != shown) set(double.Parse(txt.Text, CultureInfo.CurrentCulture)); });
        }

        protected void addText(string name, string caption, string value, Action<string> set)
        {
            TextBox txt = new TextBox { Name = "txt" + name, Text = value ?? string.Empty };
            addRow(caption, txt);
            _writers.Add(() => set(txt.Text));
        }

        protected void addCheck(string name, string caption, bool value, Action<bool> set)
        {
            CheckBox chk = new CheckBox { Name = "chk" + name, Checked = value };
            addRow(caption, chk);
            _writers.Add(() => set(chk.Checked));
        }

        protected void addChoice<T>(string name, string caption, T value, Action<T> set) where T : struct
        {
            ComboBox cb = new ComboBox { Name = "cb" + name, DropDownStyle = ComboBoxStyle.DropDownList };
            foreach (T v in Enum.GetValues(typeof(T)).Cast<T>().Distinct()) cb.Items.Add(v);
            cb.SelectedItem = value;
            addRow(caption, cb);
            _writers.Add(() => set((T)cb.SelectedItem));
        }

        protected void addList(string name, string caption, IEnumerable<string> items, string value, Action<string> set)
        {
            ComboBox cb = new ComboBox { Name = "cb" + name, DropDownStyle = ComboBoxStyle.DropDownList };
            cb.Items.AddRange(items.Cast<object>().ToArray());
            cb.SelectedItem = value;
            addRow(caption, cb);
            _writers.Add(() => { if (cb.SelectedItem != null) set((string)cb.SelectedItem); });
        }

        protected void addInfo(string caption, string value)
        {
            addRow(caption, new Label { Text = value, TextAlign = ContentAlignment.MiddleLeft });
        }

        /// <summary>Writes every row into the project; a box that does not parse stops here with a message.</summary>
        internal bool save()
        {
            try
            {
                foreach (Action w in _writers) w();
            }
            catch (FormatException)
            {
                MessageBox.Show("Please enter a number.");
                return false;
            }
            EditedProject.dataChanged = true;
            return true;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            if (save()) this.Close();
        }
    }
}

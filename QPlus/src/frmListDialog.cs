using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace QPlus
{
    /// <summary>
    /// Plain edit window for one of the master-data lists (products, water sources, water types,
    /// test conditions): a grid of the list's entries, rows may be added (Add), changed and deleted.
    /// Save keeps the named rows, gives new rows the next free No and hands the list to the project
    /// box, which writes its .bin file and reads the lists back.
    /// </summary>
    public abstract class frmListDialog<T> : frmPlainDialog where T : class, new()
    {
        protected List<T> _list = new List<T>();
        private BindingList<T> _rows;
        protected readonly DataGridView grid = new DataGridView();
        protected readonly Button btnSave = new Button();
        protected readonly Button btnClose = new Button();
        private readonly Button btnAdd = new Button { Name = "btnAdd", Text = "Add" };
        /// <summary>The entry's name (Name, or productsName of a product).</summary>
        private static readonly PropertyInfo nameProperty = typeof(T).GetProperties().First(p => p.Name.EndsWith("Name"));

        protected frmListDialog()
        {
            this.Controls.Clear();
            this.Size = new Size(820, 460);
            grid.Name = "grid";
            grid.Dock = DockStyle.Fill;
            // Rows come from Add: the grid's own new row on a BindingList throws in Mono's
            // DataGridView.OnUserAddedRow.
            grid.AllowUserToAddRows = false;
            grid.AllowUserToDeleteRows = true;
            grid.DataError += (s, e) => { MessageBox.Show(e.Exception.Message); e.ThrowException = false; };
            btnSave.Click += (s, e) => { save(); this.Close(); };
            this.Controls.Add(grid);
            frmFieldDialog.addButtons(this, btnSave, btnClose);
            btnAdd.Click += (s, e) => _rows.Add(new T());
            btnSave.Parent.Controls.Add(btnAdd);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (this.Visible) showList();
            base.OnVisibleChanged(e);
        }

        /// <summary>Puts a copy of the list in the grid, so Close leaves the list as it was.</summary>
        internal void showList()
        {
            _rows = new BindingList<T>(_list.Select(copy).ToList());
            grid.DataSource = _rows;
        }

        static T copy(T item)
        {
            return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(Newtonsoft.Json.JsonConvert.SerializeObject(item));
        }

        /// <summary>Writes the grid's named rows back as the list and saves it.</summary>
        internal void save()
        {
            grid.EndEdit();
            List<T> rows = _rows.Where(x => !string.IsNullOrWhiteSpace((string)nameProperty.GetValue(x))).ToList();
            int next = rows.Count == 0 ? 1 : rows.Max(getNo) + 1;
            foreach (T row in rows.Where(x => getNo(x) == 0)) setNo(row, next++);
            _list = rows;
            saveList(rows);
        }

        protected abstract int getNo(T item);
        protected abstract void setNo(T item, int no);
        protected abstract void saveList(List<T> list);
    }
}

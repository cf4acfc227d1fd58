// Stand-in for DevExpress WinForms (XtraGrid): GridControl/GridView/GridColumn over a plain DataGridView bound to the DataSource.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public DefaultBoolean AllowSort { get; set; } = DefaultBoolean.Default;
    }

    public class GridColumn : Component
    {
        public string Name { get; set; } = string.Empty;
        public string Caption { get; set; } = string.Empty;
        public string FieldName { get; set; } = string.Empty;
        public bool Visible { get; set; } = true;
        public int VisibleIndex { get; set; } = -1;
        public int Width { get; set; } = 75;
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public RepositoryItem ColumnEdit { get; set; }
    }

    public class GridColumnCollection : List<GridColumn>
    {
        /// <summary>The column with this field name, else with this name; null if none.</summary>
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName) ?? this.FirstOrDefault(c => c.Name == fieldName);
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object Value { get; }
    }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class RowCellCustomDrawEventArgs : EventArgs
    {
        public RowCellCustomDrawEventArgs(int rowHandle, GridColumn column, object cellValue, string displayText) { RowHandle = rowHandle; Column = column; CellValue = cellValue; DisplayText = displayText; }
        public int RowHandle { get; }
        public GridColumn Column { get; }
        public object CellValue { get; }
        public string DisplayText { get; set; }
    }
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);

    public class BaseView : Component, ISupportInitialize
    {
        public string Name { get; set; } = string.Empty;
        public GridControl GridControl { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    /// <summary>Rows are the rows of the bound DataTable (via its default view); cells are read and written there.</summary>
    public class ColumnView : BaseView
    {
        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        public event CellValueChangedEventHandler CellValueChanged;
        public event RowCellCustomDrawEventHandler CustomDrawCell;

        internal DataGridView Grid => GridControl?.Inner;

        public int FocusedRowHandle
        {
            get { return Grid?.CurrentCell?.RowIndex ?? -1; }
            set
            {
                var g = Grid;
                if (g == null || value < 0 || value >= g.Rows.Count) return;
                int col = g.CurrentCell != null ? g.CurrentCell.ColumnIndex : 0;
                g.CurrentCell = g.Rows[value].Cells[col];
            }
        }

        DataRowView RowView(int rowHandle)
        {
            var g = Grid;
            if (g == null || rowHandle < 0 || rowHandle >= g.Rows.Count) return null;
            return g.Rows[rowHandle].DataBoundItem as DataRowView;
        }

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            var row = RowView(rowHandle);
            return row == null || column == null ? null : row[column.FieldName];
        }

        public object GetRowCellValue(int rowHandle, string fieldName) { return GetRowCellValue(rowHandle, Columns[fieldName]); }

        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            var row = RowView(rowHandle);
            if (row == null || column == null) return;
            row[column.FieldName] = value ?? DBNull.Value;
            RaiseCellValueChanged(rowHandle, column, value);
        }

        internal void RaiseCellValueChanged(int rowHandle, GridColumn column, object value)
        {
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
        }

        internal string RaiseCustomDraw(int rowHandle, GridColumn column, object value, string text)
        {
            if (CustomDrawCell == null) return text;
            var e = new RowCellCustomDrawEventArgs(rowHandle, column, value, text);
            CustomDrawCell(this, e);
            return e.DisplayText;
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsView { public bool ShowGroupPanel { get; set; } = true; }
    public class GridOptionsBehavior
    {
        public EditorShowMode EditorShowMode { get; set; }
        public DefaultBoolean AllowAddRows { get; set; } = DefaultBoolean.Default;
        public DefaultBoolean AllowDeleteRows { get; set; } = DefaultBoolean.Default;
        public bool Editable { get; set; } = true;
    }
    public class GridViewAppearances
    {
        public AppearanceObject HeaderPanel { get; } = new AppearanceObject();
        public AppearanceObject Row { get; } = new AppearanceObject();
    }

    public class GridView : ColumnView
    {
        public GridView() { }
        public GridView(GridControl grid) { GridControl = grid; }
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public int RowHeight { get; set; } = -1;
        public int ColumnPanelRowHeight { get; set; } = -1;
    }
}

namespace DevExpress.XtraGrid
{
    public class EmbeddedNavigator { public Padding Margin { get; set; } }

    /// <summary>Shows its MainView's columns of the DataSource in a DataGridView.</summary>
    public class GridControl : UserControl, ISupportInitialize
    {
        internal readonly DataGridView Inner = new DataGridView();
        object _dataSource;
        ColumnView _mainView;

        public GridControl()
        {
            Inner.Dock = DockStyle.Fill;
            Inner.AutoGenerateColumns = false;
            Inner.AllowUserToAddRows = false;
            Inner.RowHeadersVisible = false;
            Controls.Add(Inner);
            Inner.CellValueChanged += (s, e) =>
            {
                if (e.RowIndex < 0 || _mainView == null) return;
                var col = Inner.Columns[e.ColumnIndex].Tag as GridColumn;
                _mainView.RaiseCellValueChanged(e.RowIndex, col, Inner.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
            };
            Inner.CellFormatting += (s, e) =>
            {
                if (e.RowIndex < 0 || _mainView == null || e.Value == null) return;
                var col = Inner.Columns[e.ColumnIndex].Tag as GridColumn;
                string text = col == null ? e.Value.ToString() : col.DisplayFormat.Format(e.Value);
                e.Value = _mainView.RaiseCustomDraw(e.RowIndex, col, e.Value, text);
                e.FormattingApplied = true;
            };
            Inner.KeyDown += (s, e) => ProcessGridKey?.Invoke(this, e);
        }

        public event KeyEventHandler ProcessGridKey;
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        public List<RepositoryItem> RepositoryItems { get; } = new List<RepositoryItem>();
        public EmbeddedNavigator EmbeddedNavigator { get; } = new EmbeddedNavigator();
        public BaseView FocusedView => _mainView;

        public BaseView MainView
        {
            get { return _mainView; }
            set { _mainView = value as ColumnView; if (value != null) value.GridControl = this; }
        }

        public object DataSource
        {
            get { return _dataSource; }
            set { _dataSource = value; Bind(); }
        }

        public void BeginInit() { }
        public void EndInit() { }

        void Bind()
        {
            Inner.DataSource = null;
            Inner.Columns.Clear();
            if (_mainView != null)
            {
                foreach (var c in _mainView.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex))
                {
                    Inner.Columns.Add(new DataGridViewTextBoxColumn { Name = c.Name, HeaderText = c.Caption, DataPropertyName = c.FieldName, Width = c.Width, ReadOnly = !c.OptionsColumn.AllowEdit, Tag = c });
                }
            }
            Inner.DataSource = _dataSource;
        }
    }
}

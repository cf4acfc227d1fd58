// Stand-in for DevExpress.Xpf.Grid (DevExpress WPF grid and tree list) on plain WPF controls.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Utils;

namespace DevExpress.Xpf.Grid
{
    public class ColumnBase : FrameworkContentElement
    {
        public string FieldName { get; set; }
        public object Header { get; set; }
        public double Width { get; set; }
        public double MinWidth { get; set; }
        public bool FixedWidth { get; set; }
        public bool Visible { get; set; } = true;
        public int VisibleIndex { get; set; }
        public DefaultBoolean AllowResizing { get; set; }
        public DefaultBoolean AllowBestFit { get; set; }
        public DefaultBoolean AllowEditing { get; set; }
        public DataTemplate CellTemplate { get; set; }
        public DataTemplateSelector CellTemplateSelector { get; set; }
        public UnboundColumnType UnboundType { get; set; }
        public object HeaderCaption => Header ?? FieldName;
        public System.Type FieldType { get; set; } = typeof(object);
        public DevExpress.Xpf.Editors.Settings.BaseEditSettings EditSettings { get; set; }
    }

    public enum UnboundColumnType { Bound, Integer, Decimal, DateTime, String, Boolean, Object }

    public class GridColumn : ColumnBase { }
    public class TreeListColumn : ColumnBase { }

    public class GridColumnCollection : ObservableCollection<GridColumn> { }
    public class TreeListColumnCollection : ObservableCollection<TreeListColumn> { }

    public class DataViewBase : Control
    {
        public FrameworkElement ActiveEditor { get; protected set; }
        public bool ShowEditor() { return ActiveEditor != null; }
        public void CommitEditing() { }
        public void HideEditor() { }
    }

    /// <summary>View of a grid: its visible columns and text/CSV export of the rows.</summary>
    public class GridViewBase : DataViewBase
    {
        public static readonly DependencyProperty VisibleColumnsProperty = DependencyProperty.Register("VisibleColumns", typeof(System.Collections.Generic.IList<GridColumn>), typeof(GridViewBase));

        internal GridControl Grid { get; set; }

        public System.Collections.Generic.IList<GridColumn> VisibleColumns =>
            Grid == null ? new System.Collections.Generic.List<GridColumn>() : System.Linq.Enumerable.ToList(System.Linq.Enumerable.Where(Grid.Columns, c => c.Visible));

        /// <summary>Writes the rows, one line each, the visible columns' values separated by tabs.</summary>
        public void ExportToText(System.IO.Stream stream) { Export(stream, "\t"); }

        /// <summary>Writes the rows to a CSV file (header line, then one line per row).</summary>
        public void ExportToCsv(string fileName)
        {
            using (var stream = System.IO.File.Create(fileName)) Export(stream, ",");
        }

        private void Export(System.IO.Stream stream, string separator)
        {
            var writer = new System.IO.StreamWriter(stream, System.Text.Encoding.Default);
            var columns = VisibleColumns;
            writer.WriteLine(string.Join(separator, System.Linq.Enumerable.Select(columns, c => c.FieldName)));
            if (Grid?.ItemsSource is IEnumerable rows)
            {
                foreach (var row in rows)
                {
                    writer.WriteLine(string.Join(separator, System.Linq.Enumerable.Select(columns, c =>
                        System.Convert.ToString(row?.GetType().GetProperty(c.FieldName ?? string.Empty)?.GetValue(row)))));
                }
            }
            writer.Flush();
        }
    }

    public class TableView : GridViewBase { }

    public class TreeListNode
    {
        public object Content { get; set; }
        public bool IsExpanded { get; set; }
        public ObservableCollection<TreeListNode> Nodes { get; } = new ObservableCollection<TreeListNode>();
        public void ExpandAll() { IsExpanded = true; foreach (var n in Nodes) n.ExpandAll(); }
        public void CollapseAll() { IsExpanded = false; foreach (var n in Nodes) n.CollapseAll(); }
    }

    public class TreeListView : DataViewBase
    {
        public TreeListNode FocusedNode { get; set; }
        public event TreeListNodeFilterEventHandler CustomNodeFilter;
        public event TreeListCellValueChangedEventHandler CellValueChanged;
    }

    public delegate void TreeListNodeFilterEventHandler(object sender, TreeListNodeFilterEventArgs e);
    public delegate void TreeListCellValueChangedEventHandler(object sender, TreeListCellValueChangedEventArgs e);
    public delegate void CurrentItemChangedEventHandler(object sender, CurrentItemChangedEventArgs e);

    public class TreeListNodeFilterEventArgs : RoutedEventArgs
    {
        public TreeListNode Node { get; set; }
        public bool Visible { get; set; }
        public bool Handled2 { get; set; }
    }

    public class TreeListCellValueChangedEventArgs : RoutedEventArgs
    {
        public TreeListNode Node { get; set; }
        public object Value { get; set; }
        public object OldValue { get; set; }
        public ColumnBase Column { get; set; }
    }

    public class CurrentItemChangedEventArgs : RoutedEventArgs
    {
        public object OldItem { get; set; }
        public object NewItem { get; set; }
    }

    public class RowData { public object Row { get; set; } }

    public class GridCellData
    {
        public RowData RowData { get; set; }
        public object Data => RowData?.Row;
        public ColumnBase Column { get; set; }
        public object Value { get; set; }
    }

    public class DataControlBase : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(object), typeof(DataControlBase));
        public static readonly DependencyProperty CurrentItemProperty = DependencyProperty.Register("CurrentItem", typeof(object), typeof(DataControlBase));
        public object ItemsSource { get => GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public object CurrentItem { get => GetValue(CurrentItemProperty); set => SetValue(CurrentItemProperty, value); }
        public event CurrentItemChangedEventHandler CurrentItemChanged;
    }

    public enum AutoGenerateColumnsMode { None, AddNew, KeepOld, RemoveOld }

    public class GridColumnDataEventArgs : RoutedEventArgs
    {
        public GridColumn Column { get; set; }
        public int ListSourceRowIndex { get; set; }
        public bool IsGetData { get; set; }
        public bool IsSetData => !IsGetData;
        public object Value { get; set; }
    }

    public class AutoGeneratingColumnEventArgs : RoutedEventArgs
    {
        public GridColumn Column { get; set; }
        public bool Cancel { get; set; }
    }

    public delegate void GridColumnDataEventHandler(object sender, GridColumnDataEventArgs e);
    public delegate void AutoGeneratingColumnEventHandler(object sender, AutoGeneratingColumnEventArgs e);

    public class GridControl : DataControlBase
    {
        private GridViewBase _view;
        public GridColumnCollection Columns { get; } = new GridColumnCollection();
        public GridViewBase View { get => _view; set { _view = value; if (value != null) value.Grid = this; } }
        public AutoGenerateColumnsMode AutoGenerateColumns { get; set; }
        public event GridColumnDataEventHandler CustomUnboundColumnData;
        public event AutoGeneratingColumnEventHandler AutoGeneratingColumn;

        /// <summary>Rows are not sorted or filtered by this stand-in: handle, list index and visible index are the same.</summary>
        public int GetRowHandleByListIndex(int listIndex) { return listIndex; }
        public int GetRowVisibleIndexByHandle(int rowHandle) { return rowHandle; }

        /// <summary>Saves the column layout (field name, width, visibility per line).</summary>
        public void SaveLayoutToStream(System.IO.Stream stream)
        {
            var writer = new System.IO.StreamWriter(stream);
            foreach (var c in Columns)
                writer.WriteLine(string.Join(";", c.FieldName, c.Width.ToString(System.Globalization.CultureInfo.InvariantCulture), c.Visible));
            writer.Flush();
        }

        public void RestoreLayoutFromStream(System.IO.Stream stream)
        {
            var reader = new System.IO.StreamReader(stream);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var parts = line.Split(';');
                var column = System.Linq.Enumerable.FirstOrDefault(Columns, c => c.FieldName == parts[0]);
                if (column == null || parts.Length < 3) continue;
                column.Width = double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
                column.Visible = bool.Parse(parts[2]);
            }
        }
    }

    public class TreeListControl : DataControlBase
    {
        public TreeListColumnCollection Columns { get; } = new TreeListColumnCollection();
        public TreeListView View { get; set; }
        public ColumnBase CurrentColumn { get; set; }
    }
}

namespace DevExpress.Xpf.Grid.TreeList
{
    /// <summary>Walks a node and all nodes below it, depth first.</summary>
    public class TreeListNodeIterator : System.Collections.Generic.IEnumerable<TreeListNode>
    {
        private readonly TreeListNode _start;
        public TreeListNodeIterator(TreeListNode start) { _start = start; }
        public System.Collections.Generic.IEnumerator<TreeListNode> GetEnumerator()
        {
            var stack = new System.Collections.Generic.Stack<TreeListNode>();
            stack.Push(_start);
            while (stack.Count > 0)
            {
                var n = stack.Pop();
                yield return n;
                for (int i = n.Nodes.Count - 1; i >= 0; i--) stack.Push(n.Nodes[i]);
            }
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

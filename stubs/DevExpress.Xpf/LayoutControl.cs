// Stand-in for DevExpress.Xpf.LayoutControl (DevExpress WPF layout control) on plain WPF panels.
using System.Windows.Controls;

namespace DevExpress.Xpf.LayoutControl
{
    public class LayoutGroup : StackPanel
    {
        public object Header { get; set; }
        public bool IsCollapsible { get; set; }
        public bool IsCollapsed { get; set; }
    }

    public class LayoutControl : LayoutGroup { }

    public class LayoutItem : ContentControl
    {
        public object Label { get; set; }
    }
}

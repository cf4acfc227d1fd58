// Stand-in for DevExpress.Xpf.PropertyGrid (DevExpress WPF property grid).
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.PropertyGrid
{
    public class PropertyDefinitionBase : FrameworkContentElement { }

    public class PropertyDefinition : PropertyDefinitionBase
    {
        public string Path { get; set; }
        public bool IsReadOnly { get; set; }
        public Visibility Visibility { get; set; }
        public object Header { get; set; }
    }

    [ContentProperty("PropertyDefinitions")]
    public class PropertyGridControl : Control
    {
        public static readonly DependencyProperty SelectedObjectProperty = DependencyProperty.Register("SelectedObject", typeof(object), typeof(PropertyGridControl));
        public object SelectedObject { get => GetValue(SelectedObjectProperty); set => SetValue(SelectedObjectProperty, value); }
        public ObservableCollection<PropertyDefinitionBase> PropertyDefinitions { get; } = new ObservableCollection<PropertyDefinitionBase>();
    }
}

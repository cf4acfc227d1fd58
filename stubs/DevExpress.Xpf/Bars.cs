// Stand-in for DevExpress.Xpf.Bars (DevExpress WPF toolbars) on plain WPF controls.
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace DevExpress.Xpf.Bars
{
    public enum BarContainerType { None, Top, Bottom, Left, Right, Floating }

    public class BarDockInfo : DependencyObject
    {
        public BarContainerType ContainerType { get; set; }
    }

    public class BarItemLinkBase : FrameworkContentElement { }

    public class BarItemLink : BarItemLinkBase { }

    /// <summary>The popup shown by a split button.</summary>
    public class PopupControlContainer : Popup
    {
        public void ClosePopup() { IsOpen = false; }
        public void ShowPopup() { IsOpen = true; }
    }

    public class BarSplitButtonItemLink : BarItemLink
    {
        public PopupControlContainer PopupControl { get; set; } = new PopupControlContainer();
    }

    public class BarItem : FrameworkContentElement
    {
        public object Content { get; set; }
        public System.Windows.Input.ICommand Command { get; set; }
        public System.Windows.Media.ImageSource Glyph { get; set; }
        public System.Windows.Media.ImageSource LargeGlyph { get; set; }
        public bool IsVisible { get; set; } = true;
    }

    public class BarButtonItem : BarItem { }
    public class BarCheckItem : BarItem { public bool? IsChecked { get; set; } }
    public class BarStaticItem : BarItem { }
    public class BarItemSeparator : BarItem { }
    public class BarSubItem : BarItem { public ObservableCollection<BarItem> Items { get; } = new ObservableCollection<BarItem>(); }
    public class BarSplitButtonItem : BarItem { public PopupControlContainer PopupControl { get; set; } }
    public class BarEditItem : BarItem { public object EditValue { get; set; } }

    [ContentProperty("Items")]
    public class Bar : FrameworkContentElement
    {
        public BarDockInfo DockInfo { get; set; } = new BarDockInfo();
        public ObservableCollection<BarItemLinkBase> ItemLinks { get; } = new ObservableCollection<BarItemLinkBase>();
        public ObservableCollection<BarItem> Items { get; } = new ObservableCollection<BarItem>();
        public IEnumerable ItemLinksSource { get; set; }
        public DataTemplateSelector ItemTemplateSelector { get; set; }
        public string Caption { get; set; }
        public bool IsMainMenu { get; set; }
        public bool UseWholeRow { get; set; }
        public bool AllowCustomizationMenu { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public bool Visible { get; set; } = true;
    }

    /// <summary>Holds the toolbars and the content they belong to.</summary>
    public class BarManager : ContentControl
    {
        public ObservableCollection<Bar> Bars { get; } = new ObservableCollection<Bar>();
        public bool AllowCustomization { get; set; }
        public bool AllowQuickCustomization { get; set; }
        public bool CreateStandardLayout { get; set; }
    }
}

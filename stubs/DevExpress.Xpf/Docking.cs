// Stand-in for DevExpress.Xpf.Docking (DevExpress WPF dock layout) on plain WPF controls.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Docking
{
    /// <summary>Binds a view-model panel to the group named TargetName.</summary>
    public interface IMVVMDockingProperties
    {
        string TargetName { get; set; }
    }

    public class BaseLayoutItem : ContentControl
    {
        public object Caption { get; set; }
        public bool IsActive { get; set; }
        public bool AllowClose { get; set; } = true;
        public bool AllowFloat { get; set; } = true;
        public bool ShowCaption { get; set; } = true;
        public System.Windows.Media.ImageSource CaptionImage { get; set; }
        public bool Closed { get; set; }
        public bool AllowContextMenu { get; set; } = true;
        public bool AllowHide { get; set; } = true;
        public bool AllowSelection { get; set; } = true;
        public bool AllowDrag { get; set; } = true;
    }

    public class ContentItem : BaseLayoutItem { }

    public class LayoutPanel : ContentItem { }

    public class DocumentPanel : LayoutPanel { }

    [ContentProperty("Items")]
    public class LayoutGroup : BaseLayoutItem
    {
        public Orientation Orientation { get; set; }
        public ObservableCollection<BaseLayoutItem> Items { get; } = new ObservableCollection<BaseLayoutItem>();
        public IEnumerable ItemsSource { get; set; }
        public BaseLayoutItem SelectedItem { get; set; }
    }

    public class DocumentGroup : LayoutGroup { }

    public class AutoHideGroup : LayoutGroup
    {
        public Dock DockType { get; set; }
    }

    public class AutoHideGroupCollection : ObservableCollection<AutoHideGroup> { }

    [ContentProperty("LayoutRoot")]
    public class DockLayoutManager : ContentControl
    {
        public LayoutGroup LayoutRoot { get; set; }
        public AutoHideGroupCollection AutoHideGroups { get; } = new AutoHideGroupCollection();
        public BaseLayoutItem ActiveDockItem { get; private set; }

        public event Base.ItemCancelEventHandler DockItemActivating;
        public event Base.DockItemActivatedEventHandler DockItemActivated;

        /// <summary>Makes an item the active one, unless a DockItemActivating handler cancels.</summary>
        public void Activate(BaseLayoutItem item)
        {
            var args = new Base.ItemCancelEventArgs { Item = item };
            DockItemActivating?.Invoke(this, args);
            if (args.Cancel) return;
            var old = ActiveDockItem;
            if (old != null) old.IsActive = false;
            ActiveDockItem = item;
            if (item != null) item.IsActive = true;
            DockItemActivated?.Invoke(this, new Base.DockItemActivatedEventArgs { Item = item, OldItem = old });
        }

        /// <summary>Saves the layout: name, visibility and active state of every auto-hide group (one per line).</summary>
        public void SaveLayoutToStream(System.IO.Stream stream)
        {
            var writer = new System.IO.StreamWriter(stream);
            foreach (var group in AutoHideGroups)
                writer.WriteLine(string.Join(";", group.Name, group.Visibility, group.IsActive));
            writer.Flush();
        }

        public void RestoreLayoutFromStream(System.IO.Stream stream)
        {
            var reader = new System.IO.StreamReader(stream);
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var parts = line.Split(';');
                var group = AutoHideGroups.FirstOrDefault(g => g.Name == parts[0]);
                if (group == null || parts.Length < 3) continue;
                group.Visibility = (Visibility)Enum.Parse(typeof(Visibility), parts[1]);
                group.IsActive = bool.Parse(parts[2]);
            }
        }

        public bool SelectItem(BaseLayoutItem item)
        {
            Activate(item);
            return ActiveDockItem == item;
        }
    }
}

namespace DevExpress.Xpf.Docking.Base
{
    public delegate void ItemCancelEventHandler(object sender, ItemCancelEventArgs e);
    public delegate void DockItemActivatedEventHandler(object sender, DockItemActivatedEventArgs ea);

    public class ItemCancelEventArgs : RoutedEventArgs
    {
        public BaseLayoutItem Item { get; set; }
        public bool Cancel { get; set; }
    }

    public class DockItemActivatedEventArgs : RoutedEventArgs
    {
        public BaseLayoutItem Item { get; set; }
        public BaseLayoutItem OldItem { get; set; }
    }
}

// Stand-in for DevExpress.Xpf.Editors (DevExpress WPF editors): the editors the grid builds, on plain WPF controls.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public enum PostMode { Immediate, Delayed }

    public enum MaskType { None, Simple, Regular, RegEx, Numeric, DateTime, DateTimeAdvancingCaret, TimeSpan }

    /// <summary>Base of the editors: an edit value with its display format and post mode.</summary>
    public class BaseEdit : ContentControl
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register("EditValue", typeof(object), typeof(BaseEdit));
        public static readonly DependencyProperty EditValuePostModeProperty = DependencyProperty.Register("EditValuePostMode", typeof(PostMode), typeof(BaseEdit));
        public static readonly DependencyProperty EditValuePostDelayProperty = DependencyProperty.Register("EditValuePostDelay", typeof(int), typeof(BaseEdit));
        public static readonly DependencyProperty DisplayFormatStringProperty = DependencyProperty.Register("DisplayFormatString", typeof(string), typeof(BaseEdit));
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(BaseEdit));
        public object EditValue { get => GetValue(EditValueProperty); set => SetValue(EditValueProperty, value); }
        public string DisplayFormatString { get => (string)GetValue(DisplayFormatStringProperty); set => SetValue(DisplayFormatStringProperty, value); }
        public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }
        public event RoutedEventHandler EditValueChanged;
    }

    public class TextEditBase : BaseEdit
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextEditBase));
        public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(TextEditBase));
        public static readonly DependencyProperty AcceptsReturnProperty = DependencyProperty.Register("AcceptsReturn", typeof(bool), typeof(TextEditBase));
        public static readonly DependencyProperty SelectAllOnGotFocusProperty = DependencyProperty.Register("SelectAllOnGotFocus", typeof(bool), typeof(TextEditBase));
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }

        private readonly TextBox box = new TextBox();

        /// <summary>The editor is a plain text box showing Text.</summary>
        public TextEditBase()
        {
            box.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("Text") { Source = this, Mode = System.Windows.Data.BindingMode.TwoWay });
            Content = box;
        }

        public void SelectAll() => box.SelectAll();
    }

    public class TextEdit : TextEditBase { }
    public class ButtonEdit : TextEdit { }
    public class MemoEdit : TextEdit { }

    public class PopupBaseEdit : ButtonEdit
    {
        public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register("IsPopupOpen", typeof(bool), typeof(PopupBaseEdit));
        public bool IsPopupOpen { get => (bool)GetValue(IsPopupOpenProperty); set => SetValue(IsPopupOpenProperty, value); }
        public void ShowPopup() { IsPopupOpen = true; }
        public void ClosePopup() { IsPopupOpen = false; }
    }

    public class ComboBoxEdit : PopupBaseEdit
    {
        public static readonly DependencyProperty IsTextEditableProperty = DependencyProperty.Register("IsTextEditable", typeof(bool), typeof(ComboBoxEdit));
        public static readonly DependencyProperty ImmediatePopupProperty = DependencyProperty.Register("ImmediatePopup", typeof(bool), typeof(ComboBoxEdit));
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(ComboBoxEdit));
        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    }

    public class CheckEdit : BaseEdit
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register("IsChecked", typeof(bool?), typeof(CheckEdit));
        public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
    }
}

namespace DevExpress.Xpf.Editors.Settings
{
    public class BaseEditSettings : DependencyObject
    {
        public string DisplayFormat { get; set; }
    }

    public class TextEditSettings : BaseEditSettings
    {
        public MaskType MaskType { get; set; }
        public string Mask { get; set; }
        public bool MaskUseAsDisplayFormat { get; set; }
    }

    public class DateEditSettings : TextEditSettings { }
}

// Stand-in for DevExpress WinForms (DevExpress.XtraEditors): label, text, combo, check, button, panel and picture editors on plain WinForms controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Glyph, Combo, Ellipsis, Delete, OK, Close, Right, Left, Up, Down, Plus, Minus }
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
    public enum CheckStyles { Standard, Radio }
    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum CameraMenuItemVisibility { Auto, Always, Never }

    public class EditorButton
    {
        public EditorButton() { }
        public EditorButton(ButtonPredefines kind) { Kind = kind; }
        public ButtonPredefines Kind { get; set; }
    }

    public class EditorButtonCollection : List<EditorButton>
    {
        public void AddRange(EditorButton[] buttons) { base.AddRange(buttons); }
    }

    /// <summary>The items of a ComboBoxEdit: the list of the underlying ComboBox.</summary>
    public class ComboBoxItemCollection : IEnumerable
    {
        readonly ComboBox.ObjectCollection _items;
        internal ComboBoxItemCollection(ComboBox.ObjectCollection items) { _items = items; }
        public int Add(object item) { return _items.Add(item); }
        public void AddRange(object[] items) { _items.AddRange(items); }
        public void Clear() { _items.Clear(); }
        public int Count => _items.Count;
        public object this[int index] { get { return _items[index]; } set { _items[index] = value; } }
        public bool Contains(object item) { return _items.Contains(item); }
        public int IndexOf(object item) { return _items.IndexOf(item); }
        public void Remove(object item) { _items.Remove(item); }
        public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }
    }
}

namespace DevExpress.XtraEditors.Mask
{
    public enum MaskType { None, DateTime, DateTimeAdvancingCaret, Numeric, RegEx, Regular, Simple, Custom }

    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
        public string EditMask { get; set; } = string.Empty;
    }

    public class MaskSettings
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        public void Set(string name, object value) { _values[name] = value; }
        public object Get(string name) { object v; return _values.TryGetValue(name, out v) ? v : null; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public string Name { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDropDown { get; } = new AppearanceObject();
        public bool AutoHeight { get; set; } = true;
        public BorderStyles BorderStyle { get { return _border; } set { _border = value; BorderChanged?.Invoke(this, EventArgs.Empty); } }
        BorderStyles _border;
        internal event EventHandler BorderChanged;
        bool _readOnly;
        public bool ReadOnly { get { return _readOnly; } set { _readOnly = value; ReadOnlyChanged?.Invoke(this, EventArgs.Empty); } }
        internal event EventHandler ReadOnlyChanged;
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public MaskProperties Mask { get; } = new MaskProperties();
        public MaskSettings MaskSettings { get; } = new MaskSettings();
        public string NullText { get; set; } = string.Empty;
        public int MaxLength { get; set; }
    }

    public class RepositoryItemComboBox : RepositoryItemTextEdit
    {
        internal RepositoryItemComboBox(ComboBox owner) { Items = new ComboBoxItemCollection(owner.Items); }
        public ComboBoxItemCollection Items { get; }
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        TextEditStyles _style;
        public TextEditStyles TextEditStyle { get { return _style; } set { _style = value; StyleChanged?.Invoke(this, EventArgs.Empty); } }
        internal event EventHandler StyleChanged;
        public bool AutoComplete { get; set; } = true;
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        internal Action Changed = delegate { };
        string _caption = string.Empty; CheckStyles _style; HorzAlignment _glyph;
        public string Caption { get { return _caption; } set { _caption = value; Changed(); } }
        public CheckStyles CheckStyle { get { return _style; } set { _style = value; Changed(); } }
        public int RadioGroupIndex { get; set; } = -1;
        public HorzAlignment GlyphAlignment { get { return _glyph; } set { _glyph = value; Changed(); } }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public CameraMenuItemVisibility ShowCameraMenuItem { get; set; }
    }
}

namespace DevExpress.XtraEditors
{
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    public class XtraUserControl : UserControl
    {
        public XtraUserControl() { Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class LabelControl : Label
    {
        LabelAutoSizeMode _mode;
        public LabelControl()
        {
            AutoSize = true;
            Appearance.Changed += (s, e) => ApplyAppearance();
        }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool LineVisible { get; set; }
        /// <summary>None and Vertical keep the size the designer gives; the others fit the text.</summary>
        public LabelAutoSizeMode AutoSizeMode
        {
            get { return _mode; }
            set { _mode = value; AutoSize = value == LabelAutoSizeMode.Default || value == LabelAutoSizeMode.Horizontal; }
        }
        void ApplyAppearance()
        {
            Appearance.ApplyTo(this);
            if (Appearance.Image != null) Image = Appearance.Image;
            TextAlign = Appearance.TextOptions.ToContentAlignment();
        }
    }

    /// <summary>A text box whose value (EditValue) is shown through DisplayFormat and read back as typed text.</summary>
    public class TextEdit : TextBox
    {
        object _editValue;
        bool _settingText;
        public TextEdit()
        {
            Properties.Appearance.Changed += (s, e) =>
            {
                Properties.Appearance.ApplyTo(this);
                var h = Properties.Appearance.TextOptions.HAlignment;
                TextAlign = h == HorzAlignment.Far ? HorizontalAlignment.Right : h == HorzAlignment.Center ? HorizontalAlignment.Center : HorizontalAlignment.Left;
            };
            Properties.BorderChanged += (s, e) => BorderStyle = Properties.BorderStyle == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            Properties.ReadOnlyChanged += (s, e) => ReadOnly = Properties.ReadOnly;
        }
        public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();
        public event EventHandler EditValueChanged;

        public object EditValue
        {
            get { return _editValue; }
            set
            {
                _editValue = value;
                _settingText = true;
                try { Text = value == null ? string.Empty : Properties.DisplayFormat.Format(value); }
                finally { _settingText = false; }
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (_settingText) return;
            _editValue = Text;
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>A numeric mask lets only digits, sign and separators through.</summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            bool numeric = Properties.Mask.MaskType == MaskType.Numeric || Properties.MaskSettings.Get("MaskManagerType") as Type == typeof(DevExpress.Data.Mask.NumericMaskManager);
            if (numeric && !char.IsControl(e.KeyChar) && !char.IsDigit(e.KeyChar) && "-.,".IndexOf(e.KeyChar) < 0)
                e.Handled = true;
            base.OnKeyPress(e);
        }
    }

    public class ComboBoxEdit : ComboBox
    {
        public ComboBoxEdit()
        {
            Properties = new RepositoryItemComboBox(this);
            Properties.Appearance.Changed += (s, e) => Properties.Appearance.ApplyTo(this);
            Properties.StyleChanged += (s, e) => DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
        }
        public RepositoryItemComboBox Properties { get; }

        /// <summary>The selected item, or the typed text when none is selected; setting selects an equal item or shows the text.</summary>
        public object EditValue
        {
            get { return SelectedItem ?? (object)Text; }
            set
            {
                int i = value == null ? -1 : Items.IndexOf(value);
                if (i < 0 && value != null) i = FindStringExact(value.ToString());
                if (i >= 0) SelectedIndex = i;
                else if (DropDownStyle != ComboBoxStyle.DropDownList) { SelectedIndex = -1; Text = value == null ? string.Empty : value.ToString(); }
            }
        }
    }

    public class CheckEdit : CheckBox
    {
        public CheckEdit()
        {
            Properties.Changed = () =>
            {
                Text = Properties.Caption;
                AutoCheck = Properties.CheckStyle != CheckStyles.Radio;
                CheckAlign = Properties.GlyphAlignment == HorzAlignment.Far ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
            };
            Properties.Appearance.Changed += (s, e) => Properties.Appearance.ApplyTo(this);
        }
        public RepositoryItemCheckEdit Properties { get; } = new RepositoryItemCheckEdit();

        public object EditValue
        {
            get { return Checked; }
            set { Checked = value is bool ? (bool)value : value != null && bool.Parse(value.ToString()); }
        }

        /// <summary>A radio-style edit is only ever checked by a click; checking it clears the others of its group.</summary>
        protected override void OnClick(EventArgs e)
        {
            if (Properties.CheckStyle == CheckStyles.Radio) Checked = true;
            base.OnClick(e);
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            if (Checked && Properties.CheckStyle == CheckStyles.Radio && Properties.RadioGroupIndex >= 0 && Parent != null)
            {
                foreach (Control c in Parent.Controls)
                {
                    var other = c as CheckEdit;
                    if (other != null && other != this && other.Properties.RadioGroupIndex == Properties.RadioGroupIndex)
                        other.Checked = false;
                }
            }
            base.OnCheckedChanged(e);
        }
    }

    public class SimpleButtonImageOptions
    {
        internal Action<Image> Changed = delegate { };
        Image _image;
        public Image Image { get { return _image; } set { _image = value; Changed(value); } }
    }

    public class SimpleButton : Button, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public SimpleButton()
        {
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
            ImageOptions.Changed = img => Image = img;
        }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public SimpleButtonImageOptions ImageOptions { get; } = new SimpleButtonImageOptions();
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
        public PanelControl() { Appearance.Changed += (s, e) => Appearance.ApplyTo(this); }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        BorderStyles _border;
        public new BorderStyles BorderStyle
        {
            get { return _border; }
            set { _border = value; base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle; }
        }
    }

    public class XtraScrollableControl : Panel
    {
        public XtraScrollableControl()
        {
            AutoScroll = true;
            Appearance.Changed += (s, e) => Appearance.ApplyTo(this);
        }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class PictureEdit : PictureBox
    {
        object _editValue;
        public PictureEdit()
        {
            SizeMode = PictureBoxSizeMode.Zoom;
            Properties.Appearance.Changed += (s, e) => Properties.Appearance.ApplyTo(this);
            Properties.BorderChanged += (s, e) => BorderStyle = Properties.BorderStyle == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
        }
        public RepositoryItemPictureEdit Properties { get; } = new RepositoryItemPictureEdit();
        public event EventHandler EditValueChanged;

        /// <summary>An Image, or the bytes of one.</summary>
        public object EditValue
        {
            get { return _editValue; }
            set
            {
                _editValue = value;
                var bytes = value as byte[];
                Image = bytes != null ? Image.FromStream(new System.IO.MemoryStream(bytes)) : value as Image;
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

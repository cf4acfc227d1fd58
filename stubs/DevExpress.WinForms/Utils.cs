// Stand-in for DevExpress WinForms (DevExpress.Utils, DevExpress.LookAndFeel, DevExpress.Data.Mask): appearance bags and enums QPlus sets.
using System;
using System.ComponentModel;
using System.Drawing;

namespace DevExpress.Utils
{
    public enum FormatType { None, Numeric, DateTime, Custom }
    public enum HorzAlignment { Default, Near, Center, Far }
    public enum VertAlignment { Default, Top, Center, Bottom }
    public enum WordWrap { Default, NoWrap, Wrap }
    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }

    /// <summary>How a value is turned into text: a composite format string applied to numbers.</summary>
    public class FormatInfo
    {
        public FormatType FormatType { get; set; }
        public string FormatString { get; set; } = string.Empty;

        public string Format(object value)
        {
            if (value == null) return string.Empty;
            if (FormatType == FormatType.None || string.IsNullOrEmpty(FormatString) || value is string) return value.ToString();
            try
            {
                return FormatString.Contains("{") ? string.Format(FormatString, value) : string.Format("{0:" + FormatString + "}", value);
            }
            catch (FormatException)
            {
                return value.ToString();
            }
        }
    }

    public class TextOptions
    {
        internal Action Changed = delegate { };
        HorzAlignment _h; VertAlignment _v; WordWrap _w;
        public HorzAlignment HAlignment { get { return _h; } set { _h = value; Changed(); } }
        public VertAlignment VAlignment { get { return _v; } set { _v = value; Changed(); } }
        public WordWrap WordWrap { get { return _w; } set { _w = value; Changed(); } }

        public ContentAlignment ToContentAlignment()
        {
            int col = _h == HorzAlignment.Center ? 1 : _h == HorzAlignment.Far ? 2 : 0;
            int row = _v == VertAlignment.Center ? 1 : _v == VertAlignment.Bottom ? 2 : 0;
            return (ContentAlignment)(1 << (row * 4 + col));
        }
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseBorderColor { get; set; }
        public bool UseTextOptions { get; set; }
        public bool UseImage { get; set; }
    }

    /// <summary>Font, colours, alignment and image of a control part; a change is applied to the owning control at once.</summary>
    public class AppearanceObject
    {
        public event EventHandler Changed;
        Font _font; Color _fore, _back, _border; Image _image;
        public AppearanceObject()
        {
            TextOptions = new TextOptions();
            TextOptions.Changed = OnChanged;
        }
        public Font Font { get { return _font; } set { _font = value; OnChanged(); } }
        public Color ForeColor { get { return _fore; } set { _fore = value; OnChanged(); } }
        public Color BackColor { get { return _back; } set { _back = value; OnChanged(); } }
        public Color BorderColor { get { return _border; } set { _border = value; OnChanged(); } }
        public Image Image { get { return _image; } set { _image = value; OnChanged(); } }
        public TextOptions TextOptions { get; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
        void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }

        /// <summary>Puts the set values on a plain control.</summary>
        public void ApplyTo(System.Windows.Forms.Control c)
        {
            if (_font != null) c.Font = _font;
            if (!_fore.IsEmpty) c.ForeColor = _fore;
            if (!_back.IsEmpty) c.BackColor = _back;
        }
    }
}

namespace DevExpress.Utils.Behaviors
{
    public class BehaviorManager : Component, ISupportInitialize
    {
        public BehaviorManager() { }
        public BehaviorManager(IContainer container) { container?.Add(this); }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel
    {
        public string SkinName { get; set; } = string.Empty;
        public bool UseDefaultLookAndFeel { get; set; } = true;
    }
}

namespace DevExpress.Data.Mask
{
    /// <summary>Marks a numeric input mask (see TextEdit: only digits, sign, separators pass).</summary>
    public class NumericMaskManager { }
}

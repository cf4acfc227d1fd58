// Stand-in for the PropertyGridEx library: PropertyGridEx (a WinForms PropertyGrid that shows a collection of
// CustomProperty rows), CustomProperty, CustomPropertyCollection and CustomChoices, with the members the callers use.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;

namespace PropertyGridEx
{
    public class PropertyGridEx : PropertyGrid
    {
        private bool _showCustomProperties;

        public PropertyGridEx()
        {
            // Mono's grid rebuilds its own toolbar whenever the selected object changes, so this control shows a
            // toolbar of its own in its place, starting with the five items of the Windows grid's toolbar.
            ToolbarVisible = false;
            ToolStrip = new ToolStrip { Dock = DockStyle.Top };
            ToolStrip.Items.Add(new ToolStripButton("Categorized", null, (s, e) => PropertySort = PropertySort.Categorized) { DisplayStyle = ToolStripItemDisplayStyle.Text });
            ToolStrip.Items.Add(new ToolStripButton("Alphabetical", null, (s, e) => PropertySort = PropertySort.Alphabetical) { DisplayStyle = ToolStripItemDisplayStyle.Text });
            ToolStrip.Items.Add(new ToolStripSeparator());
            ToolStrip.Items.Add(new ToolStripButton("Property Pages") { Enabled = false, DisplayStyle = ToolStripItemDisplayStyle.Text });
            ToolStrip.Items.Add(new ToolStripSeparator());
            Controls.Add(ToolStrip);

            // The grid keeps its help labels in private fields (Mono and .NET name them differently).
            DocCommentTitle = (GetField("help_title_label") as Label) ?? new Label();
            DocCommentDescription = (GetField("help_description_label") as Label) ?? new Label();
        }

        public CustomPropertyCollection Item { get; } = new CustomPropertyCollection();

        public ToolStrip ToolStrip { get; }

        public Label DocCommentTitle { get; }

        public Label DocCommentDescription { get; }

        public Image DocCommentImage { get; set; }

        public bool AutoSizeProperties { get; set; }

        public bool DrawFlatToolbar
        {
            get => ToolStrip.RenderMode == ToolStripRenderMode.System;
            set => ToolStrip.RenderMode = value ? ToolStripRenderMode.System : ToolStripRenderMode.Professional;
        }

        public bool ShowCustomProperties
        {
            get => _showCustomProperties;
            set
            {
                _showCustomProperties = value;
                if (value)
                    SelectedObject = Item;
            }
        }

        public override void Refresh()
        {
            if (_showCustomProperties)
                SelectedObject = Item;
            base.Refresh();
        }

        // The Windows grid places its toolbar itself; here the layout goes by Dock, so the toolbar that callers
        // undock is put back on top.
        protected override void OnLayout(LayoutEventArgs levent)
        {
            if (ToolStrip != null && ToolStrip.Dock != DockStyle.Top)
                ToolStrip.Dock = DockStyle.Top;
            base.OnLayout(levent);
        }

        private object GetField(string name)
        {
            return typeof(PropertyGrid).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(this);
        }
    }

    public class CustomPropertyCollection : CollectionBase, ICustomTypeDescriptor
    {
        public CustomProperty this[int index]
        {
            get => (CustomProperty)List[index];
            set => List[index] = value;
        }

        public int Add(CustomProperty item) => List.Add(item);

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            var descriptors = new PropertyDescriptorCollection(null);
            foreach (CustomProperty property in List)
            {
                if (property.Visible)
                    descriptors.Add(new CustomProperty.CustomPropertyDescriptor(property, descriptors.Count));
            }

            return descriptors;
        }

        public PropertyDescriptorCollection GetProperties() => GetProperties(null);
        public AttributeCollection GetAttributes() => TypeDescriptor.GetAttributes(this, true);
        public string GetClassName() => TypeDescriptor.GetClassName(this, true);
        public string GetComponentName() => TypeDescriptor.GetComponentName(this, true);
        public TypeConverter GetConverter() => TypeDescriptor.GetConverter(this, true);
        public EventDescriptor GetDefaultEvent() => TypeDescriptor.GetDefaultEvent(this, true);
        public PropertyDescriptor GetDefaultProperty() => null;
        public object GetEditor(Type editorBaseType) => TypeDescriptor.GetEditor(this, editorBaseType, true);
        public EventDescriptorCollection GetEvents(Attribute[] attributes) => TypeDescriptor.GetEvents(this, attributes, true);
        public EventDescriptorCollection GetEvents() => TypeDescriptor.GetEvents(this, true);
        public object GetPropertyOwner(PropertyDescriptor pd) => this;
    }

    public class CustomChoices : ArrayList
    {
        public CustomChoices(string[] array, bool isSorted)
        {
            AddRange(array);
            if (isSorted)
                Sort();
        }
    }

    public class CustomProperty
    {
        public delegate object UIEditorEventHandler(object sender, EventArgs e);

        public CustomProperty(string strName, object objValue, bool boolIsReadOnly, string strCategory, string strDescription, bool boolVisible)
        {
            Name = strName;
            Value = objValue;
            IsReadOnly = boolIsReadOnly;
            Category = strCategory;
            Description = strDescription;
            Visible = boolVisible;
        }

        public event UIEditorEventHandler OnClick;

        public string Name { get; set; }
        public object Value { get; set; }
        public object DefaultValue { get; set; }
        public bool IsReadOnly { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }
        public bool Visible { get; set; }
        public object Tag { get; set; }
        public CustomChoices Choices { get; set; }

        public class CustomPropertyDescriptor : PropertyDescriptor
        {
            private readonly CustomProperty _property;

            // Rows may share a name (several address rows), so the descriptor name carries the row index.
            public CustomPropertyDescriptor(CustomProperty property, int index)
                : base(property.Name + "#" + index, new Attribute[]
                {
                    new CategoryAttribute(property.Category ?? ""),
                    new DescriptionAttribute(property.Description ?? ""),
                    new ReadOnlyAttribute(property.IsReadOnly),
                })
            {
                _property = property;
            }

            public CustomProperty CustomProperty => _property;
            public override string DisplayName => _property.Name;
            // Mono's grid looks a category up among the rows by label too, so a row named like its category (a port's
            // Instance row) would vanish into itself, where the Windows grid shows it; a trailing space keeps the two apart.
            public override string Category => _property.Category + " ";
            public override string Description => _property.Description;
            public override Type ComponentType => typeof(CustomPropertyCollection);
            public override bool IsReadOnly => _property.IsReadOnly;
            public override Type PropertyType => _property.Choices != null ? typeof(string) : (_property.Value?.GetType() ?? typeof(string));
            public override bool CanResetValue(object component) => ShouldSerializeValue(component);
            public override object GetValue(object component) => _property.Value;
            public override void ResetValue(object component) => _property.Value = _property.DefaultValue;
            public override void SetValue(object component, object value) => _property.Value = value;

            // Values that differ from the default are shown bold.
            public override bool ShouldSerializeValue(object component) =>
                _property.DefaultValue != null && !Equals(Convert.ToString(_property.Value), Convert.ToString(_property.DefaultValue));

            public override TypeConverter Converter =>
                _property.Choices != null ? new ChoicesConverter(_property.Choices) : base.Converter;

            public override object GetEditor(Type editorBaseType)
            {
                if (_property.OnClick != null && editorBaseType == typeof(UITypeEditor))
                    return new ClickEditor(this);
                return base.GetEditor(editorBaseType);
            }

            internal object RaiseClick() => _property.OnClick?.Invoke(this, EventArgs.Empty) ?? _property.Value;
        }

        private class ChoicesConverter : StringConverter
        {
            private readonly CustomChoices _choices;

            public ChoicesConverter(CustomChoices choices)
            {
                _choices = choices;
            }

            public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => true;
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) => true;
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) => new StandardValuesCollection(_choices);
        }

        private class ClickEditor : UITypeEditor
        {
            private readonly CustomPropertyDescriptor _descriptor;

            public ClickEditor(CustomPropertyDescriptor descriptor)
            {
                _descriptor = descriptor;
            }

            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context) => UITypeEditorEditStyle.Modal;
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value) => _descriptor.RaiseClick();
        }
    }
}

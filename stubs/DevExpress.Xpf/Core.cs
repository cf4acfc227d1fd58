// Stand-in for DevExpress.Xpf.Core (DevExpress WPF core): themes and the layout helper.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Core
{
    /// <summary>A named theme; registered themes are listed in Themes.</summary>
    public class Theme
    {
        private static readonly List<Theme> _themes = new List<Theme>();
        public static IEnumerable<Theme> Themes => _themes;
        public string Name { get; set; }
        public string FullName { get; set; }
        public string Category { get; set; }
        public string AssemblyName { get; set; }
        public Theme(string name) { Name = name; }
        public Theme(string name, string category) { Name = name; Category = category; }
        public Theme(string name, string fullName, string category) { Name = name; FullName = fullName; Category = category; }
        public Theme(string name, string fullName, string category, System.Uri smallGlyph, System.Uri largeGlyph) : this(name, fullName, category) { }
        public static void RegisterTheme(Theme theme) { if (!_themes.Contains(theme)) _themes.Add(theme); }
    }

    public static class ThemeManager
    {
        public static readonly DependencyProperty ThemeNameProperty = DependencyProperty.RegisterAttached("ThemeName", typeof(string), typeof(ThemeManager));
        public static string ApplicationThemeName { get; set; }
        public static void SetThemeName(DependencyObject obj, string name) { obj.SetValue(ThemeNameProperty, name); }
        public static string GetThemeName(DependencyObject obj) { return (string)obj.GetValue(ThemeNameProperty); }
        public static void SetTheme(DependencyObject obj, Theme theme) { SetThemeName(obj, theme?.Name); }
    }
}

namespace DevExpress.Xpf.Core.Native
{
    public static class LayoutHelper
    {
        /// <summary>The visual (or else logical) parent of an element.</summary>
        public static DependencyObject GetParent(DependencyObject element, bool useLogicalTree = false)
        {
            if (element == null) return null;
            if (useLogicalTree) return LogicalTreeHelper.GetParent(element);
            return (element is Visual) ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
        }

        /// <summary>The element itself or its nearest parent of type T, null when there is none.</summary>
        public static T FindParentObject<T>(DependencyObject element) where T : class
        {
            while (element != null)
            {
                if (element is T found) return found;
                element = GetParent(element);
            }
            return null;
        }
    }
}

namespace DevExpress.Xpf.Core
{
    /// <summary>Markup extension for SVG images; subclasses open resource streams through it.</summary>
    public class SvgImageSourceExtension : System.Windows.Markup.MarkupExtension
    {
        public System.Uri Uri { get; set; }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            using (var stream = CreateRequestAndGetResponseStream(Uri))
            {
                object key = null;
                return Native.WpfSvgRenderer.CreateImageSource(Native.SvgImageHelper.GetOrCreateSvgImage(stream, ref key), 1.0, null, null, true);
            }
        }

        /// <summary>Opens the stream of a pack, file or web URI.</summary>
        protected static System.IO.Stream CreateRequestAndGetResponseStream(System.Uri uri)
        {
            if (uri.IsAbsoluteUri && uri.IsFile) return System.IO.File.OpenRead(uri.LocalPath);
            if (uri.IsAbsoluteUri && uri.Scheme == "pack")
                return System.Windows.Application.GetResourceStream(uri).Stream;
            return System.Net.WebRequest.Create(uri).GetResponse().GetResponseStream();
        }
    }
}

namespace DevExpress.Xpf.Core.Native
{
    /// <summary>An SVG document: its size from the root element's width and height.</summary>
    public class SvgImage
    {
        public double Width { get; set; }
        public double Height { get; set; }
        public System.Xml.Linq.XDocument Document { get; set; }
    }

    public static class SvgImageHelper
    {
        /// <summary>Reads an SVG; a parse error is handed back in <paramref name="exception"/> (the image is then null).</summary>
        public static SvgImage GetOrCreateSvgImage(System.IO.Stream stream, out System.Exception exception)
        {
            exception = null;
            try
            {
                object key = null;
                return GetOrCreateSvgImage(stream, ref key);
            }
            catch (System.Exception ex)
            {
                exception = ex;
                return null;
            }
        }

        public static SvgImage GetOrCreateSvgImage(System.IO.Stream stream, ref object cacheKey)
        {
            var doc = System.Xml.Linq.XDocument.Load(stream);
            double Size(string name)
            {
                var a = doc.Root?.Attribute(name)?.Value ?? "16";
                double.TryParse(new string(a.TakeWhile(c => char.IsDigit(c) || c == '.').ToArray()), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var v);
                return v > 0 ? v : 16;
            }
            return new SvgImage { Document = doc, Width = Size("width"), Height = Size("height") };
        }
    }

    public static class WpfSvgRenderer
    {
        /// <summary>An image of the SVG's size (the drawing itself is not rendered by this stand-in).</summary>
        public static ImageSource CreateImageSource(SvgImage image, double scale, object palette = null, object state = null, bool coloringAllowed = true)
        {
            var rect = new System.Windows.Media.RectangleGeometry(new Rect(0, 0, image.Width * scale, image.Height * scale));
            return new DrawingImage(new GeometryDrawing(Brushes.Transparent, null, rect));
        }
    }
}

namespace DevExpress.Xpf.Core
{
    /// <summary>Sizes an element; a size of 0 collapses it.</summary>
    public class ElementSizerController
    {
        public double ElementSize { get; set; }
    }

    /// <summary>The splitter between layout items.</summary>
    public class ElementSizer : System.Windows.Controls.Control
    {
        public ElementSizerController Controller { get; } = new ElementSizerController();
    }
}

namespace DevExpress.Xpf.Core.Native
{
    public static class ArrayExtensions
    {
        /// <summary>The element at the index, false when the index is outside the array.</summary>
        public static bool TryGetValue<T>(this T[] array, int index, out T value)
        {
            if (array != null && index >= 0 && index < array.Length)
            {
                value = array[index];
                return true;
            }
            value = default(T);
            return false;
        }
    }
}

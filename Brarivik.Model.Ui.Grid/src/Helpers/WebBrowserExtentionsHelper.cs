using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using log4net;

namespace Brarivik.Model.Ui.Grid.Helpers
{
    /// <summary>
    /// A static helper class for dependency properties to a WebBrowser control.
    /// </summary>
    internal static class WebBrowserExtentionsHelper
    {
        // ============================================================================================================================
        #region Members

        /// <summary>
        /// Using a DependencyProperty as the backing store for Document.
        /// This enables animation, styling, binding, etc...
        /// </summary>
        public static readonly DependencyProperty DocumentProperty =
            DependencyProperty.RegisterAttached("Document",
                typeof(string),
                typeof(WebBrowserExtentionsHelper),
                new UIPropertyMetadata(null, DocumentPropertyChanged));

        /// <summary>
        /// Using a DependencyProperty as the backing store for Anchor.
        /// This enables animation, styling, binding, etc...
        /// </summary>
        public static readonly DependencyProperty AnchorProperty =
            DependencyProperty.RegisterAttached("Anchor",
                typeof(string),
                typeof(WebBrowserExtentionsHelper),
                new UIPropertyMetadata(null, AnchorPropertyChanged));

        /// <summary>
        /// Using a DependencyProperty as the backing store for DocumentText.
        /// This enables animation, styling, binding, etc...
        /// </summary>
        public static readonly DependencyProperty DocumentTextProperty =
            DependencyProperty.RegisterAttached("DocumentText",
                typeof(string),
                typeof(WebBrowserExtentionsHelper),
                new UIPropertyMetadata(null, DocumentTextPropertyChanged));

        /// <summary>
        /// The three static fields below are shared by every WebBrowser using these attached
        /// properties, so the last Document or Anchor set by any browser decides what another
        /// browser navigates to.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(WebBrowserExtentionsHelper));

        // ===== Fields ==========
        public static string Document = string.Empty;
        /// <summary>
        /// Written by AnchorPropertyChanged; read by DocumentPropertyChanged to decide whether to
        /// navigate at once.
        /// </summary>
        public static string Anchor = string.Empty;
        public static string DocumentText = string.Empty;
        #endregion


        // ============================================================================================================================
        #region Properties

        public static string GetDocumentText(DependencyObject element)
        {
            return element.GetValue(DocumentTextProperty) as string;
        }

        public static void SetDocumentText(DependencyObject element, string value)
        {
            element.SetValue(DocumentTextProperty, value);
        }

        public static string GetDocument(DependencyObject element)
        {
            return element.GetValue(DocumentProperty) as string;
        }

        public static void SetDocument(DependencyObject element, string value)
        {
            element.SetValue(DocumentProperty, value);
        }

        public static string GetAnchor(DependencyObject element)
        {
            return element.GetValue(AnchorProperty) as string;
        }

        public static void SetAnchor(DependencyObject element, string value)
        {
            element.SetValue(AnchorProperty, value);
        }

        #endregion


        // ============================================================================================================================
        #region Methods

        private static void DocumentTextPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // Attached to anything other than a WebBrowser, the change is ignored instead of
            // throwing.
            var webBrowser = target as WebBrowser;
            if (webBrowser == null)
                return;

            var newValue = e.NewValue as string;
            // An empty or null text leaves the current page in place; the browser is not cleared.
            if (newValue == null || string.IsNullOrEmpty(newValue))
                return;

            webBrowser.NavigateToString(newValue);
        }


        /// <summary>
        /// Anchor property changed handler.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="e"></param>
        public static void AnchorPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // This is a direct cast, so a non-WebBrowser target throws InvalidCastException before
            // the null check is reached.
            var webBrowser = (WebBrowser)target;
            if (webBrowser == null)
                return;

            // The anchor is stored even when no document is set yet, so a later Document change
            // can use it.
            Anchor = e.NewValue as string;
            var document = GetDocument(webBrowser);
            if (!string.IsNullOrEmpty(document) && File.Exists(document) && !string.IsNullOrEmpty(Anchor))
            {
                // Example: Document "C:\help\dev.htm" and Anchor "gain" navigate to the file URI
                // with fragment "#gain".
                webBrowser.Navigate(new Uri(document + "#" + Anchor));
            }
        }


        /// <summary>
        /// A callback to each WebBrowser Element with content to browse.
        /// </summary>
        /// <param name="target">The control to set the value.</param>
        /// <param name="e">The arguments of the attached property</param>
        public static void DocumentPropertyChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            // Direct cast: a target that is not a WebBrowser throws here.
            var webBrowser = (System.Windows.Controls.WebBrowser)target;
            if (webBrowser == null)
                return;

            // True only for the first existing file ever set while the shared Document field is
            // still empty.
            bool initial = false;   // signalizes if URI was set initially

            var newValue = e.NewValue as string;

            // new value must not be empty!
            if (string.IsNullOrEmpty(newValue))
                return;

            // is it a new document path to show?
            if (File.Exists(newValue))
            {
                // initial set?
                if (string.IsNullOrEmpty(Document))
                {
                    // yes!
                    initial = true;
                }
                // The shared Document is replaced even when no navigation follows, so a later
                // Anchor change uses this path.
                Document = newValue;

                // After the first document, a new file is only shown here while no anchor is
                // stored; with an anchor set, navigation waits for the next Anchor change.
                if (initial || string.IsNullOrEmpty(Anchor))
                {
                    webBrowser.Navigate(new Uri(Document + "#" + Anchor));
                }
            }
            else
            {
                log.Debug("browser.NavigateToString(\" < h3 >< strong > File not found!</ strong ></ h3 >< br />< h4 > " + newValue + " </ i ></ h4 > \");");
                // A path that does not exist on disk shows an inline message instead of
                // navigating, and Document keeps its previous value.
                webBrowser.NavigateToString("<h3><strong>File not found!</strong></h3><br /><h4>" + newValue + "</i></h4>");
            }
        }

        #endregion
    }
}

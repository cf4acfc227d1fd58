/*
 * Chooses a cell template named by the row object's "Plugin" property and looks it up as a
 * resource from the container. Rows without that property get null, and an empty name or an
 * unresolved key yields a template without a visual tree.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using log4net;


namespace Brarivik.Model.Ui.Grid.DataTemplates
{
    internal class PluginTemplateSelector : DataTemplateSelector
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(EditorTemplateSelector));

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            GridCellData data = (GridCellData)item;

            if (data == null)
            {
                return null;
            }

            // TypeDescriptor reads properties by name at runtime, so any row type exposing a
            // "Plugin" property qualifies here.
            if (TypeDescriptor.GetProperties(data.Data)["Plugin"] == null)
                return null;

            FrameworkElement control = (FrameworkElement)container;
            if (control == null)
            {
                return new DataTemplate(typeof(string));
            }

            var pluginName = TypeDescriptor.GetProperties(data.Data)["Plugin"].GetValue(data.Data) as string;
            try
            {
                if (!string.IsNullOrEmpty(pluginName))
                {
                    // FindResource throws ResourceReferenceKeyNotFoundException for an unknown
                    // key, and the catch below handles it.
                    return (DataTemplate)control.FindResource(pluginName);
                }

                return new DataTemplate(typeof(string));


            }
            catch (ResourceReferenceKeyNotFoundException ex)
            {
                log.Warn("Plugin as resource not found!", ex);
            }
            return new DataTemplate(typeof(string));
        }
    }
}

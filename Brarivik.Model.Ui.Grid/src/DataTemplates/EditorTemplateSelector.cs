/*
 * Picks the cell editor template for a grid row by looking up a resource keyed by the row's device
 * node Id, which is the key under which EditorsHelper.CreateEditor registers templates. Missing
 * cell data or a missing node yields null. A missing container, an empty Id or an unknown key
 * yields a template without a visual tree.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using log4net;
using Brarivik.Model.Ui.Grid.Models;


namespace Brarivik.Model.Ui.Grid.DataTemplates
{
    internal class EditorTemplateSelector : DataTemplateSelector
    {
        // ============================================================================================================================
        #region Constants, statics, members and constructor

        private static readonly ILog log = LogManager.GetLogger(typeof(EditorTemplateSelector));

        #endregion

        // ============================================================================================================================
        #region Methods

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item casts to null and leads to returning no template, while an item of any
            // other type throws at this cast.
            GridCellData data = (GridCellData)item;

            if (data == null)
            {
                return null;
            }

            DeviceNode node = (DeviceNode)data.RowData.Row;

            if (node == null)
            {
                log.Warn("Device node is null!");
                return null;
            }

            FrameworkElement control = (FrameworkElement)container;

            if (control == null)
            {
                return new DataTemplate(typeof(string));
            }


            try
            {
                if (!string.IsNullOrEmpty(node.Id))
                {
                    // TryFindResource searches the element's resources and then upward through the
                    // tree and application, returning null instead of throwing when the key is
                    // absent.
                    var test = control.TryFindResource(node.Id) as DataTemplate;

                    if (test != null)
                    {
                        return test;
                    }
                    log.Error("Editor template with id '" + node.Id + "' not found in resource dictionary! Maybe that there're some errors in datamodel definition!");
                }

                // An empty Id, or a key that was not found, falls back to a template that has only
                // its data type set.
                return new DataTemplate(typeof(string));
            }
            catch (ResourceReferenceKeyNotFoundException ex)
            {
                log.Error("DataTemplate not found!", ex);
            }
            return new DataTemplate(typeof(string));
        }
        #endregion
    }
}

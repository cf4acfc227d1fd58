using System;
using System.Collections.Generic;
using Brarivik.Model.Ui.Common.Enums;
using Brarivik.Model.Ui.ConfigContainer.Models;

namespace Brarivik.Fdt2.Ui.PluginContainer.Container
{
    //
    // Summary:
    //     Provides methods, which can be used by DTM's to add or remove their Toolbar buttons.
    public class ToolbarManager
    {
        /// <summary>
        /// Every item added through AddItem is recorded here, while RemoveItem leaves this list as
        /// it is.
        /// </summary>
        private List<UiToolbarCommand> _buttons = new List<UiToolbarCommand>();
        private Model.Ui.ConfigContainer.DtmControl DtmControl { get; }

        public ToolbarManager(Model.Ui.ConfigContainer.DtmControl dtmControl)
        {
            this.DtmControl = dtmControl;
        }

        /// <summary>
        /// The item is registered on the DtmControl first and then read back by id, so the returned
        /// and recorded object is the one the control holds.
        /// </summary>
        public UiToolbarCommand AddItem(int id, EBarItemType type, System.Windows.Input.ICommand command, System.Windows.Media.ImageSource largeGlyph, string caption, bool isVisible = true, bool isEnabled = true,
            bool isChecked = false)
        {
            this.DtmControl.AddCustomToolbarItem(type, largeGlyph, caption, command, id, isVisible, isEnabled, isChecked);
            var item = this.DtmControl.GetCustomToolbarItem(id);
            this._buttons.Add(item);
            return item;
        }

        //
        // Summary:
        //     Adds a separator
        //
        // Parameters:
        //   length:
        //     Defines the length of the toolbar separator.
        //
        // Returns:
        //     Returns if successful
        public bool AddSeparator(int length = 20)
        {
            return this.DtmControl.AddToolbarSeparatorItem(length);
        }

        //
        // Summary:
        //     Removes the button with identified through a specific Id from the Toolbar
        //
        // Parameters:
        //   id:
        //     The unique id of the button in the toolbar.
        public bool RemoveItem(int id)
        {
            return this.DtmControl.RemoveCustomToolbarItem(id);
        }

        //
        // Summary:
        //     Gets the button with with a specific Id from the Toolbar
        //
        // Parameters:
        //   id:
        //     The unique id of the button in the toolbar.
        //
        // Returns:
        //     Returns the UiToolbarCommand object, or null if it could not be retrieved.
        public UiToolbarCommand GetItem(int id)
        {
            // Any exception from the control is swallowed and turned into null, so callers cannot
            // tell a missing id from a failed lookup.
            try
            {
                return this.DtmControl.GetCustomToolbarItem(id);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The count is passed on unchanged; how many items come back is decided by DtmControl.
        /// </summary>
        public List<UiToolbarCommand> GetFirstItems(int count)
        {
            return this.DtmControl.GetFirstToolbarItems(count);
        }

    }
}

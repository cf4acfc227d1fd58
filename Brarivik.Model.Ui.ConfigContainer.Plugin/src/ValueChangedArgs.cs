/*
 * Event data for IContainerUi.OnDataPointChangedByUser, carrying the GUI parameter the user
 * changed.
 */
using System;

using Brarivik.Model.DataModel;

namespace Brarivik.Model.Ui.ConfigContainer.Plugin
{
    public class ValueChangedArgs : EventArgs
    {
        #region Properties

        public IBase_GuiParameter Parameter
        {
            get;
            set;
        }

        #endregion


        #region Constructors

        public ValueChangedArgs(IBase_GuiParameter parameter)
        {
            // A null parameter throws ArgumentNullException, so a new instance starts with a
            // non-null Parameter; the public setter does not repeat this check.
            this.Parameter = parameter ?? throw new ArgumentNullException("parameter",
                                                                          "Invalid parameter from data model!");
        }

        #endregion
    }
}

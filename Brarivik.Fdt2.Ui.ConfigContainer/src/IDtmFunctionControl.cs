using System;
using System.Linq;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.Functions;
using Fdt.Interfaces;
using StandardActionId = Fdt.Dtm.Functions.StandardActionId;

namespace Brarivik.Fdt2.Ui.ConfigContainer
{
    /// <summary>
    /// Prescribes the methods of an <see cref="GuiFunction"/>.
    /// </summary>
    /// <remarks>The UI technology specific controls have to implement this interface.</remarks>
    public interface IDtmFunctionControl
    {
        #region Event overrides

        /// <summary>Is called when the GUI label of the DTM system changes.</summary>
        void OnDtmSystemGuiLabelChanged();

        /// <summary>Is called before the display of a function begins.</summary>
        /// <remarks>Initialization code before the generation of the GUI components can go here.</remarks>
        void OnDtmFunctionInit();

        /// <summary>Is called when the GUI is closed.</summary>
        /// <param name="progress">A delegate to a callback function for progress indication.</param>
        /// <param name="asyncState">An object that should be passed unchanged to the caller's callback function.</param>
        /// <remarks>Cleanup code for the function shall go here.</remarks>
        void OnDtmFunctionClose(ProgressCallback progress, object asyncState);

        /// <summary>Is called to ask DTM function if it is allowed to close.</summary>
        /// <returns><c>True</c> if it is allowed, <c>false</c> if it's not allowed.</returns>
        /// <remarks>Otherwise unhandled modified data can be hold back.</remarks>
        bool FunctionCloseAllowed();

        /// <summary>Is called when specific events are occurring.</summary>
        /// <param name="eventMessage">A message describing the specific event that occurred.</param>
        void OnDtmSpecificEventOccurred(DtmEventMessage eventMessage);

        /// <summary>Is called when a standard action was triggered.</summary>
        /// <param name="action">The id of the standard action.</param>
        void InvokeStandardAction(StandardActionId action);

        /// <summary>Is called when a custom action was triggered.</summary>
        /// <param name="actionId">The id of the custom action.</param>
        void InvokeCustomAction(int actionId);

        #endregion

        #region Custom methods

        /// <summary>
        /// Runs the action through the WPF dispatcher. With no extra arguments it is queued
        /// asynchronously at Normal priority. Set synchronously to true when the caller must wait
        /// for the action to finish. These default values are compiled into each call made through
        /// this interface, so defaults declared on an implementing class take effect only when it
        /// is called through that class type. Changing them here changes callers only once they are
        /// recompiled.
        /// </summary>
        void DispatchCall(Action action, System.Windows.Threading.DispatcherPriority priority = System.Windows.Threading.DispatcherPriority.Normal,  bool synchronously = false);

        /// <summary>Allows to attach a <see cref="GuiFunction"/> object to the current function.</summary>
        /// <param name="function">The <see cref="GuiFunction"/> to be attached.</param>
        void SetFunction(GuiFunction function);

        /// <summary>Is called when the GUIs usage mode changes from online to offline or vice-versa.</summary>
        /// <param name="allowed"><c>True</c> if online mode is allowed, <c>false</c> otherwise.</param>
        /// <param name="errorMessage">The associated error message</param>
        void OnUseOfOnlineFunctionAllowedChanged(bool allowed, string errorMessage);

        /// <summary>Is called when the GUIs communication status and/or the online mode changes.</summary>
        /// <param name="communicationAllowed"><c>True</c> if communication is established, <c>false</c> otherwise.</param>
        /// <param name="allowed"><c>True</c> if online mode is allowed, <c>false</c> otherwise.</param>
        /// <param name="errorMessage">The associated error message</param>
        void OnOnlineStateChanged(bool communicationAllowed, bool allowed, string errorMessage);
        #endregion
    }

}

/*
 * Declares what a UI control must provide to its hosting DTM GUI function: lifecycle
 * notifications, forwarded events and actions, online-state changes, and running work through a
 * WPF dispatcher.
 */
using System;
using Fdt;
using Fdt.Dtm;

using System.Windows.Threading;
using Fdt.Dtm.Functions;

namespace Brarivik.Fdt2.Ui.ConfigContainer
{
    public interface IDtmFunctionControl
    {
        void OnDtmSystemGuiLabelChanged();
        void OnDtmFunctionInit();
        /// <summary>
        /// Closing receives a ProgressCallback and an opaque asyncState object along with the
        /// request.
        /// </summary>
        void OnDtmFunctionClose(ProgressCallback progress, object asyncState);
        bool FunctionCloseAllowed();
        void OnDtmSpecificEventOccurred(DtmEventMessage eventMessage);
        void InvokeStandardAction(StandardActionId action);
        void InvokeCustomAction(int actionId);
        /// <summary>
        /// By default the action is queued at Normal priority without waiting, unless synchronously
        /// is set to true.
        /// </summary>
        void DispatchCall(Action action, DispatcherPriority priority = DispatcherPriority.Normal, bool synchronously = false);
        void SetFunction(GuiFunction function);

        void OnUseOfOnlineFunctionAllowedChanged(bool allowed, string errorMessage);
        void OnOnlineStateChanged(bool communicationAllowed, bool allowed, string errorMessage);
    }
}

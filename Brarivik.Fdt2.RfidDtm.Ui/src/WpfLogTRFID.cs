/*
 * Registers a WPF user-interface function under id 20001 that offers an open-window standard
 * action. It asks for the dataset once during initialization and again when the control is
 * created. In the second case the response is delivered to the new control's
 * CallbackLoadDataModel, which builds the control's data model from it.
 */
using Fdt;
using Fdt.Deployment;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Dtm.Functions;
using Brarivik.Fdt2.Ui.ConfigContainer;
using Brarivik.Fdt2.Ui.Messages.RequestResponse;
using log4net;

namespace Brarivik.Fdt2.RfidDtm.Ui
{
    [DtmUserInterfaceFunction(20001)]
    [DtmUserInterfaceFunctionControl(UiControlType.Wpf)]
    public class WpfLogTRFID : GuiFunction
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WpfLogTRFID));

        #region ProtectedMethods
        /// <summary>
        /// Sets the open-window action first, then sends a dataset load request and waits for it to
        /// finish.
        /// </summary>
        protected override void Initialize()
        {
            Function.SetStandardActions(new FdtList<StandardActionItem>(
                new StandardActionItem(true, StandardActionId.OpenWindow))
            );

            var requestMessage = new FdtList<DtmRequestMessage>
            {
                new DatasetLoadRequestMessage()
            };

            // No callback is given and EndSendMessages blocks until the request completes. Its
            // responses are not used here.
            var handle = DtmUiMessaging.BeginSendMessages(requestMessage, null, null, null);
            DtmUiMessaging.EndSendMessages(handle);
        }

        protected override IDtmFunctionControl CreateControl()
        {
            var control = new WpfLogTrfidControl();
            var requestMessage = new FdtList<DtmRequestMessage>
            {
                new DatasetLoadRequestMessage()
            };

            // EndSendMessages is not called here; CallbackLoadDataModel on the control does it
            // when the response arrives. The control is returned before its data model is loaded.
            DtmUiMessaging.BeginSendMessages(requestMessage, null, control.CallbackLoadDataModel, null);
            return control;
        }
        #endregion // ProtectedMethods

    }
}

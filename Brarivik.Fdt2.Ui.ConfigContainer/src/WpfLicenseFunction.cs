/*
 * Registers the licence page as a WPF user-interface function. Initialize offers only the Close
 * action, and CreateControl builds a WpfLicenseControl and immediately requests the DTM dataset,
 * routing the response to that control's CallbackLoadDataModel.
 */
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Contract.UserInterface;
using Fdt.Dtm.Functions;
using Brarivik.Fdt2.Ui.Messages.RequestResponse;
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Deployment;

using log4net;

namespace Brarivik.Fdt2.Ui.ConfigContainer
{
    [DtmUserInterfaceFunction(20)]
    [DtmUserInterfaceFunctionControl(UiControlType.UiControlTypeWpf)]
    public class WpfLicenseFunction : GuiFunction
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WpfLicenseFunction));
        #region GuiFunction members
        protected override void Initialize()
        {
            // Dtm specific initializations
            Function.SetStandardActions(new FdtList<StandardActionItem>(new StandardActionItem(true, StandardActionId.Close)));
        }

        protected override IDtmFunctionControl CreateControl()
        {
            WpfLicenseControl result = new WpfLicenseControl();


            FdtList<DtmRequestMessage> req = new FdtList<DtmRequestMessage>
            {
                new DatasetLoadRequestMessage()
            };
            // The control is returned before the response arrives, so its licence UI is
            // initialised later on the dispatcher, and until then mLicType keeps its default
            // value.
            DtmUiMessaging.BeginSendMessages(req, null, result.CallbackLoadDataModel);

            return result;
        }
        #endregion
    }
}

/*
 * Declares a WPF user interface function for the DTM framework under function id 20002. Initialize
 * lists Apply as its one standard action, and CreateControl returns a new WpfTestTRFIDControl on
 * each call.
 */
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Dtm.Functions;
using Brarivik.Fdt2.Ui.ConfigContainer;

namespace Brarivik.Fdt2.RfidDtm.Ui
{
    [DtmUserInterfaceFunction(20002)]

    [DtmUserInterfaceFunctionControl(Fdt.Deployment.UiControlType.Wpf)]

    public class WpfTestTRFID : GuiFunction
    {
        /// <summary>
        /// Performs initializations.
        /// </summary>
        protected override void Initialize()
        {
            // The list holds only the Apply item, so no other standard actions are set here.
            base.Function.SetStandardActions(new Fdt.FdtList<StandardActionItem>(
                new StandardActionItem(true, StandardActionId.Apply)));
        }

        /// <summary>
        /// Create control instance.
        /// </summary>
        protected override IDtmFunctionControl CreateControl()
        {
            return new WpfTestTRFIDControl();
        }
    } // class WpfTestTRFID
}

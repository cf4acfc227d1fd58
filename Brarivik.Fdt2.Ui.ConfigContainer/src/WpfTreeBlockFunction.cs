/*
 * Registers one WPF GUI function under several keyword attributes, so the same class serves the
 * standard, tree, cluster, slot, basic block and HMI parameter functions. Initialize offers Save
 * as the only standard action, and CreateControl supplies the WPF tree block control that
 * implements the function-control interface.
 */
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Dtm.Functions;
using Fdt.Deployment;
using Fdt.Interfaces;
using StandardActionId = Fdt.Dtm.Functions.StandardActionId;
using Fdt;
using log4net;

namespace Brarivik.Fdt2.Ui.ConfigContainer
{
    /// <summary>
    /// GUI function that shows the WPF tree block control.
    /// </summary>
    [DtmUserInterfaceFunction((int)KeyWords.Standard)]
    [DtmUserInterfaceFunction((int)KeyWords.WpfTreeBlock)]
    [DtmUserInterfaceFunction((int)KeyWords.WpfClusterBlock)]
    [DtmUserInterfaceFunction((int)KeyWords.WpfSlotBlock)]
    [DtmUserInterfaceFunction((int)KeyWords.WpfBasicBlock)]
    [DtmUserInterfaceFunction((int)KeyWords.WpfHmiParam)]
    [DtmUserInterfaceFunctionControl(UiControlType.Wpf)]
    public class WpfTreeBlockFunction : GuiFunction
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WpfTreeBlockFunction));

        protected override void Initialize()
        {
            // Register standard action handling
            Function.SetStandardActions(new FdtList<StandardActionItem>(
                   new StandardActionItem(true, StandardActionId.Save)));
        }

        /// <summary>
        /// Builds a new control on every call instead of caching one, so each call gets its own
        /// instance.
        /// </summary>
        protected override IDtmFunctionControl CreateControl()
        {
            return new WpfTreeBlockControl();
        }
    }
}

using System;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.UserInterface;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.Functions;
using log4net;

namespace Brarivik.Fdt2.Ui.ConfigContainer
{
    /// <summary>
    /// Ids of the parameter editor functions (WpfTreeBlockFunction).
    /// </summary>
    public enum KeyWords
    {
        Standard = 11,
        WpfTreeBlock = 12,
        WpfClusterBlock = 13,
        WpfSlotBlock = 14,
        WpfBasicBlock = 15,
        WpfHmiParam = 16
    }

    /// <summary>
    /// What a parameter editor function shows, by function id (the same ids as KeyWords).
    /// </summary>
    public enum EUiFunction
    {
        ParaOffline = 11,
        ParaOnline = 12,
        Ident = 13,
        Diag = 14,
        Monitor = 15,
        Force = 16
    }

    /// <summary>
    /// Base of every UI function of the DTMs. The frame hands it its UI function component
    /// (Start); the function then sets itself up (Initialize), builds its control (CreateControl),
    /// connects the control to itself and passes the frame's events on to the control.
    /// </summary>
    public abstract class GuiFunction
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(GuiFunction));

        /// <summary>The component the frame handed this function.</summary>
        public IUserInterfaceFunctionComponent GuiComponent { get; private set; }

        /// <summary>The control of this function, once started.</summary>
        public IDtmFunctionControl Control { get; private set; }

        protected IUserInterfaceFunctionController Function => GuiComponent.Function;

        protected IDtmUiMessaging DtmUiMessaging => GuiComponent.DtmUiMessaging;

        public string DtmSystemGuiLabel { get; set; } = string.Empty;

        public bool IsUIInitialized { get; set; }

        public int NumRequestedClosings { get; set; }

        public bool UseOfOnlineFunctionAllowed { get; private set; } = true;

        public bool IsCommunicationAllowed { get; private set; } = true;

        public string UseOfOnlineFunctionAllowedErrorMessage { get; private set; } = string.Empty;

        protected abstract void Initialize();

        protected abstract IDtmFunctionControl CreateControl();

        /// <summary>
        /// Starts the function for the frame: sets it up, builds its control, hands the control
        /// this function and tells it that the function is initialised. Returns the control.
        /// </summary>
        public IDtmFunctionControl Start(IUserInterfaceFunctionComponent component)
        {
            GuiComponent = component ?? throw new ArgumentNullException(nameof(component));
            Initialize();
            Control = CreateControl();
            Control.SetFunction(this);
            Control.OnDtmFunctionInit();
            return Control;
        }

        public void InvokeStandardAction(StandardActionId action) => Control?.InvokeStandardAction(action);

        public void InvokeCustomAction(int actionId) => Control?.InvokeCustomAction(actionId);

        public void OnDtmSpecificEventOccurred(DtmEventMessage eventMessage) => Control?.OnDtmSpecificEventOccurred(eventMessage);

        public bool FunctionCloseAllowed() => Control?.FunctionCloseAllowed() ?? true;

        public void Close(Fdt.ProgressCallback progress, object asyncState)
        {
            NumRequestedClosings++;
            Control?.OnDtmFunctionClose(progress, asyncState);
        }

        public void SetDtmSystemGuiLabel(string label)
        {
            DtmSystemGuiLabel = label;
            Control?.OnDtmSystemGuiLabelChanged();
        }

        /// <summary>The network state changed: whether communication and online functions are allowed.</summary>
        public void SetOnlineState(bool communicationAllowed, bool allowed, string errorMessage)
        {
            IsCommunicationAllowed = communicationAllowed;
            UseOfOnlineFunctionAllowed = allowed;
            UseOfOnlineFunctionAllowedErrorMessage = errorMessage ?? string.Empty;
            log.Debug($"Online state: communication allowed={communicationAllowed}, online functions allowed={allowed}");
            Control?.OnOnlineStateChanged(communicationAllowed, allowed, errorMessage);
            Control?.OnUseOfOnlineFunctionAllowedChanged(allowed, errorMessage);
        }
    }
}

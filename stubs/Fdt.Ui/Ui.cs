// Stand-in for the FDT 2 framework, user-interface side (not served): UI function registration, the UI function
// component and controller the frame hands a UI function, UI messaging to the DTM, standard actions and states.
using System;
using System.Windows;
using Fdt.Dtm;
using Fdt.Dtm.Functions;
using Fdt.Dtm.Ui;

namespace Fdt.Deployment
{
    public enum UiControlType
    {
        Wpf,
        UiControlTypeWpf = Wpf,
        WinForms
    }
}

namespace Fdt.Dtm.CommonComponent.Contract.Configuration
{
    using Fdt.Deployment;

    /// <summary>Registers a class as the UI function with this id (a class may carry several).</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class DtmUserInterfaceFunctionAttribute : Attribute
    {
        public DtmUserInterfaceFunctionAttribute(int functionId) { FunctionId = functionId; }
        public int FunctionId { get; }
    }

    /// <summary>Kind of control a UI function shows.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DtmUserInterfaceFunctionControlAttribute : Attribute
    {
        public DtmUserInterfaceFunctionControlAttribute(UiControlType controlType) { ControlType = controlType; }
        public UiControlType ControlType { get; }
    }
}

namespace Fdt.Dtm.Functions
{
    public enum StandardActionId
    {
        OK,
        Ok = OK,
        Cancel,
        Apply,
        Close,
        Help,
        Save,
        OpenWindow
    }

    /// <summary>A standard action button the frame shows for a UI function.</summary>
    public class StandardActionItem : FdtDatatype
    {
        public StandardActionItem(bool enabled, StandardActionId actionId)
        {
            Enabled = enabled;
            ActionId = actionId;
        }

        public bool Enabled { get; }
        public StandardActionId ActionId { get; }
    }
}

namespace Fdt.Dtm.Ui
{


    public enum UserLevel { Guest = 0, View = 1, Operator = 2, Maintenance = 3, PlanningEngineer = 4, Administrator = 5 }

    public enum ParametersSummaryState { NotAvailable, Unmodified, Modified, Inconsistent }

    public class UserInfo
    {
        public UserInfo(UserLevel level, string name = "") { Level = level; Name = name; }
        public UserLevel Level { get; }
        public string Name { get; }
    }
}

namespace Fdt.Datatypes
{
    /// <summary>Where the values a UI function shows come from.</summary>
    public enum DataSource { Internal, CachedData, Device, Filesystem }
}

namespace Fdt.Interfaces
{
    /// <summary>Something that can be closed by the frame.</summary>
    public interface IClosable
    {
        bool CloseAllowed();
    }
}

namespace Fdt.Dtm.CommonComponent.Contract.UserInterface
{
    /// <summary>Message boxes of the frame.</summary>
    public interface IFrameMessageUi
    {
        MessageBoxResult ShowMessageBox(string message, string title, MessageBoxButton buttons, MessageBoxImage image);
    }

    /// <summary>What a UI function tells the frame about itself.</summary>
    public interface IUserInterfaceFunctionController
    {
        int FunctionId { get; }
        void SetStandardActions(FdtList<StandardActionItem> actions);
        void SetParametersSummaryState(ParametersSummaryState state);
        void SetDataSource(Fdt.Datatypes.DataSource source);
        void SendCloseRequest();
    }

    /// <summary>What the frame hands a UI function: messaging, its controller, operations, frame UI and user.</summary>
    public interface IUserInterfaceFunctionComponent
    {
        Fdt.Dtm.CommonComponent.Contract.DtmOperations.IDtmUiMessaging DtmUiMessaging { get; }
        IUserInterfaceFunctionController Function { get; }
        Fdt.Dtm.CommonComponent.Contract.DtmOperations.IDtmOperationController DtmOperation { get; }
        IFrameMessageUi FrameUi { get; }
        Fdt.Dtm.CommonComponent.Contract.IDtmLogger Logger { get; }
        string DtmRootPath { get; }
        UserInfo GetUserInfo();
    }
}

namespace Fdt.Dtm.CommonComponent.Contract.DtmOperations
{
    using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;

    /// <summary>Thread an operation runs on.</summary>
    public enum DtmOperationThreadType
    {
        CurrentThread,
        BackgroundThread,
        ForegroundThread,
        MainThread,
        UI = MainThread,
        SeparatedThread,
        ThreadPool
    }

    public static class DtmUiMessagingTaskExtensions
    {
        /// <summary>Sends one message to the DTM; the task ends with the DTM's responses.</summary>
        public static System.Threading.Tasks.Task<FdtList<DtmResponseMessage>> BeginSendMessages(this IDtmUiMessaging messaging, DtmRequestMessage request)
        {
            var completion = new System.Threading.Tasks.TaskCompletionSource<FdtList<DtmResponseMessage>>();
            messaging.BeginSendMessages(new FdtList<DtmRequestMessage> { request }, null, handle =>
            {
                try
                {
                    completion.TrySetResult(messaging.EndSendMessages(handle));
                }
                catch (Exception ex)
                {
                    completion.TrySetException(ex);
                }
            }, null);
            return completion.Task;
        }
    }

    public static class DtmOperationControllerThreadExtensions
    {
        /// <summary>Starts an operation: on the current thread it runs synchronously, otherwise as the execution type says.</summary>
        public static void Start(this IDtmOperationController controller, DtmOperation operation, DtmOperationExecutionType executionType, DtmOperationThreadType threadType)
        {
            controller.Start(operation, threadType == DtmOperationThreadType.CurrentThread ? DtmOperationExecutionType.Synchronous : executionType);
        }

        public static void Start(this IDtmOperationController controller, string groupName, DtmOperation operation, DtmOperationExecutionType executionType, DtmOperationThreadType threadType)
        {
            controller.Start(groupName, operation, threadType == DtmOperationThreadType.CurrentThread ? DtmOperationExecutionType.Synchronous : executionType);
        }
    }
}

namespace Fdt.Dtm.CommonComponent.Contract.DtmOperations
{
    /// <summary>Messages from a UI function to its DTM (the DTM answers in the callback).</summary>
    public interface IDtmUiMessaging
    {
        IAsyncResult BeginSendMessages(FdtList<DtmRequestMessage> requestMessages, ProgressCallback<FdtList<DtmResponseMessage>> progress, AsyncCallback callback);
        IAsyncResult BeginSendMessages(FdtList<DtmRequestMessage> requestMessages, ProgressCallback<FdtList<DtmResponseMessage>> progress, AsyncCallback callback, object asyncState);
        FdtList<DtmResponseMessage> EndSendMessages(IAsyncResult asyncResult);
    }

}

namespace Fdt.Dtm.CommonComponent.Infrastructure.GuiComponent
{
    using Fdt.Dtm.CommonComponent.Contract;
    using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
    using Fdt.Dtm.CommonComponent.Contract.UserInterface;

    /// <summary>The frame's side of a UI function: what the frame hands the function, gathered in one object.</summary>
    public class UserInterfaceFunctionComponent : IUserInterfaceFunctionComponent
    {
        private readonly UserInfo _user;

        public UserInterfaceFunctionComponent(IDtmUiMessaging messaging, IUserInterfaceFunctionController function, IDtmOperationController operation,
            IFrameMessageUi frameUi, IDtmLogger logger, string dtmRootPath, UserInfo user)
        {
            DtmUiMessaging = messaging;
            Function = function;
            DtmOperation = operation;
            FrameUi = frameUi;
            Logger = logger;
            DtmRootPath = dtmRootPath;
            _user = user;
        }

        public IDtmUiMessaging DtmUiMessaging { get; }
        public IUserInterfaceFunctionController Function { get; }
        public IDtmOperationController DtmOperation { get; }
        public IFrameMessageUi FrameUi { get; }
        public IDtmLogger Logger { get; }
        public string DtmRootPath { get; }
        public UserInfo GetUserInfo() => _user;
    }
}

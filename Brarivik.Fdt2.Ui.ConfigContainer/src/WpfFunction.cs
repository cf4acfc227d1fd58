/*
 * Provides the WPF base control for DTM user-interface functions. It forwards state and services
 * from an attached GuiFunction, sends request messages through the DTM messaging channel, and
 * marshals their asynchronous results back onto the control's dispatcher. SetFunction must run
 * before any property that reads the function without a null check. To close, the control asks the
 * DTM for its state, stores it in _dtmState and _dtmOnlineState, and only then sets _closeRequest
 * and sends the close request; once _closeRequest is set, SetParametersSummaryState and
 * SetActionarea stop forwarding anything. Derived controls override the empty virtual hooks and
 * InvokeStandardAction to add their own behavior.
 */
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Contract.UserInterface;
using Fdt.Dtm.Functions;
using Fdt.Dtm.Ui;
using Microsoft.Win32;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using Brarivik.Fdt2.Ui.Messages.RequestResponse;
using log4net;

namespace Brarivik.Fdt2.Ui.ConfigContainer
{
    public class WpfFunction : UserControl, IDtmFunctionControl
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WpfFunction));
        /// <summary>
        /// Source of the label, flags, GUI component and messaging. It stays null until SetFunction
        /// runs, so the properties that dereference it without ?. throw a NullReferenceException
        /// before then, while GuiComponent, Function and DtmUiMessaging just return null.
        /// </summary>
        private GuiFunction _function = null;
        /// <summary>
        /// if FunctionCloseAllowed request occurred
        /// </summary>
        protected bool _closeRequest = false;
        /// <summary>
        /// the current state of the Dtm
        /// </summary>
        protected DtmState _dtmState;
        /// <summary>
        /// the current online state of the Dtm
        /// </summary>
        protected OnlineState _dtmOnlineState;
        /// <summary>
        /// the system gui label of the Dtm
        /// </summary>
        protected string DtmSystemGuiLabel
        {
            get { return _function.DtmSystemGuiLabel; }
            set { _function.DtmSystemGuiLabel = value; }
        }
        /// <summary>
        /// delayed getter for GuiComponent
        /// </summary>
        protected IUserInterfaceFunctionComponent GuiComponent { get { return _function?.GuiComponent; } }
        /// <summary>
        /// delayed getter for IUserInterfaceFunctionController
        /// </summary>
        protected IUserInterfaceFunctionController Function { get { return _function?.GuiComponent.Function; } }
        /// <summary>
        /// delayed getter for messaging
        /// </summary>
        public IDtmUiMessaging DtmUiMessaging { get { return _function?.GuiComponent.DtmUiMessaging; } }
        /// <summary>
        /// indicating whether the Ui has been initialized
        /// </summary>
        protected bool IsUiInitialized
        {
            get { return _function.IsUIInitialized; }
            set { _function.IsUIInitialized = value; }
        }
        /// <summary>
        /// indicating how many requests for closing are running actually
        /// </summary>
        protected int NumRequestedClosings
        {
            get { return _function.NumRequestedClosings; }
            set { _function.NumRequestedClosings = value; }
        }
        /// <summary>
        /// the operation controller of the Dtm
        /// </summary>
        protected IDtmOperationController DtmOperation
        {
            get { return _function.GuiComponent.DtmOperation; }
        }
        /// <summary>
        /// indicating whether the use of the online function is allowed
        /// </summary>
        protected bool UseOfOnlineFunctionAllowed
        {
            get { return _function.UseOfOnlineFunctionAllowed; }
        }
        /// <summary>
        /// indicating whether a communication is allowed
        /// </summary>
        protected bool IsCommunicationAllowed
        {
            get { return _function.IsCommunicationAllowed; }
        }
        /// <summary>
        /// the error message that should be displayed if the use of the online function is emergency stopped
        /// </summary>
        protected string UseOfOnlineFunctionAllowedErrorMessage
        {
            get { return _function.UseOfOnlineFunctionAllowedErrorMessage; }
        }

        public WpfFunction() : base()
        {
            _function = null;
        }

        protected virtual async Task ShowFrameUiError(string errorMessage)
        {
            await ShowFrameUiMessage(errorMessage, "", MessageBoxButton.OK, MessageBoxImage.Hand);
        }

        public virtual async Task<MessageBoxResult> ShowFrameUiMessage(string message, string messageTitle = "", MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage image = MessageBoxImage.Hand)
        {
            // Runs the frame's message box on a thread-pool thread, so awaiting callers do not
            // block the dispatcher while the box is open; the result is the button the user
            // picked.
            return await Task.Run(() =>
            {
                return GuiComponent.FrameUi.ShowMessageBox(message, messageTitle, buttons, image);
            });
        }

        public virtual void OnDtmSystemGuiLabelChanged()
        {
        }

        public virtual void OnDtmFunctionInit()
        {
        }

        public virtual void OnDtmFunctionClose(ProgressCallback progress, object asyncState)
        {
        }

        /// <summary>
        /// Returning true lets closing proceed by default; derived controls override this to refuse
        /// it.
        /// </summary>
        public virtual bool FunctionCloseAllowed()
        {
            return true;
        }

        public virtual void OnDtmSpecificEventOccurred(DtmEventMessage eventMessage)
        {
        }

        /// <summary>
        /// invokes a standard action
        /// </summary>
        /// <param name="action"></param>
        public virtual void InvokeStandardAction(StandardActionId action)
        {
            switch (action)
            {
                case StandardActionId.Close:
                    // A single state request. Its response refreshes the stored DTM states, which
                    // decide whether a close request is sent at all.
                    DtmRequestStateMessage stateRequest = new DtmRequestStateMessage(0, 0);
                    DtmUiMessaging.BeginSendMessages(new FdtList<DtmRequestMessage> { stateRequest }, null, (IAsyncResult handle) =>
                    {
                        try
                        {
                            // The cast assumes the first response is a state response; any other
                            // type throws InvalidCastException, which the catch below logs. An
                            // empty list yields null, which leaves the stored states unchanged.
                            DtmResponseStateMessage stateMessage = (DtmResponseStateMessage)DtmUiMessaging
                                .EndSendMessages(handle)
                                .FirstOrDefault();
                            if (stateMessage != null)
                            {
                                _dtmState = (DtmState)stateMessage.DtmState;
                                _dtmOnlineState = (OnlineState)stateMessage.DtmOnlineState;
                            }
                        }
                        catch (Exception)
                        {
                            log.Error("An error occurred when resolving DtmRequestState message!");
                        }
                        finally
                        {
                            // Runs in finally so the close decision is made even when the response
                            // failed; in that case it uses the previously stored state, which is
                            // the enum default if no response ever arrived. It is dispatched so
                            // the decision and the controller call run on the control's UI thread.
                            DispatchCall(() =>
                            {
                                // A close is requested only while the DTM is neither Offline nor
                                // Error; in those two states nothing is sent and _closeRequest
                                // stays false.
                                if (_dtmState != DtmState.Offline && _dtmState != DtmState.Error)
                                {
                                    // Set before sending so that SetParametersSummaryState and
                                    // SetActionarea calls arriving during shutdown are dropped.
                                    _closeRequest = true;
                                    Function.SendCloseRequest();
                                }
                            });
                        }
                    });
                    break;
                // Only Close has base handling; every other standard action is ignored here.
                default:
                    break;
            }
        }

        public virtual void InvokeCustomAction(int actionId)
        {
        }

        public void DispatchCall(Action action, System.Windows.Threading.DispatcherPriority priority = System.Windows.Threading.DispatcherPriority.Normal, bool synchronously = false)
        {
            // Fails immediately rather than queuing a call that would throw later on the UI
            // thread.
            if (action == null) { throw new ArgumentNullException("action"); }

            // Invoke blocks the caller until the action has run on the dispatcher, while
            // BeginInvoke only queues it and returns at once; both use the given priority.
            if (synchronously)
            {
                Dispatcher.Invoke(priority, (Action)(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        // Exceptions are logged and swallowed, so a synchronous caller never sees
                        // the action fail and a queued failure cannot crash the dispatcher loop.
                        WpfFunction.log.Error("Unhandled exception in action!", e);
                    }
                }));
            }
            else
            {
                Dispatcher.BeginInvoke(priority, (Action)(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        WpfFunction.log.Error("Unhandled exception in action!", e);
                    }
                }));
            }
        }

        /// <summary>
        /// asks the DTM to connect to its device; the answer arrives asynchronously and the
        /// online state change that follows is reported through OnOnlineStateChanged
        /// </summary>
        protected void Connect()
        {
            // Fire-and-forget: the callback only logs, so the caller learns nothing about success
            // here.
            DtmUiMessaging.BeginSendMessages(new FdtList<DtmRequestMessage> { new ConnectRequestMessage() }, null, (IAsyncResult handle) =>
            {
                try
                {
                    ConnectResponseMessage response = DtmUiMessaging.EndSendMessages(handle).FirstOrDefault() as ConnectResponseMessage;
                    // A missing response, or one of another type, is ignored silently; only a
                    // response flagged with an error is logged as a warning.
                    if (response != null && response.ErrorOccured)
                    {
                        log.Warn($"Connect failed: {response.ErrorMessage}");
                    }
                }
                catch (Exception ex)
                {
                    log.Error("An error occurred when resolving Connect message!", ex);
                }
            });
        }

        public void SetFunction(GuiFunction function)
        {
            _function = function;
        }

        /// <summary>
        /// called whenever the state of the network has changed
        /// to an online state which is encumbered with restrictions
        /// - restriction is detectable by allowed = false
        /// </summary>
        /// <param name="allowed"></param>
        /// <param name="errorMessage"></param>
        public virtual void OnUseOfOnlineFunctionAllowedChanged(bool allowed, string errorMessage)
        {
        }

        /// <summary>
        /// called whenever the state of the network has changed
        /// to an online state which can be allowed or not
        /// - allowed comm is detectable by communicationAllowed = true
        /// - allowed use of online function is detectable by allowed = true
        /// </summary>
        /// <param name="communicationAllowed"></param>
        /// <param name="allowed"></param>
        /// <param name="errorMessage"></param>
        public virtual void OnOnlineStateChanged(bool communicationAllowed, bool allowed, string errorMessage)
        {
        }

        /// <summary>
        /// exposes the specific DTM's parameter states to the Frame Application
        /// </summary>
        /// <param name="currentParameterSummaryState"></param>
        protected virtual void SetParametersSummaryState(ParametersSummaryState currentParameterSummaryState)
        {
            // Skipped entirely once a close is under way, either requested by this control or
            // counted by the attached function.
            if (!_closeRequest && NumRequestedClosings == 0)
            {
                // On the UI thread the state is forwarded at once; from any other thread it is
                // queued asynchronously, so it may land after the caller returns.
                if (Dispatcher.CheckAccess())
                {
                    Function?.SetParametersSummaryState(currentParameterSummaryState);
                }
                else
                {
                    DispatchCall(() =>
                    {
                        Function?.SetParametersSummaryState(currentParameterSummaryState);
                    });
                }
            }
        }

        /// <summary>
        /// defines the state of the dialog buttons
        /// </summary>
        /// <param name="buttonOkVisibleState"></param>
        /// <param name="buttonOkState"></param>
        /// <param name="buttonCloseState"></param>
        protected virtual void SetActionarea(bool buttonOkVisibleState, bool buttonOkState, bool buttonCloseState)
        {
            if (!_closeRequest && NumRequestedClosings == 0)
            {
                if (Dispatcher.CheckAccess())
                {
                    FdtList<StandardActionItem> standardActions = new FdtList<StandardActionItem>();
                    standardActions.Add(new StandardActionItem(buttonCloseState, StandardActionId.Close));
                    // Close is always offered; OK is added only when requested visible and the
                    // user level is above View. For example (true, false, true) at a level above
                    // View gives Close enabled plus OK disabled, while at View it gives Close
                    // alone.
                    if (buttonOkVisibleState && GuiComponent.GetUserInfo().Level > UserLevel.View)
                    {
                        standardActions.Add(new StandardActionItem(buttonOkState, StandardActionId.OK));
                    }
                    Function.SetStandardActions(standardActions);
                }
                else
                {
                    DispatchCall(() =>
                    {
                        // Re-enters this method on the UI thread, so the closing check is
                        // evaluated again when the queued call actually runs.
                        SetActionarea(buttonOkVisibleState, buttonOkState, buttonCloseState);
                    });
                }
            }
        }

        /// <summary>
        /// Queries the registry key HKLM\SOFTWARE\Brarivik\Products\{upgrade_code}
        /// for VERSION and RELEASE information.
        /// </summary>
        /// <param name="upgradeCode">The upgrade_code of the DTM</param>
        protected virtual void SetupPreliminaryVersion(string upgradeCode, Action<string, string> handler)
        {
            // Both stay empty when the key or a value is missing, and the handler still receives
            // them.
            var keyVersion = string.Empty;
            var keyPreliminary = string.Empty;

            try
            {
                log.Debug($"SetupPreliminaryVersion...");

                var key = $@"SOFTWARE\Brarivik\Products\{upgradeCode}";
                var localMachineKey = Registry.LocalMachine.OpenSubKey(key);
                if (localMachineKey != null)
                {
                    var version = localMachineKey.GetValue("Version");
                    if (version != null)
                    {
                        // Prefixes the stored value, so a Version of 2.1 becomes "V2.1".
                        keyVersion = string.Format("V{0}", version);
                    }
                    else
                    {
                        log.Warn($"Version information missing in registry key '{key}'!");
                    }
                }
                else
                {
                    log.Warn($"Registry key '{key}' not found or invalid!");
                }

                // The key is opened again independently, so Release is read even when Version was
                // missing.
                localMachineKey = Registry.LocalMachine.OpenSubKey(key);
                if (localMachineKey != null)
                {
                    var preliminary = localMachineKey.GetValue("Release");
                    if (preliminary != null)
                    {
                        // Normalised to lower case, so "Beta" and "BETA" both arrive as "beta".
                        keyPreliminary = preliminary.ToString().ToLower();
                    }
                    else
                    {
                        log.Warn($"Release or preliminary information missing in registry key '{key}'!");
                    }
                }

                // Reflects the operating system's bitness, not the running process's, and is used
                // only in the log text.
                var executionContext = Environment.Is64BitOperatingSystem ? "x64" : "x32";
                log.Info($"Initialized version informations of Dtm from registry ({executionContext}) with upgrade code '{upgradeCode}'...");
            }
            catch (Exception ex)
            {
                log.Error($"An error occurred while reading the registry keys with product upgrade code '{upgradeCode}'!", ex);
            }
            finally
            {
                // Called in finally, so it runs even after an exception. Note the argument order:
                // release text first, then version.
                if (handler != null)
                {
                    handler(keyPreliminary, keyVersion);
                }
            }
        }

        protected void InitializeUiWithBrarivikTheme()
        {
            try
            {
                log.Debug($"Initializing Ui with Brarivik CI theme...");
                // Looks for an already registered theme by name so repeated calls reuse it.
                Theme brarivikTheme = Theme.Themes.ToList().Find(x => x.Name == "BrarivikCI2");
                if (brarivikTheme == null)
                {
                    brarivikTheme = new Theme("BrarivikCI2", "DevExpress.Xpf.Themes.BrarivikCI2.v17.2", "Standard Themes")
                    {
                        AssemblyName = "DevExpress.Xpf.Themes.BrarivikCI2.v17.2, Version = 17.2.10.0, Culture = neutral, processorArchitecture = MSIL, PublicKeyToken = 2de805bc4838fee9"
                    };

                    // Registration happens only when the lookup found nothing, so the theme is
                    // registered at most once per process through this path.
                    Theme.RegisterTheme(brarivikTheme);
                }
                // Applies the theme to this control and, through DevExpress theme inheritance, to
                // its visual children.
                ThemeManager.SetTheme(this, brarivikTheme);
                log.Debug($"Brarivik CI theme registered/set.");
            }
            catch (Exception ex)
            {
                // Any failure is only logged, and the control keeps whatever theme it already had.
                log.Error("An error occurred while initializing the Brarivik theme!", ex);
            }
        }
    }
}

/*
 * Hosts a WPF view of RFID log traffic for a DTM. The control is created empty.
 * CallbackLoadDataModel receives the dataset load response and loads the database-backed module
 * model on a thread-pool operation. It then marshals InitializeUi to the UI thread, which sets up
 * resources, the toolbar handler, the ident area, the theme and the preliminary-version marker.
 * Toolbar commands toggle logging (switching it on sends a read request whose response is added to
 * the log), export the grid to CSV or clear the list. Log events from the DTM are appended only
 * while _loggingStarted is true.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent.Contract.DtmOperations;
using Fdt.Dtm.CommonComponent.Infrastructure.DtmOperations;
using Microsoft.Win32;
using Brarivik.Fdt2.RfidDtm.Trfid.Messages;
using Brarivik.Fdt2.RfidDtm.Ui.Models;
using Brarivik.Fdt2.RfidDtm.Ui.ViewModels;
using Brarivik.Fdt2.Ui.ConfigContainer;
using Brarivik.Fdt2.Ui.Messages;
using Brarivik.Fdt2.Ui.Messages.RequestResponse;
using Brarivik.Model.DataModel;
using Brarivik.Model.DataModel.DaoWrapper;
using Brarivik.Model.DataModel.Resources;
using Brarivik.Model.Ui.IdentArea;
using Brarivik.Model.Ui.Common.Enums;
using UiToolbarCommand = Brarivik.Model.Ui.ConfigContainer.Models.UiToolbarCommand;
using System.Reflection;
using log4net;

namespace Brarivik.Fdt2.RfidDtm.Ui
{
    /// <summary>
    /// Interaction logic for WpfLogTrfidControl.xaml
    /// </summary>
    public partial class WpfLogTrfidControl
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(WpfLogTrfidControl));

        /// <summary>
        /// Loaded by CallbackLoadDataModel before InitializeUi runs, because InitializeUi reads its
        /// Gui fields and database.
        /// </summary>
        private readonly CBase_Module _dataModel;
        private readonly ViewModelDebusLogger _viewModel;

        /// <summary>
        /// Set from the load response; it supplies the database file name and the module type used
        /// by the load.
        /// </summary>
        private VariableContainer _dataContainer;

        private string _dtmPath;
        private string _pathResources;
        /// <summary>
        /// Gates OnDtmSpecificEventOccurred. InitializeUi sets it to true, and the LoggingStartStop
        /// toolbar command then follows the toggle state.
        /// </summary>
        private bool _loggingStarted;
        private bool _onlineAllowed;
        /// <summary>
        /// Holds the sizer's size from before a double-click collapse so the next double click can
        /// restore it. It starts at 0, so restoring before any collapse sets the size to 0.
        /// </summary>
        private double _splitterSizeClient;
        private ResourceServer _resourceServer;

        /// <summary>
        /// default ctor
        /// </summary>
        public WpfLogTrfidControl()
        {
            // Must run before the view model is built, because IdentAreaTop is a XAML element
            // created by InitializeComponent.
            InitializeComponent();

            _dataModel = new CBase_Module();
            _viewModel = new ViewModelDebusLogger(IdentAreaTop);
            DataContext = _viewModel;
        }

        /// <summary>
        /// Initializes the user interface elements.
        /// </summary>
        private void InitializeUi()
        {
            // Skips the resource and database work when the control is shown in the designer.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                try
                {
                    // Logging is on by default, so DTM log events are accepted as soon as
                    // initialization reaches this point.
                    _loggingStarted = true;

                    //set the paths
                    _pathResources = Path.Combine(GuiComponent.DtmRootPath, "CommonResource");

                    //Anlegen der Resourcen Objekte für Texte und Adressen etc.
                    _resourceServer = new ResourceServer(_pathResources + "\\TE_RFIDRes.db", Thread.CurrentThread.CurrentUICulture);

                    _viewModel.SetLanguage(Thread.CurrentThread.CurrentUICulture);
                    // The delegate exports the grid as text into a memory stream and puts the
                    // decoded text on the clipboard. The view model decides when to call it.
                    _viewModel.Initialize(_resourceServer, () =>
                    {
                        using (var s = new MemoryStream())
                        {
                            GridViewDebusLogging.ExportToText(s);
                            Clipboard.SetText( Encoding.Default.GetString(s.ToArray()));
                        }
                    });
                    _viewModel.RegisterToolbarActionHandler(HandleToolbarActions);

                    IdentAreaTop.HeaderModuleType = _resourceServer.GetText("IDS_IDENT_HEADER_MODULE_TYPE");
                    IdentAreaTop.HeaderModuleDescription = _resourceServer.GetText("IDS_IDENT_HEADER_MODULE_DESCRIPTION");
                    // These values come from the loaded data model, so this method must run after
                    // _dataModel.Load.
                    IdentAreaTop.ModuleDescription = _dataModel.Gui.description;
                    IdentAreaTop.ModulePictureURI = _dataModel.Gui.image;
                    IdentAreaTop.ModuleType = _dataModel.Gui.name;

                    //now apply the brarivik theme to use same environment
                    InitializeUiWithBrarivikTheme();

                    //Pruefen, ob es sich um eine Preview-Version des Treiber handelt, dann Trenner einblenden
                    string szUpgradeCode = String.Empty;

                    //Create Recordset, pointing to DatabaseProperties, there is the upgrade code
                    Recordset oRstDatabaseProperties = _dataModel.mDB.Execute("Select value from Databaseproperties where id = 'UpgradeCode'");
                    // EOF means no UpgradeCode row exists, and the code then stays an empty
                    // string.
                    if (!oRstDatabaseProperties.EOF)
                    {
                        //Extract upgradecode from properties value
                        szUpgradeCode = oRstDatabaseProperties.Fields["Value"].ToString();
                    }

                    log.Debug("Found UpgradeCode " + szUpgradeCode + "...");

                    // The callback receives the build's release kind and version. Any release
                    // value other than "release" switches the preliminary marker on.
                    SetupPreliminaryVersion(
                        szUpgradeCode,
                        (release, version) =>
                        {
                            _viewModel.SetDisplayPreliminaryVersion(release != "release", version);
                            log.Info("Dtm Version " + version + " / " + release + " build");
                        }
                    );
                }
                catch (Exception ex)
                {
                    // Errors are written both to the framework logger and to log4net. Any steps
                    // after the failing one are skipped.
                    GuiComponent.Logger.LogError(this, "An error occured during initialization of log usercontrol!");
                    log.Error("An error occured during initialization of log usercontrol!", ex);
                }
            }
        }


        private void InitializeUiWithBrarivikTheme()
        {
            try
            {
                // Looks for an already registered theme by name, so the theme is registered at
                // most once even when several controls are created.
                var theme = Theme.Themes
                             .ToList()
                             .Find(x => x.Name == "BrarivikCI2");
                if (theme == null)
                {
                    theme = new Theme(
                        "BrarivikCI2",
                        "DevExpress.Xpf.Themes.BrarivikCI2.v17.2",
                        "Standard Themes",
                        null,
                        null)
                    {
                        AssemblyName = "DevExpress.Xpf.Themes.BrarivikCI2.v17.2, Version = 17.2.10.0, Culture = neutral, processorArchitecture = MSIL, PublicKeyToken = 2de805bc4838fee9",
                    };

                    //register the theme
                    Theme.RegisterTheme(theme);
                }

                // Applies the theme to this control; elements inside it inherit it.
                ThemeManager.SetTheme(this, theme);
                log.Info("Brarivik theme set for UI.");
            }
            catch (Exception ex)
            {
                // Write the exception details into the log file.
                log.Error("An error occured when initializing the Brarivik theme!", ex);
            }
        }

        private void HandleToolbarActions(object parameter)
        {
            var command = parameter as UiToolbarCommand;
            // Parameters that are not a UiToolbarCommand are ignored.
            if (command == null)
            {
                return;
            }

            switch (command.CommandAction)
            {
                case ECommandAction.LoggingStartStop:
                    _loggingStarted = command.IsChecked;
                    // A request is sent only when logging is switched on. Switching off just makes
                    // OnDtmSpecificEventOccurred drop later events.
                    if (_loggingStarted)
                    {
                        //READ empty list
                        var requestMessage = new CommandRequestMessage((byte)0xFF, new byte[] { });

                        // The response is handled by CallbackTrfidCmdRequestMsgRead, which adds it
                        // to the log.
                        DtmUiMessaging.BeginSendMessages(new FdtList<DtmRequestMessage> { requestMessage }, null, CallbackTrfidCmdRequestMsgRead, null);
                    }

                    break;

                case ECommandAction.ExportToExcel:
                    var saveFileDialog = new SaveFileDialog
                    {
                        Filter = "Comma-seperated values|*.csv",
                        FileName = string.Format("Exported_{0}-{1}-{2}-{3}{4}{5}.csv", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second),
                    };

                    // InitialDirectory is empty on a new dialog, so this falls back to the folder
                    // of the executing assembly.
                    if (!Directory.Exists(saveFileDialog.InitialDirectory))
                    {
                        saveFileDialog.InitialDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? throw new InvalidOperationException();
                    }

                    // ShowDialog returns a nullable bool, and only true (the user confirmed)
                    // starts the export.
                    if (saveFileDialog.ShowDialog() == true )
                    {
                        ExportLogEntriesToExcel(saveFileDialog.FileName);
                    }

                    break;

                case ECommandAction.ClearList:
                    _viewModel.ClearDebusLog();
                    break;
            }
        }


        /// <summary>
        /// While the left button is held and the pointer's immediate parent is the element named
        /// CommonLayOut, a move over an ElementSizer is marked handled. This keeps the sizer from
        /// receiving the move.
        /// </summary>
        private void CommonLayOut_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var dep = e.OriginalSource as DependencyObject;
                if (LayoutHelper.GetParent(dep, false).GetValue(FrameworkElement.NameProperty) as string != "CommonLayOut")
                {
                    return;
                }
                var tmp = LayoutHelper.FindParentObject<ElementSizer>(dep);
                if (tmp != null)
                {
                    e.Handled = true;
                }
            }
        }

        private void CommonLayOut_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A double click on an ElementSizer toggles its panel. For example, a size of 250 is
            // stored and set to 0, and the next double click restores 250.
            if (e.ClickCount == 2)
            {
                var tmp = LayoutHelper.FindParentObject<ElementSizer>(e.OriginalSource as DependencyObject);
                if (tmp != null)
                {
                    if (tmp.Controller.ElementSize > 0)
                    {
                        _splitterSizeClient = tmp.Controller.ElementSize;
                        tmp.Controller.ElementSize = 0;
                    }
                    else
                    {
                        tmp.Controller.ElementSize = _splitterSizeClient;
                    }
                }
                // Every double click in the layout is marked handled, whether or not it hit a
                // sizer.
                e.Handled = true;
            }
        }

        private void ExportLogEntriesToExcel(string filename)
        {
            try
            {
                // Writes the grid's rows to the chosen CSV file. Failures are only logged, and the
                // user sees no message.
                GridViewDebusLogging.ExportToCsv(filename);
            }
            catch (Exception ex)
            {
                log.Error("Error while exporting the RFID tag list to excel!", ex);
            }
        }

        #region ProtectedMethods

        public override void OnOnlineStateChanged(bool communicationAllowed, bool allowed, string errorMessage)
        {
            _onlineAllowed = allowed;
            // Connect is called only when online use is denied and an error text is given.
            if (!_onlineAllowed && !string.IsNullOrEmpty(errorMessage))
            {
                Connect();
            }
        }

        public override void OnDtmFunctionClose(ProgressCallback sender, object asyncObj)
        { }

        public override void OnUseOfOnlineFunctionAllowedChanged(bool allowed, string errorMessage)
        { }

        public override void OnDtmSpecificEventOccurred(DtmEventMessage message)
        {
            // DEBUS log adding is only done during debug session (just time and size improvement)
            if (!_loggingStarted)
            {
                // Events are dropped while logging is off, so nothing is buffered for later.
                return;
            }

            // Event messages of other types are ignored.
            var logMessage = message as TrfidLogEventMessage;
            if (logMessage != null)
            {
                // Add timestamp to trfid Debus log string only
                _viewModel.AddLogEntry((byte)logMessage.source, (byte)logMessage.destination, (byte)logMessage.cmdNb, (byte)logMessage.error, logMessage.buf, logMessage.timestampData);
            }
        }

        // Is called by framework after message asynchronous received response or when received request message respectively.
        public void CallbackLoadDataModel(IAsyncResult handle)
        {
            FdtList<DtmResponseMessage> responses;
            try
            {
                // If ending the request throws, the error is logged and nothing is loaded, so
                // InitializeUi never runs for this control.
                responses = DtmUiMessaging.EndSendMessages(handle);
            }
            catch (Exception ex)
            {
                log.Error("An error occured when receiving response message!", ex);
                return;
            }

            // The load runs asynchronously on the thread pool, which is why InitializeUi must be
            // dispatched back to the UI thread.
            var op = new DtmOperation("LoadDataModel", context =>
                {
                    // Only the first response is read, and it must be a
                    // DatasetLoadResponseMessage.
                    var message = responses.First() as DatasetLoadResponseMessage;
                    if (message != null)
                    {
                        _dataContainer = message.VarialbleContainer;
                        _dtmPath = message.PathDtm;
                        // For example, a DTM path D and a database file f.db give
                        // D\DTMresource\database\f.db.
                        string databasePath = (_dtmPath + "\\DTMresource\\database\\" + _dataContainer.DatabaseFile);
                        _dataModel.SetSourcePath(databasePath);
                        // Load attributes from database.
                        _dataModel.Load(_dataContainer.ModuleType, "", "", true);

                        // Procedure for localization                        
                        var shortLanguage = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower();
                        // Only a German UI culture selects German texts. Any other two-letter
                        // code, for example "fr", falls back to English.
                        _dataModel.SetLanguage(shortLanguage == "de" ? (byte)ELanguageCode.LNG_GERMAN : (byte)ELanguageCode.LNG_ENGLISH);

                        // UI setup is passed to the UI thread after the data model has loaded,
                        // because the ident area reads _dataModel.Gui.
                        Dispatcher.Invoke(new Action(InitializeUi));
                    }
                    else
                    {
                        GuiComponent.Logger.LogError(this, @"InvalidMessageTypeMessage in CallbackLoadDataModel");
                    }
                }
            );
            GuiComponent.DtmOperation.Start(op, DtmOperationExecutionType.ExecuteAsynchronous, DtmOperationThreadType.ThreadPool);
        }

        // Is called by framework after message asynchronous received response or when received request message respectively.
        private void CallbackTrfidCmdRequestMsgRead(IAsyncResult handle)
        {
            FdtList<DtmResponseMessage> responses;
            try
            {
                // A failure here is logged and the read response is dropped, while logging stays
                // switched on.
                responses = DtmUiMessaging.EndSendMessages(handle);
            }
            catch (Exception ex)
            {
                log.Error("An error occured when receiving read request message!", ex);
                return;
            }

            var op = new DtmOperation("AddLogEntry", context =>
            {
                // The first response is expected to be a CommandResponseMessage.
                var message = responses.First() as CommandResponseMessage;
                if (message != null)
                {
                    var encoding = new ASCIIEncoding();
                    var buf = string.Empty;
                    // A null buffer becomes an empty string; otherwise the bytes are decoded as
                    // ASCII.
                    if (message.Buffer != null)
                    {
                        buf = encoding.GetString(message.Buffer);
                    }
                    // Adds one entry from the response's message count, command number, error
                    // number and decoded text.
                    _viewModel.AddLogEntry(message.NumberOfMessages, message.CommandNumber, (byte)message.ErrorNumber, buf);
                }
                else
                {
                    GuiComponent.Logger.LogError(this, @"InvalidMessageTypeMessage in CallbackTRFIDCmdRequestMsg");
                }
            }
            );
            // Unlike the data model load, this operation is started with ExecuteSynchronous.
            GuiComponent.DtmOperation.Start(op, DtmOperationExecutionType.ExecuteSynchronous, DtmOperationThreadType.ThreadPool);
        }

        #endregion // ProtectedMethods
    }
}

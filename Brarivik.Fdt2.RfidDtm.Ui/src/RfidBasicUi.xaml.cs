/*
 * Hosts the reader user interface as a WPF control built on a shell of seven view models, which
 * becomes the binding root. After construction, Initialize must be called with an existing
 * resource directory. It sets each view model's language, initializes the shell, sends toolbar
 * commands from five view models into HandleToolbarActions, and hooks the tag-memory and
 * measurement events. Toolbar commands become OnRequestAction events for the host, and button
 * status calls are routed to the view model that owns the button. Docking and tag grid layouts are
 * kept in isolated storage, with a default snapshot written on first load and restored on reset,
 * and CleanUp and Dispose release the shell.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using log4net;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Brarivik.Fdt2.RfidDtm.Ui.Entities;
using Brarivik.Fdt2.RfidDtm.Ui.Interfaces;
using Brarivik.Fdt2.RfidDtm.Ui.Models;
using Brarivik.Fdt2.RfidDtm.Ui.ViewModels;
using Brarivik.Model.DataModel.Resources;

namespace Brarivik.Fdt2.RfidDtm.Ui
{
    public sealed partial class BasicUi : UserControl, IBasicUi, IBasicUiButtons, IDisposable
    {
        /// <summary>
        /// Four files are kept in the isolated store. The two user files are written by
        /// SaveLayoutSettings and deleted by ResetUiLayout. The two default files are only created
        /// by LoadLayoutSettings, when absent, and nothing here deletes them.
        /// </summary>
        private const string FilenameContainerSettings= "Settings2_RFIDBasic.xml";
        private const string FilenameDefaultContainerSettings = "Settings2_Default_RFIDBasic.xml";
        private const string FilenameGridSettings = "Settings2_RFIDBasicGrid.xml";
        private const string FilenameDefaultGridSettings = "Settings2_Default_RFIDBasicGrid.xml";

        /// <summary>
        /// Created once in the constructor. Every feature property, button dispatch and event
        /// hookup goes through its view models, so it must exist before any of them run.
        /// </summary>
        private readonly ViewModelShell _viewModelShell;
        /// <summary>
        /// Holds the last nonzero splitter size collapsed by a double click, so the next double
        /// click can restore it. It starts at 0 and is shared by every sizer in CommonLayOut, so
        /// expanding a sizer that was never collapsed here sets its size to 0.
        /// </summary>
        private double _splitterSizeClient;
        private string _pathResources;
        private bool _isDisposed;
        /// <summary>
        /// Found and cached on the first enable or disable call, so later calls reuse the same
        /// group without searching again.
        /// </summary>
        private AutoHideGroup _firmwareUpdateGroup;

        private static readonly ILog log = LogManager.GetLogger(typeof(BasicUi));

        #region Constructor / Initialize

        public BasicUi()
        {
            // InitializeComponent has to run before the shell is built, because ViewModelBasicTest
            // is handed the IdentTopArea element that the XAML creates.
            InitializeComponent();

            this._viewModelShell = new ViewModelShell
                (
                    new ViewModelBasicTest(this.IdentTopArea),
                    new ViewModelRfidTagActions(),
                    new ViewModelCommandBuilder(),
                    new ViewModelCommonLogger(),
                    new ViewModelHfDiagnosis(),
                    new ViewModelFirmwareUpdate(),
                    new ViewModelCommonReaderValues()
                );

            // The shell becomes the binding root for the XAML, so the bindings resolve against its
            // view model properties.
            DataContext = this._viewModelShell;
        }

        /// <summary>
        /// A missing directory throws DirectoryNotFoundException before any state changes.
        /// Otherwise the language is set on the shell and each view model, and then the shell is
        /// initialized with the path. Handlers are hooked after that, and finally the reader status
        /// headers are localized, which needs the shell's ResourceServer.
        /// </summary>
        public void Initialize(string pathToCommonResources)
        {
            if (!Directory.Exists(pathToCommonResources))
            {
                throw new DirectoryNotFoundException(pathToCommonResources);
            }

            this._pathResources = pathToCommonResources;

            // All eight SetLanguage calls read CurrentUICulture from the thread that calls
            // Initialize, so call it on the UI thread with the culture already set.
            this._viewModelShell.SetLanguage(Thread.CurrentThread.CurrentUICulture);
            this._viewModelShell.VMBasic.SetLanguage(Thread.CurrentThread.CurrentUICulture);
            this._viewModelShell.VMCommandBuilder.SetLanguage(Thread.CurrentThread.CurrentUICulture);
            this._viewModelShell.VMCommonLogger.SetLanguage(Thread.CurrentThread.CurrentUICulture);
            this._viewModelShell.VMHFDiagnosis.SetLanguage(Thread.CurrentThread.CurrentUICulture);
            this._viewModelShell.VMRFIDTags.SetLanguage(Thread.CurrentThread.CurrentUICulture);
            this._viewModelShell.VMFirmwareUpdate.SetLanguage(Thread.CurrentThread.CurrentUICulture);
            this._viewModelShell.VMCommonReaderValues.SetLanguage(Thread.CurrentThread.CurrentUICulture);
            this._viewModelShell.Initialize(this._pathResources);

            // The same handler is registered with five view models, so their toolbar buttons all
            // end up as OnRequestAction events. VMCommandBuilder and VMCommonLogger get no handler
            // here.
            this._viewModelShell.VMBasic.RegisterToolbarActionHandler(HandleToolbarActions);
            this._viewModelShell.VMRFIDTags.RegisterToolbarActionHandler(HandleToolbarActions);
            this._viewModelShell.VMHFDiagnosis.RegisterToolbarActionHandler(HandleToolbarActions);
            this._viewModelShell.VMFirmwareUpdate.RegisterToolbarActionHandler(HandleToolbarActions);
            this._viewModelShell.VMCommonReaderValues.RegisterToolbarActionHandler(HandleToolbarActions);

            // CleanUp removes these two tag-memory handlers again.
            this._viewModelShell.VMRFIDTags.OnReadTagMemory += VMRFIDTags_OnReadTAGMemory;
            this._viewModelShell.VMRFIDTags.OnWriteTagMemory += VMRFIDTags_OnWriteTAGMemory;
            this._viewModelShell.VMHFDiagnosis.MeasurementMinMax.CollectionChanged += MeasurementMinMax_CollectionChanged;

            // Language of GridView
            LocalizeColumnHeaders();

        }

        /// <summary>
        /// Raised synchronously by RaiseOnRequestAction for each forwarded toolbar command. A
        /// handler can change the args before any continue callback reads them.
        /// </summary>
        public event EventHandler<ActionRequestEventArgs> OnRequestAction;

        /// <summary>
        /// Handles the docking layout and the grid layout in the same way, each on its own. If the
        /// user file exists it is restored. If not, and no default file exists, the current layout
        /// is saved as the default. Otherwise the default is restored. On a first run with an empty
        /// store, both defaults are written and nothing is restored. Any exception is logged and
        /// swallowed, so the docking layout may already be restored when the grid step fails.
        /// </summary>
        public void LoadLayoutSettings()
        {
            try
            {
                // The store is scoped to the assembly and the machine, so every user of the
                // machine shares the same layout files.
                using (IsolatedStorageFile configPath = IsolatedStorageFile.GetStore(IsolatedStorageScope.Assembly | IsolatedStorageScope.Machine, null, null))
                {
                    // The file names are read once, and every later decision in this method uses
                    // this snapshot.
                    var list = new System.Collections.Generic.List<string>();

                    list.AddRange(configPath.GetFileNames());

                    // The user file is present only after SaveLayoutSettings ran and no
                    // ResetUiLayout deleted it since.
                    if (list.Contains(FilenameContainerSettings))
                    {
                        // Load the layout from the file container, if provided as file.
                        using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(FilenameContainerSettings, FileMode.Open, configPath))
                        {
                            this.DockManager.RestoreLayoutFromStream(stream);
                        }

                    }
                    else
                    {
                        // Initially save the docking layout as settings file if this settings file doesn't exist. 
                        // The saved file will be loaded on the next startup when all layout configs were reset.
                        if (!list.Contains(FilenameDefaultContainerSettings))
                        {
                            // FileMode.Create overwrites any file of that name. Because this step
                            // runs before any user layout is restored, the default captures the
                            // layout defined in the XAML.
                            using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(FilenameDefaultContainerSettings, FileMode.Create, configPath))
                            {
                                this.DockManager.SaveLayoutToStream(stream);
                            }
                        }
                        else
                        {
                            // Load the default layout
                            using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(FilenameDefaultContainerSettings, FileMode.Open, configPath))
                            {
                                this.DockManager.RestoreLayoutFromStream(stream);
                            }
                        }
                    }

                    // The grid layout is checked apart from the docking layout, so the two can
                    // fall back to their defaults on their own.
                    if (list.Contains(FilenameGridSettings))
                    {
                        using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(FilenameGridSettings, FileMode.Open, configPath))
                        {
                            this.GridTags.RestoreLayoutFromStream(stream);
                        }
                        
                    }
                    else
                    {
                        // Initially save the grid layout if this settings file doesn't exist.
                        // The saved file will be loaded on the next startup when all layout config was reset.
                        if (!list.Contains(FilenameDefaultGridSettings))
                        {
                            using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(FilenameDefaultGridSettings, FileMode.Create, configPath))
                            {
                                this.GridTags.SaveLayoutToStream(stream);
                            }
                        }
                        else
                        {
                            // Load the default layout.
                            using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(FilenameDefaultGridSettings, FileMode.Open, configPath))
                            {
                                this.GridTags.RestoreLayoutFromStream(stream);
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // A failed restore only leaves the current on-screen layout in place. The caller
                // sees no exception.
                log.Error("Failed to restore docking and grid layout settings or save a default layout from them!", ex);
            }

        }

        /// <summary>
        /// Overwrites both user files with the current layouts. They take effect on the next
        /// LoadLayoutSettings. If the grid save fails, the docking file has already been written.
        /// Errors are logged and swallowed.
        /// </summary>
        public void SaveLayoutSettings()
        {
            try
            {
                using (IsolatedStorageFile configPath = IsolatedStorageFile.GetStore(IsolatedStorageScope.Assembly | IsolatedStorageScope.Machine, null, null))
                {
                    using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(FilenameContainerSettings, FileMode.Create, configPath))
                    {
                        this.DockManager.SaveLayoutToStream(stream);
                    }

                    using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(FilenameGridSettings, FileMode.Create, configPath))
                    {
                        this.GridTags.SaveLayoutToStream(stream);
                    }
                }
            }
            catch (Exception ex)
            {
                log.Error("Failed to save the grid layout!", ex);
            }

        }

        /// <summary>
        /// Has no try block, so storage and restore errors reach the caller. The user files are
        /// deleted first, so the next LoadLayoutSettings falls back to the defaults. The defaults
        /// are then restored at once. If a default file does not exist, that part of the current
        /// layout stays as it is on screen.
        /// </summary>
        public void ResetUiLayout()
        {
            using (IsolatedStorageFile configPath = IsolatedStorageFile.GetStore(IsolatedStorageScope.Assembly | IsolatedStorageScope.Machine, null, null))
            {
                var list = new System.Collections.Generic.List<string>();

                list.AddRange(configPath.GetFileNames());

                if (list.Contains(FilenameContainerSettings))
                {
                    configPath.DeleteFile(FilenameContainerSettings);
                }

                if (list.Contains(FilenameGridSettings))
                {
                    configPath.DeleteFile(FilenameGridSettings);
                }

                if (list.Contains(FilenameDefaultContainerSettings))
                {
                    // Load the default layout
                    using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(FilenameDefaultContainerSettings, FileMode.Open, configPath))
                    {
                        this.DockManager.RestoreLayoutFromStream(stream);
                    }
                }

                if (list.Contains(FilenameDefaultGridSettings))
                {
                    using (IsolatedStorageFileStream stream = new IsolatedStorageFileStream(FilenameDefaultGridSettings, FileMode.Open, configPath))
                    {
                        this.GridTags.RestoreLayoutFromStream(stream);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false for an empty tag list and for any error, which is logged. The header comes
        /// from the first tag, and each tag gives one semicolon-separated line. The lines are
        /// joined with Environment.NewLine and have no trailing newline, so two tags give three
        /// lines. An existing file of that name is overwritten.
        /// </summary>
        public bool ExportTaglistToCsv(string filename)
        {
            try
            {
                // Checked before First is called, because First would throw on an empty sequence.
                if (!this._viewModelShell.VMRFIDTags.RfidTags.Any())
                {
                    return false;
                }

                var header = this._viewModelShell.VMRFIDTags.RfidTags.First().ToCsvHeaderString(";");
                var tags = this._viewModelShell.VMRFIDTags.RfidTags.Select(x => x.ToCsvString(";")).ToList();

                // The header goes in front of the tag lines, so it is the first line of the file.
                tags.Insert(0, header);

                var result = string.Join(Environment.NewLine, tags);

                 File.WriteAllText(filename, result);

                 return true;
            }
            catch (Exception ex)
            {
                log.Error("Error while exporting the RFID tag list!", ex);
                return false;
            }
        }

        /// <summary>
        /// Gets a reference to the DTM's resource server.
        /// </summary>
        public IResourceServer ResourceServer => this._viewModelShell.ResourceServer;

        /// <summary>
        /// Passed straight to the basic view model, which decides how the preliminary marker and
        /// its text are shown.
        /// </summary>
        public void SetPreliminaryVersion(bool enable, string additionalText)
        {
            this._viewModelShell.VMBasic.SetDisplayPreliminaryVersion(enable, additionalText);
        }

        #endregion  // Constructor / Initialize

        #region Private Methods

        /// <summary>
        /// Only columns currently visible in GridViewReaderStatus are relabelled. Each
        /// HeaderCaption, as a string, is used as the resource key for GetText. Hidden columns keep
        /// their original header.
        /// </summary>
        private void LocalizeColumnHeaders()
        {
            // telegram reader status
            foreach (var item in GridViewReaderStatus.VisibleColumns)
            {
                item.Header = this.ResourceServer.GetText(item.HeaderCaption.ToString());
            }
        }

        /// <summary>
        /// PowerSupply is shown only when isQ300 is true, and IoStatus only when it is false. A
        /// column missing from VisibleColumns is skipped without error.
        /// </summary>
        private void HideColumns(bool isQ300)
        {
            // determine columns that are available for displaying depending on the reader type
            var itemTemp = GridViewReaderStatus.VisibleColumns.FirstOrDefault(x => x.FieldName == "PowerSupply");
            if (itemTemp != null)
            {
                itemTemp.Visible = isQ300;
            }

            itemTemp = GridViewReaderStatus.VisibleColumns.FirstOrDefault(x => x.FieldName == "IoStatus");
            if (itemTemp != null)
            {
                itemTemp.Visible = !isQ300;
            }
        }

        /// <summary>
        /// Single throws when no group, or more than one, has this name. The exception is logged
        /// and the visibility stays unchanged. Collapsed removes the group from layout as well as
        /// hiding it.
        /// </summary>
        public void DisableFirmwareUpdateFeature()
        {
            try
            {
                if (this._firmwareUpdateGroup == null)
                {
                    this._firmwareUpdateGroup = this.DockManager.AutoHideGroups.Single(x => x.Name == "AutoHideFirmwareUpdate");
                }

                this._firmwareUpdateGroup.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                log.Error("An error occured while disabling the firmware update feature!", ex);
            }
        }

        /// <summary>
        /// Mirrors DisableFirmwareUpdateFeature and shares its cached group. A lookup failure here
        /// is also only logged.
        /// </summary>
        public void EnableFirmwareUpdateFeature()
        {
            try
            {
                if (this._firmwareUpdateGroup == null)
                {
                    this._firmwareUpdateGroup = this.DockManager.AutoHideGroups.Single(x => x.Name == "AutoHideFirmwareUpdate");
                }

                this._firmwareUpdateGroup.Visibility = Visibility.Visible;
            }
            catch (Exception ex)
            {
                log.Error("An error occured while enabling the firmware update feature!", ex);
            }
        }

        /// <summary>
        /// Forwards to the shell's IsEnabled. Because it hides UIElement.IsEnabled, code that uses
        /// this control through a UIElement reference still gets the WPF property, not this one.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return this._viewModelShell.IsEnabled;
            }

            set
            {
                this._viewModelShell.IsEnabled = value;
            }
        }

        /// <summary>
        /// Only the reader status columns change. No view model is told the reader type here.
        /// </summary>
        public void SetReaderType(bool isQ300)
        {
            HideColumns(isQ300);
        }

        /// <summary>
        /// This and the next two properties pass straight through to IdentTopArea, so the control
        /// holds no copy of these values.
        /// </summary>
        public string ModuleType
        {
            get { return this.IdentTopArea.ModuleType; }
            set { this.IdentTopArea.ModuleType = value; }
        }

        public string ModuleDescription
        {
            get { return this.IdentTopArea.ModuleDescription; }
            set { this.IdentTopArea.ModuleDescription = value; }
        }

        public string ModulePictureURI
        {
            get { return this.IdentTopArea.ModulePictureURI; }
            set { this.IdentTopArea.ModulePictureURI = value; }
        }

        /// <summary>
        /// Detaches the two tag-memory handlers added in Initialize before the shell cleans up its
        /// view models.
        /// </summary>
        public void CleanUp()
        {
            this._viewModelShell.VMRFIDTags.OnReadTagMemory -= VMRFIDTags_OnReadTAGMemory;
            this._viewModelShell.VMRFIDTags.OnWriteTagMemory -= VMRFIDTags_OnWriteTAGMemory;
            this._viewModelShell.CleanUp();
        }

        /// <summary>
        /// These six properties expose the shell's view models through feature interfaces, so
        /// callers work with the same instances that the XAML binds to.
        /// </summary>
        public IFeatureLogView LogView => this._viewModelShell.VMCommonLogger;

        public IFeatureBasic BasicFunctions => this._viewModelShell.VMBasic;

        public IFeatureRfidTagActions RfidTagActions => this._viewModelShell.VMRFIDTags;

        public IFeatureFirmwareUpdate FirmwareUpdate => this._viewModelShell.VMFirmwareUpdate;

        public IFeatureHfDiagnosis HfDiagnosis => this._viewModelShell.VMHFDiagnosis;

        public IFeatureReaderCommonValues ReaderCommonInformations => this._viewModelShell.VMCommonReaderValues;

        #endregion	// Private Methods

        #region Button - Get / Set Status

        /// <summary>
        /// Routes each button to the view model that owns it. The grouping must match
        /// SetButtonStatus, or a status set through one view model would be read from another. A
        /// button value in no group throws ArgumentOutOfRangeException.
        /// </summary>
        public bool GetButtonStatus(ERfidBasicButton button, ERfidBasicButtonProperty property)
        {
            switch (button)
            {
                case ERfidBasicButton.ReadTagMemory:
                case ERfidBasicButton.WriteTagMemory:
                case ERfidBasicButton.PasswordAccess:
                case ERfidBasicButton.PollTag:
                case ERfidBasicButton.PollAllTags:
                case ERfidBasicButton.ClearPolledTagsFromReader:
                case ERfidBasicButton.WriteTagMemoryIncrement:
                case ERfidBasicButton.WriteTagMemoryDecrement:
                    return this._viewModelShell.VMRFIDTags.GetButtonStatus(button, property);

                case ERfidBasicButton.StartStopHfDiagnosis:
                    return this._viewModelShell.VMHFDiagnosis.GetButtonStatus(button, property);

                case ERfidBasicButton.StartStopContinousReadingCommonValues:
                case ERfidBasicButton.ReadDeviceInformationsCommonValues:
                    return this._viewModelShell.VMCommonReaderValues.GetButtonStatus(button, property);

                case ERfidBasicButton.SwitchToPollOrReportMode:
                case ERfidBasicButton.TriggerStartStop:
                case ERfidBasicButton.FactoryReset:
                case ERfidBasicButton.PowerReset:
                case ERfidBasicButton.ReaderStatusReset:
                case ERfidBasicButton.ConfigureTagContentToTransmit:
                    return this._viewModelShell.VMBasic.GetButtonStatus(button, property);

                default:
                    throw new ArgumentOutOfRangeException("button", button, null);
            }
        }

        /// <summary>
        /// Uses the same button-to-view-model grouping as GetButtonStatus. Unknown buttons throw
        /// instead of being ignored.
        /// </summary>
        public void SetButtonStatus(ERfidBasicButton button, ERfidBasicButtonProperty property, bool enable)
        {
            switch (button)
            {
                case ERfidBasicButton.ReadTagMemory:
                case ERfidBasicButton.WriteTagMemory:
                case ERfidBasicButton.PasswordAccess:
                case ERfidBasicButton.PollTag:
                case ERfidBasicButton.PollAllTags:
                case ERfidBasicButton.ClearPolledTagsFromReader:
                case ERfidBasicButton.WriteTagMemoryIncrement:
                case ERfidBasicButton.WriteTagMemoryDecrement:

                    this._viewModelShell.VMRFIDTags.SetButtonStatus(button, property, enable);
                    break;

                case ERfidBasicButton.StartStopHfDiagnosis:
                    this._viewModelShell.VMHFDiagnosis.SetButtonStatus(button, property, enable);
                    break;

                case ERfidBasicButton.StartStopContinousReadingCommonValues:
                case ERfidBasicButton.ReadDeviceInformationsCommonValues:
                    this._viewModelShell.VMCommonReaderValues.SetButtonStatus(button, property, enable);
                    break;
                
                case ERfidBasicButton.SwitchToPollOrReportMode:
                case ERfidBasicButton.TriggerStartStop:
                case ERfidBasicButton.FactoryReset:
                case ERfidBasicButton.PowerReset:
                case ERfidBasicButton.ReaderStatusReset:
                case ERfidBasicButton.ConfigureTagContentToTransmit:

                    this._viewModelShell.VMBasic.SetButtonStatus(button, property, enable);
                    break;

                default:
                    throw new ArgumentOutOfRangeException("button", button, null);
            }
        }

        /// <summary>
        /// Builds one args object, raises OnRequestAction, and then passes the same object to
        /// continueCallback. The callback runs even when nobody is subscribed. Every call in this
        /// class leaves continueCallback null.
        /// </summary>
        private void RaiseOnRequestAction(ERfidBasicCommandAction action, bool isChecked, object data, int customActionId, Action<ActionRequestEventArgs> continueCallback = null)
        {
            ActionRequestEventArgs args = new ActionRequestEventArgs
            {
                Action = action,
                IsChecked = isChecked,
                Data = data,
                CustomActionId = customActionId
            };

            OnRequestAction?.Invoke(this, args);

            continueCallback?.Invoke(args);
        }

        #endregion	// Button - Get / Set Status

        #region UI Callbacks

        private void SetupRfidTagsUi()
        {
            // Subscribe to the event that is raised on column visibility change.
            DependencyPropertyDescriptor.FromProperty(GridViewBase.VisibleColumnsProperty, typeof(GridViewBase)).AddValueChanged(GridTags.View, GridTags_VisibleColumnsChanged);
        }

        /// <summary>
        /// Rebuilds every x-axis label on each change, whatever kind of change it is. Adding a
        /// third measurement clears the axis and adds three labels, one per item in collection
        /// order.
        /// </summary>
        private void MeasurementMinMax_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Process this event and add all measurement logs into the labels on the x axis.
            this.HfDiagram.AxisX.CustomLabels.Clear();

            foreach (var item in this._viewModelShell.VMHFDiagnosis.MeasurementMinMax)
            {
                this.HfDiagram.AxisX.CustomLabels.Add(new CustomAxisLabel(item.Argument, item.ArgumentInfo));
            }
        }

        /// <summary>
        /// Only marks tag operations as active when a tag is focused. Nothing in this class sets
        /// the flag back to false.
        /// </summary>
        private void VMRFIDTags_OnReadTAGMemory(object sender, TagActionRequestEventArgs e)
        {
            if (this._viewModelShell.VMRFIDTags.FocusedTag != null)
            {
                this._viewModelShell.VMRFIDTags.TagOperationsActive = true;
            }
        }

        /// <summary>
        /// Works the same way as the read handler, so a write without a focused tag leaves the flag
        /// unchanged.
        /// </summary>
        private void VMRFIDTags_OnWriteTAGMemory(object sender, TagActionRequestEventArgs e)
        {
            if (this._viewModelShell.VMRFIDTags.FocusedTag != null)
            {
                this._viewModelShell.VMRFIDTags.TagOperationsActive = true;
            }
        }

        private void GridTags_CurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            // A null item or a non-RfidTag row ends the handler at once.
            var tag = e.NewItem as RfidTag;
            if (tag == null)
            {
                return;
            }

            if (tag.TIDProperties?.Model == null)
            {
                var properties = this._viewModelShell.VMRFIDTags.FocusedTag;
            }
        }

        /// <summary>
        /// Every change to the visible columns sets all columns back to visible, so the user cannot
        /// hide a tag grid column.
        /// </summary>
        private void GridTags_VisibleColumnsChanged(object sender, EventArgs e)
        {
            // Ensure the column visibility can never be disabled.
            foreach (var item in GridTags.Columns)
            {
                item.Visible = true;
            }
        }

        /// <summary>
        /// Numbers rows by their on-screen position. The list index is turned into a row handle,
        /// then into a visible index, and 1 is added. After sorting, the row shown first gets 1
        /// whatever its list position.
        /// </summary>
        private void GridTags_CustomUnboundColumnData(object sender, GridColumnDataEventArgs e)
        {
            // Catch callback if the index entry has to be fetched
            if (e.IsGetData)
            {
                e.Value = this.GridTags.GetRowVisibleIndexByHandle(this.GridTags.GetRowHandleByListIndex(e.ListSourceRowIndex)) + 1;
            }
        }

        /// <summary>
        /// The VisibleColumns hook is set up here, in the Loaded handler, not in the constructor.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetupRfidTagsUi();
        }

        /// <summary>
        /// While the left button is held, a move over an ElementSizer whose parent is named
        /// CommonLayOut is marked handled, so those sizers cannot be dragged. Their size then
        /// changes only through the double click below.
        /// </summary>
        private void CommonLayOut_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                var clientObject = e.OriginalSource as DependencyObject;
                if (LayoutHelper.GetParent(clientObject, false).GetValue(NameProperty) as String != "CommonLayOut")
                    return;
                if (LayoutHelper.FindParentObject<ElementSizer>(clientObject) != null)
                    e.Handled = true;
            }
        }

        /// <summary>
        /// A double click on a sizer switches it between collapsed and its remembered size. With a
        /// size of 200, the first double click stores 200 and sets 0, and the next sets 200 again.
        /// Any double click, even off a sizer, is marked handled.
        /// </summary>
        private void CommonLayOut_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {
                var sizer = LayoutHelper.FindParentObject<ElementSizer>(e.OriginalSource as DependencyObject);
                if (sizer != null)
                {
                    if (sizer.Controller.ElementSize > 0)
                    {
                        _splitterSizeClient = sizer.Controller.ElementSize;
                        sizer.Controller.ElementSize = 0;
                    }
                    else
                        sizer.Controller.ElementSize = _splitterSizeClient;
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Only the IconLog column is filled here. It takes the image of the log entry at the same
        /// list index, so LogEntries must be the list the grid is bound to.
        /// </summary>
        private void GridLogger_CustomUnboundColumnData(object sender, GridColumnDataEventArgs e)
        {
            // Catch callback if the index entry has to be fetched
            if (e.Column.FieldName == "IconLog")
            {
                if (e.IsGetData)
                {
                    LogEntry logEntry = this._viewModelShell.VMCommonLogger.LogEntries[ e.ListSourceRowIndex];
                    e.Value = logEntry.Image;
                }
            }
        }
        #endregion // UI Callbacks

        #region Toolbar Actions

        /// <summary>
        /// Anything that is not a UiToolbarCommand is ignored. Most actions go out with no data and
        /// custom id 0. PollAll first copies its checked state into CommonOperationsActive.
        /// SwitchModeReportOrPolling also sends the checked state as data. Custom also sends its
        /// command id. Any other action is logged and throws back into the calling view model.
        /// </summary>
        private void HandleToolbarActions(object parameter)
        {
            var data = parameter as UiToolbarCommand;

            // Ignore invalid data
            if (data == null)
            {
                return;
            }

            switch (data.CommandAction)
            {
                case ERfidBasicCommandAction.TriggerStartStop:
                case ERfidBasicCommandAction.PollSelected:
                case ERfidBasicCommandAction.Flush:
                case ERfidBasicCommandAction.ExportToExcel:
                case ERfidBasicCommandAction.TransponderPersonalization:
                case ERfidBasicCommandAction.PasswordAccess:
                case ERfidBasicCommandAction.ReaderGetStatus:
                case ERfidBasicCommandAction.ReaderGetVersion:
                case ERfidBasicCommandAction.ReaderPowerReset:
                case ERfidBasicCommandAction.ReaderResetStatus:
                case ERfidBasicCommandAction.StartStopHfDiagnosis:
                case ERfidBasicCommandAction.StartStopDebusLogging:
                case ERfidBasicCommandAction.ExportDebusLogToExcel:
                case ERfidBasicCommandAction.ReaderFactoryReset:
                case ERfidBasicCommandAction.DtmHelp:
                case ERfidBasicCommandAction.ReadDeviceInformationsFirmwareUpdate:
                case ERfidBasicCommandAction.UpdateRfidFirmware:
                case ERfidBasicCommandAction.SelectUhfFirmwareFile:
                case ERfidBasicCommandAction.ResetDockingUiAndGridLayout:
                case ERfidBasicCommandAction.SaveDockingAndGridLayout:
                case ERfidBasicCommandAction.ReadDeviceInformationsCommonValues:
                case ERfidBasicCommandAction.StartStopContinousReadingCommonValues:
                    RaiseOnRequestAction(data.CommandAction, data.IsChecked, null, 0);
                    break;

                case ERfidBasicCommandAction.PollAll:
                    this._viewModelShell.VMRFIDTags.CommonOperationsActive = data.IsChecked;
                    RaiseOnRequestAction(data.CommandAction, data.IsChecked, null, 0);
                    break;

                case ERfidBasicCommandAction.SwitchModeReportOrPolling:
                    RaiseOnRequestAction(data.CommandAction, data.IsChecked, data.IsChecked, 0);
                    break;

                // Custom action toolbar buttons
                case ERfidBasicCommandAction.Custom:
                    RaiseOnRequestAction(data.CommandAction, data.IsChecked, data.IsChecked, data.CustomCommandID);
                    break;

                default:
                    log.Error("Invalid command!");
                    throw new ArgumentOutOfRangeException("parameter", "Invalid command!");
            }
        }
        #endregion // Toolbar Actions

        #region IDisposable

        /// <summary>
        /// The flag makes repeated calls do nothing. The shell is disposed only on the disposing
        /// path. The class has no finalizer, so that path is the only one used.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!this._isDisposed)
            {
                if (disposing)
                {
                    this._viewModelShell?.Dispose();
                }

                this._isDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion // IDisposable

        // Formats date/time columns cells with specified format
        private void DataControlBase_OnAutoGeneratingColumn(object sender, AutoGeneratingColumnEventArgs e)
        {
            // Only plain DateTime columns get the mask, so DateTime? columns keep the default
            // formatting. Values are shown with a 24-hour clock and three digits of milliseconds.
            if (e.Column.FieldType != typeof(DateTime)) 
                return;
            e.Column.EditSettings = new DateEditSettings()
            {
                MaskType = MaskType.DateTime,
                MaskUseAsDisplayFormat = true,
                Mask = "yyyy-MM-dd HH:mm:ss.fff"
            };
        }
    }
}

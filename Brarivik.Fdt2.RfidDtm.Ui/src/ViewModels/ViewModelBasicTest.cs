/*
 * Builds and maintains the toolbar model for an RFID basic test view and the localized header
 * texts shown in an optional ident area. The resource server passed to Initialize must be set
 * before any toolbar build, because BuildToolbar reads every caption from it.
 * RegisterToolbarActionHandler stores the handler and rebuilds the toolbar, because commands
 * capture the handler when they are constructed. Custom RFID information entries are kept as
 * sub-items of the configure-message command, so each rebuild or CleanUp discards them. Button
 * state queries and updates go through the command fields filled by the latest build, so these
 * calls need a built toolbar.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using log4net;
using Brarivik.Fdt2.RfidDtm.Ui.Helpers;
using Brarivik.Fdt2.RfidDtm.Ui.Models;
using Brarivik.Model.DataModel.Resources;
using Brarivik.Model.Ui.BaseViewModel;
using Brarivik.Model.Ui.IdentArea;

namespace Brarivik.Fdt2.RfidDtm.Ui.ViewModels
{
    internal class ViewModelBasicTest : BaseViewModel, IFeatureBasic, IBasicUiButtons
    {
        /// <summary>
        /// One logger shared by all instances; it records warnings for rejected ids and missing
        /// entries, and debug traces of state changes.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(ViewModelBasicTest));

        #region fields

        /// <summary>
        /// Set only by the constructor that takes an ident area and left null otherwise; every use
        /// below checks it for null first.
        /// </summary>
        private readonly IViewIdentArea _viewIdent;
        /// <summary>
        /// Captured by value in each command that BuildToolbar creates. Replacing it has no effect
        /// on existing commands until the toolbar is rebuilt. The two toggle handlers read the
        /// field itself when clicked.
        /// </summary>
        private Action<object> _actionHandlerToolbar;
        private string _headerModuleType;
        private string _headerModuleDescription;
        private string _mainToolbarCaption;
        /// <summary>
        /// Parent of the custom RFID entries. It is null before the first build and after
        /// ClearToolbar, and only AddCustomRfidInformation and ClearCustomRfidInformations check
        /// for that.
        /// </summary>
        private UiToolbarCommand _toolbarConfigMessageDataCommand;
        /// <summary>
        /// Group parent whose sub-items are the power, factory and status reset commands.
        /// </summary>
        private UiToolbarCommand _toolbarResetRfidReader;
        private UiToolbarCommand _commandDtmHelp;
        private UiToolbarCommand _commandTriggerStartStop;
        private UiToolbarCommand _commandSwitchModePollingReport;
        private UiToolbarCommand _commandReaderPowerReset;
        private UiToolbarCommand _commandReaderFactoryReset;
        private UiToolbarCommand _commandReaderStatusReset;
        private UiToolbarCommand _commandResetDockingAndGridLayout;
        private UiToolbarCommand _commandSaveDockingAndGridLayout;
        /// <summary>
        /// Stays null until Initialize; BuildToolbar and SetDisplayPreliminaryVersion depend on it
        /// being set.
        /// </summary>
        private IResourceServer _resourceServer;

        #endregion

        #region dependency properties

        /// <summary>
        /// Registered with a null default; the parameterless constructor assigns an empty
        /// collection so the toolbar code never iterates null. GetValue and SetValue come from the
        /// base class.
        /// </summary>
        public static readonly DependencyProperty ToolbarItemsProperty =
            DependencyProperty.Register("ToolbarItems", typeof(ObservableCollection<UiToolbarCommand>), typeof(ViewModelBasicTest), new PropertyMetadata(null));

        public ObservableCollection<UiToolbarCommand> ToolbarItems
        {
            get { return (ObservableCollection<UiToolbarCommand>)GetValue(ToolbarItemsProperty); }
            set { SetValue(ToolbarItemsProperty, value); }
        }

        #endregion

        #region notification properties

        public string MainToolbarCaption
        {
            get { return _mainToolbarCaption; }
            set { SetProperty(ref _mainToolbarCaption, value); }
        }

        public string HeaderModuleType
        {
            get { return _headerModuleType; }
            set { SetProperty(ref _headerModuleType, value); }
        }

        public string HeaderModuleDescription
        {
            get { return _headerModuleDescription; }
            set { SetProperty(ref _headerModuleDescription, value); }
        }

        #endregion

        /// <summary>
        /// Every other constructor chains here, so ToolbarItems always exists before any build or
        /// clear.
        /// </summary>
        public ViewModelBasicTest()
        {
            ToolbarItems = new ObservableCollection<UiToolbarCommand>();
            SetLanguage(Thread.CurrentThread.CurrentUICulture);
        }
        /// <summary>
        /// A null ident area is accepted and simply leaves _viewIdent null. A non-null one has its
        /// module type, description and picture blanked until other code fills them.
        /// </summary>
        public ViewModelBasicTest(IViewIdentArea identArea) : this()
        {
            if (identArea != null)
            {
                _viewIdent = identArea;
                _viewIdent.ModuleType = string.Empty;
                _viewIdent.ModuleDescription = string.Empty;
                _viewIdent.ModulePictureURI = string.Empty;
            }
        }
        /// <summary>
        /// Rejects a null server, loads the three header texts, copies the two module headers to
        /// the ident area if one exists, and builds the toolbar. If no handler has been registered
        /// yet, the commands built here get a null handler until RegisterToolbarActionHandler
        /// rebuilds them.
        /// </summary>
        public void Initialize(IResourceServer resourceServer)
        {
            _resourceServer = resourceServer ?? throw new ArgumentNullException(nameof(resourceServer));
            HeaderModuleType = _resourceServer.GetText("IDS_IDENT_HEADER_MODULE_TYPE");
            HeaderModuleDescription = _resourceServer.GetText("IDS_IDENT_HEADER_MODULE_DESCRIPTION");
            MainToolbarCaption = _resourceServer.GetText("IDS_RFID_BASIC_TOOLBAR_CAPTION_MAIN_MENU");
            if (_viewIdent != null)
            {
                _viewIdent.HeaderModuleType = HeaderModuleType;
                _viewIdent.HeaderModuleDescription = HeaderModuleDescription;
            }

            BuildToolbar();
        }

        /// <summary>
        /// A null handler is replaced by a lambda that only logs a warning, so rebuilt commands
        /// never hold null.
        /// </summary>
        public void RegisterToolbarActionHandler(Action<object> actionHandler)
        {
            if (actionHandler != null)
            {
                _actionHandlerToolbar = actionHandler;
            }
            else
            {
                _actionHandlerToolbar = _ => log.Warn("Invalid actionhandler set!");
            }

            // The rebuild throws when Initialize has not run yet, because _resourceServer is null.
            // The exception is logged, and the later Initialize call builds the toolbar instead.
            try
            {
                BuildToolbar();
            }
            catch (Exception err)
            {
                log.Error("Toolbar not built, maybe because of non-existing resource server!", err);
            }
        }

        /// <summary>
        /// Empties the sub-item lists of the group items first, then the top-level list, so the
        /// custom RFID entries are removed as well. ToList takes a snapshot, so the collections are
        /// not changed while being enumerated.
        /// </summary>
        private void ClearToolbar()
        {
            var expanders = ToolbarItems.ToList().FindAll(x => x.SubItems.Count > 0).ToList();
            foreach (var item in expanders)
            {
                item.SubItems.Clear();
            }

            ToolbarItems.Clear();

            // Nulling these two parents makes AddCustomRfidInformation return false until the next
            // build. The other command fields keep references to the old items.
            _toolbarResetRfidReader = null;
            _toolbarConfigMessageDataCommand = null;
        }

        /// <summary>
        /// Resulting order: help, trigger, separator, configure-message, switch mode, separator,
        /// get status, get version, reset group, separator, save layout, reset layout, separator.
        /// Plain buttons pass the shared handler with their enum action as parameter. The two check
        /// buttons route through local handlers that update their glyph first.
        /// </summary>
        private void BuildToolbar()
        {
            ClearToolbar();

            _commandDtmHelp = new UiToolbarCommand(_actionHandlerToolbar, null, (int)ERfidBasicCommandAction.DtmHelp, ERfidItemType.Button, true, true)
                { Caption = _resourceServer.GetText("IDS_RFID_DTM_HELP"), SmallGlyph = ItemImagesHelper.GetImage(ItemImage.DtmHelp), LargeGlyph = ItemImagesHelper.GetImage(ItemImage.DtmHelp) };
            ToolbarItems.Add(_commandDtmHelp);

            // The start glyph matches the initial unchecked state, the same mapping
            // OnTriggerStartStop and SetButtonStatus use.
            _commandTriggerStartStop = new UiToolbarCommand(OnTriggerStartStop, OnCanTriggerStartStop, (int)ERfidBasicCommandAction.TriggerStartStop, ERfidItemType.CheckButton, true, true)
                { Caption = _resourceServer.GetText("IDS_RFID_BASIC_TRIGGER_START_STOP"), SmallGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStart), LargeGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStart) };
            ToolbarItems.Add(_commandTriggerStartStop);


            // Separators and group parents get no handler and use the Custom action as parameter.
            var command = new UiToolbarCommand(null, null, (int)ERfidBasicCommandAction.Custom, ERfidItemType.Seperator, true, true);
            ToolbarItems.Add(command);

            // Has no handler of its own; AddCustomRfidInformation fills its SubItems.
            _toolbarConfigMessageDataCommand = new UiToolbarCommand(null, null, (int)ERfidBasicCommandAction.Custom, ERfidItemType.SubCheckButton, true, true)
                { Caption = _resourceServer.GetText("IDS_RFID_BASIC_CONFIGURE_MESSAGE_CONTENT"), SmallGlyph = ItemImagesHelper.GetImage(ItemImage.ConfigMessageDataContent), LargeGlyph = ItemImagesHelper.GetImage(ItemImage.ConfigMessageDataContent) };
            ToolbarItems.Add(_toolbarConfigMessageDataCommand);

            _commandSwitchModePollingReport = new UiToolbarCommand(OnSwitchModePollingReport, OnCanSwitchModePollingReport, (int)ERfidBasicCommandAction.SwitchModeReportOrPolling, ERfidItemType.CheckButton, true, true)
                { Caption = _resourceServer.GetText("IDS_RFID_SWITCH_MODE"), SmallGlyph = ItemImagesHelper.GetImage(ItemImage.SwitchModePolling), LargeGlyph = ItemImagesHelper.GetImage(ItemImage.SwitchModePolling) };
            ToolbarItems.Add(_commandSwitchModePollingReport);

            command = new UiToolbarCommand(null, null, (int)ERfidBasicCommandAction.Custom, ERfidItemType.Seperator, true, true);
            ToolbarItems.Add(command);

            ToolbarItems.Add(new UiToolbarCommand(_actionHandlerToolbar, null, (int)ERfidBasicCommandAction.ReaderGetStatus, ERfidItemType.Button, true, true) { Caption = _resourceServer.GetText("IDS_RFID_BASIC_READER_GET_STATUS"), SmallGlyph = ItemImagesHelper.GetImage(ItemImage.ReaderGetStatus), LargeGlyph = ItemImagesHelper.GetImage(ItemImage.ReaderGetStatus) });
            ToolbarItems.Add(new UiToolbarCommand(_actionHandlerToolbar, null, (int)ERfidBasicCommandAction.ReaderGetVersion, ERfidItemType.Button, true, true) { Caption = _resourceServer.GetText("IDS_RFID_BASIC_READER_GET_VERSION"), SmallGlyph = ItemImagesHelper.GetImage(ItemImage.ReaderGetVersion), LargeGlyph = ItemImagesHelper.GetImage(ItemImage.ReaderGetVersion) });

            // The group parent uses a fixed numeric parameter instead of an enum action, and has
            // no handler.
            _toolbarResetRfidReader = new UiToolbarCommand(null, null, 123456, ERfidItemType.SubButton, true, true)
                { Caption = _resourceServer.GetText("IDS_RFID_BASIC_READER_RESET_READER"), SmallGlyph = ItemImagesHelper.GetImage(ItemImage.ReaderReset), LargeGlyph = ItemImagesHelper.GetImage(ItemImage.ReaderReset) };
            ToolbarItems.Add(_toolbarResetRfidReader);


            // Unlike the top-level buttons, the three reset sub-commands get only a caption and no
            // glyphs.
            _commandReaderPowerReset = new UiToolbarCommand(_actionHandlerToolbar, null, (int)ERfidBasicCommandAction.ReaderPowerReset, ERfidItemType.Button, true, true) { Caption = _resourceServer.GetText("IDS_RFID_BASIC_READER_POWER_RESET") };
            _toolbarResetRfidReader.SubItems.Add(_commandReaderPowerReset);
            _commandReaderFactoryReset = new UiToolbarCommand(_actionHandlerToolbar, null, (int)ERfidBasicCommandAction.ReaderFactoryReset, ERfidItemType.Button, true, true) { Caption = _resourceServer.GetText("IDS_RFID_BASIC_READER_FACTORY_RESET") };
            _toolbarResetRfidReader.SubItems.Add(_commandReaderFactoryReset);
            _commandReaderStatusReset = new UiToolbarCommand(actionHandler: _actionHandlerToolbar, canExecute: null, parameter: (int)ERfidBasicCommandAction.ReaderResetStatus, type: ERfidItemType.Button, isEnabled: true, isVisible: true)
            {
                Caption = _resourceServer.GetText("IDS_RFID_BASIC_READER_RESET_STATUS")
            };
            _toolbarResetRfidReader.SubItems.Add(_commandReaderStatusReset);

            command = new UiToolbarCommand(null, null, (int)ERfidBasicCommandAction.Custom, ERfidItemType.Seperator, true, true);
            ToolbarItems.Add(command);

            _commandSaveDockingAndGridLayout = new UiToolbarCommand(_actionHandlerToolbar, null, (int)ERfidBasicCommandAction.SaveDockingAndGridLayout, ERfidItemType.Button, true, true)
            { Caption = _resourceServer.GetText("IDS_RFID_BASIC_SAVE_DOCKLAYOUT"), SmallGlyph = ItemImagesHelper.GetImage(ItemImage.SaveWindowAndGridLayout), LargeGlyph = ItemImagesHelper.GetImage(ItemImage.SaveWindowAndGridLayout) };
            ToolbarItems.Add(_commandSaveDockingAndGridLayout);
            _commandResetDockingAndGridLayout = new UiToolbarCommand(_actionHandlerToolbar, null, (int)ERfidBasicCommandAction.ResetDockingUiAndGridLayout, ERfidItemType.Button, true, true)
            { Caption = _resourceServer.GetText("IDS_RFID_BASIC_RESET_DOCKING_LAYOUT"), SmallGlyph = ItemImagesHelper.GetImage(ItemImage.ResetDockingUiLayout), LargeGlyph = ItemImagesHelper.GetImage(ItemImage.ResetDockingUiLayout) };
            ToolbarItems.Add(_commandResetDockingAndGridLayout);
            command = new UiToolbarCommand(null, null, (int)ERfidBasicCommandAction.Custom, ERfidItemType.Seperator, true, true);
            ToolbarItems.Add(command);
        }

        /// <summary>
        /// Returns true whatever the argument, so the command is never blocked by this check.
        /// </summary>
        private bool OnCanSwitchModePollingReport(object arg)
        {
            return true;
        }

        /// <summary>
        /// Picks the glyph from the current IsChecked value: unchecked shows the polling image and
        /// checked shows the report image. It then forwards the command instance itself to the
        /// shared handler. The null-conditional makes the forward a no-op after CleanUp.
        /// </summary>
        private void OnSwitchModePollingReport(object obj)
        {
            if (!_commandSwitchModePollingReport.IsChecked)
            {
                _commandSwitchModePollingReport.SmallGlyph = ItemImagesHelper.GetImage(ItemImage.SwitchModePolling);
                _commandSwitchModePollingReport.LargeGlyph = ItemImagesHelper.GetImage(ItemImage.SwitchModePolling);
            }
            else
            {
                _commandSwitchModePollingReport.SmallGlyph = ItemImagesHelper.GetImage(ItemImage.SwitchModeReport);
                _commandSwitchModePollingReport.LargeGlyph = ItemImagesHelper.GetImage(ItemImage.SwitchModeReport);
            }

            _actionHandlerToolbar?.Invoke(_commandSwitchModePollingReport);
        }

        /// <summary>
        /// Returns true whatever the argument, so the command is never blocked by this check.
        /// </summary>
        private bool OnCanTriggerStartStop(object arg)
        {
            return true;
        }

        /// <summary>
        /// Sets the stop glyph when checked and the start glyph when unchecked, then forwards the
        /// command instance. SetButtonStatus applies the same glyph mapping without calling the
        /// handler.
        /// </summary>
        private void OnTriggerStartStop(object obj)
        {
            if (!_commandTriggerStartStop.IsChecked)
            {
                _commandTriggerStartStop.SmallGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStart);
                _commandTriggerStartStop.LargeGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStart);
            }
            else
            {
                _commandTriggerStartStop.SmallGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStop);
                _commandTriggerStartStop.LargeGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStop);
            }

            _actionHandlerToolbar?.Invoke(_commandTriggerStartStop);
        }

        /// <summary>
        /// Returns false when the id equals an ERfidBasicCommandAction value, when the toolbar is
        /// not built, when the id is already present, or when creation fails. Example: adding an id
        /// outside the enum twice gives true and then false, with a warning logged.
        /// </summary>
        public bool AddCustomRfidInformation(int id, string description, bool value)
        {
            if (Enum.IsDefined(typeof(ERfidBasicCommandAction), id))
            {
                log.Warn("Custom id is already defined in eCommandAction!");
                return false;
            }

            if (_toolbarConfigMessageDataCommand == null)
            {
                return false;
            }

            // Duplicates are matched on CustomCommandID, which Remove, Get and Set also use for
            // lookup.
            if (_toolbarConfigMessageDataCommand.SubItems.ToList().Find(x => x.CustomCommandID == id) != null)
            {
                log.Warn("Custom action entry already exists with id " + id);
                return false;
            }

            try
            {
                log.Debug($"Adding custom toolbar command with id '{id}' as custom RFID action...");

                // The new entry starts with IsChecked set to value but no glyph;
                // SetActivationRfidInformation is what sets the check-mark or empty glyph.
                var item = new UiToolbarCommand(_actionHandlerToolbar, null, id, ERfidItemType.SubCheckButton, true, true)
                {
                    IsChecked = value,
                    Caption = description
                };

                _toolbarConfigMessageDataCommand.SubItems.Add(item);

                return true;
            }
            catch (Exception err)
            {
                log.Error("An error occured while adding a new toolbar command!", err);
                return false;
            }
        }

        /// <summary>
        /// Uses the same enum-id rejection as Add, then removes the first entry whose
        /// CustomCommandID matches. The index from the snapshot list is valid for SubItems because
        /// ToList keeps the order.
        /// </summary>
        public bool RemoveCustomRfidInformation(int id)
        {
            if (Enum.IsDefined(typeof(ERfidBasicCommandAction), id))
            {
                log.Warn("Custom id is already defined in eCommandAction!");
                return false;
            }

            var index = _toolbarConfigMessageDataCommand.SubItems.ToList().FindIndex(x => x.CustomCommandID == id);

            if (index == -1)
            {
                return false;
            }

            log.Debug($"Removing existing toolbar command with id '{id}' from custom RFID actions...");
            _toolbarConfigMessageDataCommand.SubItems.RemoveAt(index);

            return true;
        }

        /// <summary>
        /// Returns false both for an unchecked entry and for a missing one; only the missing case
        /// logs a warning.
        /// </summary>
        public bool GetActivationRfidInformation(int id)
        {
            var command = _toolbarConfigMessageDataCommand.SubItems.ToList().Find(x => x.CustomCommandID == id);

            if (command == null)
            {
                log.Warn("Entry not found!");
                return false;
            }

            log.Debug($"Get activation for custom RFID information with id '{id}'...");
            return command.IsChecked;
        }

        /// <summary>
        /// Sets a check-mark glyph for true and an empty glyph for false, then stores IsChecked. It
        /// does not call the toolbar handler. It returns false only when no entry has the id.
        /// </summary>
        public bool SetActivationRfidInformation(int id, bool value)
        {
            var command = _toolbarConfigMessageDataCommand.SubItems.ToList().Find(x => x.CustomCommandID == id);

            if (command == null)
            {
                log.Warn("Entry not found!");
                return false;
            }

            log.Debug($"Set activation for custom RFID information with id '{id}'...");

            if (value)
            {
                command.SmallGlyph = ItemImagesHelper.GetImage(ItemImage.CheckMark);
                command.LargeGlyph = ItemImagesHelper.GetImage(ItemImage.CheckMark);
            }
            else
            {
                command.SmallGlyph = ItemImagesHelper.GetImage(ItemImage.Empty);
                command.LargeGlyph = ItemImagesHelper.GetImage(ItemImage.Empty);
            }

            command.IsChecked = value;

            return true;
        }

        /// <summary>
        /// Does nothing when the parent command is null, for example before the first build.
        /// </summary>
        public void ClearCustomRfidInformations()
        {
            log.Debug("Clearing custom RFID informations..");
            _toolbarConfigMessageDataCommand?.SubItems.Clear();
        }

        /// <summary>
        /// Clears all items including custom entries, then drops the handler, so a later toggle
        /// click forwards nothing. A later rebuild would give the plain commands a null handler.
        /// </summary>
        public void CleanUp()
        {
            log.Debug("Cleaning up...");

            ClearToolbar();
            _actionHandlerToolbar = null;
        }

        /// <summary>
        /// Any property other than IsChecked reads IsEnabled. ConfigureTagContentToTransmit is not
        /// a case here and falls to the exception, unlike in SetButtonStatus.
        /// </summary>
        public bool GetButtonStatus(ERfidBasicButton button, ERfidBasicButtonProperty property)
        {
            log.Debug($"Get status for button '{Enum.GetName(typeof(ERfidBasicButton), button)} / {Enum.GetName(typeof(ERfidBasicButtonProperty), property)}..");

            switch (button)
            {
                case ERfidBasicButton.TriggerStartStop:
                    return property == ERfidBasicButtonProperty.IsChecked ? _commandTriggerStartStop.IsChecked : _commandTriggerStartStop.IsEnabled;

                case ERfidBasicButton.SwitchToPollOrReportMode:
                    return property == ERfidBasicButtonProperty.IsChecked ? _commandSwitchModePollingReport.IsChecked : _commandSwitchModePollingReport.IsEnabled;

                case ERfidBasicButton.FactoryReset:
                    return property == ERfidBasicButtonProperty.IsChecked ? _commandReaderFactoryReset.IsChecked : _commandReaderFactoryReset.IsEnabled;

                case ERfidBasicButton.PowerReset:
                    return property == ERfidBasicButtonProperty.IsChecked ? _commandReaderPowerReset.IsChecked : _commandReaderPowerReset.IsEnabled;

                case ERfidBasicButton.ReaderStatusReset:
                    return property == ERfidBasicButtonProperty.IsChecked ? _commandReaderStatusReset.IsChecked : _commandReaderStatusReset.IsEnabled;

                default:
                    throw new ArgumentOutOfRangeException(nameof(button), button, null);
            }
        }
        /// <summary>
        /// For the two toggle buttons, setting IsChecked also updates the glyph so it matches a
        /// click, but returns early without invoking the handler. For every button, setting
        /// IsEnabled falls through to break.
        /// </summary>
        public void SetButtonStatus(ERfidBasicButton button, ERfidBasicButtonProperty property, bool enable)
        {
            log.Debug($"Set status for button '{Enum.GetName(typeof(ERfidBasicButton), button)} / {Enum.GetName(typeof(ERfidBasicButtonProperty), property)}..");

            switch (button)
            {
                case ERfidBasicButton.TriggerStartStop:
                    if (property == ERfidBasicButtonProperty.IsChecked)
                    {
                        _commandTriggerStartStop.IsChecked = enable;

                        if (!_commandTriggerStartStop.IsChecked)
                        {
                            _commandTriggerStartStop.SmallGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStart);
                            _commandTriggerStartStop.LargeGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStart);
                        }
                        else
                        {
                            _commandTriggerStartStop.SmallGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStop);
                            _commandTriggerStartStop.LargeGlyph = ItemImagesHelper.GetImage(ItemImage.TriggerStop);
                        }

                        return;
                    }

                    _commandTriggerStartStop.IsEnabled = enable;
                    break;

                case ERfidBasicButton.SwitchToPollOrReportMode:
                    if (property == ERfidBasicButtonProperty.IsChecked)
                    {
                        _commandSwitchModePollingReport.IsChecked = enable;

                        if (!_commandSwitchModePollingReport.IsChecked)
                        {
                            _commandSwitchModePollingReport.SmallGlyph = ItemImagesHelper.GetImage(ItemImage.SwitchModePolling);
                            _commandSwitchModePollingReport.LargeGlyph = ItemImagesHelper.GetImage(ItemImage.SwitchModePolling);
                        }
                        else
                        {
                            _commandSwitchModePollingReport.SmallGlyph = ItemImagesHelper.GetImage(ItemImage.SwitchModeReport);
                            _commandSwitchModePollingReport.LargeGlyph = ItemImagesHelper.GetImage(ItemImage.SwitchModeReport);
                        }

                        return;
                    }

                    _commandSwitchModePollingReport.IsEnabled = enable;
                    break;

                case ERfidBasicButton.FactoryReset:
                    if (property == ERfidBasicButtonProperty.IsChecked)
                    {
                        _commandReaderFactoryReset.IsChecked = enable;
                        return;
                    }

                    _commandReaderFactoryReset.IsEnabled = enable;
                    break;

                case ERfidBasicButton.PowerReset:
                    if (property == ERfidBasicButtonProperty.IsChecked)
                    {
                        _commandReaderPowerReset.IsChecked = enable;
                        return;
                    }

                    _commandReaderPowerReset.IsEnabled = enable;
                    break;

                case ERfidBasicButton.ReaderStatusReset:
                    if (property == ERfidBasicButtonProperty.IsChecked)
                    {
                        _commandReaderStatusReset.IsChecked = enable;
                        return;
                    }

                    _commandReaderStatusReset.IsEnabled = enable;
                    break;

                // This button accepts only IsEnabled; passing IsChecked throws, with the enum
                // member name as the parameter name.
                case ERfidBasicButton.ConfigureTagContentToTransmit:
                    if (property != ERfidBasicButtonProperty.IsEnabled)
                    {
                        throw new ArgumentOutOfRangeException(nameof(ERfidBasicButton.ConfigureTagContentToTransmit), "Button only accepts enable property!");
                    }

                    _toolbarConfigMessageDataCommand.IsEnabled = enable;
                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(button), button, null);
            }
        }

        /// <summary>
        /// Throws before Initialize. When enabled, the label is additionalText, a space, and the
        /// localized preliminary text; when disabled it is additionalText alone. Example: enable
        /// with "Beta" gives "Beta " plus that text, and a null additionalText gives a leading
        /// space followed by that text.
        /// </summary>
        public void SetDisplayPreliminaryVersion(bool enable, string additionalText)
        {
            if (_resourceServer == null)
            {
                throw new InvalidOperationException("Resource server is not initialized yet!");
            }

            log.Debug($"Setting up version display (preliminary {enable})");
            if (_viewIdent != null)
            {
                _viewIdent.LabelPreliminaryVersion = enable ? $"{additionalText}" + " " + _resourceServer.GetText("IDS_PRELIMINARY_VERSION") : additionalText;
            }
        }
    }
}

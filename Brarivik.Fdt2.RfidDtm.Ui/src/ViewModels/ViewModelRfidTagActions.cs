/*
 * Presents RFID reader results and tag operations as a WPF view model. Every tag read is kept in a
 * plain list, and while grouping is on a second list holds one merged entry per EPC; RfidTags
 * exposes whichever of the two is current. Two toolbars of UiToolbarCommand items are built from
 * resource-server texts. Poll, flush and export commands go to an externally registered handler,
 * while grouping, clearing and the tag memory commands are handled here and raise read, write,
 * increment and decrement requests for the focused tag. Initialize must run before tags are added,
 * since AddToPlainTags needs the resource server, the built commands and the memory location list.
 */
using Brarivik.Fdt2.RfidDtm.Ui.Helpers;
using Brarivik.Fdt2.RfidDtm.Ui.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using Brarivik.Model.Common.ExtensionLib;
using Brarivik.Model.DataModel.Resources;
using Brarivik.Model.Ui.BaseViewModel;
using Action = System.Action;

namespace Brarivik.Fdt2.RfidDtm.Ui.ViewModels
{
    /// <summary>
    /// This class provides the basic user interface to demonstrate the RFID capabilities of an RFID reader/writer and the corresponding
    /// device description (IODD).
    /// </summary>
    internal sealed class ViewModelRfidTagActions : BaseViewModel, IFeatureRfidTagActions, IViewModelHeader, IBasicUiButtons, IDisposable
    {
        /// <summary>
        /// Registered as a dependency property with a null default, so no collection instance is
        /// shared between view models; the constructor gives each instance its own list. It holds
        /// the main toolbar commands built by BuildToolbarCommon.
        /// </summary>
        public static readonly DependencyProperty ToolbarItemsMainProperty =
            DependencyProperty.Register("ToolbarItemsMain", typeof(ObservableCollection<UiToolbarCommand>),
                typeof(ViewModelRfidTagActions), new PropertyMetadata(default(ObservableCollection<UiToolbarCommand>)));

        /// <summary>
        /// Same pattern as ToolbarItemsMain, for the tag operation commands built by
        /// BuildToolbarTagProperty.
        /// </summary>
        public static readonly DependencyProperty ToolbarItemsTagProperty = DependencyProperty.Register("ToolbarItemsTag",
            typeof(ObservableCollection<UiToolbarCommand>), typeof(ViewModelRfidTagActions),
            new PropertyMetadata(default(ObservableCollection<UiToolbarCommand>)));

        /// <summary>
        /// Every accepted read in arrival order, one entry per read even when the EPC repeats. The
        /// grouped list is rebuilt from it whenever grouping is switched on, so every read has to
        /// reach this list.
        /// </summary>
        private readonly ObservableCollection<RfidTag> _plainRfidTags = new ObservableCollection<RfidTag>();


        /// <summary>
        /// Memory locations offered for tag operations, refilled by Initialize in a fixed order;
        /// AddToPlainTags relies on index 2 being the EPC and UID entry.
        /// </summary>
        private readonly ObservableCollection<TidMemoryLocation> _availableMemoryLocations;

        /// <summary>
        /// One merged entry per EPC while grouping is on. SetGroupedTagList replaces this instance
        /// each time grouping is switched on, so code must not keep an older reference to it.
        /// </summary>
        private ObservableCollection<RfidTag> _groupedRfidTags = new ObservableCollection<RfidTag>();

        /// <summary>
        /// One log4net logger shared by all instances of this view model.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ViewModelRfidTagActions));
        /// <summary>
        /// Backing field of HeaderAntennaNo, the antenna number column title.
        /// </summary>
        private string _headerAntennaNo;

        /// <summary>
        ///     The field backing the EPC header.
        /// </summary>
        private string _headerEpc;

        /// <summary>
        ///     The field backing the index header.
        /// </summary>
        private string _headerIdx;

        /// <summary>
        ///     The field backing the ManufactorModel header.
        /// </summary>
        private string _headerManufactorModel;

        /// <summary>
        ///     The field backing the MemoryLocations header.
        /// </summary>
        private string _headerMemoryLocations;

        /// <summary>
        /// Backing field of HeaderPassword; Initialize fills it with the access password text.
        /// </summary>
        private string _headerPassword;

        /// <summary>
        ///     The field backing the Phase header.
        /// </summary>
        private string _headerPhase;

        /// <summary>
        ///     The field backing the ReadCount header.
        /// </summary>
        private string _headerReadCount;

        /// <summary>
        ///     The field backing the RSSI header.
        /// </summary>
        private string _headerRssi;
        /// <summary>
        /// Backing field of HeaderRssiMax, the column title for the highest RSSI seen.
        /// </summary>
        private string _headerRssiMax;

        /// <summary>
        ///     The field backing the MinRssi header.
        /// </summary>
        private string _headerRssiMin;

        /// <summary>
        /// Backing field of HeaderStartWord in the tag operations panel.
        /// </summary>
        private string _headerStartWord;

        /// <summary>
        ///     The field backing the TimeStamp header.
        /// </summary>
        private string _headerTimeStamp;

        /// <summary>
        ///     The field backing the TransponderSlot header.
        /// </summary>
        private string _headerTransponderSlot;

        /// <summary>
        ///     The field backing the view model header.
        /// </summary>
        private string _headerViewModel;

        /// <summary>
        /// Backing field of HeaderWordLength in the tag operations panel.
        /// </summary>
        private string _headerWordLength;

        /// <summary>
        ///     Stores the selected tag.
        /// </summary>
        private RfidTag _focusedTag;

        /// <summary>
        /// Handler that receives the poll, flush and export commands. RegisterToolbarActionHandler
        /// sets it, and it stays null until then.
        /// </summary>
        private Action<object> _actionHandlerToolbar;

        /// <summary>
        ///     Stores if the antenna no in the tag list will be shown or not.
        /// </summary>
        private bool _antennaNoVisible;

        /// <summary>
        /// Check button that raises OnReadTagMemory for the focused tag; a new instance replaces it
        /// whenever BuildToolbarTagProperty runs.
        /// </summary>
        private UiToolbarCommand _commandReadFromTag;

        /// <summary>
        /// Check button that raises OnWriteTagMemory for the focused tag.
        /// </summary>
        private UiToolbarCommand _commandWriteToTag;

        /// <summary>
        /// Check button that toggles IsPasswordVisible, which travels with every tag action
        /// request.
        /// </summary>
        private UiToolbarCommand _commandAccessPasswordTransmission;

        /// <summary>
        ///     Item Clear all RFID tags.
        /// </summary>
        private UiToolbarCommand _commandClearRfidTagList;

        /// <summary>
        ///     Group the tag list by checking the "grouped" checkbox.
        /// </summary>
        private UiToolbarCommand _commandGroupRfidTagList;

        /// <summary>
        /// Backing field of CommonOperationsActive, set by PollAllRfidTags.
        /// </summary>
        private bool _commonOperationsActive;

        /// <summary>
        /// Source of all localized texts. Initialize sets it, and toolbar building and
        /// AddToPlainTags both need it.
        /// </summary>
        private IResourceServer _resourceServer;

        /// <summary>
        /// Lets Dispose run its release steps only once.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Backing field of IsPasswordVisible, toggled by the password access command.
        /// </summary>
        private bool _isPasswordVisible;

        /// <summary>
        /// Backing field of MainToolbarCaption.
        /// </summary>
        private string _mainToolbarCaption;

        /// <summary>
        /// Button for a single poll, forwarded to the registered toolbar handler.
        /// </summary>
        private UiToolbarCommand _commandPollTag;

        /// <summary>
        /// Check button for continuous polling; PollAllRfidTags finds it by its command action.
        /// </summary>
        private UiToolbarCommand _commandPollAllTags;

        /// <summary>
        /// Button that forwards the flush action to the registered toolbar handler.
        /// </summary>
        private UiToolbarCommand _commandClearPolledTagsFromReader;

        /// <summary>
        /// IC repository opened on the database file in the folder given to Initialize;
        /// SetRfidTagTid resolves manufacturer and model through it.
        /// </summary>
        private IcRepository _repository;

        /// <summary>
        /// Export button, enabled only while RfidTags has entries.
        /// </summary>
        private UiToolbarCommand _commandExportTagslistToCsv;


        /// <summary>
        /// Backing field of TagOperationsActive, set by the tag memory command paths and by
        /// SetButtonStatus.
        /// </summary>
        private bool _tagOperationsActive;

        /// <summary>
        /// Increment and decrement check buttons that step the focused tag's Data as a byte
        /// counter; both share one can-execute predicate.
        /// </summary>
        private UiToolbarCommand _increment;
        private UiToolbarCommand _decrement;

        #region Settings of the smart toolbar

        /// <summary>
        ///     Initializes a new instance of the ViewModelRfidTagActions class. The constructor,
        ///     automatically builds the toolbar command for the smart toolbar.
        /// </summary>
        public ViewModelRfidTagActions()
        {
            // The toolbar lists are created first, because the build and clear methods enumerate
            // them.
            ToolbarItemsMain = new ObservableCollection<UiToolbarCommand>();
            ToolbarItemsTag = new ObservableCollection<UiToolbarCommand>();
            _rfidTags = new ObservableCollection<RfidTag>();
            _availableMemoryLocations = new ObservableCollection<TidMemoryLocation>();
            // Grouped shall be default
            IsGrouped = true;

            SetLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture);

            //Provide all header titles
            Header = string.Empty;
            // These fixed English titles stay in place until Initialize replaces them with texts
            // from the resource server.
            HeaderIdx = "No.";
            HeaderEpc = "EPC";
            HeaderRssi = "RSSI";
            HeaderRssiMin = "RSSI Min";
            HeaderRssiMax = "RSSI Max";
            HeaderPhase = "Phase";
            HeaderReadCount = "Read(s)";
            HeaderTransponderSlot = "TransponderSlot";
            HeaderTimeStamp = "TimeStamp";

            // TAG operations headers
            HeaderStartWord = "Start word";
            HeaderWordLength = "Word length";
            HeaderMemoryLocations = "Memory location";
            HeaderAntennaNo = "Antenna no";
        }

        /// <summary>
        ///     Register an action handler on toolbar item events here, e.g. button, etc.
        ///     This constructor automatically initializes the toolbar based on the passed
        ///     resource server for i18 text support.
        /// </summary>
        /// <param name="actionHandler">
        ///     An action handler implementation which is
        ///     automatically triggered on events passing the command object.
        /// </param>
        public void RegisterToolbarActionHandler(Action<object> actionHandler)
        {
            // A null handler is replaced by one that only logs a warning, so the poll, flush and
            // export commands always get a callable delegate.
            if (actionHandler != null)
            {
                _actionHandlerToolbar = actionHandler;
            }
            else
            {
                _actionHandlerToolbar = _ => { log.Warn("Invalid actionhandler set!"); };
            }

            // Both toolbars are rebuilt with the new handler. They read texts from
            // _resourceServer, so before Initialize has set it the build fails; the exception is
            // logged and not rethrown, and a later Initialize call builds the toolbars again.
            try
            {
                BuildToolbarCommon();
                BuildToolbarTagProperty();
            }
            catch (Exception ex)
            {
                log.Error("Toolbars not built, maybe because of non-existing resource server!", ex);
            }
        }

        #endregion settings of smart toolbar

        /// <summary>
        /// Bound list of main toolbar commands, stored in the dependency property rather than a
        /// field.
        /// </summary>
        public ObservableCollection<UiToolbarCommand> ToolbarItemsMain
        {
            get => (ObservableCollection<UiToolbarCommand>)GetValue(ToolbarItemsMainProperty);
            set => SetValue(ToolbarItemsMainProperty, value);
        }

        public ObservableCollection<UiToolbarCommand> ToolbarItemsTag
        {
            get => (ObservableCollection<UiToolbarCommand>)GetValue(ToolbarItemsTagProperty);
            set => SetValue(ToolbarItemsTagProperty, value);
        }

        /// <summary>
        ///     Explicitly sets the status of the selected tag operations menu item.
        /// </summary>
        /// <param name="status">The state to set the menu item.</param>
        public void ReadOneRfidTag(bool status)
        {
            // When an unchecked button is switched on, it is checked first and then executed, so
            // the read request goes out as it would on a click. In every case the checked state
            // and TagOperationsActive end up equal to status.
            if (status && !_commandReadFromTag.IsChecked)
            {
                // Raise event
                _commandReadFromTag.IsChecked = true;
                _commandReadFromTag.Execute(null);
            }

            _commandReadFromTag.IsChecked = status;
            TagOperationsActive = status;
        }

        /// <summary>
        ///     Explicitly sets the status of the selected tag operations menu item.
        /// </summary>
        /// <param name="status">The state to set the menu item.</param>
        public void WriteOneRfidTag(bool status)
        {
            // Same flow as ReadOneRfidTag for the write button, so switching it on in code raises
            // the write request once.
            if (status && !_commandWriteToTag.IsChecked)
            {
                // Raise event
                _commandWriteToTag.IsChecked = true;
                _commandWriteToTag.Execute(null);
            }

            _commandWriteToTag.IsChecked = status;
            TagOperationsActive = status;
        }

        /// <summary>
        /// Empties the sub-item lists of entries that have them before clearing the main list, so
        /// old sub-items do not stay attached to commands that are dropped.
        /// </summary>
        private void ClearToolbarCommon()
        {
            var list = ToolbarItemsMain.ToList().FindAll(x => x.SubItems.Count > 0);

            foreach (var item in list) item.SubItems.Clear();

            ToolbarItemsMain.Clear();
        }

        /// <summary>
        /// Same clearing steps as ClearToolbarCommon, applied to the tag toolbar.
        /// </summary>
        private void ClearToolbarTagProperties()
        {
            var list = ToolbarItemsTag.ToList().FindAll(x => x.SubItems.Count > 0);

            foreach (var item in list) item.SubItems.Clear();

            ToolbarItemsTag.Clear();
        }

        /// <summary>
        /// Clearing first lets both Initialize and RegisterToolbarActionHandler call this without
        /// items piling up. Each call replaces the command fields with new instances.
        /// </summary>
        private void BuildToolbarCommon()
        {
            ClearToolbarCommon();
            _commandPollTag = new UiToolbarCommand(_actionHandlerToolbar,
                null,
                ERfidBasicCommandAction.PollSelected,
                ERfidItemType.Button,
                true,
                true)
            {
                Caption = _resourceServer.GetText("IDS_RFID_POLL"),
                SmallGlyph = ItemImagesHelper.GetImage(ItemImage.Poll),
                LargeGlyph = ItemImagesHelper.GetImage(ItemImage.Poll)
            };

            ToolbarItemsMain.Add(_commandPollTag);

            _commandPollAllTags = new UiToolbarCommand(_actionHandlerToolbar,
                null,
                ERfidBasicCommandAction.PollAll,
                ERfidItemType.CheckButton,
                true,
                true)
            {
                Caption = _resourceServer.GetText("IDS_RFID_POLL_ALL"),
                SmallGlyph = ItemImagesHelper.GetImage(ItemImage.PollAll),
                LargeGlyph = ItemImagesHelper.GetImage(ItemImage.PollAll)
            };

            ToolbarItemsMain.Add(_commandPollAllTags);

            _commandClearPolledTagsFromReader = new UiToolbarCommand(_actionHandlerToolbar,
                null,
                ERfidBasicCommandAction.Flush,
                ERfidItemType.Button,
                true,
                true)
            {
                Caption = _resourceServer.GetText("IDS_RFID_BASIC_FLUSH_POLLED_TAGS"),
                SmallGlyph = ItemImagesHelper.GetImage(ItemImage.Flush),
                LargeGlyph = ItemImagesHelper.GetImage(ItemImage.Flush)
            };

            ToolbarItemsMain.Add(_commandClearPolledTagsFromReader);
            // Separators have no handler or predicate; they only split the button groups.
            ToolbarItemsMain.Add(new UiToolbarCommand(null, null, ERfidBasicCommandAction.Custom, ERfidItemType.Seperator));

            // Grouping is handled here rather than by the external handler. It is enabled only
            // when the current view has tags, and its checked state starts from IsGrouped.
            _commandGroupRfidTagList = new UiToolbarCommand(OnGroupTagList, x => RfidTags.Any(), ERfidBasicCommandAction.GroupTagList,
                ERfidItemType.CheckButton)
            {
                Caption = _resourceServer.GetText("IDS_RFID_BASIC_GROUP_LIST"),
                SmallGlyph = ItemImagesHelper.GetImage(ItemImage.GroupTable),
                LargeGlyph = ItemImagesHelper.GetImage(ItemImage.GroupTable)
            };

            _commandGroupRfidTagList.IsChecked = IsGrouped;
            ToolbarItemsMain.Add(_commandGroupRfidTagList);

            // Export goes to the external handler and uses the same can-execute rule as grouping.
            _commandExportTagslistToCsv = new UiToolbarCommand(_actionHandlerToolbar,
                x => RfidTags.Any(),
                ERfidBasicCommandAction.ExportToExcel,
                ERfidItemType.Button)
            {
                Caption = _resourceServer.GetText("IDS_EXPORT_TO_CSV"),
                SmallGlyph = ItemImagesHelper.GetImage(ItemImage.ExportToExcel),
                LargeGlyph = ItemImagesHelper.GetImage(ItemImage.ExportToExcel)
            };

            ToolbarItemsMain.Add(_commandExportTagslistToCsv);

            ToolbarItemsMain.Add(new UiToolbarCommand(null, null, ERfidBasicCommandAction.Custom, ERfidItemType.Seperator));

            // Clearing is also handled locally; OnCanClearTaglist enables it only for a non-empty
            // current view.
            _commandClearRfidTagList = new UiToolbarCommand(OnClearTaglist, OnCanClearTaglist, ERfidBasicCommandAction.ClearTagList,
                ERfidItemType.Button)
            {
                Caption = _resourceServer.GetText("IDS_RFID_BASIC_CLEAR_LIST"),
                SmallGlyph = ItemImagesHelper.GetImage(ItemImage.Clear),
                LargeGlyph = ItemImagesHelper.GetImage(ItemImage.Clear)
            };

            ToolbarItemsMain.Add(_commandClearRfidTagList);

            //Adding dummy Separators is the only way to resize the search textedit, i.e. the textedit expands over the whole width of the toolbar.
            ToolbarItemsMain.Add(new UiToolbarCommand(null, null, ERfidBasicCommandAction.Custom, ERfidItemType.Seperator));
        }

        /// <summary>
        /// ClearTagList refreshes the clear and group commands itself, so only export needs a
        /// refresh here.
        /// </summary>
        private void OnClearTaglist(object obj)
        {
            ClearTagList();
            _commandExportTagslistToCsv.RaiseCanExecuteChanged();
        }

        /// <summary>
        ///     Defines if all tags can be cleared.  The list must contain at least one tag.
        /// </summary>
        private bool OnCanClearTaglist(object arg)
        {
            // Counts the current view, grouped or plain; ClearTagList empties both together.
            return _rfidTags.Count > 0;
        }

        /// <summary>
        /// Every tag command is handled locally and enabled through predicates on FocusedTag.
        /// FocusedTag's setter and each tag's TidProperties callbacks make them re-evaluate.
        /// </summary>
        private void BuildToolbarTagProperty()
        {
            ClearToolbarTagProperties();

            _commandReadFromTag = new UiToolbarCommand(OnReadFromTag, OnCanReadFromTag, ERfidBasicCommandAction.ReadTagMemory,
                ERfidItemType.CheckButton)
            {
                Caption = _resourceServer.GetText("IDS_RFID_BASIC_TAGPROP_READ_MEMORY"),
                SmallGlyph = ItemImagesHelper.GetImage(ItemImage.ReadTag),
                LargeGlyph = ItemImagesHelper.GetImage(ItemImage.ReadTag)
            };

            ToolbarItemsTag.Add(_commandReadFromTag);

            _commandWriteToTag = new UiToolbarCommand(OnWriteToTag, OnCanWriteToTag, ERfidBasicCommandAction.WriteTagMemory,
                ERfidItemType.CheckButton)
            {
                Caption = _resourceServer.GetText("IDS_RFID_BASIC_TAGPROP_WRITE_MEMORY"),
                SmallGlyph = ItemImagesHelper.GetImage(ItemImage.WriteTagNew),
                LargeGlyph = ItemImagesHelper.GetImage(ItemImage.WriteTagNew)
            };

            ToolbarItemsTag.Add(_commandWriteToTag);

            _increment = new UiToolbarCommand(OnIncrementWriteToTag, OnCanInOrDecrementWriteToTag,
                ERfidBasicCommandAction.IncrementWriteTagMemory,
                ERfidItemType.CheckButton)
            {
                Caption = _resourceServer.GetText("IDS_RFID_BASIC_TAGPROP_INCREMENT"),
                LargeGlyph = ItemImagesHelper.GetImage(ItemImage.WriteTagNewIncrement),
            };

            ToolbarItemsTag.Add(_increment);

            _decrement = new UiToolbarCommand(OnDecrementWriteToTag, OnCanInOrDecrementWriteToTag,
                ERfidBasicCommandAction.DecrementWriteTagMemory, ERfidItemType.CheckButton)
            {
                Caption = _resourceServer.GetText("IDS_RFID_BASIC_TAGPROP_DECREMENT"),
                LargeGlyph = ItemImagesHelper.GetImage(ItemImage.WriteTagNewDecrement),
            };

            ToolbarItemsTag.Add(_decrement);

            _commandAccessPasswordTransmission = new UiToolbarCommand(OnAccessTransmitPassword, OnCanAccessTransmitPassword,
                ERfidBasicCommandAction.PasswordAccess,
                ERfidItemType.CheckButton)
            {
                Caption = _resourceServer.GetText("IDS_RFID_BASIC_TAGPROP_PASSWORD_ACCESS"),
                SmallGlyph = ItemImagesHelper.GetImage(ItemImage.PasswordKey),
                LargeGlyph = ItemImagesHelper.GetImage(ItemImage.PasswordKey)
            };

            ToolbarItemsTag.Add(_commandAccessPasswordTransmission);
        }

        /// <summary>
        ///     Initializes the view model with the resource server for i18n texts and the folder
        ///     containing the IC repository database.
        /// </summary>
        public void Initialize(IResourceServer resourceServer, string pathToRepositoryDatabase)
        {
            // The folder is checked before anything is stored, so a rejected call leaves the view
            // model unchanged. The exception message carries only the parameter name.
            if (!Directory.Exists(pathToRepositoryDatabase))
            {
                throw new DirectoryNotFoundException(nameof(pathToRepositoryDatabase));
            }

            _resourceServer = resourceServer ?? throw new ArgumentNullException(nameof(resourceServer));

            // The repository is opened only once. CleanUp sets it to null so that the next
            // Initialize opens it again.
            if (_repository == null)
            {
                _repository = new IcRepository(Path.Combine(pathToRepositoryDatabase, "TE_RFIDRes.db"));
            }

            NotifyPropertyChanged("Header");

            // The list is refilled in a fixed order: index 0 user memory, 1 TID, 2 EPC and UID, 3
            // protocol control, 4 access password and 5 kill password. AddToPlainTags picks index
            // 2 as each new tag's default.
            _availableMemoryLocations.Clear();
            _availableMemoryLocations.Add(new TidMemoryLocation
            {
                MemoryLocation = EIcMemoryLocation.UserMemory,
                DisplayValue = _resourceServer.GetText("IDS_RFID_READTAG_MEM_USER")
            });
            _availableMemoryLocations.Add(new TidMemoryLocation
            {
                MemoryLocation = EIcMemoryLocation.TidMemory,
                DisplayValue = _resourceServer.GetText("IDS_RFID_READTAG_MEM_TID")
            });
            _availableMemoryLocations.Add(new TidMemoryLocation
            {
                MemoryLocation = EIcMemoryLocation.EpcAndUid,
                DisplayValue = _resourceServer.GetText("IDS_RFID_READTAG_MEM_EPC_AND_UID")
            });
            _availableMemoryLocations.Add(new TidMemoryLocation
            {
                MemoryLocation = EIcMemoryLocation.ProtocolControlPc,
                DisplayValue = _resourceServer.GetText("IDS_RFID_READTAG_MEM_PROTOCOL_CONTROL")
            });
            _availableMemoryLocations.Add(new TidMemoryLocation
            {
                MemoryLocation = EIcMemoryLocation.AccessPassword,
                DisplayValue = _resourceServer.GetText("IDS_RFID_READTAG_MEM_ACCESS_PW")
            });
            _availableMemoryLocations.Add(new TidMemoryLocation
            {
                MemoryLocation = EIcMemoryLocation.KillPassword,
                DisplayValue = _resourceServer.GetText("IDS_RFID_READTAG_MEM_KILL_PW")
            });
            NotifyPropertyChanged("MemoryLocations");

            // The toolbars are rebuilt so their captions come from the resource server just set.
            // Poll, flush and export get whatever handler is registered so far, or null if none
            // is.
            BuildToolbarCommon();
            BuildToolbarTagProperty();

            // Replaces the constructor's English defaults with localized column and panel titles.
            HeaderIdx = _resourceServer.GetText("IDS_RFID_BASIC_DEBUS_LOGHEADER_INDEX");
            HeaderEpc = _resourceServer.GetText("IDS_RFID_COLUMN_EPC");
            HeaderRssi = _resourceServer.GetText("IDS_RFID_COLUMN_RSSI");
            HeaderRssiMin = _resourceServer.GetText("IDS_RFID_COLUMN_RSSI_MIN");
            HeaderRssiMax = _resourceServer.GetText("IDS_RFID_COLUMN_RSSI_MAX");
            HeaderPhase = _resourceServer.GetText("IDS_RFID_COLUMN_PHASE");
            HeaderReadCount = _resourceServer.GetText("IDS_RFID_COLUMN_READ_COUNT");
            HeaderTransponderSlot = _resourceServer.GetText("IDS_RFID_COLUMN_TRANSPONDERSLOT");
            HeaderPassword = _resourceServer.GetText("IDS_RFID_READTAG_MEM_ACCESS_PW");
            HeaderTimeStamp = _resourceServer.GetText("IDS_RFID_COLUMN_TIMESTAMP");
            Header = _resourceServer.GetText("IDS_RFID_BASIC_TEST_HEADER");
            HeaderTagOperations = _resourceServer.GetText("IDS_RFID_TAG_OPERATIONS_HEADER");
            HeaderStartWord = _resourceServer.GetText("IDS_RFID_BASIC_HEADER_STARTWORD");
            HeaderWordLength = _resourceServer.GetText("IDS_RFID_BASIC_HEADER_WORDLENGTH");
            HeaderMemoryLocations = _resourceServer.GetText("IDS_RFID_TAG_HEADER_MEMORY_LOCATIONS");
            HeaderManufactorModel = _resourceServer.GetText("IDS_RFID_BASIC_HEADER_MANUFACTOR_MODEL");
            MainToolbarCaption = _resourceServer.GetText("IDS_RFID_BASIC_TOOLBAR_CAPTION_RFID_COMMON");
            HeaderAntennaNo = _resourceServer.GetText("IDS_RFID_ANTENNA");

            // Grouping is switched on, which rebuilds the grouped view from the plain reads kept
            // so far and points RfidTags at it.
            NotifyPropertyChanged("FocusedTag");
            SetGroupedTagList(true);
        }

        /// <summary>
        ///     This property allows to provide the lagnuage specific button text of the main tollbar
        /// </summary>
        public string MainToolbarCaption
        {
            get => _mainToolbarCaption;
            set => SetProperty(ref _mainToolbarCaption, value);
        }

        public string HeaderIdx
        {
            get => _headerIdx;
            set => SetProperty(ref _headerIdx, value);
        }

        public string HeaderEpc
        {
            get => _headerEpc;
            set => SetProperty(ref _headerEpc, value);
        }

        public string HeaderAntennaNo
        {
            get => _headerAntennaNo;
            set => SetProperty(ref _headerAntennaNo, value);
        }

        /// <summary>
        /// Controls whether the antenna number column is shown; its value is kept in
        /// _antennaNoVisible.
        /// </summary>
        public bool ShowAntennaNoInTagList
        {
            get => _antennaNoVisible;
            set => SetProperty(ref _antennaNoVisible, value);
        }

        public string HeaderRssi
        {
            get => _headerRssi;
            set => SetProperty(ref _headerRssi, value);
        }

        public string HeaderRssiMin
        {
            get => _headerRssiMin;
            set => SetProperty(ref _headerRssiMin, value);
        }

        public string HeaderRssiMax
        {
            get => _headerRssiMax;
            set => SetProperty(ref _headerRssiMax, value);
        }

        public string HeaderPhase
        {
            get => _headerPhase;
            set => SetProperty(ref _headerPhase, value);
        }

        public string HeaderReadCount
        {
            get => _headerReadCount;
            set => SetProperty(ref _headerReadCount, value);
        }

        /// <summary>
        /// Exposes the same collection instance that Initialize refills, so bindings keep working
        /// across repeated Initialize calls.
        /// </summary>
        public ObservableCollection<TidMemoryLocation> AvailableMemoryLocations => _availableMemoryLocations;

        /// <summary>
        /// True while continuous polling is on, as set by PollAllRfidTags.
        /// </summary>
        public bool CommonOperationsActive
        {
            get => _commonOperationsActive;

            set => SetProperty(ref _commonOperationsActive, value);
        }

        /// <summary>
        /// Holds the last state given to a tag memory button through ReadOneRfidTag,
        /// WriteOneRfidTag or SetButtonStatus.
        /// </summary>
        public bool TagOperationsActive
        {
            get => _tagOperationsActive;

            set => SetProperty(ref _tagOperationsActive, value);
        }

        /// <summary>
        /// When true, read, write, increment and decrement requests are raised with the password
        /// flag set.
        /// </summary>
        public bool IsPasswordVisible
        {
            get => _isPasswordVisible;

            set => SetProperty(ref _isPasswordVisible, value);
        }

        public string HeaderTransponderSlot
        {
            get => _headerTransponderSlot;
            set => SetProperty(ref _headerTransponderSlot, value);
        }

        public string HeaderTimeStamp
        {
            get => _headerTimeStamp;
            set => SetProperty(ref _headerTimeStamp, value);
        }

        public string HeaderStartWord
        {
            get => _headerStartWord;
            set => SetProperty(ref _headerStartWord, value);
        }

        public string HeaderWordLength
        {
            get => _headerWordLength;
            set => SetProperty(ref _headerWordLength, value);
        }

        public string HeaderPassword
        {
            get => _headerPassword;
            set => SetProperty(ref _headerPassword, value);
        }


        public string HeaderMemoryLocations
        {
            get => _headerMemoryLocations;
            set => SetProperty(ref _headerMemoryLocations, value);
        }

        public string HeaderManufactorModel
        {
            get => _headerManufactorModel;
            set => SetProperty(ref _headerManufactorModel, value);
        }

        /// <summary>
        /// Changing the focused tag re-evaluates every tag command, because each predicate looks at
        /// this tag's selected memory location. The null checks cover calls made before the tag
        /// toolbar exists.
        /// </summary>
        public RfidTag FocusedTag
        {
            get => _focusedTag;
            set
            {
                SetProperty(ref _focusedTag, value);
                _commandReadFromTag?.RaiseCanExecuteChanged();
                _commandWriteToTag?.RaiseCanExecuteChanged();
                _increment?.RaiseCanExecuteChanged();
                _decrement?.RaiseCanExecuteChanged();
                _commandAccessPasswordTransmission?.RaiseCanExecuteChanged();
                NotifyPropertyChanged("IsPasswordVisible");
            }
        }

        /// <summary>
        ///     Property which provides a list of polled tags.
        /// </summary>
        public ObservableCollection<RfidTag> RfidTags => _rfidTags;

        /// <summary>
        /// Only a flag; the actual collection swap happens in SetGroupedTagList, which sets it.
        /// </summary>
        public bool IsGrouped
        {
            get => _isGrouped;
            set => SetProperty(ref _isGrouped, value);
        }

        #region Tag list, RFID tag operations

        /// <summary>
        ///     Event implementation which is triggered on button "Read from tag" is clicked.
        /// </summary>
        public event EventHandler<TagActionRequestEventArgs> OnReadTagMemory;

        /// <summary>
        ///     Event implementation which is triggered on button "Write to Tag" is clicked.
        /// </summary>
        public event EventHandler<TagActionRequestEventArgs> OnWriteTagMemory;

        /// <summary>
        /// Raised by the increment command, and only when the focused tag's memory location is EPC
        /// and UID.
        /// </summary>
        public event EventHandler<TagActionRequestEventArgs> OnWriteIncrementTagMemory;

        /// <summary>
        /// Raised by the decrement command under the same condition as the increment request.
        /// </summary>
        public event EventHandler<TagActionRequestEventArgs> OnWriteDecrementTagMemory;

        /// <summary>
        ///     Each newly detected RFID tag is inidividually raised here.
        /// </summary>
        /// <param name="tag">The value object of the tag.</param>
        public void AddOrUpdateRfidTag(RfidTag tag)
        {
            // Reads without an EPC are logged and dropped, so every listed tag has a non-empty
            // EPC.
            if (tag.EPC == null || tag.EPC.Length == 0)
            {
                log.Warn("Invalid tag object / EPC Id not set!");
                return;
            }

            log.Debug($"Adding or updating RFID tag {tag.EPC.ToHexHumanString()}...");

            // With grouping on, the read goes to the plain list and either creates a grouped entry
            // or updates the existing one for its EPC. With grouping off only the plain list
            // grows, and the grouped view is rebuilt when grouping returns.
            if (IsGrouped)
            {
                var foundIndex = _groupedRfidTags.ToList().FindIndex(x => x.EpcEquals(tag));

                // The clone is taken after AddToPlainTags has set TidProperties and the RSSI
                // bounds on the read.
                if (foundIndex == -1)
                {
                    //EPC was not found anywhere in tag list, so let's add it!
                    AddToPlainTags(tag);
                    _groupedRfidTags.Add(tag.Clone()); // Add a clone, otherwise duplicate reference in two collections
                }
                else
                {
                    //Update tag in grouped list
                    UpdateTag(tag, foundIndex);
                }
            }
            else
            {
                AddToPlainTags(tag);
            }

            // The clear, group and export buttons depend on the list being non-empty, so they
            // re-evaluate after every add.
            _commandClearRfidTagList.RaiseCanExecuteChanged();
            _commandGroupRfidTagList.RaiseCanExecuteChanged();
            _commandExportTagslistToCsv.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Folds one new read into the grouped entry at foundIndex. The latest antenna, phase, slot
        /// and time replace the old values, the count rises by one and the RSSI bounds widen; the
        /// read itself still goes into the plain list.
        /// </summary>
        private void UpdateTag(RfidTag tag, int foundIndex)
        {
            // Update most recent values
            _groupedRfidTags[foundIndex].AntennaNo = tag.AntennaNo;
            _groupedRfidTags[foundIndex].Phase = tag.Phase;
            _groupedRfidTags[foundIndex].TransponderSlot = tag.TransponderSlot;
            _groupedRfidTags[foundIndex].TimeStamp = tag.TimeStamp;
            _groupedRfidTags[foundIndex].ReadCount++;
            ComputeRssiAndMinAndMax(foundIndex, tag);
            AddToPlainTags(tag);
        }

        /// <summary>
        /// Gives each read its own TidProperties, wired to refresh the five tag commands and
        /// holding a deep copy of the EPC. RSSI min and max start at this read's value, so a single
        /// read has equal bounds.
        /// </summary>
        private void AddToPlainTags(RfidTag tag)
        {
            tag.TIDProperties = new TidProperties(_resourceServer,
                                        //The manner to handle propertychanged notifications among repeaters and TidProperties is not consistent anymore!
                                        _commandReadFromTag.RaiseCanExecuteChanged,
                                        _commandWriteToTag.RaiseCanExecuteChanged,
                                        _commandAccessPasswordTransmission.RaiseCanExecuteChanged,
                                        _increment.RaiseCanExecuteChanged,
                                        _decrement.RaiseCanExecuteChanged){
                                             EPC = tag.EPC.CloneDeep(),
                                             //Default choice is 'epcl&Uid' memory location. This is important due to index check 
                                             // on RaiseCanExecute event the control buttons!
                                             SelectedMemoryLocation  = _availableMemoryLocations.Count >= 2
                                                                          ? _availableMemoryLocations[2]
                                                                          : _availableMemoryLocations[1]
                                         };
            tag.RSSIMin = tag.RSSI;
            tag.RSSIMax = tag.RSSI;
            _plainRfidTags.Add(tag);
        }

        /// <summary>
        /// RfidTags returns whichever collection _rfidTags points to, so a property change is
        /// raised after the swap for the view to rebind. Each switch-on builds a new grouped
        /// collection from a snapshot of the plain reads.
        /// </summary>
        private void SetGroupedTagList(bool isGrouped)
        {
          IsGrouped = isGrouped;

          if (IsGrouped)
          {
            var taglist = GetGroupedTags(_plainRfidTags.ToList());
            _groupedRfidTags = new ObservableCollection<RfidTag>(taglist);
            _rfidTags = _groupedRfidTags;
          }
          else
          {
            _rfidTags = _plainRfidTags;
          }

          NotifyPropertyChanged("RfidTags");
        }

        /// <summary>
        /// Toggles grouping from the toolbar check button.
        /// </summary>
        private void OnGroupTagList(object obj)
        {
            SetGroupedTagList(!IsGrouped);
        }

        /// <summary>
        ///     Group all tags having the same EPC ID.
        /// </summary>
        /// <param name="tags">Tag list to group.</param>
        /// <returns>Grouped tag list.</returns>
        private List<RfidTag> GetGroupedTags(List<RfidTag> tags)
        {
            // Groups by the EPC's string form and merges each group into one entry. Example: plain
            // reads A, B, A give two entries, and A's ReadCount is the sum of the counts of its
            // two reads.
            return tags
                   .GroupBy(x => x.EpcAsString)
                   .Select(x => MergeTags(x.ToList())).ToList();
        }

        /// <summary>
        /// Starts from a clone of the earliest read by TimeStamp, which leaves the plain entries
        /// untouched. It then folds in every read after the first in list order through UpdateTag,
        /// so the latest values come from the last read in that order. An empty group gives null,
        /// although GroupBy does not produce empty groups.
        /// </summary>
        private RfidTag MergeTags(List<RfidTag> tags)
        {
            if (!tags.Any())
                return null;

            var first = tags.OrderBy(x => x.TimeStamp).First().Clone();

            tags.Skip(1).ToList().ForEach(x => UpdateTag(first, x));
            return first;
        }

        /// <summary>
        /// Unlike the index-based overload, this adds the read's own ReadCount rather than one. It
        /// also copies the read's antenna, phase, slot and time and widens the RSSI bounds.
        /// </summary>
        private void UpdateTag(RfidTag existing, RfidTag tag)
        {
            existing.AntennaNo = tag.AntennaNo;
            existing.Phase = tag.Phase;
            existing.TransponderSlot = tag.TransponderSlot;
            existing.TimeStamp = tag.TimeStamp;
            existing.ReadCount += tag.ReadCount;
            ComputeRssiAndMinAndMax(existing, tag);
            log.Debug($"Updated tag: {tag.EPC.ToHexHumanString()}");
        }

        /// <summary>
        ///     Hook to set the ui state of Poll all tags from reader once the operation has been cancelled by an error.
        /// </summary>
        /// <param name="status"></param>
        public void PollAllRfidTags(bool status)
        {
            // The poll-all button is found by its command action. If the toolbar has not been
            // built, the button is missing and an exception is thrown.
            var item = ToolbarItemsMain.ToList().Find(x => x.CommandAction == ERfidBasicCommandAction.PollAll);

            if (item == null)
            {
                throw new ArgumentNullException(nameof(status));
            }

            log.Debug("Poll all RFID tags...");

            // Switching on an unchecked button checks and executes it, so the poll request goes
            // out as on a click. The final checked state and CommonOperationsActive always equal
            // status.
            if (status && !item.IsChecked)
            {
                item.IsChecked = true;
                item.Execute(null);
            }

            item.IsChecked = status;
            CommonOperationsActive = status;
        }

        /// <summary>
        ///     Provide the new EpcId of a RFID tag changed by the user.
        /// </summary>
        /// <param name="existingEpcId"></param>
        /// <param name="newEpcId"></param>
        public void UpdateRfidEpcId(byte[] existingEpcId, byte[] newEpcId)
        {
            // The current view and the plain reads are searched, since the grouped list is rebuilt
            // from the plain reads. Every match gets the same newEpcId array instance.
            var taglist = _rfidTags.Union(_plainRfidTags).Where(x => x.EpcEquals(existingEpcId));

            // The query is materialized once, because the loop below changes EPCs and would
            // otherwise change what the filter matches.
            var rfidTags = taglist as RfidTag[] ?? taglist.ToArray();

            // An EPC that matches nothing is ignored without logging.
            if (!rfidTags.Any())
            {
                return;
            }


            log.Debug($"Updating EPC of tag {existingEpcId.ToHexHumanString()} to {newEpcId.ToHexHumanString()}");

            foreach (var tag in rfidTags)
            {
                tag.EPC = newEpcId;
            }

            // The list sizes do not change here, so only the clear and group commands are
            // refreshed.
            _commandClearRfidTagList.RaiseCanExecuteChanged();
            _commandGroupRfidTagList.RaiseCanExecuteChanged();
        }

        /// <summary>
        ///     Tags could be removed by IoLink-like drag and drop functionality or via programmatic changes.
        /// </summary>
        /// <param name="tag"></param>
        public void RemoveRfidTag(RfidTag tag)
        {
            //Find all tags having the same EPC... Usually just one at the same or independence of enabling or disabling the grouping.
            // The plain reads are searched too, since the grouped list is rebuilt from them.
            var taglist = _rfidTags.Union(_plainRfidTags).Where(x => x.EpcEquals(tag));

            // The query is materialized before removal, because removing from the source
            // collections while the lazy query runs would break its enumeration.
            var rfidTags = taglist as RfidTag[] ?? taglist.ToArray();

            if (!rfidTags.Any())
            {
                return; // Not found!
            }

            log.Debug("Removing RFID tag " + tag.EPC.ToHexHumanString());

            // Each match is removed from both the current view and the plain list. When the view
            // is the plain list, the second Remove finds nothing left to remove.
            foreach (var rfidTag in rfidTags)
            {
                _rfidTags.Remove(rfidTag);
                _plainRfidTags.Remove(rfidTag);
            }
        }

        /// <summary>
        /// Looks the entry up in _rfidTags, which is the grouped collection while grouping is on,
        /// so the index taken from _groupedRfidTags points at the same entry.
        /// </summary>
        private void ComputeRssiAndMinAndMax(int foundIndex, RfidTag tag)
        {
            if (string.IsNullOrEmpty(tag.RSSI))
            {
                return;
            }

            var foundTag = _rfidTags[foundIndex];
            ComputeRssiAndMinAndMax(foundTag, tag);
        }

        /// <summary>
        /// The newest RSSI text is always copied, but min and max change only when it parses as an
        /// invariant-culture number. A stored bound that does not parse is replaced outright.
        /// Example: bounds -60 and -50 with a new -70 give min -70 and max -50, and a later -40
        /// raises max to -40.
        /// </summary>
        private void ComputeRssiAndMinAndMax(RfidTag existingTag, RfidTag tag)
        {
            if (string.IsNullOrEmpty(tag.RSSI))
            {
                return;
            }

            double value;
            try
            {
                existingTag.RSSI = tag.RSSI;
                value = Convert.ToDouble(tag.RSSI, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return;
            }

            double existing;
            if (double.TryParse(existingTag.RSSIMin, NumberStyles.Any, CultureInfo.InvariantCulture, out existing))
            {
                if (value < existing)
                {
                    existingTag.RSSIMin = tag.RSSI;
                }
            }
            else
            {
                existingTag.RSSIMin = tag.RSSI;
            }

            if (double.TryParse(existingTag.RSSIMax, NumberStyles.Any, CultureInfo.InvariantCulture, out existing))
            {
                if (value > existing)
                {
                    existingTag.RSSIMax = tag.RSSI;
                }
            }
            else
            {
                existingTag.RSSIMax = tag.RSSI;
            }
        }
        #endregion

        #region IFeatureReadWriteSettings methods

        /// <summary>
        /// Releases the repository and clears the field, so a later Initialize opens a new one; a
        /// second call does nothing.
        /// </summary>
        public void CleanUp()
        {
            if (_repository != null)
            {
                _repository.CleanUp();
                _repository = null;
            }
        }

        /// <summary>
        ///     Explicitly set the TID so that the user interface is capable of displaying manufactor and model.
        /// </summary>
        /// <param name="epc"></param>
        /// <param name="tiDstream">
        ///     The TID as a byte array, may be null.
        /// </param>
        public bool SetRfidTagTid(byte[] epc, byte[] tiDstream)
        {
            // Only the current view is searched for tags with this EPC.
            var foundTags = _rfidTags.Where(x => x.EpcEquals(epc));

            var rfidTags = foundTags as RfidTag[] ?? foundTags.ToArray();

            if (!rfidTags.Any())
            {
                log.Error("Invalid RFID tag overgiven to setup TID informations or the TID bytestream is invalid!");
                return false;
            }

            // At least four bytes are required because bytes 1 to 3 carry the identifiers; byte 0
            // is not read.
            if ((tiDstream == null) || (tiDstream.Length < 4))
            {
                log.Error("Invalid RFID tag overgiven to setup TID informations or the TID bytestream is invalid!");
                return false;
            }

            log.Debug($"Setting RFID tag id '{epc.ToHexHumanString()}'...");

            // The manufacturer id is 12 bits taken from byte 1 and the high nibble of byte 2, and
            // the model id is 12 bits from the low nibble of byte 2 and byte 3. Example: bytes 1
            // to 3 of 0x12, 0x34, 0x56 give manufacturer 0x123 (291) and model 0x456 (1110).
            var manufactorId = tiDstream[1] << 4;
            manufactorId += (tiDstream[2] & 0xf0) >> 4;

            var modelId = (tiDstream[2] & 0x0f) << 8;
            modelId += tiDstream[3];

            log.Debug($"Read manufactor id '{manufactorId}', model '{modelId}'");

            // One lookup serves every matching tag. If either part is not found, the method sets
            // the unknown text on the tag being processed and returns false at once.
            var manufactorAndModel = _repository.GetManufactorAndModel(manufactorId, modelId);

            foreach (var rfidTag in rfidTags)
            {
                if (manufactorAndModel.Item1 == null || manufactorAndModel.Item2 == null)
                {
                    rfidTag.TIDProperties.ManufactorAndModel = _resourceServer.GetText("IDS_UNKOWN");
                    log.Debug("Unknown IC Manufactor or Model (not found)!");
                    return false;
                }

                rfidTag.TIDProperties.ManufactorAndModel = manufactorAndModel.Item1.Name + " " + manufactorAndModel.Item2.Name;


                //After getting the TidProperties for this tag the DD can
                //ask for the possible memory locations.
                rfidTag.TIDProperties.Model = manufactorAndModel.Item2;
                log.Debug("New manufactor and model: " + rfidTag.TIDProperties.ManufactorAndModel);
            }

            return true;
        }

        /// <summary>
        ///     This method should be called by the IODD DLL, when a Clear All RFID tags should be carried out.
        /// </summary>
        public void ClearTagList()
        {
            //The clear all command cannot be executed if a tag is selected, otherwise
            //the tag operations cannot be displayed properly => 
            //so set selected tag to null > deselect any tag from propertygrid!
            if (FocusedTag != null)
            {
                // The focused tag's properties are dropped and the tag is deselected, so the tag
                // operation panel and the tag commands no longer refer to a cleared tag.
                FocusedTag.TIDProperties = null;
                FocusedTag = null;
            }

            log.Debug("Clearing the tag list...");

            // RfidTags is one of the two backing lists, so the two explicit clears cover the one
            // that is not current.
            RfidTags.Clear();
            _plainRfidTags.Clear();
            _groupedRfidTags.Clear();

            // To activate the button to "Polled tags", indicating that the polling is to be disabled first!
            SetButtonStatus(ERfidBasicButton.ReadTagMemory, ERfidBasicButtonProperty.IsChecked, false);
            // SetButtonStatus has also set TagOperationsActive to false, and the clear and group
            // commands now see an empty list.
            _commandClearRfidTagList.RaiseCanExecuteChanged();
            _commandGroupRfidTagList.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Looks the EPC up in the current view and falls back to the focused tag, returning false
        /// only when neither exists. The message goes into that tag's read/write status text.
        /// </summary>
        public bool SetStatusMessage(byte[] epc, string message)
        {
            var foundTag = RfidTags.ToList().Find(x => x.EpcEquals(epc));
            foundTag = foundTag ?? FocusedTag;

            if (foundTag == null)
            {
                return false;
            }

            log.Debug($"Set status message for tag with EPC {epc.ToHexHumanString()} ");

            foundTag.TIDProperties.ErrorReadWrite = message;
            return true;
        }

        /// <summary>
        ///     This method can be called by the dd to influence if a certain button on the basic ui shall be (de-)activated at a
        ///     certain time of
        ///     the lifecycle of the dd/dtm.
        /// </summary>
        public void SetButtonStatus(ERfidBasicButton button, ERfidBasicButtonProperty property, bool enable)
        {
            // Any property other than IsChecked is applied to IsEnabled. For the four tag memory
            // buttons the same flag is also copied to TagOperationsActive, whichever property is
            // set, while the poll, flush and password buttons leave it alone. Unknown buttons
            // throw.
            log.Debug($"Set status for button '{Enum.GetName(typeof(ERfidBasicButton), button)} / {Enum.GetName(typeof(ERfidBasicButtonProperty), property)}..");

            switch (button)
            {
                case ERfidBasicButton.PollTag:
                    if (property == ERfidBasicButtonProperty.IsChecked)
                    {
                        _commandPollTag.IsChecked = enable;
                    }
                    else
                    {
                        _commandPollTag.IsEnabled = enable;
                    }

                    break;
                case ERfidBasicButton.PollAllTags:

                    if (property == ERfidBasicButtonProperty.IsChecked)
                    {
                        _commandPollAllTags.IsChecked = enable;
                    }
                    else
                    {
                        _commandPollAllTags.IsEnabled = enable;
                    }

                    break;
                case ERfidBasicButton.ClearPolledTagsFromReader:

                    if (property == ERfidBasicButtonProperty.IsChecked)
                    {
                        _commandClearPolledTagsFromReader.IsChecked = enable;
                    }
                    else
                    {
                        _commandClearPolledTagsFromReader.IsEnabled = enable;
                    }

                    break;
                case ERfidBasicButton.ReadTagMemory:

                    if (property == ERfidBasicButtonProperty.IsChecked)
                    {
                        _commandReadFromTag.IsChecked = enable;
                    }
                    else
                    {
                        _commandReadFromTag.IsEnabled = enable;
                    }

                    TagOperationsActive = enable;
                    break;
                case ERfidBasicButton.WriteTagMemory:
                    if (property == ERfidBasicButtonProperty.IsChecked)
                    {
                        _commandWriteToTag.IsChecked = enable;
                    }
                    else
                    {
                        _commandWriteToTag.IsEnabled = enable;
                    }

                    TagOperationsActive = enable;
                    break;
                case ERfidBasicButton.WriteTagMemoryIncrement:
                    if (property == ERfidBasicButtonProperty.IsChecked)
                    {
                        _increment.IsChecked = enable;
                    }
                    else
                    {
                        _increment.IsEnabled = enable;
                    }

                    TagOperationsActive = enable;
                    break;
                case ERfidBasicButton.WriteTagMemoryDecrement:
                    if (property == ERfidBasicButtonProperty.IsChecked)
                    {
                        _decrement.IsChecked = enable;
                    }
                    else
                    {
                        _decrement.IsEnabled = enable;
                    }

                    TagOperationsActive = enable;
                    break;

                case ERfidBasicButton.PasswordAccess:

                    if (property == ERfidBasicButtonProperty.IsChecked)
                    {
                        _commandAccessPasswordTransmission.IsChecked = enable;
                    }
                    else
                    {
                        _commandAccessPasswordTransmission.IsEnabled = enable;
                    }

                    break;

                default:
                    throw new ArgumentOutOfRangeException(nameof(button), button, null);
            }
        }


        /// <summary>
        ///     This method allows you to get the status of a certain button on the toolbar.
        /// </summary>
        public bool GetButtonStatus(ERfidBasicButton button, ERfidBasicButtonProperty property)
        {
            // Mirrors SetButtonStatus: IsChecked reads the checked state, any other property reads
            // IsEnabled, and unknown buttons throw.
            log.Debug($"Get status for button '{Enum.GetName(typeof(ERfidBasicButton), button)} / {Enum.GetName(typeof(ERfidBasicButtonProperty), property)}..");


            switch (button)
            {
                case ERfidBasicButton.PollTag:

                    return property == ERfidBasicButtonProperty.IsChecked ? _commandPollTag.IsChecked : _commandPollTag.IsEnabled;
                case ERfidBasicButton.PollAllTags:

                    return property == ERfidBasicButtonProperty.IsChecked ? _commandPollAllTags.IsChecked : _commandPollAllTags.IsEnabled;
                case ERfidBasicButton.ClearPolledTagsFromReader:

                    return property == ERfidBasicButtonProperty.IsChecked
                               ? _commandClearPolledTagsFromReader.IsChecked
                               : _commandClearPolledTagsFromReader.IsEnabled;
                case ERfidBasicButton.ReadTagMemory:

                    return property == ERfidBasicButtonProperty.IsChecked ? _commandReadFromTag.IsChecked : _commandReadFromTag.IsEnabled;
                case ERfidBasicButton.WriteTagMemory:

                    return property == ERfidBasicButtonProperty.IsChecked ? _commandWriteToTag.IsChecked : _commandWriteToTag.IsEnabled;
                case ERfidBasicButton.WriteTagMemoryIncrement:

                    return property == ERfidBasicButtonProperty.IsChecked ? _increment.IsChecked : _increment.IsEnabled;
                case ERfidBasicButton.WriteTagMemoryDecrement:

                    return property == ERfidBasicButtonProperty.IsChecked ? _decrement.IsChecked : _decrement.IsEnabled;
                case ERfidBasicButton.PasswordAccess:

                    return property == ERfidBasicButtonProperty.IsChecked ? _commandAccessPasswordTransmission.IsChecked : _commandAccessPasswordTransmission.IsEnabled;
                default:
                    throw new ArgumentOutOfRangeException(nameof(button), button, null);
            }
        }

        /// <summary>
        ///     Defines whether the password access can be toggled; a memory location must be selected.
        /// </summary>
        private bool OnCanAccessTransmitPassword(object parameter)
        {
            // Enabled only for a focused tag whose TidProperties has a selected memory location.
            return FocusedTag?.TIDProperties?.SelectedMemoryLocation != null;
        }

        /// <summary>
        ///     Toggles the display with or without password.
        /// </summary>
        private void OnAccessTransmitPassword(object parameter)
        {
            // The new value is sent with the focused tag's next read or write request.
            IsPasswordVisible = !IsPasswordVisible;
        }

        #endregion

        /// <summary>
        /// Does nothing without a focused tag. The request carries the selected memory location, or
        /// null when none is chosen, together with the password flag.
        /// </summary>
        public void RaiseOnReadTagMemory()
        {
            if (_focusedTag == null)
            {
                return;
            }

            OnReadTagMemory?.Invoke(this,
                _focusedTag.TIDProperties.SelectedMemoryLocation != null
                    ? new TagActionRequestEventArgs(_focusedTag, _focusedTag.TIDProperties.SelectedMemoryLocation.MemoryLocation, IsPasswordVisible)
                    : new TagActionRequestEventArgs(_focusedTag, null, IsPasswordVisible));
            // Increment and decrement depend on the focused tag's Data and memory location, so
            // they re-evaluate after a read request.
            _increment.RaiseCanExecuteChanged();
            _decrement.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Resets the focused tag's status text to the ready text, then raises the write request
        /// with true as its fourth argument; the memory location is null when none is chosen.
        /// </summary>
        public void RaiseOnWriteTagMemory()
        {
            if (_focusedTag == null)
            {
                return;
            }

            FocusedTag.TIDProperties.ErrorReadWrite = _resourceServer.GetText("IDS_RFID_BASIC_ERROR_STATUS_READY");

            OnWriteTagMemory?.Invoke(this,
                _focusedTag.TIDProperties.SelectedMemoryLocation != null
                    ? new TagActionRequestEventArgs(_focusedTag,
                        _focusedTag.TIDProperties.SelectedMemoryLocation.MemoryLocation, IsPasswordVisible, true)
                    : new TagActionRequestEventArgs(_focusedTag, null, IsPasswordVisible, true));
        }

        /// <summary>
        /// Command handler for the read button; the request logic sits in RaiseOnReadTagMemory.
        /// </summary>
        private void OnReadFromTag(object parameter)
        {
            RaiseOnReadTagMemory();
        }

        /// <summary>
        /// Enabled only when the focused tag has a selected memory location.
        /// </summary>
        private bool OnCanReadFromTag(object parameter)
        {
            if (FocusedTag?.TIDProperties?.SelectedMemoryLocation == null)
            {
                return false;
            }

            return true;
        }

        private void OnWriteToTag(object parameter)
        {
            RaiseOnWriteTagMemory();
        }

        /// <summary>
        /// Treats the first 12 bytes of the focused tag's Data as one big-endian counter, adds one
        /// with carry and writes the result back into Data. The increment request is raised only
        /// for the EPC and UID location; for other locations Data changes but no request goes out.
        /// Empty, null or odd-length Data leaves everything as it is.
        /// </summary>
        private void OnIncrementWriteToTag(object parameter)
        {
            if (_focusedTag?.TIDProperties == null)
            {
                return;
            }

            var properties = _focusedTag.TIDProperties;

            FocusedTag.TIDProperties.ErrorReadWrite = _resourceServer.GetText("IDS_RFID_BASIC_ERROR_STATUS_READY");

            var bytes = ConvertToHexByteArray(properties.Data);
            if (bytes.Length == 0)
            {
                return;
            }

            // Example: last bytes 0x01 0xFF become 0x02 0x00, with the carry moving one byte left;
            // the array is changed in place.
            var incremented = IncrementByteArray(bytes, bytes.Length - 1);

            // Data longer than 24 characters keeps its tail: the first 24 characters, which hold
            // the 12 parsed bytes, are replaced by the new hex text. Shorter Data is replaced
            // whole.
            if (properties.Data.Length > 24)
            {
                properties.Data = properties.Data.Remove(0, 24);
                properties.Data = properties.Data.Insert(0, incremented.ToHexHumanString());
            }
            else
            {
                properties.Data = incremented.ToHexHumanString();
            }

         
            // Only increment the tag for the EPC! 
            if (properties.SelectedMemoryLocation.MemoryLocation == EIcMemoryLocation.EpcAndUid)
            {
                OnWriteIncrementTagMemory?.Invoke(this,
                    properties.SelectedMemoryLocation != null
                    ? new TagActionRequestEventArgs(_focusedTag, properties.SelectedMemoryLocation.MemoryLocation, IsPasswordVisible, true)
                    : new TagActionRequestEventArgs(_focusedTag, null, IsPasswordVisible, true));
            }
        }

        /// <summary>
        /// Counterpart of OnIncrementWriteToTag that subtracts one with borrow and raises the
        /// decrement request under the same EPC and UID condition.
        /// </summary>
        private void OnDecrementWriteToTag(object parameter)
        {
            if (_focusedTag == null)
            {
                return;
            }

            var properties = _focusedTag.TIDProperties;

            FocusedTag.TIDProperties.ErrorReadWrite = _resourceServer.GetText("IDS_RFID_BASIC_ERROR_STATUS_READY");

            var bytes = ConvertToHexByteArray(properties.Data);
            if (bytes.Length == 0)
            {
                return;
            }

            // Example: last bytes 0x02 0x00 become 0x01 0xFF, with the borrow moving one byte
            // left.
            var incremented = DecrementByteArray(bytes, bytes.Length - 1);

            if (properties.Data.Length > 24)
            {
                properties.Data = properties.Data.Remove(0, 24);
                properties.Data = properties.Data.Insert(0, incremented.ToHexHumanString());
            }
            else
            {
                properties.Data = incremented.ToHexHumanString();
            }

            //Only decrement the tag for the EPC ID!
            if (properties.SelectedMemoryLocation.MemoryLocation == EIcMemoryLocation.EpcAndUid)
            {
                OnWriteDecrementTagMemory?.Invoke(this,
                    properties.SelectedMemoryLocation != null
                    ? new TagActionRequestEventArgs(_focusedTag, properties.SelectedMemoryLocation.MemoryLocation, IsPasswordVisible, true)
                    : new TagActionRequestEventArgs(_focusedTag, null, IsPasswordVisible, true));
            }
        }

        /// <summary>
        /// Method function convert string to byte[]
        /// param data is information of EPC/UID.
        /// </summary>
        private byte[] ConvertToHexByteArray(string data)
        {
            // Null, empty or odd-length data gives an empty array, and the caller then leaves
            // Data and the tag unchanged.
            if (data == null || data.Any() == false || data.Length%2 != 0)
            {
                log.Error("Invalid data length of tag data!");
                return new byte[0];
            }

            // Only the first 24 hex characters are parsed, two per byte, into a fixed 12-byte
            // array; characters after them are not read here.
            var ret = new byte[12]; 

            for (var i = 0; i < 12; i++)
            {
              ret[i] = byte.Parse(data.Substring(i * 2, 2), NumberStyles.HexNumber);
            }
            return ret;
        }

        /// <summary>
        /// Decrements in place and returns true when the byte wrapped from 0 to 255, which signals
        /// a borrow.
        /// </summary>
        private bool DecrementByte(ref byte foo)
        {
            var cur = foo;
            foo--;

            if (cur - 1 < 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Increments in place and returns true when the byte wrapped from 255 to 0, which signals
        /// a carry. Because cur is widened to int, cur + 1 can exceed 255.
        /// </summary>
        private bool IncrementByte(ref byte foo)
        {
            var cur = foo;
            foo++;

            if (cur + 1 > 255)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds one at idx and recurses one index to the left only while a carry remains. The input
        /// array itself is modified and returned, and the recursion stops once idx is zero or less.
        /// </summary>
        private byte[] IncrementByteArray(byte[] array, int idx)
        {
            var retAry = array;

            if (idx <= 0)
            {
                return retAry;
            }

            var foo = array[idx];

            if (!IncrementByte(ref foo))
            {
                retAry[idx] = foo;
            }
            else
            {
                retAry[idx] = foo;
                IncrementByteArray(retAry, --idx);
            }

            return retAry;
        }

        /// <summary>
        /// Subtracts one at idx and recurses to the left only while a borrow remains, with the same
        /// in-place and stopping rules as IncrementByteArray.
        /// </summary>
        private byte[] DecrementByteArray(byte[] array, int idx)
        {
            var retAry = array;

            if (idx <= 0)
            {
                return retAry;
            }

            var foo = array[idx];

            if (!DecrementByte(ref foo))
            {
                retAry[idx] = foo;
            }
            else
            {
                retAry[idx] = foo;
                DecrementByteArray(retAry, --idx);
            }

            return retAry;
        }

        /// <summary>
        /// Same rule as OnCanReadFromTag: a focused tag with a selected memory location.
        /// </summary>
        private bool OnCanWriteToTag(object parameter)
        {
            if (FocusedTag?.TIDProperties?.SelectedMemoryLocation == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Enabled only for the EPC and UID location with at least 24 characters of Data. Integer
        /// division gives 24 / 4 = 6 but 23 / 4 = 5.
        /// </summary>
        private bool OnCanInOrDecrementWriteToTag(object parameter)
        {
            if (FocusedTag?.TIDProperties?.SelectedMemoryLocation == null)
            {
                return false;
            }

            var registerBox = FocusedTag?.TIDProperties?.SelectedMemoryLocation.MemoryLocation == EIcMemoryLocation.EpcAndUid;

            var canWrite = (FocusedTag?.TIDProperties?.Data.Length / 4 >= 6);

            return canWrite && registerBox;
        }

        /// <summary>
        ///     Holds the view model header.
        /// </summary>
        public string Header
        {
            get => _headerViewModel;

            set => SetProperty(ref _headerViewModel, value);
        }

        /// <summary>
        ///     Holds the TAG operations header.
        /// </summary>
        public string HeaderTagOperations
        {
            get => _headerTagOperations;
            set => SetProperty(ref _headerTagOperations, value);
        }

        /// <summary>
        /// Backing field of HeaderTagOperations.
        /// </summary>
        private string _headerTagOperations;
        /// <summary>
        /// The collection RfidTags returns, either the plain or the grouped list, as chosen by
        /// SetGroupedTagList.
        /// </summary>
        private ObservableCollection<RfidTag> _rfidTags;
        /// <summary>
        /// Backing field of IsGrouped.
        /// </summary>
        private bool _isGrouped;

        #region IFeatureIoDeviceDescriptionConnection implementation

        /// <summary>
        /// On the first explicit dispose, releases the repository and the resource server and
        /// clears both fields; later calls do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // dispose all managed resources
                    _repository?.Dispose();
                    ((IDisposable)_resourceServer)?.Dispose();
                    _repository = null;
                    _resourceServer = null;
                }

                _isDisposed = true;
            }
        }


        /// <summary>
        ///     Dispose the view model.
        /// </summary>
        public void Dispose()
        {
            // Runs the managed release path once and tells the garbage collector that no
            // finalization is needed.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}

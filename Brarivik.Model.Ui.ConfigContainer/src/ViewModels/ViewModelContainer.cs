using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Xpf.Docking;
using Brarivik.Model.DataModel;
using System.Windows;
using log4net;
using Brarivik.Model.Ui.ConfigContainer.Helpers;
using Brarivik.Model.Ui.ConfigContainer.Models;
using Brarivik.Model.Ui.ConfigContainer.Plugin;
using Brarivik.Model.Ui.Common.Enums;
using Brarivik.Model.DataModel.Resources;
using Brarivik.Model.Ui.IdentArea;

namespace Brarivik.Model.Ui.ConfigContainer.ViewModels {
    /// <summary>
    /// The Container-ViewModel
    /// </summary>
    internal class ViewModelContainer : ViewModelBaseDtm {

        #region Private

        /// <summary>
        /// The log object
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(ViewModelContainer));
        /// <summary>
        /// The container's control
        /// </summary>
        private IContainerUi _uiContainer;
        /// <summary>
        /// Enable/Disable the direct mode
        /// </summary>
        private bool _isInDirectMode;
        /// <summary>
        /// The parameter user level
        /// </summary>
        private int _parameterAccessLevel;
        /// <summary>
        /// The container's base path
        /// </summary>
        private readonly string _containerRootPath;
        /// <summary>
        /// The display mode for the navigation service
        /// </summary>
        private EDisplayModeNavigation _displayMode;

        /// <summary>
        /// Specifies the allowed parameter kinds that get displayed in the user interface
        /// </summary>
        private eParameterKind _allowedKinds;

        /// <summary>
        /// The view module block
        /// </summary>
        private string _block;

        /// <summary>
        /// The toolbar handler
        /// </summary>
        private Action<object> _actionHandler;
        /// <summary>
        /// Specifies whether the main values have to be visible or not within the parameter grids.
        /// (for instance Call Non Volatile Memory Error Counter Parameter in Channel Status)
        /// </summary>	
        private readonly bool _displayMainValues;
        #endregion

        /// <summary>
        /// Gets whether the main values have to be visible within the parameter grids.
        /// </summary>
        public bool DisplayMainValues {
            get {
                return _displayMainValues;
            }
        }

        /// <summary>
        /// Gets or sets if the inupt should be enabled, normally when the direct device access is inactive
        /// </summary>
        public bool IsInDirectMode {
            get {
                return _isInDirectMode;

            }
            set {
                try {

                    // ToList() iterates a snapshot, so a panel added or removed while the flag is
                    // pushed to the hosted controls cannot break the loop.
                    foreach (DocumentPanelMvvm ip in _documentPanels.ToList()) {
                        if (((ContentItem)ip).Content is IContainerUi container) {
                            container.IsInDirectMode = value;
                        }
                    }
                    // The backing field is updated only after every hosted control accepted the
                    // value; if one throws, the catch leaves the old flag in place while earlier
                    // controls already hold the new one.
                    _isInDirectMode = value;
                } catch {
                    log.Warn("Error while setting the direct mode!");
                }
            }
        }

        /// <summary>
        /// Gets the parameter access level
        /// </summary>
        public int ParameterAccessLevel {
            get {
                return _parameterAccessLevel;
            }
            set {
                // Equal values return early, so the user level lookup, the channel visibility pass
                // and the caption update run only on a real change.
                if (value != _parameterAccessLevel) {
                    SetProperty(ref _parameterAccessLevel, value);
                    // Becomes null when no known level matches the value (or the level list is
                    // null), which then leaves UserLevel as an empty string below.
                    SelectedUserLevel = _userLevels?.FirstOrDefault(x => x.cv == value);
                    // Runs after the field is set because the visibility checks read
                    // ParameterAccessLevel to compare against each parameter's expertOnly value.
                    CheckAndSetPanelsForInvisibleChannelsOrGroups();
                    UserLevel = SelectedUserLevel?.LevelName ?? "";
                }
            }
        }

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ViewModelContainer"/> class.
        /// </summary>
        /// <param name="containerRootPath">The container root path.</param>
        /// <param name="pathToResourceDb">The path to resource database.</param>
        /// <param name="identArea">The ident area viewmodel.</param>
        /// <param name="displayMainValues">If true, the parameter grids display the main values.</param>
        public ViewModelContainer(string containerRootPath, string pathToResourceDb, IViewIdentArea identArea, bool displayMainValues) : base(identArea) {
            _containerRootPath = containerRootPath;
            _displayMainValues = displayMainValues;
            _pathToResourceDb = pathToResourceDb;

            //Init toolbar collection even if we does not build it with "Build()" its currently empty!!!
            SetValue(ToolbarItemsProperty, new ObservableCollection<UiToolbarCommand>());

            //setup cache server to allow access to texts and images
            SetupResourceServer(OnResourceIsMissing);

        }
        #endregion


        /// <summary>
        /// Builds the user interface for the parameter container.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="block">The DTM module block.(PARA,DIAG,MONITOR......)</param>
        /// <param name="actionHandler">The action handler for this viewModel.</param>
        /// <param name="parameterAccessLevel">The parameter access level that is currently valid.</param>
        /// <param name="allowedKinds">Specifies the allowed parameter kinds that get displayed in the user interface.</param>
        /// <param name="supressClearModifiedAndUnkown">if set to <c>true</c> [supress clear modified and unkown].</param>
        /// <exception cref="System.ArgumentNullException">
        /// block - The block must be a valid string (PARA,MONITOR...)!
        /// or
        /// control - Invalid container user interface!
        /// </exception>
        /// <exception cref="System.InvalidOperationException">The current data model is invalid!</exception>
        public void Build(IContainerUi control, string block, Action<object> actionHandler, int parameterAccessLevel, eParameterKind allowedKinds, bool supressClearModifiedAndUnkown = false) {
            // Checked before anything is torn down, so an invalid call leaves the previously built
            // panels untouched.
            if (string.IsNullOrEmpty(block)) {
                throw new ArgumentNullException(nameof(block), "The block must be a valid string (PARA,MONITOR...)!");
            }
            // The language event, the user levels and the panel caption all read the module, so a
            // missing data model aborts before any state changes.
            if (_module == null) {
                throw new InvalidOperationException("The current data model is invalid!");
            }
            _uiContainer = control ?? throw new ArgumentNullException(nameof(control), "Invalid container user interface!");
            // The flag keeps repeated Build calls from adding the language handler more than once.
            if (!_onLanguageChangedEventSubscribed) {
                _module.Gui.OnLanguageChanged += OnLanguageChangedByModule;
                _onLanguageChangedEventSubscribed = true;
            }
            //always dispose current resource server instance if available
            SetupResourceServer(OnResourceIsMissing);

            //get the user information
            UserCaption = _resourceServer.GetText("IDS_BENUTZER");
            // The resource server was just recreated, so captions are read after that call and
            // never from a disposed instance.
            PasswordCaption = _resourceServer.GetText("IDS_PASSWORD");

            //setup the userlevels		
            _parameterAccessLevel = parameterAccessLevel;
            // The field must be assigned first because the level lookup inside matches against
            // _parameterAccessLevel.
            SetupUserLevels();

            //save the allowed kinds for viewing
            _allowedKinds = allowedKinds;

            // Stored for later visibility checks, which compare it to each channel's and group's
            // block list.
            _block = block;
            _actionHandler = actionHandler;

            //remove all existing UI controls and clear all associated events
            foreach (DocumentPanelMvvm ip in _documentPanels.ToList()) {
                // Old controls are detached and cleaned before the list is cleared; skipping this
                // would keep them subscribed and still raising value changes.
                IContainerUi container = ip.Content as IContainerUi;
                if (container != null) {
                    //unsubscribe the events to free allocated resources
                    try {
                        container.OnDataPointChangedByUser -= OnDataPointChangedByUser;
                    } catch (Exception ex) {
                        log.Error("Error occured while unsubscribing events from IContainer control!", ex);
                    }
                    // Runs even when unsubscribing failed, so resources are released either way.
                    container.CleanUp();
                } else {
                    log.Warn("Document panel doesn't contain a valid IContainer control! Jump over this control...");
                }
            }
            _documentPanels.Clear();

            //set the display mode for the parameter navigation
            switch (block.ToUpper()) {
                // The block is matched upper-cased, so "para" and "PARA" select the same mode.
                case "PARA":
                case "PARA_ON": //specialized mode for channel status and protocol configuration
                    _displayMode = EDisplayModeNavigation.DISPLAYMODE_PARAMETER;

                    break;

                case "DIAG":
                    _displayMode = EDisplayModeNavigation.DISPLAYMODE_DIAGNOSIS;
                    break;

                case "IDENT":
                    _displayMode = EDisplayModeNavigation.DISPLAYMODE_IDENT;
                    break;

                case "MONITOR":
                case "TREND":
                    _displayMode = EDisplayModeNavigation.DISPLAYMODE_MONITOR;

                    break;

                case "FORCE": //same as monitor but not readonly
                    _displayMode = EDisplayModeNavigation.DISPLAYMODE_FORCE_PARAMETER;

                    break;

                // Any block outside this list throws after the old panels are already gone, so the
                // container is left without content.
                default:
                    throw new NotImplementedException("Invalid BlockName! (allowed: para,para_on,diag,force,monitor,ident)");
            }


            // Needs _actionHandler and the new resource server, both set above.
            BuildToolbar();


            //add the control and assign worker events
            _uiContainer.Initialize(_containerRootPath, _module, _resourceServer, parameterAccessLevel);
            // Subscribed after Initialize, so changes raised by the control are only forwarded
            // once it holds the module and resource server.
            _uiContainer.OnDataPointChangedByUser += OnDataPointChangedByUser;
            DocumentPanelMvvm newPanel = new DocumentPanelMvvm {
                AllowContextMenu = false,
                AllowDrop = false,
                AllowFloat = false,
                AllowClose = false,
                AllowHide = false,
                AllowSelection = true,
                AllowDrag = false,
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                Caption = Module.Gui.name,
                Content = _uiContainer.GetInstance()
            };
            _documentPanels.Add(newPanel);
            newPanel.Focus();
            // The hosted control is focused after the panel so keyboard input lands in the content
            // rather than the panel frame.
            _uiContainer.GetInstance().Focus();

            _viewIdent.HeaderModuleType = _resourceServer.GetText("IDS_IDENT_HEADER_MODULE_TYPE");
            _viewIdent.HeaderModuleDescription = _resourceServer.GetText("IDS_IDENT_HEADER_MODULE_DESCRIPTION");

            // Force mode always starts with direct mode switched off, overriding whatever the
            // previous build had set.
            if (_displayMode == EDisplayModeNavigation.DISPLAYMODE_FORCE_PARAMETER) {
                IsInDirectMode = false;//default behavior is negative!  //-V3008
            }
        }

        /// <summary>
        /// Builds the toolbar.
        /// </summary>
        private void BuildToolbar() {
            // Cleared first so repeated builds do not stack duplicate help buttons.
            ClearToolbar();
            //build help toolbaritems
            ToolbarItems.Add(new UiToolbarCommand(_actionHandler, null, ECommandAction.ShowDotmFileHelp, EBarItemType.Button) { Caption = _resourceServer.GetText("IDS_DTM_HELP"), SmallGlyph = SvgItemImagesHelper.GetImage(ItemImage.HelpDtm), LargeGlyph = SvgItemImagesHelper.GetImage(ItemImage.HelpDtm) });
            ToolbarItems.Add(new UiToolbarCommand(_actionHandler, null, ECommandAction.ShowDeviceFileHelp, EBarItemType.Button) { Caption = _resourceServer.GetText("IDS_DEVICE_HELP"), SmallGlyph = SvgItemImagesHelper.GetImage(ItemImage.HelpDevice), LargeGlyph = SvgItemImagesHelper.GetImage(ItemImage.HelpDevice) });
        }

        #region EventHandlers

        /// <summary>
        /// Occurs when a value was changed by user.
        /// </summary>
        public event EventHandler<ValueChangedArgs> DataPointChangedByUser;
        #endregion

        /// <summary>
        /// Cleans up all existing references
        /// </summary>
        public void CleanUp() {
            // Also guards the resource server disposal, so when the panel list is null the server
            // is not released here.
            if (_documentPanels != null) {
                foreach (DocumentPanelMvvm docPanel in _documentPanels) {
                    if (docPanel.Content is IContainerUi container) {
                        //unsubscribe the events to free allocated resources
                        container.OnDataPointChangedByUser -= OnDataPointChangedByUser;
                        container.CleanUp();
                    }
                }

                _documentPanels.Clear();
                ClearToolbar();
                if (_resourceServer != null) {
                    // The handler is removed before disposal so the disposed server keeps no
                    // reference to this view model.
                    _resourceServer.OnResourceIsMissing -= OnResourceIsMissing;
                    ((IDisposable)_resourceServer).Dispose();
                    _resourceServer = null;
                }
            }
        }

        /// <summary>
        /// Enables the mode to display the parameter name and index on each grid or control
        /// </summary>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        public void SetDeveloperHelpMode(bool enable) {
            foreach (DocumentPanelMvvm ip in _documentPanels.ToList()) {
                (ip.Content as IContainerUi)?.SetDeveloperHelpMode(enable);
            }
        }

        /// <summary>
        /// Sets up the user levels.
        /// </summary>
        private void SetupUserLevels() {
            // Cleared before the list is rebuilt so no stale level stays selected when the new
            // list has no matching entry.
            SelectedUserLevel = null;
            _userLevels.Clear();

            //get all relevant user level information
            IEnumerable<AccessLevel> accessLevels = _module.GetUserAccessLevels();

            //insert all allowed levels into the list
            foreach (AccessLevel level in accessLevels) {
                _userLevels.Add(level);
            }

            //Finally select the current level
            try {
                // Find returns null when no level matches the current access level; the catch only
                // logs, leaving SelectedUserLevel null.
                SelectedUserLevel = _userLevels.ToList().Find(x => x.cv == _parameterAccessLevel);
            } catch (Exception ex) {
                log.Error("UserLevel not found!", ex);
            }
        }

        /// <summary>
        /// Handles an event when a ResourceID isnt found within the databases.
        /// </summary>
        /// <param name="sender">The sender obj.</param>
        /// <param name="e">The <see cref="ResourceIsMissingArgs" /> instance containing the event data.</param>
        private void OnResourceIsMissing(object sender, ResourceIsMissingArgs e) {
            log.Warn(string.Format("Resource Id '{0}' ({1}) is missing!", e.ID, e.TypeOfResource));
        }

        /// <summary>
        /// Occurs if data gets changed within the UI.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ValueChangedArgs" /> instance containing the event data.</param>
        private void OnDataPointChangedByUser(object sender, ValueChangedArgs e) {
            // Re-raised with this view model as sender, so subscribers never see the individual
            // hosted control.
            DataPointChangedByUser?.Invoke(this, e);
        }

        /// <summary>
        /// Checks all user interface components and reload/update inner viewmodel based on the current user level.
        /// </summary>
        private void CheckAndSetPanelsForInvisibleChannelsOrGroups() {
            foreach (DocumentPanelMvvm ip in _documentPanels) {
                IContainerUi container = ip.Content as IContainerUi;

                //set the different user level
                if (container != null) {
                    container.DataPointAccessLevel = _parameterAccessLevel;

                }
                // Only panels tagged with a channel are shown or hidden; untagged panels keep
                // their visibility and only get the new access level.
                IBase_SpecChannel channel = ip.Tag as IBase_SpecChannel;
                if (channel != null) {
                    ip.Visibility = !IsChannelVisible(channel, _block) ? Visibility.Collapsed : Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Determines whether the parameter group is visible or not.
        /// </summary>
        /// <param name="group">The group.</param>
        /// <param name="block">Specifies the dtm module block.</param>
        /// <param name="allowedKinds">Specifies the allowed parameter kinds.</param>
        /// <param name="checkParameterConfigState">if set to <c>true</c> [check parameter configuration state].</param>
        /// <returns>
        ///   <c>true</c> if [is group visible] [the specified group]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsGroupVisible(IBase_SpecGroup group, string block, eParameterKind allowedKinds, bool checkParameterConfigState) {
            // ALL_PARAMS bypasses the block filter; any other block must appear in the group's own
            // block list.
            if (!group.Gui.blocks.Contains(block) && block != ALL_PARAMS) {
                return false;
            }

            //we can't load groups without names = Module Info
            if (string.IsNullOrEmpty(group.Gui.name)) {
                return false;
            }

            bool groupVisible = false;
            if (group.Gui.blocks.Contains(block) || block == ALL_PARAMS) {
                foreach (IBase_SpecParameter parameter in group.parameters) {
                    // allowedKinds is a bit mask; a parameter counts only when its kind shares at
                    // least one bit with it.
                    if (Convert.ToBoolean(allowedKinds & parameter.kind)) {
                        // expertOnly 0 means visible at every level; otherwise the current access
                        // level must be at least that value, e.g. level 2 shows expertOnly 1 and 2
                        // but not 3.
                        if (parameter.Gui.expertOnly <= ParameterAccessLevel || parameter.Gui.expertOnly == 0) {
                            if (checkParameterConfigState) {
                                // With the config-state check on, a group made only of read-only
                                // parameters stays hidden.
                                if (parameter.Gui.configState != eParameterConfigState.READ_ONLY) {
                                    groupVisible = true;
                                }
                            } else {
                                groupVisible = true;
                            }
                        }
                    }
                }
            }
            return groupVisible;
        }

        /// <summary>
        /// Determines whether [is channel visible] [the specified channel].
        /// </summary>
        /// <param name="channel">The channel.</param>
        /// <param name="block">The block.</param>
        /// <returns>
        ///   <c>true</c> if [is channel visible] [the specified channel]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsChannelVisible(IBase_SpecChannel channel, string block) {
            bool channelVisible = false;
            // A channel is visible only when its block matches and at least one of its groups
            // passes the group check with the read-only filter on.
            if (!channel.Gui.blocks.Contains(block) && block != ALL_PARAMS) {
                return false;
            }

            foreach (IBase_SpecGroup group in channel.groups) {
                if (IsGroupVisible(group, block, _allowedKinds, true)) {
                    channelVisible = true;
                }
            }

            return channelVisible;
        }

        /// <summary>
        /// Sets the parameter icon.
        /// </summary>		
        /// <param name="parameter">The parameter.</param>
        /// <param name="image">The image.</param>
        /// <exception cref="System.NotImplementedException"></exception>
        public void SetParameterIcon(IBase_SpecParameter parameter, GridImages image) {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns at most count items; a larger count yields the whole toolbar and zero yields an
        /// empty list.
        /// </summary>
        public List<UiToolbarCommand> GetFirstToolbarItems(int count) {
            return ToolbarItems.Take(count).ToList();
        }
    }
}

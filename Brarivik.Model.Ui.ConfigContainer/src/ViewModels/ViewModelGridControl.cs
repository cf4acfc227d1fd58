/*
 * Builds and manages docked parameter grids for one data-model module, holding them as a list of
 * document panels. BuildModule maps the block name to a display mode. It then creates one
 * GridControl panel for the whole module, one per matching channel, or one per group id shared
 * across channels, and finally rebuilds the toolbar according to the block and whether any grid
 * has expert data points. Grid edits are passed on through DataPointChangedByUser, and channel or
 * group visibility events show or collapse the matching panels. The access level, grid mode,
 * block, allowed kinds and comparison arguments are kept in fields, so a level change or display
 * mode switch can re-filter or rebuild the panels and repeat an active comparison.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brarivik.Model.Ui.Grid.Models;
using System.Windows;
using log4net;
using Brarivik.Model.Ui.BaseViewModel;
using Brarivik.Model.Ui.Common.Enums;
using Brarivik.Model.Ui.ConfigContainer.Helpers;
using Brarivik.Model.Ui.ConfigContainer.Models;
using Brarivik.Model.Ui.ConfigContainer.Plugin;
using Brarivik.Model.Ui.Grid;
using Brarivik.Model.DataModel;
using Brarivik.Model.DataModel.Resources;
using Action = System.Action;
using Brarivik.Model.Ui.IdentArea;
using DevExpress.Xpf.Docking;

namespace Brarivik.Model.Ui.ConfigContainer.ViewModels
{
    /// <summary>
    /// _module, _documentPanels, _resourceServer, _userLevels, ToolbarItems and the login members
    /// are not declared in this class, so they come from ViewModelBaseDtm. BuildModule throws if
    /// _module has not been set there before it is called.
    /// </summary>
    class ViewModelGridControl : ViewModelBaseDtm
    {
        #region Log4Net

        /// <summary>
        /// A single logger shared by all instances, used for warnings about settings a grid rejects
        /// and for errors that the catch blocks swallow.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(ViewModelGridControl));

        #endregion

        #region Fields

        /// <summary>
        /// Backing field for IsInDirectMode; it changes only after every grid panel has accepted
        /// the new value.
        /// </summary>
        private bool _isInDirectMode;

        /// <summary>
        /// Compared with each parameter's expertOnly value in IsGroupVisible. BuildModule writes
        /// this field directly, without a change notification; every other change goes through the
        /// ParameterAccessLevel setter.
        /// </summary>
        private int _parameterAccessLevel;      // Stores the users parameter access level        

        //Current used grid mode
        private EGridMode _gridMode;

        //Current used display mode
        private EDisplayModeNavigation _displayMode;

        //The currently allowed parameter kinds
        private eParameterKind _allowedKinds;

        // Used to store the group blocks given over the first build command
        private string _block;

        // Command action method
        private Action<object> _actionHandler;

        // Toolbar commands
        private UiToolbarCommand _commandUserLevelAccess;
        /// <summary>
        /// Kept across toolbar rebuilds so that its IsChecked state carries over.
        /// HandleSwitchDisplayChannelWise also reads it to decide whether to repeat a comparison
        /// after switching modes.
        /// </summary>
        private UiToolbarCommand _commandCompareValuesWithSource;

        /// <summary>
        /// These hold the most recent arguments passed to CompareToModule, so a later access level
        /// change or display mode switch can repeat the same comparison with the same module and
        /// header text.
        /// </summary>
        private IBase_SpecModule _modelToCompare;
        private bool _displayCompareValues;
        private string _headerTextCompareToModule;
        private bool _displayMainValues;
        #endregion

        /// <summary>
        /// The setter only stores the value without notifying; it is passed to BuildParameterTree,
        /// so it affects only grids built afterwards, for example after a display mode switch.
        /// </summary>
        public bool DisplayMainValues
        {
            get { return _displayMainValues; }
            set
            {
                _displayMainValues = value;
            }
        }


        public double CommonSplitterSize { get; set; }

        //Sets the grid in direct mode or not
        public bool IsInDirectMode
        {
            get { return _isInDirectMode; }
            set
            {
                // The value is pushed to each panel's GridControl first and stored last. If any
                // grid throws, the field keeps its old value while the grids before the failing
                // one already hold the new value, and only a warning is logged.
                try
                {
                    // ToList iterates over a copy, so changes made to _documentPanels during the
                    // loop cannot break the enumeration.
                    foreach (DocumentPanelMvvm pnl in _documentPanels.ToList())
                    {
                        GridControl gc = pnl.Content as GridControl;
                        if (gc != null)
                        {
                            gc.IsInDirectMode = value;
                        }
                    }
                    _isInDirectMode = value;
                }
                catch
                {
                    log.Warn("Error while setting the direct mode!");
                }
            }
        }

        //Returns the current build mode of the grid
        public EGridMode BuildMode { get { return _gridMode; } }

        //Sets the new user access level
        public int ParameterAccessLevel
        {
            get
            {
                return _parameterAccessLevel;
            }
            set
            {
                // Nothing happens when the level is unchanged, so selecting the same level again
                // neither re-filters the panels nor repeats a comparison.
                if (value != _parameterAccessLevel)
                {
                    //Change level
                    SetProperty(ref _parameterAccessLevel, value);
                    // Keeps the selected entry of the level list in step with the numeric level,
                    // matching on the entry's cv value.
                    SelectedUserLevel = _userLevels.ToList().Find(x => x.cv == value);
                    // Pushes the new level into every grid and recomputes which channel or group
                    // panels stay visible. Parameters whose expertOnly value is above the new
                    // level stop counting toward visibility.
                    CheckAndSetPanelsForInvisibleChannelsOrGroups();
                    // An active comparison is run again so that compare values cover the
                    // parameters that are now visible.
                    if (_displayCompareValues)
                    {
                        CompareToModule(_modelToCompare, _headerTextCompareToModule, _displayCompareValues);
                    }

                    // The displayed user level text falls back to an empty string when the level
                    // has no name.
                    UserLevel = SelectedUserLevel.LevelName ?? "";
                }
            }
        }

        /// <summary>
        /// Raised by HandleSwitchParameterAccessLevel with the toolbar command and a flag saying
        /// whether the level change was accepted.
        /// </summary>
        public event EventHandler<UserLoginEventArgs> OnUserLogin;

        #region Methods

        /// <summary>
        /// Constructor
        /// </summary>
        public ViewModelGridControl(string rootPath, string pathToResourceDb, IViewIdentArea identArea)
            : base(identArea)
        {
            // The paths are stored for the grids and the resource server. SetupResourceServer runs
            // here and again at the start of every BuildModule call.
            _rootPath = rootPath;
            _pathToResourceDb = pathToResourceDb;
            SetupResourceServer(OnResourceIsMissing);
        }

        /// <summary>
        /// The build method for the grid
        /// </summary>
        /// <param name="mode">Provides some layouts for the gridcontrol</param>
        /// <param name="actionHandler">Provides a callback for the toolbar actions</param>
        /// <param name="block">The current used block name (i.e DIAG, IDENT...)</param>
        /// <param name="parameterAccessLevel">Depending on the given level the buildmethod will
        /// drop some parameters during build if the level is too high</param>
        /// <param name="allowedKinds">Provides filtering to display only specific parameters depending on
        /// their kind</param>
        /// <param name="supressClearModifiedAndUnkown">if this parameter is true the dtm will not call the removement
        /// of the modified status of all stations</param>
        public void BuildModule(EGridMode mode, Action<object> actionHandler, string block, int parameterAccessLevel, eParameterKind allowedKinds, bool supressClearModifiedAndUnkown = false)
        {
            // Set to true when any grid built below reports expert data points; it decides whether
            // the toolbar gets the access level drop-down.
            bool hasExpertDataPoints = false;

            // The block and module are validated before any field is changed, so a call that fails
            // here leaves the current state unchanged.
            if (String.IsNullOrEmpty(block))
                throw new ArgumentNullException("block", "The block must be a valid string (PARA,MONITOR...)!");

            if (_module == null)
                throw new InvalidOperationException("The current data model is invalid!");


            // The language event is subscribed only once per instance. The flag stops repeated
            // builds, such as display mode switches, from attaching the handler again.
            if (!_onLanguageChangedEventSubscribed)
            {
                _module.Gui.OnLanguageChanged += OnLanguageChangedByModule;
                _onLanguageChangedEventSubscribed = true;
            }

            // CleanUp sets _resourceServer to null, and every caption, grid and toolbar item below
            // reads it, so it has to be set up before them.
            SetupResourceServer(OnResourceIsMissing);

            UserCaption = _resourceServer.GetText("IDS_BENUTZER");
            PasswordCaption = _resourceServer.GetText("IDS_PASSWORD");

            //Set the input access level as default
            _parameterAccessLevel = parameterAccessLevel;
            // Reloads the level list from the module and selects the entry whose cv equals the
            // level passed in. _parameterAccessLevel must be assigned first because
            // SetupUserLevels reads it.
            SetupUserLevels();

            //Depending on the set block name the display mode must be adapted
            _allowedKinds = allowedKinds;
            // Block, handler and mode are stored together with the kinds so that
            // HandleSwitchDisplayChannelWise can call BuildModule again with the same arguments.
            _block = block;
            _actionHandler = actionHandler;
            _gridMode = mode;
            GridControl gc;
            DocumentPanelMvvm panelMVVM;
            // Only the upper-cased copy is matched here, so 'diag' selects Diagnose; _block itself
            // keeps the caller's casing.
            switch (block.ToUpper())
            {
                case ("PARA"):
                case ("PARA_ON"):
                case ("TRACE"):
                    _displayMode = EDisplayModeNavigation.Parameter;
                    break;

                case ("DIAG"):
                    _displayMode = EDisplayModeNavigation.Diagnose;
                    break;

                case ("IDENT"):
                    _displayMode = EDisplayModeNavigation.Ident;
                    break;

                case ("MONITOR"):
                case ("TREND"):
                    _displayMode = EDisplayModeNavigation.Monitor;
                    break;

                case ("FORCE"):
                    _displayMode = EDisplayModeNavigation.Test;
                        break;

                // An unlisted name throws at this point, after _allowedKinds, _block,
                // _actionHandler and _gridMode have already been overwritten.
                default:
                    throw new NotImplementedException("Invalid BlockName! (allowed: para,para_on,diag,force,monitor,ident,trace)");

            }


            int i;
            // New panels are appended to _documentPanels and BuildModule never empties the list. A
            // rebuild therefore has to be preceded by CleanupDocumentPanels, as
            // HandleSwitchDisplayChannelWise does.
            switch (_gridMode)
            {
                // Module mode builds one grid for the whole module in a single panel without a
                // Tag, so the visibility checks never collapse it.
                case (EGridMode.Module):
                    gc = new GridControl(_module, _resourceServer, _rootPath, _parameterAccessLevel, _displayMode);
                    gc.BuildParameterTree(EGridMode.Module, _block, _allowedKinds, _displayMainValues, supressClearModifiedAndUnkown);
                    // Module grids do not subscribe to channel visibility events. Only Channel and
                    // GroupWise grids do, and those are the two modes
                    // OnChannelOrGroupVisibilityChanged accepts.
                    gc.OnDataPointChangedByUser += OnParameterChangedByUser;
                    hasExpertDataPoints = gc.HasExpertDataPoints;
                    panelMVVM = new DocumentPanelMvvm
                    {
                        AllowContextMenu = false,
                        AllowDrop = false,
                        AllowFloat = false, //false
                        AllowClose = false, //false
                        AllowHide = false,  //false
                        AllowSelection = true,
                        AllowDrag = false,  //false
                        Padding = new Thickness(0),
                        Margin = new Thickness(0),
                        Caption = Module.Gui.name,
                        Content = gc,
                    };
                    _documentPanels.Add(panelMVVM);
                    // Focus is given to the single panel first and then to its grid.
                    panelMVVM.Focus();
                    gc.Focus();
                    break;
                // Channel mode: one grid and one tagged panel per channel that lists the block.
                case (EGridMode.Channel):
                    i = 0; //For the name
                    // Channels are taken in the order of the module's channel values. A channel is
                    // kept when its blocks contain the block or when ALL_PARAMS was passed; for
                    // example, with channel A listing PARA, channel B listing DIAG and block PARA,
                    // only A gets a panel.
                    foreach (var channel in _module.channels.Values.Where(x => x.Gui.blocks.ContainsKey(_block) || _block == ALL_PARAMS))
                    {
                        log.Debug("Build panel for channel '" + channel.Gui.name + "'");
                        // Each channel gets its own grid. The visibility handler is attached
                        // before the tree is built, so any visibility event raised during the
                        // build already reaches this view model.
                        gc = new GridControl(_module, _resourceServer, _rootPath, _parameterAccessLevel, _displayMode);
                        gc.OnChannelVisibilityChanged += OnChannelOrGroupVisibilityChanged;
                        gc.OnDataPointChangedByUser += OnParameterChangedByUser;
                        gc.BuildParameterTree(EGridMode.Channel, _block, new List<object> { channel }, _allowedKinds, _displayMainValues, supressClearModifiedAndUnkown);
                        if (gc.HasExpertDataPoints)
                        {
                            hasExpertDataPoints = true;
                        }
                        // Tag holds the channel so that the visibility check and the visibility
                        // handler can map the panel back to it. Name uses the running index,
                        // giving Panel0, Panel1 and so on.
                        panelMVVM = new DocumentPanelMvvm
                        {
                            Tag = channel,
                            Name = "Panel" + i,
                            AllowContextMenu= false,
                            AllowDrop= false,
                            AllowFloat= false, //false
                            AllowClose= false, //false
                            AllowHide= false,  //false
                            AllowDrag= false,  //false
                            AllowSelection= true,
                            Padding= new Thickness(0),
                            Margin= new Thickness(0),
                            Caption= channel.Gui.name,
                            Content= gc,
                        };
                        _documentPanels.Add(panelMVVM);
                        i++; //Increment count
                    }
                    // Right after the build, panels of channels with no visible group at the
                    // current level are collapsed.
                    CheckAndSetPanelsForInvisibleChannelsOrGroups();
                    // Focus is set only when at least one channel matched the block.
                    if (_documentPanels.Count > 0)
                    {
                        _documentPanels[0].Focus();
                    }
                    break;
                // ModuleChannelWise builds one module grid in channel order, in a single untagged
                // panel, which the group visibility check always leaves visible.
                case (EGridMode.ModuleChannelWise):
                    gc = new GridControl(_module, _resourceServer, _rootPath, _parameterAccessLevel, _displayMode);
                    gc.BuildParameterTree(EGridMode.ModuleChannelWise, _block, _allowedKinds, _displayMainValues,
                        supressClearModifiedAndUnkown);
                    gc.OnDataPointChangedByUser += OnParameterChangedByUser;
                    hasExpertDataPoints = gc.HasExpertDataPoints;
                    panelMVVM = new DocumentPanelMvvm
                    {
                        AllowDrop = false,
                        AllowContextMenu = false,
                        AllowFloat = false, //false
                        AllowClose = false, //false
                        AllowHide = false, //false
                        AllowSelection = true,
                        AllowDrag = false, //false
                        Padding = new Thickness(0),
                        Margin = new Thickness(0),
                        Caption = Module.Gui.name,
                        Content = gc,
                    };
                    _documentPanels.Add(panelMVVM);
                    panelMVVM.Focus();
                    break;
                // GroupWise mode creates one panel per group id, merging groups with that id
                // across all channels.
                case (EGridMode.GroupWise):
                    // Collects every group, from every channel, that has at least one parameter
                    // matching the block, kinds and level. Config state is not checked here
                    // (false), so a group whose parameters are all marked for removal still gets a
                    // panel; the later check, which passes true, collapses it.
                    List<IBase_SpecGroup> allGroups = new List<IBase_SpecGroup>();
                    foreach (IBase_SpecChannel channel in _module.channels)
                    {
                        foreach (IBase_SpecGroup group in channel.groups)
                        {
                            if (IsGroupVisible(group, _block, _allowedKinds, false))
                            {
                                allGroups.Add(group);
                            }
                        }
                    }

                    // Groups with the same id share one panel. addedGroups records the groups
                    // already handled, so each id is built once, in the order it first appears.
                    List<IBase_SpecGroup> addedGroups = new List<IBase_SpecGroup>();
                    foreach (var group in allGroups)
                    {
                        if (addedGroups.FindAll(x => x.id == group.id).Count == 0)
                        {
                            //No such group parameters found
                            List<IBase_SpecGroup> sameGroups = allGroups.FindAll(x => x.id == group.id);
                            addedGroups.AddRange(sameGroups);
                            gc = new GridControl(_module, _resourceServer, _rootPath, _parameterAccessLevel, _displayMode);
                            gc.OnDataPointChangedByUser += OnParameterChangedByUser;
                            gc.OnChannelVisibilityChanged += OnChannelOrGroupVisibilityChanged;
                            // The grid receives every group with this id as its context list.
                            gc.BuildParameterTree(EGridMode.GroupWise, _block, sameGroups.Cast<object>().ToList(), _allowedKinds, _displayMainValues, supressClearModifiedAndUnkown);

                            if (gc.HasExpertDataPoints)
                            {
                                hasExpertDataPoints = true;
                            }

                            // Tag is the first group with this id. The visibility handler matches
                            // panels by group id, while
                            // CheckAndSetPanelsForInvisibleChannelsOrGroups evaluates only this
                            // tagged group's parameters.
                            panelMVVM = new DocumentPanelMvvm
                            {
                                Name = @group.Gui.name,
                                Tag = @group,
                                AllowDrop = false,
                                AllowContextMenu = false,
                                AllowFloat = false, //false
                                AllowClose = false, //false
                                AllowHide = false,  //false
                                AllowDrag = false,  //false
                                AllowSelection = true,
                                Padding = new Thickness(0),
                                Margin = new Thickness(0),
                                Caption = @group.Gui.name,
                                Content = gc
                            };
                            // With several groups, the caption lists their channel names. For
                            // groups in channels A and B it becomes 'Limits (A,B)', where
                            // Substring drops the trailing comma. With more than three groups only
                            // the first three channels are listed and the comma stays, giving
                            // 'Limits (A,B,C,...)'.
                            if (sameGroups.Count > 1)
                            {
                                string caption = @group.Gui.name + " (";
                                if (sameGroups.Count > 3)
                                {
                                    for (int j = 0; j < 3; j++)
                                    {
                                        caption += sameGroups[j].channel.Gui.name;
                                        caption += ",";
                                    }
                                    panelMVVM.Caption = caption + "...)";
                                }
                                else
                                {
                                    foreach (IBase_SpecGroup item in sameGroups)
                                    {
                                        caption += item.channel.Gui.name;
                                        caption += ",";
                                    }
                                    panelMVVM.Caption = caption.Substring(0, caption.Length - 1) + ")";
                                }
                            }
                            else
                            {
                                // A group found in only one channel is captioned with its plain
                                // name.
                                panelMVVM.Caption = @group.Gui.name;
                            }

                            //Search for already existing groups with same name and rename them;
                            var sameNamePanels = _documentPanels.ToList().FindAll(x => x.Caption.ToString() == @group.Gui.name);
                            if (sameNamePanels.Count > 0)
                            {
                                foreach (var item in sameNamePanels)
                                {
                                    IBase_SpecGroup pnlGroup = item.Tag as IBase_SpecGroup;
                                    if (pnlGroup != null)
                                    {
                                        item.Caption = pnlGroup.Gui.name + " (" + pnlGroup.channel.Gui.name + ")";
                                    }
                                }
                            }
                            _documentPanels.Add(panelMVVM);
                        }
                    }
                    CheckAndSetPanelsForInvisibleChannelsOrGroups();
                    if (_documentPanels.Count > 0)
                    {
                        _documentPanels[0].Focus();
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException("mode", "Invalid build mode!");
            }

            // The ident area headers are set from resource texts after every build, in every grid
            // mode.
            _viewIdent.HeaderModuleType = _resourceServer.GetText("IDS_IDENT_HEADER_MODULE_TYPE");
            _viewIdent.HeaderModuleDescription = _resourceServer.GetText("IDS_IDENT_HEADER_MODULE_DESCRIPTION");

            // FORCE (Test display mode) always starts with direct mode off; the setter pushes
            // false into every grid that was just built.
            if (_displayMode == EDisplayModeNavigation.Test)
            {
                IsInDirectMode = false;
            }

            // The toolbar is built last because it needs the expert flag collected from all the
            // grids.
            BuildToolbar(hasExpertDataPoints);
        }

        /// <summary>
        /// Unhooks and cleans up every GridControl and then empties the panel list, leaving the
        /// toolbar and resource server in place for an immediate rebuild.
        /// </summary>
        private void CleanupDocumentPanels()
        {
            foreach (var currentPanel in _documentPanels.ToList())
            {
                var currentGridControl = currentPanel.Content as GridControl;
                // A panel without a GridControl is skipped for cleanup but is still removed by the
                // loop below.
                if (currentGridControl == null)
                {
                    log.Warn("Document panel doesn't contain a valid gridControl! Jump over this control...");
                    continue;
                }

                // Remove event handlers of current controls
                try
                {
                    // A failure while unsubscribing is logged, and the grid is still cleaned up
                    // afterwards.
                    currentGridControl.OnChannelVisibilityChanged -= OnChannelOrGroupVisibilityChanged;
                    currentGridControl.OnDataPointChangedByUser -= OnParameterChangedByUser;
                }
                catch (Exception e)
                {
                    log.Error("Error occured while unsubscribing events from underlying grid control!", e);
                }

                currentGridControl.CleanUp();
            }

            // The count is read once and the first item is removed that many times, which leaves
            // the list empty.
            int panelCount = _documentPanels.Count;
            for (int i = 0; i < panelCount; i++)
            {
                _documentPanels.RemoveAt(0);
            }
        }

        /// <summary>
        /// Passes on OnDataPointChangedByUser from every grid, with this view model as the sender
        /// and the grid's arguments unchanged.
        /// </summary>
        public event EventHandler<ValueChangedArgs> DataPointChangedByUser;


        //Cleans up all allocated fields classes and so on
        public void CleanUp()
        {
            // Runs the same unhook-and-clean pass as CleanupDocumentPanels, then also clears the
            // toolbar and releases the resource server, so BuildModule must set up a resource
            // server again before use, which it does.
            foreach (DocumentPanelMvvm pnl in _documentPanels)
            {
                GridControl gc = ((pnl.Content as GridControl));
                if (gc != null)
                {
                    gc.OnDataPointChangedByUser -= OnParameterChangedByUser;
                    gc.OnChannelVisibilityChanged -= OnChannelOrGroupVisibilityChanged;
                    gc.CleanUp();
                }
            }
            _documentPanels.Clear();
            ClearToolbar();

            // An early return when the server is already gone means a second CleanUp call only
            // repeats the panel and toolbar clearing.
            if (_resourceServer == null)
                return;

            // The missing-resource handler is detached before Dispose, and the field is set to
            // null so the early return above handles a second call.
            _resourceServer.OnResourceIsMissing -= OnResourceIsMissing;
            _resourceServer.Dispose();
            _resourceServer = null;
        }

        /// <summary>
        /// Sets an icon of the grid
        /// </summary>
        /// <param name="parameter">The parameter to update the icon</param>
        /// <param name="image">The new icon to show</param>
        public void SetParameterIcon(IBase_SpecParameter parameter, GridImages image)
        {
            // Every panel whose content implements IGridControl receives the icon; other content
            // is skipped by the null-conditional call.
            foreach (DocumentPanelMvvm pnl in _documentPanels.ToList())
            {
                (pnl.Content as IGridControl)?.SetParameterIcon(parameter, image);
            }
        }

        /// <summary>
        /// Sets the help mode of the grid
        /// </summary>
        /// <param name="enable">True = Enable help (Displaying Text of DataModel), False = Disable help</param>
        public void SetDeveloperHelpMode(bool enable)
        {
            // Uses the same pattern as SetParameterIcon: each IGridControl panel gets the flag and
            // other content is skipped.
            foreach (DocumentPanelMvvm pnl in _documentPanels.ToList())
            {
                (pnl.Content as IGridControl)?.SetDeveloperHelpMode(enable);
            }
        }

        /// <summary>
        /// Compares the own module and all subcontrols (such as grids, module element, ...) to another module
        /// </summary>
        /// <param name="modelToCompare">The model to compare to the current one</param>
        /// <param name="headerText">This is the headertext where the user can see what 
        /// the are comparing to currently</param>
        /// <param name="displayCompareValues">Display the compare values or not</param>
        /// <returns>True, if model has been set to the child controls, false otherwise</returns>
        public bool CompareToModule(IBase_SpecModule modelToCompare, string headerText = "", bool displayCompareValues = true)
        {
            // The arguments are stored before any grid is called, so that ParameterAccessLevel and
            // HandleSwitchDisplayChannelWise can repeat the comparison later.
            _modelToCompare = modelToCompare ?? throw new ArgumentNullException(nameof(modelToCompare), "Data model to compare must not be null!");
            _displayCompareValues = displayCompareValues;
            _headerTextCompareToModule = headerText;

            switch (_gridMode)
            {
                case (EGridMode.Module):
                    // Module mode has exactly one panel, so only index 0 is asked. BuildModule
                    // must have run first, because indexing an empty list throws.
                    if (_documentPanels[0].Content is IGridControl gridControl) return gridControl.CompareToModule(_modelToCompare, _headerTextCompareToModule, displayCompareValues);
                    return false;
                case (EGridMode.Channel):
                case (EGridMode.ModuleChannelWise):
                case (EGridMode.GroupWise):
                    // Every panel is compared even after one has failed. The result is true only
                    // if no IGridControl returned false, and it is also true when there are no
                    // panels.
                    bool allComparing = true;
                    foreach (var item in _documentPanels)
                    {
                        var element = item.Content as IGridControl;
                        if (element != null)
                        {
                            if (!element.CompareToModule(_modelToCompare, _headerTextCompareToModule,displayCompareValues))
                            {
                                allComparing = false;
                            }
                        }
                    }
                    return allComparing;
                // Any other mode ends up in this branch.
                default:
                    log.Fatal("Can't compare to another module! Unkwon grid mode!");
                    throw new InvalidOperationException("Can't compare to another module! Unkwon grid mode!");
            }
        }

        /// <summary>
        /// Sets up the user levels and their properties
        /// </summary>
        private void SetupUserLevels()
        {
            // The selection is cleared before the list, so no stale entry stays selected while the
            // list is refilled.
            SelectedUserLevel = null;
            _userLevels.Clear();
            foreach (AccessLevel item in _module.GetUserAccessLevels())
            {
                _userLevels.Add(item);
            }

            try
            {
                // List.Find returns null when no level has this cv, which leaves SelectedUserLevel
                // null; the catch only logs other failures.
                SelectedUserLevel = _userLevels.ToList().Find(x => x.cv == _parameterAccessLevel);
            }
            catch (Exception e)
            {
                log.Error("UserLevel not found!", e);
            }
        }

        /// <summary>
        /// Rebuilds ToolbarItems from scratch in a fixed order: the two help buttons, the optional
        /// access level drop-down, the channel or group toggle, a blank spacer, and then the
        /// buttons specific to the block.
        /// </summary>
        private void BuildToolbar(bool hasExpertParameters)
        {
            ClearToolbar();
            ToolbarItems.Add(new UiToolbarCommand(_actionHandler, null, ECommandAction.HelpDtm, EBarItemType.Button,
                true, true, false)
            {
                Caption = _resourceServer.GetText("IDS_DTM_HELP"),
                SmallGlyph = SvgItemImagesHelper.GetImage(ItemImage.HelpDtm),
                LargeGlyph = SvgItemImagesHelper.GetImage(ItemImage.HelpDtm)
            });
            ToolbarItems.Add(new UiToolbarCommand(_actionHandler, null, ECommandAction.HelpDevice, EBarItemType.Button,
                true, true, false)
            {
                Caption = _resourceServer.GetText("IDS_DEVICE_HELP"),
                SmallGlyph = SvgItemImagesHelper.GetImage(ItemImage.HelpDevice),
                LargeGlyph = SvgItemImagesHelper.GetImage(ItemImage.HelpDevice)
            });
            // The access level drop-down appears only when some grid has expert data points. It
            // calls HandleSwitchParameterAccessLevel rather than the external handler.
            if (hasExpertParameters)
            {
                
                _commandUserLevelAccess = new UiToolbarCommand(HandleSwitchParameterAccessLevel, null, ECommandAction.ParameterAccessLevel,
                    EBarItemType.DropDown, true, true, false)
                {
                    Caption = _resourceServer.GetText("IDS_TTIP_EXPERTENMO_EIN_AUSSCHALTE"),
                    SmallGlyph = SvgItemImagesHelper.GetImage(ItemImage.ExpertMode),
                    LargeGlyph = SvgItemImagesHelper.GetImage(ItemImage.ExpertMode)
                };
                ToolbarItems.Add(_commandUserLevelAccess);
            }
            // Module and Channel modes get a channel-wise toggle that is checked in Channel mode.
            // ModuleChannelWise and GroupWise get a group-wise toggle that is checked in GroupWise
            // mode. Both toggles call HandleSwitchDisplayChannelWise, which switches between the
            // two modes of the pair.
            if (_gridMode != EGridMode.ModuleChannelWise && _gridMode != EGridMode.GroupWise)
            {
                ToolbarItems.Add(new UiToolbarCommand(HandleSwitchDisplayChannelWise, null,
                    ECommandAction.DisplayChannelWise, EBarItemType.CheckButton, true, true, false)
                {
                    Caption = _resourceServer.GetText("IDS_DISPLAY_CHANNEL_WISE"),
                    SmallGlyph = SvgItemImagesHelper.GetImage(ItemImage.DisplayChannelwise),
                    LargeGlyph = SvgItemImagesHelper.GetImage(ItemImage.DisplayChannelwise),
                    IsChecked = _gridMode == EGridMode.Channel
                });
            }
            else
            {
                ToolbarItems.Add(new UiToolbarCommand(HandleSwitchDisplayChannelWise, null,
                    ECommandAction.DisplayChannelWise, EBarItemType.CheckButton, true, true, false)
                {
                    Caption = _resourceServer.GetText("IDS_DISPLAY_GROUP_WISE"),
                    SmallGlyph = SvgItemImagesHelper.GetImage(ItemImage.DisplayChannelwise),
                    LargeGlyph = SvgItemImagesHelper.GetImage(ItemImage.DisplayChannelwise),
                    IsChecked = _gridMode == EGridMode.GroupWise
                });
            }
            // A command with no handler and action None, captioned only with spaces, separates the
            // general buttons from the block-specific ones.
            ToolbarItems.Add(new UiToolbarCommand(null, null, ECommandAction.None, EBarItemType.Button, true, false,
                false)
            {
                Caption = "    "
            });
            // Matched exactly against the stored block. IDENT, DIAG, MONITOR and FORCE each get
            // their own set, and any other block, such as PARA or TRACE, gets the default set:
            // import, export, read, write, compare and screen export.
            switch (_block)
            {
                case "IDENT":
                    ToolbarItems.Add(new UiToolbarCommand(_actionHandler, null, ECommandAction.ImportModule, EBarItemType.Button,
                        true, true, false)
                    {
                        Caption = _resourceServer.GetText("IDS_TTIP_PARAMETER_AUS_DATENBANK_LADEN"),
                        SmallGlyph = SvgItemImagesHelper.GetImage(ItemImage.ImportParameters),
                        LargeGlyph = SvgItemImagesHelper.GetImage(ItemImage.ImportParameters)
                    });
                    ToolbarItems.Add(new UiToolbarCommand(_actionHandler, null, ECommandAction.ExportModule, EBarItemType.Button,
                        true, true, false)
                    {
                        Caption = _resourceServer.GetText("IDS_TTIP_PARAMETER_IN_DIE_DATENBANK_UEBERNEHME"),
                        SmallGlyph = SvgItemImagesHelper.GetImage(ItemImage.ExportParameters),
                        LargeGlyph = SvgItemImagesHelper.GetImage(ItemImage.ExportParameters)
                    });
                    ToolbarItems.Add(new UiToolbarCommand(_actionHandler, null, ECommandAction.ReadValues, EBarItemType.Button,
                        true, true, false)
                    {
                        Caption = _resourceServer.GetText("IDS_TTIP_IDENT_VOM_GERAET_LESEN"),
                        SmallGlyph = SvgItemImagesHelper.GetImage(ItemImage.ReadValues),
                        LargeGlyph = SvgItemImagesHelper.GetImage(ItemImage.ReadValues)
                    });
                    break;
                // DIAG, MONITOR and FORCE all use the PollDiag check button; MONITOR adds screen
                // export.
                case "DIAG":
                    ToolbarItems.Add(new UiToolbarCommand(_actionHandler, null, ECommandAction.PollDiag, EBarItemType.CheckButton,
                        true, true, false)
                    {
                        Caption = _resourceServer.GetText("IDS_TTIP_POLLEN_EIN_AUSSCHALTE"),
                        SmallGlyph = SvgItemImagesHelper.GetImage(ItemImage.ReadValues),
                        LargeGlyph = SvgItemImagesHelper.GetImage(ItemImage.ReadValues)
                    });
                    break;
                case "MONITOR":
                    ToolbarItems.Add(new UiToolbarCommand(_actionHandler, null, ECommandAction.PollDiag, EBarItemType.CheckButton,
                        true, true, false)
                    {
                        Caption = _resourceServer.GetText("IDS_TTIP_POLLEN_EIN_AUSSCHALTE"),
                        SmallGlyph = SvgItemImagesHelper.GetImage(ItemImage.ReadValues),
                        LargeGlyph = SvgItemImagesHelper.GetImage(ItemImage.ReadValues)
                    });
                    ToolbarItems.Add(new UiToolbarCommand(_actionHandler, null, ECommandAction.ExportScreen, EBarItemType.Button,
                        true, true, false)
                    {
                        Caption = _resourceServer.GetText("IDS_TTIP_EXPORT_VIEW"),
                        SmallGlyph = SvgItemImagesHelper.GetImage(ItemImage.ExcelExport),
                        LargeGlyph = SvgItemImagesHelper.GetImage(ItemImage.ExcelExport)
                    });
                    break;
                // FORCE adds a direct mode check button next to polling.
                case "FORCE":
                    ToolbarItems.Add(new UiToolbarCommand(_actionHandler, null, ECommandAction.PollDiag, EBarItemType.CheckButton,
                        true, true, false)
                    {
                        Caption = _resourceServer.GetText("IDS_TTIP_POLLEN_EIN_AUSSCHALTE"),
                        SmallGlyph = SvgItemImagesHelper.GetImage(ItemImage.ReadValues),
                        LargeGlyph = SvgItemImagesHelper.GetImage(ItemImage.ReadValues)
                    });
                    ToolbarItems.Add(new UiToolbarCommand(_actionHandler, null, ECommandAction.DirectMode, EBarItemType.CheckButton,
                        true, true, false)
                    {
                        Caption = _resourceServer.GetText("IDS_TTIP_DIRECTMODE_VALUES_ARE_WR"),
                        SmallGlyph = SvgItemImagesHelper.GetImage(ItemImage.DirectMode),
                        LargeGlyph = SvgItemImagesHelper.GetImage(ItemImage.DirectMode)
                    });
                    break;
                default:
                    ToolbarItems.Add(new UiToolbarCommand(_actionHandler, null, ECommandAction.ImportModule, EBarItemType.Button,
                        true, true, false)
                    {
                        Caption = _resourceServer.GetText("IDS_TTIP_PARAMETER_AUS_DATENBANK_LADEN"),
                        SmallGlyph = SvgItemImagesHelper.GetImage(ItemImage.ImportParameters),
                        LargeGlyph = SvgItemImagesHelper.GetImage(ItemImage.ImportParameters)
                    });
                    ToolbarItems.Add(new UiToolbarCommand(_actionHandler, null, ECommandAction.ExportModule, EBarItemType.Button,
                        true, true, false)
                    {
                        Caption = _resourceServer.GetText("IDS_TTIP_PARAMETER_IN_DIE_DATENBANK_UEBERNEHME"),
                        SmallGlyph = SvgItemImagesHelper.GetImage(ItemImage.ExportParameters),
                        LargeGlyph = SvgItemImagesHelper.GetImage(ItemImage.ExportParameters)
                    });
                    ToolbarItems.Add(new UiToolbarCommand(_actionHandler, null, ECommandAction.ReadValues, EBarItemType.Button,
                        true, true, false)
                    {
                        Caption = _resourceServer.GetText("IDS_TTIP_PARAMETER_VOM_GERAET_LESEN"),
                        SmallGlyph = SvgItemImagesHelper.GetImage(ItemImage.ReadValues),
                        LargeGlyph = SvgItemImagesHelper.GetImage(ItemImage.ReadValues)
                    });
                    ToolbarItems.Add(new UiToolbarCommand(_actionHandler, null, ECommandAction.ExportValues, EBarItemType.Button,
                        true, true, false)
                    {
                        Caption =
                            _resourceServer.GetText("IDS_TTIP_PARAMETER_ZUM_GERAET_UEBERTRAGE"),
                        SmallGlyph = SvgItemImagesHelper.GetImage(ItemImage.WriteValues),
                        LargeGlyph = SvgItemImagesHelper.GetImage(ItemImage.WriteValues)
                    });
                    
                    // The compare toggle's checked state is read from the previous command before
                    // the command is replaced, so a rebuild after a display mode switch keeps
                    // comparing. On the first build the toggle starts unchecked.
                    bool currentValue = false;
                    if (_commandCompareValuesWithSource != null)
                    {
                        currentValue = _commandCompareValuesWithSource.IsChecked;
                    }
                    _commandCompareValuesWithSource = new UiToolbarCommand(_actionHandler, null,
                        ECommandAction.CompareParametersToModule, EBarItemType.CheckButton, true, true, false)
                    {
                        IsChecked = currentValue,
                        Caption = _resourceServer.GetText("IDS_COMPARE_PARAMS_TO_SOURCE"),
                        SmallGlyph = SvgItemImagesHelper.GetImage(ItemImage.CompareValues),
                        LargeGlyph = SvgItemImagesHelper.GetImage(ItemImage.CompareValues)
                    };
                    ToolbarItems.Add(_commandCompareValuesWithSource);

                    ToolbarItems.Add(new UiToolbarCommand(_actionHandler, null, ECommandAction.ExportScreen, EBarItemType.Button,
                        true, true, false)
                    {
                        Caption = _resourceServer.GetText("IDS_TTIP_EXPORT_VIEW"),
                        SmallGlyph = SvgItemImagesHelper.GetImage(ItemImage.ExcelExport),
                        LargeGlyph = SvgItemImagesHelper.GetImage(ItemImage.ExcelExport)
                    });
                    break;
            }

            // The user level text is refreshed only when the expert drop-down exists. A level that
            // is not in the module's list leaves the text unchanged.
            try
            {
                AccessLevel accessLevel = _module.GetUserAccessLevels().ToList()
                  .Find(x => x.cv == ParameterAccessLevel);
                if (accessLevel != null)
                {
                    if (hasExpertParameters)
                    {
                        UserLevel = accessLevel.LevelName ?? "";
                    }
                }
                
            }
            catch (Exception e)
            {
                log.Error(e.Message);
            }
        }


        /// <summary>
        /// Is called as soon as the ChannelVisibiltyChanges method has been called
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnChannelOrGroupVisibilityChanged(object sender, ChannelGroupVisibleArgs e)
        {
            // Only Channel and GroupWise grids subscribe to this event. Any other grid mode
            // reaches the throwing default, but only when at least one panel exists.
            foreach (DocumentPanelMvvm pnl in _documentPanels.ToList())
            {
                switch (_gridMode)
                {
                    case (EGridMode.Channel):
                        DocumentPanel tmpPnl = pnl;
                        // Channel panels are matched by reference between their Tag and the event
                        // context cast to IBase_GuiChannel. A context of another type becomes
                        // null, and since every Channel panel is tagged, no panel changes in that
                        // case.
                        if (tmpPnl.Tag == (e.NewContext as IBase_GuiChannel))
                        {
                            tmpPnl.Visibility = e.Visible ? Visibility.Visible : Visibility.Collapsed;
                        }
                        break;
                    case (EGridMode.GroupWise):
                        DocumentPanel tmpPnl2 = pnl;
                        var panelGroup = tmpPnl2.Tag as IBase_SpecGroup;
                        // GroupWise panels are matched by group id, so the event shows or hides
                        // the merged panel for every channel that shares the id.
                        var eArgs =  e.NewContext as IBase_SpecGroup;
                        if (panelGroup != null && 
                            eArgs != null &&
                            panelGroup.id == eArgs.id)
                        {
                            tmpPnl2.Visibility = e.Visible ? Visibility.Visible : Visibility.Collapsed;
                        }
                        break;
                    default:
                        throw new ArgumentException("Invalid grid mode!");
                }

            }
        }

        /// <summary>
        /// Thrown whenever a resource in the database isn't available
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnResourceIsMissing(object sender, ResourceIsMissingArgs e)
        {
            // The missing resource's id and type are only logged here.
            log.Warn(string.Format("Resource Id '{0}' ({1}) is missing!", e.ID, e.TypeOfResource));
        }

        /// <summary>
        /// Called whenever a parameter has been changed by an user
        /// </summary>
        private void OnParameterChangedByUser(object sender, ValueChangedArgs e)
        {
            // Relays the grid's arguments unchanged, with this view model as the sender.
            DataPointChangedByUser?.Invoke(this, e);
        }



        /// <summary>
        /// Changes the parameter level depending on the currently selected one.
        /// A check will be run before successfully changed it.
        /// </summary>
        private void HandleSwitchParameterAccessLevel(object obj)
        {
            // cCmd is null when obj is not a UiToolbarCommand, and it is passed as it is to the
            // login event.
            UiToolbarCommand cCmd = obj as UiToolbarCommand;

            try
            {
                var userLevel = _userLevels.ToList().Find(x => SelectedUserLevel.Equals(x));
                // The change is accepted when the entered Password equals the selected level's
                // password or when that level's cv is 0, so returning to level 0 needs no
                // password. On success the ParameterAccessLevel setter re-filters the panels.
                if (Password == userLevel.Password || userLevel.cv == 0)
                {
                    ErrorMessageLogin = string.Empty;
                    ParameterAccessLevel = userLevel.cv;
                    OnUserLogin?.Invoke(this, new UserLoginEventArgs(cCmd, true));
                }
                else
                {
                    // On failure the access level stays unchanged and the login error text is
                    // taken from resources.
                    ErrorMessageLogin = _resourceServer.GetText("IDS_DTM_CHANGE_USERLEVEL_FAILED");
                    OnUserLogin?.Invoke(this, new UserLoginEventArgs(cCmd, false));
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed. The finally block forwards obj to the
                // external handler in every case: success, failure or error.
                log.Error(e.Message);
            }
            finally
            {
                _actionHandler?.Invoke(obj);
            }
        }

        /// <summary>
        /// Exports the current selected document panel its data to csv
        /// </summary>
        /// <param name="filename"> Full pathname and filename where the file should be stored</param>
        public void ExportDataToCsv(string filename)
        {
            // Only the active panel is exported. When no panel is active, or its content is not a
            // GridControl, no file is written.
            GridControl gc =
                _documentPanels.FirstOrDefault(x => x.IsActive)?.Content as GridControl;
            gc?.ExportToCsv(filename);
        }

        /// <summary>
        /// Changes the display mode to  channelwise or group wise
        /// </summary>
        private void HandleSwitchDisplayChannelWise(object obj)
        {
            // Switches within the pairs Module and Channel, and ModuleChannelWise and GroupWise;
            // for example, Channel becomes Module.
            switch (_gridMode)
                {
                    case EGridMode.Module:
                        _gridMode = EGridMode.Channel;
                        break;
                    case EGridMode.Channel:
                        _gridMode = EGridMode.Module;
                        break;
                    case EGridMode.ModuleChannelWise:
                        _gridMode = EGridMode.GroupWise;
                        break;
                    case EGridMode.GroupWise:
                        _gridMode = EGridMode.ModuleChannelWise;
                        break;
                    default:
                        throw new InvalidDataException("Invalid set grid mode!");
                }

                // The external handler is notified before the panels are torn down and rebuilt.
                _actionHandler?.Invoke(obj);

                CleanupDocumentPanels();
                // The rebuild uses the stored block, level and kinds, and suppresses clearing of
                // the modified state.
                BuildModule(_gridMode, _actionHandler, _block, _parameterAccessLevel, _allowedKinds,true);
                // The comparison is repeated only when a module was compared before and the
                // compare toggle is still checked.
                if (_modelToCompare != null && _commandCompareValuesWithSource.IsChecked)
                {
                    CompareToModule(_modelToCompare, _headerTextCompareToModule, _commandCompareValuesWithSource.IsChecked);
                }
                // Both BuildMode and the 'displaychannelwise' name are raised so that bindings to
                // either refresh.
                NotifyPropertyChanged(nameof(BuildMode));
                NotifyPropertyChanged("displaychannelwise");
        }

        /// <summary>
        /// Used whenever there are more than one channel or group element
        /// visible - hide then every controller which is not needed any more.
        /// </summary>
        private void CheckAndSetPanelsForInvisibleChannelsOrGroups()
        {
            // Pushes the current level into every grid first and then sets each tagged panel's
            // visibility from its channel or group.
            switch (_gridMode)
            {
                case EGridMode.Module:
                case EGridMode.Channel:
                    foreach (DocumentPanel dp in _documentPanels.ToList())
                    {
                       
                        if (dp.Content is IGridControl model)
                        {
                            model.DataPointAccessLevel = _parameterAccessLevel;
                        }

                        // Only channel-tagged panels are touched, so the untagged Module panel
                        // keeps whatever visibility it already has.
                        if (dp.Tag is IBase_SpecChannel)
                        {
                            if (!IsChannelVisible(dp.Tag as IBase_SpecChannel, _block))
                            {
                                dp.Visibility = Visibility.Collapsed;
                            }
                            else
                            {
                                dp.Visibility = Visibility.Visible;
                            }
                        }
                    }
                    break;
                case EGridMode.ModuleChannelWise:
                case EGridMode.GroupWise:
                    foreach (DocumentPanel dp in _documentPanels.ToList())
                    {
                        if (dp.Content is IGridControl model)
                        {
                            model.DataPointAccessLevel = _parameterAccessLevel;
                        }
                        // ModuleChannelWise panels have no group Tag, so tag can be null here
                        // and such a panel is always left visible.
                        var tag = dp.Tag as IBase_SpecGroup;

                        // A tagged group panel with no visible parameter, checked including config
                        // state, is collapsed; every other panel is made visible.
                        if (tag != null && !IsGroupVisible(tag, _block, _allowedKinds,true))
                        {
                            dp.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            dp.Visibility = Visibility.Visible;
                        }
                    }
                    break;
                default:
                    throw new InvalidDataException("Invalid grid mode!");
            }
        }

        /// <summary>
        /// A group is visible when its blocks contain the block, or ALL_PARAMS was given, and at
        /// least one parameter passes every filter. The parameter's kind must share a bit with
        /// allowedKinds, its expertOnly must be 0 or at most ParameterAccessLevel, and, when
        /// checkParameterConfigState is true, its config state must not be parameterRemove.
        /// </summary>
        private bool IsGroupVisible(IBase_SpecGroup group, string block, eParameterKind allowedKinds, bool checkParameterConfigState)
        {
            //Check if we are checking the correct block
            if (!group.Gui.blocks.Contains(block) && block != ALL_PARAMS)
            {
                return false;
            }

            // Stays false for a group that has no parameters.
            bool somethingFound = false;

            //Contains the group parameters we need?
            if (group.Gui.blocks.Contains(block) || block == ALL_PARAMS)
            {
                foreach (IBase_SpecParameter groupParameter in group.parameters)
                {
                    //Check if visible
                    if (Convert.ToBoolean(allowedKinds & groupParameter.kind))
                    {
                        // Example: at level 2, a parameter with expertOnly 3 is skipped, while one
                        // with expertOnly 0 or 2 counts.
                        if (groupParameter.Gui.expertOnly <= ParameterAccessLevel || 
                            groupParameter.Gui.expertOnly == 0)
                        {
                            if (checkParameterConfigState)
                            {
                                if (groupParameter.Gui.configState != eParameterConfigState.parameterRemove)
                                {
                                    somethingFound = true;
                                }
                            }
                            else
                            {
                                somethingFound = true;
                            }
                        }
                    }
                }   
            }
            return somethingFound;
        }

        /// <summary>
        /// A channel is visible when it lists the block, or ALL_PARAMS was given, and any of its
        /// groups passes IsGroupVisible using the stored kinds with config state checked. A channel
        /// with no groups is therefore hidden.
        /// </summary>
        private bool IsChannelVisible(IBase_SpecChannel channel, string block)
        {
            if (!channel.Gui.blocks.Contains(block) && block != ALL_PARAMS)
            {
                return false;
            }

            bool somethingFound = false;

            //Goes through all groups and send it to IsGroupVisible
            foreach (IBase_SpecGroup group in channel.groups)
            {
                if (IsGroupVisible(group, block, _allowedKinds,true))
                {
                    somethingFound = true;
                }
            }

            return somethingFound;
        }

        #endregion
    }
}

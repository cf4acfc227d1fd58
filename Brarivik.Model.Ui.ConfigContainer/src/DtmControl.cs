/*
 * Hosts a WPF user control that switches one docking layout between two view models: a grid view
 * model for the DataPoint context and a container view model for the Container context. Initialize
 * creates both and must run first. BuildGrid or BuildContainer then fills one of them, sets
 * _currentContext and the data context, and announces the first visible document panel through
 * OnRequestDtmControlContextChange. Most public members forward to the view model picked by
 * _currentContext and throw when that context has no matching view model. Panel activation by the
 * user becomes a cancellable change request, and _contextLatched and _newPanelRequested carry the
 * state between the activation handler and EnforceRequestedContextChange.
 */
using System;
using System.Linq;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking;
using log4net;
using Brarivik.Model.Ui.Common.Enums;
using Brarivik.Model.Ui.ConfigContainer.Models;
using Brarivik.Model.Ui.ConfigContainer.Plugin;
using Brarivik.Model.Ui.ConfigContainer.ViewModels;
using Brarivik.Model.DataModel;
using Brarivik.Model.Ui.IdentArea;

namespace Brarivik.Model.Ui.ConfigContainer
{
    public partial class DtmControl : System.Windows.Controls.UserControl, IDtmControl, IDisposable
    {
        /// <summary>For internal use.
        /// Stores reference to grid ViewModel. 
        /// </summary>
        private ViewModelGridControl _viewModelGrid;

        /// <summary>For internal use.
        /// Stores reference to container ViewModel. 
        /// </summary>
        private ViewModelContainer _viewModelContainer;

        /// <summary>For internal use.
        /// References current DtmControl context. 
        /// </summary>
        private EDtmControlContext _currentContext;

        /// <summary>.
        /// Latches requested new context. 
        /// </summary>
        private BaseLayoutItem _newPanelRequested;

        /// <summary>.
        /// For control bar containing category buttons. 
        /// </summary>
        private const int ConstIndexSplitButtonUserlogin = 2;

        /// <summary>.
        /// Do not change context. Used to restore selected document, if change was canceled before. 
        /// </summary>
        private bool _contextLatched;

        /// <summary>
        /// For internal use.
        /// Item watches execution time of changer block etc.
        /// </summary>
        private readonly System.Diagnostics.Stopwatch _stopWatch;

        /// <summary>
        /// Stores the name of current selected block.
        /// </summary>
        private string _currentBlock;

        /// <summary>
        /// For controlling called Dipose.
        /// </summary>
        private bool _isDisposed;
       
        /// <summary>.
        /// Create UI control instance. 
        /// </summary>
        public DtmControl()
        {
            // The same stopwatch is reused by Initialize, BuildContainer and BuildGrid, which each
            // restart or reset it before timing; here it measures only the XAML setup done by
            // InitializeComponent.
            _stopWatch = new System.Diagnostics.Stopwatch();
            _stopWatch.Start();
            InitializeComponent();
            _stopWatch.Stop();
            log.DebugFormat("Elapsed time to create DtmControl:{0}ms", _stopWatch.ElapsedMilliseconds);
        }

        /// <summary>.
        /// Fired when a parameter value was changed by user. 
        /// </summary>
        public event EventHandler<ParameterChangedArgs> OnParameterChangedByUser;

        /// <summary>.
        /// Fired when a parameter value was changed by user. 
        /// </summary>
        private void OnParameterChangedByUserHandle(object sender, ValueChangedArgs e)
        {
            // Initialize wires this handler only to the grid view model's DataPointChangedByUser.
            // The edit is re-raised with this control as sender and carries only the changed
            // parameter.
            OnParameterChangedByUser?.Invoke(this, new ParameterChangedArgs(e.Parameter));
        }

        /// <summary>
        /// Raised from ViewModelGrid_PropertyChanged when the grid view model reports a
        /// ParameterAccessLevel change; the container view model is not observed for this.
        /// </summary>
        public event EventHandler<UserlevelArgs> OnUserLevelChanged;

        /// <summary>.
        /// If user level changed in GUI. 
        /// </summary>
        private void ViewModelGrid_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
           
            // Property names are compared in lower case, so a DisplayChannelWise notification in
            // any casing triggers a new context-change request built from the current panel.
            if (e.PropertyName.ToLower() == "displaychannelwise")
            {
                RaiseOnRequestDtmControlContextChangeCommon();
            }

            if (e.PropertyName.ToLower() == "parameteraccesslevel")
            {
                // The new level is read back from the grid view model, not taken from the event
                // arguments.
                OnUserLevelChanged?.Invoke(this, new UserlevelArgs{NewUserLevel = _viewModelGrid.ParameterAccessLevel});
            }
        }

        /// <summary>
        /// raises OnRequestDtmControlContextChange event to evausate the request
        /// </summary>
        private void RaiseOnRequestDtmControlContextChangeCommon()
        {           
            // A panel already latched by the activation handler takes precedence. Only when none
            // is pending is the first visible document panel of the active view model used.
            // BuildGrid and BuildContainer clear the latch first, so after a build this lookup
            // always runs.
            if (_newPanelRequested == null)
            {
                switch (_currentContext)
                {
                    case EDtmControlContext.DataPoint:
                        _newPanelRequested = _viewModelGrid.DocumentPanels.FirstOrDefault(x => x.Visibility == System.Windows.Visibility.Visible);                       
                        break;
                    case EDtmControlContext.Container:
                        _newPanelRequested = _viewModelContainer.DocumentPanels.FirstOrDefault(x => x.Visibility == System.Windows.Visibility.Visible);                        
                        break;
                    default:
                        _newPanelRequested = null;
                        break;
                }
            }
            // Null is reached when the context is None or when the active view model has no
            // visible document panel, for example after a build that produced no panels; the
            // caller then gets an InvalidOperationException.
            if (_newPanelRequested == null)
            {
                log.Error("Could not find a selected document panel and btw. a GridControl!");                
                throw new InvalidOperationException("Could not find a selected document panel and btw. a GridControl!");
            }
          
            // The payload depends on the layout. ChannelWise sends the panel's channel,
            // IndependentGroupsChannelWise sends its group, other grid modes send the whole
            // module, and the container context sends the panel's module. A tag of another type
            // gives a null payload through the as cast. The third argument is false here, while
            // the activation handler passes true.
            switch (_currentContext)
            {
                case EDtmControlContext.DataPoint:
                    switch (_viewModelGrid.BuildMode)
                    {
                        case EGridMode.ChannelWise:
                            RaiseOnRequestDtmControlContextChange(new DtmControlContextChangeEventArgs(_currentContext, _newPanelRequested?.Tag as IBase_GuiChannel, false,_currentBlock));
                            break;
                        case EGridMode.IndependentGroupsChannelWise:
                            RaiseOnRequestDtmControlContextChange(new DtmControlContextChangeEventArgs(_currentContext, _newPanelRequested?.Tag as IBase_GuiGroup,false, _currentBlock));
                            break;
                        default:
                            // For the remaining grid modes the module is sent instead of a panel
                            // tag, so the found panel only has to exist.
                            RaiseOnRequestDtmControlContextChange(new DtmControlContextChangeEventArgs(_currentContext, _viewModelGrid.Module, false, _currentBlock));
                            break;
                    }
                    break;
                case EDtmControlContext.Container:
                    RaiseOnRequestDtmControlContextChange(new DtmControlContextChangeEventArgs(_currentContext, _newPanelRequested?.Tag as IBase_SpecModule, false, _currentBlock));
                    break;
                default:
                    throw new InvalidOperationException("Invalid set context!");
            }
        }

        /// <summary>.
        /// Handles event when user entered a password and did/did not login successfully to adjust user level. 
        /// </summary>
        private void ViewModelGrid_OnUserLogin(object sender, UserLoginEventArgs e)
        {
            // The user-login split button is found by its fixed position among the main toolbar
            // links. If the item there is not a split button link, the login result is only logged
            // and otherwise ignored.
            BarSplitButtonItemLink barItem =
                    ToolbarMainMenu.ItemLinks[ConstIndexSplitButtonUserlogin] as BarSplitButtonItemLink;

            if (barItem == null)
            {
                log.Error("Bar item not found to close the popupcontrol on successfull login!");
                return;
            }

            // On success the login popup closes and the password held by the grid view model is
            // cleared; a failed login leaves both as they are, so the user can try again.
            if (e.Successfull)
            {
                barItem.PopupControl.ClosePopup();
                _viewModelGrid.Password = string.Empty;
            }
        }

        /// <summary>.
        /// Raises the OnRequestDtmControlContextChange-event. 
        /// </summary>
        /// <param name="e">Requested Dtm model, which will be shown in grid after user switch to new node.</param>
        private void RaiseOnRequestDtmControlContextChange(DtmControlContextChangeEventArgs e)
        {
            // With no subscriber nothing happens. Subscribers run synchronously, so a Cancel they
            // set on the arguments can be read as soon as this returns.
            OnRequestDtmControlContextChange?.Invoke(this, e);
        }

        //Fired after bindings are set.
        /// <summary>.
        /// Initialize the DtmControl. 
        /// </summary>
        /// <param name="rootPath">Path to database.</param>
        /// <param name="pathToCommonDtmResources">Path to directory containing common ressource database.</param>
        public void Initialize(string rootPath, string pathToCommonDtmResources)
        {
            // Both directories are checked before any view model is created. A missing path throws
            // DirectoryNotFoundException and leaves the control without view models.
            if (!System.IO.Directory.Exists(rootPath))
            {
                throw new System.IO.DirectoryNotFoundException(rootPath);
            }
            if (!System.IO.Directory.Exists(pathToCommonDtmResources))
            {
                throw new System.IO.DirectoryNotFoundException(pathToCommonDtmResources);
            }
            _stopWatch.Restart();
            // The resource database file name is fixed; only its directory comes from the caller.
            // Both view models receive the same root path, the same database path and this
            // control's IdentTopArea element.
            var path = System.IO.Path.Combine(pathToCommonDtmResources, "TE_ControlsRes.db");
            log.Debug("Path to common resource database: " + path);
       
            _viewModelGrid = new ViewModelGridControl(rootPath, path, this.IdentTopArea);
	    // The login handler attached here is detached again in Dispose while the grid reference
	    // still exists.
	    _viewModelGrid.OnUserLogin += this.ViewModelGrid_OnUserLogin;
            _viewModelGrid.IdentAreaCollapsed = false;
            
            _viewModelContainer = new ViewModelContainer(rootPath, path, IdentTopArea, false);
            _viewModelContainer.IdentAreaCollapsed = false;

            // Starting in context None clears the data context. Callers must run BuildGrid or
            // BuildContainer before the context-dependent members stop throwing.
            SetContext(EDtmControlContext.None);

            // Only the grid view model is observed for property changes and user edits; no
            // notifications from the container view model are forwarded.
            _viewModelGrid.PropertyChanged += ViewModelGrid_PropertyChanged;
            _viewModelGrid.DataPointChangedByUser += OnParameterChangedByUserHandle;

            _stopWatch.Stop();
            log.DebugFormat("Elapsed time to initialize DtmControl:{0}ms", _stopWatch.ElapsedMilliseconds);
            // The grid view model becomes the data context here even though the context stays
            // None, so bindings work right after initialization; the next SetContext call replaces
            // it.
            DataContext = _viewModelGrid;
	        log.Info("DtmControl successfully initialized.");
        }

        /// <summary>.
        /// Sets a preliminary button in DtmControl and displays the version. 
        /// </summary>
        /// <param name="enable">Enables the preliminary notice.</param>
        /// <param name="additionalText">Additional text to display.</param>
        public void SetPreliminaryVersion(bool enable, string additionalText)
        {
            // Unlike most members, this accepts context None and routes it to the grid view model,
            // so the notice can be set after Initialize and before any build.
            switch (_currentContext)
            {
                case EDtmControlContext.DataPoint:
                    _viewModelGrid.SetDisplayPreliminaryVersion(enable, additionalText);
                    log.Info(string.Format("Version and preliminary information set for context {0}.", _currentContext));
                    break;
                case EDtmControlContext.Container:
                    _viewModelContainer?.SetDisplayPreliminaryVersion(enable, additionalText);
                    break;
                case EDtmControlContext.None:
                    _viewModelGrid?.SetDisplayPreliminaryVersion(enable, additionalText);
                    log.Info(string.Format("Version and preliminary information set for context {0}.", _currentContext));
                    break;
                default:
                    throw new InvalidOperationException("The Dtm control must have a valid context first!");
            }
        }
        
        /// <summary>
        /// Cleans up the DtmControl.
        /// </summary>
        public void CleanUp()
        {
            // Both view models are cleaned up whatever the current context is; the null checks
            // allow this call before Initialize or after Dispose.
            _viewModelGrid?.CleanUp();
            _viewModelContainer?.CleanUp();
        }
         
        /// <summary>.
        /// Returns user access level. 
        /// </summary>
        public int GetUserAccessLevel()
        {
            // The level comes from whichever view model is active. Context None, including the
            // state right after Initialize or after Dispose, throws InvalidOperationException.
            switch (_currentContext)
            {
                case EDtmControlContext.DataPoint:
                    return _viewModelGrid.ParameterAccessLevel;         
                case EDtmControlContext.Container:
                    return _viewModelContainer.ParameterAccessLevel;
                default:
                    throw new InvalidOperationException("Cannot return user access level because of an invalid set DtmControl context!");
            }
        }

        /// <summary>.
        /// Displays the desired userlevel, default is 4. 
        /// </summary>
        public void SetUserAccessLevel(int value)
        {
            // Only the active view model receives the level and the inactive one keeps its
            // previous value, so switching context can show a different level. BuildGrid and
            // BuildContainer also hand their own level to the view model.
            switch (_currentContext)
            {
                case EDtmControlContext.DataPoint:
                    _viewModelGrid.ParameterAccessLevel = value;
                    log.Info(string.Format("User acess level switched to {0}.", value));
                    break;
                case EDtmControlContext.Container:
                    _viewModelContainer.ParameterAccessLevel = value;
                    log.Info(string.Format("User acess level switched to {0}.", value));
                    break;
                default:
                    throw new InvalidOperationException("Cannot set user access level because of an invalid set DtmControl context!");
            }
        }

        /// <summary>.
        /// Returns the DtmControlContext object, which describes the currently set context. 
        /// </summary>
        public DtmControlContext GetContext()
        {
            // Returns a snapshot of the context. The grid mode is reported as ChannelGroupMolding
            // whenever no grid layout applies, which covers the container context and None.
            switch (_currentContext)
            {
                case EDtmControlContext.DataPoint:
                    // Before Initialize the grid view model is null, so the DataPoint context is
                    // still reported, with an empty payload.
                    if (_viewModelGrid == null)
                    {
                        return new DtmControlContext(_currentContext, EGridMode.ChannelGroupMolding, null, _currentBlock);
                    }

                    DocumentPanelMvvm selectedItem = _viewModelGrid.DocumentPanels.FirstOrDefault(x => x.Visibility == System.Windows.Visibility.Visible);

                    // With no visible panel this method reports a None context and logs an error
                    // instead of throwing, unlike RaiseOnRequestDtmControlContextChangeCommon.
                    if (selectedItem == null)
                    {
                        log.Error("Could not find a selected document panel and btw. a GridControl! Creating default context...");
                        return new DtmControlContext(EDtmControlContext.None, EGridMode.ChannelGroupMolding, null, _currentBlock);
                    }

                    // The payload follows the same rules as
                    // RaiseOnRequestDtmControlContextChangeCommon: a channel for ChannelWise, a
                    // group for IndependentGroupsChannelWise, and the whole module otherwise.
                    switch (_viewModelGrid.BuildMode)
                    {
                        case EGridMode.ChannelWise:
                            return new DtmControlContext(_currentContext, _viewModelGrid.BuildMode,selectedItem.Tag as IBase_GuiChannel, _currentBlock);
                        case EGridMode.IndependentGroupsChannelWise:
                            return new DtmControlContext(_currentContext, _viewModelGrid.BuildMode, selectedItem.Tag as IBase_GuiGroup, _currentBlock);
                        default:
                            return new DtmControlContext(_currentContext, _viewModelGrid.BuildMode, _viewModelGrid.Module, _currentBlock);
                    }
                case EDtmControlContext.Container:
                    return new DtmControlContext(_currentContext, EGridMode.ChannelGroupMolding, _viewModelContainer.Module, _currentBlock);
                default:
                    // Context None carries a null payload; the container branch above reports the
                    // container's module.
                    return new DtmControlContext(_currentContext, EGridMode.ChannelGroupMolding, null, _currentBlock);
            }
        }

        /// <summary>
        /// Sets the DtmControl context.
        /// </summary>
        /// <param name="context"></param>
        public void SetContext(EDtmControlContext context)
        {
            // Each valid branch arms _contextLatched, so the next panel activation by the user
            // raises a change request again. Each branch also sets the data context to the
            // matching view model; None only detaches it and leaves both view models unchanged.
            switch (context)
            {
                case EDtmControlContext.None:
                    _currentContext = context;
                    _contextLatched = true;
                    DataContext = null;
                    break;
                case EDtmControlContext.DataPoint:
                    _currentContext = EDtmControlContext.DataPoint;
                    _contextLatched = true;
                    DataContext = _viewModelGrid;
                    if (_viewModelGrid != null)
                    {
                        // After the switch, the first visible document panel is activated, or the
                        // first panel if none is visible. An empty panel list activates nothing.
                        // GetContext and Focus use the same first-visible rule, so they agree on
                        // which panel is current.
                        DocumentPanelMvvm doc = _viewModelGrid.DocumentPanels.FirstOrDefault(x => x.Visibility == System.Windows.Visibility.Visible);
                        if (doc != null)
                        {
                            LayoutManager.Activate(doc); 
                        }
                        else
                        {
                            if (_viewModelGrid.DocumentPanels.Count > 0)
                            {
                                LayoutManager.Activate(_viewModelGrid.DocumentPanels[0]);
                            }
                        }
                    }
                    break;
                case EDtmControlContext.Container:
                    _currentContext = EDtmControlContext.Container;
                    _contextLatched = true;
                    DataContext = _viewModelContainer;
                    if (_viewModelContainer != null)
                    {
                        // Same activation rule as the DataPoint branch, applied to the container
                        // view model's panels.
                        DocumentPanelMvvm doc = _viewModelContainer.DocumentPanels.FirstOrDefault(x => x.Visibility == System.Windows.Visibility.Visible);
                        if (doc != null)
                        {
                            LayoutManager.Activate(doc); 
                        }
                        else
                        {
                            if (_viewModelContainer.DocumentPanels.Count > 0)
                            {
                                LayoutManager.Activate(_viewModelContainer.DocumentPanels[0]); 
                            }
                        }
                    }
                    break;
                default:
                    // Values outside the three known contexts throw ArgumentException before
                    // anything changes, so the current context and data context stay as they were.
                    throw new ArgumentException("Invalid context!");
            }
            // The log records the requested value, which equals the new _currentContext in every
            // branch that reaches this line.
            log.Info(string.Format("Switched context to {0}.", context));
        }

        /// <summary>.
        /// Compare both modules. 
        /// </summary>
        public bool CompareToModule(IBase_SpecModule modelToCompare, string headerText = "", bool displayCompareValues = true)
        {
            // A null module returns false before the context is checked. Otherwise only the grid
            // context can compare: the container context throws NotSupportedException and None
            // throws InvalidOperationException.
            if (modelToCompare == null)
            {
                return false;
            }

            switch (_currentContext)
            {
                case EDtmControlContext.DataPoint:
                   return _viewModelGrid.CompareToModule(modelToCompare, headerText, displayCompareValues);
                case EDtmControlContext.Container:
                    throw new NotSupportedException("Comparison to other module not available in current context!");
                default:
                    throw new InvalidOperationException("Invalid data context!");
            }
        }
        
        /// <summary>
        /// Parameter model which defines this DtmControl instance.
        /// </summary>
        public IBase_SpecModule Module
        {
            get
            {
                // Reading needs an active context; there is no fallback for None, which throws
                // InvalidOperationException.
                switch (_currentContext)
                {
                    case EDtmControlContext.DataPoint:
                        return _viewModelGrid.Module;
                    case EDtmControlContext.Container:
                        return _viewModelContainer.Module;
                    default:
                        throw new InvalidOperationException("Invalid set context!");
                }
            }
            set
            {
                switch (_currentContext)
                {
                    case EDtmControlContext.DataPoint:
                        _viewModelGrid.Module = value;
                        break;
                    case EDtmControlContext.Container:
                        _viewModelContainer.Module = value;
                        break;
                    // In context None the module is written to both view models. A caller can
                    // therefore assign it after Initialize so that BuildGrid, whose Automatic mode
                    // reads the grid's module, finds it.
                    default:
                        _viewModelGrid.Module = value;
                        _viewModelContainer.Module = value;
                        break;
                }
            }
        }

        /// <summary>.
        /// Property does enable or disable direct mode for the current represented module. 
        /// </summary>
        public bool GridIsInDirectMode
        {
            get
            {
                // Direct mode exists only on the grid view model. Any other context, None
                // included, throws NotSupportedException for both reading and writing.
                if (_currentContext != EDtmControlContext.DataPoint)
                {
                    throw new NotSupportedException("Property only accessible only in grid mode!");
                }
                return _viewModelGrid.IsInDirectMode;
            }

            set
            {
                if (_currentContext != EDtmControlContext.DataPoint)
                {
                    throw new NotSupportedException("Property only accessible only in grid mode!");
                }
                _viewModelGrid.IsInDirectMode = value;
            }
        }

        /// <summary>.
        /// Stores if ident area is collapsed initially displayed.
        /// Does not control whether user may enable or disable ident area.
        /// </summary>
        public bool IdentAreaCollapsed { get; set; }

        /// <summary>.
        /// Update UI to container mode.
        /// </summary>
        public void BuildContainer(IContainerUi control, string block, Action<object> actionHandler, int parameterAccessLevel, eParameterKind allowedKinds = eParameterKind.All)
        {
            // Only the action handler is validated; block is passed to the view model as given and
            // stored as _currentBlock.
            if (actionHandler == null)
            {
                throw new ArgumentNullException("actionHandler", "Invalid ActionHandler!");
            }
            _stopWatch.Reset();
            _stopWatch.Start();

            // The context is switched before building, so the container view model is already the
            // data context while its panels are created. The calling thread's UI culture sets its
            // language.
            SetContext(EDtmControlContext.Container);

            _viewModelContainer.SetLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture);
            _viewModelContainer.Build(control, block, actionHandler, parameterAccessLevel, allowedKinds);
            _currentBlock = block;
            _stopWatch.Stop();
            // Clearing the latched panel makes RaiseOnRequestDtmControlContextChangeCommon
            // announce the first visible panel of the new build. It throws if the build produced
            // no visible panel, and the success log below is then not written.
            _newPanelRequested = null;
            RaiseOnRequestDtmControlContextChangeCommon();
            log.Info(string.Format("Generic control container UI successfully created. Total elapsed time to build UI:{0}ms", _stopWatch.ElapsedMilliseconds));
        }

        /// <summary>.
        /// Update UI to generic datapoint mode. 
        /// </summary>
        public void BuildGrid(EGridMode mode, string block, Action<object> actionHandler, bool displayMainValues, int parameterAccessLevel, eParameterKind allowedKinds = eParameterKind.All)
        {
            // A null or empty block throws ArgumentNullException. Validation runs before the
            // context is reset, so a rejected call leaves the current UI unchanged.
            if (string.IsNullOrEmpty(block))
            {
                throw new ArgumentNullException("block", "Invalid block!");
            }
            if (actionHandler == null)
            {
                throw new ArgumentNullException("actionHandler", "Invalid ActionHandler!");
            }
            _stopWatch.Reset();
            _stopWatch.Start();
            // Switching to None first detaches the data context while the grid is rebuilt and arms
            // _contextLatched.
            SetContext(EDtmControlContext.None);

            _viewModelGrid.SetLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture);
            
            switch (mode)
            {
                case EGridMode.Automatic:
                    // Automatic mode counts the module's channels per ChannelType description and
                    // keeps only types with at least four channels. For example, counts of 3 and 6
                    // leave one type with 6, below 8, so MultipleGroupsChannelwise is built. A
                    // type with 8 or more channels selects IndependentGroupsChannelWise. If no
                    // type reaches four, ChannelGroupMolding is used. This reads the grid's
                    // Module, so a module must be assigned first.
                    var channelCount =_viewModelGrid.Module.channels.ToList().GroupBy(x => x.desc["ChannelType"]).ToDictionary(g => g.Key, g => g.Count()).ToList().FindAll(x => x.Value >= 4);
                    _viewModelGrid.DisplayMainValues = displayMainValues;
                    if (channelCount.Count >0)
                    {
                        if (channelCount.Max(x => x.Value) < 8)
                        {
                            _viewModelGrid.BuildModule(EGridMode.MultipleGroupsChannelwise, actionHandler, block, parameterAccessLevel, allowedKinds);
                        }
                        else
                        {
                            _viewModelGrid.BuildModule(EGridMode.IndependentGroupsChannelWise, actionHandler, block, parameterAccessLevel, allowedKinds);
                        }
                    }
                    else
                    {
                        _viewModelGrid.BuildModule(EGridMode.ChannelGroupMolding, actionHandler, block, parameterAccessLevel, allowedKinds);
                    }
                    _currentBlock = block;
                    // In Automatic mode the context switches to DataPoint only after building, so
                    // panel activation finds the new panels. The explicit modes below switch first
                    // and build afterwards.
                    SetContext(EDtmControlContext.DataPoint);
                    break;
                case EGridMode.ChannelWise:
                case EGridMode.MultipleGroupsChannelwise:
                case EGridMode.ChannelGroupMolding:
                case EGridMode.IndependentGroupsChannelWise:
                    _currentBlock = block;
                SetContext(EDtmControlContext.DataPoint);
                    _viewModelGrid.DisplayMainValues = displayMainValues;
                    // BuildModule receives the caller's mode unchanged here, whereas Automatic
                    // mode substitutes one of three fixed modes.
                    _viewModelGrid.BuildModule(mode, actionHandler, block, parameterAccessLevel, allowedKinds);
                    break;
                default:
                    // Any other mode, GroupWise for example, throws ArgumentOutOfRangeException
                    // after the context has already been set to None.
                    throw new ArgumentOutOfRangeException("mode", "Invalid grid mode!");
            }
            _stopWatch.Stop();
            // As in BuildContainer, the latch is cleared so that the announced panel is the first
            // visible one of the new grid.
            _newPanelRequested = null;
            RaiseOnRequestDtmControlContextChangeCommon();
            log.Info(string.Format("Generic datapoint UI successfully created. Total elapsed time to build UI:{0}ms",_stopWatch.ElapsedMilliseconds));
        }


        /// <summary>.
        /// Displaying processing information is the datacontext. 
        /// </summary>
        public void ShowProcessingContent(bool enable)
        {
            // Sets the loading overlay flag on the active view model only. Context None throws, so
            // this cannot be used before the first build.
            switch (_currentContext)
            {
                case EDtmControlContext.DataPoint:
                    _viewModelGrid.ShowLoadingContent = enable;
                    break;
                case EDtmControlContext.Container:
                    _viewModelContainer.ShowLoadingContent = enable;
                    break;
                default:
                    throw new InvalidOperationException(string.Format("Invalid set data context in DtmControl! ({0})", _currentContext));
            }
        }
        
        /// <summary>
        /// Enables or disables the toolbar functionality.
        /// </summary>
        public bool IsToolbarEnabled
        {
            get
            {
                // Both accessors forward to the active view model and throw
                // InvalidOperationException in context None, so the toolbar state of the inactive
                // view model cannot be read or changed here.
                switch (_currentContext)
                {
                    case EDtmControlContext.DataPoint:
                        return _viewModelGrid.IsToolbarEnabled;
                    case EDtmControlContext.Container:     
                        return _viewModelContainer.IsToolbarEnabled;
                    default:
                        throw new InvalidOperationException(string.Format("Invalid data context of DtmControl! ({0})", _currentContext));
                }                
            }
            set
            {
                switch (_currentContext)
                {
                    case EDtmControlContext.DataPoint:
                        _viewModelGrid.IsToolbarEnabled = value;
                        break;
                    case EDtmControlContext.Container:
                        _viewModelContainer.IsToolbarEnabled = value;
                        break;
                    default:
                        throw new InvalidOperationException(string.Format("Invalid data context of DtmControl! ({0})", _currentContext));
                }
            }          
           
        }
        
        /// <summary>
        /// Displayed String in the Grid.
        /// </summary>
        public string DisplayContextString
        {
            get
            {
                // Like IsToolbarEnabled, the text is read from and written to the active view
                // model only, and context None throws.
                switch (_currentContext)
                {
                    case EDtmControlContext.DataPoint:
                        return _viewModelGrid.DisplayContextString;
                    case EDtmControlContext.Container:
                        return _viewModelContainer.DisplayContextString;
                    default:
                        throw new InvalidOperationException(string.Format("Invalid data context of DtmControl! ({0})", _currentContext));
                }
            }
            set
            {
                switch (_currentContext)
                {
                    case EDtmControlContext.DataPoint:
                        _viewModelGrid.DisplayContextString = value;
                        break;
                    case EDtmControlContext.Container:
                        _viewModelContainer.DisplayContextString = value;
                        break;
                    default:
                        throw new InvalidOperationException(string.Format("Invalid data context of DtmControl! ({0})", _currentContext));
                }
            }
        }

        /// <summary>.
        /// Currently only available in grid context.
        /// <param name="filename">Path of the CSV file to write.</param>
        /// </summary>
        public void ExportDataToCsv(string filename)
        {
            // CSV export exists only for the grid. The container context throws
            // NotImplementedException and None throws InvalidOperationException; the file name is
            // passed on unchecked.
            switch (_currentContext)
            {
                case EDtmControlContext.DataPoint:
                    _viewModelGrid.ExportDataToCsv(filename);
                    break;
                case EDtmControlContext.Container:
                    throw new NotImplementedException("Export function is not available in current context!");
                default:
                    throw new InvalidOperationException("Invalid data context!");
            }
        }

        /// <summary>
        /// Set an icon in the current grid/container view.
        /// </summary>
        /// <param name="parameter">Paramater which should indicated with an icon.</param>
        /// <param name="image">Desired image to display.</param>
        public void SetParameterIcon(IBase_SpecParameter parameter, GridImages image)
        {
            // Unlike most members, context None throws NotSupportedException here rather than
            // InvalidOperationException.
            switch (_currentContext)
            {
                case EDtmControlContext.DataPoint:
                    _viewModelGrid.SetParameterIcon(parameter, image);
                    break;
                case EDtmControlContext.Container:
                    _viewModelContainer.SetParameterIcon(parameter, image);
                    break;
                default:
                    throw new NotSupportedException("Function not supported in current context!");
            }
        }

        /// <summary>
        /// Collection of UiToolbarCommands to access all available commands.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<UiToolbarCommand> ToolbarItems
        {
            get
            {
                // Unlike the other context checks, the error is logged before the exception is
                // thrown.
                switch (_currentContext)
                {
                    case EDtmControlContext.DataPoint:
                        return _viewModelGrid.ToolbarItems;
                    case EDtmControlContext.Container:
                        return _viewModelContainer.ToolbarItems;
                    default:
                        log.Error("Invalid context to access to toolbaritems!");
                        throw new InvalidOperationException("Unable to access to ToolbarItems! Invalid data context of DtmControl!");
                }
            }
        }

        /// <summary>
        /// Fires when a Datapoint is selected in or all documents are closed in grid.
        /// </summary>
        public event EventHandler<DtmControlContextChangeEventArgs> OnRequestDtmControlContextChange;

        /// <summary>
        /// Enforces change of DtmControl context to the previously requested context.
        /// Use in case of requested context-change within OnRequestDtmControlContextChange-event if the event argument cancel was set to true.
        /// </summary>
        public void EnforceRequestedContextChange()
        {
            // Acts only when the grid is in ChannelWise mode; in every other case nothing happens.
            // Clearing _contextLatched sends the next DockItemActivating for a different panel
            // into its else branch. That branch only re-arms the latch, so selecting
            // _newPanelRequested goes through without asking subscribers again.
            if (_viewModelGrid.BuildMode == EGridMode.ChannelWise)
            {
                _contextLatched = false;
                LayoutManager.SelectItem(_newPanelRequested);
            }
        }

        /// <summary>
        /// Same as the WPF Focus() method but additionally focusses the open DocumentPanel of the DtmControl.
        /// </summary>
        public void Focus()
        {
            // Hides the inherited Focus. In a DataPoint or Container context it focuses the
            // content of the first visible document panel instead of the control itself, provided
            // that content implements IContainerUi. In context None it falls back to the base
            // method.
            DocumentPanelMvvm doc;
            switch (_currentContext)
            {
                case EDtmControlContext.DataPoint:
                    doc = _viewModelGrid.DocumentPanels.FirstOrDefault(x => x.Visibility == System.Windows.Visibility.Visible);
                    break;
                case EDtmControlContext.Container:
                    doc = _viewModelContainer.DocumentPanels.FirstOrDefault(x => x.Visibility == System.Windows.Visibility.Visible);
                    break;
                default:
                    base.Focus();
                    return;
            }

            // If there is no visible panel, or its content is not an IContainerUi, nothing
            // receives focus.
            if (doc == null)
            {
                return;
            }

            IContainerUi container = doc.Content as IContainerUi;
            container?.GetInstance().Focus();
        }

        /// <summary>
        /// Adds a desired separator item at a free position in the toolbar.
        /// </summary>
        /// <param name="length">Length in pixel.</param>
        /// <returns>True if the item was successfully added.</returns>
        public bool AddToolbarSeparatorItem(int length)
        {
            // Separators can be added only in the container context; the grid context and None
            // both throw NotSupportedException.
            if (_currentContext == EDtmControlContext.Container)
            {
                return _viewModelContainer.AddSeparatorItem(length);
            }
            throw new NotSupportedException("Invalid set context!");
        }

        /// <summary>
        /// Adds a desired command at a free position in the toolbar with a custom ExecuteAction delegate method.
        /// </summary>
        /// <param name="itemType">LinkButton = 0, CheckButton = 1, SplitItem = 2</param>
        /// <param name="image">Icon for toolbar item.</param>
        /// <param name="caption">Item caption.</param>
        /// <param name="onExecuteActionHandler">Delegate method defining logic to execute on command</param>
        /// <param name="onCanExecuteAction">A delegate method defining logic if control is enabled.</param>
        /// <param name="customCommandId">ItemID of the item to add.</param>
        /// <param name="isVisible">Item currently visible.</param>
        /// <param name="isEnabled">Item currently enabled.</param>
        /// <param name="isChecked">If item is checked.</param>
        /// <returns>True if command was successfully added.</returns>
        public bool AddCustomToolbarItem(EBarItemType itemType, System.Windows.Media.ImageSource image, string caption, Action<object> onExecuteActionHandler, Func<object, bool> onCanExecuteAction, int customCommandId, bool isVisible = true, bool isEnabled = true, bool isChecked = false)
        {
            // The grid call receives no isVisible, isEnabled or isChecked arguments, so these
            // three values take effect only in the container context.
            switch (_currentContext)
            {
                case EDtmControlContext.DataPoint:
                    return _viewModelGrid.AddCustomToolbarItem(itemType, image, caption, onExecuteActionHandler, onCanExecuteAction, customCommandId);
                case EDtmControlContext.Container:
                    return _viewModelContainer.AddCustomToolbarItem(itemType, image, caption, onExecuteActionHandler, onCanExecuteAction, customCommandId, isVisible, isEnabled, isChecked);
                default:
                    throw new NotSupportedException("Invalid set context!");
            }
        }

        /// <summary>
        /// Adds a desired command at a free position in the toolbar using the ICommand interface.
        /// </summary>
        /// <param name="itemType">LinkButton = 0, CheckButton = 1, SplitItem = 2</param>
        /// <param name="image">Icon for toolbar item.</param>
        /// <param name="caption">Item caption.</param>
        /// <param name="command">A collection containing a delegate method defining logic of command execution.</param>
        /// <param name="customCommandId">ItemID of the item to add.</param>
        /// <param name="isVisible">Item currently visible.</param>
        /// <param name="isEnabled">Item currently enabled.</param>
        /// <param name="isChecked">If item is checked.</param>
        /// <returns>True if command was successfully added.</returns>
        public bool AddCustomToolbarItem(EBarItemType itemType, System.Windows.Media.ImageSource image, string caption, System.Windows.Input.ICommand command, int customCommandId, bool isVisible = true, bool isEnabled = true, bool isChecked = false)
        {
            // As in the delegate overload, the visibility, enabled and checked flags reach only
            // the container view model.
            switch (_currentContext)
            {
                case EDtmControlContext.DataPoint:
                    return _viewModelGrid.AddCustomToolbarItem(itemType, image, caption, command, customCommandId);
                case EDtmControlContext.Container:
                    return _viewModelContainer.AddCustomToolbarItem(itemType, image, caption, command, customCommandId, isVisible, isEnabled, isChecked);
                default:
                    throw new NotSupportedException("Invalid set context!");
            }
        }

        /// <summary>
        /// Returns an UiToolbarCommand instance of a specific object if found.
        /// </summary>
        /// <param name="customId">ItemID of the object.</param>
        /// <returns>UiToolbarCommand instance or null if not found.</returns>
        public UiToolbarCommand GetCustomToolbarItem(int customId)
        {
            // The view model's result is returned unchanged for both contexts; context None throws
            // NotSupportedException.
            switch (_currentContext)
            {
                case EDtmControlContext.DataPoint:
                    return _viewModelGrid.GetCustomToolbarItem(customId);
                case EDtmControlContext.Container:
                    return _viewModelContainer.GetCustomToolbarItem(customId);
                default:
                    throw new NotSupportedException("Invalid set context!");
            }
        }

        /// <summary>
        /// Returns the first toolbar items.
        /// </summary>
        /// <param name="count">Items to return starting.</param>
        /// <returns>List with the requested count of UiToolbarCommand items.</returns>
        public System.Collections.Generic.List<UiToolbarCommand> GetFirstToolbarItems(int count)
        {
            // Available only in the container context; the grid context and None both throw
            // NotSupportedException, with different messages.
            switch (_currentContext)
            {
                case EDtmControlContext.DataPoint:
                    throw new NotSupportedException("Method not supported im Grid Context!");
                case EDtmControlContext.Container:
                    return _viewModelContainer.GetFirstToolbarItems(count);
                default:
                    throw new NotSupportedException("Invalid set context!");
            }
        }

        /// <summary>
        /// Removes a toolbar item via its ItemID.
        /// </summary>
        /// <param name="customId">ItemID of the item to remove.</param>
        /// <returns>True if command was successfully removed.</returns>
        public bool RemoveCustomToolbarItem(int customId)
        {
            // Removal is forwarded to the active view model only; context None throws
            // NotSupportedException.
            switch (_currentContext)
            {
                case EDtmControlContext.DataPoint:
                    return _viewModelGrid.RemoveCustomToolbarItem(customId);
                case EDtmControlContext.Container:
                    return _viewModelContainer.RemoveCustomToolbarItem(customId);
                default:
                    throw new NotSupportedException("Invalid set context!");
            }
        }

        /// <summary>
        /// Sets the developer mode in the dtm control, which additionally displays information like memory etc...
        /// </summary>
        /// <param name="enable">Enables or disables dev. mode.</param>
        public void SetDeveloperHelpMode(bool enable)
        {
            // The flag goes to the active view model only; context None throws
            // NotSupportedException.
            switch (_currentContext)
            {
                case EDtmControlContext.DataPoint:
                    _viewModelGrid.SetDeveloperHelpMode(enable);
                    break;
                case EDtmControlContext.Container:
                    _viewModelContainer.SetDeveloperHelpMode(enable);
                    break;
                default:
                    throw new NotSupportedException("Developer help mode not implemented for current context!");
            }
        }

        // Checks if focused element changed and raises event; 
        /// <summary>.
        /// Handles the DockItemActivating-event. 
        /// </summary>
        private void LayoutManager_DockItemActivating(object sender, DevExpress.Xpf.Docking.Base.ItemCancelEventArgs e)
        {

            // Only activations of a panel other than the currently selected one are considered;
            // re-activating the selected panel changes no state.
            if (!Equals(DocumentGroupPanels.SelectedItem, e.Item))
            {
                //throw event if selected item changed
                if (_contextLatched)
                {
                    // With the latch armed, the requested item is stored first, so
                    // EnforceRequestedContextChange can select it later even if subscribers cancel
                    // this activation.
                    _newPanelRequested = e.Item;
                    //extract tag of document panel
                    DocumentPanel doc = e.Item as DocumentPanel;
                    if (doc == null)
                    {
                        // Items that are not DocumentPanels stay stored as requested but activate
                        // without raising a request.
                        return;
                    }
                    // A document panel without a Tag also activates without a request.
                    object tag = doc.Tag;
                    //only one channel is requested to be displayed
                    if (tag != null)
                    {
                        DtmControlContextChangeEventArgs args;
                        // The payload type is chosen differently from
                        // RaiseOnRequestDtmControlContextChangeCommon.
                        // IndependentGroupsChannelWise and GroupWise send a group, and every other
                        // grid mode, ChannelGroupMolding included, casts the tag to a channel,
                        // which gives null when the tag is not one.
                        if (_currentContext == EDtmControlContext.Container)
                        {
                            args = new DtmControlContextChangeEventArgs(_currentContext, tag as IBase_SpecModule, true, _currentBlock);
                        }
                        else if (_viewModelGrid.BuildMode == EGridMode.IndependentGroupsChannelWise || _viewModelGrid.BuildMode == EGridMode.GroupWise)
                        {
                            args = new DtmControlContextChangeEventArgs(_currentContext, tag as IBase_GuiGroup, true, _currentBlock);
                        }
                        else
                        {
                            args = new DtmControlContextChangeEventArgs(_currentContext, tag as IBase_GuiChannel, true, _currentBlock);
                        }
                        RaiseOnRequestDtmControlContextChange(args);
                        // Subscribers decide synchronously. Copying Cancel back onto the docking
                        // event stops the panel from activating when they refuse the change.
                        e.Cancel = args.Cancel;
                        return;
                    }
 
                }
                else
                {
                    // The latch was cleared by EnforceRequestedContextChange. This activation
                    // passes without raising a request and re-arms the latch for the next user
                    // action.
                    _contextLatched = true;
                }
            }

        }

        // Nothing changed expect focused element.
        /// <summary>.
        /// Handles the DockItemActivated-event. 
        /// </summary>
        private void LayoutManager_OnDockItemActivated(object sender, DevExpress.Xpf.Docking.Base.DockItemActivatedEventArgs ea)
        {
            // Activation itself changes no state; only an activation while no context is set is
            // logged.
            switch (_currentContext)
            {
                case EDtmControlContext.DataPoint:
                    break;
                case EDtmControlContext.Container:
                    break;
                default:
                    log.Info("No DtmControl context choosed yet.");
                    break;
            }

            //nothing to worry about, just focus changed 
            
        }

        /// <summary>.
        /// Enables/Disbales ident area.
        /// </summary>
        private void ButtonBase_OnClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // The control's own flag is toggled first and then copied to the active view model. In
            // context None only the flag and the visibility of IdentTopArea change.
            IdentAreaCollapsed = !IdentAreaCollapsed;
            switch (_currentContext)
            {
                case EDtmControlContext.DataPoint:
                    _viewModelGrid.IdentAreaCollapsed = IdentAreaCollapsed;
                    break;
                case EDtmControlContext.Container:
                    _viewModelContainer.IdentAreaCollapsed = IdentAreaCollapsed;
                    break;
            }
            // The visibility of IdentTopArea is set directly as well, whatever the view model does
            // with its copy of the flag.
            IdentTopArea.Visibility = IdentAreaCollapsed ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
        }

        /// <summary>
        /// Releases all resources of this instance.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return at once. A call with disposing false does nothing and leaves
            // _isDisposed unset.
            if (_isDisposed)
            {
                return;
            }

            if (!disposing)
            {
                return;
            }

            // CleanUp runs on both view models before they are disposed, and the login handler is
            // removed while the grid reference is still there.
            CleanUp();

            if (_viewModelGrid != null)
            {
                _viewModelGrid.OnUserLogin -= ViewModelGrid_OnUserLogin;
            }
            _viewModelGrid?.Dispose();
            _viewModelContainer?.Dispose();
            // Afterwards the context is None and both view models are null, so most
            // context-dependent members throw again as they did before Initialize.
            _currentContext = EDtmControlContext.None;
            _viewModelContainer = null;
            _viewModelGrid = null;

            _isDisposed = true;

        }

        /// <summary>
        /// Disposes with disposing set to true, the only path that releases the view models.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// One static log4net logger named after this type serves all instances, including the
        /// timing messages from the constructor, Initialize and the build methods.
        /// </summary>
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(DtmControl));
    }
}

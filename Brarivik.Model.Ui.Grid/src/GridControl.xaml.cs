/*
 * Hosts a DevExpress tree-list grid that shows the data points of a module, with almost all work
 * delegated to a ViewModelTreeList that Initialize creates and sets as DataContext. Every guarded
 * public member throws InvalidOperationException until Initialize has run, then forwards to that
 * view model. View model events are re-raised as this control's own events, and the tree-built
 * event also resizes the name column. The Loaded handler applies the column layout once per
 * initialization and replays the tree-built handling. Key and mouse handlers move focus onto data
 * point rows, open popups on Space and let checkboxes toggle on a single click.
 */
using DevExpress.Xpf.Grid.TreeList;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Utils;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using Brarivik.Model.DataModel;
using Brarivik.Model.DataModel.Resources;
using Brarivik.Model.Ui.Common.Enums;
using Brarivik.Model.Ui.ConfigContainer.Plugin;
using Brarivik.Model.Ui.Grid.Helpers;
using Brarivik.Model.Ui.Grid.Models;
using Brarivik.Model.Ui.Grid.ViewModels;

namespace Brarivik.Model.Ui.Grid
{
    // ReSharper disable once RedundantExtendsListEntry
    public partial class GridControl : UserControl, IGridControl, IContainerUi
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(GridControl));

        #region DataMembers

        /// <summary>
        /// Null until the first Initialize and replaced by a new instance on every later
        /// Initialize; every guarded member reads whichever instance is current.
        /// </summary>
        private ViewModelTreeList _viewModel;
        /// <summary>
        /// Set only by Initialize and read by SetupUiLayout and the mouse-move handler; the
        /// constructor starts it at Recommended.
        /// </summary>
        private EDisplayModeNavigation _displayMode;
        /// <summary>
        /// Restarted at the start of each BuildParameterTree overload and stopped after the view
        /// model build, so the logged time covers only that build.
        /// </summary>
        private readonly Stopwatch _stopWatch;
        /// <summary>
        /// Positions in TreeControl.Columns used by SetupUiLayout, the tree-built handler and the
        /// Space key handler; if the column order changes, each setting lands on a different
        /// column.
        /// </summary>
        private const int IDX_COLUMN_NAME = 0;
        private const int IDX_COLUMN_ICONS = 1;
        private const int IDX_COLUMN_VALUE = 2;
        private const int IDX_COLUMN_PLUGIN = 3;
        private const int IDX_COLUMN_VALUE_COMPARE = 4;
        /// <summary>
        /// Updated on every PreviewKeyDown; TreeControl_OnCurrentItemChanged reads it to tell
        /// upward moves from all others when skipping non-data-point rows. It starts as Up.
        /// </summary>
        private Key _lastKey;
        /// <summary>
        /// Makes UserControl_Loaded apply the layout only once; only a first Initialize clears it,
        /// while a re-initialization leaves it as it is.
        /// </summary>
        private bool _userControlLoaded;
        private bool _isInitialized;

        #endregion //DataMembers

        #region Properties

        /// <summary>
        /// Raised from ViewModel_OnParameterTreeBuilt after the name column has been resized, which
        /// also happens once from UserControl_Loaded.
        /// </summary>
        public event EventHandler OnParameterTreeBuilt;

        /// <summary>
        /// Like the other guarded properties, this passes straight through to the current view
        /// model once Initialize has run.
        /// </summary>
        public bool IsInDirectMode
        {
            get
            {
                if (_isInitialized == false)
                    throw new InvalidOperationException("Grid is not initialized yet!");
                return _viewModel.IsInDirectMode;
            }
            set
            {
                if (_isInitialized == false)
                    throw new InvalidOperationException("Grid is not initialized yet!");
                _viewModel.IsInDirectMode = value;
            }
        }

        public bool ShowHtmlPanel
        {
            get
            {
                if (_isInitialized == false)
                    throw new InvalidOperationException("Grid is not initialized yet!");
                return _viewModel.ShowHtmlPanel;
            }
            set
            {
                if (_isInitialized == false)
                    throw new InvalidOperationException("Grid is not initialized yet!");
                _viewModel.ShowHtmlPanel = value;
            }
        }

        /// <summary>
        /// Read-only; it reports the view model's HasExpertParameters.
        /// </summary>
        public bool HasExpertDataPoints
        {
            get
            {
                if (_isInitialized == false)
                    throw new InvalidOperationException("Grid is not initialized yet!");
                return _viewModel.HasExpertParameters;
            }
        }

        /// <summary>
        /// Returns the control itself so a host that expects a ContentControl can place it.
        /// </summary>
        public ContentControl GetInstance()
        {
            return this;
        }

        public IBase_SpecModule Module
        {
            get
            {
                if (_isInitialized == false)
                    throw new InvalidOperationException("Grid is not initialized yet!");
                return _viewModel.Module;
            }
            set
            {
                if (_isInitialized == false)
                    throw new InvalidOperationException("Grid is not initialized yet!");
                _viewModel.Module = value;
            }
        }

        public int DataPointAccessLevel
        {
            get
            {
                if (_isInitialized == false)
                    throw new InvalidOperationException("Grid is not initialized yet!");
                return _viewModel.ParameterAccessLevel;
            }
            set
            {
                if (_isInitialized == false)
                    throw new InvalidOperationException("Grid is not initialized yet!");
                // The view model's setter runs only for a different value, so assigning the
                // current level triggers nothing there.
                if (_viewModel.ParameterAccessLevel != value)
                    _viewModel.ParameterAccessLevel = value;
            }
        }

        #endregion //Properties

        #region Events

        /// <summary>
        /// Forwarded with the view model's original sender, unlike OnDataPointChangedByUser, which
        /// uses this control as sender.
        /// </summary>
        public event EventHandler<Models.ChannelGroupVisibleArgs> OnChannelVisibilityChanged;
        public event EventHandler<ValueChangedArgs> OnDataPointChangedByUser;

        #endregion //Events

        #region Constructor

        /// <summary>
        /// Only sets defaults; the grid stays unusable until an Initialize overload has run.
        /// </summary>
        public GridControl()
        {
            log.Debug(@"Instatiation of Grid...");


            InitializeComponent();
            _stopWatch = new Stopwatch();
            _displayMode = EDisplayModeNavigation.Recommended;
            _lastKey = Key.Up;
        }
        #endregion //Constructor

        #region Methods

        #region Init


        /// <summary>
        /// Allows the FORCE and TRACE blocks in direct mode and uses Recommended; leaving
        /// resourceServer at its default null makes the full overload throw ArgumentNullException.
        /// </summary>
        public void Initialize(string containerRootPath, IBase_SpecModule module, IResourceServer resourceServer = null, int datapointAccessLevel = 0)
        {
            Initialize(module, resourceServer, new[] { @"FORCE", @"TRACE" }, containerRootPath, datapointAccessLevel, EDisplayModeNavigation.Recommended);
        }

        public void Initialize(IBase_SpecModule module, IResourceServer resourceServer,
            IEnumerable<string> allowedBlocksInDirectMode, string pluginPath, int parameterAccessLevel)
        {
            Initialize(module, resourceServer, allowedBlocksInDirectMode, pluginPath, parameterAccessLevel, EDisplayModeNavigation.Recommended);
        }

        /// <summary>
        /// Checks are made in order: module, resourceServer, then whether the plugin directory
        /// exists. A failed check leaves any earlier view model and subscriptions untouched.
        /// </summary>
        public void Initialize(IBase_SpecModule module, IResourceServer resourceServer,
            IEnumerable<string> allowedBlocksInDirectMode, string pluginPath, int parameterAccessLevel, EDisplayModeNavigation displayMode)
        {
            if (module == null)
                throw new ArgumentNullException(@"module");
            if (resourceServer == null)
                throw new ArgumentNullException(@"resourceServer");
            if (Directory.Exists(pluginPath) == false)
                throw new DirectoryNotFoundException(pluginPath);

            var raiseEvenWhenUncheckedChanged = true;
            // The plugin manager is global; once it is initialized, later calls here do not
            // initialize it again, even with a different pluginPath.
            if (EditPluginManager.IsInitialized == false)
                EditPluginManager.Initialize(pluginPath);

            // On re-initialization the old view model's handlers are detached first, so it can no
            // longer raise events through this control.
            if (_isInitialized)
            {
                try
                {
                    _viewModel.OnChannelOrGroupVisibilityChanged -= ViewModel_OnChannelVisibilityChanged;
                    _viewModel.DeviceNodeValueChanged -= ViewModel_OnDeviceNodeValueChanged;
                    _viewModel.OnParameterTreeBuilt -= ViewModel_OnParameterTreeBuilt;

                    _isInitialized = false;
                    // Marks this as a re-initialization so the early return below keeps
                    // _userControlLoaded unchanged.
                    raiseEvenWhenUncheckedChanged = false;
                }
                catch (Exception ex)
                {
                    log.Error(@"Unable to unsubscribe from old view model!", ex);
                    throw;
                }
            }
            _displayMode = displayMode;
            // The view model gets this control and TreeViewGrid, so it can act on the visual tree
            // directly.
            _viewModel = new ViewModelTreeList(this, TreeViewGrid, allowedBlocksInDirectMode, resourceServer, _displayMode)
            {
                Module = module,
                PathToDtm = pluginPath,
                ParameterAccessLevel = parameterAccessLevel,
            };

            //register the events before assigning the view model. else we lost many view model events
            _viewModel.OnChannelOrGroupVisibilityChanged += ViewModel_OnChannelVisibilityChanged;
            _viewModel.DeviceNodeValueChanged += ViewModel_OnDeviceNodeValueChanged;
            _viewModel.OnParameterTreeBuilt += ViewModel_OnParameterTreeBuilt;

            // Switching DataContext rebinds the XAML to the new view model; the subscriptions
            // above are already in place when that happens.
            DataContext = _viewModel;
            _isInitialized = true;
            
            // A re-initialization returns here. Only a first initialization clears
            // _userControlLoaded, so the next Loaded event applies SetupUiLayout.
            if (raiseEvenWhenUncheckedChanged == false)
                return;

            _userControlLoaded = false;
        }

        /// <summary>
        /// Builds and initializes in one step, with FORCE and TRACE as the blocks allowed in direct
        /// mode and an explicit display mode.
        /// </summary>
        public GridControl(IBase_SpecModule module, IResourceServer resourceServer,
            string pluginPath, int parameterAccessLevel, EDisplayModeNavigation displayMode)
            : this()
        {
            Initialize(module, resourceServer, new[] { @"FORCE", @"TRACE" }, pluginPath, parameterAccessLevel, displayMode);
        }

        /// <summary>
        /// Clears this control's bindings first, then detaches the visibility and value handlers,
        /// and only then lets the view model clean up.
        /// </summary>
        public void CleanUp()
        {
            if (_isInitialized == false)
                throw new InvalidOperationException("Grid is not initialized yet!");

            BindingOperations.ClearAllBindings(this);

            _viewModel.OnChannelOrGroupVisibilityChanged -= ViewModel_OnChannelVisibilityChanged;
            _viewModel.DeviceNodeValueChanged -= ViewModel_OnDeviceNodeValueChanged;

            _viewModel.CleanUp();
        }

        #endregion //Init

        #region Event Handling

        private void ViewModel_OnDeviceNodeValueChanged(object sender, ValueChangedArgs e)
        {

            // Re-raises the view model's value change with this control as sender.
            OnDataPointChangedByUser?.Invoke(this, e);
        }

        private void ViewModel_OnChannelVisibilityChanged(object sender, ChannelGroupVisibleArgs e)
        {
            OnChannelVisibilityChanged?.Invoke(sender, e);
        }

        private void ViewModel_OnParameterTreeBuilt(object sender, EventArgs e)
        {
            // With no view model or an empty tree, neither the column is resized nor
            // OnParameterTreeBuilt raised.
            if (_viewModel == null) return;
            if (_viewModel.Nodes.Count == 0) return;

            // The name column gets 7 units per character of the longest node name. For example, a
            // longest name of 30 characters gives a width of 210.
            var max = _viewModel.Nodes.ToList().Max(x => x.Name.Length);
            TreeControl.Columns[IDX_COLUMN_NAME].Width = max * 7;

            OnParameterTreeBuilt?.Invoke(this, EventArgs.Empty);
        }

        #endregion //Event Handling

        /// <summary>
        /// Setup the layout of this user control
        /// </summary>
        private void SetupUiLayout()
        {
            //don't move this, or ui will not work
            if (_isInitialized)
            {
                // Applied only after Initialize. If Loaded fires earlier, these widths are
                // skipped, while the display-mode branch below still runs with the default
                // Recommended mode.
                TreeControl.Columns[IDX_COLUMN_NAME].MinWidth = 100;
                TreeControl.Columns[IDX_COLUMN_VALUE].MinWidth = 80;
                TreeControl.Columns[IDX_COLUMN_VALUE_COMPARE].MinWidth = 80;

                // Starts the name column at 200; when UserControl_Loaded then replays the
                // tree-built handling and nodes exist, that handler overwrites this width with the
                // computed one.
                TreeControl.Columns[IDX_COLUMN_NAME].Width = 200;
                TreeControl.Columns[IDX_COLUMN_NAME].AllowResizing = DefaultBoolean.True;
                TreeControl.Columns[IDX_COLUMN_NAME].AllowBestFit = DefaultBoolean.True;
            }

            // Relies on the numeric order of the enum: every mode from Enhanced to InformationMode
            // inclusive gets a resizable, read-only plugin column, and every mode outside that
            // range takes the else branch.
            if (_displayMode >= EDisplayModeNavigation.Enhanced && _displayMode <= EDisplayModeNavigation.InformationMode)
            {
                TreeControl.Columns[IDX_COLUMN_PLUGIN].AllowEditing = DefaultBoolean.False;
                TreeControl.Columns[IDX_COLUMN_PLUGIN].AllowResizing = DefaultBoolean.True;
                TreeControl.Columns[IDX_COLUMN_PLUGIN].FixedWidth = false;
                TreeControl.Columns[IDX_COLUMN_PLUGIN].MinWidth = 50;
                TreeControl.Columns[IDX_COLUMN_VALUE].AllowResizing = DefaultBoolean.True;
                TreeControl.Columns[IDX_COLUMN_ICONS].AllowResizing = DefaultBoolean.False;
                TreeControl.Columns[IDX_COLUMN_ICONS].AllowEditing = DefaultBoolean.False;

                // Only Enhanced and InformationMode hide the HTML panel. A display mode other than
                // the default is set only by Initialize, so the guarded ShowHtmlPanel setter does
                // not throw here.
                switch (_displayMode)
                {
                    case EDisplayModeNavigation.Enhanced:
                    case EDisplayModeNavigation.InformationMode:
                        ShowHtmlPanel = false;
                        break;
                }
            }
            else
            {
                // In the other modes the plugin column is a fixed, editable 20-wide column.
                TreeControl.Columns[IDX_COLUMN_PLUGIN].Width = 20;
                TreeControl.Columns[IDX_COLUMN_PLUGIN].FixedWidth = true;
                TreeControl.Columns[IDX_COLUMN_PLUGIN].AllowEditing = DefaultBoolean.True;
                TreeControl.Columns[IDX_COLUMN_PLUGIN].AllowResizing = DefaultBoolean.False;
                // Sets the splitter to 30 percent of its current rendered width; for example, an
                // actual width of 10 becomes 3.
                GridSplitter.Width = GridSplitter.ActualWidth * (double) 0.3;
            }
        }
        
        /// <summary>
        /// Reports a constant name to the container; the setter always throws.
        /// </summary>
        string IContainerUi.Name { get { return "GridControl"; } set { throw new InvalidOperationException("Invalid operation for this control!"); } }

        /// <summary>
        /// Generates the data points for the given object
        /// </summary>
        /// <param name="block">The block to visualize (hard yes: @FORCE, @TRACE or NULL)</param>
        /// <param name="allowedKinds">allowed kinds of data points</param>
        /// <param name="displayMainValues">Indicates whether to display main data point values, e.g. IgnoreModePolarity (True) or IgnoreModePolarity_x (false)</param>
        /// <param name="supressClearModifiedAndUnkown">Indicates whether this method will invoke ResetModifiedFlags and AreAllParametersUnkown or not</param>
        public void Build(string block, eParameterKind allowedKinds, bool displayMainValues, bool supressClearModifiedAndUnkown = false)
        {
            // Always builds in EGridMode.Full; the other arguments pass through unchanged.
            BuildParameterTree(EGridMode.Full, block, allowedKinds, displayMainValues, supressClearModifiedAndUnkown);
        }

        /// <summary>
        /// Generates the data points for the given object
        /// </summary>
        /// <param name="mode">Expert mode shows expert parameters (i.e. description, adjustments, ...), station mode shows normal parameters</param>
        /// <param name="block">The block to visualize (hard yes: @FORCE, @TRACE or NULL)</param>
        /// <param name="allowedKinds">allowed kinds of data points</param>
        /// <param name="displayMainValues">Indicates whether to display main data point values, e.g. IgnoreModePolarity (True) or IgnoreModePolarity_x (false)</param>
        /// <param name="supressClearModifiedAndUnkown">Indicates whether this method will invoke ResetModifiedFlags and AreAllParametersUnkown or not</param>
        public void BuildParameterTree(EGridMode mode, string block, eParameterKind allowedKinds, bool displayMainValues, bool supressClearModifiedAndUnkown = false)
        {
            if (_isInitialized == false)
                throw new InvalidOperationException("Grid is not initialized yet!");

            _stopWatch.Restart();

            // Set before the build so the view model uses it while creating the nodes.
            _viewModel.DisplayMainValues = displayMainValues;

            //build gui data model
            _viewModel.BuildParameterTree(mode, block, allowedKinds, supressClearModifiedAndUnkown);


            _stopWatch.Stop();
            log.Info(string.Format("Successfully built generic grid view. Elapsed time:{0}ms", _stopWatch.ElapsedMilliseconds));
        }

        /// <summary>
        /// Generates the data points for the given object
        /// </summary>
        /// <param name="mode">Expert mode shows expert parameters (i.e. description, adjustments, ...), station mode shows normal parameters</param>
        /// <param name="block">The block to visualize (hard yes: @FORCE, @TRACE or NULL)</param>
        /// <param name="channelsOrGroups">list of channels and or groups typed as List of object. can only contain objects of the types IBase_SpecGroup or IBase_SpecChannel</param>
        /// <param name="allowedKinds">allowed kinds of data points</param>
        /// <param name="displayMainValues">Indicates whether to display main data point values, e.g. IgnoreModePolarity (True) or IgnoreModePolarity_x (false)</param>
        /// <param name="supressClearModifiedAndUnkown">Indicates whether this method will invoke ResetModifiedFlags and AreAllParametersUnkown or not</param>
        public void BuildParameterTree(EGridMode mode, string block, List<object> channelsOrGroups, eParameterKind allowedKinds, bool displayMainValues, bool supressClearModifiedAndUnkown = false)
        {
            if (_isInitialized == false)
                throw new InvalidOperationException("Grid is not initialized yet!");
            _stopWatch.Restart();

            _viewModel.DisplayMainValues = displayMainValues;

            //build gui data model
            _viewModel.BuildParameterTree(mode, block, channelsOrGroups, allowedKinds, supressClearModifiedAndUnkown);


            _stopWatch.Stop();

            // Collects channel and group ids for the log line only; elements that are neither a
            // channel nor a group are skipped.
            var channelGroups = string.Empty;
            foreach (var t in channelsOrGroups)
            {
                var channel = t as IBase_SpecChannel;
                if (channel != null)
                {
                    channelGroups += (channel.id + @",");
                }
                else
                {
                    var group = t as IBase_SpecGroup;
                    if (group != null)
                    {
                        channelGroups += (group.id + @",");
                    }
                }
            }

            // Drops the trailing comma. For example, channel 3 and group 7 give "3,7," and become
            // "3,7"; an empty result stays empty.
            if (channelGroups.Length > 0)
                channelGroups = channelGroups.Substring(0, channelGroups.Length - 1);

            log.Info(string.Format("Successfully built generic grid view. Elapsed time:{0}ms (channels/groups: {1})", _stopWatch.ElapsedMilliseconds, channelGroups));
        }

        /// <summary>
        /// Generates the compare column
        /// </summary>
        /// <param name="module">The module to compare to.</param>
        /// <param name="headerText">column header text</param>
        /// <param name="displayCompareValues">just to display the values or also set the difference symbol.</param>
        public bool CompareToModule(IBase_SpecModule module, string headerText = "", bool displayCompareValues = true)
        {
            if (_isInitialized == false)
                throw new InvalidOperationException("Grid is not initialized yet!");

            // Returns the view model's result unchanged.
            return _viewModel.CompareToModule(module, headerText, displayCompareValues);
        }

        public void SetDeveloperHelpMode(bool enable)
        {
            if (_isInitialized == false)
                throw new InvalidOperationException("Grid is not initialized yet!");

            // Forwards the flag to the view model and has no effect on this control itself.
            _viewModel.SetDeveloperHelpMode(enable);
        }

        /// <summary>
        /// Sets the iimage for the row of the given parameter. Does nothing if the parameter can not be found.
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="image"></param>
        public void SetParameterIcon(IBase_SpecParameter parameter, GridImages image)
        {
            if (_isInitialized == false)
                throw new InvalidOperationException("Grid is not initialized yet!");

            // Matches by reference, since == on an interface type compares references. Data items
            // that are not parameters cast to null, so a null parameter matches the first such
            // node.
            var idx = _viewModel.Nodes.FindIndex(x => (x.DataItem as IBase_SpecParameter) == parameter);
            if (idx >= 0)
            {
                _viewModel.SetParameterIcon(_viewModel.Nodes[idx], image);
            }
        }

        /// <summary>
        /// If no node is focused, focus goes to the first data point found through the first node;
        /// keyboard focus then goes to the grid view, even when the tree is empty.
        /// </summary>
        public void Focus()
        {
            if (_isInitialized == false)
                throw new InvalidOperationException("Grid is not initialized yet!");

            if (_viewModel.Nodes.Count > 0)
            {
                if (_viewModel.FocusedNode == null)
                    _viewModel.FocusedNode = _viewModel.GetParameterOfNode(_viewModel.Nodes[0], ViewModelTreeList.EDeviceNodeFirstLast.First);
            }
            TreeViewGrid.Focus();
        }


        /// <summary>
        /// Exports all data rows to csv
        /// </summary>
        /// <param name="filename">Where to save the export file</param>
        public void ExportToCsv(string filename)
        {
            if (_isInitialized == false)
                throw new InvalidOperationException("Grid is not initialized yet!");

            // The view model writes the file; this control only checks that Initialize has run.
            _viewModel.ExportToCsv(filename);
        }

        #endregion //Methods

        #region TreeView Events

        /// <summary>
        /// Runs only once until a first Initialize clears the flag. It replays the tree-built
        /// handler so a tree built before loading still gets its name column sized and
        /// OnParameterTreeBuilt raised.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (_userControlLoaded == true)
                return;

            _userControlLoaded = true;

            SetupUiLayout();
            ViewModel_OnParameterTreeBuilt(sender, e);
        }

        private void TreeView_CustomNodeFilter(object sender, TreeListNodeFilterEventArgs e)
        {
            // Nodes with null content are left unhandled, so the grid applies its own filtering to
            // them.
            if (e.Node.Content == null)
            {
                log.Warn(@"Node content is null!");
                return;
            }

            //a code for the channel or group exists
            var node = e.Node.Content as DeviceNode;
            // Only DeviceNode content takes its visibility from the node; other content is still
            // marked handled with e.Visible left as it is.
            if (node != null)
            {
                e.Visible = node.Visible;
            }
            e.Handled = true;
        }

        private void TreeControl_OnCurrentItemChanged(object sender, CurrentItemChangedEventArgs e)
        {
            if (e.NewItem is DeviceNode)
            {
                // Commits any pending edit before focus moves, so a value typed in the old row is
                // kept.
                TreeViewGrid.CommitEditing();

                var newNode = e.NewItem as DeviceNode;
                if (newNode != null)
                {
                    // Rows other than data point rows cannot keep focus. After an Up key, focus
                    // goes to the neighbour before that row's first data point; after any other
                    // key, it goes to the first data point itself.
                    if ((newNode.NodeType != ENodeType.CommentDataPoints) && (newNode.NodeType != ENodeType.DataPoints))
                    {
                        if (_lastKey == Key.Up)
                        {
                            newNode = (_viewModel.GetParameterOfNode(newNode, ViewModelTreeList.EDeviceNodeFirstLast.First));
                            _viewModel.FocusedNode = _viewModel.GetNeighbourNode(newNode, ViewModelTreeList.EDeviceNodeMode.Previous);
                        }
                        else
                        {
                            _viewModel.FocusedNode = _viewModel.GetParameterOfNode(newNode, ViewModelTreeList.EDeviceNodeFirstLast.First);
                        }
                        e.Handled = true;
                        return;   
                    }
                    _viewModel.FocusedNode = newNode;
                }
            }
        }

        private void TreeView_CellValueChanged(object sender, TreeListCellValueChangedEventArgs e)
        {
             // Editors other than plain text editors, as well as button editors, commit right
             // away, so a checkbox or popup choice is stored without leaving the cell; plain text
             // editors keep their edit open.
             if (!(TreeViewGrid.ActiveEditor is TextEdit) || TreeViewGrid.ActiveEditor is ButtonEdit)
             {
                 TreeViewGrid.CommitEditing();
            }
        }

        private void TreeView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Recorded before anything else, for every key, so TreeControl_OnCurrentItemChanged
            // can read it when the move that this key causes changes the current item.
            _lastKey = e.Key;

            if (e.Key == Key.Space)
            {
                // Expanding or collapsing happens only when a row is focused.
                if (TreeViewGrid.FocusedNode != null && TreeViewGrid.FocusedNode.IsExpanded == false)
                    TreeViewGrid.FocusedNode.ExpandAll();
                else if (TreeViewGrid.FocusedNode != null)
                    TreeViewGrid.FocusedNode.CollapseAll();

                // In the value column, Space also opens the active popup editor and marks the key
                // handled so it goes no further.
                if (TreeControl.CurrentColumn.VisibleIndex == IDX_COLUMN_VALUE)
                {
                    var editor = TreeViewGrid.ActiveEditor as PopupBaseEdit;
                    if (editor != null)
                    {
                        editor.IsPopupOpen = true;
                        e.Handled = true;
                    }
                }
            }
        }
        
        private void NavigationLayout_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Only drags with the left button held are examined; other moves pass through
            // untouched.
            if (e.LeftButton != MouseButtonState.Pressed) return;

            var grid = e.OriginalSource as DependencyObject;
            // GetParent can return null for some sources; such moves are ignored.
            var parent = LayoutHelper.GetParent(grid, false);
            if (parent == null) return;
            
            var name = parent.GetValue(NameProperty) as string;
            if (name != "LayoutGroups") return;

            // In Enhanced mode a drag over an element inside LayoutGroups is marked handled, so it
            // is stopped there.
            if (_displayMode == EDisplayModeNavigation.Enhanced) e.Handled = true;
        }

        /// <summary>
        /// So that only one click is needed to toggle checkboxes
        /// http://www.devexpress.com/Support/Center/Question/Details/A1698/checkedit-in-datagrid-needs-to-be-clicked-twice-when-using-mouse
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeViewGrid_OnPreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var editor = TreeViewGrid.ActiveEditor;

            var ce = editor as DevExpress.Xpf.Editors.CheckEdit;
            
            // Only an active CheckEdit is toggled; clicks on any other editor are left to the
            // grid.
            if (ce == null) return;
            TreeViewGrid.ShowEditor();
            // The toggle is queued at Render priority, after the editor is shown. True becomes
            // false, false becomes true, and null stays null.
            this.Dispatcher.BeginInvoke(new System.Action(() => ce.IsChecked = ce.IsChecked != null ? !(ce.IsChecked.GetValueOrDefault()) : (bool?)null), System.Windows.Threading.DispatcherPriority.Render);
        }
    }
    #endregion //TreeView Events
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Brarivik.Model.DataModel;
using Brarivik.Model.DataModel.Resources;
using Brarivik.Model.Ui.Common.Enums;
using Brarivik.Model.Ui.ConfigContainer.Plugin;
using Brarivik.Model.Ui.Grid.Helpers;
using Brarivik.Model.Ui.Grid.Models;

namespace Brarivik.Model.Ui.Grid.ViewModels
{
    /// <summary>
    /// View model of the parameter grid: builds the flat, self-referencing node list of the tree
    /// (channel, group and parameter rows), compares it with another module and exports it.
    /// The editors of the rows are created on the grid control the view model was made for.
    /// </summary>
    public class ViewModelTreeList : INotifyPropertyChanged
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(typeof(ViewModelTreeList));

        public enum EDeviceNodeFirstLast { First, Last }

        public enum EDeviceNodeMode { Previous, Next }

        private readonly object _control;
        private readonly object _view;
        private readonly List<string> _allowedBlocksInDirectMode;
        private readonly IResourceServer _resourceServer;
        private readonly EDisplayModeNavigation _displayMode;
        private readonly List<IBase_GuiParameter> _subscribed = new List<IBase_GuiParameter>();
        private DeviceNode _focusedNode;
        private bool _developerHelpMode;

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<ChannelGroupVisibleArgs> OnChannelOrGroupVisibilityChanged;
        public event EventHandler<ValueChangedArgs> DeviceNodeValueChanged;
        public event EventHandler OnParameterTreeBuilt;

        /// <summary>
        /// A view model for a grid control (the GridControl and its TreeListView); without a
        /// control the rows get no editors.
        /// </summary>
        public ViewModelTreeList(object control, object view, IEnumerable<string> allowedBlocksInDirectMode,
            IResourceServer resourceServer, EDisplayModeNavigation displayMode)
        {
            _control = control;
            _view = view;
            _allowedBlocksInDirectMode = allowedBlocksInDirectMode?.ToList() ?? new List<string>();
            _resourceServer = resourceServer;
            _displayMode = displayMode;
        }

        #region Properties

        public List<DeviceNode> Nodes { get; private set; } = new List<DeviceNode>();

        public DeviceNode FocusedNode
        {
            get { return _focusedNode; }
            set { _focusedNode = value; OnPropertyChanged(); }
        }

        public IBase_SpecModule Module { get; set; }

        public string PathToDtm { get; set; }

        public int ParameterAccessLevel { get; set; }

        public bool IsInDirectMode { get; set; }

        public bool ShowHtmlPanel { get; set; }

        public bool DisplayMainValues { get; set; }

        /// <summary>Header of the compare column; empty when no compare is shown.</summary>
        public string CompareHeader { get; private set; } = string.Empty;

        /// <summary>True when the module holds a parameter above access level 0 (expert parameter).</summary>
        public bool HasExpertParameters =>
            Module != null && Module.channels.Any(c => c.groups.Any(g => g.parameters.Any(p => p.Gui.expertOnly > 0)));

        #endregion

        #region Building

        /// <summary>Builds the tree of all channels of the module.</summary>
        public void BuildParameterTree(EGridMode mode, string block, eParameterKind allowedKinds, bool supressClearModifiedAndUnkown)
        {
            BuildParameterTree(mode, block, Module.channels.Cast<object>().ToList(), allowedKinds, supressClearModifiedAndUnkown);
        }

        /// <summary>
        /// Builds the tree of the given channels or groups. Channel rows are shown in the module
        /// modes, group rows always; only parameters of the block, the kinds and the access level
        /// get a row, and channels and groups without such parameters are left out.
        /// </summary>
        public void BuildParameterTree(EGridMode mode, string block, List<object> channelsOrGroups, eParameterKind allowedKinds, bool supressClearModifiedAndUnkown)
        {
            Unsubscribe();
            var nodes = new List<DeviceNode>();
            if (string.IsNullOrEmpty(block))
                block = "ALL";
            bool showChannels = mode == EGridMode.Full || mode == EGridMode.Automatic || mode == EGridMode.Module
                                || mode == EGridMode.ModuleChannelWise || mode == EGridMode.GroupWise;

            foreach (var item in channelsOrGroups)
            {
                if (item is IBase_SpecChannel channel)
                {
                    var channelNode = showChannels ? NewNode(channel.GetFullPath(), null, channel.Gui.name, channel,
                        mode == EGridMode.GroupWise ? ENodeType.GroupedChannel : ENodeType.Channel) : null;
                    var groupNodes = new List<DeviceNode>();
                    foreach (IBase_SpecGroup group in channel.groups)
                        groupNodes.AddRange(BuildGroup(group, channelNode?.Id, block, allowedKinds, supressClearModifiedAndUnkown));
                    if (groupNodes.Count == 0) continue;
                    if (channelNode != null) nodes.Add(channelNode);
                    nodes.AddRange(groupNodes);
                }
                else if (item is IBase_SpecGroup group)
                {
                    string parentId = null;
                    var groupNodes = BuildGroup(group, null, block, allowedKinds, supressClearModifiedAndUnkown);
                    if (groupNodes.Count == 0) continue;
                    if (showChannels)
                    {
                        // the same group of several channels: one row per channel above its group
                        var ch = NewNode(group.channel.GetFullPath(), null, group.channel.Gui.name, group.channel, ENodeType.GroupedChannel);
                        nodes.Add(ch);
                        parentId = ch.Id;
                        groupNodes[0].ParentId = parentId;
                    }
                    nodes.AddRange(groupNodes);
                }
            }

            Nodes = nodes;
            FocusedNode = null;
            OnPropertyChanged(nameof(Nodes));
            if (_control != null)
                CreateEditors();
            OnParameterTreeBuilt?.Invoke(this, EventArgs.Empty);
        }

        private List<DeviceNode> BuildGroup(IBase_SpecGroup group, string parentId, string block, eParameterKind allowedKinds, bool supressClearModifiedAndUnkown)
        {
            var result = new List<DeviceNode>();
            var parameters = group.GetParameters(block, ParameterAccessLevel, allowedKinds);
            if (parameters.Count == 0) return result;

            var groupNode = NewNode(group.GetFullPath(), parentId, group.Gui.name, group, ENodeType.Collection);
            result.Add(groupNode);
            foreach (var p in parameters)
            {
                var node = NewNode(p.GetFullPath(), groupNode.Id, p.Gui.name, p, ENodeType.Parameter);
                string args = string.Empty;
                node.Plugin = p.Gui.EditPlugin(ref args);
                node.IsEnabled = p.Gui.editable;
                node.ValueChangedByUser = OnNodeValueChangedByUser;
                if (!supressClearModifiedAndUnkown)
                {
                    p.Gui.ClearModified();
                    p.Gui.ClearUnknown();
                }
                p.Gui.OnParameterValueChanged += OnParameterValueChanged;
                _subscribed.Add(p.Gui);
                result.Add(node);
            }
            return result;
        }

        private DeviceNode NewNode(string id, string parentId, string name, object item, ENodeType type)
        {
            return new DeviceNode
            {
                Id = id,
                ParentId = parentId,
                Name = _developerHelpMode ? name + " [" + id + "]" : name,
                DataItem = item,
                NodeType = type
            };
        }

        /// <summary>Creates the editor templates of the rows on the grid control.</summary>
        private void CreateEditors()
        {
            var control = (System.Windows.FrameworkElement)_control;
            foreach (var node in Nodes)
            {
                if (IsParameterNode(node))
                    EditorsHelper.CreateEditor(control, node, true);
                else
                    EditorsHelper.CreateChannelGroupTemplate(control, node);
            }
        }

        #endregion

        #region Navigation

        private static bool IsParameterNode(DeviceNode node) =>
            node.NodeType == ENodeType.Parameter || node.NodeType == ENodeType.GroupedParameter
            || node.NodeType == ENodeType.DataPoints || node.NodeType == ENodeType.CommentDataPoints;

        private bool IsBelow(DeviceNode node, DeviceNode ancestor)
        {
            var parentId = node.ParentId;
            while (parentId != null)
            {
                if (parentId == ancestor.Id) return true;
                parentId = Nodes.FirstOrDefault(x => x.Id == parentId)?.ParentId;
            }
            return false;
        }

        /// <summary>The first or last parameter row below a node; a parameter row gives itself.</summary>
        public DeviceNode GetParameterOfNode(DeviceNode node, EDeviceNodeFirstLast firstLast)
        {
            if (node == null || IsParameterNode(node)) return node;
            var below = Nodes.Where(x => IsParameterNode(x) && IsBelow(x, node));
            return firstLast == EDeviceNodeFirstLast.First ? below.FirstOrDefault() : below.LastOrDefault();
        }

        /// <summary>The parameter row before or after a row; the row itself at either end.</summary>
        public DeviceNode GetNeighbourNode(DeviceNode node, EDeviceNodeMode mode)
        {
            int idx = Nodes.IndexOf(node);
            if (idx < 0) return node;
            int step = mode == EDeviceNodeMode.Previous ? -1 : 1;
            for (int i = idx + step; i >= 0 && i < Nodes.Count; i += step)
            {
                if (IsParameterNode(Nodes[i])) return Nodes[i];
            }
            return node;
        }

        #endregion

        #region Compare, export, icons

        /// <summary>
        /// Compares every parameter row with the same parameter (channel;group;parameter) of
        /// another module: the row gets the equal or not-equal icon and, when asked, the other
        /// value. True when all rows are equal.
        /// </summary>
        public bool CompareToModule(IBase_SpecModule module, string headerText, bool displayCompareValues)
        {
            CompareHeader = headerText ?? string.Empty;
            bool allEqual = true;
            foreach (var node in Nodes.Where(IsParameterNode))
            {
                var p = node.DataItem as IBase_SpecParameter;
                if (p == null) continue;
                IBase_SpecParameter other = null;
                var ch = module?.channels[p.group.channel.id];
                var grp = ch?.groups[p.group.id];
                if (grp != null && grp.parameters.Contains(p.id))
                    other = grp.parameters[p.id];

                bool equal = other != null && p.Compare(other);
                allEqual &= equal;
                node.ImageId = equal ? GridImages.Equal : GridImages.NotEqual;
                node.CompareValue = displayCompareValues ? other?.Gui.value ?? string.Empty : string.Empty;
            }
            OnPropertyChanged(nameof(CompareHeader));
            return allEqual;
        }

        /// <summary>
        /// Writes the rows to a CSV file (';' separated): path, name, value and unit; channel and
        /// group rows have no value.
        /// </summary>
        public void ExportToCsv(string filename)
        {
            var sb = new StringBuilder();
            sb.AppendLine("Path;Name;Value;Unit");
            foreach (var node in Nodes)
            {
                var p = node.Parameter;
                sb.AppendLine(string.Join(";", Csv(node.Id), Csv(node.Name), Csv(p?.value), Csv(p?.unit)));
            }
            File.WriteAllText(filename, sb.ToString(), Encoding.UTF8);
        }

        private static string Csv(string s)
        {
            if (s == null) return string.Empty;
            return s.IndexOfAny(new[] { ';', '"', '\n' }) >= 0 ? "\"" + s.Replace("\"", "\"\"") + "\"" : s;
        }

        public void SetParameterIcon(DeviceNode node, GridImages image)
        {
            node.ImageId = image;
        }

        /// <summary>Developer help shows the path of every row after its name (from the next build on).</summary>
        public void SetDeveloperHelpMode(bool enable)
        {
            _developerHelpMode = enable;
        }

        public void CleanUp()
        {
            Unsubscribe();
            Nodes = new List<DeviceNode>();
        }

        #endregion

        #region Events

        private void Unsubscribe()
        {
            foreach (var p in _subscribed)
                p.OnParameterValueChanged -= OnParameterValueChanged;
            _subscribed.Clear();
        }

        private void OnParameterValueChanged(IBase_GuiParameter p)
        {
            foreach (var node in Nodes.Where(x => x.Parameter == p))
                node.Refresh();
        }

        private void OnNodeValueChangedByUser(DeviceNode node)
        {
            DeviceNodeValueChanged?.Invoke(this, new ValueChangedArgs(node.Parameter));
        }

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        #endregion
    }
}

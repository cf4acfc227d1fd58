using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Brarivik.Model.DataModel;
using Brarivik.Model.Ui.Common.Enums;
using Brarivik.Model.Ui.Grid.Helpers;

namespace Brarivik.Model.Ui.Grid.Models
{
    /// <summary>
    /// Kind of a row in the parameter tree.
    /// </summary>
    public enum ENodeType
    {
        Channel,
        Collection,
        GroupedChannel,
        GroupedParameter,
        Parameter,
        DataPoints,
        CommentDataPoints
    }

    /// <summary>
    /// One row of the parameter tree (self-referencing by Id/ParentId). DataItem holds the data
    /// model object the row shows: a channel, a group or a parameter.
    /// </summary>
    public class DeviceNode : INotifyPropertyChanged
    {
        private bool _visible = true;
        private bool _isEnabled = true;
        private GridImages _image = GridImages.None;
        private string _compareValue;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Id { get; set; }

        public string ParentId { get; set; }

        public string Name { get; set; }

        public object DataItem { get; set; }

        public ENodeType NodeType { get; set; }

        /// <summary>Name of the edit plugin of a parameter, empty when it has none.</summary>
        public string Plugin { get; set; }

        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; OnPropertyChanged(); }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { _isEnabled = value; OnPropertyChanged(); }
        }

        public GridImages ImageId
        {
            get { return _image; }
            set { _image = value; OnPropertyChanged(); OnPropertyChanged(nameof(Image)); }
        }

        /// <summary>Pack path of the row icon, null for none.</summary>
        public string Image => ImagesGrid.GetImage(_image);

        /// <summary>Value of the compared module, empty when no compare is shown.</summary>
        public string CompareValue
        {
            get { return _compareValue; }
            set { _compareValue = value; OnPropertyChanged(); }
        }

        /// <summary>The parameter this row edits, null for channel and group rows.</summary>
        public IBase_GuiParameter Parameter
        {
            get
            {
                if (DataItem is GroupedParameter grouped)
                    return grouped.ParameterToInitialize;
                return (DataItem as IBase_SpecParameter)?.Gui ?? DataItem as IBase_GuiParameter;
            }
        }

        /// <summary>Shown value of the parameter; setting it writes the value into the data model
        /// (every parameter of a grouped row).</summary>
        public string Value
        {
            get { return Parameter?.value; }
            set
            {
                var p = Parameter;
                if (p == null || p.value == value) return;
                if (DataItem is GroupedParameter grouped)
                    grouped.Parameters.ForEach(x => x.value = value);
                else
                    p.value = value;
                OnPropertyChanged();
                ValueChangedByUser?.Invoke(this);
            }
        }

        /// <summary>Called when the user edits the value of the row.</summary>
        internal System.Action<DeviceNode> ValueChangedByUser;

        public void Refresh()
        {
            OnPropertyChanged(nameof(Value));
        }

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// A row that stands for the same parameter in several channels; edits go to every parameter.
    /// </summary>
    public class GroupedParameter
    {
        public GroupedParameter(IEnumerable<IBase_GuiParameter> parameters)
        {
            Parameters = new List<IBase_GuiParameter>(parameters);
        }

        public List<IBase_GuiParameter> Parameters { get; }

        /// <summary>The parameter the row's editor is set up from: the first one.</summary>
        public IBase_GuiParameter ParameterToInitialize => Parameters.Count > 0 ? Parameters[0] : null;
    }

    /// <summary>
    /// Tells that a channel or group row became visible or hidden.
    /// </summary>
    public class ChannelGroupVisibleArgs : System.EventArgs
    {
        public ChannelGroupVisibleArgs(object newContext, bool visible)
        {
            NewContext = newContext;
            Visible = visible;
        }

        public object NewContext { get; }

        public bool Visible { get; }
    }
}

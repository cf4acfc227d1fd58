using System;
using System.Linq;
using System.Runtime.InteropServices;
using Brarivik.Model.DataModel.DaoWrapper;
using Microsoft.VisualBasic.CompilerServices;

namespace Brarivik.Model.DataModel
{
    /// <summary>
    /// A block of a channel (table Blocks): the GUI's grouping of groups. It relays the events of
    /// its groups' parameters and applies the dataset calls to those groups.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class CBase_Block : IBase_GuiBlock, IDisposable
    {
        private CBase_Channel mChannel;
        private IndexedDictionary<IBase_GuiGroup> mGroups = new IndexedDictionary<IBase_GuiGroup>();
        private IndexedDictionary<object> mDescCollection;
        private string m_Id;
        private int mNameIdx;
        private bool _IsDisposed;

        public event IBase_GuiBlock.OnParameterReconfiguredEventHandler OnParameterReconfigured;
        public event IBase_GuiBlock.OnParameterStateChangedEventHandler OnParameterStateChanged;
        public event IBase_GuiBlock.OnParameterValueChangedEventHandler OnParameterValueChanged;
        public event IBase_GuiBlock.OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGui;
        public event IBase_GuiBlock.OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpec;
        public event IBase_GuiBlock.OnParameterConfigStateChangedEventHandler OnParameterConfigStateChanged;

        /// <summary>
        /// Takes the block's row (IDX, BlockId, name) from the recordset.
        /// </summary>
        internal void Config(CBase_Channel channel, Recordset desc)
        {
            mChannel = channel;
            mDescCollection = new IndexedDictionary<object>(true);
            if (!desc.EOF)
            {
                foreach (string key in desc.Fields.Keys) mDescCollection.Add(desc.Fields[key], key);
                database_idx = Conversions.ToInteger(desc["IDX"]);
                m_Id = Conversions.ToString(ModelHelper.TolerateNull(desc["BlockId"], database_idx));
                mNameIdx = Conversions.ToInteger(ModelHelper.TolerateNull(desc["name"], 0));
            }
        }

        internal int database_idx { get; private set; }

        internal void AddGroup(CBase_Group group)
        {
            if (!mGroups.Contains(group.get_id())) mGroups.Add(group, group.get_id());
        }

        public string id => m_Id;

        public IBase_GuiChannel channel => mChannel;

        public IndexedDictionary<IBase_GuiGroup> groups => mGroups;

        public string name => mChannel?.modul == null ? "" : mChannel.modul.GetTranslatedText(mNameIdx);

        public bool consistent(eParameterKind kind = eParameterKind.eParamKindAllKinds) => mGroups.All(g => g.consistent(kind));

        public bool modified(eParameterKind kind = eParameterKind.eParamKindAllKinds) => mGroups.Any(g => g.modified(kind));

        public bool unknown(eParameterKind kind = eParameterKind.eParamKindAllKinds) => mGroups.Any(g => g.unknown(kind));

        public void ClearModified(eParameterKind kind = eParameterKind.eParamKindAllKinds) { foreach (IBase_GuiGroup g in mGroups) g.ClearModified(kind); }

        public void SetUnknown(eParameterKind kind = eParameterKind.eParamKindAllKinds) { foreach (IBase_GuiGroup g in mGroups) g.SetUnknown(kind); }

        public void ClearUnknown(eParameterKind kind = eParameterKind.eParamKindAllKinds) { foreach (IBase_GuiGroup g in mGroups) g.ClearUnknown(kind); }

        public void ResetValue(eParameterKind kind = eParameterKind.eParamKindAllKinds) { foreach (IBase_GuiGroup g in mGroups) g.ResetValue(kind); }

        public void LockDataset(eParameterKind kind = eParameterKind.eParamKindAllKinds) { foreach (IBase_GuiGroup g in mGroups) g.LockDataset(kind); }

        public void UnlockDataset(eParameterKind kind = eParameterKind.eParamKindAllKinds) { foreach (IBase_GuiGroup g in mGroups) g.UnlockDataset(kind); }

        internal void CallbackParameter_OnParameterConfigStateChanged(IBase_GuiParameter p) => OnParameterConfigStateChanged?.Invoke(p);

        internal void CallbackParameter_OnParameterReconfigured(IBase_GuiParameter p) => OnParameterReconfigured?.Invoke(p);

        internal void CallbackParameter_OnParameterStateChanged(IBase_GuiParameter p) => OnParameterStateChanged?.Invoke(p);

        internal void CallbackParameter_OnParameterValueChanged(IBase_GuiParameter p) => OnParameterValueChanged?.Invoke(p);

        internal void CallbackParameter_OnParameterValueChangedByGui(IBase_GuiParameter p) => OnParameterValueChangedByGui?.Invoke(p);

        internal void CallbackParameter_OnParameterValueChangedBySpec(IBase_GuiParameter p) => OnParameterValueChangedBySpec?.Invoke(p);

        public bool IsDisposed => _IsDisposed;

        public void Dispose()
        {
            if (_IsDisposed) return;
            mGroups?.Dispose();
            mDescCollection?.Dispose();
            mChannel = null;
            _IsDisposed = true;
        }
    }
}

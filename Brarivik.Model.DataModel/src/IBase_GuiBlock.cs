/*
 * Declares the COM-visible contract of a GUI block, which points up to one channel through channel
 * and down to a keyed collection of groups through groups. Block, channel, group, module and
 * parameter all declare events with the same six names, and here every handler receives the
 * IBase_GuiParameter involved. The state queries and bulk actions take an eParameterKind filter
 * that defaults to eParamKindAllKinds, so a caller may leave it out.
 */
using System.Runtime.InteropServices;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    [ComVisible(true)]
    public interface IBase_GuiBlock
    {
        string id
        {
            get;
        }

        IBase_GuiChannel channel
        {
            get;
        }

        IndexedDictionary<IBase_GuiGroup> groups
        {
            get;
        }

        string name
        {
            get;
        }

        #region Events

        /// <summary>
        /// Each event has its own nested delegate type although all six signatures match, so one
        /// handler method can be attached to any of them. A delegate instance of one type cannot be
        /// handed to another event without wrapping it.
        /// </summary>
        delegate void OnParameterReconfiguredEventHandler(IBase_GuiParameter p);

        event OnParameterReconfiguredEventHandler OnParameterReconfigured;

        delegate void OnParameterStateChangedEventHandler(IBase_GuiParameter p);

        event OnParameterStateChangedEventHandler OnParameterStateChanged;

        delegate void OnParameterValueChangedEventHandler(IBase_GuiParameter p);

        event OnParameterValueChangedEventHandler OnParameterValueChanged;

        delegate void OnParameterValueChangedByGuiEventHandler(IBase_GuiParameter p);

        event OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGui;

        delegate void OnParameterValueChangedBySpecEventHandler(IBase_GuiParameter p);

        event OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpec;

        delegate void OnParameterConfigStateChangedEventHandler(IBase_GuiParameter p);

        event OnParameterConfigStateChangedEventHandler OnParameterConfigStateChanged;

        #endregion Events

        bool consistent(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        bool modified(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        bool unknown(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        void ClearModified(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        void SetUnknown(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        void ClearUnknown(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        void ResetValue(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        void LockDataset(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        void UnlockDataset(eParameterKind kind = eParameterKind.eParamKindAllKinds);
    }
}

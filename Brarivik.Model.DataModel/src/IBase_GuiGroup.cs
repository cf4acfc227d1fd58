/*
 * Declares the COM-visible contract of a GUI group, which belongs to one channel, can hold nested
 * blocks, and exposes a keyed parameters collection and its IBase_SpecGroup counterpart through
 * Spec. Its state queries and bulk actions take an eParameterKind filter defaulting to
 * eParamKindAllKinds, and it offers EditPlugin with the same optional by-ref argument as the
 * channel.
 */
using System.Runtime.InteropServices;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    [ComVisible(true)]
    public interface IBase_GuiGroup
    {
        bool consistent(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        bool modified(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        string EditPlugin([Optional, DefaultParameterValue("")] ref string args);

        bool unknown(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        void ClearModified(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        void SetUnknown(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        void ClearUnknown(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        void ResetValue(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        void LockDataset(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        void UnlockDataset(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        string name
        {
            get;
        }

        IndexedDictionary<IBase_GuiBlock> blocks
        {
            get;
        }

        IBase_GuiChannel channel
        {
            get;
        }

        /// <summary>
        /// Items are typed IBase_SpecParameter rather than IBase_GuiParameter, the type the event
        /// arguments use, so code walking a group's parameters works against the Spec side.
        /// </summary>
        IndexedDictionary<IBase_SpecParameter> parameters
        {
            get;
        }

        IBase_SpecGroup Spec
        {
            get;
        }

        #region Events

        public delegate void OnParameterReconfiguredEventHandler(IBase_GuiParameter p);

        event OnParameterReconfiguredEventHandler OnParameterReconfigured;

        delegate void OnParameterStateChangedEventHandler(IBase_GuiParameter p);

        event OnParameterStateChangedEventHandler OnParameterStateChanged;

        delegate void OnParameterValueChangedEventHandler(IBase_GuiParameter p);

        event OnParameterValueChangedEventHandler OnParameterValueChanged;

        delegate void OnParameterValueChangedByGuiEventHandler(IBase_GuiParameter p);

        event OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGui;

        /// <summary>
        /// Unlike the other events here and the BySpec events of block, channel, module and
        /// parameter, this delegate takes an IBase_SpecParameter. Handlers written for those events
        /// therefore cannot be attached to this one.
        /// </summary>
        delegate void OnParameterValueChangedBySpecEventHandler(IBase_SpecParameter p);

        event OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpec;

        delegate void OnParameterConfigStateChangedEventHandler(IBase_GuiParameter p);

        event OnParameterConfigStateChangedEventHandler OnParameterConfigStateChanged;

        #endregion Events
    }
}

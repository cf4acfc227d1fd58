/*
 * Declares the COM-visible contract of a GUI channel, which sits between its module (modul) and
 * its keyed blocks. It carries a mainValue parameter and links to its IBase_SpecChannel
 * counterpart through Spec. It offers the same kind-filtered state queries and actions as the
 * block, each defaulting to eParamKindAllKinds, plus EditPlugin, and declares the six parameter
 * events whose handlers receive the IBase_GuiParameter involved.
 */
using System.Runtime.InteropServices;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    [ComVisible(true)]
    public interface IBase_GuiChannel
    {
        string name
        {
            get;
        }

        bool consistent(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        bool modified(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        void ClearModified(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        bool unknown(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        void SetUnknown(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        void ClearUnknown(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        void ResetValue(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        void LockDataset(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        void UnlockDataset(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        string id
        {
            get;
        }

        IBase_GuiParameter mainValue
        {
            get;
        }

        IBase_GuiModule modul
        {
            get;
        }

        IndexedDictionary<IBase_GuiBlock> blocks
        {
            get;
        }

        IBase_SpecChannel Spec
        {
            get;
        }

        #region "public Methods"

        /// <summary>
        /// args is optional with an empty-string default, so COM and VB callers may leave it out.
        /// Because it is passed by ref, the implementation can hand a changed value back in it
        /// alongside the returned string.
        /// </summary>
        string EditPlugin([Optional, DefaultParameterValue("")] ref string args);

        #endregion "public Methods"

        #region Events

        /// <summary>
        /// These nested delegates match those of IBase_GuiBlock in name and signature but are
        /// distinct types, so delegate instances do not convert between the two interfaces.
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
    }
}

/*
 * Gives the GUI-side view of a parameter group, reached from its GUI channel through channel and
 * paired with its spec group through Spec. Its parameters collection holds spec-side
 * IBase_SpecParameter objects, not GUI parameters, so a caller reaches each parameter's GUI view
 * through that parameter's Gui property. Its state, reset and lock calls take an eParameterKind
 * filter that defaults to all kinds, as on the channel.
 */
using System.Runtime.InteropServices;
using System.Windows;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    [ComVisible(true)]
    public interface IBase_GuiGroup
    {
        event OnParameterReconfiguredEventHandler OnParameterReconfigured;

        event OnParameterStateChangedEventHandler OnParameterStateChanged;

        event OnParameterValueChangedEventHandler OnParameterValueChanged;

        event OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGui;
        event OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpec;
        event OnParameterConfigStateChangedEventHandler OnParameterConfigStateChanged;
        bool consistent(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        bool modified(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        /// <summary>
        /// args is declared the same way as on the channel: callers that honour the attributes may
        /// omit it, and it is passed by ref.
        /// </summary>
        string EditPlugin([Optional, DefaultParameterValue("")] ref string args);
        bool unknown(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        void ClearModified(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        void SetUnknown(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        void ClearUnknown(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        void ResetValue(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        void LockDataset(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        void UnlockDataset(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        string name { get; }
        IndexedDictionary<IBase_GuiBlock> blocks { get; }
        IBase_GuiChannel channel { get; }
        IndexedDictionary<IBase_SpecParameter> parameters { get; }
        IBase_SpecGroup Spec { get; }

        delegate void OnParameterConfigStateChangedEventHandler(IBase_GuiParameter p);
        delegate void OnParameterReconfiguredEventHandler(IBase_GuiParameter p);
        delegate void OnParameterStateChangedEventHandler(IBase_GuiParameter p);
        delegate void OnParameterValueChangedByGuiEventHandler(IBase_GuiParameter p);
        /// <summary>
        /// Unlike the other five handlers declared here, this one receives the spec-side
        /// IBase_SpecParameter rather than an IBase_GuiParameter, so subscribers must be written
        /// against that type.
        /// </summary>
        delegate void OnParameterValueChangedBySpecEventHandler(IBase_SpecParameter p);
        delegate void OnParameterValueChangedEventHandler(IBase_GuiParameter p);
    }

}

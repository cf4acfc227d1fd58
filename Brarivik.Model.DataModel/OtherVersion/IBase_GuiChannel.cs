/*
 * Defines the COM-visible GUI-side contract for a channel. It links to its GUI module through
 * modul, to its GUI blocks, to its main value parameter and to its spec counterpart through Spec.
 * It re-declares six parameter events, and each handler receives the single affected
 * IBase_GuiParameter. Its state queries and mutators take an eParameterKind filter that defaults
 * to eParamKindAllKinds (0xffff, bits 0 to 15), so a call with no argument covers every kind.
 */
using System.Runtime.InteropServices;
using System.Windows;


using Brarivik.Model.DataModel.DaoWrapper;
using System.Windows.Threading;

namespace Brarivik.Model.DataModel
{
    [ComVisible(true)]
    public interface IBase_GuiChannel
    {
        event OnParameterReconfiguredEventHandler OnParameterReconfigured;

        event OnParameterStateChangedEventHandler OnParameterStateChanged;

        event OnParameterValueChangedEventHandler OnParameterValueChanged;

        event OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGui;

        event OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpec;
        event OnParameterConfigStateChangedEventHandler OnParameterConfigStateChanged;

        string name { get; }
        /// <summary>
        /// eParameterKind is a flags enum, so kinds can be combined: eParamKindDeviceParam |
        /// eParamKindCalibration gives 2 | 4 = 6 and limits the check to those two kinds.
        /// </summary>
        bool consistent(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        bool modified(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        void ClearModified(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        bool unknown(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        void SetUnknown(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        void ClearUnknown(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        void ResetValue(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        string id { get; }

        IBase_GuiParameter mainValue { get; }

        IBase_GuiModule modul { get; }

        IndexedDictionary<IBase_GuiBlock> blocks { get; }

        IBase_SpecChannel Spec { get; }

        /// <summary>
        /// The attributes mark args optional with an empty-string default for callers that honour
        /// them, such as COM clients. Because it is passed by ref, the implementation can hand a
        /// changed args string back next to the returned string.
        /// </summary>
        string EditPlugin([Optional, DefaultParameterValue("")] ref string args);
         void LockDataset(eParameterKind kind = eParameterKind.eParamKindAllKinds);
         void UnlockDataset(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        delegate void OnParameterConfigStateChangedEventHandler(IBase_GuiParameter p);
        delegate void OnParameterReconfiguredEventHandler(IBase_GuiParameter p);
        delegate void OnParameterStateChangedEventHandler(IBase_GuiParameter p);
        delegate void OnParameterValueChangedByGuiEventHandler(IBase_GuiParameter p);
        delegate void OnParameterValueChangedBySpecEventHandler(IBase_GuiParameter p);

        delegate void OnParameterValueChangedEventHandler(IBase_GuiParameter p);
    }

}

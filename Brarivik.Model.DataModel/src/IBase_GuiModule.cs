/*
 * Declares the COM-visible contract of a GUI module, which belongs to a station and keys its
 * channels by id. It carries display data (name, image, description, deviceHelpFile), an
 * authentification flag, a mainValue parameter and its IBase_SpecModule counterpart. It shares the
 * six parameter events and the kind-filtered state queries and actions with channel, block and
 * group. It adds events for environment changes, language changes and unload, and an integer
 * language id read by GetLanguage and set by SetLanguage.
 */
using System.Runtime.InteropServices;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    [ComVisible(true)]
    public interface IBase_GuiModule
    {
        #region Events

        /// <summary>
        /// Handlers receive the module, a key and a value typed object, so they must check the
        /// value's runtime type themselves.
        /// </summary>
        public delegate void OnEnvironmentChangedEventHandler(IBase_GuiModule m, string key, object value);

        event OnEnvironmentChangedEventHandler OnEnvironmentChanged;

        public delegate void OnLanguageChangedEventHandler(IBase_GuiModule m);

        event OnLanguageChangedEventHandler OnLanguageChanged;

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

        public delegate void OnUnloadEventHandler(IBase_GuiModule m);

        event OnUnloadEventHandler OnUnload;

        #endregion Events

        bool consistent(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        bool modified(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        bool unknown(eParameterKind kind = eParameterKind.eParamKindAllKinds);

        int GetLanguage();

        /// <summary>
        /// Takes the same integer id that GetLanguage returns and reports the outcome as a bool,
        /// which callers need to check.
        /// </summary>
        bool SetLanguage(int LanguageId);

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

        string image
        {
            get;
        }

        string id
        {
            get;
        }

        /// <summary>
        /// Items are typed IBase_SpecChannel, not IBase_GuiChannel, even though
        /// IBase_GuiChannel.modul points back to an IBase_GuiModule.
        /// </summary>
        IndexedDictionary<IBase_SpecChannel> channels
        {
            get;
        }

        IBase_GuiStation station
        {
            get;
        }

        IBase_GuiParameter mainValue
        {
            get;
        }

        string deviceHelpFile
        {
            get;
        }

        string description
        {
            get;
        }

        bool authentification
        {
            get;
        }

        IBase_SpecModule Spec
        {
            get;
        }
    }
}

/*
 * Describes a device module on the GUI side, the level that adds language, environment and unload
 * notifications to the six parameter events it shares with channels and groups. It points up to
 * its GUI station, across to its spec module through Spec, and down to its channels. Its
 * module-wide state queries and mutators take an eParameterKind filter that defaults to
 * eParamKindAllKinds.
 */
using System.Runtime.InteropServices;
using System.Windows;

using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    [ComVisible(true)]
    public interface IBase_GuiModule
    {
        event OnLanguageChangedEventHandler OnLanguageChanged;

        event OnUnloadEventHandler OnUnload;

        event OnEnvironmentChangedEventHandler OnEnvironmentChanged;

        event OnParameterReconfiguredEventHandler OnParameterReconfigured;

        event OnParameterStateChangedEventHandler OnParameterStateChanged;

        event OnParameterValueChangedEventHandler OnParameterValueChanged;

        event OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGui;
        event OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpec;
        event OnParameterConfigStateChangedEventHandler OnParameterConfigStateChanged;
        bool consistent(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        bool modified(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        bool unknown(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        /// <summary>
        /// The language is exchanged as an int identifier. OnLanguageChanged hands over only the
        /// module, so a handler reads the current language back through GetLanguage.
        /// </summary>
        int GetLanguage();
        bool SetLanguage(int LanguageId);
        void ClearModified(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        void SetUnknown(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        void ClearUnknown(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        void ResetValue(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        void LockDataset(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        void UnlockDataset(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        string name { get; }
        string image { get; }
        string id { get; }
        /// <summary>
        /// Channels are returned as spec-side objects, so their GUI view is reached through each
        /// channel's Gui property.
        /// </summary>
        IndexedDictionary<IBase_SpecChannel> channels { get; }
        IBase_GuiStation station { get; }
        IBase_GuiParameter mainValue { get; }
        string deviceHelpFile { get; }
        string description { get; }
        bool authentification { get; }
        IBase_SpecModule Spec { get; }
        /// <summary>
        /// An environment change arrives as a string key with an untyped object value, so a handler
        /// must cast the value to the type it expects for that key.
        /// </summary>
        delegate void OnEnvironmentChangedEventHandler(IBase_GuiModule m, string key, object value);
        delegate void OnLanguageChangedEventHandler(IBase_GuiModule m);
        delegate void OnParameterConfigStateChangedEventHandler(IBase_GuiParameter p);
        delegate void OnParameterReconfiguredEventHandler(IBase_GuiParameter p);
        delegate void OnParameterStateChangedEventHandler(IBase_GuiParameter p);
        delegate void OnParameterValueChangedByGuiEventHandler(IBase_GuiParameter p);
        delegate void OnParameterValueChangedBySpecEventHandler(IBase_GuiParameter p);
        delegate void OnParameterValueChangedEventHandler(IBase_GuiParameter p);
        delegate void OnUnloadEventHandler(IBase_GuiModule m);
    }

}

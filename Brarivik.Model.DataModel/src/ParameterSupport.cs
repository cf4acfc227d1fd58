using System;
using Brarivik.Model.DataModel.DaoWrapper;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Brarivik.Model.DataModel
{
    /// <summary>
    /// What the parameter classes share when a value changes or an action runs.
    /// </summary>
    internal static class ParameterSupport
    {
        internal delegate void ParameterEvent(IBase_GuiParameter p);

        /// <summary>
        /// Raises value-changed and the by-GUI or by-specification event on the parameter and its
        /// group, clears the dynamic script cache when scripts read the parameter, and updates the
        /// group's dependencies.
        /// </summary>
        internal static void NotifyValueChanged(IBase_GuiParameter p, CBase_Group group, bool scriptAccess, bool byGui, ParameterEvent changed, ParameterEvent byGuiEvent, ParameterEvent bySpecEvent)
        {
            if (scriptAccess) group.channel.modul.ClearCacheDynSripts();
            changed?.Invoke(p);
            if (byGui) byGuiEvent?.Invoke(p);
            else bySpecEvent?.Invoke(p);
            if (group != null)
            {
                group.CallbackParameter_OnParameterValueChanged(p);
                if (byGui) group.CallbackParameter_OnParameterValueChangedByGui(p);
                else group.CallbackParameter_OnParameterValueChangedBySpec(p);
                group.UpdateDependencies();
            }
        }

        /// <summary>Runs the description's actionOnChange script ("#:"/"!:" prefix stripped) in the group's engine.</summary>
        internal static void ExecuteAction(CBase_Group group, IndexedDictionary<object> desc)
        {
            string script = Conversions.ToString(desc["actionOnChange"]);
            if (Strings.Left(script, 2) == "#:" || Strings.Left(script, 2) == "!:") script = Strings.Mid(script, 3);
            group.ExecuteScript(ref script);
        }

        /// <summary>
        /// Stores a new value and ext code; a GUI value that fails the check is rolled back (and
        /// the check run again for the old value). True when the stored value changed.
        /// </summary>
        internal static bool Store<T>(ref T field, ref eParameterValueExt ext, T newValue, eParameterValueExt newExt, Func<bool> check, bool byGui, ref bool unknown)
        {
            T oldValue = field;
            eParameterValueExt oldExt = ext;
            field = newValue;
            ext = newExt;
            if (!check() && byGui)
            {
                field = oldValue;
                ext = oldExt;
                check();
                return false;
            }
            unknown = false;
            return !(Equals(oldValue, field) && oldExt == ext);
        }

        /// <summary>
        /// The fields every parameter takes from its description row: id, database index, kind,
        /// limit and unit texts (scripts allowed) and the module's language.
        /// </summary>
        internal static void ReadDescription(object parent, object desc, out CBase_Group group, out IndexedDictionary<object> description, out string id, out int dbIndex, out eParameterKind kind, out string minScript, out string maxScript, out string unitScript, out int language)
        {
            group = (CBase_Group)parent;
            description = (IndexedDictionary<object>)desc;
            id = Conversions.ToString(description["ParameterId"]);
            dbIndex = Conversions.ToInteger(description["IDX"]);
            kind = ModelHelper.ParamKind_db2enum(Conversions.ToInteger(ModelHelper.TolerateNull(description["kind"], 1)));
            minScript = Conversions.ToString(ModelHelper.TolerateNull(description["min"], "0"));
            maxScript = Conversions.ToString(ModelHelper.TolerateNull(description["max"], "0"));
            unitScript = Conversions.ToString(ModelHelper.TolerateNull(description["unit"], ""));
            language = group.channel.modul.GetLanguage();
        }

        /// <summary>Re-reads the unit when the module's language changed.</summary>
        internal static void CheckLanguage(CBase_Group group, IndexedDictionary<object> desc, ref int language, ref string unit)
        {
            if (group != null && language != group.channel.modul.GetLanguage())
            {
                language = group.channel.modul.GetLanguage();
                unit = Conversions.ToString(ModelHelper.TolerateNull(desc["unit"], ""));
            }
        }
    }
}

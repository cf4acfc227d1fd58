/*
 * Extension methods that select parameters from a module's channels, blocks and groups and key
 * them by a "channel;group;parameter" path. The IBase_GuiModule and IBase_GuiChannel overloads
 * filter by kind bitmask, expert level, direction and, for reads, configuration state, and the
 * read selectors call each value getter as they go; SetReadableValuesUnknown builds on them to
 * mark those parameters unknown. The GetParameters overloads walk the spec tree from module to
 * channel to group, filtering by block, kind and access level. GetDependParameters splits each
 * path key back into ids and sorts script-accessible parameters into device parameters and
 * variables.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
    [System.Runtime.InteropServices.ComVisibleAttribute(true)]
    [StandardModule()]
    public static class extensions
    {
        private readonly static log4net.ILog log = log4net.LogManager.GetLogger(typeof(extensions));

        /// <summary>
        /// Marks every parameter the module-level GetReadableParameters returns, with its defaults
        /// of user level 99 and disabled parameters included, as unknown; each entry must also
        /// implement IBase_GuiParameter or the cast throws.
        /// </summary>
        public static void SetReadableValuesUnknown(this IBase_GuiModule modul, eParameterKind kind, string block)
        {
            object ParameterList = GetReadableParameters(modul, kind, block);
            foreach (var para in ((IndexedDictionary<IBase_SpecParameter>)ParameterList))
                ((IBase_GuiParameter)para).SetUnknown();
        }
        /// <summary>
        /// Channel form of the same: only readable parameters of the block whose configuration
        /// state is valid are marked unknown.
        /// </summary>
        public static void SetReadableValuesUnknown(this IBase_GuiChannel ch, eParameterKind kind, string block)
        {
            object ParameterList = GetReadableParameters(ch, kind, block);
            foreach (var para in ((IndexedDictionary<IBase_SpecParameter>)ParameterList))
                ((IBase_GuiParameter)para).SetUnknown();
        }

        /// <summary>
        /// Returns an empty dictionary when ch.blocks[block] yields null. A parameter qualifies
        /// when its kind shares a bit with kind, its expertOnly is at most userLevel, it is Read or
        /// ReadWrite, and its configState is eParameterValid; since &amp; binds tighter than
        /// &amp;&amp;, the test groups as (kind &amp; level) &amp;&amp; (direction &amp; state),
        /// which still requires all four.
        /// </summary>
        public static IndexedDictionary<IBase_SpecParameter> GetReadableParameters(this IBase_GuiChannel ch, eParameterKind kind, string block, int userLevel = 99)
        {
            IndexedDictionary<IBase_SpecParameter> GetReadableParametersRet = default;

            IndexedDictionary<IBase_SpecParameter> result = new IndexedDictionary<IBase_SpecParameter>();

            var b = ch.blocks[block];
            if (b != null)
            {
                foreach (var g in b.groups)
                {
                    var gg = (IBase_SpecGroup)g;
                    foreach (var param in gg.parameters)
                    {
                        if (
                            (param.kind & kind) > 0 & // paraameter-kind must fit 
                            param.Gui.expertOnly <= userLevel &&  // paraameter-expert-state must fit 
                            (param.direction == eParameterDirection.eParameterDirectionRead | // must be readable 
                             param.direction == eParameterDirection.eParameterDirectionReadWrite) &
                             param.Gui.configState == eParameterConfigState.eParameterValid) // parameter must be valid (disabled / hidden / etc... )
                        {
                            result.Add(param, GetFullPath(param));
                            // The getter runs for its effect; the returned value is discarded.
                            var dummy = param.Gui.value;  // read value
                        }
                    }
                }
            }

            GetReadableParametersRet = result;

            return GetReadableParametersRet;
        }

        /// <summary>
        /// Channel form without a configuration-state check: kind and expert level must fit and the
        /// direction must be Write or ReadWrite. With &amp; above | above &amp;&amp;, the condition
        /// groups as (kind &amp; level) &amp;&amp; (Write | ReadWrite). With bOnlyChanged, only
        /// parameters whose Gui.modified is set are added.
        /// </summary>
        public static IndexedDictionary<IBase_SpecParameter> GetWriteableParameters(this IBase_GuiChannel ch, eParameterKind kind, string block, bool bOnlyChanged, int userLevel = 99)
        {
            IndexedDictionary<IBase_SpecParameter> GetWriteableParametersRet = default;

            IndexedDictionary<IBase_SpecParameter> result = new IndexedDictionary<IBase_SpecParameter>();

            var b = ch.blocks[block];
            if (b != null)
            {
                foreach (var g in b.groups)
                {
                    var gg = (IBase_SpecGroup)g;
                    foreach (var param in gg.parameters)
                    {
                        if ((param.kind & kind) > 0 & // paraameter-kind must fit 
                            param.Gui.expertOnly <= userLevel &&  // paraameter-expert-state must fit 
                            param.direction == eParameterDirection.eParameterDirectionWrite | // must be writable 
                            param.direction == eParameterDirection.eParameterDirectionReadWrite) // or readable and writable
                        {
                            if (bOnlyChanged)
                            {
                                if (param.Gui.modified)
                                {
                                    result.Add(param, GetFullPath(param));
                                }
                            }
                            else
                            {
                                result.Add(param, GetFullPath(param));
                            }
                        }
                    }
                }
            }

            GetWriteableParametersRet = result;

            return GetWriteableParametersRet;
        }

        /// <summary>
        /// Runs the read filter over every channel of the module; the path key keeps same-named
        /// parameters of different channels apart. The state rule differs from the channel form:
        /// with readDisabledPara true any configState passes, and with false only
        /// eParameterDisabled is dropped, so hidden or otherwise invalid parameters still pass. IIf
        /// evaluates both branches, so configState is read even when unused.
        /// </summary>
        public static IndexedDictionary<IBase_SpecParameter> GetReadableParameters(this IBase_GuiModule modul, eParameterKind kind, string block, int userLevel = 99, bool readDisabledPara = true)
        {
            IndexedDictionary<IBase_SpecParameter> GetReadableParametersRet = default;

            IndexedDictionary<IBase_SpecParameter> ParameterList = new IndexedDictionary<IBase_SpecParameter>();
            foreach (var c in modul.channels)
            {
                IBase_GuiChannel ch = (IBase_GuiChannel)c;
                var b = ch.blocks[block];
                if (b != null)
                {
                    foreach (var g in b.groups)
                    {
                        var gg = (IBase_SpecGroup)g;
                        foreach (var param in gg.parameters)
                        {
                            if ((param.kind & kind) > 0 & // paraameter-kind must fit 
                                param.Gui.expertOnly <= userLevel &&  // paraameter-expert-state must fit 
                                Conversions.ToBoolean(Operators.AndObject(
                                    (object)(param.direction == eParameterDirection.eParameterDirectionRead | // must be readable 
                                             param.direction == eParameterDirection.eParameterDirectionReadWrite),
                                    Interaction.IIf(readDisabledPara,
                                        true,
                                        !(param.Gui.configState == eParameterConfigState.eParameterDisabled))))
                                ) // disabled parameter included
                            {
                                ParameterList.Add(param, GetFullPath(param));
                                var dummy = param.Gui.value;  // read value
                            }
                        }
                    }
                }
            }

            GetReadableParametersRet = ParameterList;

            return GetReadableParametersRet;
        }

        /// <summary>
        /// Module-wide counterpart of the channel GetWriteableParameters, applying the same
        /// direction, kind, level and bOnlyChanged rules to each channel in turn.
        /// </summary>
        public static IndexedDictionary<IBase_SpecParameter> GetWriteableParameters(this IBase_GuiModule modul, eParameterKind kind, string block, bool bOnlyChanged, int userLevel = 99)
        {
            IndexedDictionary<IBase_SpecParameter> GetWriteableParametersRet = default;

            IndexedDictionary<IBase_SpecParameter> result = new IndexedDictionary<IBase_SpecParameter>();
            foreach (var c in modul.channels)
            {
                IBase_GuiChannel ch = (IBase_GuiChannel)c;
                var b = ch.blocks[block];
                if (b != null)
                {
                    foreach (var g in b.groups)
                    {
                        var gg = (IBase_SpecGroup)g;
                        foreach (var param in gg.parameters)
                        {
                            if ((param.kind & kind) > 0 & // paraameter-kind must fit 
                                param.Gui.expertOnly <= userLevel &&  // paraameter-expert-state must fit 
                                param.direction == eParameterDirection.eParameterDirectionWrite | // must be writable 
                                param.direction == eParameterDirection.eParameterDirectionReadWrite) // or readable and writable 
                            {
                                if (bOnlyChanged)
                                {
                                    if (param.Gui.modified)
                                    {
                                        result.Add(param, GetFullPath(param));
                                    }
                                }
                                else
                                {
                                    result.Add(param, GetFullPath(param));
                                }
                            }
                        }
                    }
                }
            }

            GetWriteableParametersRet = result;

            return GetWriteableParametersRet;
        }

        /// <summary>
        /// Builds "channelId;groupId", e.g. "CH1;G2"; a missing group or channel leaves that
        /// segment empty because string.Concat treats null as "", so a parameter without a group
        /// gives ";".
        /// </summary>
        public static string GetGroupPath(this IBase_SpecParameter p)
        {
            object GetGroupPathRet = default;

            string result = string.Concat(p.group?.channel?.id, ";", p.group?.id);

            GetGroupPathRet = result;

            return Conversions.ToString(GetGroupPathRet);
        }

        public static string GetChannelPath(this IBase_SpecParameter p)
        {
            object GetChannelPathRet = default;

            string result = p.group?.channel?.id;

            GetChannelPathRet = result;

            return Conversions.ToString(GetChannelPathRet);
        }

        /// <summary>
        /// Builds the "channelId;groupId;parameterId" key, e.g. "CH1;G2;P3", used by these
        /// selectors and split back apart by GetDependParameters.
        /// </summary>
        public static string GetFullPath(this IBase_SpecParameter p)
        {
            object GetFullPathRet = default;

            string result = string.Concat(p.group?.channel?.id, ";", p.group?.id, ";", p.id);

            GetFullPathRet = result;

            return Conversions.ToString(GetFullPathRet);
        }

        /// <summary>
        /// Group key in the same format, "channelId;groupId".
        /// </summary>
        public static string GetFullPath(this IBase_SpecGroup g)
        {
            object GetFullPathRet = default;

            string result = string.Concat(g.channel?.id, ";", g.id);

            GetFullPathRet = result;

            return Conversions.ToString(GetFullPathRet);
        }

        public static string GetFullPath(this IBase_SpecChannel c)
        {
            object GetFullPathRet = default;

            string result = c.id;

            GetFullPathRet = result;

            return Conversions.ToString(GetFullPathRet);
        }

        /// <summary>
        /// Throws on a null module, then concatenates the per-channel results in the order of
        /// modul.Spec.channels; unlike the channel and group forms, block and access level have no
        /// defaults here.
        /// </summary>
        public static List<IBase_SpecParameter> GetParameters(this CBase_Module modul, string block, int UserAccessLevel, eParameterKind allowedKinds = eParameterKind.eParamKindAllKinds)
        {
            if (modul == null)
            {
                throw new ArgumentNullException(nameof(modul));
            }

            List<IBase_SpecParameter> lstPara = new List<IBase_SpecParameter>();

            foreach (IBase_SpecChannel channel in modul.Spec.channels)
            {
                lstPara.AddRange(GetParameters(channel, block, UserAccessLevel, allowedKinds));
            }

            return lstPara;
        }

        /// <summary>
        /// A channel contributes only when its Gui.blocks contains block or block equals "ALL"
        /// under a case-sensitive compare; the | evaluates Contains even for "ALL". Each group then
        /// applies its own block test.
        /// </summary>
        public static List<IBase_SpecParameter> GetParameters(this IBase_SpecChannel channel, string block = "ALL", int UserAccessLevel = int.MaxValue, eParameterKind allowedKinds = eParameterKind.eParamKindAllKinds)
        {
            if (channel == null)
            {
                throw new ArgumentNullException(nameof(channel));
            }

            List<IBase_SpecParameter> lstPara = new List<IBase_SpecParameter>();

            // NUR wenn Kanal diesen Block hat!
            if (channel.Gui.blocks.Contains(block) | string.Compare(block, "ALL") == 0)
            {

                foreach (IBase_SpecGroup group in channel.groups)
                {
                    lstPara.AddRange(GetParameters(group, block, UserAccessLevel, allowedKinds));
                }
            }

            return lstPara;
        }

        /// <summary>
        /// Applies the block test at group level, then keeps parameters whose kind shares a bit
        /// with allowedKinds and whose expertOnly is at most UserAccessLevel or zero; zero always
        /// passes, even for a negative level. Example: with level 2, expertOnly 0, 1 and 2 pass and
        /// 3 does not. No direction or configuration-state filter is applied.
        /// </summary>
        public static List<IBase_SpecParameter> GetParameters(this IBase_SpecGroup group, string block = "ALL", int UserAccessLevel = int.MaxValue, eParameterKind allowedKinds = eParameterKind.eParamKindAllKinds)
        {
            if (group == null)
            {
                throw new ArgumentNullException(nameof(group));
            }

            List<IBase_SpecParameter> lstPara = new List<IBase_SpecParameter>();

            // NUR wenn Gruppe diesen Block hat!
            if (group.Gui.blocks.Contains(block) | string.Compare(block, "ALL") == 0)
            {
                // NUR wenn Block existiert!
                if (group.Gui.blocks.Contains(block) | string.Compare(block, "ALL") == 0)
                {
                    foreach (IBase_SpecParameter para in group.parameters)
                    {
                        if (Conversions.ToBoolean(Convert.ToInt32(allowedKinds) & Convert.ToInt32(para.kind))) // nur bestimmte Typen
                        {
                            if (para.Gui.expertOnly <= UserAccessLevel || para.Gui.expertOnly == 0)
                            {
                                lstPara.Add(para);
                            }
                        }
                    }
                }
            }

            return lstPara;
        }

        /// <summary>
        /// Clears both output dictionaries, then resolves each key of variableList, in
        /// "channel;group;parameter" form, to its spec parameter. Only parameters with scriptAccess
        /// are sorted: readable ones of kind DeviceIdent, DeviceParam or DtmParam go to
        /// dependParameters and readable ones of other kinds to dependVars, keyed by full path.
        /// Kinds are compared with ==, so a value combining several flags matches none of the
        /// three. Any exception, such as a key with fewer than three segments or an unknown id,
        /// gives false.
        /// </summary>
        public static bool GetDependParameters(this IBase_GuiModule modul, IndexedDictionary<string> variableList, IndexedDictionary<IBase_SpecParameter> dependParameters, IndexedDictionary<IBase_SpecParameter> dependVars)
        {
            bool GetDependParametersRet = default;

            try
            {
                dependParameters.Clear();
                dependVars.Clear();
                foreach (KeyValuePair<string, string> kvp in variableList.Kvp)
                {
                    string[] args = Strings.Split(kvp.Key, ";");
                    IBase_SpecParameter param = modul.Spec.channels[args[0]].groups[args[1]].parameters[args[2]];

                    // Read through the getter before the script-access check, so every listed
                    // parameter is touched even if it is then skipped.
                    var dummy = param.value;  // read value

                    if (param.scriptAccess)
                    {
                        if (param.direction == eParameterDirection.eParameterDirectionRead | param.direction == eParameterDirection.eParameterDirectionReadWrite)
                        {
                            if (param.kind == eParameterKind.eParamKindDeviceIdent | param.kind == eParameterKind.eParamKindDeviceParam | param.kind == eParameterKind.eParamKindDtmParam)
                            {
                                dependParameters.Add(param, GetFullPath(param));
                            }
                            else
                            {
                                dependVars.Add(param, GetFullPath(param));
                            }
                        }
                        else if (param.kind == eParameterKind.eParamKindDeviceIdent | param.kind == eParameterKind.eParamKindDeviceParam | param.kind == eParameterKind.eParamKindDtmParam)
                        {
                            // A write-only device parameter takes its realvalue from the same-path
                            // parameter in the module's GUI tree; if that one is unknown the
                            // method returns false at once, and the caller's dictionaries keep
                            // whatever earlier keys added.
                            var dependPara = modul.channels[param.group.channel.id].groups[param.group.id].parameters[param.id];
                            if (!dependPara.Gui.unknown)
                            {
                                param.realvalue = dependPara.realvalue;
                            }
                            else
                            {
                                dependParameters = null;
                                return false;
                            }
                        }
                    }
                }

                // Reached only after every key has been handled without an unknown device value or
                // an exception.
                GetDependParametersRet = true;
            }
            catch (Exception ex)
            {

                GetDependParametersRet = false;

            }

            return GetDependParametersRet;
        }
    }
}

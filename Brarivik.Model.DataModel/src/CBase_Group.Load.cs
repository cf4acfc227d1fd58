using System;
using System.Collections.Generic;
using System.Linq;
using Brarivik.Model.DataModel.DaoWrapper;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using dbStructure = Brarivik.Model.DataModel.DaoWrapper.IndexedDictionary<object>;

namespace Brarivik.Model.DataModel
{
    /// <summary>
    /// Configuration of a group from its row (table Groups), the lazy loading of its parameters
    /// (table Parameters: one row per alternative, alternatives of a parameter share its
    /// ParameterId) and scripts (table Scripts), and the script helpers the parameters call.
    /// </summary>
    public partial class CBase_Group
    {
        private bool _parametersLoading;


        internal void Config(CBase_Channel parent, Recordset desc)
        {
            mChannel = parent;
            mDescCollection = desc.Fields;
            m_Id = Conversions.ToString(mDescCollection["GroupId"]);
            mNameIdx = Conversions.ToInteger(ModelHelper.TolerateNull(mDescCollection["name"], 0));
            mType = Conversions.ToInteger(ModelHelper.TolerateNull(mDescCollection.Contains("GroupType") ? mDescCollection["GroupType"] : null, 0));
            order = Conversions.ToInteger(ModelHelper.TolerateNull(mDescCollection.Contains("order") ? mDescCollection["order"] : null, 0));
            mScripting.SetModule(mChannel.modul);
        }

        /// <summary>
        /// Creates the parameters of this group once: for each ParameterId the alternatives become
        /// its dependencies, and the first alternative whose dependency holds configures it.
        /// </summary>
        internal bool LoadParameters()
        {
            if (mSpecParameters != null || _parametersLoading) return true;
            if (mChannel == null) return false;
            Recordset rs = null;
            try
            {
                _parametersLoading = true;
                var loaded = new IndexedDictionary<IBase_SpecParameter>();
                rs = mChannel.modul.database().Execute("SELECT * FROM Parameters WHERE [Group] = @p0 ORDER BY [order], IDX", new object[] { mDescCollection["IDX"] });
                while (!rs.EOF)
                {
                    IndexedDictionary<object> row = rs.Fields;
                    string parameterId = Conversions.ToString(row["ParameterId"]);
                    IBase_SpecParameter parameter;
                    if (loaded.Contains(parameterId))
                    {
                        parameter = loaded[parameterId];
                    }
                    else
                    {
                        parameter = CreateParameter(Conversions.ToString(row["type"]));
                        loaded.Add(parameter, parameterId);
                    }
                    ((IBase_Internal)parameter).dependencies.Add(Conversions.ToInteger(row["IDX"]), Conversions.ToString(ModelHelper.TolerateNull(row["dep"], "")), Conversions.ToBoolean(ModelHelper.TolerateNull(row["removeOnDep"], false)), row);
                    rs.MoveNext();
                }
                rs.Close();
                rs = null;

                mSpecParameters = loaded;
                mScripting.SetGroup(this);
                foreach (IBase_SpecParameter parameter in loaded)
                {
                    var internCore = (IBase_Internal)parameter;
                    bool found = Conversions.ToBoolean(FindValidIndexInDependencies(internCore.dependencies, false));
                    if (!found) internCore.dependencies.MoveFirst();
                    internCore.Config(this, internCore.dependencies.desc);
                    if (!found) internCore.configState = Conversions.ToBoolean(internCore.dependencies.removeOnDep) ? eParameterConfigState.eParameterInvalid : eParameterConfigState.eParameterDisabled;
                }
                CheckConsistency();
                return true;
            }
            catch (Exception ex)
            {
                log.Error("An error occured while loading the parameters of group '" + m_Id + "'!", ex);
                mSpecParameters = null;
                return false;
            }
            finally
            {
                rs?.Close();
                _parametersLoading = false;
            }
        }

        private static IBase_SpecParameter CreateParameter(string type)
        {
            switch (type.ToLowerInvariant())
            {
                case "int": return new CBase_ParameterInt();
                case "float": return new CBase_ParameterFloat();
                case "decimal": return new CBase_ParameterDecimal();
                case "enum": return new CBase_ParameterEnum();
                case "enums": return new CBase_ParameterEnumS();
                case "string": return new CBase_ParameterString();
                default: throw new NotSupportedException("Unknown parameter type '" + type + "'");
            }
        }

        /// <summary>
        /// The named scripts of this group (table Scripts), read once.
        /// </summary>
        internal void LoadScripts()
        {
            if (mScripts != null) return;
            mScripts = new dbStructure();
            Recordset rs = null;
            try
            {
                rs = mChannel.modul.database().Execute("SELECT ScriptId, script FROM Scripts WHERE [Group] = @p0", new object[] { mDescCollection["IDX"] });
                while (!rs.EOF)
                {
                    mScripts.Add(rs["script"], Conversions.ToString(rs["ScriptId"]));
                    rs.MoveNext();
                }
            }
            catch (Exception ex)
            {
                log.Error("Scripts of group '" + m_Id + "' could not be read!", ex);
            }
            finally
            {
                rs?.Close();
            }
        }

        /// <summary>
        /// Moves the dependencies to the first alternative whose expression is empty or true.
        /// </summary>
        internal object FindValidIndexInDependencies(CBase_ParamDependency dependencies, bool strict)
        {
            dependencies.MoveFirst();
            for (int i = 0; i < dependencies.Count; i++)
            {
                string dep = dependencies.dep;
                object id = m_Id;
                if (string.IsNullOrEmpty(dep) || GetBoolFromScript(ref dep, ref id)) return true;
                dependencies.MoveNext();
            }
            return false;
        }

        internal bool GetBoolFromScript(ref string script, ref object parameterID)
        {
            IBase_SpecParameter context = null;
            object result = Evaluate(ref script, ref context);
            try
            {
                return result != null && Conversions.ToBoolean(result);
            }
            catch (Exception)
            {
                log.Error(string.Format("('{0}')(ParameterId {1}) gives no boolean!", script, parameterID));
                return false;
            }
        }

        internal int GetLongFromScript(ref string script, ref string parameterID)
        {
            object id = parameterID;
            return Conversions.ToInteger(ScriptValue(script, ref id));
        }

        internal double GetDoubleFromScript(string script, ref object parameterID)
        {
            return Conversions.ToDouble(ScriptValue(script, ref parameterID));
        }

        internal decimal GetDecimalFromScript(ref string script, ref object parameterID)
        {
            return Conversions.ToDecimal(ScriptValue(script, ref parameterID));
        }

        private object ScriptValue(string script, ref object parameterID)
        {
            IBase_SpecParameter context = null;
            object result = Evaluate(ref script, ref context);
            if (result == null) log.Error(string.Format("('{0}')(ParameterId {1}) gives no value!", script, parameterID));
            return result;
        }

        /// <summary>
        /// A field of a parameter's description; a script ("#:…", "!:…") is evaluated. A missing
        /// field gives DBNull.
        /// </summary>
        internal object GetParameterDescAsScript(ref string fieldname, ref IndexedDictionary<object> desc, ref object parameterID, object varType = null)
        {
            if (desc == null || !desc.Contains(fieldname)) return DBNull.Value;
            object value = desc[fieldname];
            if (value is string text && (text.StartsWith("#:") || text.StartsWith("!:")))
            {
                IBase_SpecParameter context = null;
                value = Evaluate(ref text, ref context) ?? DBNull.Value;
            }
            return value;
        }

        public bool modified(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            return mSpecParameters != null && mSpecParameters.Any(p => (p.kind & kind) > 0 && p.Gui.modified);
        }

        public bool unknown(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            return LoadParameters() && mSpecParameters.Any(p => (p.kind & kind) > 0 && p.Gui.unknown);
        }

        public string EditPlugin(ref string args)
        {
            CheckDataModelDisposed();
            args = Conversions.ToString(ModelHelper.TolerateNull(mDescCollection.Contains("editPluginArguments") ? mDescCollection["editPluginArguments"] : null, ""));
            return Conversions.ToString(ModelHelper.TolerateNull(mDescCollection.Contains("EditPlugin") ? mDescCollection["EditPlugin"] : null, ""));
        }

        private bool Compare(IBase_SpecGroup @ref, eParameterKind kind)
        {
            if (@ref == null || !LoadParameters()) return false;
            foreach (IBase_SpecParameter parameter in mSpecParameters)
            {
                if ((parameter.kind & kind) == 0) continue;
                if (!@ref.parameters.ContainsKey(parameter.id) || !parameter.Compare(@ref.parameters[parameter.id])) return false;
            }
            return true;
        }
    }
}

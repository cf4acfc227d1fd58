using System;
using System.Collections.Generic;
using System.Linq;
using Brarivik.Model.DataModel.DaoWrapper;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Brarivik.Model.DataModel
{
    /// <summary>
    /// Loading of a channel's groups (table Groups, one block each from table Blocks) and the
    /// channel-wide state queries over them.
    /// </summary>
    public partial class CBase_Channel
    {
        private bool _groupsLoading;

        /// <summary>
        /// Reads the groups of this channel in [order] once; true when they are there.
        /// </summary>
        internal bool LoadGroups()
        {
            if ((mSpecGroups != null && mSpecGroups.Count > 0) | _groupsLoading) return true;
            if (mModule == null) return false;
            Recordset rs = null;
            try
            {
                _groupsLoading = true;
                mSpecGroups = new IndexedDictionary<IBase_SpecGroup>();
                if (mGuiBlocks == null) mGuiBlocks = new IndexedDictionary<IBase_GuiBlock>();
                rs = mModule.database().Execute("SELECT * FROM Groups WHERE Channel = @p0 ORDER BY [order]", new object[] { mDescCollection["IDX"] });
                while (!rs.EOF)
                {
                    CBase_Group group = new CBase_Group(ref _SyncContext);
                    group.Config(this, rs);
                    mSpecGroups.Add(group, group.get_id());
                    int blockIdx = Conversions.ToInteger(ModelHelper.TolerateNull(rs["Block"], 0));
                    if (blockIdx != 0)
                    {
                        CBase_Block block = CreateBlock(blockIdx);
                        block.AddGroup(group);
                        group.blocks.Add(block, block.id);
                    }
                    rs.MoveNext();
                }
                return true;
            }
            catch (Exception ex)
            {
                log.Error("An error occured while reading the groups of channel '" + m_Id + "'!", ex);
                return false;
            }
            finally
            {
                rs?.Close();
                _groupsLoading = false;
            }
        }

        private IEnumerable<IBase_GuiGroup> GuiGroups
        {
            get { return LoadGroups() ? mSpecGroups.Cast<IBase_GuiGroup>() : Enumerable.Empty<IBase_GuiGroup>(); }
        }

        public bool consistent(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            return GuiGroups.All(g => g.consistent(kind));
        }

        public bool modified(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            return GuiGroups.Any(g => g.modified(kind));
        }

        public bool unknown(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            return GuiGroups.Any(g => g.unknown(kind));
        }

        /// <summary>
        /// The parameter named by the channel's mainValue field ("group;parameter").
        /// </summary>
        public IBase_GuiParameter mainValue
        {
            get
            {
                CheckDataModelDisposed();
                if (mMainValueParameter == null)
                {
                    mMainValueString = Conversions.ToString(ModelHelper.TolerateNull(mDescCollection.Contains("mainValue") ? mDescCollection["mainValue"] : null, ""));
                    string[] token = mMainValueString.Split(';');
                    if (token.Length == 2 && LoadGroups() && mSpecGroups.ContainsKey(token[0]) && mSpecGroups[token[0]].parameters.ContainsKey(token[1]))
                    {
                        mMainValueParameter = mSpecGroups[token[0]].parameters[token[1]].Gui;
                    }
                }
                return mMainValueParameter;
            }
        }

        public string EditPlugin(ref string args)
        {
            CheckDataModelDisposed();
            args = Conversions.ToString(ModelHelper.TolerateNull(mDescCollection.Contains("editPluginArguments") ? mDescCollection["editPluginArguments"] : null, ""));
            return Conversions.ToString(ModelHelper.TolerateNull(mDescCollection.Contains("EditPlugin") ? mDescCollection["EditPlugin"] : null, ""));
        }

        /// <summary>
        /// Keys are "group;parameter" or the full path "channel;group;parameter"; like the module's
        /// SetModuleData, every key given is written (with bNotModified only unmodified ones).
        /// </summary>
        public void SetModuleData(eParameterKind kind, IndexedDictionary<string> dict, bool bNotModified = false)
        {
            CheckDataModelDisposed();
            if (!LoadGroups()) return;
            foreach (KeyValuePair<string, string> kvp in dict.Kvp)
            {
                string[] token = kvp.Key.Split(';');
                if (token.Length == 3) token = new[] { token[1], token[2] };
                if (token.Length != 2 || !mSpecGroups.ContainsKey(token[0]) || !mSpecGroups[token[0]].parameters.ContainsKey(token[1]))
                {
                    log.Warn("SetModuleData key does not exist: " + kvp.Key);
                    continue;
                }
                IBase_SpecParameter parameter = mSpecGroups[token[0]].parameters[token[1]];
                if (bNotModified && parameter.Gui.modified)
                {
                    log.Warn("Not set: " + kvp.Key);
                    continue;
                }
                parameter.realvalueForStorage = kvp.Value;
            }
        }

        private bool Compare(IBase_SpecChannel @ref, eParameterKind kind)
        {
            if (@ref == null || !LoadGroups()) return false;
            foreach (IBase_SpecGroup group in mSpecGroups)
            {
                if (!@ref.groups.ContainsKey(group.id) || !group.Compare(@ref.groups[group.id], kind)) return false;
            }
            return true;
        }
    }
}

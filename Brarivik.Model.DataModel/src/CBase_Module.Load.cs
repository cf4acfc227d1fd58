using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brarivik.Model.BaseLibrary.SyncContext;
using Brarivik.Model.DataModel.DaoWrapper;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Brarivik.Model.DataModel
{
    /// <summary>
    /// Loading, language and unloading of a module: the part of CBase_Module that reads the module
    /// type's row from the database (table ModuleTypes) and hands the channels on.
    /// </summary>
    public partial class CBase_Module
    {
        /// <summary>
        /// A module with a script context of its own.
        /// </summary>
        public CBase_Module() : this(ref NoSyncContext)
        {
        }

        // Always null: the main constructor then creates the module's own context.
        private static StaSynchronizationContext NoSyncContext;

        public void SetSourcePath(string path)
        {
            CheckDataModelDisposed();
            if (mSourcePath != path && mDB != null)
            {
                mDB.Close();
                mDB = null;
            }
            mSourcePath = path ?? "";
        }

        /// <summary>
        /// Switches the text language (7 = German, 9 = English); the text cache is rebuilt on the
        /// next text lookup. Raises OnLanguageChanged when the language changes.
        /// </summary>
        public bool SetLanguage(int LanguageId)
        {
            CheckDataModelDisposed();
            if (LanguageId <= 0) return false;
            bool changed = mLanguageId != LanguageId;
            mLanguageId = LanguageId;
            if (changed) OnLanguageChangedEvent?.Invoke(this);
            return true;
        }

        /// <summary>
        /// Loads the module type (the first enabled one when type is empty) from the database given
        /// by SetSourcePath. id names this instance (default: the type), name forces a display name.
        /// </summary>
        public bool Load(string type = "", string id = "", string name = "", bool bIgnoreErr = false)
        {
            CheckDataModelDisposed();
            IndexedDictionary<string> types = Types;
            if (types == null || types.Count == 0)
            {
                log.Error("No module types found in " + mSourcePath);
                return false;
            }
            if (string.IsNullOrEmpty(type)) type = types[0];
            Recordset rs = null;
            try
            {
                rs = mDB.Execute("SELECT * FROM ModuleTypes WHERE ModuleType = @p0", new object[] { type });
                if (rs.EOF)
                {
                    if (!bIgnoreErr) log.Error("Module type '" + type + "' not found!");
                    return false;
                }
                mDescCollection = rs.Fields;
                mType = Conversions.ToString(rs["ModuleType"]);
                mTypeIdx = Conversions.ToInteger(rs["IDX"]);
                mNameIdx = Conversions.ToInteger(ModelHelper.TolerateNull(ModuleField("name"), 0));
                mImage = Conversions.ToString(ModelHelper.TolerateNull(ModuleField("ModuleImage"), ""));
                mMainValueString = Conversions.ToString(ModelHelper.TolerateNull(ModuleField("mainValue"), ""));
                int deviceTypeId;
                int.TryParse(Conversions.ToString(ModelHelper.TolerateNull(ModuleField("FDTdeviceTypeId"), "")), out deviceTypeId);
                mFdtDeviceTypeInfo.deviceTypeId = deviceTypeId;
                mFdtDeviceTypeInfo.subDeviceType = Conversions.ToString(ModelHelper.TolerateNull(ModuleField("FDTsubDeviceType"), ""));
                mFdtDeviceTypeInfo.deviceTypeInformation = Conversions.ToString(ModelHelper.TolerateNull(ModuleField("DeviceOrderNumber"), ""));
                m_Id = string.IsNullOrEmpty(id) ? mType : id;
                mNameForced = name ?? "";
                mSpecChannels = null;
                return true;
            }
            catch (Exception ex)
            {
                log.Error("Module type '" + type + "' could not be loaded!", ex);
                return false;
            }
            finally
            {
                rs?.Close();
            }
        }

        private object ModuleField(string field)
        {
            return mDescCollection.Contains(field) ? mDescCollection[field] : DBNull.Value;
        }

        /// <summary>
        /// Reads the database version (Databaseproperties id 'Version', "major.minor...") once; the
        /// model version index is its major number, 0 when the property is missing.
        /// </summary>
        public string GetDBVersion()
        {
            CheckDataModelDisposed();
            if (string.IsNullOrEmpty(mDBVersion) && mDB != null)
            {
                Recordset rs = null;
                try
                {
                    rs = mDB.Execute("SELECT value FROM Databaseproperties WHERE id = 'Version'");
                    mDBVersion = rs.EOF ? "0" : Conversions.ToString(rs["value"]);
                }
                catch (Exception ex)
                {
                    log.Warn("Database version could not be read: " + ex.Message);
                    mDBVersion = "0";
                }
                finally
                {
                    rs?.Close();
                }
                int major;
                int.TryParse(mDBVersion.Split('.')[0], out major);
                mModelVersionIndex = major;
            }
            return mDBVersion;
        }

        /// <summary>
        /// The module type whose FDT device type id (and sub device type, when given) matches; the
        /// loaded type when deviceTypeId is -1.
        /// </summary>
        public object GetModuleType2(int deviceTypeId = -1, string subDeviceType = "", string reserved = "")
        {
            CheckDataModelDisposed();
            if (deviceTypeId == -1) return mType;
            if (Types == null) return "";
            Recordset rs = null;
            try
            {
                rs = mDB.Execute("SELECT ModuleType, FDTsubDeviceType FROM ModuleTypes WHERE FDTdeviceTypeId = @p0", new object[] { deviceTypeId.ToString() });
                while (!rs.EOF)
                {
                    if (string.IsNullOrEmpty(subDeviceType) || string.Equals(Conversions.ToString(ModelHelper.TolerateNull(rs["FDTsubDeviceType"], "")), subDeviceType, StringComparison.OrdinalIgnoreCase))
                        return Conversions.ToString(rs["ModuleType"]);
                    rs.MoveNext();
                }
            }
            catch (Exception ex)
            {
                log.Error("GetModuleType2 failed!", ex);
            }
            finally
            {
                rs?.Close();
            }
            return "";
        }

        public void Unload()
        {
            CheckDataModelDisposed();
            OnUnloadEvent?.Invoke(this);
            if (mSpecChannels != null)
            {
                foreach (IBase_SpecChannel channel in mSpecChannels) ((CBase_Channel)channel).Unload();
                mSpecChannels.Dispose();
                mSpecChannels = null;
            }
            mMainValueParameter = null;
        }

        /// <summary>
        /// True when both modules have the same channels, groups and parameters and every
        /// parameter of the given kinds holds the same value.
        /// </summary>
        public bool Compare(IBase_SpecModule @ref, eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            if (@ref == null) return false;
            foreach (IBase_SpecChannel channel in Spec.channels)
            {
                if (!@ref.channels.ContainsKey(channel.id)) return false;
                IBase_SpecChannel refChannel = @ref.channels[channel.id];
                foreach (IBase_SpecGroup group in channel.groups)
                {
                    if (!refChannel.groups.ContainsKey(group.id)) return false;
                    if (!group.Compare(refChannel.groups[group.id], kind)) return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Hands the data to the registered ISpec_ImExport; false without one.
        /// </summary>
        public bool Import(object importdata, object sourceId)
        {
            CheckDataModelDisposed();
            if (mImExport == null)
            {
                log.Warn("Import: no ISpec_ImExport registered!");
                return false;
            }
            return mImExport.DoImport(this, ref importdata, sourceId);
        }

        public bool consistent(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            return channels != null && channels.All(c => ((IBase_GuiChannel)c).consistent(kind));
        }

        public bool modified(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            return channels != null && channels.Any(c => ((IBase_GuiChannel)c).modified(kind));
        }

        /// <summary>
        /// The parameter named by the module type's mainValue field ("channel;group;parameter").
        /// </summary>
        public IBase_GuiParameter mainValue
        {
            get
            {
                CheckDataModelDisposed();
                if (mMainValueParameter == null && !string.IsNullOrEmpty(mMainValueString))
                {
                    string[] token = mMainValueString.Split(';');
                    try
                    {
                        mMainValueParameter = Spec.channels[token[0]].groups[token[1]].parameters[token[2]].Gui;
                    }
                    catch (Exception ex)
                    {
                        log.Warn("mainValue '" + mMainValueString + "' not found: " + ex.Message);
                    }
                }
                return mMainValueParameter;
            }
        }

        /// <summary>
        /// The help file of the module type (field HelpFile), beside the database.
        /// </summary>
        public string deviceHelpFile
        {
            get
            {
                CheckDataModelDisposed();
                string file = Conversions.ToString(ModelHelper.TolerateNull(ModuleField("HelpFile"), ""));
                return file == "" ? "" : Path.Combine(GetDBPath(), file);
            }
        }

        private void mEnvironment_Changed(string key, object value)
        {
            // Scripts read the environment, so their cached results are stale now.
            ClearCacheDynSripts();
            if (mSpecChannels != null) UpdateDependencies();
            OnEnvironmentChangedEvent?.Invoke(this, key, value);
        }
    }
}

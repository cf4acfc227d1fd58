/*
 * Represents one module of the data model, backed by a database connection whose tables supply
 * module types, channels, access levels, kinds and translated texts. Channels are loaded lazily
 * from that database the first time a member needs them. Most bulk operations, such as lock,
 * reset, unknown and modified flags, walk the channels and forward the call to each one. Parameter
 * changes reported back by the channels reach listeners through nine events, whose handlers are
 * added and removed with lock-free compare-and-swap loops. Translated texts are cached per
 * language, and Clone and CloneType show the setup order: SetSourcePath, then SetLanguage, then
 * Load.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.IO;
using System.Reflection;
using Brarivik.Model.DataModel.DaoWrapper;
using Brarivik.Model.BaseLibrary.SyncContext;
using Brarivik.Common.Logging;
using System.Runtime.InteropServices.ComTypes;

namespace Brarivik.Model.DataModel
{
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public partial class CBase_Module : IBase_GuiModule, IBase_SpecModule, System.IDisposable
    {
        /// <summary>
        /// Backing delegates for the events below. Each CallbackParameter_ method reads its
        /// delegate once into a local before invoking it.
        /// </summary>
        private IBase_GuiModule.OnLanguageChangedEventHandler OnLanguageChangedEvent;
        private IBase_GuiModule.OnEnvironmentChangedEventHandler OnEnvironmentChangedEvent;
        private IBase_GuiModule.OnUnloadEventHandler OnUnloadEvent;
        private IBase_GuiModule.OnParameterConfigStateChangedEventHandler OnParameterConfigStateChangedEvent;
        private IBase_GuiModule.OnParameterReconfiguredEventHandler OnParameterReconfiguredEvent;
        private IBase_GuiModule.OnParameterStateChangedEventHandler OnParameterStateChangedEvent;
        private IBase_GuiModule.OnParameterValueChangedEventHandler OnParameterValueChangedEvent;
        private IBase_GuiModule.OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGuiEvent;
        private IBase_GuiModule.OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpecEvent;

        /// <summary>
        /// Each event below routes add and remove through the compare-and-swap helpers, so
        /// subscriptions made from several threads at once do not overwrite each other.
        /// </summary>
        public event IBase_GuiModule.OnLanguageChangedEventHandler OnLanguageChanged
        {
            add { AddEventHandler(ref OnLanguageChangedEvent, value); }
            remove { RemoveEventHandler(ref OnLanguageChangedEvent, value); }
        }

        public event IBase_GuiModule.OnEnvironmentChangedEventHandler OnEnvironmentChanged
        {
            add { AddEventHandler(ref OnEnvironmentChangedEvent, value); }
            remove { RemoveEventHandler(ref OnEnvironmentChangedEvent, value); }
        }

        public event IBase_GuiModule.OnUnloadEventHandler OnUnload
        {
            add { AddEventHandler(ref OnUnloadEvent, value); }
            remove { RemoveEventHandler(ref OnUnloadEvent, value); }
        }

        public event IBase_GuiModule.OnParameterConfigStateChangedEventHandler OnParameterConfigStateChanged
        {
            add { AddEventHandler(ref OnParameterConfigStateChangedEvent, value); }
            remove { RemoveEventHandler(ref OnParameterConfigStateChangedEvent, value); }
        }

        public event IBase_GuiModule.OnParameterReconfiguredEventHandler OnParameterReconfigured
        {
            add { AddEventHandler(ref OnParameterReconfiguredEvent, value); }
            remove { RemoveEventHandler(ref OnParameterReconfiguredEvent, value); }
        }

        public event IBase_GuiModule.OnParameterStateChangedEventHandler OnParameterStateChanged
        {
            add { AddEventHandler(ref OnParameterStateChangedEvent, value); }
            remove { RemoveEventHandler(ref OnParameterStateChangedEvent, value); }
        }

        public event IBase_GuiModule.OnParameterValueChangedEventHandler OnParameterValueChanged
        {
            add { AddEventHandler(ref OnParameterValueChangedEvent, value); }
            remove { RemoveEventHandler(ref OnParameterValueChangedEvent, value); }
        }

        public event IBase_GuiModule.OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGui
        {
            add { AddEventHandler(ref OnParameterValueChangedByGuiEvent, value); }
            remove { RemoveEventHandler(ref OnParameterValueChangedByGuiEvent, value); }
        }

        public event IBase_GuiModule.OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpec
        {
            add { AddEventHandler(ref OnParameterValueChangedBySpecEvent, value); }
            remove { RemoveEventHandler(ref OnParameterValueChangedBySpecEvent, value); }
        }

        /// <summary>
        /// Adds a handler without taking a lock. It combines the last seen list with the new
        /// handler and publishes the result only if the field still holds that list. If another
        /// thread swapped in a different list meanwhile, CompareExchange returns that list and the
        /// loop retries on top of it. Combining with a null field yields the handler alone.
        /// </summary>
        private static void AddEventHandler<T>(ref T field, T value) where T : class
        {
            T current = field;
            T previous;
            do
            {
                previous = current;
                // Delegate.Combine builds a new invocation list and leaves the old one untouched,
                // so a reader holding the old reference keeps a consistent snapshot.
                T combined = (T)(object)Delegate.Combine((Delegate)(object)previous, (Delegate)(object)value);
                // The loop ends only when the exchange found exactly the list it started from,
                // compared by reference.
                current = Interlocked.CompareExchange(ref field, combined, previous);
            } while ((object)current != (object)previous);
        }

        /// <summary>
        /// Mirrors AddEventHandler. Removing the last handler leaves the field null, which the null
        /// checks in the CallbackParameter_ methods rely on. Removing a handler that was never
        /// added leaves the list as it was.
        /// </summary>
        private static void RemoveEventHandler<T>(ref T field, T value) where T : class
        {
            T current = field;
            T previous;
            do
            {
                previous = current;
                T reduced = (T)(object)Delegate.Remove((Delegate)(object)previous, (Delegate)(object)value);
                current = Interlocked.CompareExchange(ref field, reduced, previous);
            } while ((object)current != (object)previous);
        }

        /// <summary>
        /// Channels keyed by channel id. The field stays null until LoadChannels first runs, and
        /// several members test for null instead of loading.
        /// </summary>
        private IndexedDictionary<IBase_SpecChannel> mSpecChannels;
        private CBase_Station mStation;
        private ISpec_ImExport mImExport;
        private string m_Id;
        private string mImage;
        /// <summary>
        /// Text index of the module name. When it is not positive, the name property returns
        /// mNameForced instead.
        /// </summary>
        private int mNameIdx;
        private string mNameForced;
        /// <summary>
        /// Language number that selects the Text_&lt;n&gt; columns. It starts at 7, the same value
        /// as DEFAULT_LANGUAGE.
        /// </summary>
        private int mLanguageId;
        public Connection mDB;
        private string mType;
        private int mTypeIdx;
        private CBase_Environment _mEnvironment;
        private string mSourcePath;
        private string mMainValueString;
        private IBase_GuiParameter mMainValueParameter;
        private tBaseFdtDeviceTypeInfo mFdtDeviceTypeInfo;
        private bool mScriptAccess;
        private IndexedDictionary<Recordset> mRecordsetCache;
        private IndexedDictionary<object> mDescCollection;
        private string mDBVersion;
        private int mModelVersionIndex;
        private IndexedDictionary<CEnumCacheItem> mEnumCache;
        /// <summary>
        /// Maps a TEXT_IDX, as a string, to its text in the language stamped in mTextCacheLanguage.
        /// </summary>
        private IndexedDictionary<string> mTextCache;
        private int mTextCacheLanguage;
        private IndexedDictionary<string> mFileCache;
        private int mFileCacheLanguage;
        private bool _IsCloned;
        private string _TagInfo;
        /// <summary>
        /// Managed id of the constructing thread, used only to build the default TagInfo.
        /// </summary>
        private int _OwnerThreadId;
        private StaSynchronizationContext _SyncContext;
        /// <summary>
        /// True only when the constructor created the synchronization context itself. Dispose
        /// disposes the context only in that case.
        /// </summary>
        private bool _OwnsSyncContext;
        private IndexedDictionary<object> _CacheDynamicScripts;
        private IndexedDictionary<object> _CacheStaticScripts;
        /// <summary>
        /// While true, ClearCacheDynSripts leaves the dynamic script cache untouched. SetModuleData
        /// sets it for the length of a bulk write.
        /// </summary>
        private bool _CacheControl;
        private bool _IsDisposed;
        /// <summary>
        /// Set while LoadChannels is filling mSpecChannels. A nested call made during channel
        /// configuration then returns at once instead of starting a second load.
        /// </summary>
        private bool _channelsLoading;

        /// <summary>
        /// Column suffix used when the current language's text column is missing or null.
        /// </summary>
        private const int DEFAULT_LANGUAGE = 7;
        private static readonly ILog log = LogManager.GetLogger(typeof(CBase_Module));

        /// <summary>
        /// Setting this property moves the Changed subscription from the old environment to the new
        /// one, so only the current environment calls mEnvironment_Changed. The setter is
        /// synchronized on the instance, so two concurrent assignments run one after the other.
        /// </summary>
        private CBase_Environment mEnvironment
        {
            get
            {
                return _mEnvironment;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // The same method group is used for both removal and addition. Delegate equality
                // compares target and method, so the removal matches the earlier subscription.
                CBase_Environment.ChangedEventHandler eh = mEnvironment_Changed;

                CBase_Environment temp = _mEnvironment;
                if (temp != null)
                {
                    temp.Changed -= eh;
                }
                _mEnvironment = value;
                temp = _mEnvironment;
                if (temp != null)
                {
                    temp.Changed += eh;
                }
            }
        }

        /// <summary>
        /// Does nothing while CacheDynStop is set. This lets a batch of writes put off clearing
        /// until the batch ends.
        /// </summary>
        internal void ClearCacheDynSripts()
        {
            if (!CacheDynStop)
            {
                _CacheDynamicScripts.Clear();
            }
        }

        /// <summary>
        /// Unlike the dynamic cache, the static cache is cleared whatever CacheDynStop says.
        /// </summary>
        internal void ClearCacheStatSripts()
        {
            _CacheStaticScripts.Clear();
        }

        internal bool CacheDynStop
        {
            get
            {
                return _CacheControl;
            }
            set
            {
                _CacheControl = value;
            }
        }

        internal IndexedDictionary<object> CacheDynamicScripts
        {
            get
            {
                return _CacheDynamicScripts;
            }
        }

        internal IndexedDictionary<object> CacheStaticScripts
        {
            get
            {
                return _CacheStaticScripts;
            }
        }

        /// <summary>
        /// Starts as "Thread no. N" from the constructor; otherwise free text set by callers.
        /// </summary>
        public string TagInfo
        {
            get
            {
                CheckDataModelDisposed();
                return _TagInfo;
            }
            set
            {
                CheckDataModelDisposed();
                _TagInfo = value;
            }
        }

        /// <summary>
        /// The context handed to every channel that LoadChannels creates, and shared with modules
        /// made by Clone and CloneType.
        /// </summary>
        public StaSynchronizationContext SyncContext
        {
            get
            {
                return _SyncContext;
            }
        }

        /// <summary>
        /// Returns the folder that holds the source file, for example C:\models for
        /// C:\models\app.db. The result is an empty string when no source path is set or the lookup
        /// throws.
        /// </summary>
        public string GetDBPath()
        {
            CheckDataModelDisposed();
            if (!string.IsNullOrEmpty(mSourcePath))
            {
                try
                {
                    string temp = Directory.GetParent(mSourcePath).FullName;
                    // If the folder ends in a backslash and a dot, those two characters are cut,
                    // so C:\models\. becomes C:\models.
                    if (Strings.Right(temp, 2) == @"\" + ".")
                    {
                        temp = Strings.Left(temp, Strings.Len(temp) - 2);
                    }
                    return temp;
                }
                catch (Exception ex)
                {
                    log.Error("An error occured! " + Information.Err().Description);
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Calls GetDBVersion before reading mModelVersionIndex, which the constructor sets to 0.
        /// </summary>
        public int GetModelVersionIndex()
        {
            CheckDataModelDisposed();
            GetDBVersion();
            return mModelVersionIndex;
        }

        /// <summary>
        /// True only for modules created by Clone.
        /// </summary>
        public bool IsCloned
        {
            get
            {
                CheckDataModelDisposed();
                return _IsCloned;
            }
        }

        /// <summary>
        /// Gui and Spec both return this same instance, typed as the other interface.
        /// </summary>
        public IBase_GuiModule Gui
        {
            get
            {
                CheckDataModelDisposed();
                return this;
            }
        }

        public IBase_SpecModule Spec
        {
            get
            {
                CheckDataModelDisposed();
                return this;
            }
        }

        /// <summary>
        /// Wraps this module in a new CBase_Unload through its o field. Each call creates a new
        /// wrapper.
        /// </summary>
        public CBase_Unload GetUnloadPointer()
        {
            CheckDataModelDisposed();
            CBase_Unload cBase_Unload = new CBase_Unload();
            cBase_Unload.o = this;
            return cBase_Unload;
        }

        /// <summary>
        /// Forwards to GetModuleType2 with an empty third argument. The defaults -1 and "" are
        /// passed on unchanged.
        /// </summary>
        public object GetModuleType(int deviceTypeId = -1, string subDeviceType = "")
        {
            CheckDataModelDisposed();
            return GetModuleType2(deviceTypeId, subDeviceType, "");
        }

        public int GetLanguage()
        {
            CheckDataModelDisposed();
            return mLanguageId;
        }

        public string GetSourcePath()
        {
            CheckDataModelDisposed();
            return mSourcePath;
        }

        /// <summary>
        /// Lists the module type names from the ModuleTypes query and opens the database first when
        /// there is no connection yet. Each name is stored as both key and value. The result is
        /// null when the source path is empty or when reading fails. A failed open is only logged,
        /// and the read that follows then ends in the catch below, which returns null.
        /// </summary>
        public IndexedDictionary<string> Types
        {
            get
            {
                CheckDataModelDisposed();
                IndexedDictionary<string> _Types = null;
                if (mDB == null)
                {
                    if (mSourcePath == "")
                    {
                        log.Warn("Sourcepath is empty!" + mSourcePath);
                        return _Types;
                    }
                    else
                    {
                        // A path that starts with a dot is made relative to the executing
                        // assembly's folder. For example, .\db\x.mdb with the assembly in C:\app
                        // becomes C:\app\.\db\x.mdb. The field is overwritten, so later calls see
                        // the combined form.
                        if (Strings.Left(mSourcePath, 1) == ".")
                        {
                            mSourcePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + @"\" + mSourcePath;
                        }
                        try
                        {
                            bool _ignoreErr = false;
                            mDB = TempFileCopy.OpenDatabaseFile2("", mSourcePath, Conversions.ToString(_ignoreErr), true, ";PWD=<db-password>");
                        }
                        catch (Exception ex)
                        {
                            log.Error("Error occured while open the database! (" + mSourcePath + ")", ex);
                        }
                    }
                }
                
                Recordset rs = null;
                try
                {
                    rs = mDB.Execute("ModuleTypes");

                    _Types = new IndexedDictionary<string>();

                    rs.MoveFirst();
                    
                    // When the result has an enable column, only rows whose enable equals true are
                    // listed. Without that column, every row is listed.
                    if (Convert.ToBoolean(rs.Contains("enable")))
                    {
                        while (!rs.EOF)
                        {
                            if (Operators.ConditionalCompareObjectEqual(rs["enable"], true, false))
                            {
                                _Types.Add((rs["moduletype"]).ToString(), (rs["moduletype"]).ToString());
                            }
                            rs.MoveNext();
                        }
                    }
                    else
                    {
                        while (!rs.EOF)
                        {
                            _Types.Add((rs["moduletype"]).ToString(), (rs["moduletype"]).ToString());
                            rs.MoveNext();
                        }
                    }

                    return _Types;
                }
                catch (Exception ex)
                {
                    log.Error("Error occured getting the types!", ex);
                    _Types = null;
                    return _Types;
                }
                finally
                {
                    // Closes the recordset on both the success and the error return.
                    if (!Information.IsNothing(rs))
                    {
                        rs.Close();
                        rs = null;
                    }
                }
            }
        }

        internal string id
        {
            get
            {
                return m_Id;
            }
            set
            {
                m_Id = value;
            }
        }

        /// <summary>
        /// Hands this module's import/export handler, which may be null, to m. Both modules then
        /// refer to the same handler object.
        /// </summary>
        internal void CopyImExportTo(IBase_SpecModule m)
        {
            m.RegisterImExport(mImExport);
        }

        /// <summary>
        /// Reads the access levels together with their names in the current language. Each row
        /// yields a level value, a name and a password. The list is empty when the connection is
        /// not open, and a failing query is logged, so any rows read before the failure are all
        /// that is returned.
        /// </summary>
        public IEnumerable<AccessLevel> GetUserAccessLevels()
        {
            CheckDataModelDisposed();
            List<AccessLevel> passwords = new List<AccessLevel>();
            if (mDB.State == System.Data.ConnectionState.Open)
            {
                Recordset rec = null;
                try
                {
                    // The alias picks the Text_<language> column for mLanguageId, for example
                    // Text_7 while the language is 7. No fallback to another language is made
                    // here.
                    rec = mDB.Execute("SELECT [value], Text_" + Convert.ToString(mLanguageId) + " as LevelName,Password FROM ParameterAccess PA, Texts T WHERE PA.valuetext=T.TEXT_IDX");

                    if (rec != null)
                    {
                        while (!rec.EOF)
                        {
                            AccessLevel user = new AccessLevel();
                            user.cv = Convert.ToInt16(rec.get_Fields("value"));
                            user.LevelName = (rec["LevelName"]).ToString();
                            user.Password = (rec["Password"]).ToString();
                            passwords.Add(user);

                            rec.MoveNext();
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Error("Could not read the parameter access table!", ex);
                }
                finally
                {
                    if (!Information.IsNothing(rec))
                    {
                        rec.Close();
                        rec = null;
                    }
                }
            }
            else
            {
                log.Warn("Connection is not open!");
            }
            return passwords;
        }

        /// <summary>
        /// Returns the text for a TEXT_IDX in the current language. Index 0 and unknown indices
        /// give an empty string. The whole Texts table is read into mTextCache on the first call
        /// and again whenever mLanguageId differs from the stamped language.
        /// </summary>
        internal string GetTranslatedText(int idx)
        {
            if (idx != 0)
            {
                try
                {
                    if ((mTextCache == null) | (mTextCacheLanguage != mLanguageId))
                    {
                        mTextCache = new IndexedDictionary<string>();
                        Recordset rs = mDB.Execute("Texts");

                        rs.MoveFirst();
                        while (!rs.EOF)
                        {
                            object value;
                            try
                            {
                                // A column that does not exist throws, and the catch then reads
                                // the DEFAULT_LANGUAGE column instead.
                                value = rs[("Text_" + Conversions.ToString(mLanguageId))];
                            }
                            catch (Exception ex)
                            {
                                log.Warn("Text id not found, use default language...");
                                value = rs[("Text_" + Conversions.ToString(DEFAULT_LANGUAGE))];
                            }

                            try
                            {
                                // A null text falls back to the default language column and then
                                // to an empty string, so each row read gets a cache entry.
                                if (!Information.IsDBNull(value))
                                {
                                    mTextCache.Add(Conversions.ToString(value), Conversions.ToString(rs["TEXT_IDX"]));
                                }
                                else
                                {
                                    value = rs[("Text_" + Conversions.ToString(DEFAULT_LANGUAGE))];
                                    if (!Information.IsDBNull(value))
                                    {
                                        mTextCache.Add(Conversions.ToString(value), Conversions.ToString(rs["TEXT_IDX"]));
                                    }
                                    else
                                    {
                                        mTextCache.Add("", Conversions.ToString(rs["TEXT_IDX"]));
                                    }
                                }
                                rs.MoveNext();
                            }
                            catch (Exception ex)
                            {
                                // A failure while adding a row ends the call with an empty string
                                // and leaves mTextCacheLanguage unchanged.
                                return string.Empty;
                            }
                        }

                        rs.Close();
                        rs = null;
                        // The language is stamped only after every row has been read.
                        mTextCacheLanguage = mLanguageId;
                    }
                }
                catch (Exception ex)
                {
                    log.Error("Error occured!", ex);

                }
                try
                {
                    // Looks the entry up by the index as a string, so idx 42 reads key "42". A
                    // missing key throws and is logged.
                    return mTextCache[Conversions.ToString(idx)];
                }
                catch (Exception ex)
                {
                    log.Error("(" + Conversions.ToString(idx) + "): Entry in table 'Texts' not found!", ex);
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// When scriptAccess is false, it repeats dependency passes until a pass changes nothing,
        /// then runs CheckConsistency and returns without reaching the station. When scriptAccess
        /// is true, or turns true during a pass, the loop ends and the station's UpdateDependencies
        /// runs. Both paths return false.
        /// </summary>
        internal bool UpdateDependencies()
        {
            while (!scriptAccess)
            {
                if (!UpdateDependenciesOneTime())
                {
                    CheckConsistency();
                    return false;
                }
            }
            mStation.UpdateDependencies();
            return false;
        }

        /// <summary>
        /// Runs one pass over the loaded channels and returns true if any channel reported a
        /// change. Every channel is visited, even after one has reported true. With no channels
        /// loaded it returns false, which ends the loop in UpdateDependencies at once.
        /// </summary>
        internal bool UpdateDependenciesOneTime()
        {
            if (mSpecChannels == null)
            {
                return false;
            }

            bool bValModified = false;
            var en = mSpecChannels.GetEnumerator();
            while (en.MoveNext())
            {
                // The cast relies on the collection holding CBase_Channel instances, which is what
                // LoadChannels adds.
                if (((CBase_Channel)en.Current).UpdateDependenciesOneTime())
                {
                    bValModified = true;
                }
            }
            return bValModified;
        }

        /// <summary>
        /// Offers the changed parameter to the registered import/export handler, if there is one,
        /// and then recomputes dependencies. UpdateDependencies runs whichever way
        /// DoReImportParameter answers.
        /// </summary>
        internal void DistributeValue(IBase_SpecParameter pModified)
        {
            if (mImExport != null)
            {
                if (!mImExport.DoReImportParameter(pModified))
                {
                    UpdateDependencies();
                    return;
                }
                UpdateDependencies();
            }
            else
            {
                UpdateDependencies();
            }
        }

        internal CBase_Station station
        {
            get
            {
                return mStation;
            }
            set
            {
                mStation = value;
            }
        }

        internal Connection database()
        {
            return mDB;
        }

        internal int idx()
        {
            return mTypeIdx;
        }

        /// <summary>
        /// Asks each loaded channel to check itself and returns false if any check fails. All
        /// channels are checked even after a failure. When no channels are loaded, the module
        /// counts as consistent.
        /// </summary>
        internal bool CheckConsistency()
        {
            if (mSpecChannels == null)
            {
                return true;
            }

            bool bOk = true;
            var en = mSpecChannels.GetEnumerator();
            while (en.MoveNext())
            {
                if (!((CBase_Channel)en.Current).CheckConsistency())
                {
                    bOk = false;
                }
            }
            return bOk;
        }

        internal bool scriptAccess
        {
            get
            {
                return mScriptAccess;
            }
            set
            {
                mScriptAccess = value;
            }
        }


        /// <summary>
        /// syncContext is taken by ref. If it is null, a new context is created and owned by this
        /// module; otherwise the caller's context is shared and is not disposed here. The
        /// environment is assigned through the mEnvironment setter, so the module is subscribed to
        /// Changed from construction onward.
        /// </summary>
        public CBase_Module(ref StaSynchronizationContext syncContext)
        {
            m_Id = "";
            mImage = "";
            mLanguageId = 7;
            mNameForced = "";
            mType = "";
            mSourcePath = "";
            mMainValueString = "";
            mDBVersion = "";

            mEnvironment = new CBase_Environment();

            _OwnerThreadId = Thread.CurrentThread.ManagedThreadId;
            _TagInfo = "Thread no. " + _OwnerThreadId.ToString();
            if (Information.IsNothing(syncContext))
            {
                _SyncContext = new StaSynchronizationContext();
                _OwnsSyncContext = true;
            }
            else
            {
                _SyncContext = syncContext;
            }

            _CacheDynamicScripts = new IndexedDictionary<object>();
            _CacheStaticScripts = new IndexedDictionary<object>();

            mModelVersionIndex = 0;
        }

        /// <summary>
        /// Returns the whole file contents, or an empty string when opening or reading fails.
        /// </summary>
        private string LoadStringFromFile(string sFilename)
        {
            try
            {
                StreamReader reader = new StreamReader(sFilename);
                string content = reader.ReadToEnd();
                reader.Close();
                return content;
            }
            catch (Exception ex)
            {
                log.Error("LoadStringFromFile(" + sFilename + ") failed!");
                return string.Empty;
            }
        }

        /// <summary>
        /// Loads the channels of this module type, ordered by the order column, and configures each
        /// channel and loads its groups before moving to the next row. It returns true at once when
        /// channels already exist or a load is under way, so a call from inside channel
        /// configuration sees the collection as it is being built. An empty result also returns
        /// true but leaves Count at 0, so the next call queries again.
        /// </summary>
        private bool LoadChannels()
        {
            if ((mSpecChannels != null && mSpecChannels.Count > 0) | _channelsLoading)
            {
                return true;
            }

            Recordset rs = null;
            try
            {
                _channelsLoading = true;
                // A new collection replaces the previous one, so a reload after an empty result
                // starts from nothing.
                mSpecChannels = new IndexedDictionary<IBase_SpecChannel>();
                rs = mDB.Execute("SELECT * FROM Channels WHERE ModuleType = " + Conversions.ToString(mTypeIdx) + " ORDER BY [order]");
            }
            catch (Exception ex)
            {
                _channelsLoading = false;
                log.Error("An error occured while reading the channels!", ex);
                return false;
            }

            try
            {
                if (!rs.EOF)
                {
                    rs.MoveFirst();
                    while (!rs.EOF)
                    {
                        CBase_Channel channel = new CBase_Channel(_SyncContext);
                        channel.Config(this, rs);
                        // Channels are keyed by their own id, which Clone and SetModuleData use to
                        // find them.
                        mSpecChannels.Add(channel, channel.id);
                        channel.LoadGroups();
                        rs.MoveNext();
                    }
                }
                rs.Close();
                rs = null;
                _channelsLoading = false;
                return true;
            }
            catch (Exception ex)
            {
                // On a configuration error, the channels added so far stay in mSpecChannels and
                // false is returned.
                _channelsLoading = false;
                log.Error("An error occured while configuring the channels!", ex);
                if (!Information.IsNothing(rs))
                {
                    rs.Close();
                    rs = null;
                }
                return false;
            }
        }

        /// <summary>
        /// Reads the authentification entry of the description collection. A missing entry or a
        /// value that cannot be converted gives false.
        /// </summary>
        public bool authentification
        {
            get
            {
                CheckDataModelDisposed();
                try
                {
                    return Conversions.ToBoolean(mDescCollection["authentification"]);
                }
                catch (Exception ex)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Null when loading fails, so callers that iterate the result must check for null.
        /// </summary>
        public IndexedDictionary<IBase_SpecChannel> channels
        {
            get
            {
                CheckDataModelDisposed();
                if (LoadChannels())
                {
                    return mSpecChannels;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Works only on channels already loaded; nothing is loaded just to clear flags. SetUnknown
        /// below behaves the same way.
        /// </summary>
        public void ClearModified(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            if (mSpecChannels != null)
            {
                foreach (IBase_SpecChannel _channel in mSpecChannels)
                {
                    ((IBase_GuiChannel)_channel).ClearModified(kind);
                }
            }
        }

        public string description
        {
            get
            {
                CheckDataModelDisposed();
                try
                {
                    // A null or missing description index becomes 0, and GetTranslatedText returns
                    // an empty string for 0.
                    return GetTranslatedText(Conversions.ToInteger(ModelHelper.TolerateNull(mDescCollection["description"], 0)));
                }
                catch (Exception ex)
                {
                    return string.Empty;
                }
            }
        }

        string IBase_GuiModule.id
        {
            get
            {
                CheckDataModelDisposed();
                return m_Id;
            }
        }

        public string image
        {
            get
            {
                CheckDataModelDisposed();
                return mImage;
            }
        }

        /// <summary>
        /// Loads the channels first, so the lock reaches every channel of the type.
        /// </summary>
        public void LockDataset(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            if (LoadChannels())
            {
                foreach (IBase_SpecChannel _channel in mSpecChannels)
                {
                    ((IBase_GuiChannel)_channel).LockDataset(kind);
                }
            }
        }

        public void SetUnknown(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            if (mSpecChannels != null)
            {
                foreach (IBase_SpecChannel _channel in mSpecChannels)
                {
                    ((IBase_GuiChannel)_channel).SetUnknown(kind);
                }
            }
        }

        public void ClearUnknown(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            if (LoadChannels())
            {
                foreach (IBase_SpecChannel _channel in mSpecChannels)
                {
                    ((IBase_GuiChannel)_channel).ClearUnknown(kind);
                }
            }
        }

        /// <summary>
        /// Returns true as soon as one loaded channel is unknown for the kind. If no channels are
        /// loaded, the module counts as unknown.
        /// </summary>
        public bool unknown(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            if (mSpecChannels != null)
            {
                foreach (IBase_SpecChannel _channel in mSpecChannels)
                {
                    if (((IBase_GuiChannel)_channel).unknown(kind))
                    {
                        return true;
                    }
                }
            }
            else
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A positive mNameIdx selects the translated name; otherwise mNameForced is returned,
        /// which may be empty.
        /// </summary>
        public string name
        {
            get
            {
                CheckDataModelDisposed();
                if (mNameIdx > 0)
                {
                    return GetTranslatedText(mNameIdx);
                }
                else
                {
                    return mNameForced;
                }
            }
        }

        public CBase_Module get_Base()
        {
            CheckDataModelDisposed();
            return this;
        }

        IBase_SpecModule IBase_GuiModule.Spec
        {
            get
            {
                CheckDataModelDisposed();
                return this;
            }
        }

        IBase_GuiStation IBase_GuiModule.station
        {
            get
            {
                CheckDataModelDisposed();
                return mStation;
            }
        }

        public void UnlockDataset(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            if (LoadChannels())
            {
                foreach (IBase_SpecChannel _channel in mSpecChannels)
                {
                    ((IBase_GuiChannel)_channel).UnlockDataset(kind);
                }
            }
        }

        public void ResetValue(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            if (LoadChannels())
            {
                foreach (IBase_SpecChannel _channel in mSpecChannels)
                {
                    ((IBase_GuiChannel)_channel).ResetValue(kind);
                }
            }
        }

        /// <summary>
        /// The event field is copied into a local before the null check, so a handler removed
        /// concurrently cannot turn the call into a null invocation. The other CallbackParameter_
        /// methods follow the same pattern.
        /// </summary>
        internal void CallbackParameter_OnParameterConfigStateChanged(IBase_GuiParameter p)
        {
            IBase_GuiModule.OnParameterConfigStateChangedEventHandler eh = this.OnParameterConfigStateChangedEvent;
            if (eh != null)
            {
                eh(p);
            }
        }

        internal void CallbackParameter_OnParameterReconfigured(IBase_GuiParameter p)
        {
            IBase_GuiModule.OnParameterReconfiguredEventHandler eh = this.OnParameterReconfiguredEvent;
            if (eh != null)
            {
                eh(p);
            }
        }

        internal void CallbackParameter_OnParameterStateChanged(IBase_GuiParameter p)
        {
            IBase_GuiModule.OnParameterStateChangedEventHandler eh = this.OnParameterStateChangedEvent;
            if (eh != null)
            {
                eh(p);
            }
        }

        internal void CallbackParameter_OnParameterValueChanged(IBase_GuiParameter p)
        {
            IBase_GuiModule.OnParameterValueChangedEventHandler eh = this.OnParameterValueChangedEvent;
            if (eh != null)
            {
                eh(p);
            }
        }

        internal void CallbackParameter_OnParameterValueChangedByGui(IBase_GuiParameter p)
        {
            IBase_GuiModule.OnParameterValueChangedByGuiEventHandler eh = this.OnParameterValueChangedByGuiEvent;
            if (eh != null)
            {
                eh(p);
            }
        }

        internal void CallbackParameter_OnParameterValueChangedBySpec(IBase_GuiParameter p)
        {
            IBase_GuiModule.OnParameterValueChangedBySpecEventHandler eh = this.OnParameterValueChangedBySpecEvent;
            if (eh != null)
            {
                eh(p);
            }
        }

        CBase_Module IBase_SpecModule.Base
        {
            get
            {
                CheckDataModelDisposed();
                return this;
            }
        }

        /// <summary>
        /// Creates a new module of the same type, source and language on the shared synchronization
        /// context. Values, environment and import/export handler are not copied, and unlike Clone
        /// the result is not marked as cloned.
        /// </summary>
        public IBase_SpecModule CloneType()
        {
            CheckDataModelDisposed();
            CBase_Module module = new CBase_Module(ref _SyncContext);

            module.SetSourcePath(mSourcePath);
            // The language passes through a string and back, which yields the same number, for
            // example 7, "7", 7.
            module.SetLanguage(Conversions.ToInteger(Conversions.ToString(mLanguageId)));
            module.Load(mType, m_Id, mNameForced, true);

            return module;
        }

        /// <summary>
        /// Exposes mDescCollection itself, so changes made through it affect authentification and
        /// description.
        /// </summary>
        public Dictionary<string, object> desc
        {
            get
            {
                CheckDataModelDisposed();
                return mDescCollection;
            }
        }

        public CBase_Environment Environment
        {
            get
            {
                CheckDataModelDisposed();
                return mEnvironment;
            }
        }

        public tBaseFdtDeviceTypeInfo fdtDeviceTypeInformation
        {
            get
            {
                CheckDataModelDisposed();
                return mFdtDeviceTypeInfo;
            }
        }

        IBase_GuiModule IBase_SpecModule.Gui
        {
            get
            {
                CheckDataModelDisposed();
                return this;
            }
        }

        /// <summary>
        /// Maps the enum through ModelHelper.ParamKind_enum2db to a Kinds IDX and returns that
        /// row's KindId, or an empty string when no row matches.
        /// </summary>
        public string ParameterKindToString(eParameterKind eValue)
        {
            CheckDataModelDisposed();
            string pstrValue = "";
            Recordset rec = mDB.Execute("Select KindId from Kinds where IDX=" + Conversions.ToString(ModelHelper.ParamKind_enum2db(eValue)));
            if (!rec.EOF)
            {
                pstrValue = Conversions.ToString(rec["KindId"]);
            }
            rec.Close();
            rec = null;
            return pstrValue;
        }

        string IBase_SpecModule.id
        {
            get
            {
                CheckDataModelDisposed();
                return m_Id;
            }
        }

        IndexedDictionary<IBase_SpecChannel> IBase_SpecModule.channels
        {
            get
            {
                CheckDataModelDisposed();
                IndexedDictionary<IBase_SpecChannel> result = null;
                if (LoadChannels())
                {
                    result = mSpecChannels;
                }
                return result;
            }
        }

        /// <summary>
        /// Builds a copy that shares this module's synchronization context and import/export
        /// handler, loads the same type, and copies the environment and each parameter's realvalue.
        /// It clears the modified flags so the copied values do not read as edits, then updates
        /// dependencies. Any failure unloads the partial copy and returns null.
        /// </summary>
        public IBase_SpecModule Clone()
        {
            CheckDataModelDisposed();
            CBase_Module clone = new CBase_Module(ref _SyncContext);

            clone._IsCloned = true;
            try
            {
                clone.SetSourcePath(mSourcePath);
                clone.SetLanguage(Conversions.ToInteger(Conversions.ToString(mLanguageId)));
                clone.Load(mType, m_Id, mNameForced, true);

                mEnvironment.CopyTo(clone.Spec.Environment);
                CopyImExportTo(clone.Spec);

                // Copy values
                if (mSpecChannels != null)
                {
                    foreach (IBase_SpecChannel channel in clone.Spec.channels)
                    {
                        // Each clone parameter is matched by channel, group and parameter id. An
                        // id missing on this side throws and ends in the catch. Values are copied
                        // only when this module has loaded its channels; otherwise the clone keeps
                        // the values that Load gave it.
                        IBase_SpecChannel refChannel = mSpecChannels[channel.id];
                        foreach (IBase_SpecGroup group in channel.groups)
                        {
                            IBase_SpecGroup refGroup = refChannel.groups[group.id];
                            foreach (IBase_SpecParameter parameter in group.parameters)
                            {
                                IBase_SpecParameter refParameter = refGroup.parameters[parameter.id];
                                parameter.realvalue = refParameter.realvalue;
                                ((IBase_GuiParameter)parameter).ClearModified();
                            }
                        }
                    }
                }

                // Runs after all values are in place, so dependent parameters are computed from
                // the copied values.
                clone.Spec.UpdateDependencies();
                return clone;
            }
            catch (Exception ex)
            {
                log.Error("An error occured during clone! ", ex);
                clone.Unload();
                return null;
            }
        }

        public bool IBase_SpecModule_Compare(IBase_SpecModule @ref, eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            return Compare(@ref, kind);
        }

        /// <summary>
        /// The explicit interface members route through the public IBase_SpecModule_ methods, which
        /// add the disposal check.
        /// </summary>
        bool IBase_SpecModule.Compare(IBase_SpecModule @ref, eParameterKind kind)
        {
            return this.IBase_SpecModule_Compare(@ref, kind);
        }

        public void IBase_SpecModule_CheckConsistency()
        {
            CheckDataModelDisposed();
            CheckConsistency();
        }

        void IBase_SpecModule.CheckConsistency()
        {
            this.IBase_SpecModule_CheckConsistency();
        }

        bool IBase_SpecModule.scriptAccess
        {
            get
            {
                CheckDataModelDisposed();
                return mScriptAccess;
            }
        }

        public void IBase_SpecModule_Unload()
        {
            CheckDataModelDisposed();
            Unload();
        }

        void IBase_SpecModule.Unload()
        {
            this.IBase_SpecModule_Unload();
        }

        public void IBase_SpecModule_UpdateDependencies()
        {
            CheckDataModelDisposed();
            UpdateDependencies();
        }

        void IBase_SpecModule.UpdateDependencies()
        {
            this.IBase_SpecModule_UpdateDependencies();
        }

        /// <summary>
        /// Returns false when no handler is registered. exportdata reaches the handler by ref, but
        /// it is a by-value parameter here, so an object the handler assigns to it is not passed
        /// back to the caller.
        /// </summary>
        public bool Export(object exportdata, object sourceId)
        {
            CheckDataModelDisposed();
            if (mImExport == null)
            {
                return false;
            }
            return mImExport.DoExport(this, ref exportdata, sourceId);
        }

        /// <summary>
        /// Replaces any earlier handler. Passing null turns import/export off: Export then returns
        /// false and DistributeValue only updates dependencies.
        /// </summary>
        public void RegisterImExport(ISpec_ImExport cb)
        {
            CheckDataModelDisposed();
            mImExport = cb;
        }

        IBase_SpecStation IBase_SpecModule.station
        {
            get
            {
                CheckDataModelDisposed();
                return mStation;
            }
        }

        /// <summary>
        /// Collects the storage value of each parameter whose kind shares a bit with the mask,
        /// keyed by GetFullPath. Channels are loaded through the channels property. If that gives
        /// null or a parameter access throws, the error is logged and null is returned.
        /// </summary>
        public IndexedDictionary<string> GetModelData(eParameterKind kind)
        {
            CheckDataModelDisposed();
            try
            {
                IndexedDictionary<string> dict = new IndexedDictionary<string>();

                foreach (IBase_SpecChannel channel in channels)
                {
                    foreach (IBase_SpecGroup group in channel.groups)
                    {
                        foreach (IBase_SpecParameter parameter in group.parameters)
                        {
                            // A bitwise test, so a mask that combines two kinds matches parameters
                            // of either kind.
                            if ((parameter.kind & kind) != 0)
                            {
                                string sKey = parameter.GetFullPath();
                                dict.Add(parameter.realvalueForStorage, sKey);
                            }
                        }
                    }

                }
                return dict;
            }
            catch (Exception ex)
            {
                log.Error("An error occured!", ex);
                return null;
            }
        }

        /// <summary>
        /// Writes the values in dict. Each key is split at semicolons into channel, group and
        /// parameter id, for example "Ch1;Grp2;Par3". With bNotModified, parameters marked modified
        /// are skipped with a warning; otherwise keys naming a missing channel, group or parameter
        /// are skipped with a warning. Clearing of the dynamic script cache is held off during the
        /// loop and done once at the end, also after an error.
        /// </summary>
        public void SetModuleData(eParameterKind kind, IndexedDictionary<string> dict, bool bNotModified = false)
        {
            CheckDataModelDisposed();
            try
            {
                int i = 0;

                CacheDynStop = true;
                foreach (KeyValuePair<string, string> kvp in dict.Kvp)
                {
                    // A key with fewer than three parts makes token[1] or token[2] throw, which
                    // ends the loop in the catch.
                    string[] token = Strings.Split(kvp.Key, ";", -1, CompareMethod.Binary);
                    if (bNotModified)
                    {
                        // On this path an unknown key throws and ends the loop in the catch;
                        // values already written stay written.
                        if (!Spec.channels[token[0]].groups[token[1]].parameters[token[2]].Gui.modified)
                        {
                            Spec.channels[token[0]].groups[token[1]].parameters[token[2]].realvalueForStorage = kvp.Value;
                        }
                        else
                        {
                            log.Warn("Not set: " + kvp.Key);
                        }
                    }
                    else
                    {
                        if ((Spec.channels.ContainsKey(token[0]) && Spec.channels[token[0]].groups.ContainsKey(token[1]) && Spec.channels[token[0]].groups[token[1]].parameters.ContainsKey(token[2])))
                        {
                            Spec.channels[token[0]].groups[token[1]].parameters[token[2]].realvalueForStorage = kvp.Value;
                        }
                        else
                        {
                            log.Warn("IBase_SpecModule_SetModuleData Key not exist:" + token[0] + ";" + token[1] + ";" + token[2]);
                        }
                    }
                    i = checked(i + 1);
                }
                CacheDynStop = false;
                ClearCacheDynSripts();
            }
            catch (Exception ex)
            {
                log.Error("An error occured!", ex);
                CacheDynStop = false;
                ClearCacheDynSripts();
            }
        }

        /// <summary>
        /// Becomes true once Dispose has run with disposing true.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return _IsDisposed;
            }
        }
        private void CheckDataModelDisposed()
        {
        }


        #region IDisposable Support
        /// <summary>
        /// Unsubscribes from the environment on every call. Everything else runs only the first
        /// time, with disposing true. Unload runs before a synchronization context this module created is disposed. A
        /// failure there is logged, and the module is still marked disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            mEnvironment.Changed -= mEnvironment_Changed;
            if (!_IsDisposed)
            {
                if (disposing)
                {
                    Unload();
                    // The if governs the whole try/catch, so a context passed in by the caller is
                    // left running.
                    if (_OwnsSyncContext)
                    try
                    {
                        _SyncContext.Dispose();
                    }
                    catch (Exception ex)
                    {
                        log.Error("Could not dispose synchronization context!", ex);
                    }
                    _IsDisposed = true;

                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime that no finalizer needs to run for this object, because the
            // cleanup is already done.
            GC.SuppressFinalize(this);
        }
        #endregion

    }
}

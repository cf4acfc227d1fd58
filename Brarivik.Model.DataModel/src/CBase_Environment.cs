/*
 * Holds a keyed set of variables, remembers the order in which keys were first added, and raises
 * Changed whenever a write adds a key or alters a stored value. Reads and writes go through the
 * string indexer, which creates the storage on demand via CheckForExistingDictionaries. Unknown
 * keys read back as VariantType.Empty, and write errors are logged rather than thrown. CopyTo
 * clears a target environment and replays every recorded key into it through the target's indexer,
 * and Dispose empties and releases the storage.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Brarivik.Model.DataModel.DaoWrapper;
using Brarivik.Common.Logging;
using Environment = Brarivik.Model.DataModel.CBase_Environment;

namespace Brarivik.Model.DataModel
{
    /// <summary>
    /// Exposed to COM clients through an automatically generated dual interface.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class CBase_Environment : IDisposable
    {
        /// <summary>
        /// Used by the indexer setter to record the exceptions it swallows.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(CBase_Environment));

        /// <summary>
        /// Values by key; null before CheckForExistingDictionaries runs and again after Dispose.
        /// </summary>
        private IndexedDictionary<object> mEnvirVariables;
        /// <summary>
        /// Keys in first-insertion order; a key is appended only when it is new, so replacing a
        /// value keeps its position. CopyTo walks this list, so it must stay in step with the
        /// dictionary.
        /// </summary>
        private List<object> mEnvirVariableKeys;

        private bool disposedValue;

        /// <summary>
        /// Raised with the key and the new value; not raised by ClearVariables, or by a write that
        /// stores an equal value.
        /// </summary>
        public event ChangedEventHandler Changed;
        public delegate void ChangedEventHandler(string key, object value);
        /// <summary>
        /// Empties both collections without raising Changed.
        /// </summary>
        internal void ClearVariables()
        {
            CheckForExistingDictionaries();
            this.mEnvirVariables.Clear();
            mEnvirVariableKeys.Clear();
        }

        /// <summary>
        /// Queries the dictionary directly, without the on-demand creation the other members
        /// perform.
        /// </summary>
        public bool ContainsKey(string key)
        {
            return this.mEnvirVariables.ContainsKey(key);
        }

        /// <summary>
        /// Creates both collections together, and only when the dictionary is null, so neither
        /// exists without the other.
        /// </summary>
        private void CheckForExistingDictionaries()
        {
            if (Information.IsNothing(this.mEnvirVariables))
            {
                this.mEnvirVariables = new IndexedDictionary<object>();
                mEnvirVariableKeys = new List<object>();
            }
        }

        internal void CopyTo(Environment Env)
        {
            this.CheckForExistingDictionaries();
            // Any exception ends the copy silently, leaving the target with only the keys copied
            // so far.
            try
            {
                // Clearing first makes every copied key new to the target, so each is appended to
                // the target's key list in this object's order and raises the target's Changed.
                Env.ClearVariables();
                foreach (var key in this.mEnvirVariableKeys)
                    Env[Conversions.ToString(key)] = this.mEnvirVariables[Conversions.ToString(key)];
            }
            catch (Exception ex)
            {
            }
        }

        public void CopyContentsTo(Environment Env)
        {
            this.CopyTo(Env);
        }

        /// <summary>
        /// Other languages and COM see this indexer as a property named Variable.
        /// </summary>
        [IndexerName("Variable")]
        public object this[string key]
        {
            get
            {
                this.CheckForExistingDictionaries();
                object EnvironmentGet;
                // Missing keys yield VariantType.Empty rather than null, so callers can tell a
                // missing key from one holding null.
                object EnvironmentEntry = VariantType.Empty;
                try
                {
                    if (Information.IsNothing(this.mEnvirVariables))
                    {
                        EnvironmentGet = EnvironmentEntry;
                    }
                    else if (!this.mEnvirVariables.ContainsKey(key))
                    {
                        EnvironmentGet = EnvironmentEntry;
                    }
                    else
                    {
                        if (this.mEnvirVariables.ContainsKey(key))
                        {
                            EnvironmentEntry = this.mEnvirVariables[key];
                        }
                        else
                        {
                            EnvironmentEntry = string.Empty;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failed lookup also yields Empty.
                    EnvironmentGet = EnvironmentEntry;
                }
                EnvironmentGet = EnvironmentEntry;
                return EnvironmentGet;
            }
            set
            {
                try
                {
                    this.CheckForExistingDictionaries();
                    if (this.mEnvirVariables.ContainsKey(key))
                    {
                        // A stored null is handled apart because calling Equals on it would throw;
                        // writing null over null does nothing and raises no event.
                        if (Information.IsNothing(this.mEnvirVariables[key]))
                        {
                            if (!Information.IsNothing(value))
                            {
                                // Replacement is remove-then-add; the key list is left alone so
                                // the key keeps its place.
                                this.mEnvirVariables.Remove(key);
                                this.mEnvirVariables.Add(value, key);
                                var evt = this.Changed;
                                if (evt != null)
                                {
                                    evt(key, value);
                                }
                            }
                        }
                        else if (!this.mEnvirVariables[key].Equals(value))
                        {
                            // With 5 stored, writing 5 does nothing, writing 6 replaces it and
                            // raises Changed(key, 6), and writing null also replaces it because
                            // 5.Equals(null) is false.
                            this.mEnvirVariables.Remove(key);
                            this.mEnvirVariables.Add(value, key);
                            var evt = this.Changed;
                            if (evt != null)
                            {
                                evt(key, value);
                            }
                        }
                    }
                    else
                    {
                        this.mEnvirVariables.Add(value, key);
                        // Only new keys are recorded, keeping the list free of duplicates.
                        mEnvirVariableKeys.Add(key);
                        var evt = this.Changed;
                        if (evt != null)
                        {
                            evt(key, value);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The write is dropped and the caller is not told.
                    log.Error("An error occured in Environment settings!", ex);
                }
            }
        }

        public CBase_Environment()
        {
            this.CheckForExistingDictionaries();
        }

        public bool IsDisposed
        {
            get
            {
                return this.disposedValue;
            }
        }

        /// <summary>
        /// Only the disposing path releases the collections; later indexer calls recreate them
        /// through CheckForExistingDictionaries.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposedValue)
            {
                if (disposing)
                {
                    this.mEnvirVariables.Clear();
                    mEnvirVariables.Dispose();
                    mEnvirVariables = default;
                    mEnvirVariableKeys.Clear();
                    mEnvirVariableKeys = default;
                }
            }
            // Set on every call, so a second Dispose skips the cleanup.
            this.disposedValue = true;
        }
        #region " IDisposable Support "
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

    }
}

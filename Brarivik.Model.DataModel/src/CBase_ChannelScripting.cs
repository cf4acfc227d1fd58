/*
 * Runs VBScript expressions and statements through a ClearScript engine, with channel, group,
 * module, environment, config and text objects exposed to the scripts as host objects. The
 * constructor creates these objects first and then builds the engine through the shared
 * StaSynchronizationContext, registering helper functions and the objects under fixed script
 * names. SetModule and SetChannel refill the same registered objects, so they should be called
 * before running scripts that read the current module or channel. Evaluate and ExecuteScript queue
 * work on the engine's dispatcher and wait up to three seconds, going through the sync context
 * when the caller is not on the engine's thread; script errors and timeouts are logged rather than
 * thrown. Dispose releases the host objects, then collects garbage on the engine and disposes it
 * on its own thread.
 */
#pragma warning disable 0108 // new keyword hiding

using System;
using System.Dynamic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Threading;
using Microsoft.Win32;
using Brarivik.Common.Logging;
using Brarivik.Model.BaseLibrary.SyncContext;
using Brarivik.Model.BaseLibrary;
using Microsoft.ClearScript.Windows;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Brarivik.Model.DataModel
{
    #region "Classmembers"
    /// <summary>
    /// AutoDual makes COM generate a dual class interface from the public members of this class.
    /// </summary>
    [ComVisibleAttribute(true), ClassInterfaceAttribute(ClassInterfaceType.AutoDual)]
    public class CBase_ChannelScripting : IDisposable
    {
        /// <summary>
        /// Registered with the engine as "G"; SetChannel refills it with the channel's groups.
        /// </summary>
        private CBase_ScriptingGroups mGroups;
        /// <summary>
        /// Registered as "CH"; SetModule refills it with the module's channels.
        /// </summary>
        private CBase_ScriptingChannels mChannels;
        /// <summary>
        /// Registered as "ENV"; SetModule passes it the module's environment.
        /// </summary>
        private CBase_ScriptingEnvironment mEnvironment;
        /// <summary>
        /// Registered as "CONFCH"; SetChannel points it at the current channel.
        /// </summary>
        private CBase_ScriptingConfig mConfigChannel;
        /// <summary>
        /// Registered as "GETTEXT"; SetModule points it at the module, and Dispose clears that
        /// reference.
        /// </summary>
        private CBase_ScriptingTexts mTexts;
        /// <summary>
        /// Registered as "CONFM"; SetModule points it at the module.
        /// </summary>
        private CBase_ScriptingConfM mConfigModule;
        /// <summary>
        /// Created inside _SyncContext.Send, so its CheckAccess is true only on the sync context's
        /// thread. Dispose sets it back to null.
        /// </summary>
        private VBScriptEngine _SC;
        private bool disposedValue = false;
        /// <summary>
        /// Stored from the constructor argument. It is used whenever a caller is not on the
        /// engine's thread.
        /// </summary>
        private StaSynchronizationContext _SyncContext;
        private object _ResultOfScriptExecution = null;

        private static readonly ILog log = LogManager.GetLogger(typeof(CBase_ChannelScripting));
    
        #endregion

    #region "Classinterfaces"

    /// <summary>
    /// Updates the objects behind G and CONFCH in place, so scripts keep using the same names but
    /// now see this channel's data.
    /// </summary>
    internal void SetChannel(IBase_SpecChannel ch)
        {
            this.mGroups.SetData(ch.groups);
            this.mConfigChannel.SetChannel(ch);
        }

        /// <summary>
        /// Gives internal code the same groups instance that scripts reach as G.
        /// </summary>
        internal CBase_ScriptingGroups groups { get { return this.mGroups; } }

        /// <summary>
        /// Updates CH, ENV, CONFM and GETTEXT in place. The cast for mTexts throws
        /// InvalidCastException for an IBase_SpecModule that is not a CBase_Module, and by then the
        /// other three have already been switched.
        /// </summary>
        internal void SetModule(IBase_SpecModule modul)
        {
            this.mChannels.SetData(modul.channels);
            this.mEnvironment.SetEnvironment(modul.Environment);
            this.mConfigModule.SetModule(modul);
            this.mTexts.SetModule((CBase_Module)modul);
        }

        /// <summary>
        /// Forces an exhaustive engine collection on the engine's thread. When called from another
        /// thread, Send blocks until it finishes. Any exception is logged and not rethrown.
        /// </summary>
        public void CollectGarbage()
        {
            try
            {
                //Execute _SC.CollectGarbage in a thread-safe context
                if (this._SC.CheckAccess())
                {
                    this._SC.CollectGarbage(true);
                }
                else
                {
                    _SyncContext.Send(a =>
                    {
                        _SC.CollectGarbage(true);
                    }, null);

                }
            }
            catch (Exception ex)
            {
                log.Error(ex.Message);
            }
        }

        /// <summary>
        /// Returns the engine's value for the expression. It returns null when the script throws,
        /// times out, or the sync context call fails, so callers cannot tell a script result of
        /// null from a failure.
        /// </summary>
        internal object Evaluate(string script, bool ignoreError = false)
        {
            //Definitions for more useful return values
            //  TRUE could also be returned as a 1
            //  FALSE could also be returned as a 0
            object resultOfScriptExecution = null;

            #region "Optimize String"
            // Only the exact strings "0" and "1" take this shortcut and return booleans without
            // touching the engine. A value such as " 1" or "01" still goes to the engine.
            if (script == "0")
            {
                return false;
            }
            else if (script == "1")
            {
                return true;
            }
            else
            {
                #region "Linebreaks in script"
                // Every CR and LF is removed and nothing is put in its place. For example, "x =
                // 1\r\n+ 2" becomes "x = 1+ 2", and a line break between two words joins them.
                if (script.Contains("\r") | script.Contains("\r\n") | script.Contains("\n"))
                {
                    //Invalid Statement occure when Script contains IIf Statement without brakets around assingment of value
                    script = script.Replace("\r", "").Replace("\r\n", "").Replace("\n", "");
                }
                #endregion

                #region "Tilde in script"
                // Every "^^" is removed before evaluation, so "5^^+1" is evaluated as "5+1".
                if (script.Contains("^^"))
                {
                    //tilde is being used to signal, that it is calculated (or used to signal, that ist not calculated at all !)
                    script = script.Replace("^^", string.Empty);
                }
                #endregion

                #region "Dispatcher"

                //Resolve seldom problem with freezing GUI
                //  Prefer an awaitable model to achieve concurrency with scripts
                //  Put a limit on the execution time

                #region "CheckAccess"
                if (this._SC.CheckAccess())
                {
                    //Thread-conform, because Script is created within Thread
                    var dop = this._SC.Dispatcher.BeginInvoke(new System.Func<object>(() =>
                    {
                        try
                        {
                            // A script exception is caught here, so the operation completes with
                            // null instead of faulting the dispatcher.
                            return this._SC.Evaluate(script);
                        }
                        catch (Exception ex)
                        {
                            log.Error(String.Format("Error while evaluating script {0}", script), ex);
                            return null;
                        }
                    }), System.Windows.Threading.DispatcherPriority.Normal);
                    // Waits at most three seconds for the queued evaluation.
                    dop.Wait(new TimeSpan(0, 0, 0, 3));
                    // Result is still null if the operation has not completed, and also when the
                    // evaluation above caught an error.
                    resultOfScriptExecution = dop.Result;
                    // Completed is not listed, so a normal finish logs nothing. A timed-out
                    // operation is not aborted here. If it finishes later, its value does not come
                    // back, because the result was read right after the wait.
                    switch (dop.Status)
                    {
                        #region "Aborted"
                        // Still Executing after the wait means the script ran past the
                        // three-second limit. Aborted is reported the same way, as a timeout.
                        case DispatcherOperationStatus.Aborted:
                        case DispatcherOperationStatus.Executing:
                            {
                                log.Error("Timeout error occured when evaluating script (" + script + ")");
                                break;
                            }
                        #endregion
                        #region "Pending"
                        // Pending means the operation never started within the wait.
                        case DispatcherOperationStatus.Pending:
                            {
                                //Should never occur
                                log.Error("Dispatcher error of ScriptEngine occured!");
                                break;
                            }
                        #endregion
                    }
                    //
                    //Dispatcher: We dont have to close an dispatcher left by pattern...
                }
                else
                {

                    //Not Thread-conform, because Script is created somewhere within the UI
                    try
                    {
                        // The callback ignores its state argument and uses the captured script. It
                        // writes the captured local resultOfScriptExecution, so a value is only
                        // returned if the callback finishes before Send returns.
                        _SyncContext.Send(_script =>
                                    {
                                        // The same queue-and-wait pattern as above, now run from
                                        // the sync context's thread, where the engine's dispatcher
                                        // lives.
                                        var syncDop = this._SC.Dispatcher.BeginInvoke(new System.Func<object>(() =>
                                        {
                                            try
                                            {
                                                return this._SC.Evaluate(script);
                                            }
                                            catch (Exception ex)
                                            {
                                                log.Error("Error while evaluating the following script:");
                                                log.Error(String.Format("'{0}'", script), ex);
                                                return null;
                                            }
                                        }), DispatcherPriority.Normal);
                                        syncDop.Wait(new TimeSpan(0, 0, 0, 3));
                                        // Assigns the outer local through the closure. If the wait
                                        // ran out, this stays null.
                                        resultOfScriptExecution = syncDop.Result;
                                        switch (syncDop.Status)
                                        {
                                            case DispatcherOperationStatus.Aborted:
                                            case DispatcherOperationStatus.Executing:
                                                {
                                                    log.Error("Timeout error occured when evaluating script (" + script + ")");
                                                    break;
                                                }
                                            case DispatcherOperationStatus.Pending:
                                                {
                                                    log.Error("Dispatcher error of ScriptEngine occured!");
                                                    break;
                                                }
                                        }
                                    }, script, 3000);
                    }
                    catch (TimeoutException te)
                    {
                        // A timeout of the Send call itself ends here, and the method returns
                        // null.
                        log.Error("Timeout exception occured while evaulating the following script:");
                        log.Error(String.Format("Initial script: '{0}'", script),te);
                    }
                    catch (Exception ex)
                    {
                        // Any other failure of Send is logged, and null is returned.
                        log.Error("A common error occured while evaulating the following script:");
                        log.Error(String.Format("Initial script: '{0}'", script), ex);
                    }

                }

                #endregion
                #endregion
                // Null on every failure path. Otherwise it holds the engine's value, which can be
                // any type the script produced.
                return resultOfScriptExecution;
            }
            #endregion
        }

        /// <summary>
        /// Runs statements for their side effects and returns nothing. The ref parameter is never
        /// assigned, so the caller's string is unchanged.
        /// </summary>
        internal void ExecuteScript(ref string script)
        {
            // A ref parameter cannot be captured inside a lambda in C#, so the lambdas below use
            // this local copy instead.
            string executingscript = script;

            #region "Dispatcher"

            //Resolve seldom problem with freezing GUI
            //  Prefer an awaitable model to achieve concurrency with scripts
            //  Put a limit on the execution time

            #region "CheckAccess"
            if (this._SC.CheckAccess())
            {
                //Thread-conform
                var dop = this._SC.Dispatcher.BeginInvoke(new System.Action(() =>
                {
                    try
                    {
                        // Script exceptions are caught inside the operation, logged with the
                        // script text and full exception, and not rethrown.
                        this._SC.Execute(executingscript);
                    }
                    catch (Exception ex)
                    {
                        log.Error("ClearScript: Error occured!", ex);
                        log.Error(executingscript);
                        log.Error(ex.ToString());
                    }
                }), DispatcherPriority.Normal);
                // Waits at most three seconds. Unlike Evaluate, no result is read; only the status
                // is checked for logging.
                dop.Wait(new TimeSpan(0, 0, 0, 3));
                switch (dop.Status)
                {
                    // Aborted or Executing after the wait is logged as a timeout. Completed falls
                    // through without logging.
                    case DispatcherOperationStatus.Aborted:
                    case DispatcherOperationStatus.Executing:
                        {
                            log.Error(string.Format("Timeout error occured while executing script ({0})", script));
                            break;
                        }
                    case DispatcherOperationStatus.Pending:
                        {
                            //Should never occur
                            log.Error("Dispatcher error of ScriptEngine occured!");
                            break;
                        }
                }
                //
                //Dispatcher: We dont have to close an dispatcher left by pattern...
            }
            else
            {

                //Not Thread-conform, could be created somewhere within the UI
                try
                {
                    // Used when the caller is off the engine thread. Send runs the queue-and-wait
                    // on the sync context's thread.
                    _SyncContext.Send(_script =>
                    {
                        var syncDop = this._SC.Dispatcher.BeginInvoke(new System.Action(() =>
                        {
                            try
                            {
                                this._SC.Execute(executingscript);
                            }
                            catch (Exception ex)
                            {
                                log.Error("ClearScript: Error occured!", ex);
                                log.Error(executingscript);
                                log.Error(ex.ToString());
                            }
                        }), DispatcherPriority.Normal);
                        // The inner wait has the same three-second limit as the Send call around
                        // it.
                        syncDop.Wait(new TimeSpan(0, 0, 0, 3));
                        switch (syncDop.Status)
                        {
                            case DispatcherOperationStatus.Aborted:
                            case DispatcherOperationStatus.Executing:
                                {
                                    log.Error(string.Format("Timeout error occured while executing script ({0})", executingscript));
                                    break;
                                }
                            case DispatcherOperationStatus.Pending:
                                {
                                    log.Error("Dispatcher error of ScriptEngine occured!");
                                    break;
                                }
                        }
                    }, script, 3000);
                }
                catch (TimeoutException te)
                {
                    // Timeout of Send; only the script text is logged.
                    log.Error(String.Format("Timeout error occured while executing script ('{0}')",script));
                }
                catch (Exception ex)
                {
                    // Any other Send failure; only the script text is logged.
                    log.Error(String.Format("Common error occured while executing script ('{0}')",script));
                }

            }

            #endregion
            #endregion

        }

    #endregion

    #region "Dispose"

    /// <summary>
    /// Keeps the passed context for all later cross-thread calls. The six host objects must exist
    /// before InitializeScriptEngine, because that method hands these exact instances to the
    /// engine.
    /// </summary>
    public CBase_ChannelScripting(ref StaSynchronizationContext SyncContext)
        {
            _SyncContext = SyncContext;
            
            mEnvironment = new CBase_ScriptingEnvironment();
            mGroups = new CBase_ScriptingGroups();
            mChannels = new CBase_ScriptingChannels();
            mConfigChannel = new CBase_ScriptingConfig();
            mConfigModule = new CBase_ScriptingConfM();
            mTexts = new CBase_ScriptingTexts();
            // If creation fails inside, the error is only logged, so construction still completes.
            InitializeScriptEngine();
        }

        /// <summary>
        /// Builds the engine only when none exists. Everything runs inside one Send, so the engine
        /// and all its registrations belong to the sync context's thread.
        /// </summary>
        private void InitializeScriptEngine()
        {
            try
            {
                if (_SC is null)
                {
                   //Creation of the script engine within a thread-safe context
                    _SyncContext.Send(state =>
                    {
                        _SC = new VBScriptEngine();

                        // This ClearScript setting lets scripts reach members of a host object's
                        // runtime type, not only those of its declared type.
                        _SC.DisableTypeRestriction = true;

                        #region "Cast-Values-as"
                        // "Cast-Values-as"
                        _SC.AddHostObject("Val", new System.Func<Object, int>(input => Conversions.ToInteger(input)));
                        #endregion

                        #region "ScriptFunctions"
                        //Adding .Net functions

                        _SC.AddHostType("Console", typeof(System.Console));
                        #endregion

                        #region "Own implementations in Script Engine Context"

                        // Microsoft.VisualBasic.Interaction.IIf internally executes Conversions.ToBoolean(obj)
                        // which cannot properly handle the return value of '0','1' ,'true','false' from scripts
                        // and results throws an InvalidCastException.
                        // Therfore this self-developed IIf override doesnt have this problem.

                        // 0
                        _SC.AddHostObject("Choose8", new System.Func<int, object, object, object, object, object, object, object, object, object, object>((index, a0, a1, a2, a3, a4, a5, a6, a7, e) =>
                        {
                            object rv = null;
                            // Selects one of eight values by zero-based index. Any other index,
                            // including negatives, returns e. For example, Choose8(2, ...) gives
                            // a2, and Choose8(8, ...) gives e.
                            switch (index)
                            {
                                case 0: { rv = a0; break; }
                                case 1: { rv = a1; break; }
                                case 2: { rv = a2; break; }
                                case 3: { rv = a3; break; }
                                case 4: { rv = a4; break; }
                                case 5: { rv = a5; break; }
                                case 6: { rv = a6; break; }
                                case 7: { rv = a7; break; }
                                default: { rv = e; break; }
                            }
                            return rv;
                        }));

                        // 1..16
                        _SC.AddHostObject("Choose16", new Func18<int, object, object, object, object, object, object, object, object, object, object, object, object, object, object, object, object, object, object>((index, a0, a1, a2, a3, a4, a5, a6, a7, a8, a9, a10, a11, a12, a13, a14, a15, e) =>
                        {
                            object rv = null;
                            // Needs the custom Func18 because it takes an index, sixteen values
                            // and a fallback (eighteen inputs), more than System.Func supports.
                            // Index 0 to 15 picks a0 to a15; for example, 16 or -1 returns e.
                            switch (index)
                            {
                                case 0: { rv = a0; break; }
                                case 1: { rv = a1; break; }
                                case 2: { rv = a2; break; }
                                case 3: { rv = a3; break; }
                                case 4: { rv = a4; break; }
                                case 5: { rv = a5; break; }
                                case 6: { rv = a6; break; }
                                case 7: { rv = a7; break; }
                                case 8: { rv = a8; break; }
                                case 9: { rv = a9; break; }
                                case 10: { rv = a10; break; }
                                case 11: { rv = a11; break; }
                                case 12: { rv = a12; break; }
                                case 13: { rv = a13; break; }
                                case 14: { rv = a14; break; }
                                case 15: { rv = a15; break; }
                                default: { rv = e; break; }
                            }
                            return rv;
                        }));
                        // Max/Min Functions
                        _SC.AddHostObject("Min", new System.Func<float, float, float>((a, b) => (a < b) ? a : b));
                        // Both helpers work on float. On a tie, Min and Max both return b.
                        _SC.AddHostObject("Max", new System.Func<float, float, float>((a, b) => (a > b) ? a : b));
                        // Both branch values are ordinary arguments, so the script evaluates both
                        // before the call. The condition is typed bool, unlike VB's
                        // Interaction.IIf, which takes object.
                        _SC.AddHostObject("Iif", new System.Func<bool, object, object, object>((condition, left, right) => condition ? left : right));
                        // True only when the argument reaches the host as null, which is what
                        // Information.IsNothing tests.
                        _SC.AddHostObject("IsEmpty", new System.Func<object, bool>(obj => Information.IsNothing(obj) ? true : false));
                        #endregion

                        // Registered once here. Because SetModule and SetChannel refill these
                        // instances rather than replacing them, the registrations stay valid for
                        // the engine's lifetime.
                        _SC.AddHostObject("ENV", mEnvironment);
                        _SC.AddHostObject("G", mGroups);
                        _SC.AddHostObject("CH", mChannels);
                        _SC.AddHostObject("CONFCH", mConfigChannel);
                        _SC.AddHostObject("CONFM", mConfigModule);
                        _SC.AddHostObject("GETTEXT", mTexts);
                    }, null);

                }
                else
                {
                    // A second call keeps the existing engine and its registrations unchanged.
                    log.Error("ScriptEngine already exists!");
                }
            }
            catch (Exception ex)
            {
                // Logged and not rethrown; _SC may be left null.
                log.Error("Creation of ScriptEngine failed!", ex);
            }
        }

        /// <summary>
        /// True once Dispose(bool) has run, whether or not disposing was true.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return this.disposedValue;
            }
        }

        // IDisposable
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing.
            if (!this.disposedValue)
            {
                // Managed cleanup runs only on the disposing path; otherwise only the flag is set
                // below.
                if (disposing)
                {
                    mChannels.Dispose();
                    mChannels = null;
                    mGroups.Dispose();
                    mGroups = null;
                    mEnvironment.Dispose();
                    mEnvironment = null;
                    mConfigModule.Dispose();
                    mConfigModule = null;
                    mConfigChannel.Dispose();
                    mConfigChannel = null;

                    // Clears the module reference held by the texts object before disposing it.
                    mTexts.SetModule(null);
                    mTexts.Dispose();
                    mTexts = null;

                    // The host objects are already disposed at this point. Without an engine, the
                    // method marks itself disposed and stops.
                    if (Information.IsNothing(this._SC)) { log.Warn("ScriptEngine shall not be nothing!"); this.disposedValue = true; return; }

                    #region "Dispose Process"

                    // The engine is collected and disposed on its own thread: directly if the
                    // caller is already on it, otherwise through Send.
                    if (this._SC.CheckAccess())
                    {
                        try
                        {
                            // The exhaustive collection runs before Dispose, while the engine is
                            // still usable.
                            this._SC.CollectGarbage(true);
                            this._SC.Dispose();
                            this._SC = null;
                        }
                        catch (Exception ex)
                        {
                            log.Error("Error while disposing ScriptEngine!", ex);
                        }
                    }
                    else
                    {
                        try
                        {
                            // Send blocks until the engine is disposed. If it throws, the error is
                            // logged and _SC keeps its old reference.
                            _SyncContext.Send(a =>
                            {
                                _SC.CollectGarbage(true);
                                _SC.Dispose();
                                _SC = null;
                            }, null);
                        }
                        catch (Exception ex)
                        {
                            log.Error("No access on ScriptEngine!", ex);
                        }

                    }
                    #endregion

                }
            }
            // Reached on every path except the early return above, which sets the flag itself.
            this.disposedValue = true;
        }

        #region " IDisposable Support "

        /// <summary>
        /// Runs the full disposing path, then tells the garbage collector not to finalize this
        /// object.
        /// </summary>
        public void Dispose()
        {
            // Ändern Sie diesen Code nicht. Fügen Sie oben in Dispose(ByVal disposing As Boolean) Bereinigungscode ein.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #endregion
        /// <summary> Describes a delegate which takes 18 input arguments and returns a value.</summary>
        public delegate TResult Func18<in T1, in T2, in T3, in T4, in T5, in T6, in T7, in T8, in T9, in T10, in T11, in T12, in T13, in T14, in T15, in T16, in T17, in T18, out TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6, T7 arg7, T8 arg8, T9 arg9, T10 arg10, T11 arg11, T12 arg12, T13 arg13, T14 arg14, T15 arg15, T16 arg16, T17 arg17, T18 arg18);
    }
}

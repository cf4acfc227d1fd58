/*
 * Runs VBScript expressions and scripts against the data of one module and one of its groups,
 * using a ClearScript VBScriptEngine created on the thread of the given StaSynchronizationContext.
 * The constructor builds the scripting wrapper objects and registers them in the engine under the
 * names ENV, P, G, CH, CONFCH, CONFG, CONFM and GETTEXT, together with helper functions. SetModule
 * and SetGroup then load data into those same registered instances, so scripts evaluated
 * afterwards see the current module and group. Evaluate, ExecuteScript and CollectGarbage reach
 * the engine on its own dispatcher thread, either directly when the caller already has access or
 * through Send on the synchronization context, and wait up to three seconds for each operation.
 * Dispose releases the wrappers first and then collects garbage and disposes the engine on its
 * thread.
 */
using Brarivik.Common.Logging;
using Brarivik.Model.BaseLibrary.SyncContext;
using Microsoft.ClearScript.Windows;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Threading;

namespace Brarivik.Model.DataModel
{
    /// <summary>
    /// Represents an implementation of a ScriptEngine
    /// </summary> 
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class CBase_GroupScripting : IDisposable
    {
        /// <summary>
        /// Delegate with eighteen arguments, used for functions that exceed the arity of <see cref="Func{TResult}"/>
        /// </summary>
        public delegate TResult Func18<in T1, in T2, in T3, in T4, in T5, in T6, in T7, in T8, in T9, in T10, in T11, in T12, in T13, in T14, in T15, in T16, in T17, in T18, out TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, T6 arg6, T7 arg7, T8 arg8, T9 arg9, T10 arg10, T11 arg11, T12 arg12, T13 arg13, T14 arg14, T15 arg15, T16 arg16, T17 arg17, T18 arg18);

        /// <summary>
        /// Instance of <see cref="CBase_ScriptingParameters"/>
        /// </summary>
        private CBase_ScriptingParameters mParameters;

        /// <summary>
        /// Instance of <see cref="CBase_ScriptingGroups"/>
        /// </summary>
        private CBase_ScriptingGroups mGroups;

        /// <summary>
        /// Instance of <see cref="CBase_ScriptingChannels"/>
        /// </summary>
        private CBase_ScriptingChannels mChannels;

        /// <summary>
        /// Instance of <see cref="CBase_ScriptingEnvironment"/>
        /// </summary>
        private CBase_ScriptingEnvironment mEnvironment;

        /// <summary>
        /// Instance of <see cref="CBase_ScriptingConfig"/>
        /// </summary>
        private CBase_ScriptingConfig mConfigChannel;

        /// <summary>
        /// Instance of <see cref="CBase_ScriptingConfG"/>
        /// </summary>
        private CBase_ScriptingConfG mConfigGroup;

        /// <summary>
        /// Instance of <see cref="CBase_ScriptingTexts"/>
        /// </summary>
        private CBase_ScriptingTexts mTexts;

        /// <summary>
        /// Instance of <see cref="CBase_ScriptingConfM"/>
        /// </summary>
        private CBase_ScriptingConfM mConfigModule;

        /// <summary>
        /// ScriptEngine, by which scripts are evaluated and executed
        /// </summary>
        private VBScriptEngine _SC;

        /// <summary>
        /// Set by Dispose(bool) once disposal has run, including the early return when the engine
        /// is missing, and read through IsDisposed.
        /// </summary>
        private bool disposedValue;

        /// <summary>
        /// Logger
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(CBase_GroupScripting));

        /// <summary>
        /// Context that handles asynchronous calls
        /// </summary>
        private StaSynchronizationContext _SyncContext;

        /// <summary>
        /// Result of last executed script
        /// </summary>
        private object _ResultOfScriptExecution;
        /// <summary> 
        /// Sets the group that shall be represented in the CBase_GroupScripting to the specified one
        /// </summary>  
        /// <param name="g">Group</param>  
        internal void SetGroup(IBase_SpecGroup g)
        {
            // The wrappers updated here are the same instances registered as P, G, CONFCH and
            // CONFG in InitializeScriptEngine, so later scripts read the new group's data without
            // registering anything again; G receives every group of the group's channel, not just
            // this group.
            this.mParameters.SetData(g.parameters);
            this.mGroups.SetData(g.channel.groups);
            this.mConfigChannel.SetChannel(g.channel);
            this.mConfigGroup.SetGroup(g);
        }

        /// <summary>
        /// Returns the parameters
        /// </summary>  
        internal CBase_ScriptingParameters parameters
        {
            // Returns the same instance that scripts reach under the name P.
            get { return mParameters; }
        }

        /// <summary>
        /// Sets the module that shall be represented in the CBase_GroupScripting to the specified one
        /// </summary>  
        /// <param name="m">Module</param>  
        internal void SetModule(IBase_SpecModule m)
        {
            // Updates the instances registered as CH, ENV, CONFM and GETTEXT; the cast to
            // CBase_Module on the text wrapper throws InvalidCastException if m is another
            // IBase_SpecModule implementation.
            this.mChannels.SetData(m.channels);
            this.mEnvironment.SetEnvironment(m.Environment);
            this.mConfigModule.SetModule(m);
            mTexts.SetModule((CBase_Module)m);
        }

        /// <summary> 
        /// Runs the garbage collection 
        /// </summary>  
        public void CollectGarbage()
        {
            try
            {
                //If script engine and current thread are not on the same thread then we encounter cross-thread-issues
                //To avoid this, we check whether we already run on the correct thread or not.
                //If yes, we provide the method call directly
                //Otherwise we execute the call asynchronously
                if (this._SC.CheckAccess())
                {
                    // Passing true requests an exhaustive collection in the script engine.
                    _SC.CollectGarbage(true);
                }
                else
                {
                    _SyncContext.Send(new SendOrPostCallback(delegate (Object state)
                    {
                        _SC.CollectGarbage(true);
                    }), null);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including one raised by Send, is only logged, so the caller cannot
                // tell whether a collection happened.
                log.Error(ex.Message);
            }

        }

        /// <summary>  
        /// Evaluates a script and returns the result
        /// </summary>  
        /// <param name="script">Script</param>  
        /// <param name="ignoreError">Specifies whether errors should be ignored or not</param>  
        internal object Evaluate(string script, bool ignoreError = false)
        {
            // Null unless this call's evaluation gives a result, so a failed or timed-out
            // evaluation returns null instead of another one's result.
            object resultOfScriptExecution = null;

            // Every lowercase "clng(" is rewritten to a call of the Val host object, which
            // converts through Conversions.ToInteger; the binary comparison makes this
            // case-sensitive, so "CLng(" is left alone, while "clng(x)+1" becomes "Val(x)+1".
            script = Strings.Replace(script, "clng(", "Val(", 1, -1, CompareMethod.Binary);

            // The literal scripts "0" and "1" map straight to booleans without touching the
            // engine; the match is exact, so "0 " or " 1" still go to the engine.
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
                if (script.Contains(Constants.vbCr) | script.Contains(Constants.vbCrLf) | script.Contains(Constants.vbLf))
                {
                    // Removing vbCr first turns each vbCrLf into a lone vbLf, which the last
                    // Replace then removes; lines are joined with no separator, so "a\r\nb"
                    // becomes "ab".
                    script = script.Replace(Constants.vbCr, "").Replace(Constants.vbCrLf, "").Replace(Constants.vbLf, "");
                }

                if (script.Contains("^^"))
                {
                    // Every "^^" is deleted before evaluation, e.g. "x^^2" becomes "x2".
                    script = script.Replace("^^", string.Empty);
                }

                //If script engine and current thread are not on the same thread then we encounter cross-thread-issues
                //To avoid this, we check whether we already run on the correct thread or not.
                //If yes, we provide the method call directly
                //Otherwise we execute threadsafe
                if (this._SC.CheckAccess())
                {
                    try
                    {
                        // Even on the engine's own thread the evaluation is queued through its
                        // dispatcher at Normal priority and waited on, rather than calling the
                        // engine inline.
                        var t = _SC.Dispatcher.BeginInvoke(new Func<object>(delegate ()
              {
                  try
                  {
                      return _SC.Evaluate(script);
                  }
                  catch (Exception ex)
                  {
                      log.Error($"ScriptEngine: Error while evaluating script {script}", ex);
                      // A script error is logged and turned into a null result instead of
                      // propagating to the caller.
                      return null;
                  }
              }), DispatcherPriority.Normal);
                        // TimeSpan(0, 0, 0, 3) is days, hours, minutes, seconds, so the wait is
                        // capped at three seconds.
                        t.Wait(new TimeSpan(0, 0, 0, 3));

                        resultOfScriptExecution = t.Result;
                        // Aborted or Executing after the wait means the operation did not finish
                        // within the three seconds, and Pending means it never started; Completed
                        // has no case and logs nothing.
                        switch (t.Status)
                        {
                            case DispatcherOperationStatus.Aborted:
                            case DispatcherOperationStatus.Executing:
                                log.Error($"Timeout error occured when evaluating script ({script})");
                                break;
                            case DispatcherOperationStatus.Pending:
                                log.Error("Dispatcher error of ScriptEngine!");
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Dispatcher failures are only logged, and the method then returns
                        // whatever the local holds, null if nothing was assigned.
                        log.Error(ex.Message);
                    }
                }
                else
                {
                    try
                    {
                        // From a foreign thread the same queued evaluation runs inside a Send on
                        // the synchronization context; this Send overload takes the script as
                        // state and 3000 as its third argument, and the TimeoutException handler
                        // below covers this call.
                        _SyncContext.Send(new SendOrPostCallback(delegate (object state)
                        {

                            var t = _SC.Dispatcher.BeginInvoke(new Func<object>(delegate ()
                            {
                                try
                                {
                                    return _SC.Evaluate(script);
                                }
                                catch (Exception ex)
                                {
                                    log.Error("Error while evaluating the following script:");
                                    log.Error($"'{script}'", ex);
                                    return null;
                                }
                            }), DispatcherPriority.Normal);
                            // Same three-second cap as on the direct path, applied on the
                            // context's thread.
                            t.Wait(new TimeSpan(0, 0, 0, 3));

                            // Written to the local because the callback cannot return a value
                            // through Send.
                            resultOfScriptExecution = t.Result;
                            // Same status handling as on the direct path: Aborted or Executing is
                            // logged as a timeout, Pending as a dispatcher error.
                            switch (t.Status)
                            {
                                case DispatcherOperationStatus.Aborted:
                                case DispatcherOperationStatus.Executing:
                                    log.Error($"Timeout error occured when evaluating script ({script})");
                                    break;
                                case DispatcherOperationStatus.Pending:
                                    log.Error("Dispatcher error of ScriptEngine!");
                                    break;
                            }

                        }), script, 3000);
                    }
                    catch (TimeoutException te)
                    {
                        // After a timeout the result is still null unless the callback had already
                        // assigned it.
                        log.Error("Timeout exception occured while evaulating the following script:");
                        log.Error($"'{script}'", te);
                    }
                    catch (Exception ex)
                    {
                        log.Error("A common error occured while evaulating the following script:");
                        log.Error($"'{script}'", ex);
                    }
                }
                // Returns the engine's value, or null after a script error, a dispatcher failure
                // or a timeout.
                return resultOfScriptExecution;

            }
        }

        /// <summary>  
        /// Executes a script  
        /// </summary>  
        /// <param name="script">Script</param>  
        internal void ExecuteScript(ref string script)
        {
            // Anonymous methods cannot capture a ref parameter in C#, so the script is copied to a
            // local that the delegates capture; the caller's string is never changed.
            string scriptToExecute = script;

            //If script engine and current thread are not on the same thread then we encounter cross-thread-issues
            //To avoid this, we check whether we already run on the correct thread or not.
            //If yes, we provide the method call directly
            //Otherwise we execute threadsafe
            if (this._SC.CheckAccess())
            {
                // Same dispatcher pattern as Evaluate but with an Action, since execution yields
                // no value.
                var t = _SC.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    try
                    {
                        _SC.Execute(scriptToExecute);
                    }
                    catch (Exception ex)
                    {
                        // Script errors are caught inside the delegate and logged together with
                        // the script text and full exception, so they never reach the caller.
                        log.Error("ClearScript: Error occured!", ex);
                        log.Error(scriptToExecute);
                        log.Error(ex.ToString());

                    }
                }), DispatcherPriority.Normal);
                // Waits at most three seconds; a longer script keeps running, and only the status
                // below reports it.
                t.Wait(new TimeSpan(0, 0, 0, 3));

                // Timeouts and dispatcher errors are logged, not thrown, so callers receive no
                // signal that execution did not finish.
                switch (t.Status)
                {
                    case DispatcherOperationStatus.Aborted:
                    case DispatcherOperationStatus.Executing:
                        log.Error("Timeout error occured!");
                        break;
                    case DispatcherOperationStatus.Pending:
                        log.Error("Dispatcher error of ScriptEngine occured!");
                        break;
                }

            }
            //Alternative using the syncontext
            else
            {
                try
                {
                    // From a foreign thread the execution is wrapped in a Send on the
                    // synchronization context, with the script as state and 3000 as the third
                    // argument.
                    _SyncContext.Send(new SendOrPostCallback(delegate (object state)
                    {

                        var t = _SC.Dispatcher.BeginInvoke(new Action(delegate ()
                        {
                            try
                            {
                                _SC.Execute(scriptToExecute);
                            }
                            catch (Exception ex)
                            {
                                log.Error("ClearScript: Error occured!", ex);
                                log.Error(scriptToExecute);
                                log.Error(ex.ToString());

                            }
                        }), DispatcherPriority.Normal);
                        t.Wait(new TimeSpan(0, 0, 0, 3));

                        switch (t.Status)
                        {
                            case DispatcherOperationStatus.Aborted:
                            case DispatcherOperationStatus.Executing:
                                log.Error("Timeout error occured!");
                                break;
                            case DispatcherOperationStatus.Pending:
                                log.Error("Dispatcher error of ScriptEngine occured!");
                                break;
                        }

                    }), scriptToExecute, 3000);
                }
                catch (TimeoutException)
                {
                    // Only the script text is logged here; the exception itself is not recorded.
                    log.Error($"Timeout error occured while executing script ('{scriptToExecute}')");
                }
                catch (Exception)
                {
                    // Other failures of Send are reduced to a log entry with the script text.
                    log.Error($"Common error occured while executing script ('{scriptToExecute}')");
                }
            }
        }
        /// <summary> 
        /// CTor of ScriptEngine
        /// </summary> 
        /// <param name="SyncContext">SynchronizationContext that handles asynchronous calls</param> 
        public CBase_GroupScripting(ref StaSynchronizationContext SyncContext)
        {
            // Must be stored before InitializeScriptEngine, which creates the engine through this
            // context.
            this._SyncContext = SyncContext;

            // The wrappers are created before the engine so that registration in
            // InitializeScriptEngine receives non-null instances.
            this.mEnvironment = new CBase_ScriptingEnvironment();
            this.mParameters = new CBase_ScriptingParameters();
            this.mGroups = new CBase_ScriptingGroups();
            this.mChannels = new CBase_ScriptingChannels();
            this.mConfigChannel = new CBase_ScriptingConfig();
            this.mConfigGroup = new CBase_ScriptingConfG();
            this.mConfigModule = new CBase_ScriptingConfM();
            this.mTexts = new CBase_ScriptingTexts();

            // Initialization failures are logged inside InitializeScriptEngine, so construction
            // itself does not throw for them.
            InitializeScriptEngine();
        }

        /// <summary> 
        /// Initializes the ScriptEngine (VBScriptEngine from Microsoft's ClearScript library)
        /// </summary> 
        private void InitializeScriptEngine()
        {
            try
            {
                // Only creates an engine when none exists; a second call just logs an error.
                if (this._SC == null)
                {
                    // Creating the engine inside Send binds it to the context's thread, and that
                    // thread's dispatcher is what CheckAccess and Dispatcher refer to in the other
                    // methods.
                    _SyncContext.Send(new SendOrPostCallback(delegate (Object state)
                    {
                        this._SC = new VBScriptEngine();

                        // Host objects are exposed with their runtime types rather than the
                        // declared ones, so scripts can use all members of the wrapper classes.
                        this._SC.DisableTypeRestriction = true;
                        // Val converts with VB integer rules, e.g. Val("12") gives 12 and Val(2.5)
                        // rounds half to even, giving 2.
                        this._SC.AddHostObject("Val", new Func<object, int>((input) => Conversions.ToInteger(input)));
                        this._SC.AddHostType("Console", typeof(Console));
                        // Min and Max compare as floats; on a tie Min returns b and Max returns b
                        // as well.
                        this._SC.AddHostObject("Min", new Func<float, float, float>((a, b) => (a < b) ? a : b));
                        this._SC.AddHostObject("Max", new Func<float, float, float>((a, b) => (a > b) ? a : b));
                        // Like any function call, script-side Iif evaluates both left and right
                        // before choosing, so both branches must be valid expressions.
                        this._SC.AddHostObject("Iif", new Func<Boolean, object, object, object>((condition, left, right) => { return condition ? left : right; }));
                        // Returns true only when the value reaches the host as null.
                        this._SC.AddHostObject("IsEmpty", new Func<Object, bool>((obj) => { return Information.IsNothing(obj); }));
                        // Choose8 takes an index, eight values and a fallback: indexes 0 to 7 pick
                        // a0 to a7, and anything else, such as -1 or 8, returns e; Choose8(2, …)
                        // returns a2.
                        this._SC.AddHostObject("Choose8", new Func<int, object, object, object, object, object, object, object, object, object, object>((index, a0, a1, a2, a3, a4, a5, a6, a7, e) => {

                            switch (index)
                            {
                                case 0:
                                    return a0;
                                case 1:
                                    return a1;
                                case 2:
                                    return a2;
                                case 3:
                                    return a3;
                                case 4:
                                    return a4;
                                case 5:
                                    return a5;
                                case 6:
                                    return a6;
                                case 7:
                                    return a7;
                                default:
                                    return e;
                            }


                        }));
                        // Choose16 needs eighteen parameters (index, sixteen values and a
                        // fallback), more than Func supports, hence Func18; Choose16(15, …)
                        // returns a15 and Choose16(16, …) returns e.
                        this._SC.AddHostObject("Choose16", new Func18<int, object, object, object, object, object, object, object, object, object, object, object, object, object, object, object, object, object, object>((index, a0, a1, a2, a3, a4, a5, a6, a7, a8, a9, a10, a11, a12, a13, a14, a15, e) => {

                            switch (index)
                            {
                                case 0:
                                    return a0;
                                case 1:
                                    return a1;
                                case 2:
                                    return a2;
                                case 3:
                                    return a3;
                                case 4:
                                    return a4;
                                case 5:
                                    return a5;
                                case 6:
                                    return a6;
                                case 7:
                                    return a7;
                                case 8:
                                    return a8;
                                case 9:
                                    return a9;
                                case 10:
                                    {
                                        return a10;
                                    }

                                case 11:
                                    return a11;
                                case 12:
                                    return a12;
                                case 13:
                                    return a13;
                                case 14:
                                    return a14;
                                case 15:
                                    return a15;
                                default:
                                    return e;
                            }

                        }));

                        // These names are how scripts address the wrappers, e.g. P for parameters
                        // and CONFG for the group configuration; SetGroup and SetModule fill the
                        // same instances later.
                        this._SC.AddHostObject("ENV", this.mEnvironment);
                        this._SC.AddHostObject("P", this.mParameters);
                        this._SC.AddHostObject("G", this.mGroups);
                        this._SC.AddHostObject("CH", this.mChannels);
                        this._SC.AddHostObject("CONFCH", this.mConfigChannel);
                        this._SC.AddHostObject("CONFG", this.mConfigGroup);
                        this._SC.AddHostObject("CONFM", this.mConfigModule);
                        this._SC.AddHostObject("GETTEXT", this.mTexts);


                    }), null);

                }
                else
                {
                    // Reached only when the engine already exists; the existing engine is kept.
                    log.Error("ScriptEngine already exists!");
                }
            }
            catch (Exception ex)
            {
                // On failure the error is logged and _SC stays null.
                log.Error("Creation of ScriptEngine failed!", ex);
            }
        }
        /// <summary>
        /// Returns whether this CBase_GroupScripting is disposed or not
        /// </summary>
        public bool IsDisposed
        {
            // True once Dispose has run, even if disposing the engine failed.
            get { return disposedValue; }
        }
        // This code added by Visual Basic to correctly implement the disposable pattern.
        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls no-ops.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Wrappers are disposed and cleared before the engine; their fields are null
                    // afterwards, so SetGroup and SetModule cannot be used after disposal.
                    mChannels.Dispose();
                    mChannels = null;
                    mGroups.Dispose();
                    mGroups = null;
                    mParameters.Dispose();
                    mParameters = null;
                    mEnvironment.Dispose();
                    mEnvironment = null;
                    mConfigModule.Dispose();
                    mConfigModule = null;
                    mConfigChannel.Dispose();
                    mConfigChannel = null;
                    mConfigGroup.Dispose();
                    mConfigGroup = null;
                    // The module reference in the text wrapper is cleared before that wrapper is
                    // disposed.
                    mTexts.SetModule(null);
                    mTexts.Dispose();
                    mTexts = null;
                    // Without an engine there is nothing left to release, so the object is marked
                    // disposed and the method returns early.
                    if (Information.IsNothing(this._SC))
                    {
                        log.Warn("ScriptEngine shall not be nothing!");
                        disposedValue = true;
                        return;

                    }

                    if (this._SC.CheckAccess())
                    {
                        try
                        {
                            // Garbage is collected exhaustively before the engine is disposed, on
                            // the engine's own thread.
                            _SC.CollectGarbage(true);
                            _SC.Dispose();
                            _SC = null;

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

                            // From a foreign thread the collection and disposal run inside Send on
                            // the engine's context.
                            _SyncContext.Send(new SendOrPostCallback(delegate (Object state)
                            {
                                _SC.CollectGarbage(true);
                                _SC.Dispose();
                                _SC = null;
                            }), null);

                        }
                        catch (Exception ex)
                        {
                            // On failure the error is only logged; the object is still marked
                            // disposed below.
                            log.Error("No access on ScriptEngine!", ex);
                        }

                    }
                }
            }

            // Set on every path that gets here, including disposing == false and failed engine
            // disposal.
            disposedValue = true;
        }

        // Dieser Code wird von Visual Basic hinzugefügt, um das Dispose-Muster richtig zu implementieren.
        public void Dispose()
        {
            // Ändern Sie diesen Code nicht. Fügen Sie oben in Dispose(bool disposing) Bereinigungscode ein.
            Dispose(true);
            // Dispose(true) has already released everything, so the finalizer is suppressed.
            GC.SuppressFinalize(this);
        }
    }
}

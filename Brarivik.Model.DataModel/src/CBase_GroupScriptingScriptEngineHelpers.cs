using Brarivik.Common.Logging;
using Brarivik.Model.BaseLibrary.SyncContext;
using Microsoft.ClearScript.Windows;
using System;
using System.Threading;
using System.Windows.Threading;

namespace Brarivik.Model.DataModel
{
    /// <summary>
    /// Represents the helper class for evaluation actions
    /// </summary>
    public class CBase_GroupScriptingScriptEngineHelpers
    {
        /// <summary>
        /// Returns an instance of the VBScript's CompileTime Engine (VBScriptEngine from external library Microsoft.ClearScript.dll)
        /// </summary>
        /// <value>An instance of type "VBScriptEngine"</value>
        public VBScriptEngine _VbScriptCompileTimeEngine { get; private set; }

        /// <summary>
        /// The logger
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(CBase_GroupScriptingScriptEngineHelpers));

        /// <summary>
        /// Context that handles asynchronous calls
        /// </summary>
        protected StaSynchronizationContext _SyncContext;

        /// <summary>
        /// CTor
        /// </summary>
        /// <param name="SyncContext">A synchronization context that handles asynchronous operations</param>
        public CBase_GroupScriptingScriptEngineHelpers(ref StaSynchronizationContext SyncContext)
        {
            // No engine is created here; CheckScriptEngine creates it on the first Evaluate or
            // ExecuteScript.
            this._SyncContext = SyncContext;
        }

        /// <summary>
        /// Evaluates a given expression using the compile time script engine.
        /// </summary>
        /// <param name="expression">string representation of an expression that shall be evaluated</param>
        /// <returns>Resulting object from calling Evaluate from the underlying script engine.</returns>
        /// <exception cref="T:NullReferenceException">
        /// This exception is thrown, if the given expression is NULL or an empty string
        /// </exception>
        public object Evaluate(string expression)
        {
            // Runs before the argument check, so even a rejected empty expression creates the
            // engine.
            CheckScriptEngine();

            // Whitespace-only input is rejected as well.
            if ((expression == null) || (expression.Trim().Length == 0))
                throw new NullReferenceException("Given expression was NULL or empty!");

            object rv = null;

            if (_VbScriptCompileTimeEngine.CheckAccess())
            {

                // ContextIdle queues this behind pending operations of higher priority, including
                // Normal ones such as ExecuteScript calls.
                var t = _VbScriptCompileTimeEngine.Dispatcher.BeginInvoke(new Func<object>(delegate ()
                {
                    try
                    {
                        return _VbScriptCompileTimeEngine.Evaluate(expression);
                    }
                    catch (Exception ex)
                    {
                        log.Error($"Error evaluating script: {expression}", ex);
                        // Unlike CBase_GroupScripting.Evaluate, failures are rethrown instead of
                        // being turned into null.
                        throw ex;
                    }
                }), DispatcherPriority.ContextIdle, new object[0]);
                // Waits at most 3 seconds. The status is not checked here.
                t.Wait(new TimeSpan(0, 0, 0, 3));

                rv = t.Result;
            }
            else
            {
                try
                {
                    _SyncContext.Send(new SendOrPostCallback(delegate (object state)
                    {
                        var t = _VbScriptCompileTimeEngine.Dispatcher.BeginInvoke(new Func<object>(delegate ()
                        {
                            try
                            {
                                return _VbScriptCompileTimeEngine.Evaluate(expression);
                            }
                            catch (Exception ex)
                            {
                                log.Error($"Error evaluating script: {expression}", ex);
                                throw ex;
                            }
                        }), DispatcherPriority.ContextIdle, new object[0]);
                        t.Wait(new TimeSpan(0, 0, 0, 3));

                        // Written to the captured local because the callback cannot return a value
                        // through Send.
                        rv = t.Result;
                    }), null, 3000);
                }
                catch (Exception ex)
                {
                    // Send failures leave rv null.
                    log.Error($"Error occured while script '{expression}' was executed!", ex);
                }
            }

            return rv;
        }

        /// <summary>
        /// Executes the given script within the script engine.
        /// </summary>
        /// <param name="script">String representation of the script to execute.</param>
        /// <exception cref="T:NullReferenceException">
        /// This exception is thrown, if the given script is NULL or an empty string
        /// </exception>
        public void ExecuteScript(string script)
        {
            CheckScriptEngine();

            if ((script == null) || (script.Trim().Length == 0))
                throw new NullReferenceException("Given script was NULL or empty!");

            if (this._VbScriptCompileTimeEngine.CheckAccess())
            {
                var t = _VbScriptCompileTimeEngine.Dispatcher.BeginInvoke(new Action(delegate ()
                {
                    try
                    {
                        _VbScriptCompileTimeEngine.Execute(script);
                    }
                    catch (Exception ex)
                    {
                        log.Error($"ScriptEngine: Error executing script '{script}'!", ex);
                    }
                }), DispatcherPriority.Normal, new object[0]);

                // Completion is not checked; errors inside the script are only logged.
                t.Wait(new TimeSpan(0, 0, 0, 3));
            }
            else
            {

                try
                {

                    _SyncContext.Send(new SendOrPostCallback(delegate (object state)
                    {
                        var t = _VbScriptCompileTimeEngine.Dispatcher.BeginInvoke(new Action(delegate ()
                        {
                            try
                            {
                                _VbScriptCompileTimeEngine.Execute(script);
                            }
                            catch (Exception ex)
                            {
                                log.Error($"ScriptEngine: Error executing script '{script}'!", ex);
                            }
                        }), DispatcherPriority.Normal, new object[0]);

                        t.Wait(new TimeSpan(0, 0, 0, 3));
                    }), null, 3000);
                }
                catch (Exception ex)
                {
                    log.Error($"Error occured while script '{script}' was executed!", ex);
                }
            }
        }

        /// <summary>
        /// Initializes a new VBScriptEngine by initializing member _VbScriptCompileTimeEngine
        /// </summary>
        private void InitializeScriptEngine()
        {
            try
            {
                if (this._VbScriptCompileTimeEngine == null)
                {
                    // Creating the engine inside Send binds it to the context's thread, as in
                    // CBase_GroupScripting.
                    _SyncContext.Send(new SendOrPostCallback(delegate (Object state)
                    {
                        this._VbScriptCompileTimeEngine = new VBScriptEngine();

                        // Only these helpers are registered. There are no model objects, no
                        // Choose8 or Choose16, and DisableTypeRestriction is not set.
                        this._VbScriptCompileTimeEngine.AddHostObject("Val", new Func<Object, Int32>((input) => Microsoft.VisualBasic.CompilerServices.Conversions.ToInteger(input)));
                        this._VbScriptCompileTimeEngine.AddHostObject("Max", new Func<Single, Single, Single>((a, b) => (a > b) ? a : b));
                        this._VbScriptCompileTimeEngine.AddHostObject("Min", new Func<float, float, float>((a, b) => (a < b) ? a : b));
                        this._VbScriptCompileTimeEngine.AddHostObject("IsEmpty", new Func<Object, Boolean>((obj) => { if (Microsoft.VisualBasic.Information.IsNothing(obj)) { return true; } else { return false; } }));
                        this._VbScriptCompileTimeEngine.AddHostObject("Iif", new Func<Boolean, Object, Object, Object>((condition, left, right) => { return condition ? left : right; }));
                    }), null);

                }
                else
                {
                    log.Error("ScriptEngine already exists!");
                }
            }
            catch (Exception ex)
            {
                // The engine stays null, so the next call through CheckScriptEngine tries again.
                log.Error($"Could not initialize ScriptEngine {ex.Message}");
            }
        }

        /// <summary>
        /// Checks the underlying script engine and initializes it, if necessary.
        /// </summary>
        private void CheckScriptEngine()
        {
            // Creates the engine on first use.
            if (_VbScriptCompileTimeEngine is null)
                InitializeScriptEngine();
        }
    }
}

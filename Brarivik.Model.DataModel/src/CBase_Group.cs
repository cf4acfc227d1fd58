/*
 * Holds one group of parameters inside a channel and exposes the same object through a GUI view, a
 * spec view and a scripting view. Parameter notifications arrive through the CallbackParameter_
 * methods, which raise this group's own event and then pass the notice on to each block and to the
 * channel. UpdateDependencies runs dependency passes until one pass changes no script-accessible
 * parameter. Each pass evaluates every parameter's dependency script, then reconfigures the
 * parameter or changes its config state. Script text is cleaned and evaluated through the shared
 * mScripting helper, and mScriptResults is emptied at the start and end of every pass.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.InteropServices;
using dbStructure = Brarivik.Model.DataModel.DaoWrapper.IndexedDictionary<object>;

namespace Brarivik.Model.DataModel
{
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public partial class CBase_Group : IBase_GuiGroup, IBase_SpecGroup, IBase_ScriptingGroup, IDisposable
    {
        /// <summary>
        /// Static, so every instance writes to one logger.
        /// </summary>
        private static readonly Common.Logging.ILog log = Common.Logging.LogManager.GetLogger(typeof(CBase_Group));

        /// <summary>
        /// Created in the constructor with this object's sync context. It evaluates and executes
        /// scripts, its CollectGarbage is called after dependency updates, and Unload disposes it.
        /// </summary>
        private CBase_GroupScripting mScripting;
        /// <summary>
        /// Stays null until parameters are loaded. Members that call LoadParameters first fill it
        /// on demand; ClearModified, SetUnknown and CheckConsistency only null-check it, so they
        /// act on parameters that are already loaded.
        /// </summary>
        private Brarivik.Model.DataModel.DaoWrapper.IndexedDictionary<IBase_SpecParameter> mSpecParameters;
        private string m_Id;
        private int mType;
        /// <summary>
        /// Passed to the module's GetTranslatedText to build the group's display name.
        /// </summary>
        private int mNameIdx;
        private Brarivik.Model.DataModel.DaoWrapper.IndexedDictionary<object> mDescCollection;
        /// <summary>
        /// When true, each dependency loop iteration first asks the channel to update its
        /// dependencies.
        /// </summary>
        private bool mScriptAccess;
        /// <summary>
        /// Filled by LoadScripts and handed out by Scripts().
        /// </summary>
        private Brarivik.Model.DataModel.DaoWrapper.IndexedDictionary<object> mScripts;
        /// <summary>
        /// Created lazily by ScriptResults() and Contains(). It is disposed and set to null at the
        /// start and end of each dependency pass, so every pass begins with an empty store.
        /// </summary>
        private Brarivik.Model.DataModel.DaoWrapper.IndexedDictionary<object> mScriptResults;
        /// <summary>
        /// The constructor stores the caller's context here, and this field, not the caller's
        /// variable, is what gets passed by reference to the scripting helper.
        /// </summary>
        private Brarivik.Model.BaseLibrary.SyncContext.StaSynchronizationContext _SyncContext;
        public int order;

        #region construction and destruction

        /// <summary>
        /// Lock-free subscription. The accessor reads the current delegate, builds the combined
        /// list, and installs it only if the field still holds the snapshot it read. Otherwise it
        /// retries from the newer value, so concurrent subscribers are never lost.
        /// </summary>
        public event IBase_GuiGroup.OnParameterConfigStateChangedEventHandler OnParameterConfigStateChanged
        {
            add
            {
                IBase_GuiGroup.OnParameterConfigStateChangedEventHandler firstHandler = this.OnParameterConfigStateChangedEvent;
                IBase_GuiGroup.OnParameterConfigStateChangedEventHandler handlerIn;
                do
                {
                    handlerIn = firstHandler;
                    IBase_GuiGroup.OnParameterConfigStateChangedEventHandler handlerNew =
                        (IBase_GuiGroup.OnParameterConfigStateChangedEventHandler)Delegate.Combine(handlerIn, value);
                    // CompareExchange returns the value it found in the field. If that value is
                    // not handlerIn, another thread changed the list in between, and the loop
                    // rebuilds from what that thread stored.
                    firstHandler = Interlocked.CompareExchange(ref this.OnParameterConfigStateChangedEvent, handlerNew, handlerIn);
                } while (firstHandler != handlerIn);
            }
            remove
            {
                // Same compare-and-swap loop for removal. Delegate.Remove returns the list
                // unchanged when value is not subscribed, and returns null once the last handler
                // goes.
                IBase_GuiGroup.OnParameterConfigStateChangedEventHandler firstHandler = this.OnParameterConfigStateChangedEvent;
                IBase_GuiGroup.OnParameterConfigStateChangedEventHandler handlerIn;
                do
                {
                    handlerIn = firstHandler;
                    IBase_GuiGroup.OnParameterConfigStateChangedEventHandler handlerNew =
                        (IBase_GuiGroup.OnParameterConfigStateChangedEventHandler)Delegate.Remove(handlerIn, value);
                    firstHandler = Interlocked.CompareExchange(ref this.OnParameterConfigStateChangedEvent, handlerNew, handlerIn);
                } while (firstHandler != handlerIn);
            }
        }

        /// <summary>
        /// Backing field for the event. Callbacks copy it to a local before the null check, so a
        /// concurrent unsubscribe cannot null it between the check and the call.
        /// </summary>
        private IBase_GuiGroup.OnParameterConfigStateChangedEventHandler OnParameterConfigStateChangedEvent;
        /// <summary>
        /// Same compare-and-swap subscription as OnParameterConfigStateChanged, here for
        /// reconfiguration notices.
        /// </summary>
        public event IBase_GuiGroup.OnParameterReconfiguredEventHandler OnParameterReconfigured
        {
            add
            {
                IBase_GuiGroup.OnParameterReconfiguredEventHandler firstHandler = this.OnParameterReconfiguredEvent;
                IBase_GuiGroup.OnParameterReconfiguredEventHandler handlerIn;
                do
                {
                    handlerIn = firstHandler;
                    IBase_GuiGroup.OnParameterReconfiguredEventHandler handlerNew =
                        (IBase_GuiGroup.OnParameterReconfiguredEventHandler)Delegate.Combine(handlerIn, value);
                    firstHandler = Interlocked.CompareExchange(ref this.OnParameterReconfiguredEvent, handlerNew, handlerIn);
                } while (firstHandler != handlerIn);
            }
            remove
            {
                IBase_GuiGroup.OnParameterReconfiguredEventHandler firstHandler = this.OnParameterReconfiguredEvent;
                IBase_GuiGroup.OnParameterReconfiguredEventHandler handlerIn;
                do
                {
                    handlerIn = firstHandler;
                    IBase_GuiGroup.OnParameterReconfiguredEventHandler handlerNew =
                        (IBase_GuiGroup.OnParameterReconfiguredEventHandler)Delegate.Remove(handlerIn, value);
                    firstHandler = Interlocked.CompareExchange(ref this.OnParameterReconfiguredEvent, handlerNew, handlerIn);
                } while (firstHandler != handlerIn);
            }
        }
        /// <summary>
        /// Backing field read by CallbackParameter_OnParameterReconfigured.
        /// </summary>
        private IBase_GuiGroup.OnParameterReconfiguredEventHandler OnParameterReconfiguredEvent;
        /// <summary>
        /// Same lock-free add and remove loops, for parameter state changes.
        /// </summary>
        public event IBase_GuiGroup.OnParameterStateChangedEventHandler OnParameterStateChanged
        {
            add
            {
                IBase_GuiGroup.OnParameterStateChangedEventHandler firstHandler = this.OnParameterStateChangedEvent;
                IBase_GuiGroup.OnParameterStateChangedEventHandler handlerIn;
                do
                {
                    handlerIn = firstHandler;
                    IBase_GuiGroup.OnParameterStateChangedEventHandler handlerNew =
                        (IBase_GuiGroup.OnParameterStateChangedEventHandler)Delegate.Combine(handlerIn, value);
                    firstHandler = Interlocked.CompareExchange(ref this.OnParameterStateChangedEvent, handlerNew, handlerIn);
                } while (firstHandler != handlerIn);
            }
            remove
            {
                IBase_GuiGroup.OnParameterStateChangedEventHandler firstHandler = this.OnParameterStateChangedEvent;
                IBase_GuiGroup.OnParameterStateChangedEventHandler handlerIn;
                do
                {
                    handlerIn = firstHandler;
                    IBase_GuiGroup.OnParameterStateChangedEventHandler handlerNew =
                        (IBase_GuiGroup.OnParameterStateChangedEventHandler)Delegate.Remove(handlerIn, value);
                    firstHandler = Interlocked.CompareExchange(ref this.OnParameterStateChangedEvent, handlerNew, handlerIn);
                } while (firstHandler != handlerIn);
            }
        }
        /// <summary>
        /// Backing field read by CallbackParameter_OnParameterStateChanged.
        /// </summary>
        private IBase_GuiGroup.OnParameterStateChangedEventHandler OnParameterStateChangedEvent;
        /// <summary>
        /// Same lock-free add and remove loops, for value changes from any source.
        /// </summary>
        public event IBase_GuiGroup.OnParameterValueChangedEventHandler OnParameterValueChanged
        {
            add
            {
                IBase_GuiGroup.OnParameterValueChangedEventHandler firstHandler = this.OnParameterValueChangedEvent;
                IBase_GuiGroup.OnParameterValueChangedEventHandler handlerIn;
                do
                {
                    handlerIn = firstHandler;
                    IBase_GuiGroup.OnParameterValueChangedEventHandler handlerNew =
                        (IBase_GuiGroup.OnParameterValueChangedEventHandler)Delegate.Combine(handlerIn, value);
                firstHandler = Interlocked.CompareExchange(ref this.OnParameterValueChangedEvent, handlerNew, handlerIn);
                } while (firstHandler != handlerIn);
            }
            remove
            {
                IBase_GuiGroup.OnParameterValueChangedEventHandler firstHandler = this.OnParameterValueChangedEvent;
                IBase_GuiGroup.OnParameterValueChangedEventHandler handlerIn;
                do
                {
                    handlerIn = firstHandler;
                    IBase_GuiGroup.OnParameterValueChangedEventHandler handlerNew =
                        (IBase_GuiGroup.OnParameterValueChangedEventHandler)Delegate.Remove(handlerIn, value);
                firstHandler = Interlocked.CompareExchange(ref this.OnParameterValueChangedEvent, handlerNew, handlerIn);
                } while (firstHandler != handlerIn);
            }
        }
        /// <summary>
        /// Backing field read by CallbackParameter_OnParameterValueChanged.
        /// </summary>
        private IBase_GuiGroup.OnParameterValueChangedEventHandler OnParameterValueChangedEvent;
        /// <summary>
        /// Same lock-free add and remove loops, for value changes that the GUI side reports.
        /// </summary>
        public event IBase_GuiGroup.OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGui
        {
            add
            {
                IBase_GuiGroup.OnParameterValueChangedByGuiEventHandler firstHandler = this.OnParameterValueChangedByGuiEvent;
                IBase_GuiGroup.OnParameterValueChangedByGuiEventHandler handlerIn;
                do
                {
                    handlerIn = firstHandler;
                    IBase_GuiGroup.OnParameterValueChangedByGuiEventHandler handlerNew =
                        (IBase_GuiGroup.OnParameterValueChangedByGuiEventHandler)Delegate.Combine(handlerIn, value);
                    firstHandler = Interlocked.CompareExchange(ref this.OnParameterValueChangedByGuiEvent, handlerNew, handlerIn);
                } while (firstHandler != handlerIn);
            }
            remove
            {
                IBase_GuiGroup.OnParameterValueChangedByGuiEventHandler firstHandler = this.OnParameterValueChangedByGuiEvent;
                IBase_GuiGroup.OnParameterValueChangedByGuiEventHandler handlerIn;
                do
                {
                    handlerIn = firstHandler;
                    IBase_GuiGroup.OnParameterValueChangedByGuiEventHandler handlerNew =
                        (IBase_GuiGroup.OnParameterValueChangedByGuiEventHandler)Delegate.Remove(handlerIn, value);
                    firstHandler = Interlocked.CompareExchange(ref this.OnParameterValueChangedByGuiEvent, handlerNew, handlerIn);
                } while (firstHandler != handlerIn);
            }
        }
        /// <summary>
        /// Backing field read by CallbackParameter_OnParameterValueChangedByGui.
        /// </summary>
        private IBase_GuiGroup.OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGuiEvent;
        /// <summary>
        /// Same lock-free add and remove loops. Handlers of this event receive the parameter typed
        /// as IBase_SpecParameter.
        /// </summary>
        public event IBase_GuiGroup.OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpec
        {
            add
            {
                IBase_GuiGroup.OnParameterValueChangedBySpecEventHandler firstHandler = this.OnParameterValueChangedBySpecEvent;
                IBase_GuiGroup.OnParameterValueChangedBySpecEventHandler handlerIn;
                do
                {
                    handlerIn = firstHandler;
                    IBase_GuiGroup.OnParameterValueChangedBySpecEventHandler handlerNew =
                        (IBase_GuiGroup.OnParameterValueChangedBySpecEventHandler)Delegate.Combine(handlerIn, value);
                    firstHandler = Interlocked.CompareExchange(ref this.OnParameterValueChangedBySpecEvent, handlerNew, handlerIn);
                } while (firstHandler != handlerIn);
            }
            remove
            {
                IBase_GuiGroup.OnParameterValueChangedBySpecEventHandler firstHandler = this.OnParameterValueChangedBySpecEvent;
                IBase_GuiGroup.OnParameterValueChangedBySpecEventHandler handlerIn;
                do
                {
                    handlerIn = firstHandler;
                    IBase_GuiGroup.OnParameterValueChangedBySpecEventHandler handlerNew =
                        (IBase_GuiGroup.OnParameterValueChangedBySpecEventHandler)Delegate.Remove(handlerIn, value);
                    firstHandler = Interlocked.CompareExchange(ref this.OnParameterValueChangedBySpecEvent, handlerNew, handlerIn);
                } while (firstHandler != handlerIn);
            }
        }
        /// <summary>
        /// Backing field read by CallbackParameter_OnParameterValueChangedBySpec.
        /// </summary>
        private IBase_GuiGroup.OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpecEvent;

        /// <summary>
        /// Internal read/write access to mScriptAccess. UpdateDependencies reads it to decide
        /// whether to call the channel first.
        /// </summary>
        internal bool scriptAccess
        {
            get { return mScriptAccess; }
            set { mScriptAccess = value; }
        }

        /// <summary>
        /// Tears the group down only while a channel is attached. Because mChannel is set to null
        /// partway through, a second call skips the whole body. mBlocks, mScripting and
        /// mDescCollection are disposed without null checks, so they must still exist on the first
        /// call.
        /// </summary>
        internal void Unload()
        {
            if (mChannel is object)
            {
                if (mSpecParameters is object)
                {
                    // Each parameter unloads itself before its dictionary is disposed. The cast to
                    // IBase_Internal throws if a parameter does not implement that interface.
                    foreach (IBase_SpecParameter par in mSpecParameters)
                    {
                        ((IBase_Internal)par).Unload();
                    }

                    mSpecParameters.Dispose();
                    mSpecParameters = null;
                }

                mBlocks.Dispose();
                mBlocks = null;

                mChannel = null;
                mBlocks = null;
                // Scripts and results may never have been created, so they are disposed only when
                // present.
                if (Information.IsNothing(mScripts) == false)
                {
                    mScripts.Dispose();
                    mScripts = null;
                }

                if (Information.IsNothing(mScriptResults) == false)
                {
                    mScriptResults.Dispose();
                    mScriptResults = null;
                }

                mScripting.Dispose();
                mScripting = null;

                mDescCollection.Dispose();
            }
        }
        /// <summary>
        /// Only the block dictionary and the scripting helper exist after construction. The channel
        /// and parameters stay null, so Unload does nothing until a channel is attached.
        /// </summary>
        public CBase_Group(ref Brarivik.Model.BaseLibrary.SyncContext.StaSynchronizationContext syncContext)
        {
            _SyncContext = syncContext;
            mBlocks = new Brarivik.Model.DataModel.DaoWrapper.IndexedDictionary<IBase_GuiBlock>();
            mScripting = new CBase_GroupScripting(ref _SyncContext);
        }
        #endregion

        #region Parameters
        /// <summary>
        /// Fan-out order: this group's subscribers first, then every block, then the channel. For
        /// example, with two blocks and a channel, p reaches four receivers in that order. A block
        /// that is not a CBase_Block makes the cast throw, and the later receivers are then
        /// skipped.
        /// </summary>
        internal void CallbackParameter_OnParameterConfigStateChanged(IBase_GuiParameter p)
        {
            IBase_GuiGroup.OnParameterConfigStateChangedEventHandler callback = OnParameterConfigStateChangedEvent;
            if (callback is object)
            {
                callback(p);
            }

            foreach (IBase_GuiBlock block in mBlocks)
            {
                ((CBase_Block)block).CallbackParameter_OnParameterConfigStateChanged(p);
            }

            if (mChannel is object)
            {
                mChannel.CallbackParameter_OnParameterConfigStateChanged(p);
            }
        }

        /// <summary>
        /// Same fan-out order as the config-state callback: group event, each block, channel.
        /// </summary>
        internal void CallbackParameter_OnParameterReconfigured(IBase_GuiParameter p)
        {
            IBase_GuiGroup.OnParameterReconfiguredEventHandler callback = OnParameterReconfiguredEvent;
            if (callback is object)
            {
                callback(p);
            }

            foreach (IBase_GuiBlock block in mBlocks)
            {
                ((CBase_Block)block).CallbackParameter_OnParameterReconfigured(p);
            }

            if (mChannel is object)
            {
                mChannel.CallbackParameter_OnParameterReconfigured(p);
            }
        }

        /// <summary>
        /// Same three-stage fan-out, for state changes.
        /// </summary>
        internal void CallbackParameter_OnParameterStateChanged(IBase_GuiParameter p)
        {
            IBase_GuiGroup.OnParameterStateChangedEventHandler callback = OnParameterStateChangedEvent;
            if (callback is object)
            {
                callback(p);
            }

            foreach (IBase_GuiBlock block in mBlocks)
            {
                ((CBase_Block)block).CallbackParameter_OnParameterStateChanged(p);
            }

            if (mChannel is object)
            {
                mChannel.CallbackParameter_OnParameterStateChanged(p);
            }
        }

        /// <summary>
        /// Same three-stage fan-out, for value changes.
        /// </summary>
        internal void CallbackParameter_OnParameterValueChanged(IBase_GuiParameter p)
        {
            IBase_GuiGroup.OnParameterValueChangedEventHandler callback = OnParameterValueChangedEvent;
            if (callback is object)
            {
                callback(p);
            }

            foreach (IBase_GuiBlock block in mBlocks)
            {
                ((CBase_Block)block).CallbackParameter_OnParameterValueChanged(p);
            }

            if (mChannel is object)
            {
                mChannel.CallbackParameter_OnParameterValueChanged(p);
            }
        }

        /// <summary>
        /// Same three-stage fan-out, for GUI-originated value changes.
        /// </summary>
        internal void CallbackParameter_OnParameterValueChangedByGui(IBase_GuiParameter p)
        {
            IBase_GuiGroup.OnParameterValueChangedByGuiEventHandler callback = OnParameterValueChangedByGuiEvent;
            if (callback is object)
            {
                callback(p);
            }

            foreach (IBase_GuiBlock block in mBlocks)
            {
                ((CBase_Block)block).CallbackParameter_OnParameterValueChangedByGui(p);
            }

            if (mChannel is object)
            {
                mChannel.CallbackParameter_OnParameterValueChangedByGui(p);
            }
        }

        /// <summary>
        /// Only this group's own handlers get p cast to IBase_SpecParameter, and that cast throws
        /// if p is not one. Blocks and the channel receive the GUI-typed reference.
        /// </summary>
        internal void CallbackParameter_OnParameterValueChangedBySpec(IBase_GuiParameter p)
        {
            IBase_GuiGroup.OnParameterValueChangedBySpecEventHandler callback = OnParameterValueChangedBySpecEvent;
            if (callback is object)
            {
                callback((IBase_SpecParameter)p);
            }

            foreach (IBase_GuiBlock block in mBlocks)
            {
                ((CBase_Block)block).CallbackParameter_OnParameterValueChangedBySpec(p);
            }

            if (mChannel is object)
            {
                mChannel.CallbackParameter_OnParameterValueChangedBySpec(p);
            }
        }

        /// <summary>
        /// Repeats dependency passes while UpdateDependenciesOneTime reports that a
        /// script-accessible parameter was affected. The loop ends after the first pass that
        /// affects none, so a parameter that needs reconfiguring on every pass keeps it going. ret
        /// is never set here, so the result is false on every path.
        /// </summary>
        internal bool UpdateDependencies()
        {
            bool ret = false;
            do
            {
                if (scriptAccess)
                {
                    try
                    {
                        // With no channel attached this throws a NullReferenceException. The catch
                        // logs it, runs garbage collection and returns false, as it does for any
                        // other failure.
                        mChannel.UpdateDependencies();
                    }
                    catch (Exception exc)
                    {
                        log.Warn(exc.Message);
                        mScripting.CollectGarbage();
                        return false;
                    }
                }
            } while (UpdateDependenciesOneTime());
            // The consistency result is not used. The call makes each parameter run its own
            // consistency check once the loop has settled.
            CheckConsistency();
            mScripting.CollectGarbage();
            return ret;
        }

        /// <summary>
        /// One pass over all loaded parameters. A valid parameter with a dependency script is
        /// tested through GetBoolFromScript. A failed test either reconfigures the parameter from
        /// an alternative dependency index or sets it to Invalid or Disabled. A passed test, or a
        /// parameter with no script, is reconfigured only when CheckNeedForReConfig says so. A
        /// parameter that is not valid becomes Valid once a valid dependency index exists. Returns
        /// true when any script-accessible parameter took one of the marked branches.
        /// </summary>
        internal bool UpdateDependenciesOneTime()
        {

            if (Information.IsNothing(mScriptResults) == false)
            {
                mScriptResults.Dispose();
                mScriptResults = null;
            }

            bool ret = false;
            // With no loaded parameters the pass changes nothing and returns false, which ends the
            // caller's loop.
            if (!(mSpecParameters is null))
            {
                foreach (var p in mSpecParameters)
                {
                    var internCore = ((IBase_Internal)p);
                    if (p.valid)
                    {
                        if (!string.IsNullOrEmpty(internCore.dependencies.dep))
                        {
                            string varDeps = internCore.dependencies.dep;
                            // Local copies are passed because GetBoolFromScript takes ref
                            // arguments, so anything it writes back lands in these locals, not in
                            // the parameter.
                            object parameterIDV = internCore.id;

                            if (GetBoolFromScript(ref varDeps, ref parameterIDV) == false)
                            {
                                // ret is set before the alternative-index check, so a failed
                                // dependency on a script-accessible parameter asks for another
                                // pass even when it only ends up disabled.
                                if (internCore.scriptAccess)
                                    ret = true;
                                // The result goes through VB conversion rules to a flag. With the
                                // false argument it looks for a usable dependency index for a
                                // valid parameter whose script test failed.
                                if (Conversions.ToBoolean(FindValidIndexInDependencies(internCore.dependencies, false)))
                                {
                                    internCore.Config(this, internCore.dependencies.desc);
                                    internCore.CheckConsistency();
                                }
                                else
                                {
                                    // Example: removeOnDep converts to true, so the parameter
                                    // becomes eParameterInvalid; otherwise it stays visible as
                                    // eParameterDisabled.
                                    internCore.configState = Conversions.ToBoolean(internCore.dependencies.removeOnDep) ? eParameterConfigState.eParameterInvalid : eParameterConfigState.eParameterDisabled;
                                }
                            }
                            else
                            {
                                // The script test passed. Reconfiguration happens only when the
                                // parameter reports that it needs one, which keeps passes from
                                // reconfiguring everything each time.
                                if (Conversions.ToBoolean(internCore.CheckNeedForReConfig()) == true)
                                {
                                    if (internCore.scriptAccess)
                                        ret = true;
                                    internCore.Config(this, internCore.dependencies.desc);
                                    internCore.CheckConsistency();
                                }
                            }
                        }
                        else
                        {
                            // No dependency script, so the reconfiguration check is the only test
                            // applied.
                            if (Conversions.ToBoolean(internCore.CheckNeedForReConfig()) == true)
                            {
                                if (internCore.scriptAccess)
                                    ret = true;
                                internCore.Config(this, internCore.dependencies.desc);
                                internCore.CheckConsistency();
                            }
                        }
                    }
                    else
                    {
                        // The parameter is currently not valid. The true argument asks for a valid
                        // dependency index for it; without one the parameter is left untouched.
                        if (Conversions.ToBoolean(FindValidIndexInDependencies(internCore.dependencies, true)))
                        {
                            // Reconfigures only when the stored database index differs from the
                            // dependency's index. For example, DBindex 3 and idx 5 trigger Config,
                            // while 5 and 5 skip it.
                            if (internCore.DBindex != internCore.dependencies.idx)
                            {
                                if (internCore.scriptAccess)
                                    ret = true;
                                internCore.Config(this, internCore.dependencies.desc);
                                internCore.CheckConsistency();
                            }
                            // Set whether or not Config ran, so a parameter with a valid index
                            // always leaves this branch as Valid.
                            internCore.configState = eParameterConfigState.eParameterValid;
                        }
                    }
                }
                // END FOR

                if (Information.IsNothing(mScriptResults) == false)
                {
                    mScriptResults.Dispose();
                    mScriptResults = null;
                }
            }
            return ret;
        }

        /// <summary>
        /// Does not stop at the first failure, so every parameter runs its own check. With no
        /// loaded parameters it returns true.
        /// </summary>
        internal bool CheckConsistency()
        {
            bool ret = true;

            if (mSpecParameters is object)
            {
                foreach (IBase_SpecParameter param in mSpecParameters)
                {
                    if (!((IBase_Internal)param).CheckConsistency())
                        ret = false;
                }
            }

            return ret;
        }
        #endregion

        #region Interface: IBase_GuiGroup
        /// <summary>
        /// Created empty in the constructor and disposed by Unload. Callbacks iterate it to forward
        /// notices to each block.
        /// </summary>
        private Brarivik.Model.DataModel.DaoWrapper.IndexedDictionary<IBase_GuiBlock> mBlocks;
        internal Brarivik.Model.DataModel.DaoWrapper.IndexedDictionary<IBase_GuiBlock> blocks => mBlocks;
        Brarivik.Model.DataModel.DaoWrapper.IndexedDictionary<IBase_GuiBlock> IBase_GuiGroup.blocks
        {
            get
            {
                CheckDataModelDisposed();
                return mBlocks;
            }
        }

        /// <summary>
        /// Null until a channel is attached. Callbacks and Unload guard against null, but Evaluate,
        /// ClearScriptVariable and GetStringValueFromScript dereference it directly.
        /// </summary>
        private CBase_Channel mChannel;
        internal CBase_Channel channel => mChannel;
        IBase_GuiChannel IBase_GuiGroup.channel
        {
            get
            {
                CheckDataModelDisposed();
                return mChannel;
            }
        }

        /// <summary>
        /// kind is a bit mask. A parameter is selected when its kind shares any bit with the
        /// filter, e.g. kind bits 0b010 against filter 0b110 give 0b010 &gt; 0. The default selects
        /// all kinds. It does not load parameters, so it touches only those already loaded.
        /// </summary>
        public void ClearModified(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            if (mSpecParameters is object)
            {
                foreach (IBase_GuiParameter par in mSpecParameters)
                {
                    if ((par.Spec.kind & kind) > 0)
                    {
                        par.ClearModified();
                    }
                }
            }
        }

        /// <summary>
        /// Returns false if parameters cannot be loaded. Only parameters of a matching kind, in the
        /// Valid config state and with a direction other than None are tested. The first
        /// inconsistent one is logged and ends the check with false.
        /// </summary>
        public bool consistent(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            if (LoadParameters())
            {
                foreach (IBase_GuiParameter param in mSpecParameters)
                {
                    if (((param.Spec.kind & kind) > 0) && param.configState == eParameterConfigState.eParameterValid && !param.consistent("\x1B") &&  param.Spec.direction != eParameterDirection.eParameterDirectionNone)
                    {
                        log.Warn(string.Format("Parameter '{0}' (direction:{1}) is inconsistent!", param.id, param.Spec.direction));
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the stored identifier unchanged; the spec-interface id property reads the same
        /// field.
        /// </summary>
        public string get_id()
        {
            CheckDataModelDisposed();
            return m_Id;
        }

        /// <summary>
        /// Loads parameters first, then locks each one whose kind overlaps the filter; nothing
        /// happens if loading fails.
        /// </summary>
        public void LockDataset(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            if (LoadParameters())
            {
                foreach (IBase_GuiParameter param in mSpecParameters)
                {
                    if ((param.Spec.kind & kind) > 0)
                    {
                        param.LockDataset();
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty string when no channel or no module is attached. Otherwise the module
        /// translates the stored name index.
        /// </summary>
        public string name
        {
            get
            {
                CheckDataModelDisposed();
                string ret = "";
                if (mChannel is object && mChannel.modul is object)
                {
                    ret = mChannel.modul.GetTranslatedText(mNameIdx);
                }
                return ret;
            }
        }

        /// <summary>
        /// The LoadParameters result is ignored here, so this can return null when loading fails.
        /// The IBase_SpecGroup version instead returns null explicitly.
        /// </summary>
        public Brarivik.Model.DataModel.DaoWrapper.IndexedDictionary<IBase_SpecParameter> parameters
        {
            get
            {
                CheckDataModelDisposed();
                LoadParameters();
                return mSpecParameters;
            }
        }

        /// <summary>
        /// Loads parameters, then resets every parameter whose kind overlaps the filter; the cast
        /// requires each spec parameter to also be an IBase_GuiParameter.
        /// </summary>
        public void ResetValue(eParameterKind kind = eParameterKind.eParamKindAllKinds)

        {
            CheckDataModelDisposed();
            if (LoadParameters())
            {
                foreach (var par in mSpecParameters)
                {
                    var guiPar = (Brarivik.Model.DataModel.IBase_GuiParameter)par;
                    if ((guiPar.Spec.kind & kind) > 0)
                    {
                        guiPar.ResetValue();
                    }
                }
            }
        }

        /// <summary>
        /// Like ClearModified, it acts only on parameters that are already loaded and never
        /// triggers a load.
        /// </summary>
        public void SetUnknown(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            if (mSpecParameters is object)
            {
                foreach (IBase_GuiParameter par in mSpecParameters)
                {
                    if ((par.Spec.kind & kind) > 0)
                    {
                        par.SetUnknown();
                    }
                }
            }
        }

        /// <summary>
        /// Unlike SetUnknown, this loads parameters first, so it can act on a group whose
        /// parameters were not loaded yet.
        /// </summary>
        public void ClearUnknown(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            if (LoadParameters())
            {
                foreach (IBase_GuiParameter par in mSpecParameters)
                {
                    if ((par.Spec.kind & kind) > 0)
                    {
                        par.ClearUnknown();
                    }
                }
            }
        }

        /// <summary>
        /// Returns this same object seen through its spec interface; Gui does the reverse.
        /// </summary>
        public IBase_SpecGroup Spec
        {
            get
            {
                CheckDataModelDisposed();
                return this;
            }
        }

        /// <summary>
        /// Mirror of LockDataset: loads parameters, then unlocks each one whose kind overlaps the
        /// filter.
        /// </summary>
        public void UnlockDataset(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            if (LoadParameters())
            {
                foreach (IBase_GuiParameter param in mSpecParameters)
                {
                    if ((param.Spec.kind & kind) > 0)
                    {
                        param.UnlockDataset();
                    }
                }
            }
        }

        #endregion

        #region Interface: IBase_ScriptingGroup

        /// <summary>
        /// The scripting view of the parameters is handed out only after a successful load;
        /// otherwise it is null.
        /// </summary>
        CBase_ScriptingParameters IBase_ScriptingGroup.parameters
        {
            get
            {
                CheckDataModelDisposed();
                CBase_ScriptingParameters ret = null;
                if (LoadParameters())
                {
                    ret = mScripting.parameters;
                }
                return ret;
            }
        }
        #endregion

        #region Interface: IBase_SpecGroup
        /// <summary>
        /// Same channel reference as the GUI view, typed as the spec interface.
        /// </summary>
        IBase_SpecChannel IBase_SpecGroup.channel
        {
            get
            {
                CheckDataModelDisposed();
                return mChannel;
            }
        }

        public IBase_SpecGroup Clone()
        {
            CheckDataModelDisposed();
            return null;
        }

        /// <summary>
        /// The explicit interface member below routes through this public method, so both entry
        /// points take the same path.
        /// </summary>
        public bool IBase_SpecGroup_Compare(IBase_SpecGroup @ref, eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            CheckDataModelDisposed();
            return Compare(@ref, kind);
        }
        bool IBase_SpecGroup.Compare(IBase_SpecGroup @ref, eParameterKind kind)
        {
            return IBase_SpecGroup_Compare(@ref, kind);
        }

        /// <summary>
        /// Returns the description collection that Unload disposes. After Unload the reference
        /// still points at the disposed collection.
        /// </summary>
        public Brarivik.Model.DataModel.DaoWrapper.IndexedDictionary<object> desc
        {
            get
            {
                CheckDataModelDisposed();
                return mDescCollection;
            }
        }

        /// <summary>
        /// A DBNull script yields null. Anything else is turned into a string and evaluated raw,
        /// without the version-prefix handling. Any exception is logged with the script text and
        /// null is returned, so callers cannot tell a failed script from a null result.
        /// </summary>
        public System.Object EvaluateScript(System.Object script)
        {
            CheckDataModelDisposed();

            if (!Information.IsDBNull(script))
            {
                try
                {
                    string resultStr = Convert.ToString(script);
                    return EvaluateRawScript(ref resultStr);
                }
                catch (Exception exc)
                {

                    log.Error("(" + script + "): Error during execution!", exc);

                }
            }
            return null;
        }

        public IBase_GuiGroup Gui
        {
            get
            {
                CheckDataModelDisposed();
                return this;
            }
        }

        /// <summary>
        /// Explicit spec-interface access to the same identifier that get_id returns.
        /// </summary>
        string IBase_SpecGroup.id
        {
            get
            {
                CheckDataModelDisposed();
                return m_Id;
            }
        }

        /// <summary>
        /// Returns null explicitly when parameters cannot be loaded.
        /// </summary>
        Brarivik.Model.DataModel.DaoWrapper.IndexedDictionary<IBase_SpecParameter> IBase_SpecGroup.parameters
        {
            get
            {
                CheckDataModelDisposed();
                if (LoadParameters())
                {
                    return mSpecParameters;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Read-only view of the flag that internal code can set through scriptAccess.
        /// </summary>
        bool IBase_SpecGroup.scriptAccess
        {
            get
            {
                CheckDataModelDisposed();
                return mScriptAccess;
            }
        }
        #endregion

        #region Scripting
        /// <summary>
        /// A module model version index above 0 selects the prefix syntax of EvaluateV1; otherwise
        /// the whole text is evaluated raw. asString is honored only on the raw path.
        /// </summary>
        internal System.Object Evaluate(ref string script, ref IBase_SpecParameter paraContext, bool ignoreError = false, bool asString=false)
        {
            if (mChannel.modul.GetModelVersionIndex() > 0)
            {
                return EvaluateV1(ref script, ref paraContext, ignoreError);
            }
            else
            {
                return EvaluateRawScript(ref script, ignoreError, asString);
            }
        }

        /// <summary>
        /// Only the first two characters decide the outcome. For example, "#:a+b" and "!:a+b" both
        /// evaluate "a+b", while "a+b" comes back unchanged as a literal string.
        /// </summary>
        internal System.Object EvaluateV1(ref string script, ref IBase_SpecParameter paraContext, bool ignoreError = false)
        {
            switch (Strings.Left(script, 2)) 
            {
                case "#:": 
                {
                    string s = Strings.Mid(script, 3);
                    return EvaluateRawScript(ref s, ignoreError);
                }

                case "!:": 
                {
                    string s = Strings.Mid(script, 3);
                    return EvaluateRawScript(ref s, ignoreError);
                }

                default: 
                {
                        return script;
                }
            }
        }

        /// <summary>
        /// script is passed by ref, so the caller's variable gets the cleaned text. Every CR and LF
        /// is removed without inserting a space, e.g. "x\r\n+1" becomes "x+1", and every "^^" is
        /// removed. If parameters cannot be loaded, nothing is evaluated and null is returned.
        /// </summary>
        internal System.Object EvaluateRawScript(ref string script, bool ignoreError = false,bool asString=false)
        {
            if (script.Contains("\r") | script.Contains("\r\n") | script.Contains("\n"))
            {
                script = script.Replace("\r", "").Replace("\r\n", "").Replace("\n", "");
            }

            if (script.Contains("^^"))
            {
                script = script.Replace("^^", string.Empty);
            }

            object result = null;
            if (LoadParameters() == true)
            {
                try
                {
                    // asString and ignoreError are merged into a single flag for the helper.
                    result = mScripting.Evaluate(script, asString|ignoreError);
                    if (asString)
                    {
                        // In string mode a null result falls back to the cleaned script text
                        // itself.
                        if (result is null)
                            return script;
                    }
                    else
                    {
                        if (!ignoreError && result is null)
                        {
                            log.Error(string.Format("Parameter '{0}':EvaluateRawScript({1}): Result is Null or Empty!", m_Id, script));
                        }
                    }

                }
                catch (Exception)
                {
                    
                    // Exceptions are swallowed without logging and turn into a null result.
                    result = null;

                }
            }
            return result;
        }

        /// <summary>
        /// The helper receives the script by ref and may change the caller's variable. This method
        /// returns null whatever the script does.
        /// </summary>
        public System.Object ExecuteScript(ref string script)
        {
            object result = null;
            mScripting.ExecuteScript(ref script);
            return result;
        }

        /// <summary>
        /// Rewrites script in place. With a model version above 0, only "#:" or "!:" prefixed text
        /// is replaced by its evaluated result converted to a string. Otherwise, text containing a
        /// quoted call opener is evaluated in string mode. Failing that, a quoted literal loses its
        /// quotes, e.g. "\"abc\"" becomes "abc", while a lone quote character is left as is. Errors
        /// are logged with parameterID, and script keeps whatever value it had when the error
        /// occurred.
        /// </summary>
        internal void GetStringValueFromScript(ref string script, ref object parameterID)
        {
            try
            {
                if (mChannel.modul.GetModelVersionIndex() > 0)
                {
                    switch (Strings.Left(script, 2))
                    {
                        case "#:":
                            {
                                string s = Strings.Mid(script, 3);
                                script = Conversions.ToString(EvaluateRawScript(ref s));
                                break;
                            }

                        case "!:":
                            {
                                string s = Strings.Mid(script, 3);
                                script = Conversions.ToString(EvaluateRawScript(ref s));
                                break;
                            }
                    }
                }
                else if (Strings.InStr(script, "(\"", CompareMethod.Binary) > 0)
                {
                    script = Conversions.ToString(EvaluateRawScript(ref script,false,true));
                }
                else if (Strings.Len(script) > 1 && string.Compare(Strings.Left(script, 1), "\"", false) == 0 && string.Compare(Strings.Right(script, 1), "\"", false) == 0)
                {
                    script = Strings.Mid(script, 2, Strings.Len(script) - 2);
                }
            }
            catch (Exception)
            {

                log.Error(string.Format("('{0}')(ParameterId {1}) could not be processed!", script, parameterID));
            }

        }

        /// <summary>
        /// script is a by-value parameter here, so the caller's string is not changed; the
        /// rewritten text is returned instead.
        /// </summary>
        internal string GetStringValueFromScript2(string script, ref object parameterID)
        {
            GetStringValueFromScript(ref script, ref parameterID);
            return script;
        }

        /// <summary>
        /// Replaces the variable with clearString unless it still holds script text. With a model
        /// version above 0 only "!:" text is kept, so "#:" text is cleared. Otherwise text
        /// containing a quoted call opener is kept.
        /// </summary>
        internal void ClearScriptVariable(ref string scriptVariable,ref string clearString)
        {
            if (mChannel.modul.GetModelVersionIndex() > 0)
            {
                if (string.Compare(Strings.Left(scriptVariable,2),"!:",false)!= 0)
                {
                    scriptVariable = clearString;
                }
            }
            else
            {
                if (Strings.InStr(scriptVariable, "(\"", CompareMethod.Binary) == 0)
                {
                    scriptVariable = clearString;
                }
            }
        }

        /// <summary>
        /// Loads scripts on each call before returning the store, which may still be null if
        /// loading produced none.
        /// </summary>
        internal dbStructure Scripts()
        {
            LoadScripts();
            return mScripts;
        }

        /// <summary>
        /// Creates an empty store on first use, so callers never receive null.
        /// </summary>
        internal dbStructure ScriptResults()
        {
            if ( mScriptResults is null)
            {
                mScriptResults = new dbStructure();
            }
            return mScriptResults;
        }

        /// <summary>
        /// The key is converted with VB rules to a string before lookup. The check is against the
        /// per-pass results, not against mScripts.
        /// </summary>
        internal bool Contains(System.Object key)
        {
            if (mScriptResults is null)
            {
                mScriptResults = new dbStructure();
            }
            return mScriptResults.Contains(Conversions.ToString( key));
        }
        #endregion

        #region IDisposable Support
        /// <summary>
        /// Set only after Unload returns inside Dispose(true). If Unload throws, the object still
        /// reports itself as not disposed.
        /// </summary>
        private bool _IsDisposed = false;

        /// <summary>
        /// This property provides the ability to know if the current model exemplar is disposed
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        /// <remarks></remarks>
        public bool IsDisposed
        {
            get
            {
                return _IsDisposed;
            }
        }

        /// <summary>
        /// Has an empty body, so members that call it behave the same before and after Dispose.
        /// </summary>
        private void CheckDataModelDisposed()
        {
        }

        // This code added by Visual Basic to correctly implement the disposable pattern.
        protected virtual void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls do nothing. With disposing false no teardown
            // is done.
            if (!_IsDisposed)
            {
                if (disposing)
                {
                        Unload();
                        _IsDisposed = true;
                }
            }
        }

        // This code added by Visual Basic to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(ByVal disposing As Boolean) above.
            Dispose(true);
            // Tells the runtime that no finalizer needs to run for this object after explicit
            // disposal.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}

/*
 * Holds one decimal-valued parameter of a data-model group and exposes it to COM through GUI,
 * specification and internal interfaces that all resolve to the same object. The raw value lives
 * in mValue. mOldValue and mOldValueExt keep the last acknowledged state, so modified compares
 * them and ClearModified copies the current state over them. The realGain and realOffset
 * descriptors map the raw value to and from realvalue. Descriptor fields come from
 * mDescCollection, either read directly or evaluated as scripts by the owning group.
 * CheckConsistency re-reads scaling, limits and unit before it validates the value. Every
 * notification raised here goes first to the parameter's own event and then to the owning group's
 * matching callback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using Brarivik.Common.Logging;
using Brarivik.Model.DataModel.DaoWrapper;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Brarivik.Model.DataModel
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public partial class CBase_ParameterDecimal : IBase_GuiParameter, IBase_SpecParameter, IBase_Internal, IDisposable
    {

        /// <summary>
        /// Raw stored value. realvalue derives from it through gain and offset, and it is compared
        /// against mOldValue to decide modified.
        /// </summary>
        private object mValue;
        /// <summary>
        /// Value at the last ClearModified. modified stays true while mValue differs from it or the
        /// extension codes differ.
        /// </summary>
        private object mOldValue;
        /// <summary>
        /// Reported by modifiedByGui and reset to false by ClearModified when that method accepts a
        /// change.
        /// </summary>
        private bool mValueModifiedGui;
        private int mBitLength;
        /// <summary>
        /// Scale factor between raw value and realvalue. CheckConsistency reloads it from the
        /// 'realGain' descriptor, falls back to 1.0 through TolerateNull, and replaces 0 with 1.
        /// </summary>
        private double mRealGain;
        /// <summary>
        /// Offset between raw value and realvalue. CheckConsistency reloads it from the
        /// 'realOffset' descriptor, with 0.0 as the TolerateNull fallback.
        /// </summary>
        private double mRealOffset;
        /// <summary>
        /// Lower bound used by CheckConsistency; it is re-evaluated from mMinScript whenever that
        /// script text is non-empty.
        /// </summary>
        private object mMinValue;
        /// <summary>
        /// Upper bound used by CheckConsistency; it is re-evaluated from mMaxScript whenever that
        /// script text is non-empty.
        /// </summary>
        private object mMaxValue;
        /// <summary>
        /// Unit text returned by unit; it is recomputed from mUnitScript when that script text is
        /// non-empty.
        /// </summary>
        private string mUnitValue;
        /// <summary>
        /// Result of the last CheckConsistency. State-changed notifications fire only when a new
        /// result differs from this value.
        /// </summary>
        private bool mConsistent;
        /// <summary>
        /// Reasons for the last failed consistency check, appended in check order and reset to
        /// empty at the start of each check.
        /// </summary>
        private string mError;
        private object mTag;
        private eParameterKind mKind;
        /// <summary>
        /// Descriptor fields looked up by string key. The group's script evaluation also receives
        /// this collection by reference.
        /// </summary>
        private IndexedDictionary<object> mDescCollection;
        /// <summary>
        /// Identifier handed by reference to every group script call; whatever comes back is
        /// converted to a string and stored again.
        /// </summary>
        private string m_Id;
        /// <summary>
        /// Owning group. It receives callbacks for every notification and leads through
        /// channel.modul to translation, version and script-cache services.
        /// </summary>
        private CBase_Group mGroup;
        /// <summary>
        /// When non-empty, CheckConsistency evaluates this text through the group to get mMinValue,
        /// then passes it to ClearScriptVariable.
        /// </summary>
        private string mMinScript;
        private string mMaxScript;
        private string mUnitScript;
        /// <summary>
        /// Exposed unchanged through DBindex.
        /// </summary>
        private int mDBIndex;
        /// <summary>
        /// Compared with eParameterValid by valid; it changes only through the IBase_Internal
        /// setter, which notifies on change.
        /// </summary>
        private eParameterConfigState mConfigState;
        /// <summary>
        /// When true, a value change in ResetValue also clears the module's dynamic-script cache.
        /// </summary>
        private bool mScriptAccess;
        /// <summary>
        /// Set and cleared by SetUnknown and ClearUnknown, which notify only on a real transition;
        /// ResetValue may also clear it silently.
        /// </summary>
        private bool mUnknown;
        /// <summary>
        /// While true, editable reports false whatever the descriptor says.
        /// </summary>
        private bool mLocked;
        private int mLanguage;
        /// <summary>
        /// Extension code describing the value's state. Any value above 0 makes CheckConsistency
        /// fail, and errorStr exposes it as a number.
        /// </summary>
        private eParameterValueExt mValueExt;
        private eParameterValueExt mOldValueExt;
        /// <summary>
        /// Created in the constructor and disposed and released by Unload.
        /// </summary>
        private CBase_ParamDependency mDepend;
        private bool _IsDisposed;

        private static readonly Brarivik.Common.Logging.ILog log = Brarivik.Common.Logging.LogManager.GetLogger(typeof(CBase_ParameterDecimal));

        /// <summary>
        /// Script fields start empty so that the "!= \"\"" checks in unit and CheckConsistency
        /// treat them as having no script. An exception while creating the dependency object is
        /// logged and not rethrown, which would leave mDepend null.
        /// </summary>
        public CBase_ParameterDecimal()
        {
            mError = "";
            mMinScript = "";
            mMaxScript = "";
            mUnitScript = "";
            try
            {
                mInitialized = eParameterIniState.iniStateInstantiated;
                mDepend = new CBase_ParamDependency();
            }
            catch (Exception ex)
            {
                log.Error("Error when creating instance of parameter object!");
            }
        }

        #region " Base_GuiParameter Interface "

        /// <summary>
        /// Descriptor value converted to the enum. Any level above none is forced back to none when
        /// the module's GUI has authentication off. For example, a stored 2 becomes
        /// eParameterAuthNone if modul.Gui.authentification is false. If group, channel or module
        /// is missing, the stored level is returned unchanged.
        /// </summary>
        public eParameterAuthentification authentification
        {
            get
            {
                CheckDataModelDisposed();
                eParameterAuthentification returnValue = (eParameterAuthentification)Conversions.ToInteger(mDescCollection["authentification"]);
                if ((int)returnValue > 0 && this.mGroup != null && this.mGroup.channel != null && this.mGroup.channel.modul != null && !this.mGroup.channel.modul.Gui.authentification)
                {
                    returnValue = eParameterAuthentification.eParameterAuthNone;
                }
                return returnValue;
            }
        }

        public eParameterConfigState configState
        {
            get
            {
                CheckDataModelDisposed();
                return mConfigState;
            }
        }

        /// <summary>
        /// Translates the text index stored under "description", with 0 passed to TolerateNull as
        /// fallback. It returns an empty string unless the group, channel and module are all
        /// present.
        /// </summary>
        public string description
        {
            get
            {
                CheckDataModelDisposed();
                string returnValue = "";
                if (this.mGroup != null && this.mGroup.channel != null && this.mGroup.channel.modul != null)
                {
                    returnValue = this.mGroup.channel.modul.GetTranslatedText(Conversions.ToInteger(ModelHelper.TolerateNull(mDescCollection["description"], 0)));
                };
                return returnValue;
            }
        }

        /// <summary>
        /// Accepts the current value and extension code as the new baseline. The comparison makes
        /// repeated calls raise nothing once nothing differs; only a real change resets the GUI
        /// flag and raises state-changed.
        /// </summary>
        public void ClearModified()
        {
            CheckDataModelDisposed();
            if (!Conversions.ToBoolean(Operators.AndObject(Operators.CompareObjectEqual(mOldValue, mValue, false), mOldValueExt == mValueExt)))
            {
                mOldValue = mValue;
                mOldValueExt = mValueExt;
                mValueModifiedGui = false;
                if (OnParameterStateChangedEvent != null) OnParameterStateChangedEvent(this);
                if (this.mGroup != null) this.mGroup.CallbackParameter_OnParameterStateChanged(this);
            }
        }

        /// <summary>
        /// The descriptor flag is combined with !mLocked through late-bound object And, so the
        /// descriptor value must convert to a boolean.
        /// </summary>
        public bool editable
        {
            get
            {
                CheckDataModelDisposed();
                return Conversions.ToBoolean(Operators.AndObject(mDescCollection["editable"], !mLocked));
            }
        }

        
        /// <summary>
        /// Returns the plugin name and writes its argument string to args. Unlike name or
        /// description, this reads mGroup.channel.modul without null checks, so the parameter must
        /// be attached to a group with a channel and module.
        /// </summary>
        public string EditPlugin([Optional, DefaultParameterValue("")] ref string args)
        {
            string envelopeReturn;
            CheckDataModelDisposed();
            envelopeReturn = Conversions.ToString(ModelHelper.TolerateNull(mDescCollection["EditPlugin"], ""));
            args = Conversions.ToString(ModelHelper.TolerateNull(mDescCollection["editPluginArguments"], ""));
            // For model version index above 0, a leading two-character "#:" or "!:" marker is
            // removed. For example, "#:abc" becomes "abc"; any other prefix is left as is.
            if (mGroup.channel.modul.GetModelVersionIndex() > 0)
            {
                string argType = Strings.Left(args, 2);
                if (Operators.CompareString(argType, "#:", false) == 0)
                {
                    args = Strings.Mid(args, 3);
                }
                else if (Operators.CompareString(argType, "!:", false) == 0)
                {
                    args = Strings.Mid(args, 3);
                }
            }
            return envelopeReturn;
        }

        
        public eEditType editType
        {
            get
            {
                CheckDataModelDisposed();
                return eEditType.standard;
            }
        }

        public IndexedDictionary<string> editValues
        {
            get
            {
                CheckDataModelDisposed();
                return null;
            }
        }

        /// <summary>
        /// Decimal text of the numeric extension code; Compare reads only the first character of
        /// another parameter's errorStr.
        /// </summary>
        public string errorStr
        {
            get
            {
                CheckDataModelDisposed();
                return Convert.ToString((int)mValueExt);
            }
        }

        public int expertOnly
        {
            get
            {
                CheckDataModelDisposed();
                return EvaluateExpertOnly();
            }
        }

        /// <summary>
        /// Evaluates the "expertOnly" descriptor as a script. If evaluation or integer conversion
        /// throws, it logs the raw descriptor text and returns 0.
        /// </summary>
        private int EvaluateExpertOnly()
        {
            try
            {
                return Conversions.ToInteger(this.desc("expertOnly", true));
            }
            catch (Exception ex)
            {

                log.Error("Script '" + this.desc("expertOnly") + "' could not be processed!" );
                return 0;
            }
        }

        public IBase_GuiGroup group
        {
            get
            {
                CheckDataModelDisposed();
                return mGroup;
            }
        }

        /// <summary>
        /// Same lookup as name, but resolves a translated file through the "html" index instead of
        /// a text.
        /// </summary>
        public string html
        {
            get
            {
                CheckDataModelDisposed();
                string returnValue = "";
                if (this.mGroup != null && this.mGroup.channel != null && this.mGroup.channel.modul != null)
                {
                    returnValue = this.mGroup.channel.modul.GetTranslatedFile(Conversions.ToInteger(ModelHelper.TolerateNull(mDescCollection["html"], 0)));
                };
                return returnValue;
            }
        }

        public string id
        {
            get
            {
                CheckDataModelDisposed();
                return m_Id;
            }
        }

        /// <summary>
        /// Compares editable before and after, so reconfigured fires only if locking actually
        /// changes editability. Locking a parameter whose descriptor is already non-editable raises
        /// nothing.
        /// </summary>
        public void LockDataset()
        {
            CheckDataModelDisposed();
            bool oldValue = editable;
            mLocked = true;
            if (oldValue != editable)
            {
                if (OnParameterReconfiguredEvent != null) OnParameterReconfiguredEvent(this);
                if (this.mGroup != null) this.mGroup.CallbackParameter_OnParameterReconfigured(this);
            }
        }

        /// <summary>
        /// Mirror of LockDataset: it notifies only if unlocking makes the parameter editable again.
        /// </summary>
        public void UnlockDataset()
        {
            CheckDataModelDisposed();
            bool oldValue = editable;
            mLocked = false;
            if (oldValue != editable)
            {
                if (OnParameterReconfiguredEvent != null) OnParameterReconfiguredEvent(this);
                if (this.mGroup != null) this.mGroup.CallbackParameter_OnParameterReconfigured(this);
            }
        }

        public object Max
        {
            get
            {
                CheckDataModelDisposed();
                return mMaxValue;
            }
        }

        public object Min
        {
            get
            {
                CheckDataModelDisposed();
                return mMinValue;
            }
        }

        /// <summary>
        /// True while either the value (late-bound object comparison) or the extension code differs
        /// from what ClearModified last stored.
        /// </summary>
        public bool modified
        {
            get
            {
                CheckDataModelDisposed();
                bool returnValue = Conversions.ToBoolean(Operators.OrObject(Operators.CompareObjectNotEqual(mValue, mOldValue, false),
                                                                               !(mValueExt == mOldValueExt)));
                return returnValue;
            }
        }

        public bool modifiedByGui
        {
            get
            {
                CheckDataModelDisposed();
                return mValueModifiedGui;
            }
        }

        /// <summary>
        /// Translates the text index under "name"; it returns an empty string unless the whole
        /// group, channel and module chain is present.
        /// </summary>
        public string name
        {
            get
            {
                CheckDataModelDisposed();
                string returnValue = "";
                if (this.mGroup != null && this.mGroup.channel != null && this.mGroup.channel.modul != null)
                {
                    returnValue = this.mGroup.channel.modul.GetTranslatedText(Conversions.ToInteger(ModelHelper.TolerateNull(mDescCollection["name"], 0)));
                };
                return returnValue;
            }
        }

        public bool unknown
        {
            get
            {
                CheckDataModelDisposed();
                return mUnknown;
            }
        }

        /// <summary>
        /// Raises state-changed only on the false-to-true transition, so repeated calls are quiet.
        /// </summary>
        public void SetUnknown()
        {
            CheckDataModelDisposed();
            if (!mUnknown)
            {
                mUnknown = true;
                if (OnParameterStateChangedEvent != null) OnParameterStateChangedEvent(this);
                if (this.mGroup != null) this.mGroup.CallbackParameter_OnParameterStateChanged(this);
            }
        }

        public void ClearUnknown()
        {
            CheckDataModelDisposed();
            if (mUnknown)
            {
                mUnknown = false;
                if (OnParameterStateChangedEvent != null) OnParameterStateChangedEvent(this);
                if (this.mGroup != null) this.mGroup.CallbackParameter_OnParameterStateChanged(this);
            }
        }

        /// <summary>
        /// Returns the same instance typed as the specification interface; Gui does the reverse.
        /// </summary>
        public IBase_SpecParameter Spec
        {
            get
            {
                CheckDataModelDisposed();
                return this;
            }
        }

        /// <summary>
        /// Reads the "trendvariable" descriptor as a boolean, with false as the TolerateNull
        /// fallback.
        /// </summary>
        public bool trendVariable
        {
            get
            {
                CheckDataModelDisposed();
                return Conversions.ToBoolean(ModelHelper.TolerateNull(mDescCollection["trendvariable"], false));
            }
        }

        /// <summary>
        /// CheckLanguage runs before any script is evaluated. A non-empty mUnitScript is copied
        /// into mUnitValue, which the group then rewrites in place from the script. The script
        /// field is then passed by reference, with an empty string, to ClearScriptVariable.
        /// </summary>
        public string unit
        {
            get
            {
                CheckDataModelDisposed();
                CheckLanguage();
                if ((Operators.CompareString(this.mUnitScript, "", false) != 0))
                {
                    // from script
                    this.mUnitValue = this.mUnitScript;
                    object idValue = this.m_Id;
                    this.mGroup.GetStringValueFromScript(ref this.mUnitValue, ref idValue);
                    this.m_Id = Conversions.ToString(idValue);
                    string emptyValue = "";
                    this.mGroup.ClearScriptVariable(ref this.mUnitScript, ref emptyValue);
                }
                return this.mUnitValue;
            }
        }

        #endregion

        #region "IBase_Parameter Interface"

        /// <summary>
        /// Re-reads scaling, limits and unit, then validates the value, returning false and filling
        /// mError on failure. Example: value 5, min 10, max 20 gives false with mError "Value (5)
        /// is lower than Minimum (10) ". It needs mGroup, because the group is used without null
        /// checks.
        /// </summary>
        public bool CheckConsistency()
        {
            CheckDataModelDisposed();
            bool returnValue = true;
            mError = "";
            double oldRealGain = this.mRealGain;
            double oldRealOffset = this.mRealOffset;

            string strVarGain = "realGain";
            object idValue = this.m_Id;
            object gainDesc = this.mGroup.GetParameterDescAsScript(ref strVarGain, ref this.mDescCollection, ref idValue, VariantType.Double);
            this.m_Id = Conversions.ToString(idValue);
            this.mRealGain = Conversions.ToDouble(ModelHelper.TolerateNull(gainDesc, 1.0));
            string strVarOffset = "realOffset";
            idValue = this.m_Id;
            object offsetDesc = this.mGroup.GetParameterDescAsScript(ref strVarOffset, ref this.mDescCollection, ref idValue, VariantType.Double);
            this.m_Id = Conversions.ToString(idValue);
            this.mRealOffset = Conversions.ToDouble(ModelHelper.TolerateNull(offsetDesc, 0.0));
            // Logs a zero gain and replaces it with 1.0 before any realvalue conversion can divide
            // by it.
            if ((this.mRealGain == 0.0))
            {
                log.Error("(ParamId " + this.mDescCollection["ParameterId"] + ") mRealgain = 0 would possibly cause division-by-zero error and is changed to 1!");
                this.mRealGain = 1.0;
            }
            // Only iniStateValueSet is greater than iniStateDefault, so the real value is
            // preserved only after a value was set, not while the parameter is merely instantiated
            // or still at its default.
            if ((mInitialized > eParameterIniState.iniStateDefault))
            {
                // realvalue expected to be the same after changing realoffset/realgain
                this.KeepRealValue(oldRealGain, oldRealOffset);
            }

            // Snapshots of the limits and unit, taken before the scripts are re-evaluated, let the
            // end of the method detect a reconfiguration.
            object myMin = this.mMinValue;
            object myMax = this.mMaxValue;
            string myUnit = this.mUnitValue;
            if ((Operators.CompareString(this.mMinScript, "", false) != 0))
            {
                idValue = this.m_Id;
                this.mMinValue = this.mGroup.GetDecimalFromScript(ref this.mMinScript, ref idValue);
                this.m_Id = Conversions.ToString(idValue);
                string emptyValue = "";
                this.mGroup.ClearScriptVariable(ref this.mMinScript, ref emptyValue);
            }

            // Late-bound comparison. mError is plain assignment here because it was reset at the
            // top; the later checks append.
            if (Operators.ConditionalCompareObjectLess(this.mValue, this.mMinValue, false))
            {
                returnValue = false;
                this.mError = "Value (" + Conversions.ToString(this.mValue) + ") is lower than Minimum (" + Conversions.ToString(this.mMinValue) + ") ";
            }
            if ((Operators.CompareString(this.mMaxScript, "", false) != 0))
            {
                // from script
                idValue = this.m_Id;
                this.mMaxValue = this.mGroup.GetDecimalFromScript(ref this.mMaxScript, ref idValue);
                this.m_Id = Conversions.ToString(idValue);
                string emptyValue = "";
                this.mGroup.ClearScriptVariable(ref this.mMaxScript, ref emptyValue);
            }

            if (Operators.ConditionalCompareObjectGreater(this.mValue, this.mMaxValue, false))
            {
                returnValue = false;
                this.mError = (this.mError + "Value (" + Conversions.ToString(this.mValue) + ") is bigger than Maximum (" + Conversions.ToString(this.mMaxValue) + ") ");
            }
        
            // A non-normal extension code fails the check even when the number itself lies inside
            // the limits.
            if ((int)this.mValueExt > 0)
            {
                returnValue = false;
                this.mError = (this.mError + "ValueExt = " + Conversions.ToString((int)this.mValueExt));
            }
            // The && means EvaluateConsistency runs only if every earlier check passed, and it
            // receives mValue by reference.
            if ((returnValue && !this.EvaluateConsistency(ref this.mValue)))
            {
                returnValue = false;
                this.mError = (this.mError + "Value (" + Conversions.ToString(this.mValue) + ") didn't pass the additional consistency check");
            }

            // Reading unit re-evaluates mUnitScript so that mUnitValue can be compared with the
            // snapshot on the next line.
            var x = this.unit; // Forces update of unit
            // Uses non-short-circuit | so every comparison is evaluated. Any change to min, max,
            // unit, gain or offset raises one reconfigured notification.
            if ((Operators.ConditionalCompareObjectNotEqual(myMin, this.mMinValue, false) | Operators.ConditionalCompareObjectNotEqual(myMax, this.mMaxValue, false) | (Operators.CompareString(this.mUnitValue, myUnit, false) != 0)
              | (oldRealGain != this.mRealGain) | (oldRealOffset != this.mRealOffset)))
            {
                if (this.OnParameterReconfiguredEvent != null) this.OnParameterReconfiguredEvent(this);
                if (this.mGroup != null) this.mGroup.CallbackParameter_OnParameterReconfigured(this);
            }
            // State-changed fires only when the overall consistency result flips, not on every
            // failed check.
            if ((this.mConsistent != returnValue))
            {
                this.mConsistent = returnValue;
                if (this.OnParameterStateChangedEvent != null) this.OnParameterStateChangedEvent(this);
                if (this.mGroup != null) this.mGroup.CallbackParameter_OnParameterStateChanged(this);
            }
            return returnValue;

        }

        /// <summary>
        /// Re-evaluates the gain and offset descriptors without storing them and returns boxed true
        /// if either differs from the value in use. Gain is checked first, so the offset script is
        /// not evaluated when the gain already differs. Only m_Id may be rewritten.
        /// </summary>
        public object CheckNeedForReConfig()
        {
            CheckDataModelDisposed();

            string descField = "realGain";
            object idValue = this.m_Id;
            object gainDesc = this.mGroup.GetParameterDescAsScript(ref descField, ref this.mDescCollection, ref idValue, VariantType.Double);
            this.m_Id = Conversions.ToString(idValue);
            if ((Conversions.ToDouble(this.mRealGain) != Conversions.ToDouble(ModelHelper.TolerateNull(gainDesc, 1.0))))
            {
                return true;
            }
            descField = "realOffset";
            idValue = this.m_Id;
            object offsetDesc = this.mGroup.GetParameterDescAsScript(ref descField, ref this.mDescCollection, ref idValue, VariantType.Double);
            this.m_Id = Conversions.ToString(idValue);
            if ((Conversions.ToDouble(this.mRealOffset) != Conversions.ToDouble(ModelHelper.TolerateNull(offsetDesc, 0.0))))
            {
                return true;
            }
            return false;
        }

        public int DBindex
        {
            get
            {
                CheckDataModelDisposed();
                return this.mDBIndex;
            }
        }

        #endregion

        #region "IBase_Internal Interface "

        string IBase_Internal.id
        {
            get
            {
                CheckDataModelDisposed();
                return m_Id;
            }
        }

        /// <summary>
        /// The setter notifies config-state listeners only when the assigned state differs from the
        /// stored one.
        /// </summary>
        eParameterConfigState IBase_Internal.configState
        {
            get
            {
                CheckDataModelDisposed();
                return this.mConfigState;
            }
            set
            {
                CheckDataModelDisposed();
                eParameterConfigState oldState = this.mConfigState;
                this.mConfigState = value;
                if ((oldState != this.mConfigState))
                {
                    if (this.OnParameterConfigStateChangedEvent != null) this.OnParameterConfigStateChangedEvent(this);
                    if (this.mGroup != null) this.mGroup.CallbackParameter_OnParameterConfigStateChanged(this);
                }
            }
        }

        public CBase_ParamDependency dependencies
        {
            get
            {
                CheckDataModelDisposed();
                return mDepend;
            }
        }

        public bool scriptAccess
        {
            get
            {
                CheckDataModelDisposed();
                return mScriptAccess;
            }
            set
            {
                CheckDataModelDisposed();
                mScriptAccess = value;
            }
        }

        /// <summary>
        /// Detaches the parameter and releases its data. After it, members that use mGroup without
        /// a null check, such as CheckConsistency or desc with AsScript, need a group again. The
        /// null-conditional dispose lets a repeated call pass over the released dependency object.
        /// </summary>
        public void Unload()
        {
            CheckDataModelDisposed();
            mGroup = null;
            ModelHelper.Coll_Clear(this.mDescCollection);
            mTag = null;
            mDepend?.Dispose();
            mDepend = null;
        }
        #endregion

        #region "IBase_Parameter interface"

        public IBase_SpecParameter Clone()
        {
            CheckDataModelDisposed();
            return null;
        }

        /// <summary>
        /// Values are compared late-bound. The own extension code is compared with the integer
        /// parsed from only the first character of the other parameter's errorStr.
        /// </summary>
        public bool Compare(IBase_SpecParameter @ref)
        {
            CheckDataModelDisposed();
            return Conversions.ToBoolean(Operators.AndObject(Operators.CompareObjectEqual(mValue, @ref.value, false),
                                                               (int)mValueExt == Conversions.ToInteger(Strings.Left(@ref.Gui.errorStr, 1))));
        }

        /// <summary>
        /// With AsScript, the field is evaluated by the group using VariantType.Empty. Otherwise it
        /// is read directly from the collection, and any lookup exception is logged and yields
        /// null.
        /// </summary>
        public object desc(string fieldname, bool AsScript = false)
        {
            CheckDataModelDisposed();
            object returnValue = null;
            if ((AsScript == true))
            {
                object idValue = this.m_Id;
                returnValue = this.mGroup.GetParameterDescAsScript(ref fieldname, ref this.mDescCollection, ref idValue, VariantType.Empty);
                this.m_Id = Conversions.ToString(idValue);
            }
            else
            {
                try
                {
                    returnValue = this.mDescCollection[fieldname];
                }
                catch (Exception ex)
                {
                    log.Error("Parameter '" + this.m_Id + " '.(" + fieldname + "," + Conversions.ToString(AsScript) + "): Getting value failed from collection!", ex);
                }
            }
            return returnValue;
        }

        #endregion

        #region " Properties "

        /// <summary>
        /// Reads the "direction" descriptor, with read-write as the TolerateNull fallback.
        /// </summary>
        public eParameterDirection direction
        {
            get
            {
                CheckDataModelDisposed();
                return (eParameterDirection)Conversions.ToInteger(ModelHelper.TolerateNull(mDescCollection["direction"], eParameterDirection.eParameterDirectionReadWrite));
            }
        }

        IBase_SpecGroup IBase_SpecParameter.group
        {
            get
            {
                CheckDataModelDisposed();
                return mGroup;
            }
        }

        public IBase_GuiParameter Gui
        {
            get
            {
                CheckDataModelDisposed();
                return this;
            }
        }

        string IBase_SpecParameter.id
        {
            get
            {
                CheckDataModelDisposed();
                return m_Id;
            }
        }

        public eParameterKind kind
        {
            get
            {
                CheckDataModelDisposed();
                return mKind;
            }
        }

        /// <summary>
        /// The getter applies (value - offset) / gain only when the scaling is not the identity.
        /// With gain 2 and offset 10, a raw value of 30 reads as (30 - 10) / 2 = 10. Arithmetic is
        /// late-bound, so the result type follows the operand types.
        /// </summary>
        public object realvalue
        {
            get
            {
                CheckDataModelDisposed();
                object returnValue;
                if (!(this.mRealGain == 1.0) | !(this.mRealOffset == 0.0))
                {
                    returnValue = Operators.DivideObject(Operators.SubtractObject(this.mValue, this.mRealOffset), this.mRealGain);
                }
                else
                {
                    returnValue = this.mValue;
                }
                return returnValue;
            }
            set
            {
                CheckDataModelDisposed();
                try
                {
                    // The setter is the inverse: offset + real * gain, so 10 stores 10 + 10 * 2 =
                    // 30. It goes through the value property rather than writing mValue directly.
                    if (!(this.mRealGain == 1.0) | !(this.mRealOffset == 0.0))
                    {
                        this.value = Operators.AddObject(this.mRealOffset, Operators.MultiplyObject(value, this.mRealGain));
                    }
                    else
                    {
                        this.value = value;
                    }
                }
                catch (System.OverflowException ex)
                {
                    this.Property_valueExt = eParameterValueExt.eParamValueExtOutOfRange;
                }
                catch (Exception ex)
                {
                    if (!Versioned.IsNumeric(value))
                    {
                        this.Property_valueExt = eParameterValueExt.eParamValueExtNaN;
                    }
                    else
                    {
                        this.Property_valueExt = eParameterValueExt.eParamValueExtErrorSettingValue;
                        return;
                    }
                }
                    
            }
        }
  
        /// <summary>
        /// The getter formats realvalue with the invariant culture, so stored text always uses '.'
        /// as the decimal separator.
        /// </summary>
        public string realvalueForStorage
        {
            get
            {
                CheckDataModelDisposed();
                string returnValue = Convert.ToString(this.realvalue, CultureInfo.InvariantCulture);

                return returnValue;
            }
            set
            {
                CheckDataModelDisposed();
                // When the local decimal character is not '.', text that already contains '.' is
                // logged as wrongly formatted but left unchanged. Otherwise the local character is
                // replaced by '.'. Conversion.Val then parses with '.' and stops at the first
                // character it cannot read. With ',' as DecimalChar, "12,5" becomes "12.5" and
                // then 12.5.
                if ((Operators.CompareString(ModelHelper.Localization.DecimalChar, ".", false) != 0))
                {
                    if ((Strings.InStr(value, ".", CompareMethod.Binary) > 0))
                    {
                        log.Warn("(" + value + "): WARNING: string value is not correctly formatted!");
                    }
                    else
                    {
                        value = Strings.Replace(value, ModelHelper.Localization.DecimalChar, ".", 1, -1, CompareMethod.Binary);
                    }
                }
                this.realvalue = Conversion.Val(value);
            }
        }

        /// <summary>
        /// Only a parameter whose value was set reloads its default and drops back to
        /// iniStateDefault. In every other state it only clears unknown, so a parameter still at
        /// iniStateInstantiated gets no default here.
        /// </summary>
        public void ResetValue()
        {
            CheckDataModelDisposed();
            if ((mInitialized > eParameterIniState.iniStateDefault))
            {
                object savedValue = this.mValue;
                eParameterValueExt savedValueExt = this.mValueExt;
                this.SetMyValueToDefault();
                this.mInitialized = eParameterIniState.iniStateDefault;
                // If the default equals the previous value and code, only the unknown flag is
                // cleared, with its own transition check. Otherwise unknown is cleared without a
                // state notification, the script cache is cleared when needed, and value-changed
                // is raised instead.
                if (Conversions.ToBoolean(Operators.AndObject(Operators.CompareObjectEqual(this.mValue, savedValue, false),
                                                                mValueExt == savedValueExt)))
                {
                    this.ClearUnknown();
                }
                else
                {
                    this.mUnknown = false;
                    if (this.mScriptAccess) this.mGroup.channel.modul.ClearCacheDynSripts();
                    if (this.OnParameterValueChangedEvent != null) this.OnParameterValueChangedEvent(this);
                    if (this.mGroup != null) this.mGroup.CallbackParameter_OnParameterValueChanged(this);
                }
            }
            else
            {
                ClearUnknown();
            }
        }

        bool IBase_SpecParameter.scriptAccess
        {
            get
            {
                CheckDataModelDisposed();
                return this.mScriptAccess;
            }
        }

        public object tag
        {
            get
            {
                CheckDataModelDisposed();
                return mTag;
            }
            set
            {
                CheckDataModelDisposed();
                mTag = value;
            }
        }

        /// <summary>
        /// Derived only from mConfigState; it is unaffected by mConsistent or mValueExt.
        /// </summary>
        public bool valid
        {
            get
            {
                CheckDataModelDisposed();
                return this.mConfigState == eParameterConfigState.eParameterValid;
            }
        }
        
        /// <summary>
        /// The getter returns the raw value without scaling; the setter forwards to the value
        /// property.
        /// </summary>
        object IBase_SpecParameter.value
        {
            get
            {
                CheckDataModelDisposed();
                return mValue;
            }
            set
            {
                this.value = value;
            }
        }

        #endregion

        #region "Formatting"

        /// <summary>
        /// Parses "h:m:s", "m:s" or a plain number into decimal seconds. Trace for "1:02:03": the
        /// last colon is at 5, so "03" gives 3. The previous colon is at 2, so "02" adds 120. The
        /// leading "1" adds 3600, for a total of 3723. For "2:30", no earlier colon exists, so the
        /// text left of the colon adds 2 * 60, giving 150.
        /// </summary>
        private object FormatGui2Seconds(string str)
        {
            object returnValue;
            long idx;
            idx = Strings.InStrRev(str, ":", -1, CompareMethod.Binary);
            if (idx > 0)
            {
                returnValue = Conversions.ToDecimal(Strings.Mid(str, (int)(idx + 1L)));
                if (idx > 1)
                {
                    long idx2;
                    idx2 = Strings.InStrRev(str, ":", (int)(idx - 1L), CompareMethod.Binary);
                    if ((idx2 > 0))
                    {
                        returnValue = Operators.AddObject(returnValue, decimal.Multiply(60, Conversions.ToDecimal(checked(Strings.Mid(str, (int)(idx2 + 1L), (int)((idx - idx2) - 1L))))));
                        // The hours part is read only if something precedes the second-to-last
                        // colon; ":02:03" therefore yields 123.
                        if (idx2 > 1)
                        {
                            returnValue = Operators.AddObject(returnValue, decimal.Multiply(3600, Conversions.ToDecimal(Strings.Left(str, (int)(idx2 - 1L)))));
                        }
                    }
                    else
                    {
                        returnValue = Operators.AddObject(returnValue, decimal.Multiply(60, Conversions.ToDecimal(Strings.Left(str, (int)(idx - 1L)))));
                    }
                }
            }
            else
            {
                returnValue = Conversions.ToDecimal(str);
            }
            return returnValue;
        }

        /// <summary>
        /// Adds the seconds to 1970-01-01 00:00 and formats the result. For example, 86400 gives
        /// "1970-01-02 00:00:00".
        /// </summary>
        private string FormatUnixTime2Gui(object seconds)
        {
            object dt;
            dt = Conversions.ToDate("1/1/1970");
            long secs;
            secs = Conversions.ToLong(seconds);
            dt = Strings.Format(DateAndTime.DateAdd("S", secs, dt), "yyyy-MM-dd HH:mm:ss");
            return Conversions.ToString(dt);
        }

        /// <summary>
        /// Returns the whole seconds between 1970-01-01 and the parsed date, so "1970-01-02" gives
        /// 86400. Text that is not a date gives 0.
        /// </summary>
        private object FormatGui2UnixTime(object str)
        {
            long secs;
            if ((Information.IsDate(str) == true))
            {
                DateTime dt;
                dt = Conversions.ToDate(str);
                DateTime Date1;
                Date1 = Conversions.ToDate("1/1/1970");
                secs = DateAndTime.DateDiff("S", Date1, dt, FirstDayOfWeek.Sunday, FirstWeekOfYear.Jan1);
            }
            else
            {
                secs = 0;
            }
            return secs;
        }

        /// <summary>
        /// The hour count comes from total seconds / 3600, so it can exceed 24. Minutes and seconds
        /// come from the fractional part of the day as an OLE date, and Mid from position 3 drops
        /// that date's two-digit hour. Example: 90000 gives "25" plus ":00:00", so "25:00:00"; 3723
        /// gives "1:02:03".
        /// </summary>
        private string FormatSeconds2Gui(object seconds)
        {
            object dateBackupVal;
            dateBackupVal = Operators.DivideObject(seconds, 86400);
            dateBackupVal = Operators.SubtractObject(dateBackupVal, Conversion.Int(dateBackupVal));
            return (Conversions.ToString(Conversion.Int(Operators.DivideObject(seconds, 3600))) + Strings.Mid(DateTime.FromOADate(Conversions.ToDouble(dateBackupVal)).ToString("hh:mm:ss"), 3));
        }

        /// <summary>
        /// Same method as FormatSeconds2Gui, but it keeps only ":mm". Its input is still seconds,
        /// so 3723 gives "1:02".
        /// </summary>
        private string FormatMinutes2Gui(object seconds)
        {
            object dateBackupVal;

            dateBackupVal = Operators.DivideObject(seconds, 86400);
            dateBackupVal = Operators.SubtractObject(dateBackupVal, Conversion.Int(dateBackupVal));
            return (Conversions.ToString(Conversion.Int(Operators.DivideObject(seconds, 3600))) + Strings.Mid(DateTime.FromOADate(Conversions.ToDouble(dateBackupVal)).ToString("hh:mm"), 3));
        }

        #endregion

        /// <summary>
        /// Loads the "DefaultValue" descriptor as a decimal script. DBNull or text that
        /// decimal.TryParse cannot read under the current culture falls back to GetValidDecimal,
        /// and any exception is only logged. It raises no events and always resets the extension
        /// code to normal; ResetValue decides what to notify.
        /// </summary>
        private void SetMyValueToDefault()
        {
            object val;
            
            string descField = "DefaultValue";
            object idValue = this.m_Id;
            val = this.mGroup.GetParameterDescAsScript(ref descField, ref this.mDescCollection, ref idValue, VariantType.Decimal);
            this.m_Id = Conversions.ToString(idValue);
            try
            {
                if (Information.IsDBNull(val))
                {
                    this.mValue = this.GetValidDecimal();
                }
                else
                {
                    decimal parsedValue = Conversions.ToDecimal(this.mValue);
                    bool parsed = decimal.TryParse(Conversions.ToString(val), out parsedValue);
                    this.mValue = parsedValue;
                    if ((!parsed))
                    {
                        log.Warn("(ParamId " + this.m_Id + ") DefaultValue (" + Conversions.ToString(val) + ") has wrong format!");
                        this.mValue = this.GetValidDecimal();
                    }
                }
            }
            catch (Exception ex)
            {
                
                log.Error("An error occured with paramrter id:" + this.m_Id + "!!", ex);

            }
            this.mValueExt = eParameterValueExt.eParamValueExtNormalValue;
        }

        #region " Properties / private "

        /// <summary>
        /// Writes through this property raise state-changed when the code changes; direct writes to
        /// mValueExt, as in SetMyValueToDefault, raise nothing.
        /// </summary>
        private eParameterValueExt Property_valueExt
        {
            get
            {
                return mValueExt;
            }
            set
            {
                eParameterValueExt oldValueExt = this.mValueExt;
                this.mValueExt = value;
                if (oldValueExt != this.mValueExt)
                {
                    this.OnParameterStateChangedEvent?.Invoke(this);
                    this.mGroup?.CallbackParameter_OnParameterStateChanged(this);
                }
            }
        }

        /// <summary>
        /// Lifecycle stage: the constructor sets iniStateInstantiated, and ResetValue sets
        /// iniStateDefault. The enum order matters because the code tests it with '&gt;'.
        /// </summary>
        private eParameterIniState mInitialized;
        private enum eParameterIniState
        {
            iniStateInstantiated,
            iniStateDefault,
            iniStateValueSet
        }
   

        private int_subtype mSubType;
        private enum int_subtype
        {
            int_signed,
            int_unsigned
        }

        private eSpecialFormat mSpecialFormat;
        private byte mSpecialFormatLen;

        private enum eSpecialFormat
        {
            eSpecialFormatNone,
            eSpecialFormatHex,
            eSpecialFormatSeconds,
            eSpecialFormatMinutes,
            eSpecialFormatTechExponent,
            eSpecialFormatScientific,
            eSpecialFormatVersion,
            eSpecialFormatUnixTime
        }

        private bool mSubTypeReverseMapping;

        #endregion

        #region " Events "

        #region " OnParameterConfigStateChanged "
        /// <summary>
        /// Backing field read by the explicit IBase_Internal configState setter when it raises the
        /// config-state notification.
        /// </summary>
        private IBase_GuiParameter.OnParameterConfigStateChangedEventHandler OnParameterConfigStateChangedEvent;

        public event IBase_GuiParameter.OnParameterConfigStateChangedEventHandler OnParameterConfigStateChanged
        {
            // Lock-free subscribe: it combines the handler with a snapshot and swaps it in only if
            // the field still holds that snapshot, retrying otherwise, so concurrent subscriptions
            // are not lost. Remove and the other events below use the same loop.
            add
            {
                IBase_GuiParameter.OnParameterConfigStateChangedEventHandler handler = this.OnParameterConfigStateChangedEvent;
                IBase_GuiParameter.OnParameterConfigStateChangedEventHandler previousHandler;
                do
                {
                    previousHandler = handler;
                    IBase_GuiParameter.OnParameterConfigStateChangedEventHandler combinedHandler = (IBase_GuiParameter.OnParameterConfigStateChangedEventHandler)Delegate.Combine(previousHandler, value);
                    handler = Interlocked.CompareExchange(ref OnParameterConfigStateChangedEvent, combinedHandler, previousHandler);
                }
                while ((handler != previousHandler));
            }
            remove
            {
                IBase_GuiParameter.OnParameterConfigStateChangedEventHandler handler = this.OnParameterConfigStateChangedEvent;
                IBase_GuiParameter.OnParameterConfigStateChangedEventHandler previousHandler;
                do
                {
                    previousHandler = handler;
                    IBase_GuiParameter.OnParameterConfigStateChangedEventHandler removedHandler = (IBase_GuiParameter.OnParameterConfigStateChangedEventHandler)Delegate.Remove(previousHandler, value);
                    handler = Interlocked.CompareExchange(ref OnParameterConfigStateChangedEvent, removedHandler, previousHandler);
                }
                while ((handler != previousHandler));
            }
        }
        #endregion

        #region " OnParameterReconfigured "
        /// <summary>
        /// Raised by LockDataset, UnlockDataset and CheckConsistency when editability, limits, unit
        /// or scaling change.
        /// </summary>
        private IBase_GuiParameter.OnParameterReconfiguredEventHandler OnParameterReconfiguredEvent;

        public event IBase_GuiParameter.OnParameterReconfiguredEventHandler OnParameterReconfigured
        {
            add
            {
                IBase_GuiParameter.OnParameterReconfiguredEventHandler handler = this.OnParameterReconfiguredEvent;
                IBase_GuiParameter.OnParameterReconfiguredEventHandler previousHandler;
                do
                {
                    previousHandler = handler;
                    IBase_GuiParameter.OnParameterReconfiguredEventHandler combinedHandler = (IBase_GuiParameter.OnParameterReconfiguredEventHandler)Delegate.Combine(previousHandler, value);
                    handler = Interlocked.CompareExchange(ref OnParameterReconfiguredEvent, combinedHandler, previousHandler);
                }
                while ((handler != previousHandler));
            }
            remove
            {
                IBase_GuiParameter.OnParameterReconfiguredEventHandler handler = this.OnParameterReconfiguredEvent;
                IBase_GuiParameter.OnParameterReconfiguredEventHandler previousHandler;
                do
                {
                    previousHandler = handler;
                    IBase_GuiParameter.OnParameterReconfiguredEventHandler removedHandler = (IBase_GuiParameter.OnParameterReconfiguredEventHandler)Delegate.Remove(previousHandler, value);
                    handler = Interlocked.CompareExchange(ref OnParameterReconfiguredEvent, removedHandler, previousHandler);
                }
                while ((handler != previousHandler));
            }
        }

        #endregion

        #region " OnParameterStateChanged "
        /// <summary>
        /// Raised by ClearModified, SetUnknown, ClearUnknown, CheckConsistency and
        /// Property_valueExt, each only on an actual transition.
        /// </summary>
        private IBase_GuiParameter.OnParameterStateChangedEventHandler OnParameterStateChangedEvent;

        public event IBase_GuiParameter.OnParameterStateChangedEventHandler OnParameterStateChanged
        {
            add
            {
                IBase_GuiParameter.OnParameterStateChangedEventHandler handler = this.OnParameterStateChangedEvent;
                IBase_GuiParameter.OnParameterStateChangedEventHandler previousHandler;
                do
                {
                    previousHandler = handler;
                    IBase_GuiParameter.OnParameterStateChangedEventHandler combinedHandler = (IBase_GuiParameter.OnParameterStateChangedEventHandler)Delegate.Combine(previousHandler, value);
                    handler = Interlocked.CompareExchange(ref OnParameterStateChangedEvent, combinedHandler, previousHandler);
                }
                while ((handler != previousHandler));
            }
            remove
            {
                IBase_GuiParameter.OnParameterStateChangedEventHandler handler = this.OnParameterStateChangedEvent;
                IBase_GuiParameter.OnParameterStateChangedEventHandler previousHandler;
                do
                {
                    previousHandler = handler;
                    IBase_GuiParameter.OnParameterStateChangedEventHandler removedHandler = (IBase_GuiParameter.OnParameterStateChangedEventHandler)Delegate.Remove(previousHandler, value);
                    handler = Interlocked.CompareExchange(ref OnParameterStateChangedEvent, removedHandler, previousHandler);
                }
                while ((handler != previousHandler));
            }
        }
        #endregion

        #region " OnParameterValueChanged "
        /// <summary>
        /// Raised by ResetValue when reloading the default changes the value or extension code.
        /// </summary>
        private IBase_GuiParameter.OnParameterValueChangedEventHandler OnParameterValueChangedEvent;

        public event IBase_GuiParameter.OnParameterValueChangedEventHandler OnParameterValueChanged
        {
            add
            {
                IBase_GuiParameter.OnParameterValueChangedEventHandler handler = this.OnParameterValueChangedEvent;
                IBase_GuiParameter.OnParameterValueChangedEventHandler previousHandler;
                do
                {
                    previousHandler = handler;
                    IBase_GuiParameter.OnParameterValueChangedEventHandler combinedHandler = (IBase_GuiParameter.OnParameterValueChangedEventHandler)Delegate.Combine(previousHandler, value);
                    handler = Interlocked.CompareExchange(ref OnParameterValueChangedEvent, combinedHandler, previousHandler);
                }
                while ((handler != previousHandler));
            }
            remove
            {
                IBase_GuiParameter.OnParameterValueChangedEventHandler handler = this.OnParameterValueChangedEvent;
                IBase_GuiParameter.OnParameterValueChangedEventHandler previousHandler;
                do
                {
                    previousHandler = handler;
                    IBase_GuiParameter.OnParameterValueChangedEventHandler removedHandler = (IBase_GuiParameter.OnParameterValueChangedEventHandler)Delegate.Remove(previousHandler, value);
                    handler = Interlocked.CompareExchange(ref OnParameterValueChangedEvent, removedHandler, previousHandler);
                }
                while ((handler != previousHandler));
            }
        }
        #endregion

        #region " OnParameterValueChangedByGui "
        private IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGuiEvent;

        public event IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGui
        {
            add
            {
                IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler handler = this.OnParameterValueChangedByGuiEvent;
                IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler previousHandler;
                do
                {
                    previousHandler = handler;
                    IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler combinedHandler = (IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler)Delegate.Combine(previousHandler, value);
                    handler = Interlocked.CompareExchange(ref OnParameterValueChangedByGuiEvent, combinedHandler, previousHandler);
                }
                while ((handler != previousHandler));
            }
            remove
            {
                IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler handler = this.OnParameterValueChangedByGuiEvent;
                IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler previousHandler;
                do
                {
                    previousHandler = handler;
                    IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler removedHandler = (IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler)Delegate.Remove(previousHandler, value);
                    handler = Interlocked.CompareExchange(ref OnParameterValueChangedByGuiEvent, removedHandler, previousHandler);
                }
                while ((handler != previousHandler));
            }
        }
        #endregion

        #region " OnParameterValueChangedBySpec "
        private IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpecEvent;

        public event IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpec
        {
            add
            {
                IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler handler = this.OnParameterValueChangedBySpecEvent;
                IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler previousHandler;
                do
                {
                    previousHandler = handler;
                    IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler combinedHandler = (IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler)Delegate.Combine(previousHandler, value);
                    handler = Interlocked.CompareExchange(ref OnParameterValueChangedBySpecEvent, combinedHandler, previousHandler);
                }
                while ((handler != previousHandler));
            }
            remove
            {
                IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler handler = this.OnParameterValueChangedBySpecEvent;
                IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler previousHandler;
                do
                {
                    previousHandler = handler;
                    IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler removedHandler = (IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler)Delegate.Remove(previousHandler, value);
                    handler = Interlocked.CompareExchange(ref OnParameterValueChangedBySpecEvent, removedHandler, previousHandler);
                }
                while ((handler != previousHandler));
            }
        }
        #endregion

        #endregion

        public bool IsDisposed
        {
            get
            {
                return _IsDisposed;
            }
        }
        /// <summary>
        /// Every public member calls this first, so behavior after disposal depends only on what
        /// Unload left behind.
        /// </summary>
        private void CheckDataModelDisposed()
        {
            // No exception if disposed because singleton is never disposed
        }

        /// <summary>
        /// The flag is set only after Unload returns and only when disposing is true, so a false
        /// argument does nothing, and an Unload that throws leaves the object undisposed for a
        /// later retry.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_IsDisposed)
            {
                if (disposing)
                {
                    Unload();
                    _IsDisposed = true;
                    
                }
            }
        }

        /// <summary>
        /// Finalization is suppressed because Dispose(true) has already released the group link,
        /// descriptors and dependency object.
        /// </summary>
        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

    }

}

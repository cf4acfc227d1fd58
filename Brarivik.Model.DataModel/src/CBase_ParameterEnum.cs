/*
 * Holds one enumeration parameter: an integer value with a status code in mValueExt, a baseline
 * pair for change tracking, and two tables linking numbers and display texts. The string value
 * setter (GUI path) maps text to a number, checks consistency and rolls back on failure. The
 * object value setter (spec path, also reached via realvalue and realvalueForStorage) converts any
 * object and records conversion problems in mValueExt instead. Both paths clear the dynamic-script
 * cache when scriptAccess is on, raise events and call the group's callbacks; for action
 * parameters they run the action and then restore the old value.
 */
using System.Linq;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Brarivik.Model.DataModel.DaoWrapper;
using Brarivik.Common.Logging;

namespace Brarivik.Model.DataModel
{
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public partial class CBase_ParameterEnum : IBase_SpecParameter, IBase_GuiParameter, IBase_Internal , IDisposable
    {
        /// <summary>
        /// Current integer value. Its status lives in mValueExt, and the pair is compared with
        /// mOldValue/mOldValueExt to decide modified.
        /// </summary>
        private int mValue;
        /// <summary>
        /// Baseline that ClearModified copies from mValue. modified stays true while either pair
        /// member differs from it.
        /// </summary>
        private int mOldValue;
        /// <summary>
        /// Set by every consistent GUI assignment and by the GUI action path. Only ClearModified
        /// clears it, and only when value or status actually differs from the baseline.
        /// </summary>
        private bool mValueModifiedGui;
        /// <summary>
        /// Keyed by a number's decimal text: the spec setter and SetMyValueToDefault test
        /// membership with the number converted to a string. editValues hands this table out.
        /// </summary>
        private IndexedDictionary<string> mCollStrings;
        /// <summary>
        /// Looked up with the text the GUI setter receives, to get its number. SetMyValueToDefault
        /// falls back to its first entry.
        /// </summary>
        private IndexedDictionary<int> mCollNumbers;
        private string mEnumType = "";
        /// <summary>
        /// Scaling used by realvalue: a stored v reads as (v - mRealOffset) / mRealGain. Gain 1.0
        /// with offset 0.0 means no scaling, and CheckNeedForReConfig compares both with their
        /// scripted values.
        /// </summary>
        private double mRealGain;
        private double mRealOffset;
        /// <summary>
        /// Returned boxed by Min and Max.
        /// </summary>
        private int mMinValue;
        private int mMaxValue;
        /// <summary>
        /// Cached unit text. The unit getter overwrites it from mUnitScript whenever that script is
        /// not empty.
        /// </summary>
        private string mUnitValue;
        private bool mConsistent;
        private string mError;
        private object mTag;
        private eParameterKind mKind;
        private IndexedDictionary<object> mDescCollection;
        /// <summary>
        /// Parameter id. Several group helpers receive it by reference and the result is written
        /// back, so it can change after desc, unit, CheckNeedForReConfig or SetMyValueToDefault.
        /// </summary>
        private string m_Id;
        /// <summary>
        /// Owning group, and the route through channel and module for translations, script
        /// evaluation and the dynamic-script cache. Set to null by Unload.
        /// </summary>
        private CBase_Group mGroup;
        private string mMinScript;
        private string mMaxScript;
        private string mUnitScript;
        private int mDBIndex;
        private eParameterConfigState mConfigState;
        /// <summary>
        /// When true, every value change clears the module's dynamic-script cache, which needs
        /// mGroup, its channel and its module to be set.
        /// </summary>
        private bool mScriptAccess;
        /// <summary>
        /// Marks the value as not known. Value setters and ResetValue clear it; SetUnknown and
        /// ClearUnknown raise the state event only on a real change.
        /// </summary>
        private bool mUnknown;
        /// <summary>
        /// Set by LockDataset. editable is false while this is true.
        /// </summary>
        private bool mLocked;
        private int mLanguage;
        /// <summary>
        /// Template for BuildReservedValueText, with an optional %1 marker and any number of
        /// %consistent markers.
        /// </summary>
        private string mReservedValueText;
        /// <summary>
        /// Status belonging to mValue: normal, not in the enumeration, out of range, not a number,
        /// or error while setting. errorStr exposes it as integer text.
        /// </summary>
        private eParameterValueExt mValueExt;
        private eParameterValueExt mOldValueExt;
        private CBase_ParamDependency mDepend;

        /// <summary>
        /// Lifecycle of the value, and the order matters. ResetValue acts only above
        /// iniStateDefault, and both setters move iniStateDefault to iniStateValueSet but leave
        /// iniStateInstantiated unchanged.
        /// </summary>
        private enum eParameterIniState
        {
            iniStateInstantiated,
            iniStateDefault,
            iniStateValueSet
        }

        private eParameterIniState mInitialized;

        /// <summary>
        /// An action-type parameter never keeps an assigned value: both setters run the action and
        /// then restore the previous value.
        /// </summary>
        private enum eParameterDataType
        {
            eParameterDataTypeEnum,
            eParameterDataTypeSelect,
            eParameterDataTypeAction
        }

        private eParameterDataType mParameterDataType;

        private bool _IsDisposed;

        private bool mSubTypeReverseMapping = false;

        /// <summary>
        /// eSpecialFormatIcon makes editType report Icon instead of enumeration.
        /// </summary>
        private enum eSpecialFormat
        {
            eSpecialFormatNone = 0,
            eSpecialFormatIcon = 1
        }

        private eSpecialFormat mSpecialFormat = eSpecialFormat.eSpecialFormatNone;
        private static readonly ILog log = LogManager.GetLogger(typeof(CBase_ParameterEnum));

        /// <summary>
        /// Strings start as "" so that checks such as the unit getter's empty-script test never see
        /// null. mDescCollection is not created here and stays null until it is assigned.
        /// </summary>
        public CBase_ParameterEnum() : base()
        {
            mEnumType = "";
            mUnitValue = "";
            mError = "";
            mMinScript = "";
            mMaxScript = "";
            mUnitScript = "";
            mReservedValueText = "";

            mInitialized = eParameterIniState.iniStateInstantiated;
            mCollStrings = new IndexedDictionary<string>();
            mCollNumbers = new IndexedDictionary<int>();

            // If creating the dependency object fails, the error is logged and mDepend stays null;
            // Unload tolerates that through ?.
            try
            {
                mDepend = new CBase_ParamDependency();
            }
            catch (Exception ex)
            {
                log.Error("Error occured in constructor!", ex);
            }
        }

        /// <summary>
        /// Reads the stored level. Any level above zero falls back to eParameterAuthNone when the
        /// owning module's Gui has authentification switched off; without a complete
        /// group-channel-module chain the stored level is returned unchanged.
        /// </summary>
        public eParameterAuthentification authentification
        {
            get
            {
                CheckDataModelDisposed();
                eParameterAuthentification result = (eParameterAuthentification)Conversions.ToInteger(mDescCollection["authentification"]);
                if (((int)result > 0 && mGroup != null && mGroup.channel != null && mGroup.channel.modul != null && !mGroup.channel.modul.Gui.authentification))
                {
                    result = eParameterAuthentification.eParameterAuthNone;
                }
                return result;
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
        /// Translates the text index stored under "description", reading a null entry as index 0.
        /// Returns "" when the group, channel or module is missing.
        /// </summary>
        public string description
        {
            get
            {
                CheckDataModelDisposed();
                string result = "";
                if (mGroup != null && mGroup.channel != null && mGroup.channel.modul != null)
                {
                    result = Conversions.ToString(mGroup.channel.modul.GetTranslatedText(Conversions.ToInteger(ModelHelper.TolerateNull(mDescCollection["description"], 0))));
                }
                return result;
            }
        }

        /// <summary>
        /// Accepts the current value as the new baseline. When value and status already equal the
        /// baseline nothing happens, not even clearing the GUI flag; otherwise the state-changed
        /// event and the group callback follow.
        /// </summary>
        public void ClearModified()
        {
            CheckDataModelDisposed();
            if (mOldValue != mValue | mOldValueExt != mValueExt)
            {
                mOldValue = mValue;
                mOldValueExt = mValueExt;
                mValueModifiedGui = false;
                if (OnParameterStateChangedEvent != null)
                {
                    OnParameterStateChangedEvent(this);
                }
                if (mGroup != null)
                {
                    mGroup.CallbackParameter_OnParameterStateChanged(this);
                }
            }
        }

        /// <summary>
        /// Combines the stored "editable" entry late-bound with the negated lock flag. A locked
        /// parameter is never editable, and an unlocked one is editable only if its description
        /// says so.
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
        /// Returns the plugin name and hands its arguments back through args. For a model version
        /// index above 0, a leading "#:" or "!:" is cut off, so "#:abc" becomes "abc". Requires
        /// mGroup with its channel and module set.
        /// </summary>
        public string EditPlugin([Optional, DefaultParameterValue("")] ref string args)
        {
            CheckDataModelDisposed();
            string s = Conversions.ToString(ModelHelper.TolerateNull(mDescCollection["EditPlugin"], ""));
            args = Conversions.ToString(ModelHelper.TolerateNull(mDescCollection["editPluginArguments"], ""));
            if (mGroup.channel.modul.GetModelVersionIndex() > 0)
            {
                switch (Strings.Left(args, 2))
                {
                    case "#:":
                        args = Strings.Mid(args, 3);
                        break;
                    case "!:":
                        args = Strings.Mid(args, 3);
                        break;
                }
            }
            return s;
        }

        public eEditType editType
        {
            get
            {
                CheckDataModelDisposed();
                // Icon when the special format is Icon, enumeration in every other case.
                return (eEditType)Conversions.ToInteger(Interaction.IIf(mSpecialFormat == eSpecialFormat.eSpecialFormatIcon, eEditType.Icon, eEditType.enumeration));
            }
        }

        /// <summary>
        /// Calls CheckLanguage before returning the number-to-text table. Returns null after
        /// Unload.
        /// </summary>
        public IndexedDictionary<string> editValues
        {
            get
            {
                CheckDataModelDisposed();
                CheckLanguage();
                return mCollStrings;
            }
        }

        /// <summary>
        /// The status as integer text. Compare reads only the first character of another
        /// parameter's errorStr back as a number.
        /// </summary>
        public string errorStr
        {
            get
            {
                CheckDataModelDisposed();
                return Conversions.ToString((int)mValueExt);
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
        /// Evaluates the "expertOnly" description as a script and converts the result to an
        /// integer. Any failure in evaluation or conversion is logged and yields 0.
        /// </summary>
        private int EvaluateExpertOnly()
        {
            int result;

            try
            {
                object expertOnlyValue = this.desc("expertOnly", true);
                result = Conversions.ToInteger(expertOnlyValue);
                return result;
            }
            catch (Exception ex)
            {
                log.Error("Script '" + Conversions.ToString(desc("expertOnly")) + "' could not be processed!");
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
        /// Translated file for the index stored under "html", reading null as 0. Empty when any
        /// link of group, channel or module is missing.
        /// </summary>
        public string html
        {
            get
            {
                CheckDataModelDisposed();
                string result;
                if (this.mGroup == null)
                {
                    result = string.Empty;
                }
                else if (this.mGroup.channel == null)
                {
                    result = string.Empty;
                }
                else if (this.mGroup.channel.modul == null)
                {
                    result = string.Empty;
                }
                else
                {
                    result = Conversions.ToString(this.mGroup.channel.modul.GetTranslatedFile(Conversions.ToInteger(ModelHelper.TolerateNull(this.mDescCollection["html"], 0))));
                }
                return result;
            }
        }

        public string id
        {
            get
            {
                CheckDataModelDisposed();
                return this.m_Id;
            }
        }

        /// <summary>
        /// The reconfigured event and group callback fire only when locking actually changes
        /// editable. If the description already makes the parameter non-editable, locking is
        /// silent.
        /// </summary>
        public void LockDataset()
        {
            CheckDataModelDisposed();
            bool before = editable;
            this.mLocked = true;
            if (before != editable)
            {
                if (this.OnParameterReconfiguredEvent != null)
                {
                    this.OnParameterReconfiguredEvent(this);
                }
                if (this.mGroup != null)
                {
                    this.mGroup.CallbackParameter_OnParameterReconfigured(this);
                }
            }
        }

        /// <summary>
        /// Mirror of LockDataset: it notifies only when unlocking makes editable flip back to true.
        /// </summary>
        public void UnlockDataset()
        {
            CheckDataModelDisposed();
            bool before = editable;
            this.mLocked = false;
            if (before != editable)
            {
                if (this.OnParameterReconfiguredEvent != null)
                {
                    this.OnParameterReconfiguredEvent(this);
                }
                if (this.mGroup != null)
                {
                    this.mGroup.CallbackParameter_OnParameterReconfigured(this);
                }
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
                return this.mMinValue;
            }
        }

        public bool modified
        {
            get
            {
                CheckDataModelDisposed();
                // Non-short-circuit comparison of both pairs with the baseline; a difference in
                // either value or status counts.
                return mValue != mOldValue | mValueExt != this.mOldValueExt;
            }
        }

        public bool modifiedByGui
        {
            get
            {
                CheckDataModelDisposed();
                return this.mValueModifiedGui;
            }
        }

        /// <summary>
        /// Translated name for the index stored under "name", reading null as 0. Returns "" without
        /// the group-channel-module chain.
        /// </summary>
        public string name
        {
            get
            {
                CheckDataModelDisposed();
                string result = "";
                if (this.mGroup != null && this.mGroup.channel != null && this.mGroup.channel.modul != null)
                {
                    result = Conversions.ToString(this.mGroup.channel.modul.GetTranslatedText(Conversions.ToInteger(ModelHelper.TolerateNull(this.mDescCollection["name"], 0))));
                }
                return result;
            }
        }

        public bool unknown
        {
            get
            {
                CheckDataModelDisposed();
                return this.mUnknown;
            }
        }

        /// <summary>
        /// Raises the state-changed event and group callback only when the flag was clear before.
        /// </summary>
        public void SetUnknown()
        {
            CheckDataModelDisposed();
            if (!this.mUnknown)
            {
                this.mUnknown = true;
                if (this.OnParameterStateChangedEvent != null)
                {
                    this.OnParameterStateChangedEvent(this);
                }
                if (this.mGroup != null)
                {
                    this.mGroup.CallbackParameter_OnParameterStateChanged(this);
                }
            }
        }

        /// <summary>
        /// Counterpart of SetUnknown; calling it on a parameter that is already known stays silent.
        /// </summary>
        public void ClearUnknown()
        {
            CheckDataModelDisposed();
            if (this.mUnknown)
            {
                this.mUnknown = false;
                if (this.OnParameterStateChangedEvent != null)
                {
                    this.OnParameterStateChangedEvent(this);
                }
                if (this.mGroup != null)
                {
                    this.mGroup.CallbackParameter_OnParameterStateChanged(this);
                }
            }
        }

        /// <summary>
        /// This one object serves both the spec and the GUI interface; Spec and Gui both return it.
        /// </summary>
        public IBase_SpecParameter Spec
        {
            get
            {
                CheckDataModelDisposed();
                return this;
            }
        }

        public bool trendVariable
        {
            get
            {
                CheckDataModelDisposed();
                // A missing "trendvariable" entry reads as false.
                return Conversions.ToBoolean(ModelHelper.TolerateNull(mDescCollection["trendvariable"], false));
            }
        }

        public string unit
        {
            get
            {
                CheckDataModelDisposed();
                CheckLanguage();
                // With a non-empty unit script, the script text is copied into mUnitValue and the
                // group evaluates it in place. mUnitScript is then passed by reference, with an
                // empty string, to ClearScriptVariable. Once mUnitScript equals "", later reads
                // skip this block and return the stored mUnitValue.
                if (Operators.CompareString(mUnitScript, "", false) != 0)
                {
                    mUnitValue = mUnitScript;
                    {
                        var paramGroup = mGroup;
                        ref string unitValue = ref mUnitValue;
                        object paramId = this.m_Id;
                        paramGroup.GetStringValueFromScript(ref unitValue, ref paramId);
                        // The group may rewrite the id through the reference, so it is read back.
                        this.m_Id = Conversions.ToString(paramId);
                    }
                    {
                        var paramGroup = mGroup;
                        ref string unitScript = ref mUnitScript;
                        string emptyValue = "";
                        paramGroup.ClearScriptVariable(ref unitScript, ref emptyValue);
                    }
                }
                return mUnitValue;
            }
        }

        public string value
        {
            get
            {
                CheckDataModelDisposed();
                return FormatValue(mValue);
            }
            // GUI assignment. The text is mapped or parsed to a number, checked for consistency,
            // and rolled back if inconsistent. On success dependencies update, the GUI flag is
            // set, and both ValueChanged and ValueChangedByGui fire even when the number did not
            // change.
            set
            {
                CheckDataModelDisposed();
                int ivalue;
                bool debug = false;
                // A leading \x001 character marks a debug assignment. It is stripped, and the
                // value is kept even if CheckConsistency fails.
                if (Operators.CompareString(Strings.Left(value, 1), "\x001", false) == 0)
                {
                    debug = true;
                    value = Strings.Mid(value, 2);
                }
                try
                {
                    // A known display text maps to its number. Any other text must parse as an
                    // integer; one that is no number is refused, as a value outside the
                    // enumeration is.
                    ivalue = mCollNumbers[value];
                }
                catch (Exception e)
                {
                    if (!int.TryParse(value, out ivalue)) return;
                }

                // Only the Default state advances; a parameter still in Instantiated stays there.
                if (mInitialized == eParameterIniState.iniStateDefault)
                {
                    mInitialized = eParameterIniState.iniStateValueSet;
                }
                // Re-entering the same normal value on an unknown parameter first announces that
                // it is known again. & binds tighter than &&, so both comparisons must hold
                // together with mUnknown.
                if (mValue == ivalue & mValueExt == eParameterValueExt.eParamValueExtNormalValue && mUnknown)
                {
                    mUnknown = false;
                    if (OnParameterStateChangedEvent != null)
                    {
                        OnParameterStateChangedEvent(this);
                    }
                    if (mGroup != null)
                    {
                        mGroup.CallbackParameter_OnParameterStateChanged(this);
                    }
                }
                // The old pair is kept for the rollback below and for restoring after an action.
                int oldValue = mValue;
                eParameterValueExt oldValueExt = mValueExt;
                mValue = ivalue;
                mValueExt = eParameterValueExt.eParamValueExtNormalValue;
                // & evaluates both sides, so CheckConsistency runs even for a debug assignment;
                // only its result is ignored then.
                if (!debug & !CheckConsistency())
                {
                    try
                    {
                        // Restores the previous pair and runs CheckConsistency again so the
                        // consistency state matches the restored value. Failures here are only
                        // logged, and no value event fires.
                        mValue = oldValue;
                        mValueExt = oldValueExt;
                        CheckConsistency();
                    }
                    catch (Exception ex2)
                    {
                        log.Error(string.Format("Parameter '{0}: An error occured!", m_Id), ex2);
                    }
                }
                else
                {
                    // The cache is cleared before UpdateDependencies and before any event, so
                    // everything that follows runs on an emptied cache.
                    if (mScriptAccess)
                    {
                        mGroup.channel.modul.ClearCacheDynSripts();
                    }
                    if (mGroup != null)
                    {
                        mGroup.UpdateDependencies();
                    }
                    mUnknown = false;
                    // Marks the change as coming from the GUI until ClearModified accepts it as
                    // the baseline.
                    mValueModifiedGui = true;
                    if (OnParameterValueChangedEvent != null)
                    {
                        OnParameterValueChangedEvent(this);
                    }
                    if (OnParameterValueChangedByGuiEvent != null)
                    {
                        OnParameterValueChangedByGuiEvent(this);
                    }
                    if (mGroup != null)
                    {
                        mGroup.CallbackParameter_OnParameterValueChanged(this);
                        mGroup.CallbackParameter_OnParameterValueChangedByGui(this);
                    }
                    // Action parameter: listeners first see the new value, then the action runs
                    // with it. The old pair is then restored and announced again with ValueChanged
                    // and ValueChangedBySpec, while mUnknown stays false.
                    if (mParameterDataType == eParameterDataType.eParameterDataTypeAction)
                    {
                        ExecuteAction();
                        mValue = oldValue;
                        mValueExt = oldValueExt;
                        if (mScriptAccess)
                        {
                            mGroup.channel.modul.ClearCacheDynSripts();
                        }
                        if (mGroup != null)
                        {
                            mGroup.UpdateDependencies();
                        }
                        mValueModifiedGui = true;
                        if (OnParameterValueChangedEvent != null)
                        {
                            OnParameterValueChangedEvent(this);
                        }
                        if (OnParameterValueChangedBySpecEvent != null)
                        {
                            OnParameterValueChangedBySpecEvent(this);
                        }
                        if (mGroup != null)
                        {
                            mGroup.CallbackParameter_OnParameterValueChanged(this);
                            mGroup.CallbackParameter_OnParameterValueChangedBySpec(this);
                        }
                    }
                    else
                    {
                        // Prüfen, ob ActionScript gekapselt werden muss
                        try
                        {
                            // Only a non-null, non-empty "actionOnChange" entry runs the action.
                            // The cache is cleared after it, and listeners hear ValueChanged and
                            // BySpec a second time; failures are logged without undoing the
                            // assignment.
                            var actionOnChange = mDescCollection["actionOnChange"];
                            if (actionOnChange != DBNull.Value && !string.IsNullOrEmpty(Conversions.ToString(actionOnChange)))
                            {
                                log.Debug(string.Format("Executing action from enum parameter (GUI) with id '{0}' and value '{1}'...", m_Id, mValue));
                                ExecuteAction();
                                if (mScriptAccess) { mGroup.channel.modul.ClearCacheDynSripts(); }
                                //                                                                               ^^ CLEAR CACHE AFTERWARDS!
                                if (OnParameterValueChangedEvent != null) { OnParameterValueChangedEvent(this); }
                                if (OnParameterValueChangedBySpecEvent != null) { OnParameterValueChangedBySpecEvent(this); }
                                if (mGroup != null)
                                {
                                    mGroup.CallbackParameter_OnParameterValueChanged(this);
                                    mGroup.CallbackParameter_OnParameterValueChangedBySpec(this);
                                }
                            }
                        }
                        catch (Exception ex1)
                        {
                            log.Error(string.Format("Error occured while evaluating/executing actionscript of 'onActionchange' --> parameter id: {0}!", m_Id));
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns a boxed bool. It is true when the scripted "realGain" (null read as 1.0) differs
        /// from the cached gain, or else when "realOffset" (null read as 0.0) differs. Example: a
        /// cached gain of 2.0 and a script now giving 2.5 returns true without evaluating the
        /// offset.
        /// </summary>
        public object CheckNeedForReConfig()
        {
            CheckDataModelDisposed();
            object result;
            string fieldName = "realGain";
            object idText = m_Id;
            // m_Id goes into the script helper by reference and is read back after each call.
            object scriptValue = mGroup.GetParameterDescAsScript(ref fieldName, ref mDescCollection, ref idText, 5);
            m_Id = Conversions.ToString(idText);
            if (Operators.ConditionalCompareObjectNotEqual(mRealGain, ModelHelper.TolerateNull(scriptValue, 1.0), false))
            {
                result = true;
            }
            else
            {
                fieldName = "realOffset";
                idText = m_Id;
                scriptValue = mGroup.GetParameterDescAsScript(ref fieldName, ref mDescCollection, ref idText, 5);
                m_Id = Conversions.ToString(idText);
                if (Operators.ConditionalCompareObjectNotEqual(mRealOffset, ModelHelper.TolerateNull(scriptValue, 0.0), false))
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
            }
            return result;
        }

        public int DBindex
        {
            get
            {
                CheckDataModelDisposed();
                return mDBIndex;
            }
        }

        string IBase_Internal.id
        {
            get
            {
                CheckDataModelDisposed();
                return m_Id;
            }
        }

        eParameterConfigState IBase_Internal.configState
        {
            get
            {
                CheckDataModelDisposed();
                return mConfigState;
            }
            // Raises the config-state event and group callback only on an actual change; assigning
            // the same state is silent.
            set
            {
                CheckDataModelDisposed();
                eParameterConfigState oldState = mConfigState;
                mConfigState = value;
                if (oldState != mConfigState)
                {
                    if (OnParameterConfigStateChangedEvent != null)
                    {
                        OnParameterConfigStateChangedEvent(this);
                    }

                    if (mGroup != null)
                    {
                        mGroup.CallbackParameter_OnParameterConfigStateChanged(this);
                    }
                }
            }
        }

        public CBase_ParamDependency dependencies
        {
            get
            {
                CheckDataModelDisposed();
                return this.mDepend;
            }
        }

        public bool scriptAccess
        {
            get
            {
                CheckDataModelDisposed();
                return this.mScriptAccess;
            }
            set
            {
                CheckDataModelDisposed();
                this.mScriptAccess = value;
            }
        }

        /// <summary>
        /// Detaches the group, clears the descriptions, and disposes and drops the dependency and
        /// both tables. Afterwards editValues returns null. A second call would reach null tables,
        /// so Dispose(bool) calls this only on the first disposal.
        /// </summary>
        public void Unload()
        {
            CheckDataModelDisposed();
            mGroup = null;
            ModelHelper.Coll_Clear(mDescCollection);
            mTag = null;
            mDepend?.Dispose();
            mDepend = null;
            this.mCollNumbers.Dispose();
            mCollNumbers = null;
            this.mCollStrings.Dispose();
            mCollStrings = null;
        }

        public IBase_SpecParameter Clone()
        {
            CheckDataModelDisposed();
            return null;
        }

        public bool Compare(IBase_SpecParameter @ref)
        {
            CheckDataModelDisposed();
            // Equal when the other's value equals mValue under late-bound comparison and mValueExt
            // equals the number in the first character of the other's errorStr; for example,
            // errorStr "3" gives 3.
            return Conversions.ToBoolean(Operators.AndObject(Operators.CompareObjectEqual(this.mValue, @ref.value, false), (int)this.mValueExt == Conversions.ToInteger(Strings.Left(@ref.Gui.errorStr, 1))));
        }

        /// <summary>
        /// With AsScript, the group evaluates the field as a script (last argument 0) and may
        /// rewrite m_Id. Otherwise the raw entry is returned, and a failed lookup is logged and
        /// yields null.
        /// </summary>
        public object desc(string fieldname, bool AsScript = false)
        {
            CheckDataModelDisposed();
            object result;
            if (AsScript)
            {
                {
                    var paramGroup = mGroup;
                    object paramId = m_Id;
                    result = paramGroup.GetParameterDescAsScript(ref fieldname, ref mDescCollection, ref paramId, 0);
                    m_Id = Conversions.ToString(paramId);
                }
            }
            else
            {
                try
                {
                    result = mDescCollection[fieldname];
                }
                catch (Exception Ex)
                {
                    log.Error(string.Concat(
                        "Parameter '", this.m_Id, " '.IBase_SpecParameter_desc(", fieldname, ",", Conversions.ToString(AsScript), "): ", "ERROR getting value from Collection! "), Ex);
                    result = null;
                }
            }

            return result;
        }

        public eParameterDirection direction
        {
            get
            {
                CheckDataModelDisposed();
                // A missing "direction" entry reads as read-write.
                return (eParameterDirection)Conversions.ToInteger(ModelHelper.TolerateNull(mDescCollection["direction"], eParameterDirection.eParameterDirectionReadWrite));
            }
        }

        IBase_SpecGroup IBase_SpecParameter.group
        {
            get
            {
                CheckDataModelDisposed();
                return this.mGroup;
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
        /// Gives the scaled value. With gain 2.0 and offset 10.0, a stored 30 reads as (30 - 10) /
        /// 2 = 10.0, a double; with gain 1.0 and offset 0.0, the integer itself is returned.
        /// </summary>
        public object realvalue
        {
            get
            {
                CheckDataModelDisposed();
                object result;
                if (mRealGain != 1.0 | mRealOffset != 0.0)
                {
                    result = (mValue - mRealOffset) / mRealGain;
                }
                else
                {
                    result = mValue;
                }
                return result;
            }

            // Inverse of the getter, passed on to the spec value setter: 10 with gain 2.0 and
            // offset 10.0 becomes 10 + 10 * 2 = 30. A non-integer result is rounded half to even
            // by the integer conversion there, so 20.5 becomes 20.
            set
            {
                CheckDataModelDisposed();
                try
                {
                    if (mRealGain != 1.0 | mRealOffset != 0.0)
                    {
                        ((IBase_SpecParameter)this).value = Operators.AddObject(mRealOffset, Operators.MultiplyObject(value, mRealGain));
                    }
                    else
                    {
                        ((IBase_SpecParameter)this).value = value;
                    }
                }
                catch (OverflowException ex)
                {
                    // Failures of the late-bound arithmetic change only the status; the value, the
                    // baseline and the events stay untouched. Overflow gives OutOfRange,
                    // non-numeric input gives NaN, and anything else gives ErrorSettingValue.
                    Property_valueExt = eParameterValueExt.eParamValueExtOutOfRange;
                    log.Error(string.Format("(ParamId {0}_realvalue({1}): Action not possible", m_Id, value), ex);
                }
                catch (Exception ex2)
                {
                    if (!Versioned.IsNumeric(value))
                    {
                        Property_valueExt = eParameterValueExt.eParamValueExtNaN;
                    }
                    else
                    {
                        Property_valueExt = eParameterValueExt.eParamValueExtErrorSettingValue;
                    }
                    log.Error(string.Format("(ParamId {0}_realvalue({1}): Action not possible", m_Id, value), ex2);
                }
            }
        }

        public string realvalueForStorage
        {
            get
            {
                CheckDataModelDisposed();
                return Convert.ToString(realvalue, CultureInfo.InvariantCulture);
            }

            // Storage text uses "." as decimal point. If the local decimal character is something
            // else, text containing "." is only warned about and kept, while text without "." has
            // the local character replaced, so "2,5" with "," becomes "2.5". Conversion.Val then
            // reads the leading number and yields 0 when there is none.
            set
            {
                CheckDataModelDisposed();
                if (Operators.CompareString(ModelHelper.Localization.DecimalChar, ".", false) != 0)
                {
                    if (value.Contains("."))
                    {
                        log.Warn(string.Format("({0}): String value is not correctly formatted!", value));
                    }
                    else
                    {
                        value = value.Replace(ModelHelper.Localization.DecimalChar, ".");
                    }
                }
                // The pair is saved so the action block below can tell whether the assignment
                // changed anything.
                int storageOldValue = mValue;
                eParameterValueExt storageOldValueExt = mValueExt;
                realvalue = Conversion.Val(value);

                //  Prüfen, ob ActionScript gekapselt werden muss
                try
                {
                    // Runs after the assignment only when the value did not change; a changed
                    // value has already run it in the spec setter.
                    var actionOnChange = mDescCollection["actionOnChange"];
                    if (actionOnChange != DBNull.Value && !string.IsNullOrEmpty(Conversions.ToString(actionOnChange)) && mValue == storageOldValue && mValueExt == storageOldValueExt)
                    {
                        log.Debug(string.Format("Executing action from integer parameter (realvalue SPEC) with id '{0}' and value '{1}'...", m_Id, mValue));
                        ExecuteAction();
                        if (mScriptAccess) {mGroup.channel.modul.ClearCacheDynSripts();}
                        //                                                                              ^^ CLEAR CACHE AFTERWARDS!
                        if (OnParameterValueChangedEvent != null) { OnParameterValueChangedEvent(this); }
                    }
                }
                catch (Exception ex1)
                {
                    log.Error(string.Format("Error occured while evaluating/executing actionscript of 'onActionchange' --> parameter id: {0}!", m_Id));
                }
            }
        }

        /// <summary>
        /// Only a parameter in iniStateValueSet is reset: the default is loaded and the state
        /// returns to iniStateDefault. An unchanged pair just clears unknown with its state event,
        /// while a changed one clears unknown silently and raises ValueChanged. In
        /// iniStateInstantiated or iniStateDefault, only ClearUnknown runs.
        /// </summary>
        public void ResetValue()
        {
            CheckDataModelDisposed();
            if (mInitialized > eParameterIniState.iniStateDefault)
            {
                int old_mValue = mValue;
                eParameterValueExt old_mValueExt = mValueExt;
                SetMyValueToDefault();
                mInitialized = eParameterIniState.iniStateDefault;
                if (this.mValue == old_mValue & mValueExt == old_mValueExt)
                {
                    ClearUnknown();
                }
                else
                {
                    mUnknown = false;
                    if (mScriptAccess) { mGroup.channel.modul.ClearCacheDynSripts(); } //    ^^ CLEAR CACHE AFTERWARDS!
                    if (OnParameterValueChangedEvent != null) { OnParameterValueChangedEvent(this); }
                    if (mGroup != null) { mGroup.CallbackParameter_OnParameterValueChanged(this); }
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
                return this.mTag;
            }
            set
            {
                CheckDataModelDisposed();
                this.mTag = value;
            }
        }

        public bool valid
        {
            get
            {
                CheckDataModelDisposed();
                // True only for eParameterValid.
                return mConfigState == eParameterConfigState.eParameterValid;
            }
        }

        object IBase_SpecParameter.value
        {
            get
            {
                CheckDataModelDisposed();
                return this.mValue;
            }
            // Spec assignment. It accepts anything and records problems in the status instead of
            // refusing. For example, 7 with "7" in the table gives Normal and 7 without it gives
            // NoEnum; "abc" gives NaN and an oversized number gives OutOfRange, both storing 0
            // because ivalue keeps its initial value.
            set
            {
                CheckDataModelDisposed();
                int old_mValue = this.mValue;
                eParameterValueExt old_mValueExt = this.mValueExt;

                int ivalue = 0;
                eParameterValueExt current_ValueExt;
                try
                {
                    ivalue = Conversions.ToInteger(value);
                    if (!mCollStrings.Contains(ivalue.ToString()))
                    {
                        current_ValueExt = eParameterValueExt.eParamValueExtNoEnum;
                    }
                    else
                    {
                        current_ValueExt = eParameterValueExt.eParamValueExtNormalValue;
                    }
                }
                catch (OverflowException ex4)
                {
                    current_ValueExt = eParameterValueExt.eParamValueExtOutOfRange;
                }
                catch (Exception ex3)
                {
                    if (!Versioned.IsNumeric(value))
                    {
                        current_ValueExt = eParameterValueExt.eParamValueExtNaN;
                    }
                    else
                    {
                        current_ValueExt = eParameterValueExt.eParamValueExtErrorSettingValue;
                    }
                }

                if (mInitialized == eParameterIniState.iniStateDefault)
                {
                    mInitialized = eParameterIniState.iniStateValueSet;
                }
                // Same number and status as before: nothing is stored and no value event fires;
                // only a pending unknown flag is cleared, with its state event.
                if (ivalue == mValue & current_ValueExt == mValueExt)
                {
                    if (mUnknown)
                    {
                        mUnknown = false;
                        if (OnParameterStateChangedEvent != null)
                        {
                            OnParameterStateChangedEvent(this);
                        }
                        if (mGroup != null)
                        {
                            mGroup.CallbackParameter_OnParameterStateChanged(this);
                        }
                    }
                }
                else
                {
                    try
                    {
                        mUnknown = false;   // it has been checked above, if the value needs a change

                        // Unlike the GUI setter, this path runs no consistency check, does not set
                        // modifiedByGui, and calls UpdateDependencies only in the action branch
                        // after restoring.
                        mValue = ivalue;
                        mValueExt = current_ValueExt;
                        if (mScriptAccess) { mGroup.channel.modul.ClearCacheDynSripts(); }
                        if (OnParameterValueChangedEvent != null) { OnParameterValueChangedEvent(this); }
                        if (OnParameterValueChangedBySpecEvent != null) { OnParameterValueChangedBySpecEvent(this); }
                        if (mGroup != null)
                        {
                            mGroup.CallbackParameter_OnParameterValueChanged(this);
                            mGroup.CallbackParameter_OnParameterValueChangedBySpec(this);
                        }
                        // Action parameters: listeners first hear the new value and the action
                        // runs with it. Then the old pair returns, dependencies update, and
                        // ValueChanged fires again.
                        if (mParameterDataType == eParameterDataType.eParameterDataTypeAction)
                        {
                            ExecuteAction();
                            mValue = old_mValue;
                            mValueExt = old_mValueExt;
                            if (mScriptAccess) { mGroup.channel.modul.ClearCacheDynSripts(); }
                            if (mGroup != null) { mGroup.UpdateDependencies(); }
                            if (OnParameterValueChangedEvent != null) { OnParameterValueChangedEvent(this); }
                            if (mGroup != null) { mGroup.CallbackParameter_OnParameterValueChanged(this); }
                        }
                        else
                        {
                            // Prüfen, ob ActionScript gekapselt werden muss
                            try
                            {
                                // A non-empty actionOnChange entry runs after the spec events; the
                                // cache is then cleared and ValueChanged fires once more. Errors
                                // are logged, and the new value stays.
                                var actionOnChange = mDescCollection["actionOnChange"];
                                if (actionOnChange != DBNull.Value && !string.IsNullOrEmpty(Conversions.ToString(actionOnChange)))
                                {
                                    log.Debug(string.Format("Executing action from integer parameter (SPEC) with id '{0}' and value '{1}'...", m_Id, mValue));
                                    ExecuteAction();
                                    if (mScriptAccess) {mGroup.channel.modul.ClearCacheDynSripts(); }
                                    //                                                                    ^^ CLEAR CACHE AFTERWARDS!
                                    if (OnParameterValueChangedEvent != null) { OnParameterValueChangedEvent(this); }
                                }
                            }
                            catch (Exception ex1)
                            {
                                log.Error(string.Format("Error occured while evaluating/executing actionscript of 'onActionchange' --> parameter id: {0}!", m_Id));
                            }
                        }
                    }
                    catch (Exception ex2)
                    {
                        log.Error(string.Format("Parameter '{0}', value '{1}': Error occured while executing the Action script!", m_Id, value), ex2);
                    }
                }
            }
        }
        /// <summary>
        /// Loads the default by evaluating the "DefaultValue" description as a script. DBNull, or
        /// text that does not parse as an integer, falls back to the first entry of mCollNumbers.
        /// The number is then checked against the number-to-text table: a number without an entry
        /// keeps its value but gets NoEnum, otherwise Normal.
        /// </summary>
        private void SetMyValueToDefault()
        {
            string fieldName = "DefaultValue";
            object idText = m_Id;
            object defval = mGroup.GetParameterDescAsScript(ref fieldName, ref mDescCollection, ref idText, 20);
            m_Id = Conversions.ToString(idText);
            if (Information.IsDBNull(defval))
            {
                mValue = Conversions.ToInteger(mCollNumbers.First());
                mValueExt = eParameterValueExt.eParamValueExtNormalValue;
            }
            else if (!int.TryParse(Conversions.ToString(defval), out mValue))
            {
                // int.TryParse has already set mValue to 0 on failure; the fallback below
                // overwrites it.
                log.Warn(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject("(ParamId " + m_Id + ") Default-Value '", defval) + "' is not an integer! ", Information.Err().Description)));
                mValue = Conversions.ToInteger(mCollNumbers.First());
                mValueExt = eParameterValueExt.eParamValueExtNormalValue;
            }

            try
            {
                if (!mCollStrings.Contains(Convert.ToString(mValue)))
                {
                    log.Warn(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject("(ParamId ", mDescCollection["ParameterId"]), ") Default-Value '"), defval), "' does not exist in enum table! strs<>nums: "), ((Dictionary<string, string>)mCollStrings).Count), "<>"), ((Dictionary<string, int>)mCollNumbers).Count)));
                    mValueExt = eParameterValueExt.eParamValueExtNoEnum;
                }
                else
                {
                    mValueExt = eParameterValueExt.eParamValueExtNormalValue;
                }
            }
            catch (Exception ex3)
            {
                log.Error(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject("(ParamId ", mDescCollection["ParameterId"]), ") Default-Value '"), defval), "' does not exist in enum table! strs<>nums: "), ((Dictionary<string, string>)mCollStrings).Count), "<>"), ((Dictionary<string, int>)mCollNumbers).Count)), ex3);
                mValueExt = eParameterValueExt.eParamValueExtNoEnum;
            }
        }

        /// <summary>
        /// Private access to the status, used by the error handling of the realvalue setter.
        /// </summary>
        private eParameterValueExt Property_valueExt
        {
            get
            {
                return this.mValueExt;
            }
            set
            {
                this.mValueExt = value;
            }
        }

        /// <summary>
        /// Replaces each "gettext(n)", matched case-insensitively, with the translated text of n.
        /// Example: in "Speed gettext(42) rpm" the marker is found at 7, pos becomes 15, Val reads
        /// 42, and the ")" at 17 ends the cut, giving "Speed " + text 42 + " rpm". The search
        /// restarts from the beginning after each replacement.
        /// </summary>
        private string ResolveGettextInDisplayFormat(string sDisplayFormat)
        {
            int pos;
            pos = Strings.InStr(1, sDisplayFormat, "gettext(", CompareMethod.Text);
            while (pos > 0)
            {
                pos = checked(pos + 8);
                int i = checked((int)Math.Round(Conversion.Val(Strings.Mid(sDisplayFormat, pos))));
                string Replacement = mGroup.channel.modul.GetTranslatedText(Conversions.ToInteger(ModelHelper.TolerateNull(i, "[" + Conversions.ToString(i) + ")")));
                // pos - 9 is the last character before "gettext(", since pos already points past
                // its eight characters.
                sDisplayFormat = Strings.Left(sDisplayFormat, pos - 9) + Replacement + Strings.Mid(sDisplayFormat, Strings.InStr(pos, sDisplayFormat, ")", CompareMethod.Binary) + 1);
                pos = Strings.InStr(1, sDisplayFormat, "gettext(", CompareMethod.Text);
            }

            return sDisplayFormat;
        }
        /// <summary>
        /// Builds text for a reserved value from the five characters at the first "%1". "%1non" is
        /// removed, "%1dec" and "%1str" become the decimal number, and "%1hex" becomes big-endian
        /// hex text of the number. With no marker or another suffix, " (n)" is appended, so "Off"
        /// with 5 gives "Off (5)".
        /// </summary>
        private string BuildReservedValueText(int myval)
        {
            string result;
            int pos;
            string SubString;
            pos = Strings.InStr(mReservedValueText, "%1", CompareMethod.Binary);
            if (pos > 0)
            {
                SubString = Strings.Mid(mReservedValueText, pos, 5);
                switch (SubString)
                {
                    case "%1non":
                        result = Strings.Replace(mReservedValueText, "%1non", "", 1, 1, CompareMethod.Binary);
                        break;
                    case "%1dec":
                    case "%1str":
                        result = Strings.Replace(mReservedValueText, SubString, Conversions.ToString(myval), 1, 1, CompareMethod.Binary);
                        break;
                    case "%1hex":
                        {
                            long len;
                            // A digit right after the marker is the length argument and is
                            // dropped, so "%1hex4" passes 4; without a digit, -1 is passed.
                            if (Versioned.IsNumeric(Strings.Mid(mReservedValueText, checked(pos + 5), 1)))
                            {
                                len = Conversions.ToLong(Strings.Mid(mReservedValueText, checked(pos + 5), 1));
                                result = Strings.Left(mReservedValueText, checked(pos - 1)) + ModelHelper.Long2HexString(myval, eByteOrder.eBigEndian, Conversions.ToInteger(len)) + Strings.Mid(mReservedValueText, checked(pos + 5 + 1));
                            }
                            else
                            {
                                result = Strings.Replace(mReservedValueText, "%1hex", ModelHelper.Long2HexString(myval, eByteOrder.eBigEndian, -1), 1, 1, CompareMethod.Binary);
                            }
                            
                            break;
                        }
                    default:
                        result = mReservedValueText + " (" + Conversions.ToString(myval) + ")";
                        break;
                }
            }
            else
            {
                result = mReservedValueText + " (" + Conversions.ToString(myval) + ")";
            }
            // Every "%consistent" marker is removed, whichever branch built the text.
            result = Strings.Replace(result, "%consistent", "", 1, -1, CompareMethod.Binary);
            return result;
        }
        #region Events
        /// <summary>
        /// Each event keeps its own delegate field. add and remove combine into that field, and the
        /// code raising an event tests it for null before invoking.
        /// </summary>
        private IBase_GuiParameter.OnParameterConfigStateChangedEventHandler OnParameterConfigStateChangedEvent;

        public event IBase_GuiParameter.OnParameterConfigStateChangedEventHandler OnParameterConfigStateChanged
        {
            add { OnParameterConfigStateChangedEvent = (IBase_GuiParameter.OnParameterConfigStateChangedEventHandler)Delegate.Combine(OnParameterConfigStateChangedEvent, value); }
            remove { OnParameterConfigStateChangedEvent = (IBase_GuiParameter.OnParameterConfigStateChangedEventHandler)Delegate.Remove(OnParameterConfigStateChangedEvent, value); }
        }

        private IBase_GuiParameter.OnParameterReconfiguredEventHandler OnParameterReconfiguredEvent;

        public event IBase_GuiParameter.OnParameterReconfiguredEventHandler OnParameterReconfigured
        {
            add { OnParameterReconfiguredEvent = (IBase_GuiParameter.OnParameterReconfiguredEventHandler)Delegate.Combine(OnParameterReconfiguredEvent, value); }
            remove { OnParameterReconfiguredEvent = (IBase_GuiParameter.OnParameterReconfiguredEventHandler)Delegate.Remove(OnParameterReconfiguredEvent, value); }
        }

        private IBase_GuiParameter.OnParameterStateChangedEventHandler OnParameterStateChangedEvent;

        public event IBase_GuiParameter.OnParameterStateChangedEventHandler OnParameterStateChanged
        {
            add { OnParameterStateChangedEvent = (IBase_GuiParameter.OnParameterStateChangedEventHandler)Delegate.Combine(OnParameterStateChangedEvent, value); }
            remove { OnParameterStateChangedEvent = (IBase_GuiParameter.OnParameterStateChangedEventHandler)Delegate.Remove(OnParameterStateChangedEvent, value); }
        }

        private IBase_GuiParameter.OnParameterValueChangedEventHandler OnParameterValueChangedEvent;

        public event IBase_GuiParameter.OnParameterValueChangedEventHandler OnParameterValueChanged
        {
            add { OnParameterValueChangedEvent = (IBase_GuiParameter.OnParameterValueChangedEventHandler)Delegate.Combine(OnParameterValueChangedEvent, value); }
            remove { OnParameterValueChangedEvent = (IBase_GuiParameter.OnParameterValueChangedEventHandler)Delegate.Remove(OnParameterValueChangedEvent, value); }
        }

        private IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGuiEvent;

        public event IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGui
        {
            add { OnParameterValueChangedByGuiEvent = (IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler)Delegate.Combine(OnParameterValueChangedByGuiEvent, value); }
            remove { OnParameterValueChangedByGuiEvent = (IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler)Delegate.Remove(OnParameterValueChangedByGuiEvent, value); }
        }

        private IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpecEvent;

        public event IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpec
        {
            add { OnParameterValueChangedBySpecEvent = (IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler)Delegate.Combine(OnParameterValueChangedBySpecEvent, value); }
            remove { OnParameterValueChangedBySpecEvent = (IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler)Delegate.Remove(OnParameterValueChangedBySpecEvent, value); }
        }
        #endregion

        public bool IsIsDisposed
        {
            get
            {
                return this._IsDisposed;
            }
        }

        private void CheckDataModelDisposed()
        {
        }

        /// <summary>
        /// Unload runs only on the first disposal with disposing true. The flag is set in every
        /// case, so later Dispose calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.IsIsDisposed == false)
            {
                if (disposing)
                {
                    this.Unload();
                }
            }
            this._IsDisposed = true;
        }
        /// <summary>
        /// Releases now and tells the runtime to skip finalization for this object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

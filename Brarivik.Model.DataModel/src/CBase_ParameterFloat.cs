/*
 * Models one floating-point parameter of a data model. It keeps the stored value and a previous
 * copy for change tracking, an extension state (normal, NaN, out of range, setting error) and a
 * gain/offset pair that converts between the stored value and the "real" value shown to users.
 * Fixed metadata is read from a descriptor dictionary keyed by field name. Scaling, bounds, unit
 * and default may instead be scripts that the owning group evaluates. CheckConsistency re-reads
 * scaling, resolves bound scripts, validates the value and then reports reconfiguration and state
 * changes. Most notifications go first to event subscribers and then to the group's matching
 * callback.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using Brarivik.Common.Logging;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public partial class CBase_ParameterFloat: IBase_SpecParameter, IBase_GuiParameter, IBase_Internal, IDisposable
    {
        /// <summary>
        /// One logger is shared by every instance. It records script failures, badly formatted
        /// defaults and descriptor lookup errors.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(CBase_ParameterFloat));
        /// <summary>
        /// Stored (scaled) value. realvalue converts it with gain and offset, while value returns
        /// it unchanged.
        /// </summary>
        private double mValue;
        /// <summary>
        /// Baseline for change tracking. modified compares mValue against it, and ClearModified
        /// copies mValue into it.
        /// </summary>
        private double mOldValue;
        /// <summary>
        /// Reported by modifiedByGui. ClearModified resets it to false, but only when the value or
        /// extension state differs from its baseline.
        /// </summary>
        private bool mValueModifiedGui;
        private int mBitLength;
        /// <summary>
        /// Gain of the linear mapping: real = (mValue - mRealOffset) / mRealGain. CheckConsistency
        /// reloads it from the descriptor, uses 1 when the descriptor yields null and replaces 0
        /// with 1.
        /// </summary>
        private double mRealGain;
        /// <summary>
        /// Offset of the same mapping. It defaults to 0 when the descriptor yields null.
        /// </summary>
        private double mRealOffset;
        /// <summary>
        /// Lower bound used by CheckMinValue. CheckConsistency may overwrite it from mMinScript.
        /// </summary>
        private double mMinValue;
        /// <summary>
        /// Upper bound used by CheckMaxValue. CheckConsistency may overwrite it from mMaxScript.
        /// </summary>
        private double mMaxValue;
        /// <summary>
        /// Cached unit text. The unit getter refreshes it whenever mUnitScript is non-empty.
        /// </summary>
        private string mUnitValue;
        private string mDisplayFormatValue;
        /// <summary>
        /// Result of the most recent CheckConsistency. consistent() returns it when called without
        /// an argument.
        /// </summary>
        private bool mConsistent;
        /// <summary>
        /// Reason text built by CheckConsistency. Minimum, maximum, extension and extra-check
        /// messages are appended in that order.
        /// </summary>
        private string mError;
        private object mTag;
        private eParameterKind mKind;
        /// <summary>
        /// Descriptor fields read by name, such as "name", "editable", "realGain" and
        /// "DefaultValue". Script-valued fields go through the group's GetParameterDescAsScript
        /// rather than being read directly.
        /// </summary>
        private IndexedDictionary<object> mDescCollection;
        private string m_Id;
        private CBase_Group mGroup;
        /// <summary>
        /// Bound scripts use "" to mean no script. CheckConsistency also skips evaluating a script
        /// equal to "#", the replacement it passes to ClearScriptVariable after evaluation.
        /// </summary>
        private string mMinScript;
        private string mMaxScript;
        /// <summary>
        /// Unit script. The empty string means none. After evaluation it is handed to
        /// ClearScriptVariable with an empty replacement.
        /// </summary>
        private string mUnitScript;
        private string mDisplayFormatScript;
        private int mDBIndex;
        /// <summary>
        /// Configuration state. valid is true only when this equals eParameterValid.
        /// </summary>
        private eParameterConfigState mConfigState;
        /// <summary>
        /// When true, value changes made by ResetValue and by the realvalueForStorage action path
        /// clear the module's dynamic-script cache.
        /// </summary>
        private bool mScriptAccess;
        private bool mUnknown;
        /// <summary>
        /// Lock flag set by LockDataset and cleared by UnlockDataset. While it is true, editable is
        /// false whatever the descriptor says.
        /// </summary>
        private bool mLocked;
        private int mLanguage;
        /// <summary>
        /// Extension state of the value. Any state above eParamValueExtNormalValue makes
        /// CheckConsistency fail.
        /// </summary>
        private eParameterValueExt mValueExt;
        /// <summary>
        /// Baseline extension state, compared and reset together with mOldValue.
        /// </summary>
        private eParameterValueExt mOldValueExt;
        /// <summary>
        /// Dependency object created in the constructor and disposed in Unload.
        /// </summary>
        private CBase_ParamDependency mDepend;
        private bool mSubTypeReverseMapping;
        private float_subtype mSubType;
        private bool mSubTypeRound;
        private int mSubTypeRoundNumber;
        /// <summary>
        /// When above 0, this widens both bounds by (max - min) / precision. With min 0, max 100
        /// and precision 1000, the tolerance is 0.1, so values from -0.1 to 100.1 pass.
        /// </summary>
        private double mSubTypePrecisionNumber;
        
        /// <summary>
        /// Script fields start as "" so the later "no script" checks see them as empty. The
        /// instance starts in iniStateInstantiated.
        /// </summary>
        public CBase_ParameterFloat()
        {
            mUnitValue = "";
            mDisplayFormatValue = "";
            mMinScript = "";
            mMaxScript = "";
            mUnitScript = "";
            mDisplayFormatScript = "";
            mInitialized = eParameterIniState.iniStateInstantiated;
            try
            {
                // If creating the dependency object throws, the error is swallowed and mDepend
                // stays null. Unload copes with that through its null-conditional Dispose call.
                mDepend = new CBase_ParamDependency();
                return;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception lastError = ex;
                ProjectData.ClearProjectError();
                return;
            }
        }

        /// <summary>
        /// Returns the descriptor's authentication level. A positive level is replaced by
        /// eParameterAuthNone when the module GUI has authentication switched off. When the group,
        /// channel or module is missing, the descriptor level is returned unchanged.
        /// </summary>
        public eParameterAuthentification authentification
        {
            get
            {
                CheckDataModelDisposed();
                eParameterAuthentification eParameterAuthNone;
                eParameterAuthentification eParameterAuthentification = (eParameterAuthentification)Conversions.ToInteger(mDescCollection["authentification"]);
                if ((int)eParameterAuthentification > 0 && mGroup != null && mGroup.channel != null && mGroup.channel.modul != null)
                {
                    if (!mGroup.channel.modul.Gui.authentification)
                    {
                        eParameterAuthNone = eParameterAuthentification.eParameterAuthNone;
                    }
                    else
                    {
                        eParameterAuthNone = eParameterAuthentification;
                    }
                }
                else
                {
                    eParameterAuthNone = eParameterAuthentification;
                }
                return eParameterAuthNone;
            }
        }

        /// <summary>
        /// Explicit interface view of the same configuration state the public configState property
        /// exposes.
        /// </summary>
        eParameterConfigState IBase_GuiParameter.configState
        {
            get
            {
                CheckDataModelDisposed();
                return mConfigState;
            }
        }

        public string description
        {
            get
            {
                CheckDataModelDisposed();
                string descriptionText;
                if (mGroup == null)
                {
                    descriptionText = string.Empty;
                }
                else if (mGroup.channel == null)
                {
                    descriptionText = string.Empty;
                }
                else if (mGroup.channel.modul == null)
                {
                    descriptionText = string.Empty;
                }
                else
                {
                    // An empty string comes back while the group chain is incomplete. A null
                    // description id is looked up as descriptionText index 0.
                    descriptionText = mGroup.channel.modul.GetTranslatedText(Conversions.ToInteger(ModelHelper.TolerateNull(RuntimeHelpers.GetObjectValue(mDescCollection["description"]), 0)));
                }
                return descriptionText;
            }
        }

        /// <summary>
        /// Called without an argument, the default marker makes this return the cached mConsistent.
        /// Called with text, it parses that text as a candidate value and tests it against the
        /// bounds and the extra check without storing it.
        /// </summary>
        public bool consistent([Optional] [DefaultParameterValue("\u001b")] string sValue)
        {
            CheckDataModelDisposed();
            bool result;
            if (Operators.CompareString(sValue, "\u001b", false) == 0)
            {
                result = mConsistent;
            }
            else
            {
                try
                {
                    double value;
                    // mSpecialFormat selects the parser. Technical-exponent and scientific
                    // notations are parsed with the current unit, and those helpers receive sValue
                    // by reference.
                    switch (mSpecialFormat)
                    {
                        case eSpecialFormat.eSpecialFormatTechExponent:
                            value = ModelHelper.TechExponent2Number(ref sValue, unit);
                            break;
                        case eSpecialFormat.eSpecialFormatScientific:
                            value = ModelHelper.Scientific2Number(ref sValue, unit);
                            break;
                        default:
                            // Plain numbers go through the Visual Basic numeric checks. Any other
                            // text is consistent only if it is exactly "QNAN", compared
                            // case-sensitively, and in that case the bound checks are skipped.
                            if (Versioned.IsNumeric(sValue))
                            {
                                value = Conversions.ToDouble(sValue);
                            }
                            else
                            {
                                return Operators.CompareString(sValue, "QNAN", false) == 0;
                            }
                            break;
                    }
                    // The parsed number is compared with mMinValue and mMaxValue as it stands,
                    // with no gain/offset conversion. The extra check runs only after both bounds
                    // pass.
                    if (!CheckMinValue(value))
                    {
                        result = false;
                    }
                    else if (!CheckMaxValue(value))
                    {
                        result = false;
                    }
                    else if (!EvaluateConsistency(ref value))
                    {
                        result = false;
                    }
                    else
                    {
                        result = true;
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    result = false;
                    ProjectData.ClearProjectError();
                }
            }
            return result;
        }

        /// <summary>
        /// Accepts the current value and extension state as the new baseline. Nothing happens, and
        /// no event is raised, when both already match their baselines.
        /// </summary>
        public void ClearModified()
        {
            CheckDataModelDisposed();
            if (mOldValue != mValue | mOldValueExt != mValueExt)
            {
                mOldValue = mValue;
                mOldValueExt = mValueExt;
                mValueModifiedGui = false;

                // The delegate is copied to a local before the null test so that an unsubscribe on
                // another thread cannot null it between test and call. Subscribers are notified
                // before the group callback.
                IBase_GuiParameter.OnParameterStateChangedEventHandler onParameterStateChangedEvent = this.OnParameterStateChangedEvent;
                if (onParameterStateChangedEvent != null)
                    onParameterStateChangedEvent(this);
                if ((this.mGroup != null))
                {
                    this.mGroup.CallbackParameter_OnParameterStateChanged(((IBase_GuiParameter)(this)));
                }
            }
        }

        /// <summary>
        /// Late-bound And of the descriptor's "editable" entry with the inverse of the lock flag.
        /// For example, descriptor true with mLocked true gives false.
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
        /// Returns the descriptor's plugin name and writes its argument string to args. Null
        /// descriptor entries become "".
        /// </summary>
        public string EditPlugin([Optional][DefaultParameterValue("")] ref string args)
        {
            CheckDataModelDisposed();
            string plugin = Conversions.ToString(ModelHelper.TolerateNull(RuntimeHelpers.GetObjectValue(mDescCollection["EditPlugin"]), ""));
            args = Conversions.ToString(ModelHelper.TolerateNull(RuntimeHelpers.GetObjectValue(mDescCollection["editPluginArguments"]), ""));
            // When the module's model version index is above 0, a leading "#:" or "!:" is removed.
            // Mid is 1-based, so "#:abc" becomes "abc", and strings shorter than two characters
            // pass through unchanged.
            if (mGroup.channel.modul.GetModelVersionIndex() > 0)
            {
                string prefix = Strings.Left(args, 2);
                if (Operators.CompareString(prefix, "#:", false) == 0)
                {
                    args = Strings.Mid(args, 3);
                }
                else if (Operators.CompareString(prefix, "!:", false) == 0)
                {
                    args = Strings.Mid(args, 3);
                }
            }
            return plugin;
        }

        /// <summary>
        /// This parameter always reports the standard edit type.
        /// </summary>
        public eEditType editType
        {
            get
            {
                CheckDataModelDisposed();
                return eEditType.standard;
            }
        }

        /// <summary>
        /// No list of choices is offered for this parameter, so this is null.
        /// </summary>
        public IndexedDictionary<string> editValues
        {
            get
            {
                CheckDataModelDisposed();
                return null;
            }
        }

        /// <summary>
        /// The extension state as its integer code in decimal text. Compare reads only the first
        /// character of this string.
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
        /// Evaluates the "expertOnly" descriptor as a script in deep mode through Spec.desc. If
        /// evaluation or conversion throws, the raw script text is logged and 0 is returned.
        /// </summary>
        private int EvaluateExpertOnly()
        {
            int result;
            try
            {
                result = Conversions.ToInteger(Spec.desc("expertOnly", true));
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception lastError = ex;
                log.Error("Script '" + Conversions.ToString(Spec.desc("expertOnly", false)) + "' could not be processed!");
                result = 0;
                ProjectData.ClearProjectError();
            }
            return result;
        }

        /// <summary>
        /// Explicit interface view returning the owning group.
        /// </summary>
        IBase_GuiGroup IBase_GuiParameter.group
        {
            get
            {
                CheckDataModelDisposed();
                return mGroup;
            }
        }

        /// <summary>
        /// Same null-tolerant chain as name. It returns the module's translated file for the "html"
        /// id, using id 0 when the descriptor entry is null.
        /// </summary>
        [Obsolete ("This property is obsolete. Do not use it.")]
        public string html
        {
            get
            {
                CheckDataModelDisposed();
                string result;
                if (mGroup == null)
                {
                    result = string.Empty;
                }
                else if (mGroup.channel == null)
                {
                    result = string.Empty;
                }
                else if (mGroup.channel.modul == null)
                {
                    result = string.Empty;
                }
                else
                {
                    result = mGroup.channel.modul.GetTranslatedFile(Conversions.ToInteger(ModelHelper.TolerateNull(RuntimeHelpers.GetObjectValue(mDescCollection["html"]), 0)));
                }
                return result;
            }
        }

        /// <summary>
        /// Explicit interface view of the parameter id.
        /// </summary>
        string IBase_GuiParameter.id
        {
            get
            {
                CheckDataModelDisposed();
                return m_Id;
            }
        }

        /// <summary>
        /// editable is compared before and after setting the lock, so Reconfigured fires only when
        /// effective editability actually changes. If the descriptor already says not editable,
        /// locking raises nothing.
        /// </summary>
        public void LockDataset()
        {
            CheckDataModelDisposed();
            bool wasEditable = editable;
            mLocked = true;
            if (wasEditable != editable)
            {
                IBase_GuiParameter.OnParameterReconfiguredEventHandler onParameterReconfiguredEvent = this.OnParameterReconfiguredEvent;
                if (onParameterReconfiguredEvent != null)
                    onParameterReconfiguredEvent(this);
                if ((this.mGroup != null))
                {
                    this.mGroup.CallbackParameter_OnParameterReconfigured(((IBase_GuiParameter)(this)));
                }
            }
        }

        /// <summary>
        /// Mirror of LockDataset. Unlocking raises Reconfigured only if the descriptor allows
        /// editing, because only then does editable flip.
        /// </summary>
        public void UnlockDataset()
        {
            CheckDataModelDisposed();
            bool wasEditable = editable;
            mLocked = false;
            if (wasEditable != editable)
            {
                IBase_GuiParameter.OnParameterReconfiguredEventHandler onParameterReconfiguredEvent = this.OnParameterReconfiguredEvent;
                if (onParameterReconfiguredEvent != null)
                    onParameterReconfiguredEvent(this);
                if ((this.mGroup != null))
                {
                    this.mGroup.CallbackParameter_OnParameterReconfigured(((IBase_GuiParameter)(this)));
                }
            }
        }

        /// <summary>
        /// Upper bound boxed as an object. CheckConsistency may change it when a max script is
        /// evaluated.
        /// </summary>
        public object Max
        {
            get
            {
                CheckDataModelDisposed();
                return mMaxValue;
            }
        }

        /// <summary>
        /// Lower bound boxed as an object, with the same script-driven update as Max.
        /// </summary>
        public object Min
        {
            get
            {
                CheckDataModelDisposed();
                return mMinValue;
            }
        }

        /// <summary>
        /// The non-short-circuit Or reports a change in either value or extension state. When
        /// mValue is NaN, the double comparison is true whatever mOldValue holds.
        /// </summary>
        public bool modified
        {
            get
            {
                CheckDataModelDisposed();
                return mValue != mOldValue | mValueExt != mOldValueExt;
            }
        }

        /// <summary>
        /// Returns the GUI-change flag that ClearModified resets.
        /// </summary>
        public bool modifiedByGui
        {
            get
            {
                CheckDataModelDisposed();
                return mValueModifiedGui;
            }
        }

        /// <summary>
        /// Looks up the translated text for the descriptor's "name" id, using 0 when it is null.
        /// Returns "" while group, channel or module is missing.
        /// </summary>
        public string name
        {
            get
            {
                CheckDataModelDisposed();
                string nameText;
                if (mGroup == null)
                {
                    nameText = string.Empty;
                }
                else if (mGroup.channel == null)
                {
                    nameText = string.Empty;
                }
                else if (mGroup.channel.modul == null)
                {
                    nameText = string.Empty;
                }
                else
                {
                    nameText = mGroup.channel.modul.GetTranslatedText(Conversions.ToInteger(ModelHelper.TolerateNull(RuntimeHelpers.GetObjectValue(mDescCollection["name"]), 0)));
                }
                return nameText;
            }
        }

        /// <summary>
        /// Unknown flag set by SetUnknown and cleared by ClearUnknown, and also cleared directly
        /// inside ResetValue.
        /// </summary>
        public bool unknown
        {
            get
            {
                CheckDataModelDisposed();
                return mUnknown;
            }
        }

        /// <summary>
        /// Raises StateChanged only on the false-to-true transition, so repeated calls are silent.
        /// </summary>
        public void SetUnknown()
        {
            CheckDataModelDisposed();
            if (!mUnknown)
            {
                mUnknown = true;
                IBase_GuiParameter.OnParameterStateChangedEventHandler onParameterStateChangedEvent = this.OnParameterStateChangedEvent;
                if (onParameterStateChangedEvent != null)
                    onParameterStateChangedEvent(this);
                if ((this.mGroup != null))
                {
                    this.mGroup.CallbackParameter_OnParameterStateChanged(((IBase_GuiParameter)(this)));
                }
            }
        }

        /// <summary>
        /// Raises StateChanged only on the true-to-false transition. ResetValue calls it when a
        /// reset leaves the value unchanged.
        /// </summary>
        public void ClearUnknown()
        {
            CheckDataModelDisposed();
            if (mUnknown)
            {
                mUnknown = false;
                IBase_GuiParameter.OnParameterStateChangedEventHandler onParameterStateChangedEvent = this.OnParameterStateChangedEvent;
                if (onParameterStateChangedEvent != null)
                    onParameterStateChangedEvent(this);
                if ((this.mGroup != null))
                {
                    this.mGroup.CallbackParameter_OnParameterStateChanged(((IBase_GuiParameter)(this)));
                }
            }
        }

        /// <summary>
        /// Returns this object through the spec interface. Gui does the same through the GUI
        /// interface, so both views share one state.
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
        /// Descriptor flag, treated as false when the entry is null.
        /// </summary>
        public bool trendVariable
        {
            get
            {
                CheckDataModelDisposed();
                return Conversions.ToBoolean(ModelHelper.TolerateNull(RuntimeHelpers.GetObjectValue(mDescCollection["trendvariable"]), false));
            }
        }

        /// <summary>
        /// Calls CheckLanguage first. When a unit script is present, the group evaluates it into
        /// mUnitValue, the script field is passed to ClearScriptVariable and the cached unit is
        /// returned.
        /// </summary>
        public string unit
        {
            get
            {
                CheckDataModelDisposed();
                CheckLanguage();
                if (Operators.CompareString(mUnitScript, "", false) != 0)
                {
                    mUnitValue = mUnitScript;
                    // The id is boxed because the group API takes it as a ref object. It is
                    // written back afterwards in case the group changed it. The same round trip
                    // appears around every group script call below.
                    object paramId = m_Id;
                    mGroup.GetStringValueFromScript(ref mUnitValue, ref paramId);
                    m_Id = Conversions.ToString(paramId);
                    string clearValue = "";
                    mGroup.ClearScriptVariable(ref mUnitScript, ref clearValue);
                }
                return mUnitValue;
            }
        }

        /// <summary>
        /// Full revalidation: reload scaling, resolve bound scripts, check the value, refresh unit
        /// and display format, then raise Reconfigured if any configuration item changed and
        /// StateChanged if the consistency result changed.
        /// </summary>
        public bool CheckConsistency()
        {
            CheckDataModelDisposed();
            bool result = true;
            mError = "";
            // The previous gain and offset are saved both for KeepRealValue and for the
            // reconfiguration comparison further down.
            double realGain = mRealGain;
            double realOffset = mRealOffset;

            string fieldName = "realGain";
            object paramId = m_Id;
            object descValue = mGroup.GetParameterDescAsScript(ref fieldName, ref mDescCollection, ref paramId);
            m_Id = Conversions.ToString(paramId);
            // A null gain result becomes 1, and a null offset result becomes 0, giving the
            // identity mapping.
            mRealGain = Conversions.ToDouble(ModelHelper.TolerateNull(RuntimeHelpers.GetObjectValue(descValue), 1));
            fieldName = "realOffset";
            paramId = m_Id;
            descValue = mGroup.GetParameterDescAsScript(ref fieldName, ref mDescCollection, ref paramId);
            m_Id = Conversions.ToString(paramId);
            mRealOffset = Conversions.ToDouble(ModelHelper.TolerateNull(RuntimeHelpers.GetObjectValue(descValue), 0));
            // A zero gain would make the division in realvalue non-finite, so it is replaced by 1
            // and logged with the parameter id.
            if (mRealGain == 0.0)
            {
                log.Error(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject("(ParamId ", mDescCollection["ParameterId"]), "): mRealgain = 0 would possibly cause division-by-zero error and is changed to 1!")));
                mRealGain = 1.0;
            }
            // Only in iniStateValueSet, the one state above iniStateDefault, does KeepRealValue
            // receive the old gain and offset.
            if (mInitialized > eParameterIniState.iniStateDefault)
            {
                KeepRealValue(realGain, realOffset);
            }
            // Snapshots taken before the scripts run, so changes to bounds or unit can be detected
            // afterwards.
            double min_Value = mMinValue;
            double max_Value = mMaxValue;
            string unitValue = mUnitValue;
            // The min script is evaluated only when it is neither empty nor "#".
            // ClearScriptVariable is then called with "#" as the replacement.
            if (Operators.CompareString(mMinScript, "", false) != 0 && Operators.CompareString(mMinScript, "#", false) != 0)
            {
                paramId = m_Id;
                mMinValue = mGroup.GetDoubleFromScript(mMinScript, ref paramId);
                m_Id = Conversions.ToString(paramId);
                fieldName = "#";
                mGroup.ClearScriptVariable(ref mMinScript, ref fieldName);
            }
            if (Operators.CompareString(mMaxScript, "", false) != 0 && Operators.CompareString(mMaxScript, "#", false) != 0)
            {
                paramId = m_Id;
                mMaxValue = mGroup.GetDoubleFromScript(mMaxScript, ref paramId);
                m_Id = Conversions.ToString(paramId);
                fieldName = "#";
                mGroup.ClearScriptVariable(ref mMaxScript, ref fieldName);
            }
            // Each bound is enforced only while its script field is non-empty. A parameter without
            // a min script is never rejected as too low, whatever mMinValue holds.
            if (Operators.CompareString(mMinScript, "", false) != 0 && !CheckMinValue(mValue))
            {
                result = false;
                mError = string.Concat(new string[]
                {
                    "Value (",
                    Conversions.ToString(mValue), ") is lower than Minimum (",
                    Conversions.ToString(mMinValue), ") "
                });
            }
            if (Operators.CompareString(mMaxScript, "", false) != 0 && !CheckMaxValue(mValue))
            {
                result = false;
                // The maximum message is appended to any minimum message, so both can appear in
                // one mError.
                mError = string.Concat(new string[]
                {
                    mError, "Value (",
                    Conversions.ToString(mValue), ") is bigger than Maximum (",
                    Conversions.ToString(mMaxValue), ") "
                });
            }
            // Relies on the enum order: every extension state above the normal value counts as
            // inconsistent.
            if (mValueExt > eParameterValueExt.eParamValueExtNormalValue)
            {
                result = false;
                mError = mError + "ValueExt = " + Conversions.ToString((int)mValueExt);
            }
            // The extra check runs only if everything else passed. It receives mValue by
            // reference.
            if (result && !EvaluateConsistency(ref mValue))
            {
                result = false;
                mError = mError + "Value (" + Conversions.ToString(mValue) + ") didn't pass the additional consistency check";
            }
            // Reading unit runs its script as a side effect. GetDisplayFormat refreshes
            // mDisplayFormatValue. Both must happen before the comparison below.
            _ = unit;
            string displayFormatValue = mDisplayFormatValue;
            GetDisplayFormat();
            // Non-short-circuit Or across all six items. Any difference in bounds, unit, gain,
            // offset or display format raises Reconfigured exactly once.
            if (min_Value != mMinValue | max_Value != mMaxValue | Operators.CompareString(unitValue, mUnitValue, false) != 0 | realGain != mRealGain | realOffset != mRealOffset | Operators.CompareString(displayFormatValue, mDisplayFormatValue, false) != 0)
            {

                IBase_GuiParameter.OnParameterReconfiguredEventHandler onParameterReconfiguredEvent = this.OnParameterReconfiguredEvent;
                if (onParameterReconfiguredEvent != null)
                    onParameterReconfiguredEvent(this);
                if ((this.mGroup != null))
                {
                    this.mGroup.CallbackParameter_OnParameterReconfigured(((IBase_GuiParameter)(this)));
                }
            }
            // StateChanged fires only when the consistency result flips. For example, a value that
            // stays out of range across two calls raises it only on the first.
            if (mConsistent != result)
            {
                mConsistent = result;
                IBase_GuiParameter.OnParameterStateChangedEventHandler onParameterStateChangedEvent = this.OnParameterStateChangedEvent;
                if (onParameterStateChangedEvent != null)
                    onParameterStateChangedEvent(this);
                if ((this.mGroup != null))
                {
                    this.mGroup.CallbackParameter_OnParameterStateChanged(((IBase_GuiParameter)(this)));
                }
            }
            return result;
        }

        /// <summary>
        /// Evaluates the gain and offset scripts and compares them with the current values without
        /// storing anything. The offset script is evaluated only if the gain matched. For example,
        /// mRealGain 1 with a script result of 2 returns true at once. The result is a boxed bool.
        /// </summary>
        public object CheckNeedForReConfig()
        {
            CheckDataModelDisposed();
            object result;
            object realGain = mRealGain;
            string fieldName = "realGain";
            object paramId = m_Id;
            object descValue = mGroup.GetParameterDescAsScript(ref fieldName, ref mDescCollection, ref paramId);
            m_Id = Conversions.ToString(paramId);
            // Null script results are compared as 1 for gain and 0 for offset, the same defaults
            // CheckConsistency applies.
            if (Operators.ConditionalCompareObjectNotEqual(realGain, ModelHelper.TolerateNull(RuntimeHelpers.GetObjectValue(descValue), 1), false))
            {
                result = true;
            }
            else
            {
                object realOffset = mRealOffset;
                fieldName = "realOffset";
                paramId = m_Id;
                descValue = mGroup.GetParameterDescAsScript(ref fieldName, ref mDescCollection, ref paramId);
                m_Id = Conversions.ToString(paramId);
                if (Operators.ConditionalCompareObjectNotEqual(realOffset, ModelHelper.TolerateNull(RuntimeHelpers.GetObjectValue(descValue), 0), false))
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

        /// <summary>
        /// Returns the stored database index unchanged.
        /// </summary>
        [Obsolete ("This property is obsolete. Do not use it.")]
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

        public eParameterConfigState configState
        {
            get
            {
                CheckDataModelDisposed();
                return mConfigState;
            }
            // The setter raises ConfigStateChanged to subscribers and then to the group, but only
            // when the new state differs from the old one.
            set
            {
                eParameterConfigState oldConfigState = mConfigState;
                mConfigState = value;
                if (oldConfigState != mConfigState)
                {
                    IBase_GuiParameter.OnParameterConfigStateChangedEventHandler onParameterConfigStateChangedEvent = this.OnParameterConfigStateChangedEvent;
                    if (onParameterConfigStateChangedEvent != null)
                        onParameterConfigStateChangedEvent(this);
                    if ((this.mGroup != null))
                    {
                        this.mGroup.CallbackParameter_OnParameterConfigStateChanged(((IBase_GuiParameter)(this)));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the dependency object, which is null after Unload or if the constructor failed
        /// to create it.
        /// </summary>
        public CBase_ParamDependency dependencies
        {
            get
            {
                CheckDataModelDisposed();
                return mDepend;
            }
        }

        /// <summary>
        /// Explicit interface access to the script-access flag. Only this view can set it.
        /// </summary>
        bool IBase_Internal.scriptAccess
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
        /// Releases what the parameter holds: the group link, descriptor contents, tag and
        /// dependency object. Dispose(true) calls this. Members that reach the group or descriptor
        /// expect to run before it.
        /// </summary>
        public void Unload()
        {
            CheckDataModelDisposed();
            mGroup = null;
            ModelHelper.Coll_Clear(mDescCollection);
            mTag = null;
            mDepend?.Dispose();
            mDepend = null;
        }

        public IBase_SpecParameter Clone()
        {
            throw new NotImplementedException("No implementation available!");
        }

        /// <summary>
        /// Equal when the values compare equal through late binding and this extension code equals
        /// the integer read from the first character of the other parameter's errorStr. For
        /// example, code 3 matches "3".
        /// </summary>
        public bool Compare(IBase_SpecParameter @ref)
        {
            CheckDataModelDisposed();
            return Conversions.ToBoolean(Operators.AndObject(Operators.CompareObjectEqual(mValue, @ref.value, false), (int)mValueExt == Conversions.ToInteger(Strings.Left(@ref.Gui.errorStr, 1))));
        }

        /// <summary>
        /// With AsScript, the field is evaluated by the group in deep script mode. Otherwise the
        /// raw descriptor entry is returned, and a failed lookup is logged and yields null.
        /// </summary>
        public object desc(string fieldname, bool AsScript = false)
        {
            CheckDataModelDisposed();
            object result;
            if (AsScript)
            {
                object paramId = m_Id;
                result = mGroup.GetParameterDescAsScript(ref fieldname, ref mDescCollection, ref paramId, eScriptProcessMode.SCRIPT_DEEP);
                m_Id = Conversions.ToString(paramId);
            }
            else
            {
                try
                {
                    result = mDescCollection[fieldname];
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception ex2 = ex;
                    log.Error(string.Concat(new string[]
                    {
                        "Parameter '",
                        m_Id,
                        " '._desc(",
                        fieldname, ",",
                        Conversions.ToString(AsScript), "): ERROR getting value from collection!"
                    }), ex2);
                    result = null;
                    ProjectData.ClearProjectError();
                }
            }
            return result;
        }

        /// <summary>
        /// Direction comes from the descriptor. A null entry means read-write.
        /// </summary>
        eParameterDirection IBase_SpecParameter.direction
        {
            get
            {
                return (eParameterDirection)Conversions.ToInteger(ModelHelper.TolerateNull(RuntimeHelpers.GetObjectValue(mDescCollection["direction"]), eParameterDirection.eParameterDirectionReadWrite));
            }
        }

        /// <summary>
        /// Spec-side view of the owning group.
        /// </summary>
        public IBase_SpecGroup group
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

        public string id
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
        /// Returns "QNAN" when the extension state is NaN. Otherwise it returns (mValue - offset) /
        /// gain. With gain 2, offset 10 and mValue 30, the result is 10. Identity scaling returns
        /// mValue directly.
        /// </summary>
        public object realvalue
        {
            get
            {
                CheckDataModelDisposed();
                object result;
                if (mValueExt == eParameterValueExt.eParamValueExtNaN)
                {
                    result = "QNAN";
                }
                else if (mRealGain != 1.0 | mRealOffset != 0.0)
                {
                    result = (mValue - mRealOffset) / mRealGain;
                }
                else
                {
                    result = mValue;
                }
                return result;
            }
            // Inverse mapping: value = offset + real × gain. Real 10 with gain 2 and offset 10
            // stores 30. The late-bound operators accept numbers or numeric strings.
            set
            {
                CheckDataModelDisposed();
                try
                {
                    if (mRealGain != 1.0 | mRealOffset != 0.0)
                    {
                        this.value = Operators.AddObject(mRealOffset, Operators.MultiplyObject(RuntimeHelpers.GetObjectValue(value), mRealGain));
                    }
                    else
                    {
                        this.value = RuntimeHelpers.GetObjectValue(value);
                    }
                }
                catch (OverflowException ex)
                {
                    ProjectData.SetProjectError(ex);
                    OverflowException ex2 = ex;
                    Property_valueExt = eParameterValueExt.eParamValueExtOutOfRange;
                    ProjectData.ClearProjectError();
                }
                catch (Exception ex3)
                {
                    ProjectData.SetProjectError(ex3);
                    Exception ex4 = ex3;
                    // For other failures, non-numeric input such as "QNAN" sets the NaN state and
                    // writes NaN straight into mValue without a value-changed event. Numeric input
                    // that still failed is marked as a setting error.
                    if (!Versioned.IsNumeric(RuntimeHelpers.GetObjectValue(value)))
                    {
                        Property_valueExt = eParameterValueExt.eParamValueExtNaN;
                        mValue = double.NaN;
                    }
                    else
                    {
                        Property_valueExt = eParameterValueExt.eParamValueExtErrorSettingValue;
                    }
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Returns the real value as an invariant-culture string for storage.
        /// On set, the localized decimal character is converted to '.'.
        /// </summary>
        public string realvalueForStorage
        {
            get
            {
                CheckDataModelDisposed();
                return Convert.ToString(RuntimeHelpers.GetObjectValue(realvalue), CultureInfo.InvariantCulture);
            }
            set
            {
                // With a decimal character other than ".", input that already contains "." is only
                // warned about and left as it is. Otherwise every local separator becomes ".". For
                // example, with "," the input "1,5" becomes "1.5". Val always reads ".", so this
                // keeps parsing independent of culture.
                if (ModelHelper.Localization.DecimalChar != ".")
                {
                    if (value.Contains("."))
                    {
                        log.Warn(string.Format("({0}): String value is not correctly formatted!", value));
                    }
                    else
                    {
                        value = Strings.Replace(value, ModelHelper.Localization.DecimalChar, ".", 1, -1, CompareMethod.Binary);
                    }
                }

                // Val reads the leading number and stops at the first character it cannot use
                // ("12abc" gives 12). Text with no leading digits yields 0, except "QNAN", which
                // restores the NaN state.
                if (Operators.CompareString(value, "QNAN", false) == 0)
                {
                    realvalue = value;
                }
                else
                {
                    realvalue = Conversion.Val(value);
                }

                try
                {
                    // When the descriptor has a non-null, non-empty "actionOnChange", the action
                    // runs after the value is stored. The script cache is cleared under script
                    // access, and ValueChanged goes to subscribers only, with no group callback
                    // here. Any exception is logged and swallowed.
                    if (!Information.IsDBNull(RuntimeHelpers.GetObjectValue(mDescCollection["actionOnChange"])) && !string.IsNullOrEmpty(Conversions.ToString(mDescCollection["actionOnChange"])))
                    {
                        log.Debug(string.Format("Executing action from integer parameter (realvalue SPEC) with id '{0}' and value '{1}'...", m_Id, mValue));
                        ExecuteAction();
                        if (mScriptAccess)
                        {
                            mGroup.channel.modul.ClearCacheDynSripts();
                        }

                        IBase_GuiParameter.OnParameterValueChangedEventHandler onParameterValueChangedEvent = this.OnParameterValueChangedEvent;
                        if (onParameterValueChangedEvent != null)
                            onParameterValueChangedEvent(this);
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    Exception lastError = ex;
                    log.Error(string.Format("Error occured while evaluating/executing actionscript of 'onActionchange' --> parameter id: {0}!", m_Id));
                    ProjectData.ClearProjectError();
                }
            }
        }

        /// <summary>
        /// Acts only in iniStateValueSet. It saves the value and extension state, loads the default
        /// and drops back to iniStateDefault. Calling it again before a new value is set only
        /// clears the unknown flag.
        /// </summary>
        public void ResetValue()
        {
            CheckDataModelDisposed();
            if (mInitialized > eParameterIniState.iniStateDefault)
            {
                double value = mValue;
                eParameterValueExt valueExt = mValueExt;
                SetMyValueToDefault();
                mInitialized = eParameterIniState.iniStateDefault;
                // An unchanged reset just clears the unknown flag, which may raise StateChanged. A
                // changed reset clears the flag directly without StateChanged and raises
                // ValueChanged instead.
                if (mValue == value & mValueExt == valueExt)
                {
                    ClearUnknown();
                    return;
                }
                mUnknown = false;
                if (mScriptAccess)
                {
                    mGroup.channel.modul.ClearCacheDynSripts();
                }
              
                IBase_GuiParameter.OnParameterValueChangedEventHandler onParameterValueChangedEvent = this.OnParameterValueChangedEvent;
                if (onParameterValueChangedEvent != null)
                    onParameterValueChangedEvent(this);
                if ((this.mGroup != null))
                {
                    this.mGroup.CallbackParameter_OnParameterValueChanged(((IBase_GuiParameter)(this)));
                }
                return;
            }
            ClearUnknown();
        }

        /// <summary>
        /// Read-only public view of the script-access flag. Its setter exists only through
        /// IBase_Internal.
        /// </summary>
        public bool scriptAccess
        {
            get
            {
                CheckDataModelDisposed();
                return mScriptAccess;
            }
        }

        /// <summary>
        /// Arbitrary caller data, dropped by Unload.
        /// </summary>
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
                mTag = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// True only in the eParameterValid configuration state.
        /// </summary>
        public bool valid
        {
            get
            {
                CheckDataModelDisposed();
                return mConfigState == eParameterConfigState.eParameterValid;
            }
        }

        /// <summary>
        /// Getter returns the raw stored value with no gain/offset conversion. Setter delegates to
        /// SetValue.
        /// </summary>
        public object value
        {
            get
            {
                CheckDataModelDisposed();
                return mValue;
            }
            set
            {
                SetValue(value);
            }
        }

        /// <summary>
        /// Loads the default through the group's script evaluation and writes the fields directly,
        /// with no events. ResetValue raises those after comparing old and new values.
        /// </summary>
        private void SetMyValueToDefault()
        {
            object defaultValue;
            string fieldName = "DefaultValue";
            object paramId = this.m_Id;
            object objectValue = RuntimeHelpers.GetObjectValue(this.mGroup.GetParameterDescAsScript(ref fieldName, ref this.mDescCollection, ref paramId));
            this.m_Id = Conversions.ToString(paramId);
            defaultValue = RuntimeHelpers.GetObjectValue(objectValue);
            try
            {
                // A DBNull default falls back to GetValidDouble and leaves the extension state as
                // it was. "QNAN" sets the NaN state and also takes GetValidDouble. Any other value
                // is converted and marks the state normal.
                if (Information.IsDBNull(RuntimeHelpers.GetObjectValue(defaultValue)))
                {
                    this.mValue = this.GetValidDouble();
                }
                else if (Operators.CompareString(defaultValue.ToString(), "QNAN", false) == 0)
                {
                    this.mValueExt = eParameterValueExt.eParamValueExtNaN;
                    this.mValue = this.GetValidDouble();
                }
                else
                {
                    this.mValueExt = eParameterValueExt.eParamValueExtNormalValue;
                    this.mValue = Conversions.ToDouble(defaultValue);
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                log.Error(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject("(ParamId " + this.m_Id + ") DefaultValue (", defaultValue), ") has wrong format!")), ex);
                this.mValue = this.GetValidDouble();
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Private accessor for the extension state. Its setter raises StateChanged to subscribers
        /// and the group only when the state actually changes.
        /// </summary>
        private eParameterValueExt Property_valueExt
        {
            get
            {
                return this.mValueExt;
            }
            set
            {
                eParameterValueExt oldValueExt = this.mValueExt;
                this.mValueExt = value;
                if (oldValueExt != this.mValueExt)
                {

                    IBase_GuiParameter.OnParameterStateChangedEventHandler onParameterStateChangedEvent = this.OnParameterStateChangedEvent;
                    if (onParameterStateChangedEvent != null)
                        onParameterStateChangedEvent(this);
                    if ((this.mGroup != null))
                    {
                        this.mGroup.CallbackParameter_OnParameterStateChanged(((IBase_GuiParameter)(this)));
                    }
                }
            }
        }

        /// <summary>
        /// Applies the precision tolerance below the minimum when precision is positive. Otherwise
        /// the bound is strict. A NaN value makes the comparison false, so it passes.
        /// </summary>
        private bool CheckMinValue(double value)
        {
            bool result;
            if (this.mSubTypePrecisionNumber > 0.0)
            {
                result = !(value < this.mMinValue - (this.mMaxValue - this.mMinValue) / this.mSubTypePrecisionNumber);
            }
            else
            {
                result = !(value < this.mMinValue);
            }
            return result;
        }

        /// <summary>
        /// Same rule above the maximum. With min 0, max 100 and precision 1000, 100.1 passes and
        /// 100.2 fails. NaN also passes here.
        /// </summary>
        private bool CheckMaxValue(double value)
        {
            bool result;
            if (this.mSubTypePrecisionNumber > 0.0)
            {
                result = !(value > this.mMaxValue + (this.mMaxValue - this.mMinValue) / this.mSubTypePrecisionNumber);
            }
            else
            {
                result = !(value > this.mMaxValue);
            }
            return result;
        }

        /// <summary>
        /// Lock-free subscription: read the current delegate, build the combined delegate, and let
        /// CompareExchange install it only if the field still holds what was read. Otherwise retry
        /// with the newer value, so concurrent adds are not lost.
        /// </summary>
        public event IBase_GuiParameter.OnParameterConfigStateChangedEventHandler OnParameterConfigStateChanged
        {
            add
            {
                IBase_GuiParameter.OnParameterConfigStateChangedEventHandler onParameterConfigStateChangedEventHandler = this.OnParameterConfigStateChangedEvent;
                IBase_GuiParameter.OnParameterConfigStateChangedEventHandler onParameterConfigStateChangedEventHandler2;
                do
                {
                    onParameterConfigStateChangedEventHandler2 = onParameterConfigStateChangedEventHandler;
                    onParameterConfigStateChangedEventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterConfigStateChangedEventHandler>(ref this.OnParameterConfigStateChangedEvent, (IBase_GuiParameter.OnParameterConfigStateChangedEventHandler)Delegate.Combine(onParameterConfigStateChangedEventHandler2, value), onParameterConfigStateChangedEventHandler2);
                }
                while (onParameterConfigStateChangedEventHandler != onParameterConfigStateChangedEventHandler2);
            }
            // Removal uses the same compare-and-retry loop with Delegate.Remove.
            remove
            {
                IBase_GuiParameter.OnParameterConfigStateChangedEventHandler onParameterConfigStateChangedEventHandler = this.OnParameterConfigStateChangedEvent;
                IBase_GuiParameter.OnParameterConfigStateChangedEventHandler onParameterConfigStateChangedEventHandler2;
                do
                {
                    onParameterConfigStateChangedEventHandler2 = onParameterConfigStateChangedEventHandler;
                    onParameterConfigStateChangedEventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterConfigStateChangedEventHandler>(ref this.OnParameterConfigStateChangedEvent, (IBase_GuiParameter.OnParameterConfigStateChangedEventHandler)Delegate.Remove(onParameterConfigStateChangedEventHandler2, value), onParameterConfigStateChangedEventHandler2);
                }
                while (onParameterConfigStateChangedEventHandler != onParameterConfigStateChangedEventHandler2);
            }
        }

        /// <summary>
        /// Reconfigured event for bound, unit, scaling, format or editability changes. It uses the
        /// same compare-and-retry accessors.
        /// </summary>
        public event IBase_GuiParameter.OnParameterReconfiguredEventHandler OnParameterReconfigured
        {
            add
            {
                IBase_GuiParameter.OnParameterReconfiguredEventHandler onParameterReconfiguredEventHandler = this.OnParameterReconfiguredEvent;
                IBase_GuiParameter.OnParameterReconfiguredEventHandler onParameterReconfiguredEventHandler2;
                do
                {
                    onParameterReconfiguredEventHandler2 = onParameterReconfiguredEventHandler;
                    onParameterReconfiguredEventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterReconfiguredEventHandler>(ref this.OnParameterReconfiguredEvent, (IBase_GuiParameter.OnParameterReconfiguredEventHandler)Delegate.Combine(onParameterReconfiguredEventHandler2, value), onParameterReconfiguredEventHandler2);
                }
                while (onParameterReconfiguredEventHandler != onParameterReconfiguredEventHandler2);
            }
            remove
            {
                IBase_GuiParameter.OnParameterReconfiguredEventHandler onParameterReconfiguredEventHandler = this.OnParameterReconfiguredEvent;
                IBase_GuiParameter.OnParameterReconfiguredEventHandler onParameterReconfiguredEventHandler2;
                do
                {
                    onParameterReconfiguredEventHandler2 = onParameterReconfiguredEventHandler;
                    onParameterReconfiguredEventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterReconfiguredEventHandler>(ref this.OnParameterReconfiguredEvent, (IBase_GuiParameter.OnParameterReconfiguredEventHandler)Delegate.Remove(onParameterReconfiguredEventHandler2, value), onParameterReconfiguredEventHandler2);
                }
                while (onParameterReconfiguredEventHandler != onParameterReconfiguredEventHandler2);
            }
        }

        /// <summary>
        /// State event for consistency, unknown, extension and baseline changes. It uses the same
        /// accessors.
        /// </summary>
        public event IBase_GuiParameter.OnParameterStateChangedEventHandler OnParameterStateChanged
        {
            add
            {
                IBase_GuiParameter.OnParameterStateChangedEventHandler onParameterStateChangedEventHandler = this.OnParameterStateChangedEvent;
                IBase_GuiParameter.OnParameterStateChangedEventHandler onParameterStateChangedEventHandler2;
                do
                {
                    onParameterStateChangedEventHandler2 = onParameterStateChangedEventHandler;
                    onParameterStateChangedEventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterStateChangedEventHandler>(ref this.OnParameterStateChangedEvent, (IBase_GuiParameter.OnParameterStateChangedEventHandler)Delegate.Combine(onParameterStateChangedEventHandler2, value), onParameterStateChangedEventHandler2);
                }
                while (onParameterStateChangedEventHandler != onParameterStateChangedEventHandler2);
            }
            remove
            {
                IBase_GuiParameter.OnParameterStateChangedEventHandler onParameterStateChangedEventHandler = this.OnParameterStateChangedEvent;
                IBase_GuiParameter.OnParameterStateChangedEventHandler onParameterStateChangedEventHandler2;
                do
                {
                    onParameterStateChangedEventHandler2 = onParameterStateChangedEventHandler;
                    onParameterStateChangedEventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterStateChangedEventHandler>(ref this.OnParameterStateChangedEvent, (IBase_GuiParameter.OnParameterStateChangedEventHandler)Delegate.Remove(onParameterStateChangedEventHandler2, value), onParameterStateChangedEventHandler2);
                }
                while (onParameterStateChangedEventHandler != onParameterStateChangedEventHandler2);
            }
        }

        /// <summary>
        /// Value event raised by ResetValue and the action path of realvalueForStorage. It uses the
        /// same accessors.
        /// </summary>
        public event IBase_GuiParameter.OnParameterValueChangedEventHandler OnParameterValueChanged
        {
            add
            {
                IBase_GuiParameter.OnParameterValueChangedEventHandler onParameterValueChangedEventHandler = this.OnParameterValueChangedEvent;
                IBase_GuiParameter.OnParameterValueChangedEventHandler onParameterValueChangedEventHandler2;
                do
                {
                    onParameterValueChangedEventHandler2 = onParameterValueChangedEventHandler;
                    onParameterValueChangedEventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterValueChangedEventHandler>(ref this.OnParameterValueChangedEvent, (IBase_GuiParameter.OnParameterValueChangedEventHandler)Delegate.Combine(onParameterValueChangedEventHandler2, value), onParameterValueChangedEventHandler2);
                }
                while (onParameterValueChangedEventHandler != onParameterValueChangedEventHandler2);
            }
            remove
            {
                IBase_GuiParameter.OnParameterValueChangedEventHandler onParameterValueChangedEventHandler = this.OnParameterValueChangedEvent;
                IBase_GuiParameter.OnParameterValueChangedEventHandler onParameterValueChangedEventHandler2;
                do
                {
                    onParameterValueChangedEventHandler2 = onParameterValueChangedEventHandler;
                    onParameterValueChangedEventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterValueChangedEventHandler>(ref this.OnParameterValueChangedEvent, (IBase_GuiParameter.OnParameterValueChangedEventHandler)Delegate.Remove(onParameterValueChangedEventHandler2, value), onParameterValueChangedEventHandler2);
                }
                while (onParameterValueChangedEventHandler != onParameterValueChangedEventHandler2);
            }
        }

        /// <summary>
        /// GUI-change event with the same compare-and-retry accessors.
        /// </summary>
        public event IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGui
        {
            add
            {
                IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler onParameterValueChangedByGuiEventHandler = this.OnParameterValueChangedByGuiEvent;
                IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler onParameterValueChangedByGuiEventHandler2;
                do
                {
                    onParameterValueChangedByGuiEventHandler2 = onParameterValueChangedByGuiEventHandler;
                    onParameterValueChangedByGuiEventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler>(ref this.OnParameterValueChangedByGuiEvent, (IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler)Delegate.Combine(onParameterValueChangedByGuiEventHandler2, value), onParameterValueChangedByGuiEventHandler2);
                }
                while (onParameterValueChangedByGuiEventHandler != onParameterValueChangedByGuiEventHandler2);
            }
            remove
            {
                IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler onParameterValueChangedByGuiEventHandler = this.OnParameterValueChangedByGuiEvent;
                IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler onParameterValueChangedByGuiEventHandler2;
                do
                {
                    onParameterValueChangedByGuiEventHandler2 = onParameterValueChangedByGuiEventHandler;
                    onParameterValueChangedByGuiEventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler>(ref this.OnParameterValueChangedByGuiEvent, (IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler)Delegate.Remove(onParameterValueChangedByGuiEventHandler2, value), onParameterValueChangedByGuiEventHandler2);
                }
                while (onParameterValueChangedByGuiEventHandler != onParameterValueChangedByGuiEventHandler2);
            }
        }

        /// <summary>
        /// Spec-change event with the same compare-and-retry accessors.
        /// </summary>
        public event IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpec
        {
            add
            {
                IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler onParameterValueChangedBySpecEventHandler = this.OnParameterValueChangedBySpecEvent;
                IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler onParameterValueChangedBySpecEventHandler2;
                do
                {
                    onParameterValueChangedBySpecEventHandler2 = onParameterValueChangedBySpecEventHandler;
                    onParameterValueChangedBySpecEventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler>(ref this.OnParameterValueChangedBySpecEvent, (IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler)Delegate.Combine(onParameterValueChangedBySpecEventHandler2, value), onParameterValueChangedBySpecEventHandler2);
                }
                while (onParameterValueChangedBySpecEventHandler != onParameterValueChangedBySpecEventHandler2);
            }
            remove
            {
                IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler onParameterValueChangedBySpecEventHandler = this.OnParameterValueChangedBySpecEvent;
                IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler onParameterValueChangedBySpecEventHandler2;
                do
                {
                    onParameterValueChangedBySpecEventHandler2 = onParameterValueChangedBySpecEventHandler;
                    onParameterValueChangedBySpecEventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler>(ref this.OnParameterValueChangedBySpecEvent, (IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler)Delegate.Remove(onParameterValueChangedBySpecEventHandler2, value), onParameterValueChangedBySpecEventHandler2);
                }
                while (onParameterValueChangedBySpecEventHandler != onParameterValueChangedBySpecEventHandler2);
            }
        }

        #region IDisposable Support
        /// <summary>
        /// Becomes true only after Dispose(true) has run Unload.
        /// </summary>
        public bool IsDisposed { get { return _IsDisposed; } }
        private void CheckDataModelDisposed()
        {
        }
        /// <summary>
        /// With disposing false nothing happens. With true, Unload runs once, and a second call
        /// finds _IsDisposed set and does nothing.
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
        /// Finalization is suppressed after the managed cleanup.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        private bool _IsDisposed;
        /// <summary>
        /// Selects how consistent() parses candidate text: plain numeric, technical exponent or
        /// scientific.
        /// </summary>
        private CBase_ParameterFloat.eSpecialFormat mSpecialFormat;
        private byte mSpecialFormatLen;
        /// <summary>
        /// Life-cycle stage of the value. ResetValue and CheckConsistency use it with "greater
        /// than" comparisons.
        /// </summary>
        private eParameterIniState mInitialized;
        /// <summary>
        /// Backing delegates for the six events. Notifications read them into locals before
        /// invoking.
        /// </summary>
        private IBase_GuiParameter.OnParameterConfigStateChangedEventHandler OnParameterConfigStateChangedEvent;
        private IBase_GuiParameter.OnParameterReconfiguredEventHandler OnParameterReconfiguredEvent;
        private IBase_GuiParameter.OnParameterStateChangedEventHandler OnParameterStateChangedEvent;
        private IBase_GuiParameter.OnParameterValueChangedEventHandler OnParameterValueChangedEvent;
        private IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGuiEvent;
        private IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpecEvent;

        /// <summary>
        /// Ordered stages. Comparisons such as "&gt; iniStateDefault" depend on iniStateValueSet
        /// being the highest value.
        /// </summary>
        private enum eParameterIniState : int
        {
            iniStateInstantiated = 0,
            iniStateDefault = 1,
            iniStateValueSet = 2,
        }

        /// <summary>
        /// Text formats accepted by consistent() when parsing a candidate value.
        /// </summary>
        private enum eSpecialFormat : int
        {
            eSpecialFormatNone = 0,
            eSpecialFormatTechExponent = 1,
            eSpecialFormatScientific = 2,
        }

        /// <summary>
        /// Subtype values stored in mSubType.
        /// </summary>
        private enum float_subtype : int
        {
            int_signed = 0,
            int_unsigned = 1,
            float_32 = 2,
        }
    }
}

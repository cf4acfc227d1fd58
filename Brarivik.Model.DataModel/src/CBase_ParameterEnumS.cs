/*
 * Holds one enumeration-style model parameter, storing its current value as a string together with
 * an extended status code, and exposes it as the same instance through spec, GUI and internal
 * interfaces. Most descriptive properties read entries of a description collection keyed by field
 * name, and translate text or file ids through the owning group's channel and module. The
 * committed value and status are kept next to the current ones: modified compares the two pairs
 * and ClearModified copies current into committed. State, configuration and value changes are
 * reported twice, first to the parameter's own event delegates and then to the group's callback
 * methods. Defaults come from the group evaluating the "DefaultValue" script, with the number
 * table's first entry as fallback. Unload, reached through Dispose, releases the tables and the
 * group link, after which default resolution cannot run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Brarivik.Common.Logging;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public partial class CBase_ParameterEnumS : IBase_SpecParameter, IBase_GuiParameter, IBase_Internal, IDisposable
    {
        /// <summary>
        /// The current value, kept as a string; modified compares it case-sensitively with
        /// mOldValue, and realvalue and Compare hand it out unchanged.
        /// </summary>
        private string mValue;
        /// <summary>
        /// Last committed value; ClearModified copies mValue here, so modified is true only between
        /// a change and the next commit.
        /// </summary>
        private string mOldValue;
        /// <summary>
        /// Cleared by ClearModified and reported by modifiedByGui.
        /// </summary>
        private bool mValueModifiedGui;
        /// <summary>
        /// Display table handed out by editValues; SetMyValueToDefault checks the resolved default
        /// against it with Contains and sets eParamValueExtNoEnum when it is absent.
        /// </summary>
        private IndexedDictionary<string> mCollStrings;
        /// <summary>
        /// Companion table whose first entry serves as the fallback default when the default script
        /// yields DBNull or an unconvertible value.
        /// </summary>
        private IndexedDictionary<string> mCollNumbers;
        private string mEnumType;
        /// <summary>
        /// Returned boxed through Min and Max.
        /// </summary>
        private int mMinValue;
        private int mMaxValue;
        /// <summary>
        /// Cached unit text; the unit getter overwrites it from mUnitScript whenever that script is
        /// not empty.
        /// </summary>
        private string mUnitValue;
        private bool mConsistent;
        private string mError;
        private object mTag;
        private eParameterKind mKind;
        /// <summary>
        /// Description fields keyed by name, such as "name", "editable", "direction" and
        /// "actionOnChange"; getters wrap lookups in ModelHelper.TolerateNull to supply a fallback
        /// for null entries.
        /// </summary>
        private IndexedDictionary<object> mDescCollection;
        private string m_Id;
        private CBase_Group mGroup;
        private string mMinScript;
        private string mMaxScript;
        /// <summary>
        /// Unit script, evaluated lazily by the unit getter rather than at load time.
        /// </summary>
        private string mUnitScript;
        private int mDBIndex;
        private eParameterConfigState mConfigState;
        private bool mScriptAccess;
        private bool mUnknown;
        /// <summary>
        /// ANDed with the description's "editable" flag, so locking can only take editability away,
        /// never grant it.
        /// </summary>
        private bool mLocked;
        private int mLanguage;

        /// <summary>
        /// Template for reserved-value text, interpreted by BuildReservedValueText through the
        /// markers "%1non", "%1str" and "%consistent".
        /// </summary>
        private string mReservedValueText;
        /// <summary>
        /// Extended status accompanying mValue; its integer form is published through errorStr, and
        /// it takes part in modified, ClearModified and Compare.
        /// </summary>
        private eParameterValueExt mValueExt;
        /// <summary>
        /// Status at the last commit, paired with mOldValue.
        /// </summary>
        private eParameterValueExt mOldValueExt;
        private CBase_ParamDependency mDepend;

        // diposed flag
        private bool _IsDisposed;

        // internal init state
        private eParameterIniState mInitialized;

        // slow speed arr/select format
        private eSpecialFormat mSpecialFormat;

        // datatype
        private eParameterDataType mParameterDataType;
        private enum eParameterDataType
        {
            eParameterDataTypeEnum = 0,
            eParameterDataTypeSelect = 1
        }

        /// <summary>
        /// ResetValue acts only when the state is above iniStateDefault, that is iniStateValueSet,
        /// and then drops it back to iniStateDefault.
        /// </summary>
        private enum eParameterIniState
        {
            iniStateInstantiated = 0,
            iniStateDefault = 1,
            iniStateValueSet = 2
        }

        /// <summary>
        /// eSpecialFormatIcon switches editType from enumeration to Icon.
        /// </summary>
        private enum eSpecialFormat
        {
            eSpecialFormatNone = 0,
            eSpecialFormatIcon = 1
        }

        /// <summary>
        /// One logger shared by all instances.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(CBase_ParameterEnumS));

        // standard constructor (C#)
        public CBase_ParameterEnumS()
        {
            // Every string field starts empty rather than null so the binary string comparisons in
            // modified, ClearModified and unit never see null; mDescCollection and mGroup stay
            // null here, so members reading them need them assigned first.
            mValue = "";
            mOldValue = "";
            mEnumType = "";
            mUnitValue = "";
            mError = "";
            mMinScript = "";
            mMaxScript = "";
            mUnitScript = "";
            mReservedValueText = "";
            mInitialized = eParameterIniState.iniStateInstantiated;
            mCollStrings = new IndexedDictionary<string>();
            mCollNumbers = new IndexedDictionary<string>();

            // A failure while building the dependency object is swallowed and leaves mDepend null,
            // which Unload allows for by disposing it through a null-conditional call.
            try
            {
                mDepend = new CBase_ParamDependency();
            }

            catch (Exception e)
            {
                // Records the exception in the Visual Basic error state and clears it again; the
                // exception is neither logged nor rethrown.
                ProjectData.SetProjectError(e);
                Exception ex = e;
                ProjectData.ClearProjectError();
            }
        }

        public eParameterAuthentification authentification
        {
            get
            {
                CheckDataModelDisposed();
                // The stored level is cast from its integer form; any positive level is then
                // downgraded to eParameterAuthNone when the module's GUI has authentication
                // switched off, and that downgrade needs the whole group, channel and module chain
                // to exist.
                eParameterAuthentification eparameterAuthentification = (eParameterAuthentification) Conversions.ToInteger(mDescCollection["authentification"]);
                if ((int) eparameterAuthentification > 0 && mGroup != null && mGroup.channel != null && mGroup.channel.modul != null && !mGroup.channel.modul.Gui.authentification)
                    eparameterAuthentification = eParameterAuthentification.eParameterAuthNone;
                return eparameterAuthentification;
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

        public string description
        {
            get
            {
                CheckDataModelDisposed();
                string descriptionText = "";
                // The entry holds a text id; a null entry becomes id 0 before translation, and an
                // incomplete group, channel or module chain yields an empty string.
                if (mGroup != null && mGroup.channel != null && mGroup.channel.modul != null)
                    descriptionText = mGroup.channel.modul.GetTranslatedText(Conversions.ToInteger(RuntimeHelpers.GetObjectValue(ModelHelper.TolerateNull(RuntimeHelpers.GetObjectValue(mDescCollection["description"]), 0))));
                return descriptionText;
            }
        }

        public void ClearModified()
        {
            CheckDataModelDisposed();
            // Uses non-short-circuit &; the body runs only when value or status differs from the
            // committed pair, so a repeated call raises no event.
            if (!(Operators.CompareString(mOldValue, mValue, false) == 0 & mOldValueExt == mValueExt))
            {
                mOldValue = mValue;
                mOldValueExt = mValueExt;
                mValueModifiedGui = false;
                // The parameter's own listeners are notified first, then the owning group.
                if (OnParameterStateChangedEvent != null)
                    OnParameterStateChangedEvent(this);
                if (mGroup != null)
                    mGroup.CallbackParameter_OnParameterStateChanged(this);
            }
        }

        public bool editable
        {
            get
            {
                CheckDataModelDisposed();
                // Late-bound And of the stored flag and the negated lock; with the flag true and
                // mLocked true the result is false.
                return Conversions.ToBoolean(RuntimeHelpers.GetObjectValue(Operators.AndObject(RuntimeHelpers.GetObjectValue(mDescCollection["editable"]), !mLocked)));
            }
        }

        public string EditPlugin([Optional, DefaultParameterValue("")] ref string args)
        {
            CheckDataModelDisposed();
            // Returns the plugin name and passes its arguments back through args, both falling
            // back to "" for null entries; the following version check needs the group, channel
            // and module to be set.
            string pluginName = Conversions.ToString(RuntimeHelpers.GetObjectValue(ModelHelper.TolerateNull(RuntimeHelpers.GetObjectValue(mDescCollection["EditPlugin"]), "")));
            args = Conversions.ToString(RuntimeHelpers.GetObjectValue(ModelHelper.TolerateNull(RuntimeHelpers.GetObjectValue(mDescCollection["editPluginArguments"]), "")));
            // For a model version index above zero a leading "#:" or "!:" prefix is stripped; Mid
            // is 1-based, so "#:speed" becomes "speed" while "x:speed" is left alone.
            if (mGroup.channel.modul.GetModelVersionIndex() > 0)
            {
                string Left = Strings.Left(args, 2);
                if (Operators.CompareString(Left, "#:", false) == 0)
                {
                    args = Strings.Mid(args, 3);
                }
                else
                {
                    if (Operators.CompareString(Left, "!:", false) == 0)
                        args = Strings.Mid(args, 3);
                }
            }

            return pluginName;
        }

        // poulate property editType
        public eEditType editType
        {
            get
            {
                CheckDataModelDisposed();
                // IIf returns a boxed enum value, which is converted to an integer and cast back
                // to eEditType.
                return (eEditType) Conversions.ToInteger(Interaction.IIf(mSpecialFormat == eSpecialFormat.eSpecialFormatIcon, eEditType.Icon, eEditType.enumeration));
            }
        }

        public IndexedDictionary<string> editValues
        {
            get
            {
                CheckDataModelDisposed();
                CheckLanguage();
                return mCollStrings;
            }
        }

        public string errorStr
        {
            get
            {
                CheckDataModelDisposed();
                // Integer code of mValueExt as a decimal string; Compare reads only the first
                // character of another parameter's errorStr.
                string @string = Conversions.ToString((int) mValueExt);
                return @string;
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

        private int EvaluateExpertOnly()
        {
            int result;
            try
            {
                // The "expertOnly" entry is evaluated as a script through desc; any failure is
                // logged with the raw entry and yields 0, so a script error never reaches the
                // caller.
                result = Conversions.ToInteger(RuntimeHelpers.GetObjectValue(desc("expertOnly", true)));
            }

            catch (Exception e)
            {
                ProjectData.SetProjectError(e);
                Exception ex = e;
                log.Error(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject("Script '", desc("expertOnly", false)), "' could not be processed!")));
                result = 0;
                ProjectData.ClearProjectError();
            }

            return result;
        }

        public IBase_GuiGroup group
        {
            get
            {
                CheckDataModelDisposed();
                return mGroup;
            }
        }

        public string html
        {
            get
            {
                CheckDataModelDisposed();
                string htmlFile = "";
                // Same lookup pattern as description, but resolved through GetTranslatedFile
                // rather than text.
                if (mGroup != null && mGroup.channel != null && mGroup.channel.modul != null)
                    htmlFile = mGroup.channel.modul.GetTranslatedFile(Conversions.ToInteger(RuntimeHelpers.GetObjectValue(ModelHelper.TolerateNull(RuntimeHelpers.GetObjectValue(mDescCollection["html"]), 0))));
                return htmlFile;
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

        public void LockDataset()
        {
            CheckDataModelDisposed();
            // Editability is sampled before and after changing the lock, and events fire only when
            // it actually flips; if the description already marks the parameter read-only, locking
            // raises nothing.
            bool editable = this.editable;
            mLocked = true;
            if (editable != this.editable)
            {
                if (OnParameterReconfiguredEvent != null)
                    OnParameterReconfiguredEvent(this);
                if (mGroup != null)
                    mGroup.CallbackParameter_OnParameterReconfigured(this);
            }
        }

        public void UnlockDataset()
        {
            CheckDataModelDisposed();
            // Mirror of LockDataset: events fire only when clearing the lock makes the parameter
            // editable again.
            bool editable = this.editable;
            mLocked = false;
            if (editable != this.editable)
            {
                if (OnParameterReconfiguredEvent != null)
                    OnParameterReconfiguredEvent(this);
                if (mGroup != null)
                    mGroup.CallbackParameter_OnParameterReconfigured(this);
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

        public bool modified
        {
            get
            {
                CheckDataModelDisposed();
                // Non-short-circuit Or: true when either the string value or the status differs
                // from the committed pair.
                return Operators.CompareString(mValue, mOldValue, false) != 0 | mValueExt != mOldValueExt;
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

        public string name
        {
            get
            {
                CheckDataModelDisposed();
                string nameText = "";
                if (mGroup != null && mGroup.channel != null)
                {
                    if (mGroup.channel.modul != null)
                    {
                        // Translated from the "name" text id, with null mapping to 0; empty when
                        // the group or its channel or module is missing.
                        nameText = mGroup.channel.modul.GetTranslatedText(Conversions.ToInteger(RuntimeHelpers.GetObjectValue(ModelHelper.TolerateNull(RuntimeHelpers.GetObjectValue(mDescCollection["name"]), 0))));
                    }
                }

                return nameText;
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

        public void SetUnknown()
        {
            CheckDataModelDisposed();
            // Notifies only on the transition to unknown; a second call is silent.
            if (!mUnknown)
            {
                mUnknown = true;
                if (OnParameterStateChangedEvent != null)
                    OnParameterStateChangedEvent(this);
                if (mGroup != null)
                    mGroup.CallbackParameter_OnParameterStateChanged(this);
            }
        }

        public void ClearUnknown()
        {
            CheckDataModelDisposed();
            // Notifies only on the transition back from unknown.
            if (mUnknown)
            {
                mUnknown = false;
                if (OnParameterStateChangedEvent != null)
                    OnParameterStateChangedEvent(this);
                if (mGroup != null)
                    mGroup.CallbackParameter_OnParameterStateChanged(this);
            }
        }

        public IBase_SpecParameter Spec
        {
            get
            {
                CheckDataModelDisposed();
                // Spec and Gui both return this same instance under another interface.
                return this;
            }
        }

        public bool trendVariable
        {

            get
            {
                CheckDataModelDisposed();
                // A null entry counts as false.
                return Conversions.ToBoolean(RuntimeHelpers.GetObjectValue(ModelHelper.TolerateNull(RuntimeHelpers.GetObjectValue(mDescCollection["trendvariable"]), false)));
            }

        }

        public string unit
        {

            get
            {
                CheckDataModelDisposed();
                CheckLanguage();
                // A non-empty unit script is copied into mUnitValue and evaluated in place by the
                // group through the ref argument; the id goes in and out as an object because the
                // group's method takes it by reference as object.
                if (Operators.CompareString(mUnitScript, "", false) != 0)
                {
                    mUnitValue = mUnitScript;

                    object paramId = m_Id;
                    mGroup.GetStringValueFromScript(ref mUnitValue, ref paramId);
                    m_Id = Conversions.ToString(paramId);

                    string scriptText = "";
                    // Hands the unit script and an empty string to the group's
                    // ClearScriptVariable; if that leaves mUnitScript empty, later reads return
                    // the cached mUnitValue without evaluating again.
                    mGroup.ClearScriptVariable(ref mUnitScript, ref scriptText);
                }

                return mUnitValue;
            }

        }

        public object CheckNeedForReConfig()
        {
            CheckDataModelDisposed();
            // Returns boxed false regardless of state.
            return false;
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

            set
            {
                CheckDataModelDisposed();
                // The previous state is kept so that listeners and the group are notified only
                // when the assigned state differs.
                eParameterConfigState configState = mConfigState;
                mConfigState = value;
                if (configState != mConfigState)
                {
                    if (OnParameterConfigStateChangedEvent != null)
                        OnParameterConfigStateChangedEvent(this);
                    if (mGroup != null)
                        mGroup.CallbackParameter_OnParameterConfigStateChanged(this);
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

        public void Unload()
        {
            CheckDataModelDisposed();

            // Drops the group and clears the description collection, then disposes the dependency
            // object and both value tables and nulls them; afterwards editValues returns null and
            // default resolution cannot run.
            mGroup = null;
            ModelHelper.Coll_Clear(mDescCollection);
            mTag = null;
            // 'reference to object is set to nothing
            mDepend?.Dispose();
            mDepend = null;
            mCollNumbers.Dispose();
            mCollNumbers = null;
            mCollStrings.Dispose();
            mCollStrings = null;
        }

        public IBase_SpecParameter Clone()
        {
            throw new NotImplementedException("There exist no implementation!");
        }

        public bool Compare(IBase_SpecParameter @ref)
        {
            CheckDataModelDisposed();
            // Late-bound equality of the values ANDed with a status check; the other parameter's
            // status is taken from the first character of its errorStr, so a status text "3"
            // matches mValueExt 3.
            return Conversions.ToBoolean(Operators.AndObject(RuntimeHelpers.GetObjectValue(Operators.CompareObjectEqual(mValue, @ref.value, false)), (int) mValueExt == Conversions.ToInteger(Strings.Left(@ref.Gui.errorStr, 1))));
        }

        public object desc(string fieldname, bool AsScript = false)
        {
            CheckDataModelDisposed();
            object descAsScript;
            // With AsScript the entry is evaluated by the group in mode 0, with the whole
            // description collection passed by reference; otherwise the raw entry is read, and a
            // failing lookup is logged and yields null.
            if (AsScript)
            {
                object paramId = m_Id;
                descAsScript = mGroup.GetParameterDescAsScript(ref fieldname, ref mDescCollection, ref paramId, 0);
                m_Id = Conversions.ToString(paramId);
            }
            else
            {
                try
                {
                    descAsScript = RuntimeHelpers.GetObjectValue(mDescCollection[fieldname]);
                }

                catch (Exception e)
                {
                    ProjectData.SetProjectError(e);
                    Exception ex = e;
                    log.Error("Parameter '" + m_Id + " '._desc(" + fieldname + "," + Conversions.ToString(AsScript) + "): ERROR getting value from Collection: ", ex);
                    descAsScript = null;
                    ProjectData.ClearProjectError();
                }
            }

            return descAsScript;
        }

        public eParameterDirection direction
        {

            get
            {
                CheckDataModelDisposed();
                // A null entry defaults to eParameterDirectionReadWrite.
                return (eParameterDirection) Conversions.ToInteger(RuntimeHelpers.GetObjectValue(ModelHelper.TolerateNull(RuntimeHelpers.GetObjectValue(mDescCollection["direction"]), eParameterDirection.eParameterDirectionReadWrite)));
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

        public object realvalue
        {
            get
            {
                CheckDataModelDisposed();
                // Returns the raw string value, not a converted number.
                return this.mValue;
            }

            set
            {
                CheckDataModelDisposed();

                try
                {
                    // Forwards to value; an OverflowException sets eParamValueExtOutOfRange, and
                    // any other failure sets eParamValueExtErrorSettingValue for numeric input or
                    // eParamValueExtNaN otherwise, so "abc" gives NaN. Status goes through
                    // Property_valueExt so listeners see the change.
                    this.value = RuntimeHelpers.GetObjectValue(value);
                }
                catch (OverflowException ex1)
                {
                    ProjectData.SetProjectError(ex1);
                    OverflowException ex = ex1;
                    Property_valueExt = eParameterValueExt.eParamValueExtOutOfRange;
                    ProjectData.ClearProjectError();
                }
                catch (Exception ex1)
                {
                    ProjectData.SetProjectError(ex1);
                    Exception ex = ex1;

                    if (Versioned.IsNumeric(RuntimeHelpers.GetObjectValue(value)))
                    {
                        Property_valueExt = eParameterValueExt.eParamValueExtErrorSettingValue;
                    }

                    else
                    {
                        Property_valueExt = eParameterValueExt.eParamValueExtNaN;
                    }

                    log.Error(string.Format("(ParamId {0}) realvalue({1}): Action not possible", m_Id, RuntimeHelpers.GetObjectValue(value)), ex);
                    ProjectData.ClearProjectError();
                }
            }
        }

        public string realvalueForStorage
        {
            get
            {
                CheckDataModelDisposed();
                // Formatted with the invariant culture so stored text does not depend on the
                // machine's locale.
                return Convert.ToString(RuntimeHelpers.GetObjectValue(realvalue), CultureInfo.InvariantCulture);
            }

            set
            {
                CheckDataModelDisposed();
                // The value is assigned before the action check, so a failing action leaves the
                // new value in place.
                realvalue = value;

                try
                {
                    // Runs only when "actionOnChange" is neither DBNull nor empty; the action
                    // executes, the module's dynamic script cache is cleared for script-accessible
                    // parameters, and only the parameter's own value-changed event is raised, not
                    // the group callback. Any exception here is logged and swallowed.
                    if (!Information.IsDBNull(RuntimeHelpers.GetObjectValue(mDescCollection["actionOnChange"])) && !string.IsNullOrEmpty(Conversions.ToString(mDescCollection["actionOnChange"])))
                    {
                        log.Debug(string.Format("Executing action from integer parameter (realvalue SPEC) with id '{0}' and value '{1}'...", m_Id, mValue));
                        ExecuteAction();
                        if (mScriptAccess)
                            mGroup.channel.modul.ClearCacheDynSripts();
                        if (OnParameterValueChangedEvent != null)
                            OnParameterValueChangedEvent(this);
                    }
                }
                catch (Exception e)
                {
                    ProjectData.SetProjectError(e);
                    Exception ex = e;
                    log.Error(string.Format("Error occured while evaluating/executing actionscript of 'onActionchange' --> parameter id: {0}!", m_Id));
                    ProjectData.ClearProjectError();
                }
            }
        }

        public void ResetValue()
        {
            CheckDataModelDisposed();
            // Only a parameter that was explicitly set (iniStateValueSet) is reset; in any other
            // state only the unknown flag is cleared.
            if (mInitialized > eParameterIniState.iniStateDefault)
            {
                string oldvalue = mValue;
                eParameterValueExt oldvalueExt = mValueExt;
                SetMyValueToDefault();
                mInitialized = eParameterIniState.iniStateDefault;
                // If the default equals the previous value and status, the reset changes nothing
                // visible and only ClearUnknown runs, which raises a state event only if the flag
                // was set.
                if (Operators.CompareString(mValue, oldvalue, false) == 0 & mValueExt == oldvalueExt)
                    ClearUnknown();
                else
                {
                    // On a real change the unknown flag is cleared directly without a state event;
                    // listeners receive the value-changed notifications below instead.
                    mUnknown = false;
                    // Script-accessible parameters invalidate the module's cached dynamic scripts,
                    // since other scripts may read this value.
                    if (mScriptAccess)
                        mGroup.channel.modul.ClearCacheDynSripts();
                    if (OnParameterValueChangedEvent != null)
                        OnParameterValueChangedEvent(this);
                    if (mGroup != null)
                        mGroup.CallbackParameter_OnParameterValueChanged(this);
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
                return mScriptAccess;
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
                // GetObjectValue copies a boxed value type, so the stored tag does not share the
                // caller's box.
                mTag = RuntimeHelpers.GetObjectValue(value);
            }
        }

        public bool valid
        {
            get
            {
                CheckDataModelDisposed();
                // True only for eParameterValid; every other configuration state counts as
                // invalid.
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
            set
            {
                // Routes through the public value property.
                this.value = value;
            }
        }

        // fetch default value from default script and set it
        private void SetMyValueToDefault()
        {
            string fieldName = "DefaultValue";
            object paramId = m_Id;
            // Evaluates the "DefaultValue" entry as a script in mode 8 and writes the possibly
            // updated id back.
            object desc = RuntimeHelpers.GetObjectValue(mGroup.GetParameterDescAsScript(ref fieldName, ref mDescCollection, ref paramId, 8));
            m_Id = Conversions.ToString(paramId);
            try
            {
                // A DBNull default falls back to the first entry of mCollNumbers, or "" for an
                // empty table, with a normal status; any other result is converted to string.
                if (Information.IsDBNull(RuntimeHelpers.GetObjectValue(desc)))
                {

                    // check, if collection is empty
                    if (mCollNumbers.Count == 0)
                        mValue = "";
                    else
                        mValue = mCollNumbers.First();
                    mValueExt = eParameterValueExt.eParamValueExtNormalValue;
                }

                else
                    mValue = Conversions.ToString(desc);
            }
            catch (Exception e)
            {
                ProjectData.SetProjectError(e);
                Exception ex = e;
                // A default that cannot be converted is logged and replaced by the first entry of
                // mCollNumbers.
                log.Error(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject("(ParamId " + m_Id + ") DefaultValue (", desc), ") has wrong format!")), ex);
                mValue = mCollNumbers.First().ToString(); // return first default value found, if no default exist at all
                mValueExt = eParameterValueExt.eParamValueExtNormalValue;
                ProjectData.ClearProjectError();
            }

            // The resolved value is then checked against mCollStrings: if absent, a warning naming
            // both table sizes is logged and the status becomes eParamValueExtNoEnum, otherwise
            // eParamValueExtNormalValue. With empty tables and a DBNull default the value is ""
            // and, unless "" is contained, NoEnum.
            if (!mCollStrings.Contains(mValue))
            {
                log.Warn(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject("(ParamId ", mDescCollection["ParameterId"]), ") Default-Value '"), desc), "' does not exist in the enum table! strs<>nums: "), mCollStrings.Count), "<>"), mCollNumbers.Count)));
                // Clears the Visual Basic Err object.
                Information.Err().Clear();
                mValueExt = eParameterValueExt.eParamValueExtNoEnum;
            }

            else
                mValueExt = eParameterValueExt.eParamValueExtNormalValue;
        }

        private eParameterValueExt Property_valueExt
        {
            get
            {
                return this.mValueExt;
            }
            set
            {
                // Notifies listeners and the group only when the status actually changes; code
                // that writes mValueExt directly bypasses this notification.
                eParameterValueExt oldValueExt = this.mValueExt;
                this.mValueExt = value;
                if (oldValueExt != this.mValueExt)
                {
                    this.OnParameterStateChangedEvent?.Invoke(this);
                    this.mGroup?.CallbackParameter_OnParameterStateChanged(this);
                }
            }
        }

        private string ResolveGettextInDisplayFormat(string sDisplayFormat)
        {
            // Replaces each "gettext(N)" with the module's translation of id N, searching
            // case-insensitively and starting again from the beginning after each substitution
            // until no marker remains. Trace "Speed gettext(12) rpm": marker at 7, iIndex 15, Val
            // reads 12 from "12) rpm", Left keeps 6 characters "Speed ", and the text after the
            // ")" at 17 is " rpm", giving "Speed " + translation + " rpm".
            for (int iIndex = Strings.InStr(1, sDisplayFormat, "gettext(", CompareMethod.Text); iIndex > 0; iIndex = Strings.InStr(1, sDisplayFormat, "gettext(", CompareMethod.Text))
            {
                checked { iIndex += 8; }
                // Conversion.Val stops at the first non-numeric character, so the closing ")" ends
                // the number.
                int imsgId = checked((int) Math.Round(Conversion.Val(Strings.Mid(sDisplayFormat, iIndex))));
                string sText = mGroup.channel.modul.GetTranslatedText(Conversions.ToInteger(RuntimeHelpers.GetObjectValue(ModelHelper.TolerateNull(imsgId, "[" + Conversions.ToString(imsgId) + ")"))));
                checked { sDisplayFormat = Strings.Left(sDisplayFormat, iIndex - 9) + sText + Strings.Mid(sDisplayFormat, Strings.InStr(iIndex, sDisplayFormat, ")", CompareMethod.Binary) + 1); }
            }

            return sDisplayFormat;
        }

        private string BuildReservedValueText(string myval)
        {
            string result;
            // Looks for "%1" and reads five characters from that position to choose the rule.
            int ipos = Strings.InStr(mReservedValueText, "%1", CompareMethod.Binary);
            if (ipos > 0)
            {
                string sCond = Strings.Mid(mReservedValueText, ipos, 5);
                if (Operators.CompareString(sCond, "%1non", false) == 0)
                {
                    // "%1non" is removed, first occurrence only, leaving the template without the
                    // value.
                    result = Strings.Replace(mReservedValueText, "%1non", "", 1, 1, CompareMethod.Binary);
                }

                else if (Operators.CompareString(sCond, "%1str", false) == 0)
                {
                    // "%1str" is replaced by myval: "Off %1str" with "5" becomes "Off 5".
                    result = Strings.Replace(mReservedValueText, "%1str", myval, 1, 1, CompareMethod.Binary);
                }

                else
                {
                    // Any other "%1" marker is left in place and the value is appended in
                    // parentheses.
                    result = mReservedValueText + " (" + myval + ")";
                }
            }

            else
            {
                // Without a marker the value is appended: "Off" with "5" becomes "Off (5)".
                result = mReservedValueText + " (" + myval + ")";
            }

            // finally remove %consistent, if it exists
            result = Strings.Replace(result, "%consistent", "", 1, -1, CompareMethod.Binary);
            return result;
        }

        private string ConvertByteToValidChar(byte b)
        {
            string result;
            // Bytes above 31 become their character through Strings.Chr, which maps 128 to 255
            // through the current ANSI code page.
            if (b > 31)
            {
                result = Conversions.ToString(Strings.Chr(b));
            }

            else if ((int) b == 9 | (int) b == 10 | (int) b == 13)
            {
                // Tab, line feed and carriage return are kept as they are.
                result = Conversions.ToString(Strings.Chr(b));
            }

            else if ((int) b == 0)
            {
                // NUL becomes a space; every other control byte becomes "_", so byte 7 gives "_".
                result = " ";
            }

            else
            {
                result = "_";
            }

            return result;
        }

        #region "IBase_GuiParameter implementation"

        /// <summary>
        /// Each event keeps its handlers in a private delegate combined and removed by hand;
        /// raising code null-checks the field before invoking it.
        /// </summary>
        private IBase_GuiParameter.OnParameterConfigStateChangedEventHandler OnParameterConfigStateChangedEvent;

        public event IBase_GuiParameter.OnParameterConfigStateChangedEventHandler OnParameterConfigStateChanged
        {
            add
            {
                OnParameterConfigStateChangedEvent = (IBase_GuiParameter.OnParameterConfigStateChangedEventHandler) Delegate.Combine(OnParameterConfigStateChangedEvent, value);
            }

            remove
            {
                OnParameterConfigStateChangedEvent = (IBase_GuiParameter.OnParameterConfigStateChangedEventHandler) Delegate.Remove(OnParameterConfigStateChangedEvent, value);
            }
        }

        private IBase_GuiParameter.OnParameterReconfiguredEventHandler OnParameterReconfiguredEvent;

        public event IBase_GuiParameter.OnParameterReconfiguredEventHandler OnParameterReconfigured
        {
            add
            {
                OnParameterReconfiguredEvent = (IBase_GuiParameter.OnParameterReconfiguredEventHandler) Delegate.Combine(OnParameterReconfiguredEvent, value);
            }

            remove
            {
                OnParameterReconfiguredEvent = (IBase_GuiParameter.OnParameterReconfiguredEventHandler) Delegate.Remove(OnParameterReconfiguredEvent, value);
            }
        }

        private IBase_GuiParameter.OnParameterStateChangedEventHandler OnParameterStateChangedEvent;

        public event IBase_GuiParameter.OnParameterStateChangedEventHandler OnParameterStateChanged
        {
            add
            {
                OnParameterStateChangedEvent = (IBase_GuiParameter.OnParameterStateChangedEventHandler) Delegate.Combine(OnParameterStateChangedEvent, value);
            }

            remove
            {
                OnParameterStateChangedEvent = (IBase_GuiParameter.OnParameterStateChangedEventHandler) Delegate.Remove(OnParameterStateChangedEvent, value);
            }
        }

        private IBase_GuiParameter.OnParameterValueChangedEventHandler OnParameterValueChangedEvent;

        public event IBase_GuiParameter.OnParameterValueChangedEventHandler OnParameterValueChanged
        {
            add
            {
                OnParameterValueChangedEvent = (IBase_GuiParameter.OnParameterValueChangedEventHandler) Delegate.Combine(OnParameterValueChangedEvent, value);
            }

            remove
            {
                OnParameterValueChangedEvent = (IBase_GuiParameter.OnParameterValueChangedEventHandler) Delegate.Remove(OnParameterValueChangedEvent, value);
            }
        }

        private IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGuiEvent;

        public event IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGui
        {
            add
            {
                OnParameterValueChangedByGuiEvent = (IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler) Delegate.Combine(OnParameterValueChangedByGuiEvent, value);
            }

            remove
            {
                OnParameterValueChangedByGuiEvent = (IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler) Delegate.Remove(OnParameterValueChangedByGuiEvent, value);
            }
        }

        private IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpecEvent;

        public event IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpec
        {
            add
            {
                OnParameterValueChangedBySpecEvent = (IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler) Delegate.Combine(OnParameterValueChangedBySpecEvent, value);
            }

            remove
            {
                OnParameterValueChangedBySpecEvent = (IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler) Delegate.Remove(OnParameterValueChangedBySpecEvent, value);
            }
        }

        #endregion

        #region "Dispose_Finalize"

        // This class implements IDisposable.

        public bool IsDisposed
        {
            get
            {
                return _IsDisposed;
            }
        }

        // The bulk of the clean-up code is implemented in Dispose(Boolean)
        protected virtual void Dispose(bool disposing)
        {
            // Work happens only on the first call with disposing true; the object is marked
            // disposed only after Unload returns, so an exception in Unload leaves it undisposed.
            if (!_IsDisposed)
            {
                if (disposing)
                {
                    Unload();
                    _IsDisposed = true;
                }
            }
        }

        private void CheckDataModelDisposed()
        {
        }

        #endregion

        #region IDisposable Support

        public void Dispose()
        {
            // Runs the managed cleanup and suppresses finalization; calls after _IsDisposed is set
            // do nothing.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}

/*
 * Models one string-valued device parameter that is visible to COM and serves GUI, specification
 * and internal callers through one object. It holds the current value and a committed baseline,
 * each with an extended status, plus length limits, a unit and a description collection. The
 * owning group evaluates scripts for those limits, the unit and the default value, and resolves
 * texts through its channel and module. Validation combines the length limits,
 * EvaluateConsistency, a line-break rule and a check chosen by the subtype. Every state change is
 * reported twice, to event subscribers and to the owning group's callbacks; Unload and Dispose
 * drop the group, the descriptions and the dependencies.
 */
#pragma warning disable IDE1006 // Benennungsstile
#pragma warning disable BC40005 // Hiding names from other modules.
#pragma warning disable BC40011 // Brarivik_Model.CType name conflict.
#pragma warning disable BC40003 // Module overloads.

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Runtime.InteropServices;
using Brarivik.Common.Logging;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public partial class CBase_ParameterString
        : IBase_GuiParameter
        , IBase_SpecParameter
        , IBase_Internal
        , IDisposable
    {
        /// <summary>
        /// One logger shared by all instances; failures in scripts, description lookups and value
        /// setting are reported here rather than thrown.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(typeof(CBase_ParameterString));

        /// <summary>
        /// Current value. modified compares it with mOldValue, and ClearModified copies it into
        /// mOldValue to commit it.
        /// </summary>
        private string mValue;
        private string mOldValue;
        /// <summary>
        /// Set when the GUI changes the value and cleared by ClearModified; modifiedByGui returns
        /// it.
        /// </summary>
        private bool mValueModifiedGui;

        /// <summary>
        /// Limits on the value's length in characters, not on a number. Both consistent and
        /// CheckConsistency compare Strings.Len against them.
        /// </summary>
        private int mMinValue;
        private int mMaxValue;
        /// <summary>
        /// Unit text shown with the value. While mUnitScript is non-empty, the unit getter replaces
        /// it with the evaluated script.
        /// </summary>
        private string mUnitValue;

        /// <summary>
        /// Result of the last CheckConsistency; consistent() returns it when called without an
        /// argument.
        /// </summary>
        private bool mConsistent;
        /// <summary>
        /// Error text built by CheckConsistency, which empties it before each run.
        /// </summary>
        private string mError;
        private object mTag;

        private eParameterKind mKind;

        /// <summary>
        /// Description fields keyed by name, such as "editable", "direction", "displayFormat" and
        /// "actionOnChange". They are read raw or evaluated as scripts by the group through desc.
        /// </summary>
        private IndexedDictionary<object> mDescCollection;
        private int mDBIndex;

        /// <summary>
        /// Parameter id. It is passed by ref into group script calls, and the value they hand back
        /// is written here.
        /// </summary>
        private string m_Id;
        private CBase_Group mGroup;

        /// <summary>
        /// Script sources for min, max and unit. An empty string means no script; after evaluation,
        /// min and max are set to "#" and unit to "", so each script runs once.
        /// </summary>
        private string mMinScript;
        private string mMaxScript;
        private string mUnitScript;

        private eParameterConfigState mConfigState;
        private bool mMultiline;
        private bool mScriptAccess;
        private bool mUnknown;
        private bool mLocked;
        private int mLanguage;

        /// <summary>
        /// Extended value status and its committed copy, kept in step with mValue and mOldValue; a
        /// positive value means the value is not normal.
        /// </summary>
        private eParameterValueExt mValueExt;
        private eParameterValueExt mOldValueExt;

        private CBase_ParamDependency mDepend;

        private bool _IsDisposed;

        /// <summary>
        /// Ordered initialisation states. ResetValue compares their integer values and only
        /// re-defaults a parameter that has reached iniStateValueSet.
        /// </summary>
        private enum eParameterIniState
        {
            iniStateInstantiated,
            iniStateDefault,
            iniStateValueSet
        }

        private eParameterIniState mInitialized;

        /// <summary>
        /// Selects the extra format check that consistent and CheckConsistency run after the length
        /// checks.
        /// </summary>
        private enum string_subtype
        {
            string_standard,
            string_packedAscii,
            string_HartDate,
            string_version4_4,
            string_bytestream_hex,
            string_version8_8,
            string_wordstream_hex,
            string_dcpname,
            string_version8_8_reversed_hex,
            string_version8_8_32
        }

        private string_subtype mSubType;

        /// <summary>
        /// eSpecialFormatIcon makes editType report Icon, whatever the multiline setting.
        /// </summary>
        private enum eSpecialFormat
        {
            eSpecialFormatNone,
            eSpecialFormatIcon
        }

        private eSpecialFormat mSpecialFormat;

        public CBase_ParameterString()
        {
            // Starting these strings as "" lets the first CheckConsistency and modified compare
            // without a null on the baseline side.
            mOldValue = "";
            mUnitValue = "";
            mError = "";

            mMinScript = "";
            mMaxScript = "";
            mUnitScript = "";

            mInitialized = eParameterIniState.iniStateInstantiated;

            // If creating the dependency object fails, the error is only logged and mDepend stays
            // null; Unload copes with that through ?.
            try
            {
                mDepend = new CBase_ParamDependency();
            }
            catch (System.Exception exc)
            {
                log.Error(exc.Message);
            }
        }

        // IBase methods public
        public eParameterAuthentification authentification
        {
            get
            {
                CheckDataModelDisposed();
                // Level from the description. A positive level is lowered to none when the
                // module's Gui has authentication switched off; without a full group, channel and
                // module chain the raw level is returned.
                var ret = (eParameterAuthentification)Conversions.ToInteger(mDescCollection["authentification"]);
                if ((int)ret > 0 && mGroup != null && mGroup.channel != null && mGroup.channel.modul != null)
                {
                    if (!mGroup.channel.modul.Gui.authentification)
                        ret = eParameterAuthentification.eParameterAuthNone;
                }
                return ret;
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
                var ret = "";
                // The description entry holds a text index, with 0 for a null entry, which the
                // module translates. The result is "" while the parameter is not attached to a
                // module.
                if (mGroup != null && mGroup.channel != null && mGroup.channel.modul != null)
                {
                    ret = mGroup.channel.modul.GetTranslatedText(Conversions.ToInteger(ModelHelper.TolerateNull(mDescCollection["description"], 0)));
                }
                return ret;
            }
        }

        /// <summary>
        /// The ESC default is a marker for "no argument", so "" can still be tested as a real
        /// candidate. Without an argument the cached result is returned. With one, the candidate is
        /// checked without touching stored state. With min 2 and max 5, "abc" passes the length
        /// tests and "abcdef" fails.
        /// </summary>
        public bool consistent(string sValue = "\x1B")
        {
            CheckDataModelDisposed();
            bool ret;
            if (Operators.CompareString(sValue, "\x1B", false) == 0)
            {
                ret = mConsistent;
            }
            else
            {
                // Strings.Len counts characters and gives 0 for null, so a null candidate fails
                // any positive minimum.
                if (Strings.Len(sValue) < mMinValue)
                    ret = false;
                else if (Strings.Len(sValue) > mMaxValue)
                    ret = false;
                else if (!EvaluateConsistency(ref sValue))
                    ret = false;
                else
                    ret = true;

                // Linefeeds in non multiline means error
                if (ret & !mMultiline)
                {
                    // Only the CR LF pair is searched for here.
                    if (Strings.InStr(sValue, Constants.vbCrLf, CompareMethod.Binary) != 0)
                        ret = false;
                }
                if (ret & mSubType == string_subtype.string_HartDate)
                {
                    // For the date subtype the result is replaced by whether VB can parse the text
                    // as a date.
                    ret = Information.IsDate(sValue);
                }
                if (ret & mSubType == string_subtype.string_packedAscii)
                {
                    // Packed ASCII test: the upper-cased text is packed and unpacked. Any
                    // character that does not come back the same makes the two strings differ.
                    if (Operators.CompareString(Strings.UCase(sValue), ExImportPackedAscii(Strings.UCase(sValue)), false) != 0)
                        ret = false;
                }
                if (ret & (mSubType == string_subtype.string_version4_4 | mSubType == string_subtype.string_version8_8 | mSubType == string_subtype.string_version8_8_reversed_hex | mSubType == string_subtype.string_version8_8_32))
                {
                    if (!CheckVersionString(mSubType, sValue, 0, 0, 0, 0))
                        ret = false;
                }
                if (ret & mSubType == string_subtype.string_bytestream_hex)
                {
                    // The byte-stream and word-stream subtypes both use the same hex check.
                    ret = CheckByteStreamHex(sValue);
                }
                if (ret & mSubType == string_subtype.string_wordstream_hex)
                {
                    ret = CheckByteStreamHex(sValue);
                }
                if (ret & mSubType == string_subtype.string_dcpname)
                {
                    // DcpNameCheck returns true only when the name passes all of its rules.
                    ret = DcpNameCheck(sValue);
                }
            }
            return ret;
        }

        public void ClearModified()
        {
            CheckDataModelDisposed();
            // Only acts when the value or its extended status differs from the baseline, so a
            // repeat call raises no events.
            if (!((Operators.CompareString(mOldValue, mValue, false) == 0) & mOldValueExt == mValueExt))
            {
                mOldValue = mValue;
                mOldValueExt = mValueExt;
                mValueModifiedGui = false;
                // The handler is copied to a local first, so an unsubscribe between the null test
                // and the call cannot lead to a call on null.
                var l_OnParameterStateChangedEvent = OnParameterStateChanged;
                if (l_OnParameterStateChangedEvent != null)
                {
                    l_OnParameterStateChangedEvent(this);
                }
                if (mGroup != null)
                    mGroup.CallbackParameter_OnParameterStateChanged(this);
            }
        }

        public bool editable
        {
            get
            {
                CheckDataModelDisposed();
                // The description must mark the parameter editable, and LockDataset must not have
                // locked it.
                return Conversions.ToBoolean(mDescCollection["editable"]) & !mLocked;
            }
        }

        public string EditPlugin([Optional][DefaultParameterValue("")] ref string args)
        {
            CheckDataModelDisposed();
            // Returns the plugin name and passes the plugin arguments back through args; a missing
            // entry gives "" for either.
            string ret = ModelHelper.TolerateNull(mDescCollection["EditPlugin"], "").ToString();
            args = ModelHelper.TolerateNull(mDescCollection["editPluginArguments"], "").ToString();

            // Cut off scriptstringprefix ('!:' or '#:')
            if (mGroup.channel.modul.GetModelVersionIndex() > 0)
            {
                switch (Strings.Left(args, 2) ?? "")
                {
                    case "#:":
                    case "!:":
                        args = Strings.Mid(args, 3);
                        break;
                }
            }

            return ret;
        }

        public eEditType editType
        {
            get
            {
                CheckDataModelDisposed();
                // Icon wins over multiline, which wins over standard. An icon parameter that is
                // also multiline still reports Icon.
                return (eEditType)Conversions.ToInteger(Interaction.IIf(mSpecialFormat == eSpecialFormat.eSpecialFormatIcon, eEditType.Icon, Interaction.IIf(mMultiline, eEditType.MultiLine, eEditType.standard)));
            }
        }

        public IndexedDictionary<string> editValues
        {
            get
            {
                CheckDataModelDisposed();
                // No list of choices is offered for a free string; callers get null.
                return null;
            }
        }

        public string errorStr
        {
            get
            {
                CheckDataModelDisposed();
                // The extended status as a decimal number string; Compare reads the first
                // character of this text from the other parameter.
                return Conversions.ToString((int)mValueExt);
            }
        }

        public int expertOnly
        {
            get
            {
                CheckDataModelDisposed();
                // custom has to be OR-combined with device tree setting
                return EvaluateExpertOnly();
            }
        }
        private int EvaluateExpertOnly()
        {
            int expertVal;
            try
            {
                // The expertOnly field is evaluated as a script through desc. Any exception is
                // logged with the raw script text and gives 0.
                expertVal = Conversions.ToInteger(desc("expertOnly", true));
            }
            catch (System.Exception exc)
            {
                log.Error(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject("Script '", desc("expertOnly", false)), "' could not be processed!")));
                expertVal = 0;
            }
            return expertVal;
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
                string ret = "";
                if (mGroup != null && mGroup.channel != null && mGroup.channel.modul != null)
                {
                    // Same lookup pattern as name and description, but the index is resolved to a
                    // translated file.
                    ret = mGroup.channel.modul.GetTranslatedFile(Conversions.ToInteger(ModelHelper.TolerateNull(mDescCollection["html"], 0)));
                }
                return ret;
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

            // callback !!!
            var b = editable;
            mLocked = true;
            if (b != editable)
            {
                var l_OnParameterReconfiguredEvent = OnParameterReconfigured;
                if (l_OnParameterReconfiguredEvent != null)
                {
                    l_OnParameterReconfiguredEvent(this);
                }
                if (mGroup != null)
                    mGroup.CallbackParameter_OnParameterReconfigured(this);
            }
        }

        public void UnlockDataset()
        {
            CheckDataModelDisposed();

            // callback !!!
            var b = editable;
            mLocked = false;
            if (b != editable)
            {
                var l_OnParameterReconfiguredEvent = OnParameterReconfigured;
                if (l_OnParameterReconfiguredEvent != null)
                {
                    l_OnParameterReconfiguredEvent(this);
                }
                if (mGroup != null)
                    mGroup.CallbackParameter_OnParameterReconfigured(this);
            }
        }

        public object Max
        {
            get
            {
                CheckDataModelDisposed();
                // The maximum length in characters, boxed as an int.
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
                // For a date value with normal status the two values are compared as dates, so two
                // spellings of the same date don't count as a change. If either side does not
                // parse as a date, the value counts as modified.
                if (mSubType == string_subtype.string_HartDate & mValueExt == eParameterValueExt.eParamValueExtNormalValue)
                {
                    if (Information.IsDate(mValue) & Information.IsDate(mOldValue))
                        return (DateTime.Compare(Conversions.ToDate(mValue), Conversions.ToDate(mOldValue)) != 0) | !(mValueExt == mOldValueExt);
                    return true;
                }

                // Ordinal text comparison. A change of extended status alone also counts as a
                // modification.
                return (Operators.CompareString(mValue, mOldValue, false) != 0) | !(mValueExt == mOldValueExt);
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
                string ret = "";
                if (mGroup != null && mGroup.channel != null && mGroup.channel.modul != null)
                {
                    ret = mGroup.channel.modul.GetTranslatedText(Conversions.ToInteger(ModelHelper.TolerateNull(mDescCollection["name"], 0)));
                }
                return ret;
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
            // Only the transition from known to unknown raises the state-changed notifications.
            if (mUnknown == false)
            {
                mUnknown = true;
                var l_OnParameterStateChangedEvent = OnParameterStateChanged;
                if (l_OnParameterStateChangedEvent != null)
                {
                    l_OnParameterStateChangedEvent(this);
                }
                if (mGroup != null)
                    mGroup.CallbackParameter_OnParameterStateChanged(this);
            }
        }

        public void ClearUnknown()
        {
            CheckDataModelDisposed();
            // Only the transition back to known raises notifications; ResetValue relies on this
            // for its no-change path.
            if (mUnknown)
            {
                mUnknown = false;
                var l_OnParameterStateChangedEvent = OnParameterStateChanged;
                if (l_OnParameterStateChangedEvent != null)
                {
                    l_OnParameterStateChangedEvent(this);
                }
                if (mGroup != null)
                    mGroup.CallbackParameter_OnParameterStateChanged(this);
            }
        }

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
                return Conversions.ToBoolean(ModelHelper.TolerateNull(mDescCollection["trendvariable"], false));
            }
        }

        public string unit
        {
            get
            {
                CheckDataModelDisposed();
                CheckLanguage();
                // A pending unit script is used to seed mUnitValue, and the group replaces that
                // text with the evaluated string. The script is then cleared to "", so later reads
                // return the cached unit. mGroup must be set while a script is pending.
                if (Operators.CompareString(mUnitScript, "", false) != 0)
                {
                    mUnitValue = mUnitScript;
                    object paramId = m_Id;
                    mGroup.GetStringValueFromScript(ref mUnitValue, ref paramId);
                    m_Id = Conversions.ToString(paramId);
                    // remote ScriptPreFill to SavingMemory
                    string clearedScript = "";
                    mGroup.ClearScriptVariable(ref mUnitScript, ref clearedScript);
                }
                return mUnitValue;
            }
        }

        // IBase_SpecParameter methods public
        public bool CheckConsistency()
        {
            CheckDataModelDisposed();
            bool ret = true;
            mError = "";

            // Snapshot taken so a change caused by evaluating the scripts below can be detected at
            // the end.
            int minValueOld = mMinValue;
            int maxValueOld = mMaxValue;
            string unitValueOld = mUnitValue;
            string clearedScript;

            // With no min script there is no minimum check at all. A script of "#" has already
            // been evaluated, so the cached mMinValue is reused but the length test still runs.
            // Example: min 3 and value "ab" give false with "Value (ab) is shorter than Minimum
            // Size (3) ".
            if (Operators.CompareString(mMinScript, "", false) != 0)
            {
                if (Operators.CompareString(mMinScript, "#", false) != 0)
                {
                    // The group evaluates the script to an integer and may update m_Id through the
                    // ref argument.
                    mMinValue = mGroup.GetLongFromScript(ref mMinScript, ref m_Id);
                    // remote ScriptPreFill to SavingMemory
                    clearedScript = "#";
                    mGroup.ClearScriptVariable(ref mMinScript, ref clearedScript);
                }
                if ((Strings.Len(mValue) < mMinValue))
                {
                    ret = false;
                    mError = "Value (" + mValue + ") is shorter than Minimum Size (" + Conversions.ToString(mMinValue) + ") ";
                }
            }
            if (Operators.CompareString(mMaxScript, "", false) != 0)
            {
                if (Operators.CompareString(mMaxScript, "#", false) != 0)
                {
                    mMaxValue = mGroup.GetLongFromScript(ref mMaxScript, ref m_Id);
                    // remote ScriptPreFill to SavingMemory
                    clearedScript = "#";
                    mGroup.ClearScriptVariable(ref mMaxScript, ref clearedScript);
                }
                if ((Strings.Len(mValue) > mMaxValue))
                {
                    ret = false;
                    // Appended, so a value that breaks both limits reports both messages.
                    mError += "Value (" + mValue + ") is longer than Maximum (" + Conversions.ToString(mMaxValue) + ") ";
                }
            }
            // Any non-normal extended status makes the value inconsistent, whatever its text.
            if ((int)mValueExt > 0)
            {
                ret = false;
                mError += "ValueExt = " + Conversions.ToString((int)mValueExt);
            }

            if (ret == true)
            {
                // Runs only when the earlier checks passed. mValue is passed by ref, so this check
                // may change the stored value.
                if (!EvaluateConsistency(ref mValue))
                {
                    ret = false;
                    mError = mError + "Value (" + mValue + ") didn't pass the additional consistency check";
                }
            }

            // Reading unit runs a pending unit script, so a new unit is caught by the reconfigure
            // comparison below.
            string sUnit = this.unit; // expression may be without use, but -> script execution?

            if (mMultiline == false)
            {
                if (Strings.InStr(mValue, Constants.vbCrLf, CompareMethod.Binary) > 0)
                {
                    ret = false;
                    // This message replaces any earlier error text instead of appending to it.
                    mError = "Value (" + mValue + ") contains linefeed but parameter isn't 'multiline'!";
                }
            }

            // Check conditions referring to subtype
            if (ret & mSubType == string_subtype.string_packedAscii)
            {
                if (Operators.CompareString(Strings.UCase(mValue), ExImportPackedAscii(Strings.UCase(mValue)), false) != 0)
                {
                    ret = false;
                    mError = mError + "Value (" + mValue + ") contains characters not allowed with packedAscii";
                }
            }
            if (ret & mSubType == string_subtype.string_HartDate)
            {
                if (Information.IsDate(mValue) == false)
                {
                    ret = false;
                    mError = mError + "Value (" + mValue + ") is not a valid date";
                }
            }
            if (ret & (mSubType == string_subtype.string_version4_4 | mSubType == string_subtype.string_version8_8 | mSubType == string_subtype.string_version8_8_reversed_hex | mSubType == string_subtype.string_version8_8_32))
            {
                if (!CheckVersionString(mSubType, mValue, 0, 0, 0, 0))
                {
                    ret = false;
                    mError = mError + "Value (" + mValue + ") is not a valid version number";
                }
            }
            if (ret & mSubType == string_subtype.string_bytestream_hex)
            {
                if (CheckByteStreamHex(mValue) == false)
                {
                    ret = false;
                    mError = mError + "Value (" + mValue + ") is not a valid hex stream";
                }
            }
            if (ret & mSubType == string_subtype.string_wordstream_hex)
            {
                if (CheckByteStreamHex(mValue) == false)
                {
                    ret = false;
                    mError = mError + "Value (" + mValue + ") is not a valid hex stream";
                }
            }
            if (ret & mSubType == string_subtype.string_dcpname)
            {
                if (!DcpNameCheck(mValue))
                {
                    ret = false;
                    mError = mError + "Value (" + mValue + ") is not a valid DCP name";
                }
            }

            // Reconfigured is raised before state-changed, so listeners see the new limits and
            // unit before the new consistency.
            if (minValueOld != mMinValue | maxValueOld != mMaxValue | Operators.CompareString(unitValueOld, mUnitValue, false) != 0)
            {
                var l_OnParameterReconfiguredEvent = OnParameterReconfigured;
                if (l_OnParameterReconfiguredEvent != null)
                {
                    l_OnParameterReconfiguredEvent(this);
                }
                if (mGroup != null)
                    mGroup.CallbackParameter_OnParameterReconfigured(this);
            }
            if (mConsistent != ret)
            {
                mConsistent = ret;
                var l_OnParameterStateChangedEvent = OnParameterStateChanged;
                if (l_OnParameterStateChangedEvent != null)
                {
                    l_OnParameterStateChangedEvent(this);
                }
                if (mGroup != null)
                    mGroup.CallbackParameter_OnParameterStateChanged(this);
            }
            return ret;
        }

        public object CheckNeedForReConfig()
        {
            CheckDataModelDisposed();
            bool ret = false;

            // The result is always false, boxed as object.
            return ret;
        }
        // IModel_Internal methods public (adapting like ConfigState_set)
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
                var old = mConfigState;
                mConfigState = value;
                // Notifies subscribers and the group only when the state actually changes.
                if (old != mConfigState)
                {
                    var l_OnParameterConfigStateChangedEvent = OnParameterConfigStateChanged;
                    if (l_OnParameterConfigStateChangedEvent != null)
                    {
                        l_OnParameterConfigStateChangedEvent(this);
                    }
                    if (mGroup != null)
                        mGroup.CallbackParameter_OnParameterConfigStateChanged(this);
                }
            }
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
            mGroup = default;
            ModelHelper.Coll_Clear(mDescCollection);
            mTag = null;
            mDepend?.Dispose();
            mDepend = default;
        }

        public IBase_SpecParameter Clone()
        {
            CheckDataModelDisposed();
            return null;
        }

        public bool Compare(IBase_SpecParameter @ref)
        {
            CheckDataModelDisposed();
            // True when the values are equal as objects and this status equals the leading digit
            // of the other parameter's errorStr.
            return Conversions.ToBoolean(Operators.AndObject(Operators.CompareObjectEqual(mValue, @ref.value, false), (int)mValueExt == Conversions.ToInteger(Strings.Left(@ref.Gui.errorStr, 1))));
        }

        public object desc(string fieldname, bool AsScript = false)
        {
            CheckDataModelDisposed();
            object ret;
            // As a script, the group evaluates the field against the whole description collection
            // with mode 0. Otherwise the raw entry is returned, and a failed lookup is logged and
            // gives null.
            if (AsScript == true)
            {
                object paramId = m_Id;
                ret = mGroup.GetParameterDescAsScript(ref fieldname, ref mDescCollection, ref paramId, 0);
                m_Id = Conversions.ToString(paramId);
            }
            else
            {
                try
                {
                    ret = mDescCollection[fieldname];
                }
                catch (Exception exc)
                {
                    log.Error(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject(Operators.ConcatenateObject("Parameter '", m_Id), " '._desc("), fieldname), ","), Conversions.ToString(AsScript)), "): ERROR getting value from Collection:")), exc);
                    ret = null;
                }
            }
            return ret;
        }

        public eParameterDirection direction
        {
            get
            {
                CheckDataModelDisposed();
                // A null direction entry counts as read-write.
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

        public object realvalue
        {
            get
            {
                CheckDataModelDisposed();
                return mValue;
            }
            // Assigns through the value property and never lets an exception escape. An overflow
            // sets the status to out-of-range and any other failure to error-setting-value, and
            // both are logged with the id.
            set
            {
                CheckDataModelDisposed();
                try
                {
                    this.value = value;
                }
                catch (OverflowException exc)
                {
                    Property_valueExt = eParameterValueExt.eParamValueExtOutOfRange;
                    log.Error(string.Format("ParamId {0}_realvalue({1}): Action not possible", m_Id, value), exc);
                }
                catch (Exception exc)
                {
                    Property_valueExt = eParameterValueExt.eParamValueExtErrorSettingValue;
                    log.Error(string.Format("ParamId {0}_realvalue({1}): Action not possible", m_Id, value), exc);
                }
            }
        }

        public string realvalueForStorage
        {
            get
            {
                CheckDataModelDisposed();
                return realvalue.ToString();
            }
            set
            {
                CheckDataModelDisposed();
                // Any failure in the assignment has already been turned into an extended status by
                // realvalue, so the action below still runs.
                realvalue = value;  // + Setting of ValueExt !!!

                try
                {
                    // The action runs only when actionOnChange is neither DBNull nor empty. Then
                    // the module's dynamic script cache is cleared for parameters that scripts can
                    // read, and only the event is raised, with no group callback.
                    if (!Information.IsDBNull(mDescCollection["actionOnChange"]))
                    {
                        if (!string.IsNullOrEmpty(Conversions.ToString(mDescCollection["actionOnChange"])))
                        {
                            log.Debug(string.Format("Executing action from integer parameter (realvalue SPEC) with id '{0}' and value '{1}'...", m_Id, mValue));
                            ExecuteAction();
                            if (mScriptAccess)
                                mGroup.channel.modul.ClearCacheDynSripts();
                            var l_OnParameterValueChangedEvent = OnParameterValueChanged;
                            if (l_OnParameterValueChangedEvent != null)
                            {
                                l_OnParameterValueChangedEvent(this);
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    // A failing action is logged without the exception, and the value stays
                    // assigned.
                    log.Error(string.Format("Error occured while evaluating/executing actionscript of 'onActionchange' --> parameter id: {0}!", m_Id));
                }
            }
        }

        public void ResetValue()
        {
            CheckDataModelDisposed();

            // A parameter without value (object) can't be resetted
            if (((int)mInitialized) > ((int)eParameterIniState.iniStateDefault))
            {
                // callback !!!
                string oldvalue = mValue;
                var oldvalueext = mValueExt;
                this.SetMyValueToDefault();
                mInitialized = eParameterIniState.iniStateDefault;
                // If the default equals the old value and status, only the unknown flag is
                // cleared, raising state-changed if it was set.
                if (Operators.CompareString(mValue, oldvalue, false) == 0 & mValueExt == oldvalueext)
                {
                    ClearUnknown();
                }
                else
                {
                    // The flag is cleared without a separate state event, because the
                    // value-changed notifications below cover the change.
                    mUnknown = false;
                    if (mScriptAccess)
                        mGroup.channel.modul.ClearCacheDynSripts();
                    var l_OnParameterValueChangedEvent = OnParameterValueChanged;
                    if (l_OnParameterValueChangedEvent != null)
                    {
                        l_OnParameterValueChangedEvent(this);
                    }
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
                mTag = value;
            }
        }

        public bool valid
        {
            get
            {
                CheckDataModelDisposed();
                // Valid only in the eParameterValid configuration state, independent of
                // consistency.
                return mConfigState == eParameterConfigState.eParameterValid;
            }
        }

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

        /// <summary>
        /// Packs the text into packed ASCII and unpacks it again; the result shows which characters
        /// survive, for the packed ASCII checks. Four characters become three packed bytes.
        /// </summary>
        private string ExImportPackedAscii(string sInput)
        {
            string sOutput = "";

            int iLen = Strings.Len(sInput);
            // Rounds up to whole blocks of four; "ABCDE" (length 5) gives 2 blocks, so 8 bytes,
            // with positions 6 to 8 set to spaces.
            int iBlocks = checked(iLen + 3) / 4;
            byte[] bStringA = new byte[checked(iBlocks * 4 + 1)];
            int i;
            var loopTo = checked(iBlocks * 4);
            for (i = 1; i <= loopTo; i++)
            {
                if (i > iLen)
                {
                    bStringA[i - 1] = 32; // fill remaining array with fillbytes
                }
                else
                {
                    // The checked cast raises OverflowException for a character whose Asc code
                    // does not fit in a byte.
                    bStringA[i - 1] = checked((byte)Strings.Asc(Strings.Mid(sInput, i, 1)));
                }
            }
            byte[] bStringPA;
            // Three packed bytes per block; for "ABCDE" that is 6 bytes plus one spare.
            bStringPA = new byte[checked(iBlocks * 3 + 1)];
            for (i = 1; i <= iBlocks; i++)
            {
                // each 4 bytes of standard ascii are imported
                ConfData.CD_ByteArray2PackedAscii(bStringPA, checked((i - 1) * 3), bStringA, checked((i - 1) * 4)); // create 3 bytes of packed ascii from the 4 bytes of extended ascii
            }
            for (i = 1; i <= iBlocks; i++)
            {
                // each 3 bytes of packed ascii are converted back
                ConfData.CD_PackedAscii2ByteArray(bStringA, checked((i - 1) * 4), bStringPA, checked((i - 1) * 3)); // recreate 4 bytes of extended ascii from the 3 bytes of packed ascii
            }
            // The array has one spare element, so UBound is iBlocks*4 and the loop rebuilds all
            // padded characters; the padding is then cut back to the input length.
            var loopTo3 = Information.UBound(bStringA, 1);
            for (i = 1; i <= loopTo3; i++)
                sOutput = (Conversions.ToString(sOutput) + Strings.Chr(bStringA[i - 1]));

            sOutput = Strings.Left(sOutput, iLen);

            return sOutput;
        }

        private void SetMyValueToDefault()
        {
            string fieldname = "DefaultValue";
            object paramId = m_Id;
            // The DefaultValue field is evaluated as a script with mode 8; mGroup must be set.
            // DBNull or a failed conversion falls back to GetValidString.
            object result = mGroup.GetParameterDescAsScript(ref fieldname, ref mDescCollection, ref paramId, 8);
            m_Id = Conversions.ToString(paramId);
            try
            {
                if (Information.IsDBNull(result))
                {
                    mValue = GetValidString();
                }
                else
                {
                    mValue = result?.ToString();
                }
            }
            catch (Exception exc)
            {
                log.Error(string.Format("Parameter '{0}': DefaultValue is null or has a wrong format!", m_Id), exc);
                mValue = GetValidString();
            }

            // Packed ASCII only carries upper case, so the default is upper-cased to pass the
            // round-trip check.
            if (mSubType == string_subtype.string_packedAscii)
                mValue = Strings.UCase(mValue);

            // A default value always gets normal status, so ResetValue compares against a normal
            // status.
            mValueExt = eParameterValueExt.eParamValueExtNormalValue;
        }

        private bool CheckByteStreamHex(string sValue)
        {
            bool ret;
            string sPureHexString = sValue;

            // When a display format is set, colons used as separators are removed first, so
            // "0A:1B" is checked as "0A1B".
            if (!Information.IsDBNull(mDescCollection["displayFormat"]))
            {
                sPureHexString = Conversions.ToString(FormatGui2Mac(sValue));
            }

            // An odd number of hex digits cannot form whole bytes. An empty string has even length
            // and skips the loop, so it passes.
            if (Strings.Len(sPureHexString) % 2 != 0)
            {
                ret = false;
            }
            else
            {
                ret = true;
                var loopTo = Strings.Len(sValue);
                for (int i = 1; i <= loopTo; i++)
                {
                    if (Strings.InStr("0123456789abcdefABCDEF", Strings.Mid(sPureHexString, i, 1), CompareMethod.Binary) <= 0)
                    {
                        ret = false;
                        break;
                    }
                }
            }

            return ret;
        }

        private string ConvertByteToValidChar(byte b)
        {
            // convert value to valid character

            string ret;
            // Codes above 31, including those above 127, are kept as characters; tab, LF and CR
            // are kept; 0 becomes a space; any other control code becomes "_", so 7 gives "_".
            if (b > 31)
            {
                ret = Conversions.ToString(Strings.Chr(b));
            // valids are all printables ...
            }
            else if ((b == 9) | (b == 10) | (b == 13))
            {
                ret = Conversions.ToString(Strings.Chr(b));
            // ... cr, lf, tab
            }
            else if ((b == 0))
            {
                ret = Conversions.ToString(Strings.Chr(32));
            // ... null   =>  have to bet set at blank ???
            }
            else
            {
                ret = "_";
            // ... all other nonprintables => placeholder underline is used
            }

            return ret.ToString();
        }

        /// <summary>
        /// Returns true only for a non-empty name of lower-case letters, digits, '-' and '.' that
        /// passes the label, "port-" and leading-digit rules, is at most 240 characters long, and
        /// neither starts nor ends with '-'.
        /// </summary>
        private bool DcpNameCheck(string dcpName)
        {
            // *************************************************************************
            // This function check if a given string is a valid dcp name.
            // Basis of the schecks are the specifications in the current dcp
            // network implementation / PB and on the network related parameters
            // available in the device management tool.
            // Deeplinks :
            // Parameter description : DCP-BH Parameter overview_v8-EN
            // Restrictions in implementation : Galileo0614e
            // *************************************************************************

            // HPA156210
            // - don't allow dns-style names
            // - accept old alias style names

            bool dnsCheckOkay = true;
            bool OldStyle = false;
            // An empty name fails at once, and every later step is skipped.
            if (Operators.CompareString(dcpName, "", false) == 0)
                dnsCheckOkay = false;

            // - only allowed characters: "a"-"z", "0"-"9", "-", "."
            if ((dnsCheckOkay))
            {
                var loopTo = Strings.Len(dcpName);
                for (int i = 1; i <= loopTo; i++)
                {
                    int currAsci = Strings.Asc(Strings.Mid(dcpName, i, 1));
                    switch (currAsci)
                    {
                        case (int)'-':
                        case (int)'.':
                            {
                                break;
                            }

                        default:
                            {
                                // Only 0-9 (48-57) and a-z (97-122) are accepted here besides '-'
                                // and '.', so upper-case letters fail.
                                if (currAsci>=48 & currAsci<= 57|currAsci>= 97& currAsci<= 122)
                                {
                                    break;
                                }
                                dnsCheckOkay = false;
                                break;
                            }
                    }

                    if (!dnsCheckOkay)
                        break;
                }
            }

            string[] arrDcpName;
            // Dotted names are split into labels. Each label must be 1 to 63 characters long and
            // must not start with a digit, so "a..b" fails on its empty label.
            if (dnsCheckOkay && Strings.InStr(dcpName, ".", CompareMethod.Binary) > 0)
            // enhanced dns-style-possibility with more than one "."
            {
                arrDcpName = Strings.Split(dcpName, ".", -1, CompareMethod.Binary);
                bool numLabel = true;
                foreach (var strSect in arrDcpName)
                {
                    // - DNS-label can be 1 to 63 characters
                    if (Strings.Len(strSect) > 63 | Strings.Len(strSect) == 0)
                    {
                        dnsCheckOkay = false;
                        break;
                    }
                    // - DNS-label can't start with number
                    if (Strings.Len(strSect) > 0 && Strings.Asc(Strings.Mid(strSect, 1,1)) >= 48 & Strings.Asc(Strings.Mid(strSect, 1,1)) <= 57)
                    {
                        dnsCheckOkay = false;
                        break;
                    }
                    // Counts the leading digits of the label. An empty label or more than three
                    // leading digits clears numLabel.
                    var iNum = 0;
                    var loopTo1 = Strings.Len(strSect);
                    for (int i = 1; i <= loopTo1; i++)
                    {
                        if (!(Strings.Asc(Strings.Mid(strSect, i, 1)) >= 48 & Strings.Asc(Strings.Mid(strSect, i, 1)) <= 57))
                        {
                            break;
                        }
                        iNum = checked(iNum + 1);
                    }
                    if (Operators.CompareString(strSect, "", false) == 0|iNum<0| iNum > 3)
                        numLabel = false; // one dns-label must not be all numeric!!!
                }
                // detect forbidden ip-like format ... 192.168.178.500 => is false because it looks like an ip
                if (Information.UBound(arrDcpName,1) == 3 & numLabel)
                    dnsCheckOkay = false;
            }

            // - doesn't start with tag "port-"
            if ((dnsCheckOkay))
            {
                // "port-" followed by three digits is rejected, so "port-123x" fails while
                // "port-12a" passes.
                if (Strings.Len(dcpName) >= 8)
                {
                    if (Operators.CompareString(Strings.Mid(dcpName, 1, 5), "port-", false) == 0)
                    {
                        if (Strings.Asc(Strings.Mid(dcpName, 6, 1)) >= 48 & Strings.Asc(Strings.Mid(dcpName, 6, 1)) <= 57)
                        {
                            if (Strings.Asc(Strings.Mid(dcpName, 7, 1)) >= 48 & Strings.Asc(Strings.Mid(dcpName, 7, 1)) <= 57)
                            {
                                if (Strings.Asc(Strings.Mid(dcpName, 8, 1)) >= 48 & Strings.Asc(Strings.Mid(dcpName, 8, 1)) <= 57)
                                    dnsCheckOkay = false;
                            }
                        }
                    }
                }
            }

            // - doesn't start with number
            if ((dnsCheckOkay))
            {
                if (Strings.Len(dcpName) >= 1)
                {
                    if (Strings.Asc(Strings.Mid(dcpName, 1, 1)) >= 48 & Strings.Asc(Strings.Mid(dcpName, 1, 1)) <= 57)
                        dnsCheckOkay = false;
                }
            }

            // - not longer than 240 characters
            if (dnsCheckOkay)
            {
                // Names up to 240 characters that neither start nor end with '-' (code 45) are
                // accepted. "device-1" passes and "-dev" fails.
                if (Strings.Len(dcpName) <= 240)
                {
                    if (Operators.CompareString(dcpName, "", false) != 0)
                    {
                        if ((Strings.Asc(Strings.Mid(dcpName, 1, 1)) != 45))
                        {
                            if ((Strings.Asc(Strings.Mid(dcpName, checked(Strings.Len(dcpName)), 1)) != 45))
                                OldStyle = true;
                        }
                    }
                }
            }

            return OldStyle;
        }

        private object FormatGui2Mac(object str)
        {
            // Removes every colon, turning "0A:1B:2C" into "0A1B2C".
            return Strings.Replace(Conversions.ToString(str), ":", "", 1, -1, CompareMethod.Binary);
        }

        /// <summary>
        /// Each handler receives this parameter. Where this code raises one, it also calls the
        /// matching group callback, except in realvalueForStorage.
        /// </summary>
        public event IBase_GuiParameter.OnParameterConfigStateChangedEventHandler OnParameterConfigStateChanged;
        public event IBase_GuiParameter.OnParameterReconfiguredEventHandler OnParameterReconfigured;
        public event IBase_GuiParameter.OnParameterStateChangedEventHandler OnParameterStateChanged;
        public event IBase_GuiParameter.OnParameterValueChangedEventHandler OnParameterValueChanged;
        public event IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGui;
        public event IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpec;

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

        protected virtual void Dispose(bool disposing)
        {
            // Unload runs only on the first Dispose(true); the disposed flag is set on every call.
            if (!_IsDisposed)
            {
                if (disposing)
                {
                    Unload();
                }
            }
            _IsDisposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            // Standard dispose pattern: finalization is suppressed after an explicit Dispose.
            GC.SuppressFinalize(this);
        }
    }
}

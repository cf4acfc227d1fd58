/*
 * Models one integer-valued parameter of a data model. It keeps a raw value with a snapshot copy,
 * an extension state, limits, a unit and a linear scaling, and it reads its settings from a
 * description collection, partly through script evaluation by the owning group. Values come in
 * through realvalue or realvalueForStorage, which scale and parse input and then hand it to the
 * value setter. CheckConsistency reloads gain, offset, limits and unit and judges the current
 * value against them. Most state changes are reported twice, first to the subscribers of the
 * matching event and then to the owning group through its CallbackParameter methods, usually only
 * when the state actually differs; several members call into mGroup directly and so need it set.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;

using Brarivik.Model.DataModel.DaoWrapper;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using static Microsoft.VisualBasic.Constants;

using Brarivik.Common.Logging;
using System.Runtime.ConstrainedExecution;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;

namespace Brarivik.Model.DataModel
{
	[ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
	public partial class CBase_ParameterInt : IBase_SpecParameter, IBase_GuiParameter, IBase_Internal, IDisposable
	{
		/// <summary>
		/// mValue is the raw integer. mOldValue is the snapshot taken by ClearModified, and
		/// modified reports any difference between the two, or between mValueExt and mOldValueExt.
		/// </summary>
		private int mValue;
		private int mOldValue;
		/// <summary>
		/// Reset to false by ClearModified and read back through modifiedByGui.
		/// </summary>
		private bool mValueModifiedGui;
		private int mBitLength;
		/// <summary>
		/// Linear scaling between raw and real value: real = (raw - offset) / gain.
		/// CheckConsistency reloads both from the description and replaces a gain of 0 with 1,
		/// which keeps the division in the realvalue getter defined.
		/// </summary>
		private double mRealGain;
		private double mRealOffset;
		/// <summary>
		/// Limits tested by CheckConsistency. When mMinScript or mMaxScript is non-empty, that
		/// limit is recomputed from the script during the check.
		/// </summary>
		private int mMinValue;
		private int mMaxValue;
		private string mUnitValue = "";
		/// <summary>
		/// Result of the last CheckConsistency. The state-changed notifications fire only when this
		/// flag flips.
		/// </summary>
		private bool mConsistent;
		/// <summary>
		/// Collects the text of each failed check from the last CheckConsistency, in the order
		/// minimum, maximum, extension state, additional check.
		/// </summary>
		private string mError = "";
		private object mTag;
		private eParameterKind mKind;
		/// <summary>
		/// Description fields keyed by name, such as "editable", "name", "realGain" and
		/// "DefaultValue". Most getters read it directly and substitute a default when the entry is
		/// null.
		/// </summary>
		private IndexedDictionary<object> mDescCollection;
		private string m_Id;
		private CBase_Group mGroup;
		/// <summary>
		/// Script text for the limits and the unit. An empty string means the stored value is used
		/// as is.
		/// </summary>
		private string mMinScript = "";
		private string mMaxScript = "";
		private string mUnitScript = "";
		private int mDBIndex;
		private eParameterConfigState mConfigState;
		private bool mScriptAccess;
		/// <summary>
		/// Set and cleared through SetUnknown, ClearUnknown and ResetValue.
		/// </summary>
		private bool mUnknown;
		/// <summary>
		/// Set by LockDataset. editable is false while it is true.
		/// </summary>
		private bool mLocked;
		private int mLanguage;

		/// <summary>
		/// Extension state of the value. Any state greater than eParamValueExtNormalValue makes
		/// CheckConsistency fail.
		/// </summary>
		private eParameterValueExt mValueExt;
		private eParameterValueExt mOldValueExt;

		/// <summary>
		/// Dependency object created in the constructor. It stays null if creation threw, and
		/// Unload disposes it.
		/// </summary>
		private CBase_ParamDependency mDepend;

		private bool _IsDisposed;

		/// <summary>
		/// Starts in iniStateInstantiated. Until the state reaches iniStateValueSet, ResetValue
		/// only clears the unknown flag and CheckConsistency does not call KeepRealValue.
		/// </summary>
		public CBase_ParameterInt()
		{

			mInitialized = eParameterIniState.iniStateInstantiated;
			try
			{
				mDepend = new CBase_ParamDependency();


			}
			catch (Exception ex)
			{
				// A failure to build the dependency object is swallowed. The parameter carries on
				// with mDepend null, which Unload tolerates through its null-conditional call.
				ProjectData.SetProjectError(ex);
				mDepend = null;
				ProjectData.ClearProjectError();
			}
		}

		public eParameterAuthentification authentification
		{
			get
			{
				this.CheckDataModelDisposed();
				// The level is read from the description and lowered to None when the owning
				// module's Gui reports authentification as off, so the module setting overrides
				// the per-parameter one. Without the full group, channel and module chain, the
				// stored level is returned unchanged.
				eParameterAuthentification authlevel = (eParameterAuthentification)Conversions.ToInteger(this.mDescCollection["authentification"]);
				if (authlevel > eParameterAuthentification.eParameterAuthNone && this.mGroup != null && this.mGroup.channel != null && this.mGroup.channel.modul != null && !this.mGroup.channel.modul.Gui.authentification)
				{
					authlevel = eParameterAuthentification.eParameterAuthNone;
				}
				return authlevel;
			}
		}

		public eParameterConfigState configState
		{
			get
			{
				this.CheckDataModelDisposed();
				return this.mConfigState;
			}
		}


		/// <summary>
		/// Looks up a translation index under "description" (null becomes 0) and asks the module
		/// for the text. Returns "" when the group, channel or module is missing.
		/// </summary>
		public string get_description()
		{
			this.CheckDataModelDisposed();
			string descriptionText = "";
			bool hasModul = this.mGroup != null && this.mGroup.channel != null && this.mGroup.channel.modul != null;
			if (hasModul)
			{
				descriptionText = this.mGroup.channel.modul.GetTranslatedText(Conversions.ToInteger(ModelHelper.TolerateNull(RuntimeHelpers.GetObjectValue(this.mDescCollection["description"]), 0)));
			}
			return descriptionText;
		}

		public void ClearModified()
		{
			this.CheckDataModelDisposed();

			// A change counts when either the raw value or its extension state differs from the
			// snapshot.
			bool changed = this.mOldValue != this.mValue || this.mOldValueExt != this.mValueExt;

			if (changed)
			{
				this.mOldValue = this.mValue;
				this.mOldValueExt = this.mValueExt;
				this.mValueModifiedGui = false;

				// Subscribers are notified first, then the owning group.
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

		public bool editable
		{
			get
			{
				this.CheckDataModelDisposed();
				// Editable only when the description allows it and the dataset is not locked.
				// LockDataset and UnlockDataset compare this value before and after toggling
				// mLocked.
				return Conversions.ToBoolean(this.mDescCollection["editable"]) & !this.mLocked;
			}
		}

		/// <summary>
		/// Returns the plugin name and hands its arguments back through args. For models with a
		/// version index above 0, a leading "#:" or "!:" is removed, so "#:abc" becomes "abc"; any
		/// other text is left whole. Unlike name or html, this follows mGroup.channel.modul without
		/// a null check, so it needs the full chain.
		/// </summary>
		public string EditPlugin([Optional, DefaultParameterValue("")] ref string args)
		{
			this.CheckDataModelDisposed();
			string plugin = Conversions.ToString(ModelHelper.TolerateNull(this.mDescCollection["EditPlugin"], ""));
			args = Conversions.ToString(ModelHelper.TolerateNull(this.mDescCollection["editPluginArguments"], ""));
			if (this.mGroup.channel.modul.GetModelVersionIndex() > 0)
			{
				string protoctol = Strings.Left(args, 2);
				bool isHashProtocol = Operators.CompareString(protoctol, "#:", false) == 0;
				if (isHashProtocol)
				{
					args = Strings.Mid(args, 3);
				}
				else
				{
					bool isBangProtocol = Operators.CompareString(protoctol, "!:", false) == 0;
					if (isBangProtocol)
					{
						args = Strings.Mid(args, 3);
					}
				}
			}
			return plugin;
		}

		public eEditType editType
		{
			get
			{
				this.CheckDataModelDisposed();
				return eEditType.standard;
			}
		}

		public IndexedDictionary<string> editValues
		{
			get
			{
				this.CheckDataModelDisposed();
				return null;
			}
		}

		public string errorStr
		{
			get
			{
				this.CheckDataModelDisposed();
				// Conversions.ToString of the extension state. Compare reads the first character
				// of this text back as an integer.
				return Conversions.ToString(mValueExt);
			}
		}

		public int expertOnly
		{
			get
			{
				this.CheckDataModelDisposed();
				return this.EvaluateExpertOnly();
			}
		}

		/// <summary>
		/// Evaluates the "expertOnly" field as a script through desc. If evaluation or conversion
		/// throws, the raw field text is logged and 0 is returned.
		/// </summary>
		private int EvaluateExpertOnly()
		{
			int result;
			try
			{
				result = Conversions.ToInteger(RuntimeHelpers.GetObjectValue(this.desc("expertOnly", true)));
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				// desc with AsScript false fetches the unevaluated script text for the message.
				log.Error(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject("Script '", this.desc("expertOnly", false)), "' could not be processed!")));
				ProjectData.ClearProjectError();
				result = 0;
			}
			return result;
		}

		public IBase_GuiGroup group
		{
			get
			{
				this.CheckDataModelDisposed();
				return this.mGroup;
			}
		}

		public string html
		{
			get
			{
				this.CheckDataModelDisposed();
				string htmlFile = "";
				bool hasModul = this.mGroup != null && this.mGroup.channel != null && this.mGroup.channel.modul != null;
				if (hasModul)
				{
					// Uses GetTranslatedFile rather than GetTranslatedText. The index lookup and
					// the empty fallback match description.
					htmlFile = this.mGroup.channel.modul.GetTranslatedFile(Conversions.ToInteger(ModelHelper.TolerateNull(RuntimeHelpers.GetObjectValue(this.mDescCollection["html"]), 0)));
				}
				return htmlFile;
			}
		}

		public string id
		{
			get
			{
				this.CheckDataModelDisposed();
				return this.m_Id;
			}
		}

		public void LockDataset()
		{
			this.CheckDataModelDisposed();
			// Reconfiguration is raised only on a real change of editable. If the description
			// already makes the parameter read-only, locking leaves editable false and no event
			// fires.
			bool oldState = this.editable;
			this.mLocked = true;
			bool editableChanged = oldState != this.editable;
			if (editableChanged)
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

		public void UnlockDataset()
		{
			this.CheckDataModelDisposed();
			// Mirror of LockDataset. Unlocking raises reconfiguration only when editable flips
			// back to true.
			bool oldState = this.editable;
			this.mLocked = false;
			bool editableChanged = oldState != this.editable;
			if (editableChanged)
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
				this.CheckDataModelDisposed();
				return this.mMaxValue;
			}
		}

		public object Min
		{
			get
			{
				this.CheckDataModelDisposed();
				return this.mMinValue;
			}
		}

		public bool modified
		{
			get
			{
				this.CheckDataModelDisposed();
				// Compares against the snapshot taken by the last ClearModified. For example,
				// value 5 with snapshot 5 still counts as modified if only the extension state
				// changed.
				return this.mValue != this.mOldValue || this.mValueExt != this.mOldValueExt;
			}
		}

		public bool modifiedByGui
		{
			get
			{
				this.CheckDataModelDisposed();
				return this.mValueModifiedGui;
			}
		}

		public string name
		{
			get
			{
				this.CheckDataModelDisposed();
				string nameText = "";
				bool hasModul = this.mGroup != null && this.mGroup.channel != null && this.mGroup.channel.modul != null;
				if (hasModul)
				{
					nameText = this.mGroup.channel.modul.GetTranslatedText(Conversions.ToInteger(ModelHelper.TolerateNull(RuntimeHelpers.GetObjectValue(this.mDescCollection["name"]), 0)));
				}
				return nameText;
			}
		}

		public bool unknown
		{
			get
			{
				this.CheckDataModelDisposed();
				return this.mUnknown;
			}
		}

		public void SetUnknown()
		{
			this.CheckDataModelDisposed();
			// Events fire only on the known-to-unknown transition, so a second call is silent.
			bool wasKnown = !this.mUnknown;
			if (wasKnown)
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

		public void ClearUnknown()
		{
			this.CheckDataModelDisposed();
			bool wasUnknown = this.mUnknown;
			if (wasUnknown)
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

		public IBase_SpecParameter Spec
		{
			get
			{
				this.CheckDataModelDisposed();
				return this;
			}
		}

		public bool trendVariable
		{
			get
			{
				this.CheckDataModelDisposed();
				// A missing entry reads as false.
				return Conversions.ToBoolean(ModelHelper.TolerateNull(this.mDescCollection["trendvariable"], false));
			}
		}

		public string unit
		{
			get
			{
				string result;
				this.CheckDataModelDisposed();
				this.CheckLanguage();
				// When a unit script exists, mUnitValue is overwritten with the script text and
				// then evaluated in place by the group, which also receives the id by reference.
				// The script field is then handed to ClearScriptVariable. With no script, the
				// stored unit is returned.
				bool hasScript = Operators.CompareString(this.mUnitScript, "", false) != 0;
				if (hasScript)
				{
					this.mUnitValue = this.mUnitScript;
					object idObj = this.m_Id;
					this.mGroup.GetStringValueFromScript(ref this.mUnitValue, ref idObj);
					string emptyValue = "";
					this.mGroup.ClearScriptVariable(ref this.mUnitScript, ref emptyValue);
				}
				result = this.mUnitValue;

				return result;
			}
		}

		/// <summary>
		/// Reloads scaling, limits and unit from the description, validates the current raw value
		/// and reports changes. Worked case: value 120 with minimum 0 and maximum 100 gives mError
		/// "Value (120) is bigger than Maximum (100) " and returns false. The additional
		/// EvaluateConsistency check is then skipped, because it only runs while valid is still
		/// true.
		/// </summary>
		public bool CheckConsistency()
		{
			this.CheckDataModelDisposed();
			bool valid = true;
			this.mError = "";
			// The previous gain and offset are kept to detect reconfiguration and to pass to
			// KeepRealValue.
			double gain = this.mRealGain;
			double offset = this.mRealOffset;
			string fieldName = "realGain";
			object idObj = this.m_Id;
			// Missing description entries default to gain 1.0 and offset 0.0, which makes
			// realvalue equal to the raw value.
			this.mRealGain = Conversions.ToDouble(ModelHelper.TolerateNull(this.mGroup.GetParameterDescAsScript(ref fieldName, ref this.mDescCollection, ref idObj, 5), 1.0));
			fieldName = "realOffset";
			idObj = this.m_Id;
			this.mRealOffset = Conversions.ToDouble(ModelHelper.TolerateNull(this.mGroup.GetParameterDescAsScript(ref fieldName, ref this.mDescCollection, ref idObj, 5), 0.0));

			if (this.mRealGain == 0.0)
			{
				log.Error("(ParamId " + this.mDescCollection["ParameterId"].ToString() + ") mRealgain = 0 would possibly cause division-by-zero error and is changed to 1!");
				this.mRealGain = 1.0;
			}

			// Only iniStateValueSet is greater than 1. KeepRealValue receives the gain and offset
			// in force before the reload, and only once a value has been set.
			bool condition = (int)this.mInitialized > 1;
			if (condition)
			{
				this.KeepRealValue(gain, offset);
			}
			int oldMin = this.mMinValue;
			int oldMax = this.mMaxValue;
			string oldUnit = this.mUnitValue;
			
			// Limit scripts are evaluated into integers through the group, with the parameter id
			// passed by reference.
			condition = Operators.CompareString(this.mMinScript, "", false) != 0;
			if (condition)
			{
				this.mMinValue = this.mGroup.GetLongFromScript(ref this.mMinScript, ref this.m_Id);
				string emptyValue = "";
				this.mGroup.ClearScriptVariable(ref this.mMinScript, ref emptyValue);
			}
			condition = this.mValue < this.mMinValue;
			if (condition)
			{
				valid = false;
				this.mError = string.Concat(new string[]
				{
					"Value (",
					Conversions.ToString(this.mValue),
					") is lower than Minimum (",
					Conversions.ToString(this.mMinValue),
					") "
				});
			}
			
			condition = Operators.CompareString(this.mMaxScript, "", false) != 0;
			if (condition)
			{
				this.mMaxValue = this.mGroup.GetLongFromScript(ref this.mMaxScript, ref this.m_Id);
				string emptyValue = "";
				this.mGroup.ClearScriptVariable(ref this.mMaxScript, ref emptyValue);
			}
			condition = this.mValue > this.mMaxValue;
			if (condition)
			{
				valid = false;
				this.mError = this.mError + "Value (" + Conversions.ToString(this.mValue) + ") is bigger than Maximum (" + Conversions.ToString(this.mMaxValue) + ") ";
			}
			condition = this.mValueExt > eParameterValueExt.eParamValueExtNormalValue;
			if (condition)
			{
				valid = false;
				this.mError = this.mError + "ValueExt = " + Conversions.ToString(this.mValueExt);
			}


			// The additional check receives mValue by reference and runs only if all earlier
			// checks passed.
			condition = valid && !this.EvaluateConsistency(ref this.mValue);
			if (condition)
			{
				valid = false;
				this.mError = string.Concat(new string[]
				{
					this.mError,
					"Value (",
					Conversions.ToString(this.mValue),
					") didn't pass the additional consistency check"
				});
			}

			// Reading unit is done for its side effect: it re-evaluates any unit script into
			// mUnitValue, so the comparison below sees the new unit.
			string usedUnit = this.unit;
			// Any change to limits, unit, gain or offset counts as a reconfiguration, whether or
			// not the value is valid.
			condition = oldMin != this.mMinValue || oldMax != this.mMaxValue || Operators.CompareString(oldUnit, this.mUnitValue, false) != 0 || gain != this.mRealGain || offset != this.mRealOffset;
			if (condition)
			{
				//delegate- event to GUI
				if (this.OnParameterReconfiguredEvent != null)
				{
					this.OnParameterReconfiguredEvent(this);
				}
				//delegate- event to device group object
				if (this.mGroup != null)
				{
					this.mGroup.CallbackParameter_OnParameterReconfigured(this);
				}
			}
			// The state change is reported only when consistency flips, so repeated checks with
			// the same outcome stay silent.
			condition = this.mConsistent != valid;
			if (condition)
			{
				this.mConsistent = valid;

				if (this.OnParameterStateChangedEvent != null)
				{
					this.OnParameterStateChangedEvent(this);
				}
				if (this.mGroup != null)
				{
					this.mGroup.CallbackParameter_OnParameterStateChanged(this);
				}
			}
			return valid;
		}

		/// <summary>
		/// Reports, as a boxed Boolean, whether the configured gain or offset differs from the
		/// values currently in use, without applying them. Gain is checked first, and a difference
		/// there skips the offset check. Null entries compare as 1.0 and 0.0, matching
		/// CheckConsistency. m_Id is rewritten from the reference the group receives.
		/// </summary>
		public object CheckNeedForReConfig()
		{
			this.CheckDataModelDisposed();
			object currentValue = this.mRealGain;
			object needed;
			string fieldName = "realGain";
			object idObj = this.m_Id;
			object configured = this.mGroup.GetParameterDescAsScript(ref fieldName, ref this.mDescCollection, ref idObj, 5);
			this.m_Id = Conversions.ToString(idObj);
			if (Operators.ConditionalCompareObjectNotEqual(currentValue, ModelHelper.TolerateNull(configured, 1.0), false))
			{
				needed = true;
			}
			else
			{
				currentValue = this.mRealOffset;
				fieldName = "realOffset";
				idObj = this.m_Id;
				configured = this.mGroup.GetParameterDescAsScript(ref fieldName, ref this.mDescCollection, ref idObj, 5);
				this.m_Id = Conversions.ToString(idObj);
				if (Operators.ConditionalCompareObjectNotEqual(currentValue, ModelHelper.TolerateNull(configured, 0.0), false))
				{
					needed = true;
				}
				else
				{
					needed = false;
				}
			}
			return needed;
		}

		public int DBindex
		{
			[DebuggerHidden]
			get
			{
				this.CheckDataModelDisposed();
				return this.mDBIndex;
			}
		}

		string IBase_Internal.id
		{
			[DebuggerHidden]
			get
			{
				this.CheckDataModelDisposed();
				return this.m_Id;
			}
		}

		eParameterConfigState IBase_Internal.configState
		{
			get
			{
				this.CheckDataModelDisposed();
				return this.mConfigState;
			}
			[DebuggerHidden]
			set
			{
				// Changes raise OnParameterConfigStateChanged and the group callback only when the
				// new state differs from the old one.
				this.CheckDataModelDisposed();
				eParameterConfigState oldConfig = this.mConfigState;
				this.mConfigState = value;
				bool changed = oldConfig != this.mConfigState;
				if (changed)
				{
					if (this.OnParameterConfigStateChangedEvent != null)
					{
						this.OnParameterConfigStateChangedEvent(this);
					}
					if (this.mGroup != null)
					{
						this.mGroup.CallbackParameter_OnParameterConfigStateChanged(this);
					}
				}
			}
		}

		public CBase_ParamDependency dependencies
		{
			[DebuggerHidden]
			get
			{
				this.CheckDataModelDisposed();
				return this.mDepend;
			}
		}

		public bool scriptAccess
		{
			[DebuggerHidden]
			get
			{
				this.CheckDataModelDisposed();
				return this.mScriptAccess;
			}
			[DebuggerHidden]
			set
			{
				this.CheckDataModelDisposed();
				this.mScriptAccess = value;
			}
		}

		/// <summary>
		/// Detaches the parameter: drops the group and the tag, clears the description collection
		/// and disposes the dependency object.
		/// </summary>
		public void Unload()
		{
			this.CheckDataModelDisposed();
			this.mGroup = null;
			ModelHelper.Coll_Clear(this.mDescCollection);
			this.mTag = null;

			this.mDepend?.Dispose();
			this.mDepend = null;
		}

		public IBase_SpecParameter Clone()
		{
			this.CheckDataModelDisposed();
			return null;
		}

		public bool Compare(IBase_SpecParameter @ref)
		{
			this.CheckDataModelDisposed();
			// True when the raw values compare equal through late-bound CompareObjectEqual and
			// this extension state equals the first character of the other parameter's errorStr
			// read as an integer. AndObject evaluates both sides.
			return Conversions.ToBoolean(Operators.AndObject(Operators.CompareObjectEqual(this.mValue, @ref.value, false), (int)this.mValueExt == Conversions.ToInteger(Strings.Left(@ref.Gui.errorStr, 1))));
		}

		/// <summary>
		/// With AsScript, the group evaluates the field and may update m_Id through the reference.
		/// Otherwise the entry is read directly; any exception from the lookup is logged with the
		/// id and field name, and null is returned.
		/// </summary>
		public object desc(string fieldname, bool AsScript = false)
		{
			this.CheckDataModelDisposed();

			if (AsScript)
			{
				object idObj = this.m_Id;
				object scriptValue = this.mGroup.GetParameterDescAsScript(ref fieldname, ref this.mDescCollection, ref idObj, 0);
				this.m_Id = Conversions.ToString(idObj);
				return scriptValue;
			}
			object result;
			try
			{
				result = this.mDescCollection[fieldname];
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				log.Error(string.Concat(new string[]
				{
					"Parameter '",
					this.m_Id,
					" '.IBase_SpecParameter_desc(",
					fieldname,
					",",
					Conversions.ToString(AsScript),
					"): value ( IBase_SpecParamter_desc ) from collection: "
				}), ex);
				result = null;
				ProjectData.ClearProjectError();
			}
			return result;
		}

		public eParameterDirection direction
		{
			get
			{
				this.CheckDataModelDisposed();
				// A missing entry defaults to read-write.
				return (eParameterDirection)Conversions.ToInteger(ModelHelper.TolerateNull(this.mDescCollection["direction"], eParameterDirection.eParameterDirectionReadWrite));
			}
		}

		IBase_SpecGroup IBase_SpecParameter.group
		{
			[DebuggerHidden]
			get
			{
				this.CheckDataModelDisposed();
				return this.mGroup;
			}
		}

		public IBase_GuiParameter Gui
		{
			[DebuggerHidden]
			get
			{
				this.CheckDataModelDisposed();
				return this;
			}
		}

		string IBase_SpecParameter.id
		{
			[DebuggerHidden]
			get
			{
				this.CheckDataModelDisposed();
				return this.m_Id;
			}
		}

		public eParameterKind kind
		{
			get
			{
				this.CheckDataModelDisposed();
				return this.mKind;
			}
		}

		public object realvalue
		{
			get
			{
				this.CheckDataModelDisposed();
				object result;
				// Raw to real is (raw - offset) / gain. For example, raw 250 with offset 50 and
				// gain 2 gives 100.0. With gain 1 and offset 0, the raw int is returned unscaled.
				if (this.mRealGain != 1.0 | this.mRealOffset != 0.0)
				{
					result = (this.mValue - this.mRealOffset) / this.mRealGain;
				}
				else
				{
					result = this.mValue;
				}
				return result;
			}
			set
			{
				this.CheckDataModelDisposed();
				try
				{
					
					// Inverse of the getter: raw = offset + real * gain. So real 100 with offset
					// 50 and gain 2 yields 250, which then goes through the value setter.
					if (mRealGain != 1.0 | mRealOffset != 0.0)
					{
						this.value = Operators.AddObject(mRealOffset, Operators.MultiplyObject(value, mRealGain));

					}
					else
					{
						this.value = RuntimeHelpers.GetObjectValue(value);
					}
				}
				catch (OverflowException ex)
				{
					// An overflow marks the value as out of range. Property_valueExt raises the
					// state events if this changes the extension state.
					ProjectData.SetProjectError(ex);
					this.Property_valueExt = eParameterValueExt.eParamValueExtOutOfRange;
					log.Error(string.Format("(ParamId ({0})_realvalue({1}): Action not possible", this.m_Id, RuntimeHelpers.GetObjectValue(value)), ex);
					ProjectData.ClearProjectError();
				}
				catch (Exception error)
				{
					ProjectData.SetProjectError(error);
					// Other failures separate non-numeric input (NaN) from a numeric value that
					// still could not be set.
					if (!Versioned.IsNumeric(RuntimeHelpers.GetObjectValue(value)))
					{
						this.Property_valueExt = eParameterValueExt.eParamValueExtNaN;
					}
					else
					{
						this.Property_valueExt = eParameterValueExt.eParamValueExtErrorSettingValue;
					}
					log.Error(string.Format("(ParamId ({0})_realvalue({1}): Action not possible", this.m_Id, RuntimeHelpers.GetObjectValue(value)), error);
					ProjectData.ClearProjectError();
				}
			}
		}

		public string realvalueForStorage
		{
			get
			{
				this.CheckDataModelDisposed();
				// Formats with the invariant culture, so the stored text uses '.' as the decimal
				// point whatever the user's locale.
				return Convert.ToString(RuntimeHelpers.GetObjectValue(this.realvalue), CultureInfo.InvariantCulture);
			}
			set
			{
				this.CheckDataModelDisposed();

				// Localized input is normalized for Conversion.Val, which only understands '.' as
				// the decimal point. With ',' as DecimalChar, "12,5" becomes "12.5" and parses to
				// 12.5. Text that already contains '.' is passed on unchanged.
				if (ModelHelper.Localization.DecimalChar != "." && !value.Contains("."))
				{
					value = value.Replace(ModelHelper.Localization.DecimalChar, ".");
				}

				// Val reads the leading numeric part of the text and yields 0 when the text does
				// not start with a number.
				this.realvalue = Conversion.Val(value);
				//update on every realvalueForStorage write #DM_R3.2F6S2_T4842_APPr2191==
				try
				{
					// The action runs after each write whenever the description holds a non-empty
					// "actionOnChange" entry, regardless of whether the value changed. DBNull and
					// empty text both mean no action.
					bool hasActionField = !Information.IsDBNull(RuntimeHelpers.GetObjectValue(this.mDescCollection["actionOnChange"]));
					if (hasActionField)
					{
						bool hasAction = !String.IsNullOrEmpty(Conversions.ToString(this.mDescCollection["actionOnChange"]));
						if (hasAction)
						{
							log.Debug($"Executing action from integer parameter (realvalue SPEC) with id '{m_Id}' and value '{mValue}'...");

							//Action ausfuehen und ggf event ausloesen
							this.ExecuteAction();
							bool scriptAccess = this.mScriptAccess;
							if (scriptAccess)
							{
								// Parameters with scriptAccess clear the module's dynamic-script
								// cache after the action has run.
								this.mGroup.channel.modul.ClearCacheDynSripts();
							}
							if (this.OnParameterValueChangedEvent != null)
							{
								this.OnParameterValueChangedEvent(this);
							}
						}
					}
				}
				catch (Exception ex)
				{
					// Any failure of the action is logged and swallowed. The value written above
					// stays in place.
					ProjectData.SetProjectError(ex);
					log.Error($"Error occured while evaluating/executing actionscript of 'onActionchange' --> parameter id: {m_Id}!");
					ProjectData.ClearProjectError();
				}
				//update on every realvalueForStorage write #DM_R3.2F6S2_T4842_APPr2191==
			}
		}

		public void ResetValue()
		{
			this.CheckDataModelDisposed();
			// Only a parameter in iniStateValueSet is reset. Afterwards it is in iniStateDefault,
			// so a second ResetValue only clears the unknown flag.
			bool initialized = (int)this.mInitialized > 1;
			if (initialized)
			{
				int oValue = this.mValue;
				eParameterValueExt oExt = this.mValueExt;
				this.SetMyValueToDefault();
				this.mInitialized = eParameterIniState.iniStateDefault;
				// If the default equals the current value and extension state, only the unknown
				// flag is cleared, with its state event if it was set. Otherwise the flag is
				// cleared without that event, and the value-changed event and group callback are
				// raised instead.
				bool unchanged = this.mValue == oValue & this.mValueExt == oExt;
				if (unchanged)
				{
					this.ClearUnknown();
				}
				else
				{
					this.mUnknown = false;
					bool scriptAccess = this.mScriptAccess;
					if (scriptAccess)
					{
						this.mGroup.channel.modul.ClearCacheDynSripts();
					}

					if (this.OnParameterValueChangedEvent != null)
					{
						this.OnParameterValueChangedEvent(this);
					}
					if (this.mGroup != null)
					{
						this.mGroup.CallbackParameter_OnParameterValueChanged(this);
					}
				}
			}
			else
			{
				this.ClearUnknown();
			}
		}

		bool IBase_SpecParameter.scriptAccess
		{
			[DebuggerHidden]
			get
			{
				this.CheckDataModelDisposed();
				return this.mScriptAccess;
			}
		}

		public object tag
		{
			[DebuggerHidden]
			get
			{
				this.CheckDataModelDisposed();
				return this.mTag;
			}
			[DebuggerHidden]
			set
			{
				this.CheckDataModelDisposed();
				this.mTag = RuntimeHelpers.GetObjectValue(value);
			}
		}

		public bool valid
		{
			get
			{
				this.CheckDataModelDisposed();
				// Reflects the configuration state, not the result of CheckConsistency.
				return this.mConfigState == eParameterConfigState.eParameterValid;
			}
		}

		object IBase_SpecParameter.value
		{
			[DebuggerHidden]
			get
			{
				this.CheckDataModelDisposed();
				return this.mValue;
			}
			set
			{
				// Writes through the Spec interface are forwarded to the public value setter.
				this.value = value;
			}
		}

		/// <summary>
		/// Parses "h:m:s", "m:s" or a plain number of seconds, scanning for colons from the right
		/// with 1-based VB string positions. For "1:02:03", the last colon at 5 gives 3 seconds,
		/// the previous colon at 2 adds 2 minutes, and the leading "1" adds 3600, for a total of
		/// 3723. "2:03" takes the else branch: 2*60+3 = 123. Checked arithmetic throws
		/// OverflowException on too large totals, and non-numeric parts throw from
		/// Conversions.ToInteger.
		/// </summary>
		private int FormatGui2Seconds(string str)
		{
			int seconds;
			long x = Strings.InStrRev(str, ":", -1, CompareMethod.Binary);
			if (x > 0L)
			{
				seconds = Conversions.ToInteger(Strings.Mid(str, checked((int)(x + 1L))));
				if (x > 1L)
				{
					// Searches backwards starting just before the last colon.
					long y = Strings.InStrRev(str, ":", checked((int)(x - 1L)), CompareMethod.Binary);
					if (y > 0L)
					{
						seconds = checked(seconds + 60 * Conversions.ToInteger(Strings.Mid(str, (int)(y + 1L), (int)(x - y - 1L))));
						if (y > 1L)
						{
							seconds = checked(seconds + 3600 * Conversions.ToInteger(Strings.Left(str, (int)(y - 1L))));
						}
					}
					else
					{
						seconds = checked(seconds + 60 * Conversions.ToInteger(Strings.Left(str, (int)(x - 1L))));
					}
				}
			}
			else
			{
				seconds = Conversions.ToInteger(str);
			}
			return seconds;
		}

		/// <summary>
		/// For example, 3723 seconds gives hour count 1 and time of day "01:02:03", cut to
		/// ":02:03", so the result is "1:02:03". 90000 seconds gives "25:00:00".
		/// </summary>
		private string FormatSeconds2Gui(int seconds)
		{
			// The hour count comes from integer division, so it is not wrapped at 24; Mid from
			// position 3 drops the two hour digits of the formatted time of day.
			return Conversions.ToString(seconds / 3600) + Strings.Mid(DateTime.FromOADate(seconds / 86400.0).ToString("HH:mm:ss"), 3);
		}

		/// <summary>
		/// Takes a count of seconds and shows hours and minutes only. 3723 gives "1" + ":02" =
		/// "1:02"; the "HH:mm" format drops the seconds.
		/// </summary>
		private string FormatMinutes2Gui(long seconds)
		{
			return Conversions.ToString(seconds / 3600L) + Strings.Mid(DateTime.FromOADate(seconds / 86400.0).ToString("HH:mm"), 3);
		}

		/// <summary>
		/// Loads the default from the "DefaultValue" description field, evaluated as a script.
		/// DBNull and non-numeric text fall back to GetValidLong. Numeric text starting with
		/// "&amp;H" is parsed in base 16, so "&amp;HFF" becomes 255; other values go through
		/// Convert.ToInt32, and a value outside the int range throws into the same fallback. The
		/// extension state is set to normal directly, without events, and ResetValue compares
		/// before and after to decide what to report.
		/// </summary>
		private void SetMyValueToDefault()
		{
			string fieldName = "DefaultValue";
			object idObj = this.m_Id;
			object o = this.mGroup.GetParameterDescAsScript(ref fieldName, ref this.mDescCollection, ref idObj, 20);
			this.m_Id = Conversions.ToString(idObj);
			try
			{
				bool isNull = Information.IsDBNull(RuntimeHelpers.GetObjectValue(o));
				if (isNull)
				{
					this.mValue = this.GetValidLong();
				}
				else
				{
					bool isNumeric = Versioned.IsNumeric(RuntimeHelpers.GetObjectValue(o));
					if (isNumeric)
					{
						if (o.ToString().ToUpper().StartsWith("&H"))
						{
							mValue = Convert.ToInt32(o.ToString().ToUpper().Replace("&H", ""), 16);
						}
						else
						{
							mValue = Convert.ToInt32(RuntimeHelpers.GetObjectValue(o));
						}
					}
					else
					{
						log.Warn(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject("(ParamId " + this.m_Id + ") DefaultValue (", o), ") has wrong format!")));
						Information.Err().Clear();

						this.mValue = this.GetValidLong();
					}
				}
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				log.Warn(Conversions.ToString(Operators.ConcatenateObject(Operators.ConcatenateObject("(ParamId " + this.m_Id + ") DefaultValue (", o), ") has wrong format!")));
				this.mValue = this.GetValidLong();
				ProjectData.ClearProjectError();
			}
			this.mValueExt = eParameterValueExt.eParamValueExtNormalValue;
		}

		//required because of interface
		public event IBase_GuiParameter.OnParameterConfigStateChangedEventHandler OnParameterConfigStateChanged
		{
			[DebuggerHidden]
			add
			{
				// Lock-free add: read the current delegate, build the combined list, and install
				// it with Interlocked.CompareExchange only if no other thread replaced the field
				// in the meantime; otherwise retry with the newer value. The other events below
				// use the same pattern on their own backing fields.
				IBase_GuiParameter.OnParameterConfigStateChangedEventHandler eventHandler = this.OnParameterConfigStateChangedEvent;
				IBase_GuiParameter.OnParameterConfigStateChangedEventHandler previous;
				do
				{
					previous = eventHandler;
					IBase_GuiParameter.OnParameterConfigStateChangedEventHandler updated = (IBase_GuiParameter.OnParameterConfigStateChangedEventHandler)Delegate.Combine(previous, value);
					eventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterConfigStateChangedEventHandler>(ref this.OnParameterConfigStateChangedEvent, updated, previous);
				}
				while (eventHandler != previous);
			}
			[DebuggerHidden]
			remove
			{
				// Removal uses the same retry loop. Delegate.Remove drops the last matching entry
				// and leaves null once the list is empty.
				IBase_GuiParameter.OnParameterConfigStateChangedEventHandler eventHandler = this.OnParameterConfigStateChangedEvent;
				IBase_GuiParameter.OnParameterConfigStateChangedEventHandler previous;
				do
				{
					previous = eventHandler;
					IBase_GuiParameter.OnParameterConfigStateChangedEventHandler updated = (IBase_GuiParameter.OnParameterConfigStateChangedEventHandler)Delegate.Remove(previous, value);
					eventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterConfigStateChangedEventHandler>(ref this.OnParameterConfigStateChangedEvent, updated, previous);
				}
				while (eventHandler != previous);
			}
		}

		//required because of interface
		public event IBase_GuiParameter.OnParameterReconfiguredEventHandler OnParameterReconfigured
		{
			[DebuggerHidden]
			add
			{
				// Adds to OnParameterReconfiguredEvent, which is raised by lock changes and by
				// CheckConsistency.
				IBase_GuiParameter.OnParameterReconfiguredEventHandler eventHandler = this.OnParameterReconfiguredEvent;
				IBase_GuiParameter.OnParameterReconfiguredEventHandler previous;
				do
				{
					previous = eventHandler;
					IBase_GuiParameter.OnParameterReconfiguredEventHandler updated = (IBase_GuiParameter.OnParameterReconfiguredEventHandler)Delegate.Combine(previous, value);
					eventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterReconfiguredEventHandler>(ref this.OnParameterReconfiguredEvent, updated, previous);
				}
				while (eventHandler != previous);
			}
			[DebuggerHidden]
			remove
			{
				IBase_GuiParameter.OnParameterReconfiguredEventHandler eventHandler = this.OnParameterReconfiguredEvent;
				IBase_GuiParameter.OnParameterReconfiguredEventHandler previous;
				do
				{
					previous = eventHandler;
					IBase_GuiParameter.OnParameterReconfiguredEventHandler updated = (IBase_GuiParameter.OnParameterReconfiguredEventHandler)Delegate.Remove(previous, value);
					eventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterReconfiguredEventHandler>(ref this.OnParameterReconfiguredEvent, updated, previous);
				}
				while (eventHandler != previous);
			}
		}

		//required because of interface
		public event IBase_GuiParameter.OnParameterStateChangedEventHandler OnParameterStateChanged
		{
			[DebuggerHidden]
			add
			{
				// Adds to OnParameterStateChangedEvent, which is raised on modified, unknown,
				// consistency and extension-state transitions.
				IBase_GuiParameter.OnParameterStateChangedEventHandler eventHandler = this.OnParameterStateChangedEvent;
				IBase_GuiParameter.OnParameterStateChangedEventHandler previous;
				do
				{
					previous = eventHandler;
					IBase_GuiParameter.OnParameterStateChangedEventHandler updated = (IBase_GuiParameter.OnParameterStateChangedEventHandler)Delegate.Combine(previous, value);
					eventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterStateChangedEventHandler>(ref this.OnParameterStateChangedEvent, updated, previous);
				}
				while (eventHandler != previous);
			}
			[DebuggerHidden]
			remove
			{
				IBase_GuiParameter.OnParameterStateChangedEventHandler eventHandler = this.OnParameterStateChangedEvent;
				IBase_GuiParameter.OnParameterStateChangedEventHandler previous;
				do
				{
					previous = eventHandler;
					IBase_GuiParameter.OnParameterStateChangedEventHandler updated = (IBase_GuiParameter.OnParameterStateChangedEventHandler)Delegate.Remove(previous, value);
					eventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterStateChangedEventHandler>(ref this.OnParameterStateChangedEvent, updated, previous);
				}
				while (eventHandler != previous);
			}
		}

		//required because of interface
		public event IBase_GuiParameter.OnParameterValueChangedEventHandler OnParameterValueChanged
		{
			[DebuggerHidden]
			add
			{
				// Adds to OnParameterValueChangedEvent, which is raised by ResetValue and after an
				// action in realvalueForStorage.
				IBase_GuiParameter.OnParameterValueChangedEventHandler eventHandler = this.OnParameterValueChangedEvent;
				IBase_GuiParameter.OnParameterValueChangedEventHandler previous;
				do
				{
					previous = eventHandler;
					IBase_GuiParameter.OnParameterValueChangedEventHandler updated = (IBase_GuiParameter.OnParameterValueChangedEventHandler)Delegate.Combine(previous, value);
					eventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterValueChangedEventHandler>(ref this.OnParameterValueChangedEvent, updated, previous);
				}
				while (eventHandler != previous);
			}
			[DebuggerHidden]
			remove
			{
				IBase_GuiParameter.OnParameterValueChangedEventHandler eventHandler = this.OnParameterValueChangedEvent;
				IBase_GuiParameter.OnParameterValueChangedEventHandler previous;
				do
				{
					previous = eventHandler;
					IBase_GuiParameter.OnParameterValueChangedEventHandler updated = (IBase_GuiParameter.OnParameterValueChangedEventHandler)Delegate.Remove(previous, value);
					eventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterValueChangedEventHandler>(ref this.OnParameterValueChangedEvent, updated, previous);
				}
				while (eventHandler != previous);
			}
		}

		//required because of interface
		public event IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGui
		{
			[DebuggerHidden]
			add
			{
				IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler eventHandler = this.OnParameterValueChangedByGuiEvent;
				IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler previous;
				do
				{
					previous = eventHandler;
					IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler updated = (IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler)Delegate.Combine(previous, value);
					eventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler>(ref this.OnParameterValueChangedByGuiEvent, updated, previous);
				}
				while (eventHandler != previous);
			}
			[DebuggerHidden]
			remove
			{
				IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler eventHandler = this.OnParameterValueChangedByGuiEvent;
				IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler previous;
				do
				{
					previous = eventHandler;
					IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler updated = (IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler)Delegate.Remove(previous, value);
					eventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler>(ref this.OnParameterValueChangedByGuiEvent, updated, previous);
				}
				while (eventHandler != previous);
			}
		}

		//required because of interface
		public event IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpec
		{
			[DebuggerHidden]
			add
			{
				IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler eventHandler = this.OnParameterValueChangedBySpecEvent;
				IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler previous;
				do
				{
					previous = eventHandler;
					IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler updated = (IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler)Delegate.Combine(previous, value);
					eventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler>(ref this.OnParameterValueChangedBySpecEvent, updated, previous);
				}
				while (eventHandler != previous);
			}
			[DebuggerHidden]
			remove
			{
				IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler eventHandler = this.OnParameterValueChangedBySpecEvent;
				IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler previous;
				do
				{
					previous = eventHandler;
					IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler updated = (IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler)Delegate.Remove(previous, value);
					eventHandler = Interlocked.CompareExchange<IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler>(ref this.OnParameterValueChangedBySpecEvent, updated, previous);
				}
				while (eventHandler != previous);
			}
		}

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


		/// <summary>
		/// Unload runs only on the first call with disposing true. The flag is set even when
		/// disposing is false, so later calls do nothing.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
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
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Initialization stage. The code compares its integer value, so a value greater than 1
		/// means iniStateValueSet.
		/// </summary>
		private eParameterIniState mInitialized;
		private int_subtype mSubType;
		private eSpecialFormat mSpecialFormat;
		private bool mSubTypeReverseMapping;
		private byte mSpecialFormatLen;
		/// <summary>
		/// Backing delegates for the six events. Each one is read and replaced atomically by the
		/// add and remove accessors above.
		/// </summary>
		private IBase_GuiParameter.OnParameterConfigStateChangedEventHandler OnParameterConfigStateChangedEvent;
		private IBase_GuiParameter.OnParameterReconfiguredEventHandler
		OnParameterReconfiguredEvent;
		private IBase_GuiParameter.OnParameterStateChangedEventHandler
		OnParameterStateChangedEvent;
		private IBase_GuiParameter.OnParameterValueChangedEventHandler
		OnParameterValueChangedEvent;
		private IBase_GuiParameter.OnParameterValueChangedByGuiEventHandler
		OnParameterValueChangedByGuiEvent;
		private IBase_GuiParameter.OnParameterValueChangedBySpecEventHandler
		OnParameterValueChangedBySpecEvent;

		private static readonly ILog log = LogManager.GetLogger(typeof(CBase_ParameterInt));

		/// <summary>
		/// Used by the error paths of the realvalue setter. Unlike direct writes to mValueExt, it
		/// raises the state-changed event and the group callback when the extension state changes.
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
					this.OnParameterStateChangedEvent?.Invoke(this);
					this.mGroup?.CallbackParameter_OnParameterStateChanged(this);
				}
			}
		}

		// Nested Types
		private enum eParameterIniState
		{
			/// <summary>
			/// The order is relied on: CheckConsistency and ResetValue test (int)mInitialized &gt;
			/// 1, which only iniStateValueSet satisfies.
			/// </summary>
			iniStateInstantiated,
			iniStateDefault,
			iniStateValueSet
		}

		private enum eSpecialFormat
		{
			eSpecialFormatNone,
			eSpecialFormatHex,
			eSpecialFormatSeconds,
			eSpecialFormatMinutes,
			eSpecialFormatTechExponent,
			eSpecialFormatScientific,
			eSpecialFormatVersion
		}

		private enum int_subtype
		{
			int_signed,
			int_unsigned
		}
	}
}

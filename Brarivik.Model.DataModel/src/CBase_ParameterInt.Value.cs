using System;
using System.Globalization;
using Brarivik.Model.DataModel.DaoWrapper;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Brarivik.Model.DataModel
{
	/// <summary>
	/// Configuration from the parameter's description (table Parameters), the value in its raw,
	/// GUI and memory-mapped forms, and the checks behind them.
	/// </summary>
	public partial class CBase_ParameterInt
	{
		/// <summary>
		/// Takes the description row: id, kind, limits and unit (scripts allowed), gain/offset and
		/// the special format. The first Config sets the default value.
		/// </summary>
		public bool Config(object parent, object desc)
		{
			this.CheckDataModelDisposed();
			ParameterSupport.ReadDescription(parent, desc, out this.mGroup, out this.mDescCollection, out this.m_Id, out this.mDBIndex, out this.mKind, out this.mMinScript, out this.mMaxScript, out this.mUnitScript, out this.mLanguage);
			this.mUnitValue = this.mUnitScript;
			this.mBitLength = Conversions.ToInteger(ModelHelper.TolerateNull(this.mDescCollection["bitlength"], 32));
			this.mSubType = Conversions.ToString(ModelHelper.TolerateNull(this.mDescCollection["subtype"], "")) == "unsigned" ? int_subtype.int_unsigned : int_subtype.int_signed;
			switch (Conversions.ToString(ModelHelper.TolerateNull(this.mDescCollection["format"], "")).ToLowerInvariant())
			{
				case "hex": this.mSpecialFormat = eSpecialFormat.eSpecialFormatHex; break;
				case "seconds": this.mSpecialFormat = eSpecialFormat.eSpecialFormatSeconds; break;
				case "minutes": this.mSpecialFormat = eSpecialFormat.eSpecialFormatMinutes; break;
				default: this.mSpecialFormat = eSpecialFormat.eSpecialFormatNone; break;
			}
			this.mConfigState = eParameterConfigState.eParameterValid;
			if (this.mInitialized == eParameterIniState.iniStateInstantiated)
			{
				string fieldName = "realGain";
				object idObj = this.m_Id;
				this.mRealGain = Conversions.ToDouble(ModelHelper.TolerateNull(this.mGroup.GetParameterDescAsScript(ref fieldName, ref this.mDescCollection, ref idObj, 5), 1.0));
				fieldName = "realOffset";
				this.mRealOffset = Conversions.ToDouble(ModelHelper.TolerateNull(this.mGroup.GetParameterDescAsScript(ref fieldName, ref this.mDescCollection, ref idObj, 5), 0.0));
				if (this.mRealGain == 0.0) this.mRealGain = 1.0;
				this.SetMyValueToDefault();
				this.mOldValue = this.mValue;
				this.mOldValueExt = this.mValueExt;
				this.mInitialized = eParameterIniState.iniStateDefault;
			}
			return true;
		}

		/// <summary>The raw value; setting it is a write by the specification side.</summary>
		public object value
		{
			get
			{
				this.CheckDataModelDisposed();
				return this.mValue;
			}
			set
			{
				this.SetValue(ParseValue(value), false);
			}
		}

		/// <summary>The value as the GUI shows it (real value, special format, local separator).</summary>
		string IBase_GuiParameter.value
		{
			get
			{
				this.CheckDataModelDisposed();
				return this.FormatValue(this.mValue, true);
			}
			set
			{
				this.CheckDataModelDisposed();
				object raw;
				if (this.mSpecialFormat == eSpecialFormat.eSpecialFormatNone && (this.mRealGain != 1.0 || this.mRealOffset != 0.0))
				{
					// A text that is no number is refused, as a value outside the limits is.
					double number;
					if (!double.TryParse(value.Replace(ModelHelper.Localization.DecimalChar, "."), NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return;
					raw = Math.Round(this.mRealOffset + number * this.mRealGain);
				}
				else
				{
					try { raw = ParseValue(value); }
					catch (Exception) { return; }
				}
				this.SetValue(Conversions.ToInteger(raw), true);
			}
		}

		private int ParseValue(object input)
		{
			string text = Conversions.ToString(input).Trim();
			switch (this.mSpecialFormat)
			{
				case eSpecialFormat.eSpecialFormatHex:
					return Convert.ToInt32(text.ToUpper().Replace("&H", "").Replace("0X", ""), 16);
				case eSpecialFormat.eSpecialFormatSeconds:
					return this.FormatGui2Seconds(text);
				case eSpecialFormat.eSpecialFormatMinutes:
					return this.FormatGui2Seconds(text + ":00") / 60;
			}
			if (text.ToUpper().StartsWith("&H")) return Convert.ToInt32(text.ToUpper().Replace("&H", ""), 16);
			return Conversions.ToInteger(input);
		}

		/// <summary>
		/// Stores a new value; a value that fails the consistency check is rolled back. A change
		/// raises the value events (by GUI or by specification) and updates the dependencies.
		/// </summary>
		private void SetValue(int newValue, bool byGui)
		{
			this.CheckDataModelDisposed();
			if (this.mInitialized == eParameterIniState.iniStateDefault) this.mInitialized = eParameterIniState.iniStateValueSet;
			bool wasUnknown = this.mUnknown;
			if (ParameterSupport.Store(ref this.mValue, ref this.mValueExt, newValue, eParameterValueExt.eParamValueExtNormalValue, this.CheckConsistency, byGui, ref this.mUnknown))
			{
				if (byGui) this.mValueModifiedGui = true;
				ParameterSupport.NotifyValueChanged(this, this.mGroup, this.mScriptAccess, byGui, p => this.OnParameterValueChangedEvent?.Invoke(p), p => this.OnParameterValueChangedByGuiEvent?.Invoke(p), p => this.OnParameterValueChangedBySpecEvent?.Invoke(p));
			}
			else if (wasUnknown && !this.mUnknown)
			{
				RaiseStateChanged();
			}
		}

		private void RaiseStateChanged()
		{
			this.OnParameterStateChangedEvent?.Invoke(this);
			this.mGroup?.CallbackParameter_OnParameterStateChanged(this);
		}

		/// <summary>
		/// Formats a raw value: scaled by gain/offset when asRealValue, then in the special format
		/// (hex, h:mm:ss, h:mm) or as a number with the local decimal separator.
		/// </summary>
		public string FormatValue(object val, bool asRealValue = true)
		{
			this.CheckDataModelDisposed();
			if (this.mValueExt == eParameterValueExt.eParamValueExtNaN && object.Equals(val, this.mValue)) return "NaN";
			int raw = Conversions.ToInteger(val);
			switch (this.mSpecialFormat)
			{
				case eSpecialFormat.eSpecialFormatHex:
					return "&H" + Conversion.Hex(raw);
				case eSpecialFormat.eSpecialFormatSeconds:
					return this.FormatSeconds2Gui(raw);
				case eSpecialFormat.eSpecialFormatMinutes:
					return this.FormatMinutes2Gui(raw * 60L);
			}
			if (asRealValue && (this.mRealGain != 1.0 || this.mRealOffset != 0.0))
			{
				double real = (raw - this.mRealOffset) / this.mRealGain;
				return real.ToString(CultureInfo.InvariantCulture).Replace(".", ModelHelper.Localization.DecimalChar);
			}
			return raw.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Without an argument the stored state; else whether sValue would be a consistent value.
		/// </summary>
		public bool consistent(string sValue = "\u001b")
		{
			this.CheckDataModelDisposed();
			if (sValue == "\u001b") return this.mConsistent;
			try
			{
				int v = ParseValue(sValue);
				return v >= this.mMinValue && v <= this.mMaxValue;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private void CheckLanguage() => ParameterSupport.CheckLanguage(this.mGroup, this.mDescCollection, ref this.mLanguage, ref this.mUnitValue);

		/// <summary>Keeps the real value when gain or offset change: the raw value is recomputed.</summary>
		private void KeepRealValue(double oldGain, double oldOffset)
		{
			if (oldGain == this.mRealGain && oldOffset == this.mRealOffset) return;
			double real = (this.mValue - oldOffset) / oldGain;
			this.mValue = Conversions.ToInteger(Math.Round(this.mRealOffset + real * this.mRealGain));
		}

		/// <summary>The description's extra check (field "consistency", a script); true without one.</summary>
		private bool EvaluateConsistency(ref int val)
		{
			string fieldName = "consistency";
			object idObj = this.m_Id;
			object check = this.mGroup.GetParameterDescAsScript(ref fieldName, ref this.mDescCollection, ref idObj, 11);
			if (Information.IsDBNull(check) || Conversions.ToString(check) == "") return true;
			return Conversions.ToBoolean(check);
		}

		/// <summary>Runs the description's actionOnChange script in the group's engine.</summary>
		private void ExecuteAction() => ParameterSupport.ExecuteAction(this.mGroup, this.mDescCollection);

		/// <summary>The value nearest to 0 within the limits.</summary>
		private int GetValidLong()
		{
			if (0 < this.mMinValue) return this.mMinValue;
			if (0 > this.mMaxValue && this.mMaxValue != 0) return this.mMaxValue;
			return 0;
		}

		public bool ExportToByteArrayMapByMemory(ref byte[] target, int StartByte = 0, int bitlength = 0, int StartBit = 0, eByteOrder byteOrder = eByteOrder.eBigEndian)
		{
			return ParameterMemoryMap.Export(ref target, this.mValue, StartByte, bitlength == 0 ? this.mBitLength : bitlength, StartBit, byteOrder);
		}

		public bool ImportFromByteArrayMapByMemory(ref byte[] source, int StartByte = 0, int bitlength = 0, int StartBit = 0, eByteOrder byteOrder = eByteOrder.eBigEndian)
		{
			long raw;
			if (!ParameterMemoryMap.Import(source, out raw, StartByte, bitlength == 0 ? this.mBitLength : bitlength, StartBit, byteOrder)) return false;
			this.value = unchecked((int)raw);
			return true;
		}

		public bool ExportToHexStringMapByMemory(ref string target, int StartByte = 0, int bitlength = 0, int StartBit = 0, eByteOrder byteOrder = eByteOrder.eBigEndian)
		{
			return ParameterMemoryMap.ExportHex(ref target, this.ExportToByteArrayMapByMemory, StartByte, bitlength, StartBit, byteOrder);
		}

		public bool ImportFromHexStringMapByMemory(ref string source, int StartByte = 0, int bitlength = 0, int StartBit = 0, eByteOrder byteOrder = eByteOrder.eBigEndian)
		{
			return ParameterMemoryMap.ImportHex(source, this.ImportFromByteArrayMapByMemory, StartByte, bitlength, StartBit, byteOrder);
		}
	}
}

using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Brarivik.Model.DataModel.DaoWrapper;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace Brarivik.Model.DataModel
{
	/// <summary>
	/// Configuration from the parameter's description (table Parameters), the value in its raw,
	/// GUI and memory-mapped forms.
	/// </summary>
	public partial class CBase_ParameterFloat
	{

		public bool Config(object parent, object desc)
		{
			this.CheckDataModelDisposed();
			this.ConfigCommon(parent, desc);
			this.mDisplayFormatScript = Conversions.ToString(ModelHelper.TolerateNull(this.mDescCollection["displayFormat"], ""));
			switch (Conversions.ToString(ModelHelper.TolerateNull(this.mDescCollection["format"], "")).ToLowerInvariant())
			{
				case "techexponent": this.mSpecialFormat = eSpecialFormat.eSpecialFormatTechExponent; break;
				case "scientific": this.mSpecialFormat = eSpecialFormat.eSpecialFormatScientific; break;
				default: this.mSpecialFormat = eSpecialFormat.eSpecialFormatNone; break;
			}
			this.mDisplayFormatValue = this.mDisplayFormatScript;
			if (this.mInitialized == eParameterIniState.iniStateInstantiated)
			{
				this.mRealGain = 1.0;
				this.mRealOffset = 0.0;
				this.SetMyValueToDefault();
				this.mOldValue = this.mValue;
				this.mOldValueExt = this.mValueExt;
				this.mInitialized = eParameterIniState.iniStateDefault;
			}
			return true;
		}

		string IBase_GuiParameter.value
		{
			get { this.CheckDataModelDisposed(); return this.FormatValue(this.mValue, true); }
			set
			{
				this.CheckDataModelDisposed();
				double number = 0;
				// A text that is no number is refused, as a value outside the limits is.
				if (value.Trim() != "QNAN" && !double.TryParse(value.Replace(ModelHelper.Localization.DecimalChar, "."), NumberStyles.Float, CultureInfo.InvariantCulture, out number)) return;
				this.SetValue(value.Trim() == "QNAN" ? (object)value : number, true);
			}
		}

		/// <summary>Stores a value ("QNAN" marks not-a-number); an inconsistent GUI value is rolled back.</summary>
		private void SetValue(object input, bool byGui = false)
		{
			this.CheckDataModelDisposed();
			if (this.mInitialized == eParameterIniState.iniStateDefault) this.mInitialized = eParameterIniState.iniStateValueSet;
			bool isNaN = Conversions.ToString(input) == "QNAN";
			double number = isNaN ? this.mValue : Conversions.ToDouble(input);
			if (ParameterSupport.Store(ref this.mValue, ref this.mValueExt, number, isNaN ? eParameterValueExt.eParamValueExtNaN : eParameterValueExt.eParamValueExtNormalValue, this.CheckConsistency, byGui, ref this.mUnknown)) this.RaiseValueEvents(byGui);
		}

		/// <summary>The number with the description's displayFormat (a .NET format, e.g. "0.00") and the local decimal separator.</summary>
		public string FormatValue(object val, bool asRealValue = true)
		{
			this.CheckDataModelDisposed();
			if (this.mValueExt == eParameterValueExt.eParamValueExtNaN && object.Equals(val, this.mValue)) return "QNAN";
			double number = Conversions.ToDouble(val);
			string format = this.mDisplayFormatValue;
			string text = string.IsNullOrEmpty(format) ? number.ToString("R", CultureInfo.InvariantCulture) : number.ToString(format, CultureInfo.InvariantCulture);
			return text.Replace(".", ModelHelper.Localization.DecimalChar);
		}

		public bool ExportToByteArrayMapByMemory(ref byte[] target, int StartByte = 0, int bitlength = 0, int StartBit = 0, eByteOrder byteOrder = eByteOrder.eBigEndian)
		{
			return ParameterMemoryMap.Export(ref target, BitConverter.ToInt32(BitConverter.GetBytes((float)this.mValue), 0), StartByte, bitlength == 0 ? 32 : bitlength, StartBit, byteOrder);
		}

		public bool ImportFromByteArrayMapByMemory(ref byte[] source, int StartByte = 0, int bitlength = 0, int StartBit = 0, eByteOrder byteOrder = eByteOrder.eBigEndian)
		{
			long raw;
			if (!ParameterMemoryMap.Import(source, out raw, StartByte, bitlength == 0 ? 32 : bitlength, StartBit, byteOrder)) return false;
			this.value = (double)BitConverter.ToSingle(BitConverter.GetBytes(unchecked((int)raw)), 0);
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

		private double GetValidDouble()
		{
			if (0 < this.mMinValue) return this.mMinValue;
			if (0 > this.mMaxValue && this.mMaxValue != 0) return this.mMaxValue;
			return 0;
		}

		private void KeepRealValue(double oldGain, double oldOffset)
		{
			if (oldGain == this.mRealGain && oldOffset == this.mRealOffset) return;
			double real = (this.mValue - oldOffset) / oldGain;
			this.mValue = this.mRealOffset + real * this.mRealGain;
		}

		private bool EvaluateConsistency(ref double val)
		{
			string fieldName = "consistency";
			object idObj = this.m_Id;
			object check = this.mGroup.GetParameterDescAsScript(ref fieldName, ref this.mDescCollection, ref idObj, 11);
			return Information.IsDBNull(check) || Conversions.ToString(check) == "" || Conversions.ToBoolean(check);
		}

		/// <summary>Evaluates the display format script (field "displayFormat") into mDisplayFormatValue.</summary>
		private void GetDisplayFormat()
		{
			if (string.IsNullOrEmpty(this.mDisplayFormatScript)) return;
			object idObj = this.m_Id;
			this.mDisplayFormatValue = this.mDisplayFormatScript;
			this.mGroup.GetStringValueFromScript(ref this.mDisplayFormatValue, ref idObj);
		}

		private void RaiseValueEvents(bool byGui)
		{
			if (byGui) this.mValueModifiedGui = true;
			ParameterSupport.NotifyValueChanged(this, this.mGroup, this.mScriptAccess, byGui, p => this.OnParameterValueChangedEvent?.Invoke(p), p => this.OnParameterValueChangedByGuiEvent?.Invoke(p), p => this.OnParameterValueChangedBySpecEvent?.Invoke(p));
		}

		private void ConfigCommon(object parent, object desc)
		{
			ParameterSupport.ReadDescription(parent, desc, out this.mGroup, out this.mDescCollection, out this.m_Id, out this.mDBIndex, out this.mKind, out this.mMinScript, out this.mMaxScript, out this.mUnitScript, out this.mLanguage);
			this.mUnitValue = this.mUnitScript;
			this.mConfigState = eParameterConfigState.eParameterValid;
		}

		private void ExecuteAction() => ParameterSupport.ExecuteAction(this.mGroup, this.mDescCollection);

		private void CheckLanguage() => ParameterSupport.CheckLanguage(this.mGroup, this.mDescCollection, ref this.mLanguage, ref this.mUnitValue);
	}
}

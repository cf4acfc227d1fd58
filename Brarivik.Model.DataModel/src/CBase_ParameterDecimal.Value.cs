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
	public partial class CBase_ParameterDecimal
	{

		public bool Config(object parent, object desc)
		{
			this.CheckDataModelDisposed();
			this.ConfigCommon(parent, desc);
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

		public object value
		{
			get { this.CheckDataModelDisposed(); return this.mValue; }
			set { this.SetValue(value, false); }
		}

		string IBase_GuiParameter.value
		{
			get { this.CheckDataModelDisposed(); return this.FormatValue(this.mValue, true); }
			set
			{
				decimal number;
				// A text that is no number is refused, as a value outside the limits is.
				if (decimal.TryParse(value.Replace(ModelHelper.Localization.DecimalChar, CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator), NumberStyles.Any, CultureInfo.CurrentCulture, out number)) this.SetValue(number, true);
			}
		}

		private void SetValue(object input, bool byGui)
		{
			this.CheckDataModelDisposed();
			if (this.mInitialized == eParameterIniState.iniStateDefault) this.mInitialized = eParameterIniState.iniStateValueSet;
			if (ParameterSupport.Store(ref this.mValue, ref this.mValueExt, (object)Conversions.ToDecimal(input), eParameterValueExt.eParamValueExtNormalValue, this.CheckConsistency, byGui, ref this.mUnknown)) this.RaiseValueEvents(byGui);
		}

		public string FormatValue(object val, bool asRealValue = true)
		{
			this.CheckDataModelDisposed();
			return Conversions.ToDecimal(val).ToString(CultureInfo.InvariantCulture).Replace(".", ModelHelper.Localization.DecimalChar);
		}

		public bool consistent(string sValue = "\u001b")
		{
			this.CheckDataModelDisposed();
			if (sValue == "\u001b") return this.mConsistent;
			decimal v;
			if (!decimal.TryParse(sValue.Replace(ModelHelper.Localization.DecimalChar, "."), NumberStyles.Number, CultureInfo.InvariantCulture, out v)) return false;
			return Operators.ConditionalCompareObjectGreaterEqual(v, this.mMinValue, false) && Operators.ConditionalCompareObjectLessEqual(v, this.mMaxValue, false);
		}

		public bool ExportToByteArrayMapByMemory(ref byte[] target, int StartByte = 0, int bitlength = 0, int StartBit = 0, eByteOrder byteOrder = eByteOrder.eBigEndian)
		{
			return ParameterMemoryMap.Export(ref target, Conversions.ToLong(this.mValue), StartByte, bitlength == 0 ? 32 : bitlength, StartBit, byteOrder);
		}

		public bool ImportFromByteArrayMapByMemory(ref byte[] source, int StartByte = 0, int bitlength = 0, int StartBit = 0, eByteOrder byteOrder = eByteOrder.eBigEndian)
		{
			long raw;
			if (!ParameterMemoryMap.Import(source, out raw, StartByte, bitlength == 0 ? 32 : bitlength, StartBit, byteOrder)) return false;
			this.value = (decimal)raw;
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

		private decimal GetValidDecimal()
		{
			decimal min = Conversions.ToDecimal(ModelHelper.TolerateNull(this.mMinValue, 0));
			decimal max = Conversions.ToDecimal(ModelHelper.TolerateNull(this.mMaxValue, 0));
			if (0 < min) return min;
			if (0 > max && max != 0) return max;
			return 0;
		}

		private void KeepRealValue(double oldGain, double oldOffset)
		{
			if (oldGain == this.mRealGain && oldOffset == this.mRealOffset) return;
			decimal real = (Conversions.ToDecimal(this.mValue) - (decimal)oldOffset) / (decimal)oldGain;
			this.mValue = (decimal)this.mRealOffset + real * (decimal)this.mRealGain;
		}

		private bool EvaluateConsistency(ref object val)
		{
			string fieldName = "consistency";
			object idObj = this.m_Id;
			object check = this.mGroup.GetParameterDescAsScript(ref fieldName, ref this.mDescCollection, ref idObj, 11);
			return Information.IsDBNull(check) || Conversions.ToString(check) == "" || Conversions.ToBoolean(check);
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

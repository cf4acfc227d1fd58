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
	public partial class CBase_ParameterString
	{

		/// <summary>min/max are the allowed lengths.</summary>
		public bool Config(object parent, object desc)
		{
			this.CheckDataModelDisposed();
			this.ConfigCommon(parent, desc);
			if (this.mInitialized == eParameterIniState.iniStateInstantiated)
			{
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
			set { this.SetValue(Conversions.ToString(value), false); }
		}

		string IBase_GuiParameter.value
		{
			get { this.CheckDataModelDisposed(); return this.FormatValue(this.mValue, true); }
			set { this.SetValue(value, true); }
		}

		private void SetValue(string input, bool byGui)
		{
			this.CheckDataModelDisposed();
			if (this.mInitialized == eParameterIniState.iniStateDefault) this.mInitialized = eParameterIniState.iniStateValueSet;
			if (ParameterSupport.Store(ref this.mValue, ref this.mValueExt, input ?? "", eParameterValueExt.eParamValueExtNormalValue, this.CheckConsistency, byGui, ref this.mUnknown)) this.RaiseValueEvents(byGui);
		}

		public string FormatValue(object val, bool asRealValue = true)
		{
			this.CheckDataModelDisposed();
			return Conversions.ToString(val);
		}

		public bool ExportToByteArrayMapByMemory(ref byte[] target, int StartByte = 0, int bitlength = 0, int StartBit = 0, eByteOrder byteOrder = eByteOrder.eBigEndian)
		{
			byte[] text = Encoding.ASCII.GetBytes(this.mValue ?? "");
			if (bitlength > 0) Array.Resize(ref text, bitlength / 8);
			return ParameterMemoryMap.ExportBytes(ref target, text, StartByte);
		}

		public bool ImportFromByteArrayMapByMemory(ref byte[] source, int StartByte = 0, int bitlength = 0, int StartBit = 0, eByteOrder byteOrder = eByteOrder.eBigEndian)
		{
			this.value = ParameterMemoryMap.ImportText(source, StartByte, bitlength);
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

		/// <summary>A version subtype needs the form "a.b" (version4_4: numbers 0..15); other subtypes pass.</summary>
		private bool CheckVersionString(string_subtype subType, string text, int a, int b, int c, int d)
		{
			if (subType != string_subtype.string_version4_4) return true;
			string[] parts = (text ?? "").Split('.');
			int n;
			return parts.Length == 2 && parts.All(x => int.TryParse(x, out n) && n >= 0 && n <= 15);
		}

		private string GetValidString()
		{
			return new string(' ', Math.Max(0, this.mMinValue));
		}

		private bool EvaluateConsistency(ref string val)
		{
			string fieldName = "consistency";
			object idObj = this.m_Id;
			object check = this.mGroup.GetParameterDescAsScript(ref fieldName, ref this.mDescCollection, ref idObj, 11);
			return Information.IsDBNull(check) || Conversions.ToString(check) == "" || Conversions.ToBoolean(check);
		}

		private eParameterValueExt Property_valueExt
		{
			get { return this.mValueExt; }
			set
			{
				eParameterValueExt oldValueExt = this.mValueExt;
				this.mValueExt = value;
				if (oldValueExt != this.mValueExt)
				{
					this.OnParameterStateChanged?.Invoke(this);
					this.mGroup?.CallbackParameter_OnParameterStateChanged(this);
				}
			}
		}

		private void RaiseValueEvents(bool byGui)
		{
			if (byGui) this.mValueModifiedGui = true;
			ParameterSupport.NotifyValueChanged(this, this.mGroup, this.mScriptAccess, byGui, p => this.OnParameterValueChanged?.Invoke(p), p => this.OnParameterValueChangedByGui?.Invoke(p), p => this.OnParameterValueChangedBySpec?.Invoke(p));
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

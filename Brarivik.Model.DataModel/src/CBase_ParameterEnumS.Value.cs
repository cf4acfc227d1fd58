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
	public partial class CBase_ParameterEnumS
	{

		/// <summary>
		/// Also reads the enum table (Enums rows of the description's enumType): the stored value
		/// is the row's key string, shown as its text.
		/// </summary>
		public bool Config(object parent, object desc)
		{
			this.CheckDataModelDisposed();
			this.ConfigCommon(parent, desc);
			this.mEnumType = Conversions.ToString(ModelHelper.TolerateNull(this.mDescCollection["enumType"], ""));
			this.mCollStrings = new IndexedDictionary<string>();
			this.mCollNumbers = new IndexedDictionary<string>();
			Recordset rs = this.mGroup.channel.modul.database().Execute("SELECT value, text FROM Enums WHERE EnumType = @p0 ORDER BY value", new object[] { this.mEnumType });
			while (!rs.EOF)
			{
				string key = Conversions.ToString(rs["value"]);
				string text = this.mGroup.channel.modul.GetTranslatedText(Conversions.ToInteger(rs["text"]));
				this.mCollStrings.Add(text, key);
				if (!this.mCollNumbers.Contains(text)) this.mCollNumbers.Add(key, text);
				rs.MoveNext();
			}
			rs.Close();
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
			set { this.SetValue(this.mCollNumbers.Contains(value) ? this.mCollNumbers[value] : value, true); }
		}

		private void SetValue(string input, bool byGui)
		{
			this.CheckDataModelDisposed();
			if (this.mInitialized == eParameterIniState.iniStateDefault) this.mInitialized = eParameterIniState.iniStateValueSet;
			if (ParameterSupport.Store(ref this.mValue, ref this.mValueExt, input, eParameterValueExt.eParamValueExtNormalValue, this.CheckConsistency, byGui, ref this.mUnknown)) this.RaiseValueEvents(byGui);
		}

		public string FormatValue(object val, bool asRealValue = true)
		{
			this.CheckDataModelDisposed();
			string key = Conversions.ToString(val);
			return this.mCollStrings.Contains(key) ? this.mCollStrings[key] : key;
		}

		public bool consistent(string sValue = "\u001b")
		{
			this.CheckDataModelDisposed();
			if (sValue == "\u001b") return this.mConsistent;
			return this.mCollNumbers.Contains(sValue) || this.mCollStrings.Contains(sValue);
		}

		public bool CheckConsistency()
		{
			this.CheckDataModelDisposed();
			bool valid = this.mValue != null && this.mCollStrings.Contains(this.mValue);
			this.mError = valid ? "" : "Value (" + this.mValue + ") is not in the enumeration " + this.mEnumType;
			if (this.mConsistent != valid)
			{
				this.mConsistent = valid;
				this.OnParameterStateChangedEvent?.Invoke(this);
				this.mGroup?.CallbackParameter_OnParameterStateChanged(this);
			}
			return valid;
		}

		public bool ExportToByteArrayMapByMemory(ref byte[] target, int StartByte = 0, int bitlength = 0, int StartBit = 0, eByteOrder byteOrder = eByteOrder.eBigEndian)
		{
			return ParameterMemoryMap.ExportBytes(ref target, Encoding.ASCII.GetBytes(this.mValue ?? ""), StartByte);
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

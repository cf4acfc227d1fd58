/*
 * Declares the COM-visible contract of a single GUI parameter. It covers a readable and writable
 * string value, limits, unit, edit type and allowed edit values, and the modified, unknown and
 * editable state. It also links to the parameter's group and to its IBase_SpecParameter
 * counterpart. Unlike the higher levels, its state methods take no eParameterKind filter.
 */
using System.Runtime.InteropServices;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    [ComVisible(true)]
    public interface IBase_GuiParameter
    {
        string value
        {
            set;
            get;
        }

        #region Events

        delegate void OnParameterReconfiguredEventHandler(IBase_GuiParameter p);

        event OnParameterReconfiguredEventHandler OnParameterReconfigured;

        delegate void OnParameterStateChangedEventHandler(IBase_GuiParameter p);

        event OnParameterStateChangedEventHandler OnParameterStateChanged;

        delegate void OnParameterValueChangedEventHandler(IBase_GuiParameter p);

        event OnParameterValueChangedEventHandler OnParameterValueChanged;

        delegate void OnParameterConfigStateChangedEventHandler(IBase_GuiParameter p);

        event OnParameterConfigStateChangedEventHandler OnParameterConfigStateChanged;

        delegate void OnParameterValueChangedByGuiEventHandler(IBase_GuiParameter p);

        event OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGui;

        delegate void OnParameterValueChangedBySpecEventHandler(IBase_GuiParameter p);

        event OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpec;

        #endregion Events

        #region "public Methods"

        string EditPlugin([Optional, DefaultParameterValue("")] ref string args);

        /// <summary>
        /// The default argument is the same single control character as
        /// ModelHelper.CONST_FUZZ_STRING, so a call without an argument passes that marker, not an
        /// empty string.
        /// </summary>
        bool consistent(string sValue = "\u001b");

        /// <summary>
        /// val is untyped, so any value the parameter can hold may be passed; asRealValue defaults
        /// to true.
        /// </summary>
        string FormatValue(object val, bool asRealValue = true);

        void ClearModified();

        void SetUnknown();

        void ClearUnknown();

        void ResetValue();

        void LockDataset();

        void UnlockDataset();

        #endregion "public Methods"

        eParameterConfigState configState
        {
            get;
        }

        /// <summary>
        /// Min and Max are typed object, so their runtime type varies by parameter; ModelHelper.Min
        /// and Max compare such values with late binding.
        /// </summary>
        object Min
        {
            get;
        }

        object Max
        {
            get;
        }

        int expertOnly
        {
            get;
        }
        string errorStr
        {
            get;
        }

        IBase_GuiGroup group
        {
            get;
        }

        string id
        {
            get;
        }

        string name { get; }

        string unit { get; }

        bool modified { get; }

        bool unknown { get; }

        IndexedDictionary<string> editValues { get; }

        eEditType editType { get; }

        bool editable { get; }

        IBase_SpecParameter Spec { get; }

        bool trendVariable { get; }
    }
}

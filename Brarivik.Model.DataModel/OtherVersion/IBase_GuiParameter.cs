/*
 * Represents a single parameter on the GUI side: a string value to read and set, its Min and Max,
 * its error text and config state, and the six change events, whose handlers receive the parameter
 * itself. Unlike the container levels, its clear, unknown, reset and lock calls take no kind
 * filter and act on this one parameter.
 */
using System.Runtime.InteropServices;
using System.Windows;

namespace Brarivik.Model.DataModel
{
    [ComVisible(true)]
    public interface IBase_GuiParameter
    {
        event OnParameterReconfiguredEventHandler OnParameterReconfigured;

        event OnParameterStateChangedEventHandler OnParameterStateChanged;

        event OnParameterValueChangedEventHandler OnParameterValueChanged;
        event OnParameterConfigStateChangedEventHandler OnParameterConfigStateChanged;
        event OnParameterValueChangedByGuiEventHandler OnParameterValueChangedByGui;
        event OnParameterValueChangedBySpecEventHandler OnParameterValueChangedBySpec;

        string value { get; set; }

        string EditPlugin([Optional, DefaultParameterValue("")] ref string args);
        bool consistent(string sValue = "\x1b");
        /// <summary>
        /// FormatValue takes an untyped value and returns its string form. asRealValue defaults to
        /// true, so a caller must pass false explicitly to get the other formatting.
        /// </summary>
        string FormatValue(object val, bool asRealValue = true);
        void ClearModified();
        void SetUnknown();
        void ClearUnknown();
        void ResetValue();

        eParameterConfigState configState { get; }
        void LockDataset();
        void UnlockDataset();
        object Min { get; }
        object Max { get; }
        int expertOnly { get; }
        string errorStr { get; }
        IBase_GuiGroup group { get; }
        string id { get; }

        delegate void OnParameterConfigStateChangedEventHandler(IBase_GuiParameter p);
        delegate void OnParameterReconfiguredEventHandler(IBase_GuiParameter p);
        delegate void OnParameterStateChangedEventHandler(IBase_GuiParameter p);
        delegate void OnParameterValueChangedByGuiEventHandler(IBase_GuiParameter p);
        delegate void OnParameterValueChangedBySpecEventHandler(IBase_GuiParameter p);
        delegate void OnParameterValueChangedEventHandler(IBase_GuiParameter p);
    }

}

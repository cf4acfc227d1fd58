/*
 * Contract for a grid editor control that is set up from a parameter and its parsed plugin
 * arguments. It exposes Min, Max, Value, Unit and lock state.
 */
using System.Collections.Generic;
using Brarivik.Model.DataModel;

namespace Brarivik.Model.Ui.Grid
{
    public interface IParameterControl
    {
        bool Init(Brarivik.Model.DataModel.IBase_GuiParameter parameter, Dictionary<string, string> arguments);
        string GetPluginName();

        object Min { get; set; }

        object Max { get; set; }

        object Value { get; set; }

        string Unit { get; set; }

        bool IsLocked { get; set; }

        void CleanUp();
    }
}

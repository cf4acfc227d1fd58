/*
 * Holds a parameter group on the data side, linked up to its spec channel, down to its spec
 * parameters and across to its GUI group, with cloning, comparison and script evaluation.
 */
using System.Runtime.InteropServices;
using System.Windows;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    [ComVisible(true)]
    public interface IBase_SpecGroup
    {
        string id { get; }
        IBase_SpecChannel channel { get; }

        IndexedDictionary<IBase_SpecParameter> parameters { get; }

        IndexedDictionary<object> desc { get; }

        IBase_GuiGroup Gui { get; }


        IBase_SpecGroup Clone();
        bool Compare(IBase_SpecGroup @ref, eParameterKind kind = eParameterKind.eParamKindAllKinds);
        bool scriptAccess { get; }
        object EvaluateScript(object script);
    }

}

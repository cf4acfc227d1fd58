/*
 * Holds a channel on the data side, linked up to its spec module, down to its spec groups and
 * across to its GUI view, with cloning, comparison and script evaluation.
 */
using System.Runtime.InteropServices;
using System.Windows;

using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    [ComVisible(true)]
    public interface IBase_SpecChannel
    {
        string id { get; }

        IBase_SpecModule modul { get; }

        IndexedDictionary<IBase_SpecGroup> groups { get; }

        IndexedDictionary<object> desc { get; }

        IBase_GuiChannel Gui { get; }

        IBase_SpecChannel Clone();

        bool Compare(IBase_SpecChannel @ref, eParameterKind kind = eParameterKind.eParamKindAllKinds);
        bool scriptAccess { get; }

        object EvaluateScript(object script);

        void CheckConsistency();

        void UpdateDependencies();

        /// <summary>
        /// Writes a string dictionary for the given kinds, with bNotModified defaulting to false;
        /// GetModelData reads a dictionary of the same shape back.
        /// </summary>
        void SetModuleData(eParameterKind kind, IndexedDictionary<string> dict, bool bNotModified = false);
        IndexedDictionary<string> GetModelData(eParameterKind kind);
    }
}

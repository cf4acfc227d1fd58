/*
 * Tops the GUI hierarchy as a station, exposing its modules as spec-side IBase_SpecModule objects
 * and offering consistency, modified and unknown calls filtered by eParameterKind, which default
 * to all kinds.
 */
using System.Runtime.InteropServices;
using System.Windows;

using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    [ComVisible(true)]
    public interface IBase_GuiStation
    {
        string name { get; }
        bool consistent(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        bool modified(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        void ClearModified(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        bool unknown(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        void SetUnknown(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        void ClearUnknown(eParameterKind kind = eParameterKind.eParamKindAllKinds);
        IndexedDictionary<IBase_SpecModule> modules { get; }
        string id { get; }
    }

}

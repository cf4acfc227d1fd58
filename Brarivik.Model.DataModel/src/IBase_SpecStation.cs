/*
 * Holds a station of spec modules on the data side, with cloning and a comparison filtered by
 * eParameterKind.
 */
using System.Runtime.InteropServices;
using System.Windows;

using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Model.DataModel
{
    [ComVisible(true)]
    public interface IBase_SpecStation
    {
        string id { get; }
        IndexedDictionary<IBase_SpecModule> modules { get; }

        IBase_SpecStation Clone();
        bool Compare(IBase_SpecStation @ref, eParameterKind kind = eParameterKind.eParamKindAllKinds);
    }

}

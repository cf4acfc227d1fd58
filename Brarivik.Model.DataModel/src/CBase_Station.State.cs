using System.Linq;

namespace Brarivik.Model.DataModel
{
    /// <summary>
    /// The station-wide state queries over its modules.
    /// </summary>
    public partial class CBase_Station
    {
        public bool consistent(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            return mSpecModules == null || mSpecModules.All(m => m.Gui.consistent(kind));
        }

        public bool modified(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            return mSpecModules != null && mSpecModules.Any(m => m.Gui.modified(kind));
        }

        public bool unknown(eParameterKind kind = eParameterKind.eParamKindAllKinds)
        {
            return mSpecModules != null && mSpecModules.Any(m => m.Gui.unknown(kind));
        }
    }
}

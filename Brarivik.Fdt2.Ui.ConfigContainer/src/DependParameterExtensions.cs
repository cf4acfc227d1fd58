using Brarivik.Model.DataModel;
using Brarivik.Model.DataModel.DaoWrapper;

namespace Brarivik.Fdt2.Ui.ConfigContainer
{
    /// <summary>
    /// Dependent parameters of the readable parameters of a block.
    /// </summary>
    internal static class DependParameterExtensions
    {
        /// <summary>
        /// Sorts the readable parameters of the block (of one channel, or of all channels when
        /// channelId is empty) at the user level into parameters read from the device that scripts
        /// depend on and script variables (see extensions.GetDependParameters).
        /// </summary>
        public static bool GetDependParameters(this IBase_GuiModule modul, string block, string channelId,
            IndexedDictionary<IBase_SpecParameter> dependParameters, IndexedDictionary<IBase_SpecParameter> dependVars, int userLevel)
        {
            IndexedDictionary<IBase_SpecParameter> readable = string.IsNullOrEmpty(channelId)
                ? modul.GetReadableParameters(eParameterKind.eParamKindAllKinds, block, userLevel)
                : modul.Spec.channels[channelId].Gui.GetReadableParameters(eParameterKind.eParamKindAllKinds, block, userLevel);

            var variableList = new IndexedDictionary<string>();
            foreach (IBase_SpecParameter p in readable)
            {
                string path = p.GetFullPath();
                if (!variableList.Contains(path))
                {
                    variableList.Add(path, path);
                }
            }
            return modul.GetDependParameters(variableList, dependParameters, dependVars);
        }
    }
}

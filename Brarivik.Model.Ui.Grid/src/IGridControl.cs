using System;
using System.Collections.Generic;
using Brarivik.Model.DataModel;
using Brarivik.Model.DataModel.Resources;
using Brarivik.Model.Ui.ConfigContainer.Plugin;
using Brarivik.Model.Ui.Common.Enums;

namespace Brarivik.Model.Ui.Grid
{
    /// <summary>
    /// The public face of the parameter grid for container hosts; a module is passed to Initialize
    /// before trees are built.
    /// </summary>
    public interface IGridControl : IContainerUi
    {
        // ============================================================================================================================
        /// <summary>
        /// Occurs after a parameter tree was build.
        /// </summary>
        event EventHandler OnParameterTreeBuilt;

        // ============================================================================================================================
        /// <summary>
        /// Initializes the specified module.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="resourceServer">The resource server.</param>
        /// <param name="allowedBlocksInDirectMode">The list of allowed blocks in direct mode. Can be null for not using.</param>
        /// <param name="pluginPath">The plugin path.</param>
        /// <param name="parameterAccessLevel">The parameter access level.</param>
        /// <param name="displayMode">The display mode of some controls in configuration state. They can be displayed as hidden, enabled or disabled.</param>
        void Initialize(IBase_SpecModule module, IResourceServer resourceServer, IEnumerable<string> allowedBlocksInDirectMode, string pluginPath, int parameterAccessLevel, EDisplayModeNavigation displayMode);

        // ============================================================================================================================
        /// <summary>
        /// Builds a tree with one block e.g. AI or CO.
        /// Every parameter in this block is shown.
        /// </summary>
        void BuildParameterTree(EGridMode mode, string block, eParameterKind allowedKinds, bool displayMainValues, bool supressClearModifiedAndUnkown = false);

        // ============================================================================================================================
        /// <summary>
        /// Builds a tree, filtered by the overgiven Channels and Groups.
        /// This should be the default way to use the control.
        /// </summary>
        void BuildParameterTree(EGridMode mode, string block, List<object> channelsOrGroups, eParameterKind allowedKinds, bool displayMainValues, bool supressClearModifiedAndUnkown =false);

        // ============================================================================================================================
        /// <summary>
        /// Compares the current opened module against the active module.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="headerText">The header for the main value.</param>
        /// <param name="displayCompareValues">if set to <c>true</c> [display compare values].</param>
        /// <returns><c>True</c> or <c>false</c> if there were any changes.</returns>
        bool CompareToModule(IBase_SpecModule module, string headerText = "", bool displayCompareValues = true);

        // ============================================================================================================================
        /// <summary>
        /// Exports the current visible parameter grid to a csv file.
        /// </summary>
        /// <param name="filename">The filename.</param>
        void ExportToCsv(string filename);

        // ============================================================================================================================
        /// <summary>
        /// Sets the focus to the grid.
        /// </summary>
        void Focus();

        // ============================================================================================================================
        /// <summary>
        /// updates the status icon of the given parameter
        /// </summary>
        void SetParameterIcon(IBase_SpecParameter parameter, GridImages image);
    }
}

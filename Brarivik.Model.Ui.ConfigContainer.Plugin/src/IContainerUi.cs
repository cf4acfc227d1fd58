using System;
using System.Windows.Controls;

using Brarivik.Model.DataModel;
using Brarivik.Model.DataModel.Resources;

namespace Brarivik.Model.Ui.ConfigContainer.Plugin
{
    /// <summary>
    /// Selects which group of views the editor navigates to.
    /// </summary>
    public enum EDisplayModeNavigation
    {
        Parameter,
        ParameterOnline,
        Diagnosis,
        Monitor,
        Force,
        Identification,
        All,
        DtmTrend,
        // names used by the grid (Recommended, Enhanced up to InformationMode: an ordered range)
        Recommended,
        Enhanced,
        InformationMode,
        // names used by the grid view model
        Diagnose,
        Ident,
        Test,
        // names used by the container view model
        DISPLAYMODE_PARAMETER,
        DISPLAYMODE_DIAGNOSIS,
        DISPLAYMODE_MONITOR,
        DISPLAYMODE_FORCE_PARAMETER,
        DISPLAYMODE_IDENT
    }

    /// <summary>
    ///     Represents a generic device editor interface
    /// </summary>
    public interface IContainerUi
    {
        #region Properties

        string Name
        {
            get;
            set;
        }


        IBase_SpecModule Module
        {
            get;
            set;
        }


        /// <summary>
        ///     Flag, determines if UI is in direct mode (device after reset) or not.
        /// </summary>
        bool IsInDirectMode
        {
            get;
            set;
        }


        /// <summary>
        ///     Test whether DataModel has "Expert" data points configured.
        ///     Attention: Accessing this property can be an expensive operation because it iterates over all datapointContainer
        ///     in an module!!!
        /// </summary>
        bool HasExpertDataPoints
        {
            get;
        }


        /// <summary>
        ///     Access level for datapoints.
        /// </summary>
        int DataPointAccessLevel
        {
            get;
            set;
        }

        #endregion


        #region Public Interface
        
        /// <summary>
        /// Resource server and access level are optional; a level of 0 is used when none is given.
        /// </summary>
        void Initialize(string containerRootPath, IBase_SpecModule module, IResourceServer resourceServer = null, int datapointAccessLevel = 0);


        /// <summary>
        /// Returns the WPF control that hosts this editor.
        /// </summary>
        ContentControl GetInstance();

        /// <summary>
        /// Raised only for changes made by the user, with the changed parameter in the arguments.
        /// </summary>
        event EventHandler<ValueChangedArgs> OnDataPointChangedByUser;

        void SetDeveloperHelpMode(bool enable);

        void CleanUp();

        #endregion
    }
}

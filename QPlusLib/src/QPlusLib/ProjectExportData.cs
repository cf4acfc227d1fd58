/*
 * Holds a project's results as plain serializable data for export. ProjectExportData carries the
 * overall figures, several ion compositions, a list of StageTable records and one Solubility
 * instance. Its collection and Solubility fields are created along with the object, so a new
 * instance never holds null for them. StageTable carries stage totals plus per-element value lists
 * with matching boolean flag lists. None of these classes compute anything, so every value is set
 * by callers.
 */
using System;
using System.Collections.Generic;

namespace QPlusLib
{
    /// <summary>
    /// The Serializable attribute makes runtime serialization store fields, including the hidden
    /// backing fields of auto-properties, so the public fields and properties here are kept alike.
    /// </summary>
    [Serializable]
    public class ProjectExportData
    {
        #region Public Properties

        /// <summary>
        /// Unlike the numeric figures around it, this count is a string, so consumers must parse
        /// it.
        /// </summary>
        public string numberOfElementsCount;
        public double ChemicalDosing { get; set; }
        public double AverageFlux { get; set; }
        public double Feedsalinity_ppm { get; set; }
        public double OsmoticPressureFeed_psi { get; set; }
        public double OsmoticPressureConcentrate_psi { get; set; }
        public double PumpEfficiency_percent { get; set; }
        public double AverageNDP_psi { get; set; }
        public double SpecificEnergy_kwh { get; set; }
        public double FeedPressure_psi { get; set; }
        public double PermeateFlow_gpd;
        public double FeedFlow_gpd;
        public double ConcentrateFlow_gpd;
        public double Recovery;
        public double PermeateTDS_ppm { get; set; }

        public _Ioncomposition TPer { get; set; }
        public _Ioncomposition TConc { get; set; }
        public _Ioncomposition Feed_original { get; set; }
        public _Ioncomposition Feed { get; set; }
        public _Ioncomposition TPer_Comp { get; set; }
        public _AdjFeed AdjFeed { get; set; }
        public _Uncharged Uncharged;
        public QFlowComposition[] QFlowDataList { get; set; }
        /// <summary>
        /// Starts empty rather than null, and only callers add entries.
        /// </summary>
        public List<double> stageAverageFluxList = new List<double>();
        /// <summary>
        /// Stays 0 until a caller sets it.
        /// </summary>
        public double passBOH3 = 0;
        public List<StageTable> stageTableList = new List<StageTable>();
        public Solubility solubility = new Solubility();

        #endregion
    }


    [Serializable]
    public class StageTable
    {
        public int stageNumber;
        public int numberOfVessels;
        public int numberOfElements;
        public double RoFeedFlow_gpd { get; set; }
        public double PermeateFlow_gpd { get; set; }
        public double ConcentrateFlow_gpd { get; set; }
        public double ROFeedPressure_psi { get; set; }
        public double ConcentratePressure_psi { get; set; }
        public double VesselPressureDrop_psi { get; set; }
        public double PermeateBackPressure_psi { get; set; }
        public double AverageFlux_gfd { get; set; }
        public double PermeateTDS_ppm { get; set; }
        /// <summary>
        /// Nothing derives isWarning from warningMsgs, so whoever fills the stage must keep the two
        /// in step.
        /// </summary>
        public bool isWarning = false;

        /// <summary>
        /// The list contains Warning message list of elements
        /// </summary>
        public List<string> warningMsgs = new List<string>();
        /// <summary>
        /// Value lists pair by name with bool flag lists, such as ROFeedFlowList with
        /// ROFeedFlowErrList, and FluxList with both FluxErrList and NegativeFluxErrList. Nothing
        /// keeps their lengths equal, so indexed reads should check both counts. PermeateFlowList,
        /// FeedSalinityList and PermeateSalinityList have no flag list.
        /// </summary>
        public List<double> ROFeedFlowList = new List<double>();
        public List<bool> ROFeedFlowErrList = new List<bool>();
        public List<double> PermeateFlowList = new List<double>();
        public List<double> FluxList = new List<double>();
        public List<bool> FluxErrList = new List<bool>();
        public List<bool> NegativeFluxErrList = new List<bool>();
        public List<double> ElementRecoveryList = new List<double>();
        public List<bool> ElementRecoveryErrList = new List<bool>();
        public List<double> PressuredropList = new List<double>();
        public List<bool> PressureDropErrList = new List<bool>();
        public List<double> NetDrivingPressureList = new List<double>();
        public List<bool> NetDrivingPressureErrList = new List<bool>();
        public List<double> PolarizationList = new List<double>();
        public List<bool> PolarizationErrList = new List<bool>();
        public List<double> FeedSalinityList = new List<double>();
        public List<double> PermeateSalinityList = new List<double>();

        /// <summary>
        /// This flag is separate from NegativeFluxErrList and is not computed from it.
        /// </summary>
        public bool NegativeFlux = false;
    }

    [Serializable]
    public class Solubility
    {
        /// <summary>
        /// The Feed_ and Concentrate_ fields hold the same seven measures for the two streams. Each
        /// defaults to 0, so an unset value cannot be told apart from a real zero.
        /// </summary>
        public double Feed_LSI;
        public double Feed_CaSO4_percent;
        public double Feed_SrSO4_percent;
        public double Feed_BaSO4_percent;
        public double Feed_CaF2_percent;
        public double Feed_SiO2_percent;
        public double Feed_StiffDavisIndex;

        public double Concentrate_LSI;
        public double Concentrate_CaSO4_percent;
        public double Concentrate_SrSO4_percent;
        public double Concentrate_BaSO4_percent;
        public double Concentrate_CaF2_percent;
        public double Concentrate_SiO2_percent;
        public double Concentrate_StiffDavisIndex;
    }
}

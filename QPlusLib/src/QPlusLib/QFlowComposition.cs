/*
 * Holds the state of a multi-element membrane flow calculation: input ion compositions for feed,
 * concentrate and permeate, and result grids indexed by iteration and element.
 * QFlowCompositionSetup sizes these grids from the element and iteration counts. It must run
 * before the flow-rate properties read FluxProfile. Those properties take the last iteration row
 * of FluxProfile and scale it by the membrane's H.
 */
using System;
using System.Collections.Generic;

namespace QPlusLib
{
    /// <summary>
    /// Marked serializable so the whole result set, arrays included, can be copied or stored
    /// through serialization.
    /// </summary>
    [Serializable]
    public class QFlowComposition
    {
        public MembraneSpec Membrane;           //Inputs to flow
        public int ElementCount;
        public _Ioncomposition Feed = new _Ioncomposition();
        public _AdjFeed AdjFeed = new _AdjFeed();
        public _Ioncomposition Conc = new _Ioncomposition();
        public _Ioncomposition Per = new _Ioncomposition();

        public int _noOfIterations;
        public double BoricAcid;
        public double InitialOperatingTemp;
        public double T_feed0;
        public double OsmoticConcentration;
        public double InitialFeedPressure;

        /// <summary>
        /// The default length of 25 lasts only until QFlowCompositionSetup replaces each of these
        /// arrays with one entry per iteration.
        /// </summary>
        public double[] Total_PPM = new double[25];
        public double[] Total_Fe = new double[25];
        public double[] Total_PO4 = new double[25];
        public double[] Total_SiO2 = new double[25];
        public double[] Total_Boron3 = new double[25];

        /// <summary>
        /// Rows index the iteration and columns the element. Most of these grids stay null until
        /// QFlowCompositionSetup allocates them.
        /// </summary>
        public double[,] FeedPressure;
        public double[,] Flux;                  //Flux
        public double[,] nextFlux;
        public double[,] NetDrivingPressure;
        public double[,] FluxProfile;           //Volume flow
        public double[,] OperatingTemp;         //Operating Temperature at element
        public double[,] Pressuredrop;          //Pressure drop over element
        public double[,] ElementRec;            //Recovery for individual element (element defined by index into Element No array)
        public double[,] Polar;                 //Polarisation factor
        public double[,] T_feed_ar;             //Temperatures in each element
        public double[,] Per_flow;
        public double[,] PermeatePpm;
        public double[,] ConcentrationPpm;

        public List<int> element_No = new List<int>();
        /// <summary>
        /// Permeate is the flow that left the feed channel: in the last iteration row, the flow at
        /// column 0 minus the flow at column Membrane.M, times Membrane.H. For example, 10 minus 7
        /// with an H of 2 gives 6.
        /// </summary>
        public double PermeateFlowRate { get { return (FluxProfile[FluxProfile.GetLength(0) - 1, 0] - FluxProfile[FluxProfile.GetLength(0) - 1, this.Membrane.M]) * this.Membrane.H; } }
        /// <summary>
        /// The concentrate is the flow in the last column of the last iteration row, times
        /// Membrane.H.
        /// </summary>
        public double ConcentrateFlowRate { get { return FluxProfile[FluxProfile.GetLength(0) - 1, FluxProfile.GetLength(1) - 1] * this.Membrane.H; } }

        public double PpmTotal = 0;
        public double Total_PPM2 = 0; 
        public double TotalRec = 0;
        public double SumNetDrivingPressure = 0;
        public double NNDP_double = 0;
        public bool NegativeFlux = false;
        public double[,] ElementNO { get; internal set; }

        public void QFlowCompositionSetup(int No_M, int iterationcnt)
        {
            ElementCount = No_M;
            // Membrane.M is set to the element count because PermeateFlowRate uses it as the
            // outlet column.
            this.Membrane.M = No_M;
            _noOfIterations = iterationcnt;
            Console.WriteLine("QFlowCompositionSetup ==> _NO_M:" + ElementCount.ToString());

            // These arrays are reallocated, so calling setup again discards all earlier results.
            Total_PPM = new double[_noOfIterations];
            Total_Fe = new double[_noOfIterations];
            Total_PO4 = new double[_noOfIterations];
            Total_SiO2 = new double[_noOfIterations];
            Total_Boron3 = new double[_noOfIterations];

            FeedPressure = Q_Math.newDouble(_noOfIterations, ElementCount);
            Flux = Q_Math.newDouble(_noOfIterations, ElementCount);
            nextFlux = Q_Math.newDouble(_noOfIterations, ElementCount);
            NetDrivingPressure = Q_Math.newDouble(_noOfIterations, ElementCount);
            FluxProfile = Q_Math.newDouble(_noOfIterations, ElementCount);
            OperatingTemp = Q_Math.newDouble(_noOfIterations, ElementCount);
            Pressuredrop = Q_Math.newDouble(_noOfIterations, ElementCount);
            ElementRec = Q_Math.newDouble(_noOfIterations, ElementCount);
            Polar = Q_Math.newDouble(_noOfIterations, ElementCount);
            T_feed_ar = Q_Math.newDouble(_noOfIterations, ElementCount);
            // Per_flow, PermeatePpm and ElementNO are not sized here.
            ConcentrationPpm = Q_Math.newDouble(_noOfIterations, ElementCount);
        }
    }
}

/*
 * Fills per-iteration, per-position arrays of element properties and forwards a scalar-feed
 * calculation call to an overload that takes one feed value per iteration. Element_selection walks
 * a grid of noofiterations rows by No_M columns. For each cell it copies the chosen element
 * numbers into ElementNO and asks one shared Q_Element instance to write that cell's properties
 * through ref parameters. Area is reallocated here, while ElementNO and A must already be
 * allocated by the caller with at least noofiterations rows and No_M columns. Calculation20180206
 * turns its scalar T_feed0 into an array and passes every other argument through unchanged.
 */
namespace QPlusLib
{
    public static partial class Q_Functions
    {

        /// <summary>
        /// Results come back only through the array cells passed by ref to Q_Element.Element, so
        /// Area and A receive values for each handled cell, and ElementNO gets its row filled from
        /// elementNumber. elementNumber needs at least No_M entries. No_M must be between 1 and 8
        /// for any cell to be processed.
        /// </summary>
        public static void Element_selection(ref double[,] Area, ref double[,] ElementNO, ref double[,] A, double T,
            double FF, double PF, int No_M, int[] elementNumber, int noofiterations)
        {
            // One scalar receives the element-number output of every Element call, so after the
            // loops it holds whatever the last processed cell wrote.
            double elementNoReturn = 0;
            // Area is replaced with a fresh noofiterations by No_M array, so any array the caller
            // passed in is discarded. A is not replaced and must already be large enough.
            Area = Q_Math.newDouble(noofiterations, No_M);
            // These local grids have the same shape as Area, so each Element call can write its
            // outputs by ref straight into cell [i, j].
            double[,] spacer = Q_Math.newDouble(noofiterations, No_M);
            double[,] leafLength = Q_Math.newDouble(noofiterations, No_M);
            double[,] leafCount = Q_Math.newDouble(noofiterations, No_M);
            double[,] hydraulicDiameter = Q_Math.newDouble(noofiterations, No_M);
            double[,] saltPermeability = Q_Math.newDouble(noofiterations, No_M);
            double[,] boricAcidPermeability = Q_Math.newDouble(noofiterations, No_M);
            double[,] pressureDropFactor = Q_Math.newDouble(noofiterations, No_M);
            double[,] pressureDropPower = Q_Math.newDouble(noofiterations, No_M);
            double[,] sc = Q_Math.newDouble(noofiterations, No_M);
            double[,] ironPermeability = Q_Math.newDouble(noofiterations, No_M);
            double[,] phosphatePermeability = Q_Math.newDouble(noofiterations, No_M);
            double[,] silicaPermeability = Q_Math.newDouble(noofiterations, No_M);
            // A single Q_Element instance serves every cell; each call receives its inputs as
            // arguments and writes its outputs into the ref targets.
            Q_Element q_Element = new Q_Element();

            // Outer loop over iterations (rows), inner loop over element positions (columns),
            // giving noofiterations × No_M calls to Element in total.
            for (int i = 0; i < noofiterations; i++)
            {
                for (int j = 0; j < No_M; j++)
                {
                    // The branch is chosen by No_M and not by j, so each column of a row repeats
                    // the same copy. For No_M outside 1..8 the loop body does nothing: ElementNO
                    // and A are left untouched, and Area keeps its new allocation.
                    if (No_M == 1)
                    {
                        // The copy must happen before the call, because the call reads
                        // ElementNO[i, j] as its element selector and that cell has to hold the
                        // chosen element number.
                        ElementNO[i, 0] = elementNumber[0];
                        // Each ref argument points to cell [i, j] of its grid, so Element writes
                        // directly into the arrays; T, FF and PF are the same for every cell.
                        q_Element.Element(ref Area[i, j], ref spacer[i, j], ref leafLength[i, j], ref leafCount[i, j],
                            ref hydraulicDiameter[i, j], ref A[i, j], ref saltPermeability[i, j], ref boricAcidPermeability[i, j], ref pressureDropFactor[i, j],
                            ref pressureDropPower[i, j], ref sc[i, j], ref ironPermeability[i, j], ref phosphatePermeability[i, j],
                            ref silicaPermeability[i, j], ref elementNoReturn, T, FF, PF, ElementNO[i, j]);
                    }
                    else if (No_M == 2)
                    {
                        // With No_M = 2 and elementNumber = {a, b}, row i becomes {a, b}, and the
                        // calls for j = 0 and j = 1 receive a and b as their selectors.
                        ElementNO[i, 0] = elementNumber[0];
                        ElementNO[i, 1] = elementNumber[1];
                        q_Element.Element(ref Area[i, j], ref spacer[i, j], ref leafLength[i, j], ref leafCount[i, j],
                            ref hydraulicDiameter[i, j], ref A[i, j], ref saltPermeability[i, j], ref boricAcidPermeability[i, j], ref pressureDropFactor[i, j],
                            ref pressureDropPower[i, j], ref sc[i, j], ref ironPermeability[i, j], ref phosphatePermeability[i, j],
                            ref silicaPermeability[i, j], ref elementNoReturn, T, FF, PF, ElementNO[i, j]);

                    }
                    else if (No_M == 3)
                    {
                        ElementNO[i, 0] = elementNumber[0];
                        ElementNO[i, 1] = elementNumber[1];
                        ElementNO[i, 2] = elementNumber[2];
                        q_Element.Element(ref Area[i, j], ref spacer[i, j], ref leafLength[i, j], ref leafCount[i, j],
                            ref hydraulicDiameter[i, j], ref A[i, j], ref saltPermeability[i, j], ref boricAcidPermeability[i, j], ref pressureDropFactor[i, j],
                            ref pressureDropPower[i, j], ref sc[i, j], ref ironPermeability[i, j], ref phosphatePermeability[i, j],
                            ref silicaPermeability[i, j], ref elementNoReturn, T, FF, PF, ElementNO[i, j]);

                    }
                    else if (No_M == 4)
                    {
                        ElementNO[i, 0] = elementNumber[0];
                        ElementNO[i, 1] = elementNumber[1];
                        ElementNO[i, 2] = elementNumber[2];
                        ElementNO[i, 3] = elementNumber[3];
                        q_Element.Element(ref Area[i, j], ref spacer[i, j], ref leafLength[i, j], ref leafCount[i, j],
                            ref hydraulicDiameter[i, j], ref A[i, j], ref saltPermeability[i, j], ref boricAcidPermeability[i, j], ref pressureDropFactor[i, j],
                            ref pressureDropPower[i, j], ref sc[i, j], ref ironPermeability[i, j], ref phosphatePermeability[i, j],
                            ref silicaPermeability[i, j], ref elementNoReturn, T, FF, PF, ElementNO[i, j]);

                    }
                    else if (No_M == 5)
                    {
                        ElementNO[i, 0] = elementNumber[0];
                        ElementNO[i, 1] = elementNumber[1];
                        ElementNO[i, 2] = elementNumber[2];
                        ElementNO[i, 3] = elementNumber[3];
                        ElementNO[i, 4] = elementNumber[4];
                        q_Element.Element(ref Area[i, j], ref spacer[i, j], ref leafLength[i, j], ref leafCount[i, j],
                            ref hydraulicDiameter[i, j], ref A[i, j], ref saltPermeability[i, j], ref boricAcidPermeability[i, j], ref pressureDropFactor[i, j],
                            ref pressureDropPower[i, j], ref sc[i, j], ref ironPermeability[i, j], ref phosphatePermeability[i, j],
                            ref silicaPermeability[i, j], ref elementNoReturn, T, FF, PF, ElementNO[i, j]);

                    }
                    else if (No_M == 6)
                    {
                        ElementNO[i, 0] = elementNumber[0];
                        ElementNO[i, 1] = elementNumber[1];
                        ElementNO[i, 2] = elementNumber[2];
                        ElementNO[i, 3] = elementNumber[3];
                        ElementNO[i, 4] = elementNumber[4];
                        ElementNO[i, 5] = elementNumber[5];
                        q_Element.Element(ref Area[i, j], ref spacer[i, j], ref leafLength[i, j], ref leafCount[i, j],
                            ref hydraulicDiameter[i, j], ref A[i, j], ref saltPermeability[i, j], ref boricAcidPermeability[i, j], ref pressureDropFactor[i, j],
                            ref pressureDropPower[i, j], ref sc[i, j], ref ironPermeability[i, j], ref phosphatePermeability[i, j],
                            ref silicaPermeability[i, j], ref elementNoReturn, T, FF, PF, ElementNO[i, j]);

                    }
                    else if (No_M == 7)
                    {
                        ElementNO[i, 0] = elementNumber[0];
                        ElementNO[i, 1] = elementNumber[1];
                        ElementNO[i, 2] = elementNumber[2];
                        ElementNO[i, 3] = elementNumber[3];
                        ElementNO[i, 4] = elementNumber[4];
                        ElementNO[i, 5] = elementNumber[5];
                        ElementNO[i, 6] = elementNumber[6];
                        q_Element.Element(ref Area[i, j], ref spacer[i, j], ref leafLength[i, j], ref leafCount[i, j],
                            ref hydraulicDiameter[i, j], ref A[i, j], ref saltPermeability[i, j], ref boricAcidPermeability[i, j], ref pressureDropFactor[i, j],
                            ref pressureDropPower[i, j], ref sc[i, j], ref ironPermeability[i, j], ref phosphatePermeability[i, j],
                            ref silicaPermeability[i, j], ref elementNoReturn, T, FF, PF, ElementNO[i, j]);

                    }
                    else if (No_M == 8)
                    {
                        ElementNO[i, 0] = elementNumber[0];
                        ElementNO[i, 1] = elementNumber[1];
                        ElementNO[i, 2] = elementNumber[2];
                        ElementNO[i, 3] = elementNumber[3];
                        ElementNO[i, 4] = elementNumber[4];
                        ElementNO[i, 5] = elementNumber[5];
                        ElementNO[i, 6] = elementNumber[6];
                        ElementNO[i, 7] = elementNumber[7];
                        q_Element.Element(ref Area[i, j], ref spacer[i, j], ref leafLength[i, j], ref leafCount[i, j],
                            ref hydraulicDiameter[i, j], ref A[i, j], ref saltPermeability[i, j], ref boricAcidPermeability[i, j], ref pressureDropFactor[i, j],
                            ref pressureDropPower[i, j], ref sc[i, j], ref ironPermeability[i, j], ref phosphatePermeability[i, j],
                            ref silicaPermeability[i, j], ref elementNoReturn, T, FF, PF, ElementNO[i, j]);

                    }


                }
            }

        }


        /// <summary>
        /// Overload for callers whose feed value is the same in every iteration. It expands T_feed0
        /// to a per-iteration array and delegates all of the computation, including every ref
        /// output and error flag, to the array-taking overload.
        /// </summary>
        public static void Calculation20180206(ref double TotalRec, ref double[] Total_PPM, ref double[] Total_Fe,
            ref double[] Total_PO4, ref double[] Total_SiO2, ref double[] Total_Boron3, ref double[,] FP,
            ref double[,] Flux, ref double[,] NDP, ref double[,] Jf, ref double[,] T_OP3, ref double[,] Pressuredrop,
            ref double[,] ElementRec, ref double[,] Polar, ref double[,] T_feed, ref double[,] PPM, ref double[,] Per_flow, 
            ref double[,] Per_PPM, ref bool NegativeFlux, ref double[,] NextFlux,
            double FP0, int No_M,
            double T_feed0, double Flow_F, double T, double FF, double PF, double OS_C, double Visco, double Perm_back_pressure, 
            double Beta, double pH, _Uncharged Uncharged, _Ioncomposition CB2, double[,] elementNumber, int noOfIterations,
            double lastNDP, double lastN_Flux, bool saveLogFile, double Relax, ref bool isErrorCondition, ref double newFP0,
            ref bool isFPErrorCondition)
        {

            // One slot per iteration; for example noOfIterations = 3 and T_feed0 = 25 give {25,
            // 25, 25}. Zero iterations give an empty array, and a negative count throws
            // OverflowException when the array is created.
            double[] T_feed0Array = new double[noOfIterations];
            for (int ic = 0; ic <= noOfIterations - 1; ic++)
            {
                T_feed0Array[ic] = T_feed0;
            }

            // Overload resolution picks the version whose T_feed0 parameter is a double array. The
            // ref arguments pass through, so that overload's writes reach this method's caller
            // directly.
            Calculation20180206(ref TotalRec, ref Total_PPM, ref Total_Fe, ref Total_PO4, ref Total_SiO2,
                ref Total_Boron3, ref FP, ref Flux, ref NDP, ref Jf, ref T_OP3, ref Pressuredrop, ref ElementRec,
                ref Polar, ref T_feed, ref PPM, ref Per_flow, ref Per_PPM, ref NegativeFlux, ref NextFlux,
                FP0, No_M, T_feed0Array, Flow_F, T, FF, PF, OS_C, Visco, Perm_back_pressure, Beta, pH, Uncharged, CB2,
                elementNumber, noOfIterations, lastNDP, lastN_Flux, saveLogFile, Relax, ref isErrorCondition, 
                ref newFP0, ref isFPErrorCondition);
        }
    }
}

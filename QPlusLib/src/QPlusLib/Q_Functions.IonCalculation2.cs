/*
 * Computes the feed, adjusted-feed, permeate and concentrate value of each ion, writing the
 * results through the ref compositions Feed, AdjFeed, Per and Conc. When ion equals 2, each ion is
 * handled in the same way. The adjusted value is taken mostly from CB2. The permeate value is
 * scaled from Total_PPM2, or taken from the last entry of a per-species array. The concentrate
 * value follows from a recovery mass balance. For any other ion value, only Na and Cl are set, by
 * splitting Total_PPM2 by formula weight. Every branch ends by summing the per-ion values into TDS
 * totals and printing AdjFeed.
 */
using System;
using System.Linq;
using System.IO;

namespace QPlusLib {
    public static partial class Q_Functions {
        /// <summary>
        /// TotalRec is a percentage and must stay below 100: every concentrate formula divides by
        /// (1 - TotalRec / 100), which is zero at 100 and makes the double result infinite or NaN.
        /// T_feed needs at least one row, and every Total_* array read with Last needs at least one
        /// element, or those reads throw.
        /// </summary>
        public static void Ion_calculation2(ref _Ioncomposition Feed, ref _AdjFeed AdjFeed, ref _Ioncomposition Conc, ref _Ioncomposition Per, _Ioncomposition ppm, _Ioncomposition CB2, double Total_PPM2, double[,] T_feed, double Beta, _IonPass IonPass, double TotalRec, _Uncharged Uncharged, double[] Total_Boron3, double[] Total_Fe, double[] Total_PO4, double[] Total_SiO2, double ion, FormulaWeights FW, PhIonProfile pHppm, Boolean logvalues = false) {
            // Only the exact value 2 selects the full multi-ion model; anything else falls through
            // to the Na/Cl-only model in the else branch.
            if (ion == 2) {
                // Dumps every input to the console before any ion is computed, so the printed
                // values are the ones the formulas below read.
                Console.WriteLine("===Ion calculation  INPUT==============================");
                Console.WriteLine("ppm--------------------");
                Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(ppm))); Console.WriteLine("CB2--------------------");
                Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(CB2)));
                Console.WriteLine($"Total_PPM2:{Total_PPM2}");
                Console.WriteLine("T_feed--------------------");
                Console.WriteLine(Q_Math.printArray(T_feed, T_feed.GetLength(0), T_feed.GetLength(1)));
                Console.WriteLine($"Beta:{Beta}");
                Console.WriteLine("IonPass--------------------");
                Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(IonPass)));
                Console.WriteLine($"TotalRec:{TotalRec}");
                Console.WriteLine("_Uncharged--------------------");
                Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(Uncharged)));
                Console.WriteLine("Total_Boron3--------------------");
                Console.WriteLine(Q_Math.printArray(Total_Boron3));
                Console.WriteLine("Total_Fe--------------------");
                Console.WriteLine(Q_Math.printArray(Total_Fe));
                Console.WriteLine("Total_PO4--------------------");
                Console.WriteLine(Q_Math.printArray(Total_PO4));
                Console.WriteLine("Total_SiO2--------------------");
                Console.WriteLine(Q_Math.printArray(Total_SiO2));
                Console.WriteLine($"Ion:{ion}");
                Console.WriteLine("FW--------------------");
                Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(FW)));
                Console.WriteLine("===Ion calculation==============================");

                // For each ion, the pattern is the same: copy ppm into Feed, zero all four results
                // when that exact value is 0, and otherwise compute them. The test is an exact
                // equality, so a tiny or negative feed value still takes the computed path.
                Feed.NH4 = ppm.NH4;
                if (Feed.NH4 == 0) {
                    AdjFeed.NH4 = 0;
                    Per.NH4 = 0;
                    Conc.NH4 = 0;
                } else {
                    Feed.NH4 = ppm.NH4;
                    // NH4 is the one ion, with B, whose adjusted value combines ppm, CB2 and pHppm
                    // rather than copying CB2 alone. For example, ppm 5 + CB2 1 - pHppm 0.5 gives
                    // 5.5.
                    AdjFeed.NH4 = ppm.NH4 + CB2.NH4 - pHppm.NH4;
                    // When uncharged NH3 is present, it passes straight into the permeate, and
                    // only the remaining charged part, AdjFeed.NH4 - NH3, is scaled by the passage
                    // factor.
                    if (Uncharged.NH3 > 0) {
                        Per.NH4 = Uncharged.NH3 + (Total_PPM2 / T_feed[T_feed.GetLength(0) - 1, 0] * (AdjFeed.NH4 - Uncharged.NH3)) / Beta * IonPass.NH4;
                    } else {
                        Per.NH4 = Total_PPM2 / T_feed[T_feed.GetLength(0) - 1, 0] * (AdjFeed.NH4) / Beta * IonPass.NH4;
                    }

                    // This mass balance gives the concentrate from adjusted feed, permeate and
                    // recovery. With AdjFeed 100, Per 2 and TotalRec 75: (100 - 2 × 0.75) / 0.25 =
                    // 98.5 / 0.25 = 394.
                    Conc.NH4 = (AdjFeed.NH4 - Per.NH4 * TotalRec / 100) / (1 - TotalRec / 100);
                }

                Feed.Na = ppm.Na;
                if (Feed.Na == 0) {
                    AdjFeed.Na = 0;
                    Per.Na = 0;
                    Conc.Na = 0;
                } else {
                    // Beyond the zero test, the adjusted value for this and most following ions
                    // comes only from CB2; ppm decides just whether the ion is computed at all.
                    AdjFeed.Na = CB2.Na;
                    // The permeate scales the adjusted feed by Total_PPM2 over the first column of
                    // T_feed's last row, divides by Beta, and multiplies by the ion's passage.
                    // With Total_PPM2 50, T_feed 1000, AdjFeed 400, Beta 1.2 and IonPass 1: 0.05 ×
                    // 400 / 1.2 ≈ 16.67.
                    Per.Na = Total_PPM2 / T_feed[T_feed.GetLength(0) - 1, 0] * (AdjFeed.Na) / Beta * IonPass.Na;
                    Conc.Na = (AdjFeed.Na - Per.Na * TotalRec / 100) / (1 - TotalRec / 100);
                }

                Feed.K = ppm.K;
                if (Feed.K == 0) {
                    AdjFeed.K = 0;
                    Per.K = 0;
                    Conc.K = 0;
                } else {
                    AdjFeed.K = CB2.K;
                    Per.K = Total_PPM2 / T_feed[T_feed.GetLength(0) - 1, 0] * (AdjFeed.K) / Beta * IonPass.K;
                    Conc.K = (AdjFeed.K - Per.K * TotalRec / 100) / (1 - TotalRec / 100);
                }

                Feed.Mg = ppm.Mg;
                if (Feed.Mg == 0) {
                    AdjFeed.Mg = 0;
                    Per.Mg = 0;
                    Conc.Mg = 0;
                } else {
                    AdjFeed.Mg = CB2.Mg;
                    Per.Mg = Total_PPM2 / T_feed[T_feed.GetLength(0) - 1, 0] * (AdjFeed.Mg) / Beta * IonPass.Mg;
                    Conc.Mg = (AdjFeed.Mg - Per.Mg * TotalRec / 100) / (1 - TotalRec / 100);
                }

                Feed.Ca = ppm.Ca;
                if (Feed.Ca == 0) {
                    AdjFeed.Ca = 0;
                    Per.Ca = 0;
                    Conc.Ca = 0;
                } else {
                    AdjFeed.Ca = CB2.Ca;
                    Per.Ca = Total_PPM2 / T_feed[T_feed.GetLength(0) - 1, 0] * (AdjFeed.Ca) / Beta * IonPass.Ca;
                    Conc.Ca = (AdjFeed.Ca - Per.Ca * TotalRec / 100) / (1 - TotalRec / 100);
                }

                Feed.Sr = ppm.Sr;
                if (Feed.Sr == 0) {
                    AdjFeed.Sr = 0;
                    Per.Sr = 0;
                    Conc.Sr = 0;
                } else {
                    AdjFeed.Sr = CB2.Sr;
                    Per.Sr = Total_PPM2 / T_feed[T_feed.GetLength(0) - 1, 0] * (AdjFeed.Sr) / Beta * IonPass.Sr;
                    Conc.Sr = (AdjFeed.Sr - Per.Sr * TotalRec / 100) / (1 - TotalRec / 100);
                }

                Feed.Ba = ppm.Ba;
                if (Feed.Ba == 0) {
                    AdjFeed.Ba = 0;
                    Per.Ba = 0;
                    Conc.Ba = 0;
                } else {
                    AdjFeed.Ba = CB2.Ba;
                    Per.Ba = Total_PPM2 / T_feed[T_feed.GetLength(0) - 1, 0] * AdjFeed.Ba / Beta * IonPass.Ba;
                    Conc.Ba = (AdjFeed.Ba - Per.Ba * TotalRec / 100) / (1 - TotalRec / 100);
                }

                Feed.Fe = ppm.Fe;
                if (Feed.Fe == 0) {
                    AdjFeed.Fe = 0;
                    Per.Fe = 0;
                    Conc.Fe = 0;
                } else {
                    AdjFeed.Fe = CB2.Fe;
                    // Fe takes no passage scaling: its permeate is simply the final value of
                    // Total_Fe. The concentrate still uses the same recovery balance.
                    Per.Fe = Total_Fe.Last<double>();
                    Conc.Fe = (AdjFeed.Fe - Per.Fe * TotalRec / 100) / (1 - TotalRec / 100);
                }

                Feed.F = ppm.F;
                if (Feed.F == 0) {
                    AdjFeed.F = 0;
                    Per.F = 0;
                    Conc.F = 0;
                } else {
                    AdjFeed.F = CB2.F;
                    Per.F = Total_PPM2 / T_feed[T_feed.GetLength(0) - 1, 0] * (AdjFeed.F) / Beta * IonPass.F;
                    Conc.F = (AdjFeed.F - Per.F * TotalRec / 100) / (1 - TotalRec / 100);
                }

                Feed.Cl = ppm.Cl;
                if (Feed.Cl == 0) {
                    AdjFeed.Cl = 0;
                    Per.Cl = 0;
                    Conc.Cl = 0;
                } else {
                    AdjFeed.Cl = CB2.Cl;
                    Per.Cl = Total_PPM2 / T_feed[T_feed.GetLength(0) - 1, 0] * (AdjFeed.Cl) / Beta * IonPass.Cl;
                    Conc.Cl = (AdjFeed.Cl - Per.Cl * TotalRec / 100) / (1 - TotalRec / 100);
                    if (Conc.Cl < 0) {
                        Console.WriteLine("Log values here");
                    }
                }
                Feed.SO4 = ppm.SO4;
                if (Feed.SO4 == 0) {
                    AdjFeed.SO4 = 0;
                    Per.SO4 = 0;
                    Conc.SO4 = 0;
                } else {
                    AdjFeed.SO4 = CB2.SO4;
                    Per.SO4 = Total_PPM2 / T_feed[T_feed.GetLength(0) - 1, 0] * (AdjFeed.SO4) / Beta * IonPass.SO4;
                    Conc.SO4 = (AdjFeed.SO4 - Per.SO4 * TotalRec / 100) / (1 - TotalRec / 100);
                }

                Feed.NO3 = ppm.NO3;
                if (Feed.NO3 == 0) {
                    AdjFeed.NO3 = 0;
                    Per.NO3 = 0;
                    Conc.NO3 = 0;
                } else {
                    AdjFeed.NO3 = CB2.NO3;
                    Per.NO3 = Total_PPM2 / T_feed[T_feed.GetLength(0) - 1, 0] * (AdjFeed.NO3) / Beta * IonPass.NO3;
                    Conc.NO3 = (AdjFeed.NO3 - Per.NO3 * TotalRec / 100) / (1 - TotalRec / 100);
                }

                Feed.Br = ppm.Br;
                if (Feed.Br == 0) {
                    AdjFeed.Br = 0;
                    Per.Br = 0;
                    Conc.Br = 0;
                } else {
                    AdjFeed.Br = CB2.Br;
                    Per.Br = Total_PPM2 / T_feed[T_feed.GetLength(0) - 1, 0] * (AdjFeed.Br) / Beta * IonPass.Cl;
                    Conc.Br = (AdjFeed.Br - Per.Br * TotalRec / 100) / (1 - TotalRec / 100);
                }

                Feed.CO3 = ppm.CO3;
                // The carbonate branch is skipped only when both CO3 and HCO3 read zero. HCO3 is
                // read from ppm here, since Feed.HCO3 is only assigned further down.
                if (Feed.CO3 == 0 && ppm.HCO3 == 0) {
                    AdjFeed.CO3 = 0;
                    Per.CO3 = 0;
                    Conc.CO3 = 0;
                } else {
                    // If CO3 is zero while HCO3 is not, this branch still runs, and CO3 takes
                    // whatever CB2.CO3 holds.
                    AdjFeed.CO3 = CB2.CO3;
                    Per.CO3 = Total_PPM2 / T_feed[T_feed.GetLength(0) - 1, 0] * (AdjFeed.CO3) / Beta * IonPass.CO3;
                    Conc.CO3 = (AdjFeed.CO3 - Per.CO3 * TotalRec / 100) / (1 - TotalRec / 100);
                }

                Feed.HCO3 = ppm.HCO3;
                if (Feed.HCO3 == 0) {
                    AdjFeed.HCO3 = 0;
                    Per.HCO3 = 0;
                    Conc.HCO3 = 0;
                } else {
                    AdjFeed.HCO3 = CB2.HCO3;
                    Per.HCO3 = Total_PPM2 / T_feed[T_feed.GetLength(0) - 1, 0] * (AdjFeed.HCO3) / Beta * IonPass.HCO3;
                    Conc.HCO3 = (AdjFeed.HCO3 - Per.HCO3 * TotalRec / 100) / (1 - TotalRec / 100);
                    // With logvalues set, the HCO3 inputs and results are appended as text to a
                    // daily log file after they are computed.
                    if (logvalues) {
                        // The file sits in an ErrorLog folder under the application base directory
                        // and is named by the current date, so calls on one day share a file. The
                        // folder must already exist, since StreamWriter does not create
                        // directories.
                        String path1 = AppDomain.CurrentDomain.BaseDirectory + "\\ErrorLog\\";
                        String path = String.Format("{0}{1:yyyyMMdd}.txt", path1 ?? "", DateTime.Now);
                        StreamWriter textFile = null;
                        // A new file is created on first use, and later calls append to it.
                        if (!File.Exists(path))
                            textFile = new StreamWriter(path, false);
                        else
                            textFile = new StreamWriter(path, true);
                        // Each formula is written as literal text next to the values it used, so
                        // the logged numbers can be checked by hand.
                        textFile.WriteLine("******************");
                        textFile.WriteLine("HCO3 in ion_calculation2");
                        textFile.WriteLine("AdjFeed.HCO3 = CB2.HCO3;");
                        textFile.WriteLine("CB2.HCO3 = " + CB2.HCO3.ToString());
                        textFile.WriteLine("AdjFeed.HCO3 = " + AdjFeed.HCO3.ToString());
                        textFile.WriteLine(" Per.HCO3 = (Total_PPM2 / T_feed[T_feed.GetLength(0) - 1, 0] * (AdjFeed.HCO3) / Beta * IonPass.HCO3);");
                        textFile.WriteLine("Total_PPM2 =" + Total_PPM2.ToString());
                        textFile.WriteLine("T_feed[T_feed.GetLength(0) - 1, 0] =" + T_feed[T_feed.GetLength(0) - 1, 0].ToString());
                        textFile.WriteLine("AdjFeed.HCO3 =" + AdjFeed.HCO3.ToString());
                        textFile.WriteLine("Beta =" + Beta.ToString());
                        textFile.WriteLine("IonPass.HCO3 =" + IonPass.HCO3.ToString());
                        textFile.WriteLine("Per.HCO3 =" + Per.HCO3.ToString());
                        textFile.WriteLine("Conc.HCO3 = (AdjFeed.HCO3 - Per.HCO3 * TotalRec / 100) / (1 - TotalRec / 100);");
                        textFile.WriteLine("Conc.HCO3 =" + Conc.HCO3.ToString());
                        textFile.WriteLine("******************");
                        textFile.Flush();
                        textFile.Close();
                    }
                }

                Feed.B = ppm.B;
                if (Feed.B == 0) {
                    AdjFeed.B = 0;
                    Per.B = 0;
                    Conc.B = 0;
                } else {
                    // Boron is adjusted like NH4, from ppm plus CB2 minus pHppm.
                    AdjFeed.B = ppm.B + CB2.B - pHppm.B;
                    Console.WriteLine("AdjFeed.B(" + AdjFeed.B.ToString() + ") = CB2.B(" + CB2.B.ToString() + ") + Uncharged.BOH3(" + Uncharged.BOH3 + ");");
                    // The uncharged BOH3 is subtracted before scaling. The final Total_Boron3
                    // value is then added on as a separate permeate part, unlike NH4, where the
                    // uncharged amount itself is added back.
                    Per.B = Total_PPM2 / T_feed[T_feed.GetLength(0) - 1, 0] * ((AdjFeed.B) - Uncharged.BOH3) / Beta * IonPass.B + Total_Boron3.Last<double>();
                    Conc.B = (AdjFeed.B - Per.B * TotalRec / 100) / (1 - TotalRec / 100);
                }

                Feed.PO4 = ppm.PO4;
                if (Feed.PO4 == 0) {
                    AdjFeed.PO4 = 0;
                    Per.PO4 = 0;
                    Conc.PO4 = 0;
                } else {
                    AdjFeed.PO4 = CB2.PO4;
                    // Like Fe, the PO4 permeate is the last Total_PO4 entry, with no passage
                    // scaling.
                    Per.PO4 = Total_PO4.Last<double>();
                    Conc.PO4 = (AdjFeed.PO4 - Per.PO4 * TotalRec / 100) / (1 - TotalRec / 100);
                }

                Feed.SiO2 = ppm.SiO2;
                if (Feed.SiO2 == 0) {
                    AdjFeed.SiO2 = 0;
                    Per.SiO2 = 0;
                    Conc.SiO2 = 0;
                } else {
                    AdjFeed.SiO2 = CB2.SiO2;
                    // The SiO2 permeate is likewise the last Total_SiO2 entry.
                    Per.SiO2 = Total_SiO2.Last<double>();
                    Conc.SiO2 = (AdjFeed.SiO2 - Per.SiO2 * TotalRec / 100) / (1 - TotalRec / 100);
                }

                // The TDS totals are rebuilt from the eighteen ion fields after every ion has been
                // set, so they must stay after the per-ion blocks.
                CB2.TDS = CB2.NH4 + CB2.Na + CB2.K + CB2.Mg + CB2.Ca + CB2.Sr + CB2.Ba + CB2.Fe + CB2.F + CB2.Cl + CB2.SO4 + CB2.NO3 + CB2.Br + CB2.CO3 + CB2.HCO3 + CB2.B + CB2.PO4 + CB2.SiO2;
                // Only the adjusted-feed total adds the uncharged NH3, CO2 and BOH3; the
                // concentrate and permeate totals sum the ion fields alone.
                AdjFeed.TDS = AdjFeed.NH4 + AdjFeed.Na + AdjFeed.K + AdjFeed.Mg + AdjFeed.Ca + AdjFeed.Sr + AdjFeed.Ba + AdjFeed.Fe + AdjFeed.F + AdjFeed.Cl + AdjFeed.SO4 + AdjFeed.NO3 + AdjFeed.Br + AdjFeed.CO3 + AdjFeed.HCO3 + AdjFeed.B + AdjFeed.PO4 + AdjFeed.SiO2 + Uncharged.NH3 + Uncharged.CO2 + Uncharged.BOH3;
                Conc.TDS = Conc.NH4 + Conc.Na + Conc.K + Conc.Mg + Conc.Ca + Conc.Sr + Conc.Ba + Conc.Fe + Conc.F + Conc.Cl + Conc.SO4 + Conc.NO3 + Conc.Br + Conc.CO3 + Conc.HCO3 + Conc.B + Conc.PO4 + Conc.SiO2;
                Per.TDS = Per.NH4 + Per.Na + Per.K + Per.Mg + Per.Ca + Per.Sr + Per.Ba + Per.Fe + Per.F + Per.Cl + Per.SO4 + Per.NO3 + Per.Br + Per.CO3 + Per.HCO3 + Per.B + Per.PO4 + Per.SiO2;
            } else {
                // In this model only Na and Cl carry values, and every other ion is forced to zero
                // in all four compositions, whatever ppm holds.
                Feed.NH4 = 0;
                AdjFeed.NH4 = 0;
                Per.NH4 = 0;
                Conc.NH4 = 0;
                Feed.Na = ppm.Na;
                AdjFeed.Na = CB2.Na;
                // The whole Total_PPM2 is split between Na and Cl by formula weight, without the
                // T_feed, Beta or passage scaling. With FW.Na 22.99 and FW.Cl 35.45, Na gets 22.99
                // / 58.44 ≈ 39.3% of the total.
                Per.Na = Total_PPM2 * (FW.Na) / (FW.Na + FW.Cl);
                Conc.Na = (AdjFeed.Na - Per.Na * TotalRec / 100) / (1 - TotalRec / 100);
                Feed.K = 0;
                AdjFeed.K = 0;
                Per.K = 0;
                Conc.K = 0;
                Feed.Mg = 0;
                AdjFeed.Mg = 0;
                Per.Mg = 0;
                Conc.Mg = 0;
                Feed.Ca = 0;
                AdjFeed.Ca = 0;
                Per.Ca = 0;
                Conc.Ca = 0;
                Feed.Sr = 0;
                AdjFeed.Sr = 0;
                Per.Sr = 0;
                Conc.Sr = 0;
                Feed.Ba = 0;
                AdjFeed.Ba = 0;
                Per.Ba = 0;
                Conc.Ba = 0;
                Feed.Fe = 0;
                AdjFeed.Fe = 0;
                Per.Fe = 0;
                Conc.Fe = 0;
                Feed.F = 0;
                AdjFeed.F = 0;
                Per.F = 0;
                Conc.F = 0;
                Feed.Cl = ppm.Cl;
                AdjFeed.Cl = CB2.Cl;
                // Cl receives the rest of the split, so Per.Na and Per.Cl always add back to
                // Total_PPM2; with the weights above, that is ≈ 60.7%.
                Per.Cl = Total_PPM2 * (FW.Cl) / (FW.Na + FW.Cl);
                Conc.Cl = (AdjFeed.Cl - Per.Cl * TotalRec / 100) / (1 - TotalRec / 100);
                Feed.SO4 = 0;
                AdjFeed.SO4 = 0;
                Per.SO4 = 0;
                Conc.SO4 = 0;
                Feed.NO3 = 0;
                AdjFeed.NO3 = 0;
                Per.NO3 = 0;
                Conc.NO3 = 0;
                Feed.Br = 0;
                AdjFeed.Br = 0;
                Per.Br = 0;
                Conc.Br = 0;
                Feed.CO3 = 0;
                AdjFeed.CO3 = 0;
                Per.CO3 = 0;
                Conc.CO3 = 0;
                Feed.HCO3 = 0;
                AdjFeed.HCO3 = 0;
                Per.HCO3 = 0;
                Conc.HCO3 = 0;
                Feed.B = 0;
                AdjFeed.B = 0;
                Per.B = 0;
                Conc.B = 0;
                Feed.PO4 = 0;
                AdjFeed.PO4 = 0;
                Per.PO4 = 0;
                Conc.PO4 = 0;
                Feed.SiO2 = 0;
                AdjFeed.SiO2 = 0;
                Per.SiO2 = 0;
                Conc.SiO2 = 0;
                // This is the same set of sums as the first branch. Most terms are zero here, so
                // the totals reduce to Na and Cl, plus the uncharged species in AdjFeed.TDS.
                CB2.TDS = CB2.NH4 + CB2.Na + CB2.K + CB2.Mg + CB2.Ca + CB2.Sr + CB2.Ba + CB2.Fe + CB2.F + CB2.Cl + CB2.SO4 + CB2.NO3 + CB2.Br + CB2.CO3 + CB2.HCO3 + CB2.B + CB2.PO4 + CB2.SiO2;
                AdjFeed.TDS = AdjFeed.NH4 + AdjFeed.Na + AdjFeed.K + AdjFeed.Mg + AdjFeed.Ca + AdjFeed.Sr + AdjFeed.Ba + AdjFeed.Fe + AdjFeed.F + AdjFeed.Cl + AdjFeed.SO4 + AdjFeed.NO3 + AdjFeed.Br + AdjFeed.CO3 + AdjFeed.HCO3 + AdjFeed.B + AdjFeed.PO4 + AdjFeed.SiO2 + Uncharged.NH3 + Uncharged.CO2 + Uncharged.BOH3;
                Conc.TDS = Conc.NH4 + Conc.Na + Conc.K + Conc.Mg + Conc.Ca + Conc.Sr + Conc.Ba + Conc.Fe + Conc.F + Conc.Cl + Conc.SO4 + Conc.NO3 + Conc.Br + Conc.CO3 + Conc.HCO3 + Conc.B + Conc.PO4 + Conc.SiO2;
                Per.TDS = Per.NH4 + Per.Na + Per.K + Per.Mg + Per.Ca + Per.Sr + Per.Ba + Per.Fe + Per.F + Per.Cl + Per.SO4 + Per.NO3 + Per.Br + Per.CO3 + Per.HCO3 + Per.B + Per.PO4 + Per.SiO2;
            }

            // This runs after either branch, so AdjFeed is printed for every call, whatever the
            // value of ion.
            Console.WriteLine("AdjFeed====(Ion_calculation2)=======================");
            Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(AdjFeed)));
            Console.WriteLine("AdjFeed===========================END");
        }
    }
}

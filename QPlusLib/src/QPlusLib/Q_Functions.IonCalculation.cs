/*
 * Splits a water analysis into adjusted feed, permeate and concentrate values, ion by ion, where
 * TotalRec percent of the feed leaves as permeate. All eighteen ions follow one pattern. The raw
 * ppm value is copied into Feed, and a zero raw value forces the other three streams to zero.
 * Otherwise the adjusted value comes from CB2, permeate comes from a passage formula or a
 * precomputed profile array, and concentrate comes from a recovery mass balance. Totals are summed
 * only after every ion is done.
 */
namespace QPlusLib
{
    public static partial class Q_Functions
    {
        /// <summary>
        /// Feed, AdjFeed, Conc and Per are written through ref so the caller sees the results. The
        /// formula reads the first column of the last row of T_feed, and the boron, Fe, PO4 and
        /// SiO2 arrays are read only at their last element, so an empty array throws
        /// IndexOutOfRangeException once a matching ion is nonzero.
        /// </summary>
        public static void Ion_calculation(ref _Feed Feed, ref _AdjFeed AdjFeed, ref _Ioncomposition Conc, ref PermeateProfile Per,
            _Ioncomposition ppm, _Ioncomposition CB2, double Total_PPM2, double[,] T_feed, double Beta, _IonPass IonPass, double TotalRec,
            _Uncharged Uncharged, double[] Total_Boron3, double[] Total_Fe, double[] Total_PO4, double[] Total_SiO2)
        {
            //Calc
            Feed.NH4 = ppm.NH4;
            // This is exact equality on doubles: a tiny nonzero or negative ppm takes the
            // calculated branch, and only an exact 0 zeroes the derived streams whatever CB2
            // holds.
            if (Feed.NH4 == 0)
            {
                AdjFeed.NH4 = 0;
                Per.NH4 = 0;
                Conc.NH4 = 0;
            }
            else
            {
                Feed.NH4 = ppm.NH4;
                AdjFeed.NH4 = CB2.NH4;
                if (Uncharged.NH3 > 0)
                {
                    // Uncharged NH3 is added to permeate in full and only the remainder is scaled.
                    // For example, with NH3 2, AdjFeed.NH4 20, Total_PPM2 over the last T_feed
                    // value 0.025, Beta 1 and passage 0.5, this gives 2 + 0.025 * 18 * 0.5 =
                    // 2.225.
                    Per.NH4 = Uncharged.NH3 + (Total_PPM2 / T_feed[(T_feed.GetLength(0) - 1), 0]) * (AdjFeed.NH4 - Uncharged.NH3) / Beta * IonPass.NH4;
                }
                else
                {
                    Per.NH4 = Total_PPM2 / T_feed[(T_feed.GetLength(0) - 1), 0] * AdjFeed.NH4 / Beta * IonPass.NH4;
                }
                // Concentrate solves AdjFeed = R * Per + (1 - R) * Conc with R = TotalRec / 100.
                // At TotalRec 100 the divisor is zero and the double result becomes infinity or
                // NaN rather than an exception. Every ion below repeats this step.
                Conc.NH4 = (AdjFeed.NH4 - Per.NH4 * TotalRec / 100) / (1 - TotalRec / 100);
            }

            Feed.Na = ppm.Na;
            if (Feed.Na == 0)
            {
                AdjFeed.Na = 0;
                Per.Na = 0;
                Conc.Na = 0;
            }
            else
            {
                AdjFeed.Na = CB2.Na;
                // Operations run left to right. With Total_PPM2 50, last T_feed value 2000,
                // AdjFeed.Na 400, Beta 1.1 and passage 1, permeate is 0.025 * 400 / 1.1 = 9.09,
                // and at TotalRec 75 concentrate is (400 - 6.82) / 0.25 = 1572.7.
                Per.Na = Total_PPM2 / T_feed[(T_feed.GetLength(0) - 1), 0] * AdjFeed.Na / Beta * IonPass.Na;
                Conc.Na = (AdjFeed.Na - Per.Na * TotalRec / 100) / (1 - TotalRec / 100);
            }

            Feed.K = ppm.K;
            if (Feed.K == 0)
            {
                AdjFeed.K = 0;
                Per.K = 0;
                Conc.K = 0;
            }
            else
            {
                AdjFeed.K = CB2.K;
                Per.K = Total_PPM2 / T_feed[(T_feed.GetLength(0) - 1), 0] * AdjFeed.K / Beta * IonPass.K;
                Conc.K = (AdjFeed.K - Per.K * TotalRec / 100) / (1 - TotalRec / 100);
            }

            Feed.Mg = ppm.Mg;
            if (Feed.Mg == 0)
            {
                AdjFeed.Mg = 0;
                Per.Mg = 0;
                Conc.Mg = 0;
            }
            else
            {
                AdjFeed.Mg = CB2.Mg;
                Per.Mg = Total_PPM2 / T_feed[(T_feed.GetLength(0) - 1), 0] * AdjFeed.Mg / Beta * IonPass.Mg;
                Conc.Mg = (AdjFeed.Mg - Per.Mg * TotalRec / 100) / (1 - TotalRec / 100);
            }

            Feed.Ca = ppm.Ca;
            if (Feed.Ca == 0)
            {
                AdjFeed.Ca = 0;
                Per.Ca = 0;
                Conc.Ca = 0;
            }
            else
            {
                AdjFeed.Ca = CB2.Ca;
                Per.Ca = Total_PPM2 / T_feed[(T_feed.GetLength(0) - 1), 0] * AdjFeed.Ca / Beta * IonPass.Ca;
                Conc.Ca = (AdjFeed.Ca - Per.Ca * TotalRec / 100) / (1 - TotalRec / 100);
            }

            Feed.Sr = ppm.Sr;
            if (Feed.Sr == 0)
            {
                AdjFeed.Sr = 0;
                Per.Sr = 0;
                Conc.Sr = 0;
            }
            else
            {
                AdjFeed.Sr = CB2.Sr;
                Per.Sr = Total_PPM2 / T_feed[(T_feed.GetLength(0) - 1), 0] * AdjFeed.Sr / Beta * IonPass.Sr;
                Conc.Sr = (AdjFeed.Sr - Per.Sr * TotalRec / 100) / (1 - TotalRec / 100);
            }

            Feed.Ba = ppm.Ba;
            if (Feed.Ba == 0)
            {
                AdjFeed.Ba = 0;
                Per.Ba = 0;
                Conc.Ba = 0;
            }
            else
            {
                AdjFeed.Ba = CB2.Ba;
                Per.Ba = Total_PPM2 / T_feed[(T_feed.GetLength(0) - 1), 0] * AdjFeed.Ba / Beta * IonPass.Ba;
                Conc.Ba = (AdjFeed.Ba - Per.Ba * TotalRec / 100) / (1 - TotalRec / 100);
            }

            Feed.Fe = ppm.Fe;
            if (Feed.Fe == 0)
            {
                AdjFeed.Fe = 0;
                Per.Fe = 0;
                Conc.Fe = 0;
            }
            else
            {
                AdjFeed.Fe = CB2.Fe;
                // Fe permeate skips the passage scaling; it is taken directly from the last entry
                // of Total_Fe, and only the concentrate balance is computed here.
                Per.Fe = Total_Fe[(Total_Fe.Length - 1)];
                Conc.Fe = (AdjFeed.Fe - Per.Fe * TotalRec / 100) / (1 - TotalRec / 100);
            }

            Feed.F = ppm.F;
            if (Feed.F == 0)
            {
                AdjFeed.F = 0;
                Per.F = 0;
                Conc.F = 0;
            }
            else
            {
                AdjFeed.F = CB2.F;
                Per.F = Total_PPM2 / T_feed[(T_feed.GetLength(0) - 1), 0] * AdjFeed.F / Beta * IonPass.F;
                Conc.F = (AdjFeed.F - Per.F * TotalRec / 100) / (1 - TotalRec / 100);
            }
            Feed.Cl = ppm.Cl;
            if (Feed.Cl == 0)
            {
                AdjFeed.Cl = 0;
                Per.Cl = 0;
                Conc.Cl = 0;
            }
            else
            {
                AdjFeed.Cl = CB2.Cl;
                Per.Cl = Total_PPM2 / T_feed[(T_feed.GetLength(0) - 1), 0] * AdjFeed.Cl / Beta * IonPass.Cl;
                Conc.Cl = (AdjFeed.Cl - Per.Cl * TotalRec / 100) / (1 - TotalRec / 100);
            }

            Feed.SO4 = ppm.SO4;
            if (Feed.SO4 == 0)
            {
                AdjFeed.SO4 = 0;
                Per.SO4 = 0;
                Conc.SO4 = 0;
            }
            else
            {
                AdjFeed.SO4 = CB2.SO4;
                Per.SO4 = Total_PPM2 / T_feed[(T_feed.GetLength(0) - 1), 0] * AdjFeed.SO4 / Beta * IonPass.SO4;
                Conc.SO4 = (AdjFeed.SO4 - Per.SO4 * TotalRec / 100) / (1 - TotalRec / 100);
            }

            Feed.NO3 = ppm.NO3;
            if (Feed.NO3 == 0)
            {
                AdjFeed.NO3 = 0;
                Per.NO3 = 0;
                Conc.NO3 = 0;
            }
            else
            {
                AdjFeed.NO3 = CB2.NO3;
                Per.NO3 = Total_PPM2 / T_feed[(T_feed.GetLength(0) - 1), 0] * AdjFeed.NO3 / Beta * IonPass.NO3;
                Conc.NO3 = (AdjFeed.NO3 - Per.NO3 * TotalRec / 100) / (1 - TotalRec / 100);
            }

            Feed.Br = ppm.Br;
            if (Feed.Br == 0)
            {
                AdjFeed.Br = 0;
                Per.Br = 0;
                Conc.Br = 0;
            }
            else
            {
                AdjFeed.Br = CB2.Br;
                Per.Br = Total_PPM2 / T_feed[(T_feed.GetLength(0) - 1), 0] * AdjFeed.Br / Beta * IonPass.Cl;
                Conc.Br = (AdjFeed.Br - Per.Br * TotalRec / 100) / (1 - TotalRec / 100);
            }

            Feed.CO3 = ppm.CO3;
            if (Feed.CO3 == 0)
            {
                AdjFeed.CO3 = 0;
                Per.CO3 = 0;
                Conc.CO3 = 0;
            }
            else
            {
                AdjFeed.CO3 = CB2.CO3;
                Per.CO3 = Total_PPM2 / T_feed[(T_feed.GetLength(0) - 1), 0] * AdjFeed.CO3 / Beta * IonPass.CO3;
                Conc.CO3 = (AdjFeed.CO3 - Per.CO3 * TotalRec / 100) / (1 - TotalRec / 100);
            }

            Feed.HCO3 = ppm.HCO3;
            if (Feed.HCO3 == 0)
            {
                AdjFeed.HCO3 = 0;
                Per.HCO3 = 0;
                Conc.HCO3 = 0;
            }
            else
            {
                AdjFeed.HCO3 = CB2.HCO3;
                Per.HCO3 = Total_PPM2 / T_feed[(T_feed.GetLength(0) - 1), 0] * AdjFeed.HCO3 / Beta * IonPass.HCO3;
                Conc.HCO3 = (AdjFeed.HCO3 - Per.HCO3 * TotalRec / 100) / (1 - TotalRec / 100);
            }

            Feed.B = ppm.B;
            if (Feed.B == 0)
            {
                AdjFeed.B = 0;
                Per.B = 0;
                Conc.B = 0;
            }
            else
            {
                AdjFeed.B = CB2.B;
                // Boron is handled in two parts: AdjFeed.B less Uncharged.BOH3 goes through the
                // usual passage scaling, then the last entry of Total_Boron3 is added on top.
                Per.B = Total_PPM2 / T_feed[(T_feed.GetLength(0) - 1), 0] * (AdjFeed.B - Uncharged.BOH3) / Beta * IonPass.B + Total_Boron3[(Total_Boron3.Length - 1)];
                Conc.B = (AdjFeed.B - Per.B * TotalRec / 100) / (1 - TotalRec / 100);
            }

            Feed.PO4 = ppm.PO4;
            if (Feed.PO4 == 0)
            {
                AdjFeed.PO4 = 0;
                Per.PO4 = 0;
                Conc.PO4 = 0;
            }
            else
            {
                AdjFeed.PO4 = CB2.PO4;
                // Like Fe, PO4 permeate is read from the last entry of Total_PO4 rather than
                // computed.
                Per.PO4 = Total_PO4[(Total_PO4.Length - 1)];
                Conc.PO4 = (AdjFeed.PO4 - Per.PO4 * TotalRec / 100) / (1 - TotalRec / 100);

            }

            Feed.SiO2 = ppm.SiO2;
            if (Feed.SiO2 == 0)
            {
                AdjFeed.SiO2 = 0;
                Per.SiO2 = 0;
                Conc.SiO2 = 0;
            }
            else
            {
                AdjFeed.SiO2 = CB2.SiO2;
                // SiO2 likewise takes its permeate from the last entry of Total_SiO2.
                Per.SiO2 = Total_SiO2[(Total_SiO2.Length - 1)];
                Conc.SiO2 = (AdjFeed.SiO2 - Per.SiO2 * TotalRec / 100) / (1 - TotalRec / 100);

            }
            // TDS totals are plain sums of the eighteen ion fields, taken after all per-ion blocks
            // so each reflects the values just set.
            CB2.TDS = CB2.NH4 + CB2.Na + CB2.K + CB2.Mg + CB2.Ca + CB2.Sr + CB2.Ba + CB2.Fe + CB2.F + CB2.Cl + CB2.SO4 + CB2.NO3 + CB2.Br + CB2.CO3 + CB2.HCO3 + CB2.B + CB2.PO4 + CB2.SiO2;
            // Only the adjusted feed total adds the uncharged NH3, CO2 and BOH3 species; the
            // concentrate and permeate totals count ions alone.
            AdjFeed.TDS = AdjFeed.NH4 + AdjFeed.Na + AdjFeed.K + AdjFeed.Mg + AdjFeed.Ca + AdjFeed.Sr + AdjFeed.Ba + AdjFeed.Fe + AdjFeed.F + AdjFeed.Cl + AdjFeed.SO4 + AdjFeed.NO3 + AdjFeed.Br + AdjFeed.CO3 + AdjFeed.HCO3 + AdjFeed.B + AdjFeed.PO4 + AdjFeed.SiO2 + Uncharged.NH3 + Uncharged.CO2 + Uncharged.BOH3;
            Conc.TDS = Conc.NH4 + Conc.Na + Conc.K + Conc.Mg + Conc.Ca + Conc.Sr + Conc.Ba + Conc.Fe + Conc.F + Conc.Cl + Conc.SO4 + Conc.NO3 + Conc.Br + Conc.CO3 + Conc.HCO3 + Conc.B + Conc.PO4 + Conc.SiO2;
            Per.TDS = Per.NH4 + Per.Na + Per.K + Per.Mg + Per.Ca + Per.Sr + Per.Ba + Per.Fe + Per.F + Per.Cl + Per.SO4 + Per.NO3 + Per.Br + Per.CO3 + Per.HCO3 + Per.B + Per.PO4 + Per.SiO2;
        }
    }
}

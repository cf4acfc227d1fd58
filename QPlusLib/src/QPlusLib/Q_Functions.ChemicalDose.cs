/*
 * Computes a chemical dose for a target pH and an osmotic pressure estimate, both returned through
 * ref parameters. Chemical_Dose logs its inputs to the console, spreads the carbonate total over
 * its three species at the target pH using K1 and K2, and turns the resulting proton demand into a
 * dose of the chosen chemical, which it then splits into its added ions. Osmotic_pressure either
 * sums per-ion terms built from concentrations and formula weights or uses a formula driven by
 * T_feed, then scales the result by temperature. The two methods share no state and each reads
 * only its own arguments.
 */
using System;
using System.Linq;

namespace QPlusLib
{
    static public partial class Q_Functions
    {
        /// <summary>
        /// Results come back only through the ref parameters: pH_old and pH are always rewritten,
        /// while Dosing is written only when pH_Target is above zero and otherwise keeps the
        /// caller's value.
        /// </summary>
        public static void Chemical_Dose(
            ref double Add_Cl, ref double Add_SO4, ref double Add_Na, ref double Add_HCO3, ref double Dosing, ref double pH_old, ref double pH, double pH_Target,
            CarbonateSpeciesFractions MF, PhIonProfileSecond pHppm2, ChargeFactors C, PpmIonProfile M, double K1, double K2, double chemical, double chemical_dosingFactor, FormulaWeights FW, _Uncharged Uncharged, _Ioncomposition CB2
            )
        {
            // This block only writes the inputs to the console and changes none of the ref
            // outputs.
            Console.WriteLine("");
            Console.WriteLine("");
            Console.WriteLine("");
            Console.WriteLine("Chemical_Dose --------------- INPUT ------------------");
            Console.WriteLine(string.Format("pH:{0}", pH));
            Console.WriteLine(string.Format("pH_Target:{0}", pH_Target));
            Console.WriteLine(string.Format("MF ------------"));
            Console.WriteLine(string.Join(Environment.NewLine + "\t",Q_Math.PrintProperties(MF)));
            Console.WriteLine(string.Format("pHppm2 ------------"));
            Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(pHppm2)));
            Console.WriteLine(string.Format("C ------------"));
            Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(C)));
            Console.WriteLine(string.Format("M ------------"));
            Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(M)));
            Console.WriteLine(string.Format("K1:{0}", K1));
            Console.WriteLine(string.Format("K2:{0}", K2));
            Console.WriteLine(string.Format("chemical:{0}", chemical));
            Console.WriteLine(string.Format("chemical_dosingFactor:{0}", chemical_dosingFactor));
            Console.WriteLine(string.Format("FW ------------"));
            Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(FW)));
            Console.WriteLine(string.Format("Uncharged ------------"));
            Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(Uncharged)));
            Console.WriteLine(string.Format("CB2 ------------"));
            Console.WriteLine(string.Join(Environment.NewLine + "\t", Q_Math.PrintProperties(CB2)));
            Console.WriteLine("Chemical_Dose --------------- INPUT  END--------------");
            Console.WriteLine("");
            Console.WriteLine("");
            Console.WriteLine("");

            
            // A pH_Target of 0 keeps the current pH, and any other value, including a negative
            // one, becomes the new pH; pH_old always records the incoming pH.
            if (pH_Target == 0)
            {
                pH_old = pH;
                pH = pH;
            }else
            {
                pH_old = pH;
                pH = pH_Target;
            }

            // Only a positive target reaches the dose calculation; zero or negative targets fall
            // to the else branch, which zeroes the added Cl, SO4 and Na.
            if (pH_Target > 0)
            {


                // Converts pH to hydrogen activity, so pH 7 gives 1e-7 and pH 6 gives 1e-6.
                double H1 = Q_Math.MathPow(10, (-pH_old));
                double H2 = Q_Math.MathPow(10, (-pH_Target));

                // CO3 and HCO3 are profile values divided by their charge factors and by 1000, and
                // CO2 is its fraction of M's combined CO3 and HCO3; their sum Alk is the carbonate
                // total held fixed while the pH moves.
                double CO3 = (pHppm2.CO3 / C.CO3) / 1000;
                double HCO3 = (pHppm2.HCO3 / C.HCO3) / 1000;
                double CO2 = (MF.CO2 * (M.CO3 + M.HCO3));
                double Alk = CO3 + HCO3 + CO2;
                // Weights each species by 0, 1 and 2, so the difference between the before and
                // after weighted sums counts the protons taken up or released.
                double Alk_new = CO3 * 0 + HCO3 * 1 + CO2 * 2;

                // Splits the same total Alk over the three species at H2; the three denominators
                // are the carbonate distribution terms, so CO3_new, HCO3_new and CO2_new add up to
                // Alk.
                double CO3_new = Alk / ((H2 * H2 / (K1 * K2)) + (H2 / K2) + 1);
                double HCO3_new = Alk / ((H2 / K1) + (K2 / H2) + 1);
                double CO2_new = Alk / ((K1 / H2) + (K1 * K2 / (H2 * H2)) + 1);

                double Alk_new3 = CO3_new * 0 + HCO3_new * 1 + CO2_new * 2;

                // Proton demand is the change in free hydrogen plus the change in bound protons;
                // Math.Abs keeps it positive whether the pH is raised or lowered.
                double Acid_H2SO4 = Math.Abs(H1 - H2 + (Alk_new - Alk_new3));

                double mole_Acid;

                // Chemical 1 and 2 take FW.Cl + 1 and 2 + FW.SO4 as the compound weight; any other
                // value, including 0, takes FW.Na + 17.
                if (chemical == 1)
                {
                    mole_Acid = FW.Cl + 1;
                }else if (chemical == 2)
                {
                    mole_Acid = 2 + FW.SO4;
                }else
                {
                    mole_Acid = FW.Na + 17;
                }
                // chemical_dosingFactor is a percentage, so 100 leaves the dose unscaled, and
                // chemical 2 is halved to match the 2 in its weight; for example a demand of 0.001
                // with chemical 1, FW.Cl 35.45 and factor 100 gives 0.001 * 36.45 * 1000 / 1 =
                // 36.45.
                if(chemical == 2)
                {
                    Dosing = Acid_H2SO4 * mole_Acid * 1 * 1000 / (chemical_dosingFactor / 100) / 2;
                }else
                {
                    Dosing = Acid_H2SO4 * mole_Acid * 1 * 1000 / (chemical_dosingFactor / 100);
                }


                // Each branch splits Dosing by mass, giving the ion its formula weight over the
                // compound weight, so 36.45 * 35.45 / 36.45 yields 35.45 of Cl; the other two
                // added ions are set to zero.
                if (chemical == 1)
                {
                    Add_Cl = Dosing * FW.Cl / (FW.Cl + 1);
                    Add_SO4 = 0;
                    Add_Na = 0;
                    Add_HCO3 = Dosing * (1) / (FW.Cl + 1);
                    if (Add_HCO3 > CB2.CO3)
                    {
                        Add_HCO3 = CB2.CO3;
                    }
                    else
                    {
                        Add_HCO3 = Add_HCO3;
                    }

                }else if(chemical == 2)
                {
                    Add_Cl = 0;
                    Add_SO4 = Dosing * FW.SO4 / (2 + FW.SO4);
                    Add_Na = 0;
                    Add_HCO3 = Dosing * (2) / (2 + FW.SO4);
                    if (Add_HCO3 > CB2.CO3)
                    {
                        Add_HCO3 = CB2.CO3;
                    }
                    else
                    {
                        Add_HCO3 = Add_HCO3;
                    }

                }else
                {
                    Add_Cl = 0;
                    Add_SO4 = 0;
                    Add_Na = Dosing * FW.Na / (FW.Na + 17);
                    Add_HCO3 = Dosing * (17) / (FW.Na + 17);
                    if (Add_HCO3 > Uncharged.CO2)
                    {
                        Add_HCO3 = Uncharged.CO2;
                    }
                    else
                    {
                        Add_HCO3 = Add_HCO3;
                    }
                }
            }
            else
            {
                Add_Cl = 0;
                Add_SO4 = 0;
                Add_Na = 0;
            }

            Add_HCO3 = 0;
        }
        /// <summary>
        /// Writes only T_OP; ion equal to 2 selects the per-ion sum, and any other value selects
        /// the T_feed formula.
        /// </summary>
        public static void Osmotic_pressure(ref double T_OP, _Ioncomposition CB2, FormulaWeights FW, double ion, double T_feed, double T, bool isNF9Element = false)
        {
            // A local struct of per-ion factors, assigned field by field; each factor multiplies
            // that ion's molar amount.
            _Dow_Fix Dow_Fix;

            Dow_Fix.NH4 = 326.5;
            Dow_Fix.Na = 332.773904;
            Dow_Fix.K = 329.4;
            Dow_Fix.Mg = 172.3;
            Dow_Fix.Ca = 173.4;
            Dow_Fix.Sr = 181;
            Dow_Fix.Ba = 188.9;
            Dow_Fix.Fe = 180;
            Dow_Fix.F = 335.1;
            Dow_Fix.Cl = 344.585952;
            Dow_Fix.SO4 = 204.6;
            Dow_Fix.NO3 = 346.2;
            Dow_Fix.Br = 344.585952;
            Dow_Fix.CO3 = 195.098;
            Dow_Fix.HCO3 = 348.499;
            Dow_Fix.PO4 = 200;
            Dow_Fix.SiO2 = 575;

            // The isNF9Element flag replaces only the Mg and SO4 factors, and all other factors
            // stay the same.
            if (isNF9Element)
            {
                Dow_Fix.Mg = 279.3;
                Dow_Fix.SO4 = 264.6;
            }

            // Osmotic_pressure 
            OperatingPointIons OP;
            // Each term is the concentration divided by the formula weight, times the ion's
            // factor, divided by 1000.
            OP.NH4 = (CB2.NH4 / FW.NH4) * Dow_Fix.NH4 / 1000;
            OP.Na = (CB2.Na / FW.Na) * Dow_Fix.Na / 1000;
            OP.K = (CB2.K / FW.K) * Dow_Fix.K / 1000;
            OP.Mg = (CB2.Mg / FW.Mg) * Dow_Fix.Mg / 1000;
            OP.Ca = (CB2.Ca / FW.Ca) * Dow_Fix.Ca / 1000;
            OP.Sr = (CB2.Sr / FW.Sr) * Dow_Fix.Sr / 1000;
            OP.Ba = (CB2.Ba / FW.Ba) * Dow_Fix.Ba / 1000;
            OP.Fe = (CB2.Fe / FW.Fe) * Dow_Fix.Fe / 1000;
            OP.F = (CB2.F / FW.F) * Dow_Fix.F / 1000;
            OP.Cl = (CB2.Cl / FW.Cl) * Dow_Fix.Cl / 1000;
            OP.SO4 = (CB2.SO4 / FW.SO4) * Dow_Fix.SO4 / 1000;
            OP.NO3 = (CB2.NO3 / FW.NO3) * Dow_Fix.NO3 / 1000;
            OP.Br = (CB2.Br / FW.Br) * Dow_Fix.Br / 1000;
            OP.CO3 = (CB2.CO3 / FW.CO3) * Dow_Fix.CO3 / 1000;
            OP.HCO3 = (CB2.HCO3 / FW.HCO3) * Dow_Fix.HCO3 / 1000;
            OP.PO4 = (CB2.PO4 / FW.PO4) * Dow_Fix.PO4 / 1000;
            OP.SiO2 = (CB2.SiO2 / FW.SiO2) * Dow_Fix.SiO2 / 1000;

            // The sum is scaled by (273 + T) / 298, so T = 25 leaves it unchanged and T = 35
            // multiplies it by 308 / 298, about 1.034.
            if (ion == 2)
            {
                T_OP = (OP.NH4 + OP.Na + OP.K + OP.Mg + OP.Ca + OP.Sr + OP.Ba + OP.Fe + OP.F + OP.Cl + OP.SO4 + OP.NO3 + OP.Br + OP.CO3 + OP.HCO3 + OP.PO4 + OP.SiO2) / 298 * (273 + T);

            }        
            else
            {
                // This path ignores CB2 and the per-ion terms, and the result grows in proportion
                // to T_feed and to (273 + T).
                T_OP = 1.8 * (T_feed / 55850) * 0.0821 * ((273 + T) * 14.7);
            }

           

        }
 
    }
}

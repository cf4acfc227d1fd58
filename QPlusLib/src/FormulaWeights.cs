/*
 * A serializable struct of 22 doubles: the 18 ion names NH4 to SiO2, then CO2, NH3, BOH4 and BOH3.
 * All start at zero and are passed by value.
 */
using System;

[Serializable]
public struct FormulaWeights
{
    public double NH4;
    public double Na;
    public double K;
    public double Mg;
    public double Ca;
    public double Sr;
    public double Ba;
    public double Fe;
    public double F;
    public double Cl;
    public double SO4;
    public double NO3;
    public double Br;
    public double CO3;
    public double HCO3;
    public double B;
    public double PO4;
    public double SiO2;
    public double CO2;
    public double NH3;
    public double BOH4;
    public double BOH3;
}

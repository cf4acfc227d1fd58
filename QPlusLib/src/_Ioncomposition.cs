/*
 * Twenty-two doubles in a serializable struct: the ion names NH4 through SiO2, then CO2, pH, pH2
 * and TDS. Every one is zero in a default instance.
 */
using System;

[Serializable]
public struct _Ioncomposition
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
    public double pH;
    public double pH2;
    public double TDS;
}

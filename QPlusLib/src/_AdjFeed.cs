/*
 * A serializable struct of 21 doubles: one per ion name from NH4 to SiO2, then CO2, pH and TDS. It
 * is copied by value and is all zero by default.
 */
using System;

[Serializable]
public struct _AdjFeed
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
    public double TDS;
}

/*
 * A serializable struct of 17 doubles, one per ion name from NH4 to PO4, with no SiO2 field. A
 * default value holds zeros.
 */
using System;

[Serializable]
public struct ChargeBalance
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
}

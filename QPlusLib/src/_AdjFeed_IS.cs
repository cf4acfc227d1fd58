/*
 * Seventeen doubles, one per ion name from NH4 through PO4 with no SiO2, kept in a serializable
 * struct that defaults to zeros.
 */
using System;

[Serializable]
public struct _AdjFeed_IS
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

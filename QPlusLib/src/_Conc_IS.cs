/*
 * A serializable struct holding 17 doubles, one per ion name from NH4 to PO4 and none for SiO2.
 * All are zero by default.
 */
using System;

[Serializable]
public struct _Conc_IS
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

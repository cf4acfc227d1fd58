/*
 * A serializable struct of 17 ion-named doubles that has Fe, PO4 and SiO2 but no B field. All are
 * zero by default.
 */
using System;

[Serializable]
public struct _Dow_Fix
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
    public double PO4;
    public double SiO2;
}

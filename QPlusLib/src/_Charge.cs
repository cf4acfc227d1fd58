/*
 * A serializable struct of 17 doubles named for ions, NH4 to PO4, without SiO2. Every field is
 * zero until set.
 */
using System;

[Serializable]
public struct _Charge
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

/*
 * Fourteen ion-named doubles in a serializable struct, with no Fe, Br, PO4 or SiO2 fields.
 */
using System;

[Serializable]
public struct _IonPass 
{
    public double NH4;
    public double Na;
    public double K;
    public double Mg;
    public double Ca;
    public double Sr;
    public double Ba;
    public double F;
    public double Cl;
    public double SO4;
    public double NO3;
    public double CO3;
    public double HCO3;
    public double B;

}

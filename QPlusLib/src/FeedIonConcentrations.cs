/*
 * One double per ion name from NH4 to SiO2. It repeats the salt structs' ion set and adds Fe, PO4
 * and SiO2, and all fields default to zero.
 */
using System;

[Serializable]
public struct FeedIonConcentrations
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
}

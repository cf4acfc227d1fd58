/*
 * Plain serializable record of doubles for one salt, with no methods; a default instance has every
 * field at zero.
 */
using System;

[Serializable]
public struct PotassiumNitrateSalt
{
    public double Fraction;
    public double Moles;
    public double cation;
    public double anion;
    public double sum;
    public double ppm;
    public double beta;
    /// <summary>
    /// The ion fields run NH4 to B in the same order as every other salt struct.
    /// </summary>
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
    public double Br;
    public double CO3;
    public double HCO3;
    public double B;
}

/*
 * A serializable struct of 25 doubles: 18 named for ions, from NH4 through SiO2, plus f, mol,
 * cation, anion, sum, ppm and beta. Each copy is independent, and a default value is all zeros.
 */
using System;

[Serializable]
public struct CaCO3Composition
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
    public double f;
    public double mol;
    public double cation;
    public double anion;
    public double sum;
    public double ppm;
    public double beta;
}

/*
 * Serializable struct of three doubles named HCO3, CO2 and CO3, each starting at zero.
 */
using System;

[Serializable]
public struct CarbonateSpeciesFractions
{
    public double HCO3;
    public double CO2;
    public double CO3;
}

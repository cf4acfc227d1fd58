/*
 * Five serializable doubles, with two separate fields for B.
 */
using System;

[Serializable]
public struct DissociationConstants
{
    public double NH4;
    public double CO3;
    public double HCO3;
    public double B;
    public double BSecondDissociation;
}

/*
 * Has the same two fields as TcfCoefficients but is a separate type, so the two cannot be assigned
 * to each other.
 */
using System;

[Serializable]
public struct TcfSecondCoefficients
{
    public double CoefficientA;
    public double CoefficientB;
}

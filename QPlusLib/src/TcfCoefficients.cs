/*
 * Two serializable doubles, CoefficientA and CoefficientB, that both default to zero.
 */
using System;

[Serializable]
public struct TcfCoefficients
{
    public double CoefficientA;
    public double CoefficientB;
}

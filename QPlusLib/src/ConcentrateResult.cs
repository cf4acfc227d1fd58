/*
 * A serializable struct with a single double, B, which is zero by default.
 */
using System;

[Serializable]
public struct ConcentrateResult
{
    public double B;
}

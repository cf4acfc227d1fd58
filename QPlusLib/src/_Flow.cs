/*
 * A serializable struct of three doubles, P, F and C, each zero by default.
 */
using System;

[Serializable]
public struct _Flow
{
    public double P;
    public double F;
    public double C;
}

/*
 * Two serializable doubles, ppm and B, with no logic.
 */
using System;

[Serializable]
public struct _Perm
{
    public double ppm;
    public double B;
}

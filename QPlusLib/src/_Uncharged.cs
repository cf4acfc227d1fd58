/*
 * Three serializable doubles, CO2, BOH3 and NH3, each defaulting to zero.
 */
using System;

[Serializable]
public struct _Uncharged
{
    public double CO2;
    public double BOH3;
    public double NH3;
}

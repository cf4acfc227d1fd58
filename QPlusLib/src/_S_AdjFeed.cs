/*
 * Seven serializable doubles, with the same field names and order as _S_Conc, all starting at
 * zero.
 */
using System;

[Serializable]
public struct _S_AdjFeed
{
    public double CaSO4;
    public double SrSO4;
    public double BaSO4;
    public double LangelierIndex;
    public double CaF2;
    public double Stiff_Davis_Index;
    public double SiO2;
}

/*
 * Four serializable doubles, feed, B, NH3 and CO2, that default to zero.
 */
using System;

[Serializable]
public struct RejectStream
{
    public double feed;
    public double B;
    public double NH3;
    public double CO2;
}

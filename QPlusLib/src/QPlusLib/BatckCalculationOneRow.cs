/*
 * Holds one serializable row of batch inputs: feed temperature, pH and TDS, then membrane age and
 * flow parameter values for each pass and for the brine.
 */
using System;
using Newtonsoft.Json;

namespace QPlusLib;

[Serializable]
public struct BatckCalculationOneRow
{
    public double FeedTemperature;
    public double FeedpH;
    /// <summary>
    /// FeedTDS is a string while every other field is a double, so it must be converted before any
    /// arithmetic.
    /// </summary>
    public string FeedTDS;
    public double MembraneAge_1stPass;
    public double MembraneAge_2ndPass;
    public double MembraneAge_3rdPass;
    public double MembraneAge_1stPassBrine;
    public double FlowParameter_1stPass;
    public double FlowParameter_2ndPass;
    public double FlowParameter_3rdPass;
    public double FlowParameter_1stPassBrine;
}

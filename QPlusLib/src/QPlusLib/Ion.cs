/*
 * Holds one ion row: an IonType tag, a separate Name string, and three doubles for raw, adjusted
 * feed and permeate water.
 */
using Newtonsoft.Json;
using System;
using System.Windows.Forms;

namespace QPlusLib;

[Serializable]
public struct Ion
{
    public IonType Type;
    public string Name;
    public double RawWater;
    public double AdjFeedWater;
    public double PermeateWater;
}

using Newtonsoft.Json;
using System;
using System.Windows.Forms;

namespace QPlusLib;
/// <summary>
/// Matches FlowType's first five members in order, with percent added last.
/// </summary>
[Serializable]
public enum ValueType
{
    m3PerHour,
    m3PerDay,
    GallonsPerDay,
    GallonsPerMinute,
    MegalitresPerDay,
    percent,
    // Other names callers use for the same values: a share in percent, or a flow (gpd, the
    // unit flows are stored in).
    Percent = percent,
    perc = percent,
    Ratio = percent,
    Value = percent,
    PlantCapacity = percent,
    EachVessel = percent,
    Flow = GallonsPerDay,
    Pressure = GallonsPerDay,
    EachElement = GallonsPerDay,
}

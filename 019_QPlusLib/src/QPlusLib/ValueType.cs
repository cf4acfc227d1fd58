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
    percent
}

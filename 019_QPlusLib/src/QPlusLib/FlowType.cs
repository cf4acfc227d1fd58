using Newtonsoft.Json;
using System;
using System.Windows.Forms;

namespace QPlusLib;

/// <summary>
/// Members are stored by position; reordering them changes what saved values mean.
/// </summary>
[Serializable]
public enum FlowType
{
    m3PerHour,
    m3PerDay,
    GallonsPerDay,
    GallonsPerMinute,
    MegalitresPerDay,
}

using Newtonsoft.Json;
using System;
using System.Windows.Forms;

namespace QPlusLib;

/// <summary>
/// A zeroed value means Celsius.
/// </summary>
[Serializable]
public enum TempType
{
    C,
    F,
    // Other names callers use for the same two values.
    Metric = C,
    Centigrade = C,
    celcius = C,
    CELSIUS = C,
    FARANHEIT = F,
}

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
}

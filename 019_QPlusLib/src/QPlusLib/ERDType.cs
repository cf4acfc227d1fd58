using Newtonsoft.Json;
using System;
using System.Windows.Forms;

namespace QPlusLib;

/// <summary>
/// A zeroed value means Isobaric, not None.
/// </summary>
[Serializable]
public enum ERDType
{
    Isobaric,
    TurboCharger,
    None,
}

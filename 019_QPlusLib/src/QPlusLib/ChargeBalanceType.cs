using Newtonsoft.Json;
using System;
using System.Windows.Forms;

namespace QPlusLib;

/// <summary>
/// AllIons is the default value of a new instance.
/// </summary>
[Serializable]
public enum ChargeBalanceType
{
    AllIons,
    AllCations,
    AllAnions,
    SpecifiedIons,
}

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
    // Other names callers use for the same four choices.
    None = AllIons,
    IncludingCationsAndAnions = AllIons,
    Cations = AllCations,
    Anions = AllAnions,
    Anion = AllAnions,
}

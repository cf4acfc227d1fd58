using Newtonsoft.Json;
using System;
using System.Windows.Forms;

namespace QPlusLib;

/// <summary>
/// None comes last, so a zeroed value means HCl, not None.
/// </summary>
[Serializable]
public enum ChemicalType
{
    HCl,
    H2SO4,
    NaOH,
    None,
}

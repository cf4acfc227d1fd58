/*
 * Lists the ERD choices with numbered members 0 to 2. Every other name is an alias that shares one
 * of those values.
 */
using Newtonsoft.Json;
using System;
using System.Windows.Forms;

namespace QPlusLib;

[Serializable]
public enum ERDType
{
    Isobaric,
    TurboCharger,
    None,
    // Other names callers use for the same three values.
    isobaric = Isobaric,
    ISO = Isobaric,
    turboCharger = TurboCharger,
    TURBO = TurboCharger,
    Turbocharger = TurboCharger,
    TurboCher = TurboCharger,
    ERI_Turbocharger = TurboCharger,
    /// <summary>
    /// Pump has TurboCharger's value, so code cannot tell the two apart.
    /// </summary>
    Pump = TurboCharger,
    none = None,
    NONE = None,
    /// <summary>
    /// Pelton and Direct both equal None, so any check for None also matches them.
    /// </summary>
    Pelton = None,
    Direct = None,
}

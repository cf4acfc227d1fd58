/*
 * Lists ion kinds plus CO2, TDS, None and pH, numbered 0 upward in order, so None is 20. Here B
 * comes before Br.
 */
using Newtonsoft.Json;
using System.Windows.Forms;

namespace QPlusLib;

public enum IonType
{
    NH4,
    Na,
    K,
    Mg,
    Ca,
    Sr,
    Ba,
    Fe,
    F,
    Cl,
    SO4,
    NO3,
    CO3,
    HCO3,
    B,
    Br,
    SiO2,
    PO4,
    CO2,
    TDS,
    None,
    pH,
}

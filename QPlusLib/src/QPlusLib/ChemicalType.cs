/*
 * Lists the chemical choices. The extra names share the numeric value of HCl or H2SO4, so they
 * compare equal to those members.
 */
using Newtonsoft.Json;
using System;
using System.Windows.Forms;

namespace QPlusLib;

[Serializable]
public enum ChemicalType
{
    HCl,
    H2SO4,
    NaOH,
    None,
    HCl_36Percent = HCl,
    hydrochloricAcid = HCl,
    _92percent_H2SO4___sulfuric_acid = H2SO4,
    sulfuricAcid = H2SO4,
}

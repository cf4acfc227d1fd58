/*
 * Lists three pressure units; Bar equals bar, and PSI and psi equal Psi.
 */
using Newtonsoft.Json;
using System;
using System.Windows.Forms;

namespace QPlusLib;

[Serializable]
public enum PressureType
{
    bar,
    Psi,
    MPa,
    Bar = bar,
    PSI = Psi,
    psi = Psi,
}

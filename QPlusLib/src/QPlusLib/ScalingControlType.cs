/*
 * Lists three scaling controls; lime_softening has the same value as Softening.
 */
using Newtonsoft.Json;
using System;
using System.Windows.Forms;

namespace QPlusLib;

[Serializable]
public enum ScalingControlType
{
    pHAdjustment,
    Softening,
    Degasser,
    lime_softening = Softening,
}

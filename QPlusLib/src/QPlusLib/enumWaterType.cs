/*
 * Lists water kinds; user is an alias that compares equal to USerDefine.
 */
using Newtonsoft.Json;
using System;
using System.Windows.Forms;

namespace QPlusLib;

[Serializable]
public enum enumWaterType
{
    NaCl,
    TDS,
    USerDefine,
    user = USerDefine,
}

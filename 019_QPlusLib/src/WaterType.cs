using System;

/// <summary>
/// The numeric values may be stored in saved files, so do not renumber them.
/// </summary>
[Serializable]
public enum WaterType
{
    SeaWater = 0,
    BrackishWater = 1,
    NFWater = 2,
    UHPROWater = 3,
}

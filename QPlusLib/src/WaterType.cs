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
    // Other names callers use for the same four water types.
    SEA_WATER = SeaWater,
    WaterBaseSeawater = SeaWater,
    BRACKISH = BrackishWater,
    WaterBaseBrackish = BrackishWater,
    NF = NFWater,
    UHPRO = UHPROWater,
}

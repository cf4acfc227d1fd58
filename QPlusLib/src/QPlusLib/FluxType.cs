/*
 * Lists two flux units. LMH and lmh equal LitersPerSquareMeterHour, and GFD equals
 * GallonsPerSquareFootDay.
 */
using Newtonsoft.Json;
using System;
using System.Windows.Forms;

namespace QPlusLib;

[Serializable]
public enum FluxType
{
    LitersPerSquareMeterHour,
    GallonsPerSquareFootDay,
    LMH = LitersPerSquareMeterHour,
    lmh = LitersPerSquareMeterHour,
    GFD = GallonsPerSquareFootDay,
}

/*
 * Lists five flow units numbered 0 to 4. Each further name is an alias with the same value as one
 * unit, so a switch on the five main members covers every alias.
 */
using Newtonsoft.Json;
using System;
using System.Windows.Forms;

namespace QPlusLib;

[Serializable]
public enum FlowType
{
    m3PerHour,
    m3PerDay,
    GallonsPerDay,
    GallonsPerMinute,
    MegalitresPerDay,
    // Other names callers use for the same five units.
    m3Hr = m3PerHour,
    m_h = m3PerHour,
    mh = m3PerHour,
    CMH = m3PerHour,
    m3Day = m3PerDay,
    CMD = m3PerDay,
    /// <summary>
    /// si, us and uk each map to exactly one unit, m3PerDay, GallonsPerDay and GallonsPerMinute in
    /// turn, rather than to a set of units.
    /// </summary>
    si = m3PerDay,
    GPD = GallonsPerDay,
    gpd = GallonsPerDay,
    us = GallonsPerDay,
    GPM = GallonsPerMinute,
    gpm = GallonsPerMinute,
    USGPM = GallonsPerMinute,
    uk = GallonsPerMinute,
    MLD = MegalitresPerDay,
    mld = MegalitresPerDay,
}

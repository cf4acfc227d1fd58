/*
 * Hours and Minutes are plain ints, and no range is checked on either.
 */
using System;

[Serializable]
public struct ClockTime
{
    public int Hours;
    public int Minutes;
}

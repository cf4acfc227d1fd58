/*
 * Bit values naming rectangle corners, combinable with bitwise OR.
 */
namespace Plasmoid.Extensions
{
    public enum RectangleEdgeFilter : int
    {
        None = 0,
        TopLeft = 1,
        TopRight = 2,
        BottomLeft = 4,
        BottomRight = 8,
        /// <summary>
        /// 15 is 1|2|4|8, so every corner is set.
        /// </summary>
        All = 15,
    }
}

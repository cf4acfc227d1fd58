using System.Drawing;

namespace Brarivik.EthernetIpTool.EipPropertyGrid.Properties
{
    /// <summary>
    /// Toolbar images of the control. The original image files are not in the repository, so each image is a blank
    /// placeholder of the toolbar's image size.
    /// </summary>
    internal class Resources
    {
        internal static Bitmap German2 => Blank();
        internal static Bitmap English2 => Blank();
        internal static Bitmap IP => Blank();
        internal static Bitmap ReadAll2 => Blank();
        internal static Bitmap ReadSelected2 => Blank();
        internal static Bitmap WriteAll2 => Blank();
        internal static Bitmap WriteSelected2 => Blank();
        internal static Bitmap CloseProgram2 => Blank();
        internal static Bitmap Class_0xF5 => Blank();
        internal static Bitmap Class_0xF6 => Blank();

        private static Bitmap Blank()
        {
            return new Bitmap(32, 32);
        }
    }
}

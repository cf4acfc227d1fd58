using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace TrayServer.Properties
{
    /// <summary>
    /// Menu images and tray icons: plain drawn placeholders.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap _explorer, _about, _exit;
        private static Icon _taste, _tasteError;

        internal static Bitmap Explorer => _explorer ?? (_explorer = Square(Color.SteelBlue));
        internal static Bitmap About => _about ?? (_about = Square(Color.Gray));
        internal static Bitmap Exit => _exit ?? (_exit = Square(Color.DarkRed));

        /// <summary>
        /// Tray icon while all is well.
        /// </summary>
        internal static Icon TASTE => _taste ?? (_taste = ToIcon(Square(Color.SeaGreen)));

        /// <summary>
        /// Tray icon when the USB master or its device is missing.
        /// </summary>
        internal static Icon TASTE_error => _tasteError ?? (_tasteError = ToIcon(Square(Color.Red)));

        private static Bitmap Square(Color color)
        {
            var bitmap = new Bitmap(16, 16, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(bitmap))
            using (var brush = new SolidBrush(color))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.Clear(Color.Transparent);
                g.FillEllipse(brush, 1, 1, 14, 14);
            }
            return bitmap;
        }

        /// <summary>
        /// An .ico with the bitmap as one 32-bit image.
        /// </summary>
        private static Icon ToIcon(Bitmap bitmap)
        {
            int size = bitmap.Width, maskStride = ((size + 31) / 32) * 4;
            int imageLength = 40 + size * size * 4 + maskStride * size;
            var ico = new MemoryStream();
            var w = new BinaryWriter(ico);
            // ICONDIR and its one entry
            w.Write((short)0); w.Write((short)1); w.Write((short)1);
            w.Write((byte)size); w.Write((byte)size); w.Write((byte)0); w.Write((byte)0);
            w.Write((short)1); w.Write((short)32); w.Write(imageLength); w.Write(6 + 16);
            // BITMAPINFOHEADER: the height counts the colour rows and the mask rows
            w.Write(40); w.Write(size); w.Write(size * 2); w.Write((short)1); w.Write((short)32);
            w.Write(0); w.Write(size * size * 4); w.Write(0); w.Write(0); w.Write(0); w.Write(0);
            // colour rows bottom-up as BGRA, then an all-zero AND mask (alpha decides)
            for (var y = size - 1; y >= 0; y--)
                for (var x = 0; x < size; x++)
                    w.Write(bitmap.GetPixel(x, y).ToArgb());
            w.Write(new byte[maskStride * size]);
            ico.Position = 0;
            return new Icon(ico);
        }
    }
}

using System.IO;
using System.Reflection;

namespace Brarivik.Tas.Resources
{
    /// <summary>
    /// The web client as an SPI flash image (packed from TrayServer/web at build time).
    /// </summary>
    public static class Resources
    {
        private static byte[] _flashcontent;

        public static byte[] flashcontent
        {
            get
            {
                if (_flashcontent == null)
                {
                    using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("flashcontent.bin"))
                    using (var memory = new MemoryStream())
                    {
                        stream.CopyTo(memory);
                        _flashcontent = memory.ToArray();
                    }
                }
                return _flashcontent;
            }
        }
    }
}

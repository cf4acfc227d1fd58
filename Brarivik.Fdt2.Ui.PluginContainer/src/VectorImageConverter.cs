/*
 * Renders an SVG resource, addressed by an absolute URI, to a WPF ImageSource at scale 1 through
 * DevExpress helpers. A null or empty path yields an empty BitmapImage.
 */
using System;
using System.IO;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;

namespace Brarivik.Fdt2.Ui.PluginContainer
{
    public static class VectorImageConverter
    {
        public static ImageSource SvgToImageSource(string absoluteResourcePath)
        {
            if (string.IsNullOrEmpty(absoluteResourcePath))
            {
                return new System.Windows.Media.Imaging.BitmapImage();
            }
            // With UriKind.Absolute, a relative path throws. The stream is disposed only after the
            // image source has been created from it.
            using (var stream = UriStreamHelper.GetStream(new Uri(absoluteResourcePath, UriKind.Absolute)))
            {
                Exception ex;
                var svgImage = SvgImageHelper.GetOrCreateSvgImage(stream, out ex);
                return WpfSvgRenderer.CreateImageSource(svgImage, 1, coloringAllowed: true);
            }
        }

        /// <summary>
        /// Derives from SvgImageSourceExtension only to reach its inherited
        /// CreateRequestAndGetResponseStream through a static GetStream.
        /// </summary>
        private class UriStreamHelper : SvgImageSourceExtension
        {
            public static Stream GetStream(Uri uri)
            {
                return CreateRequestAndGetResponseStream(uri);
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;

namespace Brarivik.Model.Ui.ConfigContainer.Helpers
{
  /// <summary>
  /// Provides SVG images for the internal toolbar items
  /// </summary>
  internal static class SvgItemImagesHelper
  {
    #region " -- Member Variables --"

    //Contains all available SVG images.
    private static readonly List<string> images;

    #endregion

    #region " -- Constructor --"

    static SvgItemImagesHelper()
    {
      images = new List<string>();

      // The order must match ItemImage: index 0 is HelpDtm and index 11 is ShowIdentArea. A new
      // enum member needs its path added at the same position.
      images.Add(GetResourceString(@"images/svg/help-dtm-24.svg"));
      images.Add(GetResourceString(@"images/svg/help-device-24.svg"));
      images.Add(GetResourceString(@"images/svg/login-device-24.svg"));
      images.Add(GetResourceString(@"images/svg/load-from-project-24.svg"));
      images.Add(GetResourceString(@"images/svg/store-to-project-24.svg"));
      images.Add(GetResourceString(@"images/svg/load-from-device-24.svg"));
      images.Add(GetResourceString(@"images/svg/store-to-device-24.svg"));
      images.Add(GetResourceString(@"images/svg/compare-values-24.svg"));
      images.Add(GetResourceString(@"images/svg/save-as-csv-24.svg"));
      images.Add(GetResourceString(@"images/svg/channel-per-channel-view-24.svg"));
      images.Add(GetResourceString(@"images/svg/direct-mode-device-24.svg"));
      images.Add(GetResourceString(@"images/svg/show-ident-area-24.svg"));
    }
    #endregion

    #region " -- Private Methods --"

    /// <summary>
    /// Returns the uri of the given image.
    /// </summary>
    private static string GetImageStr(ItemImage image)
    {
      if (image == ItemImage.Empty)
      {
        return null;
      }

      // Any value other than Empty outside 0 to 11 throws ArgumentOutOfRangeException.
      return images[(int)image];
    }

    /// <summary>
    /// Class to help extend the SvgImageSourceExtension.
    /// </summary>
    class UriStreamHelper : SvgImageSourceExtension
    {
      /// <summary>
      /// Returns the stream from given uri.
      /// </summary>
      public static Stream GetStream(Uri uri)
      {
        // The subclass gives access to the extension's routine that opens a stream for a pack URI.
        return CreateRequestAndGetResponseStream(uri);
      }
    }
    #endregion

    #region " -- Public Methods --"

    /// <summary>
    /// Returns the image.
    /// </summary>
    /// <param name="image"></param>
    /// <returns></returns>
    public static ImageSource GetImage(ItemImage image)
    {
      if (image == ItemImage.Empty)
      {
        // Returns an empty image instead of null, so callers always get an ImageSource.
        return new System.Windows.Media.Imaging.BitmapImage();
      }

      using (var stream = UriStreamHelper.GetStream(new System.Uri(GetImageStr(image), UriKind.Absolute)))
      {
        object innerCacheKey = null;
        var svgImage = SvgImageHelper.GetOrCreateSvgImage(stream, ref innerCacheKey);
        return WpfSvgRenderer.CreateImageSource(svgImage, 1.0, null, null, true);
      }
    }

    /// <summary>
    /// Returns the 'Pack URI' from the given resource path.
    /// </summary>
    private static string GetResourceString(string resourcePath)
    {
      // Resolves the path inside this assembly even when the assembly is loaded by another
      // application.
      return $"pack://application:,,,/{Assembly.GetExecutingAssembly().GetName().Name};component/{resourcePath}";
    }
    #endregion
  }
}

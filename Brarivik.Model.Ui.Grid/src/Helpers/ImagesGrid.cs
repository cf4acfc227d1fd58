using System.Collections.Generic;
using System.Reflection;
using Brarivik.Model.Ui.Common.Enums;

namespace Brarivik.Model.Ui.Grid.Helpers
{
    /// <summary>
    /// Provides static properties for all icons out of the devicetree.
    /// 
    /// IMPORTANT: As a result of the alignment of the return value of the string.GetResource() method it is
    /// indispensable that these methods keep in their initial order to ensure that the icons will not be assigned incorrectly!
    /// </summary>
    public static class ImagesGrid
    {
        // ============================================================================================================================
        #region Constants, statics, members and constructor

        private static readonly List<string> images;

        // ============================================================================================================================
        /// <summary>
        /// Initializes static members of the <see cref="ImagesGrid"/> class.
        /// </summary>
        static ImagesGrid()
        {
            // The list index must equal the GridImages enum value, because GetImage indexes by the
            // cast enum. collections.png appears twice, so two enum values map to the same icon.
            images = new List<string>
            {
                GetResourceString("icons/channels_new.png"),
                GetResourceString("icons/channels_expanded.png"),
                GetResourceString("icons/collections.png"),
                GetResourceString("icons/parameters_para.png"),
                GetResourceString("icons/parameters_diag.png"),
                GetResourceString("icons/measured_values.png"),
                GetResourceString("icons/locked.ico"),
                GetResourceString("icons/eye16.png"),
                GetResourceString("icons/configuration.ico"),
                GetResourceString("icons/pencil-24.png"),
                GetResourceString("icons/question-mark-24.png"),
                GetResourceString("icons/exclamation-mark-24.png"),
                GetResourceString("icons/refresh-parameter-horizontal-24.png"),
                GetResourceString("icons/refresh-parameter-vertical-24.png"),
                GetResourceString("icons/equal-sign.24.ico"),
                GetResourceString("icons/not-equal-sign.24.ico"),
                GetResourceString("icons/collections.png"),
                GetResourceString("icons/communication-empty-24.png"),
                GetResourceString("icons/communication-read-24.png"),
                GetResourceString("icons/communication-write-24.png"),
                GetResourceString("icons/communication-read-write-24.png")
            };
        }

        #endregion

        // ============================================================================================================================
        #region Methods

        /// <summary>
        /// Gets the string of the resource.
        /// </summary>
        /// <param name="resourcePath">The resource path.</param>
        /// <returns></returns>
        private static string GetResourceString(string resourcePath)
        {
            // Builds a WPF pack-style relative URI; example: in an assembly named "Grid" the path
            // "icons/eye16.png" becomes "/Grid;component/icons/eye16.png".
            return "/" + Assembly.GetExecutingAssembly().GetName().Name + ";component/" + resourcePath;
        }

        /// <summary>
        /// Gets the string out of the resourceDictionary when found, else null.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <returns></returns>
        public static string GetImage(GridImages image)
        {
            // not found?
            if (image == GridImages.None)
            {
                // then return null
                return null;
            }

            // Any enum value outside the 21 entries throws ArgumentOutOfRangeException.
            return images[(int)image];
        }

        #endregion
    }
}

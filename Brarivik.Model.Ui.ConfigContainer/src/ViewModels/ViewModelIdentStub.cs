/*
 * Implements IViewIdentArea as a plain holder of auto-properties that raise no change
 * notifications. The constructor puts empty strings into the text properties, leaves the logo
 * null, and sets fixed colors and a zero margin.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Brarivik.Model.Ui.IdentArea;

namespace Brarivik.Model.Ui.ConfigContainer.ViewModels {

    internal class ViewModelIdentStub : IViewIdentArea {
        /// <summary>
        /// Gets or sets the company logo image.
        /// </summary>
        public BitmapImage CompanyLogo { get; set; }
        public string ModuleDescription { get; set; }
        public string ModulePictureURI { get; set; }
        public string ModuleType { get; set; }
        public double CompanyLogoHeight { get; set; }
        public double CompanyLogoWidth { get; set; }
        public Color BackgroundColor1 { get; set; }
        public Color BackgroundColor2 { get; set; }
        public HorizontalAlignment CompanyLogoHorizontalAlignment { get; set; }
        public VerticalAlignment CompanyLogoVerticalAlignment { get; set; }
        public string HeaderModuleType { get; set; }
        public string HeaderModuleDescription { get; set; }
        public Thickness CompanyLogoMargin { get; set; }

        public string LabelPreliminaryVersion { get; set; }


        #region Constructor

        public ViewModelIdentStub() {
            // Logo width and height are not set here, so they stay 0, and the logo alignments stay
            // at their enum defaults, Left and Top.
            CompanyLogo = null;
            LabelPreliminaryVersion = string.Empty;
            ModuleDescription = string.Empty;
            ModulePictureURI = string.Empty;
            ModuleType = string.Empty;
            HeaderModuleDescription = string.Empty;
            HeaderModuleType = string.Empty;
            // Both colors are fully opaque (alpha 255): the first is dark gray (50, 50, 50) and
            // the second is white (255, 255, 255).
            BackgroundColor1 = Color.FromArgb(255, 50, 50, 50);
            BackgroundColor2 = Color.FromArgb(255, 255, 255, 255);
            CompanyLogoMargin = new Thickness(0, 0, 0, 0);
        }
        #endregion        
    }
}

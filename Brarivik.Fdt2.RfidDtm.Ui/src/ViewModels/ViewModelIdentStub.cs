/*
 * Supplies a fixed set of identification-area display values through IViewIdentArea, using plain
 * settable properties that raise no change notification. The constructor fills them with empty
 * strings, no logo, a fixed logo alignment and a two-color background.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Brarivik.Model.Ui.IdentArea;
namespace Brarivik.Fdt2.RfidDtm.Ui.ViewModels
{
    internal class ViewModelIdentStub : IViewIdentArea
    {
        public BitmapImage CompanyLogo { get; set; }
        public string ModuleDescription { get; set; }
        public string ModulePictureURI { get; set; }
        public string ModuleType { get; set; }
        public double CompanyLogoHeight { get; set; }
        public double CompanyLogoWidth { get; set; }
        public HorizontalAlignment CompanyLogoHorizontalAlignment { get; set; }
        public VerticalAlignment CompanyLogoVerticalAlignment { get; set; }
        public Thickness CompanyLogoMargin { get; set; }
        public Color BackgroundColor1 { get; set; }
        public Color BackgroundColor2 { get; set; }
        public string HeaderModuleType { get; set; }
        public string HeaderModuleDescription { get; set; }
        public string LabelPreliminaryVersion { get; set; }

        /// <summary>
        /// Logo height, width and margin are not set here, so they keep their defaults of zero and
        /// an all-zero Thickness. Every string starts empty rather than null.
        /// </summary>
        public ViewModelIdentStub()
        {
            LabelPreliminaryVersion = string.Empty;
            CompanyLogo = null;
            ModuleDescription = string.Empty;
            ModulePictureURI = string.Empty;
            ModuleType = string.Empty;
            HeaderModuleDescription = string.Empty;
            HeaderModuleType = string.Empty;
            CompanyLogoHorizontalAlignment = HorizontalAlignment.Right;
            CompanyLogoVerticalAlignment = VerticalAlignment.Center;
            // Both colors are fully opaque (alpha 255): RGB 50,50,50 gives a dark gray, and the
            // second color is white.
            BackgroundColor1 = Color.FromArgb(255, 50, 50, 50);
            BackgroundColor2 = Color.FromArgb(255, 255, 255, 255);
        }
    }
}

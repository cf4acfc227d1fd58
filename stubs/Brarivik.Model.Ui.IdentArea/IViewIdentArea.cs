// Stand-in for Brarivik.Model.Ui.IdentArea: what a screen sets in its ident header.
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Brarivik.Model.Ui.IdentArea
{
    public interface IViewIdentArea
    {
        BitmapImage CompanyLogo { get; set; }
        string ModuleDescription { get; set; }
        string ModulePictureURI { get; set; }
        string ModuleType { get; set; }
        double CompanyLogoHeight { get; set; }
        double CompanyLogoWidth { get; set; }
        Color BackgroundColor1 { get; set; }
        Color BackgroundColor2 { get; set; }
        HorizontalAlignment CompanyLogoHorizontalAlignment { get; set; }
        VerticalAlignment CompanyLogoVerticalAlignment { get; set; }
        string HeaderModuleType { get; set; }
        string HeaderModuleDescription { get; set; }
        Thickness CompanyLogoMargin { get; set; }
        string LabelPreliminaryVersion { get; set; }
    }
}

// Stand-in for Brarivik.Model.Ui.IdentArea: the ident header shows module type, description, picture and logo.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Brarivik.Model.Ui.IdentArea
{
    public partial class IdentControl : UserControl, IViewIdentArea
    {
        private BitmapImage _companyLogo;
        private string _modulePictureUri = string.Empty;
        private Color _background1;
        private Color _background2;

        public IdentControl()
        {
            InitializeComponent();
        }

        public BitmapImage CompanyLogo { get => _companyLogo; set { _companyLogo = value; Logo.Source = value; } }
        public string ModuleDescription { get => DescriptionText.Text; set => DescriptionText.Text = value; }
        public string ModulePictureURI
        {
            get => _modulePictureUri;
            set
            {
                _modulePictureUri = value ?? string.Empty;
                ModulePicture.Source = _modulePictureUri.Length == 0 ? null : new BitmapImage(new Uri(_modulePictureUri, UriKind.RelativeOrAbsolute));
            }
        }
        public string ModuleType { get => TypeText.Text; set => TypeText.Text = value; }
        public double CompanyLogoHeight { get => Logo.Height; set => Logo.Height = value; }
        public double CompanyLogoWidth { get => Logo.Width; set => Logo.Width = value; }
        public Color BackgroundColor1 { get => _background1; set { _background1 = value; UpdateBackground(); } }
        public Color BackgroundColor2 { get => _background2; set { _background2 = value; UpdateBackground(); } }
        public HorizontalAlignment CompanyLogoHorizontalAlignment { get => Logo.HorizontalAlignment; set => Logo.HorizontalAlignment = value; }
        public VerticalAlignment CompanyLogoVerticalAlignment { get => Logo.VerticalAlignment; set => Logo.VerticalAlignment = value; }
        public string HeaderModuleType { get => HeaderTypeText.Text; set => HeaderTypeText.Text = value; }
        public string HeaderModuleDescription { get => HeaderDescriptionText.Text; set => HeaderDescriptionText.Text = value; }
        public Thickness CompanyLogoMargin { get => Logo.Margin; set => Logo.Margin = value; }
        public string LabelPreliminaryVersion { get => PreliminaryText.Text; set => PreliminaryText.Text = value; }

        private void UpdateBackground()
        {
            HeaderBorder.Background = new LinearGradientBrush(_background1, _background2, 0);
        }
    }
}

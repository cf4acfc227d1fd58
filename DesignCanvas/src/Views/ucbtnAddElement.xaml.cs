/*
 * Toggles a button between a plus image and a minus image, and records which one is showing as the
 * string "plus" or "minus", readable through getState.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace DesignCanvas.Views
{
    /// <summary>
    /// ucbtnAddElement.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucbtnAddElement : UserControl
    {
        /// <summary>
        /// Starts as "plus"; no image is loaded until one of the change methods runs.
        /// </summary>
        private string _plusMinus="plus";
        public ucbtnAddElement()
        {
            InitializeComponent();
        }

        public string getState
        {
            get { return _plusMinus; }
        }

        internal void changeImageToPlus()
        {
            _plusMinus = "plus";

            // Each call builds a fresh BitmapImage from a pack URI; UriSource must be set between
            // BeginInit and EndInit.
            BitmapImage _image = new BitmapImage();
            _image.BeginInit();
            _image.UriSource = new Uri("pack://application:,,,/DrawingPanel;component/images/ElementPlus.png");
            _image.EndInit();
            elementAddDeleteButton.Source = _image;
        }

        internal void changeImageToMinus()
        {
            _plusMinus = "minus";

            BitmapImage _image = new BitmapImage();
            _image.BeginInit();
            _image.UriSource = new Uri("pack://application:,,,/DrawingPanel;component/images/ElementMinus.png");
            _image.EndInit();
            elementAddDeleteButton.Source = _image;
        }
    }
}

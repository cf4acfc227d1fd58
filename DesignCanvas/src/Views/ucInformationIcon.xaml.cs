/*
 * Shows an icon that switches between two images to flag a message, and reports clicks by the
 * control's Name through onElementClicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DesignCanvas.Views
{
    /// <summary>
    /// ucInformationIcon.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class ucInformationIcon : UserControl
    {
        public ucInformationIcon()
        {
            InitializeComponent();
        }

        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

             // Raised only when a listener is attached; passing the Name lets one handler tell
             // icons apart.
             if (onElementClicked != null) onElementClicked(this.Name);
        }

        public delegate void clickedHandler(string name);
        public event clickedHandler onElementClicked;

        internal void setIconRed(string msg)
        {
            // The second image carries the message as its tooltip, so hovering shows it.
            image1.Visibility =System.Windows.Visibility.Hidden;
            image2.Visibility = System.Windows.Visibility.Visible;
            image2.ToolTip = msg;
        }

        internal void setIconWhite()
        {
            image1.Visibility = System.Windows.Visibility.Visible;
            image2.Visibility = System.Windows.Visibility.Hidden;
            // Clearing the tooltip keeps an old message from showing after the icon is reset.
            image2.ToolTip =string.Empty;
        }
    }
}

using System.Windows;

namespace TorvoTo.JallaFen.LogConverter
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
    }
}

/*
 * Main window code-behind that passes open, convert and clear-log clicks to the MainViewModel held
 * in DataContext, keeps the log views scrolled to their newest text, lets the window be dragged by
 * its title bar and opens the About dialog as a child window. The view model is looked up again on
 * every call rather than stored, so DataContext must already hold a MainViewModel before any of
 * these buttons is clicked.
 */
using TorvoTo.JallaFen.LogConverter.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace TorvoTo.JallaFen.LogConverter.Views
{
    public partial class MainWindow : Window
    {
        MainViewModel ViewModel => DataContext as MainViewModel;

        public MainWindow()
        {
            InitializeComponent();
        }

        async void OpenLogFile_Click(object sender, RoutedEventArgs e)
        {
            await ViewModel.OpenLogFile();
        }

        async void ConvertLogFile_Click(object sender, RoutedEventArgs e)
        {
            await ViewModel.ConvertLogFile();
        }

        void ClearLogButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.ClearApplicationLog();
        }

        void LogTextbox_TextChanged(object sender, ScrollChangedEventArgs e)
        {
            // The view scrolls only when the content height has changed, so a user who scrolls by
            // hand is not pulled back to the bottom unless new text arrives.
            if (e.OriginalSource is ScrollViewer scrollViewer && Math.Abs(e.ExtentHeightChange) > 0.0)
            {
                scrollViewer.ScrollToBottom();
            }
        }

        void AppLogTextBox_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                textBox.CaretIndex = textBox.Text?.Length ?? 0;
                textBox.ScrollToHorizontalOffset(double.MaxValue);
            }
        }

        void TitleBar_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }

        void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        void AboutButton_Click(object sender, RoutedEventArgs e)
        {
            AboutWindow aboutWindow = new AboutWindow()
            {
                Owner = this
            };
            aboutWindow.ShowDialog();
        }
    }
}

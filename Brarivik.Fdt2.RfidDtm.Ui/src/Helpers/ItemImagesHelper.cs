using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Brarivik.Fdt2.RfidDtm.Ui.Helpers
{
    /// <summary>Toolbar and log icons of the RFID test screen.</summary>
    public enum ItemImage
    {
        Empty,
        CheckMark,
        Clear,
        ConfigMessageDataContent,
        DtmHelp,
        ExportToExcel,
        FirmwareSelectFile,
        FirmwareUpdate,
        Flush,
        GroupTable,
        LogError,
        LogInformation,
        LogReceiveData,
        LogSendData,
        LogWarning,
        PasswordKey,
        Poll,
        PollAll,
        ReadTag,
        ReaderGetStatus,
        ReaderGetVersion,
        ReaderReset,
        ResetDockingUiLayout,
        SaveWindowAndGridLayout,
        SwitchModePolling,
        SwitchModeReport,
        TriggerStart,
        TriggerStop,
        WriteTagNew,
        WriteTagNewDecrement,
        WriteTagNewIncrement
    }

    /// <summary>
    /// Loads the icons from the assembly's resources (Images/&lt;name&gt;.png); an icon that is not
    /// there gives an empty image.
    /// </summary>
    public static class ItemImagesHelper
    {
        private static Uri GetUri(ItemImage image) =>
            new Uri($"pack://application:,,,/{typeof(ItemImagesHelper).Assembly.GetName().Name};component/Images/{image}.png", UriKind.Absolute);

        public static ImageSource GetImage(ItemImage image)
        {
            if (image == ItemImage.Empty)
                return new BitmapImage();
            try
            {
                return new BitmapImage(GetUri(image));
            }
            catch (Exception)
            {
                return new BitmapImage();
            }
        }

        /// <summary>The icon as a frame (for grid cells).</summary>
        public static ImageSource GetImageFrame(ItemImage image)
        {
            try
            {
                return BitmapFrame.Create(GetUri(image));
            }
            catch (Exception)
            {
                return new BitmapImage();
            }
        }
    }
}

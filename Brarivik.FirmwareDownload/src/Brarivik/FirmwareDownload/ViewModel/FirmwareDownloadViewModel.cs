/*
 * Coordinates the firmware download window over a list of DeviceViewModel instances. InitDevices
 * builds and queries the devices, and SelectFile validates the chosen file on each device before
 * rechecking logins. StartDownload then updates the logged-in devices strictly one after another.
 * Downloads and checks are chained with ContinueWith, and the DownloadRunning flag gates the
 * commands and blocks closing. Initialize must supply the dispatcher before DownloadRunning is
 * ever set, because its setter uses the dispatcher unconditionally.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using Microsoft.Win32;
using Brarivik.Common.FirmwareDownload.Model;
using Brarivik.FirmwareDownload.Model;

namespace Brarivik.FirmwareDownload.ViewModel
{
    public class FirmwareDownloadViewModel : ViewModelBase
    {
        /// <summary>
        /// Command properties build a new RelayCommand on every read, so the one a binding holds
        /// may differ from the one RaiseCanExecuteChanged is called on later.
        /// </summary>
        public ObservableCollection<DeviceViewModel> Devices { get; set; } = new ObservableCollection<DeviceViewModel>();
        public List<GatewayDescription> ExtendedGateways { get; set; } = new List<GatewayDescription>();
        public RelayCommand StartCommand => new RelayCommand(async () => await StartDownload(), CanStartDownload);
        public RelayCommand CheckCommand => new RelayCommand(async () => await CheckDevices(), CanCheckDevices);
        /// <summary>
        /// Cancelling only stops devices that have not started yet; CancelRequested is checked
        /// between devices, never during a running transfer.
        /// </summary>
        public RelayCommand CancelCommand => new RelayCommand(CancelDownload, () => FilePath != null && DownloadRunning);
        public RelayCommand CloseCommand => new RelayCommand(CloseWindow, () => !DownloadRunning, true);
        public RelayCommand SelectFileCommand => new RelayCommand(async () => await SelectFile(), () => !DownloadRunning);
        public RelayCommand<CancelEventArgs> BeforeClosingCommand => new RelayCommand<CancelEventArgs>(BeforeClosing);

        private string _filePath;
        private string _fileExtension;
        private bool _downloadRunning;
        private bool _cancelRequested;
        private Action _closeAction;
        private Dispatcher _dispatcher;
        
        public string FilePath
        {
            get { return _filePath; }
            set { Set(() => FilePath, ref _filePath, value); }
        }

        public bool CancelRequested
        {
            get { return _cancelRequested; }
            set { Set(() => CancelRequested, ref _cancelRequested, value); }
        }

        public bool DownloadRunning
        {
            get { return _downloadRunning; }
            set
            {
                Set(() => DownloadRunning, ref _downloadRunning, value);
                // Command availability depends on this flag, so the refresh is routed through the
                // dispatcher. The flag is also set from ContinueWith continuations in
                // StartDownload and CheckDevices.
                _dispatcher.Invoke(() =>
                {
                    StartCommand.RaiseCanExecuteChanged();
                    CloseCommand.RaiseCanExecuteChanged();
                    CancelCommand.RaiseCanExecuteChanged();
                });
            }
        }

        public async Task InitDevices(List<Device> devices)
        {
            // The extended gateways join the shipped ones before the devices look up theirs.
            DownloadService.GatewayDescriptions.AddRange(ExtendedGateways.Except(DownloadService.GatewayDescriptions).ToList());
            // Devices are queried one at a time, and each is added only after its info read
            // completes.
            foreach (var item in devices)
            {
                var device = new DeviceViewModel(item);
                await device.ReadDeviceInfo();
                Devices.Add(device);
            }

            if (Devices.Any())
            {
                // A filter extension is chosen only when every device reports the same one. For
                // example, two devices with "dat" give "dat", while "dat" and "bin" leave
                // _fileExtension null and the dialog shows all files.
                var extensionCount = Devices.Select(x => x.FileExtension).Distinct().Count();
                if (extensionCount == 1)
                {
                    _fileExtension = Devices.FirstOrDefault()?.FileExtension;
                }
            }
        }

        public void Initialize(Dispatcher dispatcher, Action closeAction)
        {
            _dispatcher = dispatcher;
            _closeAction = closeAction;
        }

        private void CloseWindow()
        {
            CancelRequested = true;
            _closeAction?.Invoke();
        }

        private async Task SelectFile()
        {
            var dialog = new OpenFileDialog
            {
                Filter = "Firmware Files|*." + (_fileExtension ?? "*"),
                Multiselect = false
            };
            var result = dialog.ShowDialog();

            if (result == true)
            {
                FilePath = dialog.FileName;
                // CancelRequested stays true after a cancel or close until StartDownload resets
                // it, so an earlier cancel also skips validation here.
                foreach (var device in Devices)
                {
                    if (CancelRequested)
                    {
                        break;
                    }
                    device.ValidateFile(FilePath);
                }
                await CheckDevices();
            }
        }

        /// <summary>
        /// Returns false for an empty device list, because of the first check. Otherwise a file
        /// must be chosen and every device, including those whose login failed, must report a valid
        /// file.
        /// </summary>
        private bool CanStartDownload()
        {
            if (!Devices.Any(x => x.IsPasswordCorrect)) {
                return false;
            }
            if (DownloadRunning) {
                return false;
            }
            var predicate = FilePath != null && !DownloadRunning;
            if (Devices == null) {
                return predicate;
            }
            foreach (var device in Devices)
            {
                predicate &= device.FileValidationStatus == ValidationStatus.Valid;
            }
            return predicate;
        }
        
        /// <summary>
        /// A fresh login check runs first, so the set of devices that will be updated comes from
        /// the current passwords.
        /// </summary>
        private async Task StartDownload()
        {
            await CheckDevices();
            if (!Devices.Any(x => x.IsPasswordCorrect))
            {
                return;
            }
            CancelRequested = false;
            DownloadRunning = true;
            Task task = null;
            // The first device starts at once. Each later device waits for the previous download,
            // because awaiting the outer ContinueWith task yields the next device's inner download
            // task. A cancel seen inside a continuation clears DownloadRunning instead of starting
            // that device.
            foreach (var device in Devices.Where(x => x.IsPasswordCorrect))
            {
                if (task == null)
                {
                    task = device.StartDownloadAsync(FilePath);
                    continue;
                }
                if (CancelRequested)
                {
                    break;
                }
                task = await task.ContinueWith(x =>
                {
                    if (CancelRequested)
                    {
                        return Task.Run(() => DownloadRunning = false);
                    }
                    return device.StartDownloadAsync(FilePath);
                });
            }
            if (task != null)
            {
                // DownloadRunning is cleared only after the last chained download has finished.
                await task?.ContinueWith(x => DownloadRunning = false);
            }
            else
            {
                DownloadRunning = false;
            }
        }
        
        /// <summary>
        /// Unlike CanStartDownload, this does not require any correct password, because checking is
        /// what establishes the logins.
        /// </summary>
        private bool CanCheckDevices()
        {
            if (DownloadRunning) {
                return false;
            }
            var predicate = FilePath != null && !DownloadRunning;
            if (Devices == null) {
                return predicate;
            }
            foreach (var device in Devices)
            {
                predicate &= device.FileValidationStatus == ValidationStatus.Valid;
            }
            return predicate;
        }

        /// <summary>
        /// Logins are checked sequentially with the same chaining as StartDownload. With no devices
        /// nothing runs and DownloadRunning is left untouched.
        /// </summary>
        private async Task CheckDevices()
        {
            Task task = null;
            foreach (var device in Devices) {
                if (task == null) {
                    task = device.CheckDevice(FilePath);
                    continue;
                }
                task = await task.ContinueWith(x => device.CheckDevice(FilePath));
            }
            if (task != null) {
                await task?.ContinueWith(x => DownloadRunning = false);
            }
        }

        private void CancelDownload()
        {
            CancelRequested = true;
        }

        /// <summary>
        /// Closing is vetoed while a download runs. Otherwise every device's download service is
        /// disposed before the window closes.
        /// </summary>
        private void BeforeClosing(CancelEventArgs args)
        {
            if (DownloadRunning)
            {
                args.Cancel = true;
                return;
            }
            foreach (var device in Devices)
            {
                device.Dispose();
            }
        }
    }
}

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Brarivik.Fdt2.RfidDtm.Ui;
using Brarivik.Fdt2.RfidDtm.Ui.Models;
using Brarivik.Fdt2.RfidDtm.Ui.Models.ReaderStatus;

namespace DtmUi.Tests
{
    /// <summary>
    /// The views of the RFID test screen as the managers see them (the screen itself is WPF): tag
    /// list, buttons, log, reader values and firmware information.
    /// </summary>
    internal sealed class RfidViews : IFeatureRfidTagActions, IBasicUiButtons, IFeatureLogView, IFeatureReaderCommonValues, IFeatureFirmwareUpdate
    {
        public ObservableCollection<RfidTag> RfidTags { get; } = new ObservableCollection<RfidTag>();
        public bool TagOperationsActive { get; set; }
        public event EventHandler<TagActionRequestEventArgs> OnReadTagMemory;
        public event EventHandler<TagActionRequestEventArgs> OnWriteTagMemory;
        public event EventHandler<TagActionRequestEventArgs> OnWriteIncrementTagMemory;
        public event EventHandler<TagActionRequestEventArgs> OnWriteDecrementTagMemory;

        public readonly BlockingCollection<ERfidBasicButton> ButtonsReleased = new BlockingCollection<ERfidBasicButton>();
        public readonly List<string> Log = new List<string>();
        public readonly List<byte[]> Tids = new List<byte[]>();
        public readonly List<ReaderStatus> Statuses = new List<ReaderStatus>();
        public readonly List<string> FirmwareInfo = new List<string>();
        public readonly List<Tuple<bool, int, string>> FirmwareUpload = new List<Tuple<bool, int, string>>();

        public void AddOrUpdateRfidTag(RfidTag tag)
        {
            var existing = RfidTags.FirstOrDefault(t => t.EpcEquals(tag));
            if (existing != null) { existing.ReadCount++; existing.RSSI = tag.RSSI; return; }
            tag.TIDProperties = new TidProperties(new KeyResources()) { EPC = tag.EPC };
            RfidTags.Add(tag);
        }

        public void ClearTagList() => RfidTags.Clear();
        public bool SetStatusMessage(byte[] epc, string message) { Log.Add("status " + message); return true; }
        public void UpdateRfidEpcId(byte[] existingEpcId, byte[] newEpcId) { foreach (var t in RfidTags.Where(x => x.EpcEquals(existingEpcId)).ToList()) t.EPC = newEpcId; }
        public bool SetRfidTagTid(byte[] epc, byte[] tiDstream) { Tids.Add(tiDstream); return true; }

        public void Read(RfidTag tag, EIcMemoryLocation location, bool password) => OnReadTagMemory?.Invoke(this, new TagActionRequestEventArgs(tag, location, password));
        public void Write(RfidTag tag, EIcMemoryLocation location, bool password) => OnWriteTagMemory?.Invoke(this, new TagActionRequestEventArgs(tag, location, password, true));

        public bool GetButtonStatus(ERfidBasicButton button, ERfidBasicButtonProperty property) => true;
        public void SetButtonStatus(ERfidBasicButton button, ERfidBasicButtonProperty property, bool enable) { if (!enable) ButtonsReleased.Add(button); }

        public void AddLog(ELogType logType, string message) { lock (Log) Log.Add(logType + " " + message); }

        public string TransmitPower { get; set; }
        public string ReversePower { get; set; }
        public void AddStatus(ReaderStatus status) => Statuses.Add(status);

        public void CleanUpFirmwareDeviceInformations() => FirmwareInfo.Clear();
        public void AddFirmwareDeviceInformation(string description, string value) => FirmwareInfo.Add(description + "=" + value);
        public void SetFirmwareUpload(bool active, int percent, string message) { lock (FirmwareUpload) FirmwareUpload.Add(Tuple.Create(active, percent, message)); }
    }
}

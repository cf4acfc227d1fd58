using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using Brarivik.Model.Common.ExtensionLib;
using Brarivik.Model.DataModel.Resources;

namespace Brarivik.Fdt2.RfidDtm.Ui.Models
{
    /// <summary>
    /// A tag seen by the reader: its EPC, where and how well it was seen, and its TID properties.
    /// </summary>
    public class RfidTag : INotifyPropertyChanged
    {
        private byte[] _epc = new byte[0];

        public event PropertyChangedEventHandler PropertyChanged;

        public byte[] EPC
        {
            get { return _epc; }
            set { _epc = value ?? new byte[0]; OnPropertyChanged(); OnPropertyChanged(nameof(EpcAsString)); }
        }

        public string EpcAsString => _epc.ToHexHumanString();

        public DateTime TimeStamp { get; set; } = DateTime.Now;

        public byte AntennaNo { get; set; }

        /// <summary>Tag type the reader reported (used in tag memory requests).</summary>
        public byte TagType { get; set; } = 0x10;

        /// <summary>Signal strength in dBm as text (invariant culture), empty when the reader sent none.</summary>
        public string RSSI { get; set; } = string.Empty;

        public string RSSIMin { get; set; } = string.Empty;

        public string RSSIMax { get; set; } = string.Empty;

        public int Phase { get; set; }

        public int TransponderSlot { get; set; }

        public int ReadCount { get; set; } = 1;

        public TidProperties TIDProperties { get; set; }

        public bool EpcEquals(byte[] epc) => epc != null && _epc.SequenceEqual(epc);

        public bool EpcEquals(RfidTag tag) => tag != null && EpcEquals(tag.EPC);

        /// <summary>A copy with its own EPC array; the TID properties are shared.</summary>
        public RfidTag Clone()
        {
            var copy = (RfidTag)MemberwiseClone();
            copy._epc = _epc.CloneDeep();
            copy.PropertyChanged = null;
            return copy;
        }

        public string ToCsvHeaderString(string separator) =>
            string.Join(separator, "EPC", "TimeStamp", "AntennaNo", "RSSI", "RSSIMin", "RSSIMax", "Phase", "TransponderSlot", "ReadCount");

        public string ToCsvString(string separator) =>
            string.Join(separator, EpcAsString, TimeStamp.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), AntennaNo,
                RSSI, RSSIMin, RSSIMax,
                Phase, TransponderSlot, ReadCount);

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>A memory location offered for tag memory actions, with its caption.</summary>
    public class TidMemoryLocation
    {
        public EIcMemoryLocation MemoryLocation { get; set; }

        public string DisplayValue { get; set; }

        public override string ToString() => DisplayValue;
    }

    /// <summary>
    /// What the screen shows and edits for the focused tag: chip maker and model (from its TID),
    /// the memory location and its data, the access password and the last read/write result.
    /// Changes of location and data re-evaluate the tag buttons through the callbacks.
    /// </summary>
    public class TidProperties : INotifyPropertyChanged
    {
        private readonly IResourceServer _resources;
        private readonly Action[] _onChanged;
        private TidMemoryLocation _selectedMemoryLocation;
        private string _data = string.Empty;
        private string _errorReadWrite = string.Empty;
        private string _manufactorAndModel = string.Empty;
        private string _password = string.Empty;

        public event PropertyChangedEventHandler PropertyChanged;

        public TidProperties(IResourceServer resources, params Action[] onChanged)
        {
            _resources = resources;
            _onChanged = onChanged ?? new Action[0];
        }

        public byte[] EPC { get; set; }

        public IcModel Model { get; set; }

        public string ManufactorAndModel
        {
            get { return _manufactorAndModel; }
            set { _manufactorAndModel = value; OnPropertyChanged(); }
        }

        public TidMemoryLocation SelectedMemoryLocation
        {
            get { return _selectedMemoryLocation; }
            set { _selectedMemoryLocation = value; OnPropertyChanged(); OnPropertyChanged(nameof(WordLength)); Changed(); }
        }

        /// <summary>Data of the memory location as hex text.</summary>
        public string Data
        {
            get { return _data; }
            set { _data = value ?? string.Empty; OnPropertyChanged(); Changed(); }
        }

        /// <summary>Access password as 8 hex digits.</summary>
        public string Password
        {
            get { return _password; }
            set { _password = value ?? string.Empty; OnPropertyChanged(); }
        }

        public string ErrorReadWrite
        {
            get { return _errorReadWrite; }
            set { _errorReadWrite = value; OnPropertyChanged(); }
        }

        /// <summary>Start word of the selected location.</summary>
        public byte StartBlock => Layout(SelectedMemoryLocation?.MemoryLocation).Item1;

        /// <summary>Length in words of the selected location.</summary>
        public byte WordLength => Layout(SelectedMemoryLocation?.MemoryLocation).Item2;

        /// <summary>
        /// Start word and length in words of a memory location: the EPC after the PC word (its length
        /// from the EPC), the PC word, the two 2-word passwords of the reserved bank, the TID and the
        /// user memory (their sizes from the chip model when it is known).
        /// </summary>
        private Tuple<byte, byte> Layout(EIcMemoryLocation? location)
        {
            switch (location)
            {
                case EIcMemoryLocation.EpcAndUid:
                    return Tuple.Create((byte)2, (byte)Math.Max(1, (EPC?.Length ?? 12) / 2));
                case EIcMemoryLocation.ProtocolControlPc:
                    return Tuple.Create((byte)1, (byte)1);
                case EIcMemoryLocation.KillPassword:
                    return Tuple.Create((byte)0, (byte)2);
                case EIcMemoryLocation.AccessPassword:
                    return Tuple.Create((byte)2, (byte)2);
                case EIcMemoryLocation.TidMemory:
                    return Tuple.Create((byte)0, (byte)(Model?.TidWords ?? 6));
                case EIcMemoryLocation.UserMemory:
                    return Tuple.Create((byte)0, (byte)(Model?.UserWords ?? 4));
                default:
                    return Tuple.Create((byte)0, (byte)0);
            }
        }

        private void Changed()
        {
            foreach (var action in _onChanged)
                action?.Invoke();
        }

        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// A request to read or write the memory of a tag: the tag, where (bank location, start word,
    /// number of words), the data to write and the optional access password.
    /// </summary>
    public class TagActionRequestEventArgs : EventArgs
    {
        /// <summary>Takes location, data and password of the tag's TID properties.</summary>
        public TagActionRequestEventArgs(RfidTag tag, EIcMemoryLocation? memoryLocation, bool passwordUsage, bool write = false)
        {
            EPC = tag.EPC;
            TagType = tag.TagType;
            MemoryLocation = memoryLocation ?? EIcMemoryLocation.EpcAndUid;
            PasswordUsage = passwordUsage;
            var properties = tag.TIDProperties;
            IsKnownManufactorAndModel = properties?.Model != null;
            StartBlock = properties?.StartBlock ?? 0;
            BlockSize = properties?.WordLength ?? 0;
            Password = passwordUsage ? HexToBytes(properties?.Password) : null;
            Data = write ? HexToBytes(properties?.Data) : new byte[0];
        }

        public byte[] EPC { get; }

        public byte TagType { get; }

        public EIcMemoryLocation MemoryLocation { get; }

        public byte StartBlock { get; }

        public byte BlockSize { get; }

        public byte[] Data { get; }

        public bool PasswordUsage { get; }

        public byte[] Password { get; }

        public bool IsKnownManufactorAndModel { get; }

        private static byte[] HexToBytes(string hex)
        {
            hex = (hex ?? string.Empty).Replace(" ", string.Empty).Replace("-", string.Empty);
            return Marshalling.HexStringToByteArray(hex, string.Empty);
        }
    }

    /// <summary>One line of device information shown for the firmware update.</summary>
    public class FirmwareupdateInfo
    {
        public string Description { get; set; }

        public string Value { get; set; }
    }

    /// <summary>An antenna the HF diagnosis can measure with.</summary>
    public class AntennaHfConfig
    {
        public EAntenna Antenna { get; set; }

        public string DisplayValue { get; set; }

        public override string ToString() => DisplayValue;
    }

    /// <summary>A channel of the HF diagnosis chart with its low and high value.</summary>
    public class SeriesPointMinMax : INotifyPropertyChanged
    {
        private double _value1;
        private double _value2;

        public event PropertyChangedEventHandler PropertyChanged;

        public SeriesPointMinMax(string argument, string argumentInfo, double value1, double value2)
        {
            Argument = argument;
            ArgumentInfo = argumentInfo;
            _value1 = value1;
            _value2 = value2;
        }

        public string Argument { get; }

        public string ArgumentInfo { get; }

        public double Value1
        {
            get { return _value1; }
            set { _value1 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value1))); }
        }

        public double Value2
        {
            get { return _value2; }
            set { _value2 = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value2))); }
        }
    }

    public class SeriesPointMinMaxCollection : System.Collections.ObjectModel.ObservableCollection<SeriesPointMinMax> { }
}

namespace TorvoTo.InterfaceDrivers.Common
{
    public abstract class FrameBase
    {
        protected FrameBase(int identifier, byte[] data, long timestamp)
        {
            Identifier = identifier;
            Data = data;
            Timestamp = timestamp;
        }

        public int Identifier { get; set; }
        public byte[] Data { get; set; }
        public int FrameLength => Data?.Length ?? 0;
        public long Timestamp { get; set; }
        public bool IsExtended { get; set; }
        public bool IsErrorFrame { get; set; }
    }

    public class CanFrame : FrameBase
    {
        public CanFrame(int identifier, byte[] data) : this(identifier, data, 0) { }
        public CanFrame(int identifier, byte[] data, long timestamp) : base(identifier, data, timestamp) { }

        public bool IsRemote { get; set; }
    }

    public class CanFDFrame : FrameBase
    {
        public CanFDFrame(int identifier, byte[] data) : this(identifier, data, 0) { }
        public CanFDFrame(int identifier, byte[] data, long timestamp) : base(identifier, data, timestamp) { }

        public bool IsErrorPassive { get; set; }
        public bool BitRateSwitch { get; set; }
    }
}

using System.Runtime.Serialization;
using Fdt.Dtm;

namespace Brarivik.Fdt2.RfidDtm.Trfid.Messages
{
    /// <summary>
    /// Log record of one piece of device traffic. The member names are the serialized data-member
    /// names, so renaming a property changes the contract unless an explicit Name is set on the
    /// attribute.
    /// </summary>
    [DataContract]
    public sealed class TrfidLogEventMessage : DtmEventMessage
    {
        /// <summary>
        /// Commandnumber of the trfid log message
        /// </summary>
        [DataMember]
        public int cmdNb { get; private set; }
        /// <summary>
        /// Buffer of the trfid log message
        /// </summary>
        [DataMember]
        public byte[] buf { get; private set; }
        /// <summary>
        /// Type of the trfid log message
        /// </summary>
        [DataMember]
        public string type { get; private set; }
        /// <summary>
        /// Destination of the trfid log message
        /// </summary>
        [DataMember]
        public int destination { get; private set; }
        /// <summary>
        /// Source of the trfid log message
        /// </summary>
        [DataMember]
        public int source { get; private set; }
        /// <summary>
        /// ErrorNumber of the trfid log message
        /// </summary>
        [DataMember]
        public int error { get; private set; }
        /// <summary>
        /// TimestampData of the trfid log message
        /// </summary>
        [DataMember]
        public byte[] timestampData { get; private set; }

        /// <summary>
        /// There is no parameterless constructor; DataContractSerializer creates instances without
        /// calling a constructor, so on deserialization none of the code here runs.
        /// </summary>
        public TrfidLogEventMessage(int givenCmdNb, byte[] givenBuf, string givenType, int givenDestination, int givenSource, int givenError, byte[] givenTimestampData)
            : base()
        {
            cmdNb = givenCmdNb;
            // Both byte arrays are stored without null checks or copies, so null is possible and
            // the caller's array is shared with this message.
            buf = givenBuf;
            type = givenType;
            destination = givenDestination;
            source = givenSource;
            error = givenError;
            timestampData = givenTimestampData;
        }
    }
}

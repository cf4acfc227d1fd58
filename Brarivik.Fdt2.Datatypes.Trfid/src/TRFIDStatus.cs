namespace Brarivik.Fdt2.Datatypes.Trfid
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Provides the most recently updated status information.
    /// </summary>
    [DataContract]
    public sealed class TRFIDStatus : Fdt.FdtDatatype<TRFIDStatus>
    {
        /// <summary>
        /// Gets or sets the upper level status code.
        /// </summary>
        [DataMember(IsRequired = true)]
        public int DeviceStatus { get; set; }

        /// <summary>
        /// Gets or sets the command-specific status.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int? CommandStatus { get; set; }

        /// <summary>
        /// Gets or sets the status of the communication.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int? CommunicationStatus { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDStatus"/> class.
        /// </summary>
        public TRFIDStatus()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TRFIDStatus"/> class.
        /// </summary>
        /// <param name="deviceStatus">Upper level status code.</param>
        public TRFIDStatus(int deviceStatus)
        {
            // Only DeviceStatus is required on the wire; CommandStatus and CommunicationStatus
            // stay null here and so mean "not reported" rather than zero.
            this.DeviceStatus = deviceStatus;
        } 
    }
}

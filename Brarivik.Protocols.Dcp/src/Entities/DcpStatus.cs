/*
 * Pairs a status ID with a severity and optional text. The parameterless constructor yields
 * IdNotSet, NotDefined and an empty message; ToString gives "Error|IdNameTooLong|details" style
 * output.
 */
using Brarivik.Protocols.Dcp.Enums;

namespace Brarivik.Protocols.Dcp.Entities
{
    public class DcpStatus
    {
        public DcpStatusId DcpStatusId { get; set; }

        public StatusSeverity Severity { get; set; }

        public string MessageDetails { get; set; }

        public DcpStatus()
            : this(DcpStatusId.IdNotSet, StatusSeverity.NotDefined)
        {
        }

        public DcpStatus(DcpStatusId dcpStatusId, StatusSeverity severity, string messageDetails = "")
        {
            DcpStatusId = dcpStatusId;
            Severity = severity;
            MessageDetails = messageDetails;
        }

        public override string ToString() => $"{Severity}|{DcpStatusId}|{MessageDetails}";
    }
}

using System.Linq;
using TorvoTo.JallaFen.Api.Misc;

namespace TorvoTo.JallaFen.Api.ResponseMessages
{
    /// <summary>
    /// The CAN BootUp Message (received from the device automatically on power up)
    /// </summary>
    public class BootUpResponseMessage : DeviceConfigurationCAN.CANReadRXIdResponseMessage
    {
    }
}

// Stand-in for the M2Mqtt client library: exceptions (uPLibrary.Networking.M2Mqtt.Exceptions).
using System;

namespace uPLibrary.Networking.M2Mqtt.Exceptions
{
    public class MqttCommunicationException : Exception
    {
        public MqttCommunicationException(string message) : base(message)
        {
        }
    }

    public class MqttConnectionException : Exception
    {
        public MqttConnectionException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}

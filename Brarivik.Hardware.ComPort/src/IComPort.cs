/*
 * Contract for a port whose operations report success as a bool, while incoming bytes and errors
 * arrive through events.
 */
using System;

namespace Brarivik.Hardware.ComPort
{
    public interface IComPort
    {
        event EventHandler<ReceiveDataEventArgs> OnDataReceived;
        event EventHandler<ErrorMessagesEventArgs> OnErrorMessageReceived;

        bool Open();
        bool Close();
        bool Write(Byte[] data);
        bool SetBaudRate(Int32 baudRate);
        bool SetComPortName(String comPortName);
        /// <summary>
        /// Hands the names back through the ref array rather than a return value.
        /// </summary>
        bool GetComPortNames(ref String[] comPortNames);
    }
}

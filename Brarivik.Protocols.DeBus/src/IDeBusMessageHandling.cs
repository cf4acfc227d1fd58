using System;
using Brarivik.Hardware.ComPort;

namespace Brarivik.Protocols.DeBus
{
    /// <summary>Interface for DeBus message handling</summary>
    public interface IDeBusMessageHandling
    {

        /// <summary>Event, will be called after receiving new messages</summary>
        event EventHandler<ErrorMessagesEventArgs> OnErrorMessageReceived;

        /// <summary>Event, will be called after receiving new messages</summary>
        event EventHandler<ReceiveDeBusMessageEventArgs> OnDeBusMessageReceived;

        /// <summary>
        /// Raised after a frame has been written successfully. It is not raised if all write
        /// attempts fail.
        /// </summary>
        event EventHandler<SendDeBusMessageEventArgs> OnDeBusMessageSend;

        /// <summary>Open COM port</summary>
        /// <returns>True if port is open, otherwise false</returns>
        bool Open();

        /// <summary>Close COM port</summary>
        /// <returns>True is port close, otherweise false</returns>
        bool Close();

        /// <summary>Write DeBus message</summary>
        /// <param name="deBusMessageForCommand">Given DeBus message for regular debug request</param>
        /// <returns>True if writing was successful, otherwise false</returns>
        bool Write(DeBusMessage deBusMessageForCommand);

        /// <summary>Read next received DeBus message</summary>
        /// <returns>Valid message for valid dequeue operation, otherwise null</returns>
        DeBusMessage Read();

        /// <summary>Find is design as non blocking function.</summary>
        /// <param name="searchedCommandNumber">Search messages for command code</param>
        /// <returns>Found message, otherwise null</returns>
        DeBusMessage Find(byte searchedCommandNumber);

        /// <summary>Find is design as blocking function.</summary>
        /// <param name="searchedCommandNumber">Search messages for command code</param>
        /// <param name="waitTime">Defines the time for blocking alive state</param>
        /// <returns>Found message, otherwise null</returns>
        DeBusMessage Find(byte searchedCommandNumber, int waitTime);

        /// <summary>Search message in received queue for a command code and delete it</summary>
        /// <param name="searchedCommandNumber">Defined the searched command code</param>
        /// <returns>True if search was successful, otherwise false</returns>
        bool Delete(byte searchedCommandNumber);

        /// <summary>Get number of buffered messages</summary>
        /// <returns>Return the number of messages in queue</returns>
        int NumberOfBufferedMessages { get; }

        /// <summary>Set COM port baudrate</summary>
        /// <param name="baudRate">Wanted baudrate</param>
        /// <returns>True if setting was successful, otherwise false</returns>
        bool SetBaudRate(int baudRate);

        /// <summary>Set COM port name</summary>
        /// <param name="comPortName">Wanted com port name</param>
        /// <returns>True if setting was successful, otherwise false</returns>
        bool SetComPortName(string comPortName);

        /// <summary>Searching for connected com port names</summary>
        /// <param name="comPortNames">Returning refererence to an array of found com port names</param>
        /// <returns>True if searching was successful, otherwise false</returns>
        bool GetComPortNames(ref string[] comPortNames);
    }
}

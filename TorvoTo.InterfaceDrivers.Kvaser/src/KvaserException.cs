using K = Kvaser.CanLib;
using System;
using TorvoTo.InterfaceDrivers.Common;
using NLog;

namespace TorvoTo.InterfaceDrivers.Kvaser
{
    /// <summary>
    /// Exception thrown by the Kvaser driver
    /// </summary>
    public class KvaserException : Exception
    {
        /// <summary>
        /// Every constructor logs on creation, so the error is recorded even if the exception is
        /// caught and ignored.
        /// </summary>
        private static Logger logger = NLog.LogManager.GetLogger("KvaserDriver");
        /// <summary>
        /// Gets exception related to logger.
        /// </summary>
        public Exception LoggerException { get; private set; }

        /// <summary>
        /// Constructor for kvaser exception.
        /// </summary>
        public KvaserException(bool factory=false)
        {
            // A failing logger must not stop the exception from being built; its error is kept in
            // LoggerException.
            try
            {
                logger.Error("Empty kvaser exception thrown.");
            }
            catch(Exception loggerEx)
            {
                LoggerException = loggerEx;
            }
        }

        /// <summary>
        /// Constructor for kvaser exception.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="canInterface">Can interface that Driver failed on.</param>
        public KvaserException(string message, KvaserCanInterface canInterface = null)
            :base(message)
        {
            try
            {
                logger.Error("Kvaser exception thrown.; Message: \"{0}\"; {1}", message, (canInterface==null)? String.Empty : $"Interface: \"{canInterface.ToString()}\"");
            }
            catch (Exception loggerEx)
            {
                LoggerException = loggerEx;
            }
        }

        /// <summary>
        /// Constructor for kvaser exception.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="inner">Exception that has been caught during Driver exception generation.</param>
        public KvaserException(string message, Exception inner)
            :base(message,inner)
        {
            try
            {
                logger.Error("Kvaser exception thrown.; Message: \"{0}\"", message);
            }
            catch (Exception loggerEx)
            {
                LoggerException = loggerEx;
            }

        }

        /// <summary>
        /// Constructor for kvaser exception.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="innerCode">Error code returned from Canlib driver.</param>
        /// <param name="canInterface">Can interface that Driver failed on.</param>
        /// <param name="inner">Exception that has been caught during Driver exception generation.</param>
        public KvaserException(string message, InterfaceError innerCode, KvaserCanInterface canInterface = null, Exception inner = null)
            :base(message,inner)
        {
            try
            {
                // Assigned before the log call because InnerMessage reads InnerCode.
                InnerCode = innerCode;
                logger.Error("Kvaser exception thrown.; Message: \"{0}\"; Inner Message: \"{1}\"; Inner Code: \"{2}\"; {3}", 
                                                                                                                        message, 
                                                                                                                        InnerMessage, 
                                                                                                                        innerCode,
                                                                                                                        (canInterface == null) ? String.Empty : $"Interface: \"{canInterface.ToString()}\"");
            }
            catch (Exception loggerEx)
            {
                LoggerException = loggerEx;
            }

        }

        public string InnerMessage
        {
            get
            {
                string error;
                // Text is looked up on each read from the stored code; nothing is cached.
                global::Kvaser.CanLib.Canlib.canGetErrorText(InnerCode, out error);
                return error;
            }

        }

        public InterfaceError InnerCode { get; private set; }
    }
}

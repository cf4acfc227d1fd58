/*
 * Flattens an exception into a type name, a message and a numeric code, and rebuilds an exception
 * from them later; stack trace and inner exceptions are not carried across.
 */
using Brarivik.Protocols.Mtxp.Connector.Enums;
using System;

namespace Brarivik.Protocols.Mtxp.Connector.Exceptions
{
    /// <summary>
    /// Container-Class to serialize objects of type exception
    /// </summary>
	public class ExceptionContainer
	{
        public ExceptionContainer()
        {
        }

        /// <summary>
        /// Only the type name, message and code are kept. Non-Brarivik exceptions store the code 0.
        /// </summary>
        public ExceptionContainer(Exception ex)
            : this()
        {
            TypeClass = ex.GetType().FullName;
            Message = ex.Message;

            if (ex is BrarivikException)
            {
                ErrorCode = (int)((BrarivikException)ex).ErrorCode;
            }
            else
            {
                ErrorCode = 0;
            }
        }

        public string TypeClass { get; set; }

        public string Message { get; set; }
 
        public int ErrorCode { get; set; }

        public Exception GetNativeException()
        {
            try
            {
                // The stored name has no assembly part, so Type.GetType resolves only types of the
                // calling assembly or the core library; other types, and non-exception types,
                // become a plain Exception.
                var lExType = Type.GetType(TypeClass);
                if (lExType == null || !typeof(Exception).IsAssignableFrom(lExType))
                {
                    lExType = typeof(Exception);
                }

                // The type needs a public constructor taking one string. Without one, or with a
                // null TypeClass, the catch returns a plain Exception holding the message.
                var lInstance = lExType
                    .GetConstructor(new[] { typeof(string) })
                    .Invoke(new object[] { Message });

                // The int code is cast back to the enum, so a rebuilt Brarivik exception gets its
                // stored code instead of the default.
                if (lInstance is BrarivikException)
                {
                    ((BrarivikException)lInstance).ErrorCode =
                        (MtxpComErrorCodes)ErrorCode;
                }

                return (Exception)lInstance;
            }
            catch
            {
                return new Exception(Message);
            }
        }
    }
}

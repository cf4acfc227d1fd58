using System;
using Brarivik.Protocols.Mtxp.Connector.Enums;

namespace Brarivik.Protocols.Mtxp.Connector.Exceptions
{
    /// <summary>
    /// Container for Exceptions to deserialize them through communication interface
    /// </summary>
    public class ExceptionContainer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionContainer"/> class.
        /// </summary>
        public ExceptionContainer() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionContainer"/> class.
        /// </summary>
        /// <param name="ex">The ex to wrap.</param>
        public ExceptionContainer(Exception ex):this()
        {
            // The name is not assembly-qualified. Type.GetType resolves it only from the calling
            // assembly or mscorlib, and any other type falls back to Exception.
            this.TypeClass = ex.GetType().FullName;
            this.Message = ex.Message;
            // Exceptions outside the BrarivikException family carry ErrorCode 0.
            if (ex is BrarivikException)
                this.ErrorCode = (int)((BrarivikException)ex).ErrorCode;
            else
                this.ErrorCode = 0;
        }

        /// <summary>
        /// Gets or sets the type class of the wrapped class.
        /// </summary>
        /// <value>
        /// The type class.
        /// </value>
        public string TypeClass { get; set; }
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        public string Message { get; set; }
        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        /// <value>
        /// The error code.
        /// </value>
        public int ErrorCode { get; set; }

        /// <summary>
        /// Gets the native exception.
        /// </summary>
        /// <returns></returns>
        public Exception GetNativeException()
        {
            try
            {
                var lType = Type.GetType(this.TypeClass) ?? typeof(Exception);
                if (!typeof(Exception).IsAssignableFrom(lType))
                    lType = typeof(Exception);
                // The type needs a public constructor taking one string. If there is none, Invoke
                // on null throws and the catch returns a plain Exception.
                var lationConstructorInfo = lType
                .GetConstructor(new Type[] { typeof(string) });

                var lException = lationConstructorInfo.Invoke(new object[] { this.Message });
                // Restores the code cast back from int, so numbers without a named
                // MtxpComErrorCodes value still pass through.
                if (lException is BrarivikException)
                    ((BrarivikException)lException).ErrorCode = (MtxpComErrorCodes)this.ErrorCode;
                return (Exception)lException;
            }
            catch
            {
                // Only the message survives. The inner exception and stack trace are never
                // carried.
                return new Exception(this.Message);
            }
        }
    }
}

/*
 * Pairs a result value with a status and a message, built through the Success or Failure factory.
 * Both factories turn a null message into an empty string, so Message is never null on responses
 * built this way.
 */
namespace Brarivik.Protocols.Mtxp.Connector
{
    public class MtxpResponse<T>
    {
        public T Data { get; set; }

        public string Message { get; set; }

        public MtxpResponseStatus Status { get; set; }

        public static MtxpResponse<T> Success(T data, string message = null)
        {
            return new MtxpResponse<T>
            {
                Data = data,
                Message = message ?? string.Empty,
                Status = MtxpResponseStatus.Success
            };
        }

        /// <summary>
        /// Data becomes default(T), which is null for reference and nullable types but zero for
        /// plain value types.
        /// </summary>
        public static MtxpResponse<T> Failure(string message = null)
        {
            return new MtxpResponse<T>
            {
                Data = default(T),
                Message = message ?? string.Empty,
                Status = MtxpResponseStatus.Failure
            };
        }
    }
}

namespace Brarivik.Protocols.Ibtp
{
    /// <summary>
    /// The IBTP result.
    /// </summary>
    /// <typeparam name="T">Payload data type</typeparam>
    public class IbtpResult<T>
    {
        /// <summary>
        /// Gets or sets the execution status.
        /// </summary>
        public IbtpExecutionStatus ExecutionStatus { get; set; }

        /// <summary>
        /// Gets or sets the resulting data.
        /// </summary>
        public T Data { get; set; }

        /// <summary>
        /// Creates a result.
        /// </summary>
        public static IbtpResult<IbtpFrame> Create(IbtpFrame frame, IbtpExecutionStatus status = IbtpExecutionStatus.Success)
        {
            // Returns IbtpResult<IbtpFrame> whatever T is, so it can be called through any closed
            // type, such as IbtpResult<int>.Create(frame).
            return new IbtpResult<IbtpFrame> { Data = frame, ExecutionStatus = status };
        }

        /// <summary>
        /// Creates a result.
        /// </summary>
        public static IbtpResult<T> Create(T frames, IbtpExecutionStatus status = IbtpExecutionStatus.Success)
        {
            return new IbtpResult<T> { Data = frames, ExecutionStatus = status };
        }
    }
}

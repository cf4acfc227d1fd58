namespace TorvoTo.JallaFen.Api.Misc
{
    /// <summary>
    /// Specifies receive modes used for short and enhanced serial messages.
    /// </summary>
    public enum SPCRXMode : byte
    {
        /// <summary>
        /// The message is sent once rather than repeated periodically.
        /// </summary>
        OneShotSending,
        PeriodicalSending,
    }
}

namespace Brarivik.Protocols.Ibtp
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Event arguments for <see cref="Ibtp"/> communication events.
    /// </summary>
    public class IbtpErrorArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the status list.
        /// </summary>
        public List<IbtpStatus> StatusList { get; set; } = new List<IbtpStatus>();
    }
}

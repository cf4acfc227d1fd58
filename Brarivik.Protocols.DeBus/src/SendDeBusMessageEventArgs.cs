/*
 * Carries a message that Write has just sent successfully to OnDeBusMessageSend subscribers. The
 * property reads and writes this protected field, so derived classes share it.
 */
using System;

namespace Brarivik.Protocols.DeBus
{
    public class SendDeBusMessageEventArgs : EventArgs
    {
        #region Attributes

        protected DeBusMessage _deBusMessage;

        #endregion

        #region Constructor

        public SendDeBusMessageEventArgs(DeBusMessage deBusMessage)
        {
            _deBusMessage = deBusMessage;
        }

        #endregion

        #region Properties

        public DeBusMessage DeBusMessage
        {
            get { return _deBusMessage; }
            set { _deBusMessage = value; }
        }

        #endregion

    }
}

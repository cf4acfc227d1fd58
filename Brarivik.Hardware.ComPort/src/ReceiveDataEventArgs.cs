/*
 * Event data that hands a received byte array to a handler. The array reference is stored as
 * passed, so any writes to its contents are seen by everyone holding it.
 */
using System;

namespace Brarivik.Hardware.ComPort
{
    public class ReceiveDataEventArgs : EventArgs
    {
        #region ~ MEMBER VARIABLES ~
        protected Byte[] _receiveData;
        #endregion ~ MEMBER VARIABLES ~

        #region ~ CONSTRUCTOR ~
        public ReceiveDataEventArgs(Byte[] receiveData)
        {
            _receiveData = receiveData;
        }
        #endregion

        #region ~ PUBLIC PROPERTIES ~
        public Byte[] ReceiveData
        {
            get { return _receiveData; }
            set { _receiveData = value; }
        }
        #endregion
    }
}

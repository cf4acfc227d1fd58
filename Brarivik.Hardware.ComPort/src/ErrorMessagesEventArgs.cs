/*
 * Event data that carries a list of error message strings to a handler. The constructor and setter
 * store the list reference as given, so the caller and handler share one list.
 */
using System;
using System.Collections.Generic;

namespace Brarivik.Hardware.ComPort
{
    public class ErrorMessagesEventArgs : EventArgs
    {
        #region ~ MEMBER VARIABLES ~
        protected List<String> _errorMessagesList;
        #endregion ~ MEMBER VARIABLES ~

        #region ~ CONSTRUCTOR ~
        public ErrorMessagesEventArgs(List<String> errorMessagesList)
        {
            _errorMessagesList = errorMessagesList;
        }
        #endregion

        #region ~ PUBLIC PROPERTIES ~
        public List<String> ErrorMessagesList
        {
            get { return _errorMessagesList; }
            // Replacing the list here affects every later reader of this same args object.
            set { _errorMessagesList = value; }
        }
        #endregion
    }
}

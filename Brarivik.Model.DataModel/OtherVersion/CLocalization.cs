/*
 * Captures the current culture's decimal separator and digit-grouping character once, at
 * construction, by formatting sample numbers with the VB runtime and taking the character after
 * the first digit. Read-only properties expose the values, which do not follow later culture
 * changes and are null after Dispose.
 */
using Microsoft.VisualBasic;
using System;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic.CompilerServices;
using log4net;

namespace Brarivik.Model.DataModel
{
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class CLocalization : IDisposable
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(CLocalization));
        private string mDecimalChar;
        public string DecimalChar
        {
            get
            {
                string functionReturnValue = default(string);
                functionReturnValue = mDecimalChar;
                return functionReturnValue;
            }
        }

        private string mThousandGroupDigit;
        public string ThousandGroupDigit
        {
            get
            {
                string functionReturnValue = default(string);
                functionReturnValue = mThousandGroupDigit;
                return functionReturnValue;
            }
        }

        /// <summary>
        /// Converts 1.5 with the current culture and takes the second character, so "1.5" gives "."
        /// and "1,5" gives ",".
        /// </summary>
        private string GetDecimalChar()
        {
            string functionReturnValue = default(string);
            functionReturnValue = Strings.Mid(Conversions.ToString(1.5), 2, 1);
            return functionReturnValue;
        }
        /// <summary>
        /// Formats 1000 with grouping on and no decimals and takes the second character, so "1,000"
        /// gives ",". Without grouping the text is "1000", and its second character "0" is mapped
        /// to an empty string.
        /// </summary>
        private string GetThousandGroupDigit()
        {
            string functionReturnValue = default(string);
            string thGrp = Strings.Mid(Strings.FormatNumber(1000, 0, TriState.UseDefault, TriState.UseDefault, TriState.True), 2, 1);
            if (Operators.CompareString(thGrp, "0", false) == 0)
                thGrp = "";
            functionReturnValue = thGrp;
            return functionReturnValue;
        }

        public CLocalization() : base()
        {
            mDecimalChar = GetDecimalChar();
            mThousandGroupDigit = GetThousandGroupDigit();
        }

        #region "IDisposable Support"
        private bool disposedValue;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
        /// <summary>
        /// After this runs, both properties return null.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    mDecimalChar = null;
                    mThousandGroupDigit = null;
                }
            }
            disposedValue = true;
        }
    }
}

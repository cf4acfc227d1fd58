/*
 * Detects the current culture's decimal separator and digit-group separator once, at construction,
 * by formatting sample numbers and reading their second character.
 */
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using Brarivik.Common.Logging;

namespace Brarivik.Model.DataModel
{
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class CLocalization
    {
        private string _decimalChar;
        private string _thousandGroupDigit;

        public string DecimalChar
        {
            get { return _decimalChar; }
        }

        public string ThousandGroupDigit
        {
            get { return _thousandGroupDigit; }
        }

        /// <summary>
        /// For example, 1.5 formats as "1.5" or "1,5", and the character at 1-based position 2 is
        /// the separator.
        /// </summary>
        private string GetDecimalChar()
        {
            return Strings.Mid(Conversions.ToString(1.5), 2, 1);
        }

        /// <summary>
        /// With grouping forced on, 1000 formats as "1,000" or "1.000", giving the separator. If
        /// the culture inserts no separator, the text is "1000" and its second character "0" is
        /// turned into an empty string.
        /// </summary>
        private string GetThousandGroupDigit()
        {
            string thousandTest = Strings.Mid(Strings.FormatNumber(1000, 0, Constants.vbUseDefault, Constants.vbUseDefault, Constants.vbTrue), 2, 1);
            if (Operators.CompareString(thousandTest, "0", false) == 0)
            {
                thousandTest = string.Empty;
            }
            return thousandTest;
        }

        public CLocalization()
        {
            _decimalChar = GetDecimalChar();
            _thousandGroupDigit = GetThousandGroupDigit();
        }
    }
}

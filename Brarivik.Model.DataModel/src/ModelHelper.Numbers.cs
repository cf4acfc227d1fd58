using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Brarivik.Model.DataModel
{
    internal static partial class ModelHelper
    {
        private static readonly string[] TechPrefixes = { "p", "n", "u", "m", "", "k", "M", "G", "T" };

        /// <summary>
        /// "4,7k" or "4.7 kOhm" (unit given) to 4700: a number with an optional SI prefix (p…T) in
        /// front of the unit.
        /// </summary>
        public static double TechExponent2Number(ref string text, string unit)
        {
            string s = text.Trim();
            if (!string.IsNullOrEmpty(unit) && s.EndsWith(unit)) s = s.Substring(0, s.Length - unit.Length).Trim();
            int exponent = 0;
            if (s.Length > 0 && !char.IsDigit(s[s.Length - 1]))
            {
                int idx = Array.IndexOf(TechPrefixes, s.Substring(s.Length - 1));
                if (idx < 0) throw new FormatException("Unknown prefix in '" + text + "'");
                exponent = (idx - 4) * 3;
                s = s.Substring(0, s.Length - 1).Trim();
            }
            return double.Parse(s.Replace(Localization.DecimalChar, "."), NumberStyles.Float, CultureInfo.InvariantCulture) * Math.Pow(10, exponent);
        }

        /// <summary>"1,5E3" (unit optional at the end) to 1500.</summary>
        public static double Scientific2Number(ref string text, string unit)
        {
            string s = text.Trim();
            if (!string.IsNullOrEmpty(unit) && s.EndsWith(unit)) s = s.Substring(0, s.Length - unit.Length).Trim();
            return double.Parse(s.Replace(Localization.DecimalChar, "."), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>How deep GetParameterDescAsScript resolves a description field.</summary>
    internal enum eScriptProcessMode
    {
        SCRIPT_FLAT,
        SCRIPT_DEEP
    }
}

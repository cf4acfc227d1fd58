using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Media;

namespace Brarivik.Model.Ui.Grid
{
    /// <summary>
    /// Detects scripts in arguments and converts argument strings
    /// </summary>
    public static class ArgumentParser
    {
        /// <summary>
        /// Regular expressions that identify a connection script.
        /// 
        /// The valid scripts are based on the following regexes:
        /// "G.item(\".+\").item(\".+\")"
        /// "G.item(\".+\")"
        /// "P.item(\".+\")"
        /// "ENV.item(\".+\")"
        /// "CONFM.item(\".+\")"
        /// "CONFCH.item(\".+\")"
        /// "CONFG.item(\".+\")"
        /// "GETTEXT.item(\".+\")"
        /// ".item"
        /// 
        /// </summary>
        readonly static List<string> regExprToCheck = new List<string>()
        {
                               "G.item\\(\".+\"\\).item\\(\".+\"\\)",   //  G.item("G105").item("VARW100")
                               "G.item\\(\".+\"\\)",                    //  G.item("G105")
                               "P.item\\((\".+\")",                     //  P.item("CCA")                 
                               "ENV.item\\((\".+\")",                   //  ENV.item("COMMRESP")
                               "CONFM.item\\((\".+\")",                 //  CONFM.item("mem[0].prev")
                               "CONFCH.item\\((\".+\")",                //  CONFCH.item("chartab[0]")
                               "CONFG.item\\((\".+\")",                 //  CONFG.item("TEST_GENERAL_VERSION.Value")
                               "GETTEXT.item\\((\".+\")",               //  GETTEXT.item("Parameter.Description")
                               ".item"                                  //  ".item" -> very general regexp
        };

        /// <summary>
        /// Check whether the given argument contains scripts
        /// </summary>
        public static bool VerifyContainsScript(string code)
        {
            bool containsScript = false;

            // Null or empty text is never treated as a script, so callers get the raw value back
            // unchanged.
            if (string.IsNullOrEmpty(code))
            {
                return false;
            }

            // Check the cases in the above regExprToCheck list
            foreach (string expressionToCheck in regExprToCheck)
            {
                // Patterns are unescaped, so the '.' before "item" matches any character and
                // ".item" alone matches any text that contains "item" after at least one
                // character. The match is case-insensitive, so "g.ITEM(...)" also counts as a
                // script.
                var m = Regex.Matches(code, expressionToCheck,RegexOptions.IgnoreCase);

                // if one expression matches, the script signature is found
                if (m.Count > 0)
                {
                    // The loop does not stop at the first hit, so every pattern is always tested
                    // even after a match is found.
                    containsScript = true;
                }
            }

            return containsScript;
        }  // VerifyContainsScript

        /// <summary>
        /// Converts a string to color
        /// </summary>
        /// <returns>Color</returns>
        public static Color GetColor( string argument)
        {
            // The text is read in BGR order: the first two hex digits are blue and the last two
            // are red. For example, "0000FF" gives red 255, green 0, blue 0. It needs at least six
            // characters, and each pair must be valid hex or Byte.Parse throws.
            byte r = Byte.Parse(argument.Substring(4, 2), NumberStyles.HexNumber);
            byte g = Byte.Parse(argument.Substring(2, 2), NumberStyles.HexNumber);
            byte b = Byte.Parse(argument.Substring(0, 2), NumberStyles.HexNumber);

            // FromRgb always makes the colour fully opaque, with alpha 255.
            Color newColor = Color.FromRgb(r, g, b);

            return newColor;
        }

    }  // ArgumentParser
}

/*
 * Static helpers for grid arguments: they turn a six-digit hex text into a colour and test whether
 * an argument text looks like a script reference.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Media;

namespace Brarivik.Model.Ui.Grid
{
	public static class ArgumentParser
	{
		/// <summary>
		/// The hex pairs are read in blue-green-red order, so the last pair is red and the first is
		/// blue. For example, "0000FF" gives pure red. The text needs at least six characters.
		/// </summary>
		public static Color GetColor(string argument)
		{
			return Color.FromRgb(
				byte.Parse(argument.Substring(4, 2), NumberStyles.HexNumber),
				byte.Parse(argument.Substring(2, 2), NumberStyles.HexNumber),
				byte.Parse(argument.Substring(0, 2), NumberStyles.HexNumber));
		}

		public static bool VerifyContainsScript(string code)
		{
			var returnValue = false;
			if (string.IsNullOrEmpty(code))
			{
				return false;
			}
			// The last pattern needs only some character before "item", so it matches whenever any
			// of the other patterns does.
			foreach (var iRegExpr in regExprToCheck)
			{
				if (Regex.Matches(code, iRegExpr, RegexOptions.IgnoreCase).Count > 0)
				{
					returnValue = true;
				}
			}
			return returnValue;
		}

		private static readonly List<string> regExprToCheck = new List<string>()
		{
			@"G.item\("".+""\).item\("".+""\)",
			@"G.item\("".+""\)",
			@"P.item\(("".+"")",
			@"ENV.item\(("".+"")",
		        @"CONFM.item\(("".+"")",
		        @"CONFCH.item\(("".+"")",
		        @"CONFG.item\(("".+"")",
		        @"GETTEXT.item\(("".+"")",
			@".item"
		};
	}
}

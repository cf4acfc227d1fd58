using System;
using System.Runtime.InteropServices;
using Cognex.DataMan.CogNamer.Logging;

namespace Cognex.DataMan.CogNamer.Common
{
	/// <summary>
	/// Process-wide settings of the CogNamer code: the logger every class takes its own logger from,
	/// the platform checks, and the folder the system configuration files live under.
	/// </summary>
	public static class CogNamerEnvironment
	{
		/// <summary>
		/// Set before the first CogNamer object is created; each class takes ForType&lt;T&gt;() once.
		/// </summary>
		public static ILogger Logger { get; set; } = new ConsoleLogger(LogLevel.Information);

		public static bool RunningOnLinux => Environment.OSVersion.Platform == PlatformID.Unix;

		public static bool RunningOnARM => RuntimeInformation.ProcessArchitecture == Architecture.Arm;

		/// <summary>
		/// Prefix of the system paths (/etc/..., /bin/hostname) the network settings are written to.
		/// Empty means the real root; a folder keeps the configuration writers inside it.
		/// </summary>
		public static string SystemRoot { get; set; } = string.Empty;
	}
}

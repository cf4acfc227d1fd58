using System.Diagnostics;

namespace Cognex.DataMan.CogNamer.Common
{
	public static class CommandExecutionUtils
	{
		/// <summary>
		/// Runs a program, waits for it to end and returns what it wrote to stdout and stderr.
		/// </summary>
		public static string RunProcess(string fileName, string arguments, out int exitCode)
		{
			var startInfo = new ProcessStartInfo(fileName, arguments)
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				CreateNoWindow = true
			};

			using (var process = Process.Start(startInfo))
			{
				var errorOutput = process.StandardError.ReadToEndAsync();
				var output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				exitCode = process.ExitCode;
				return output + errorOutput.Result;
			}
		}
	}
}

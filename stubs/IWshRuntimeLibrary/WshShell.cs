// Stand-in for the Windows Script Host's COM interop assembly (IWshRuntimeLibrary). Only Run is
// served: it runs a Windows-style command line as a process of this system.
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace IWshRuntimeLibrary
{
	public interface WshShell
	{
		int Run(string command, ref object windowStyle, ref object waitOnReturn);
	}

	public class WshShellClass : WshShell
	{
		/// <summary>
		/// Expands %variables% (names matched without regard to case, as on Windows), turns
		/// backslashes into this system's separator and starts the program the line names. With
		/// waitOnReturn true it waits and returns the exit code, otherwise 0 at once. A program
		/// that can't be started throws.
		/// </summary>
		public int Run(string command, ref object windowStyle, ref object waitOnReturn)
		{
			string line = Regex.Replace(command, "%([^%]+)%", new MatchEvaluator(expandVariable));
			line = line.Replace('\\', Path.DirectorySeparatorChar).Trim();
			string program;
			string arguments;
			if (line.StartsWith("\""))
			{
				int end = line.IndexOf('"', 1);
				program = line.Substring(1, end - 1);
				arguments = line.Substring(end + 1).Trim();
			}
			else
			{
				int end = line.IndexOf(' ');
				program = end < 0 ? line : line.Substring(0, end);
				arguments = end < 0 ? "" : line.Substring(end + 1).Trim();
			}
			ProcessStartInfo startInfo = new ProcessStartInfo(program, arguments);
			startInfo.UseShellExecute = false;
			using (Process process = Process.Start(startInfo))
			{
				if (!Convert.ToBoolean(waitOnReturn))
				{
					return 0;
				}
				process.WaitForExit();
				return process.ExitCode;
			}
		}

		private static string expandVariable(Match match)
		{
			foreach (DictionaryEntry variable in Environment.GetEnvironmentVariables())
			{
				if (string.Equals((string)variable.Key, match.Groups[1].Value, StringComparison.OrdinalIgnoreCase))
				{
					return (string)variable.Value;
				}
			}
			return match.Value;
		}
	}
}

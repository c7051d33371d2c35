using System;
using System.IO;

namespace PowerSeries.Common.Logging
{
	/// <summary>
	/// Writes log entries to a log file beside the program, so a failure that the code catches and
	/// logs can be read afterwards.
	/// </summary>
	public static class Logger
	{
		/// <summary>
		/// Level of a log entry.
		/// </summary>
		public enum LogSeverity
		{
			Info,
			Error
		}

		private static readonly object sync = new object();

		// Full path of the log file: NorveRex.log in the program's folder.
		private static readonly string logFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NorveRex.log");

		/// <summary>
		/// Log the <paramref name="message"/> with the given <paramref name="severity"/>.
		/// </summary>
		public static void Log(LogSeverity severity, string message)
		{
			Write(severity.ToString(), message);
		}

		/// <summary>
		/// Log the <paramref name="message"/> with the exception and its stack trace.
		/// </summary>
		public static void Log(Exception ex, string message)
		{
			Write(LogSeverity.Error.ToString(), message + Environment.NewLine + ex);
		}

		private static void Write(string severity, string message)
		{
			try
			{
				lock (sync)
				{
					File.AppendAllText(logFilePath, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, severity, message, Environment.NewLine));
				}
			}
			catch (Exception exception) when (exception is IOException || exception is UnauthorizedAccessException)
			{
				// A log that cannot be written must not stop the program.
			}
		}
	}
}

using System;

namespace PowerSeries.Common.Logging
{
	/// <summary>
	/// Interface to a logging object to help with error messages and debugging.
	/// </summary>
	public interface ILogger
	{
		/// <summary>
		/// Log the <paramref name="message"/> with the given <paramref name="severity"/>.
		/// </summary>
		/// <param name="severity">Level of the error code for this particular <paramref name="message"/>.</param>
		/// <param name="message">Log message to output to the log files.</param>
		/// <seealso cref="Logger.LogSeverity"/>
		void Log(Logger.LogSeverity severity, string message);

		/// <summary>
		/// Log the <paramref name="message"/> and detail to the exception information (stack trace) to the log files.
		/// </summary>
		/// <param name="ex">Exception to log and get stack details on problems.</param>
		/// <param name="message">Log message to output to the log files.</param>
		void Log(Exception ex, string message);
	}
}

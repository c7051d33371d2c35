// Stands in for the session interfaces of the IVI VISA.NET library (Ivi.Visa.dll): IVisaSession,
// IMessageBasedSession, IMessageBasedRawIO and VisaException, with the members the GPIB channel uses.
using System;

namespace Ivi.Visa
{
    /// <summary>
    /// An open session to a VISA resource.
    /// </summary>
    public interface IVisaSession : IDisposable
    {
        /// <summary>
        /// Milliseconds an I/O operation waits before failing.
        /// </summary>
        int TimeoutMilliseconds { get; set; }
    }

    /// <summary>
    /// A session to an instrument that takes and sends text messages.
    /// </summary>
    public interface IMessageBasedSession : IVisaSession
    {
        /// <summary>
        /// Unformatted reads and writes.
        /// </summary>
        IMessageBasedRawIO RawIO { get; }
    }

    /// <summary>
    /// Unformatted message I/O of a session.
    /// </summary>
    public interface IMessageBasedRawIO
    {
        /// <summary>
        /// Sends a message, ending it with EOI.
        /// </summary>
        void Write(string buffer);

        /// <summary>
        /// Reads one message up to its end.
        /// </summary>
        string ReadString();
    }

    /// <summary>
    /// A VISA operation failed.
    /// </summary>
    public class VisaException : Exception
    {
        /// <summary>
        /// Creates the exception with the driver's message.
        /// </summary>
        public VisaException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// A VISA I/O operation did not complete within the session's timeout.
    /// </summary>
    public class IOTimeoutException : VisaException
    {
        /// <summary>
        /// Creates the exception with the driver's message.
        /// </summary>
        public IOTimeoutException(string message)
            : base(message)
        {
        }
    }
}

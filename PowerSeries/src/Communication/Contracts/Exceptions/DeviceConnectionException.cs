using System;

namespace PowerSeries.Communication.Contracts.Exceptions
{
    /// <summary>
    /// The link to the device could not be opened, or failed while in use.
    /// </summary>
    [Serializable]
    public class DeviceConnectionException : Exception
    {
        /// <summary>
        /// Creates the exception with its message.
        /// </summary>
        public DeviceConnectionException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Creates the exception with its message and the failure behind it.
        /// </summary>
        public DeviceConnectionException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}

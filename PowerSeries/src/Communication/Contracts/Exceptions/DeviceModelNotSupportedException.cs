using System;

namespace PowerSeries.Communication.Contracts.Exceptions
{
    /// <summary>
    /// The device identified itself as a model that has no device description.
    /// </summary>
    [Serializable]
    public class DeviceModelNotSupportedException : Exception
    {
        /// <summary>
        /// Creates the exception for the model the device named.
        /// </summary>
        public DeviceModelNotSupportedException(string model)
            : base("Device model " + model + " is not supported")
        {
            Model = model;
        }

        /// <summary>
        /// The model the device named.
        /// </summary>
        public string Model { get; private set; }
    }
}

using System.Collections.Generic;

namespace PowerSeries.DeviceDescription.Entities
{
    /// <summary>
    /// A named group of settings of a model, e.g. the steady-state settings ("SteadyStateID").
    /// </summary>
    public class DeviceFunction
    {
        /// <summary>
        /// Creates a function with no settings.
        /// </summary>
        public DeviceFunction()
        {
            DeviceSettings = new List<DeviceSetting>();
        }

        /// <summary>
        /// The function ID callers look it up by.
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// The settings of the function.
        /// </summary>
        public List<DeviceSetting> DeviceSettings { get; set; }
    }
}

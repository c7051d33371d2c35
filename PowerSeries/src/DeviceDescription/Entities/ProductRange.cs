using System.Collections.Generic;

namespace PowerSeries.DeviceDescription.Entities
{
    /// <summary>
    /// A product range and the models it offers.
    /// </summary>
    public class ProductRange
    {
        /// <summary>
        /// Creates a range with no models.
        /// </summary>
        public ProductRange()
        {
            SupportedDeviceModels = new List<DeviceModelBase>();
        }

        /// <summary>
        /// The range ID, e.g. "SEQUOIA".
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// The range name; it equals the ProductRangeID of the range's models.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The models of the range, in description order.
        /// </summary>
        public List<DeviceModelBase> SupportedDeviceModels { get; set; }
    }
}

using System.Collections.Generic;

namespace PowerSeries.DeviceDescription.Entities
{
    /// <summary>
    /// The catalogue of every product range the descriptions hold.
    /// </summary>
    public class DeviceCore
    {
        /// <summary>
        /// Creates an empty catalogue.
        /// </summary>
        public DeviceCore()
        {
            DeviceProductRanges = new List<ProductRange>();
        }

        /// <summary>
        /// The product ranges, in the order of the ProductRangeName members.
        /// </summary>
        public List<ProductRange> DeviceProductRanges { get; set; }
    }
}

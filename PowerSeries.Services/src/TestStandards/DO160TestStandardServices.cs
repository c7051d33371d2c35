using PowerSeries.Services;
using PowerSeries.Common.Enums;

namespace PowerSeries.Services.TestStandards
{
    /// <summary>
    /// Services implementation for RTCA DO-160.
    /// </summary>
    public class DO160TestStandardServices
    {
        /// <summary>
        /// Parameterless constructor does nothing; the class holds no state or members yet.
        /// </summary>
        public DO160TestStandardServices()
        {
            
        }
    }
}

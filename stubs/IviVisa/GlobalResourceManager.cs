// Stands in for Ivi.Visa.GlobalResourceManager of the IVI VISA.NET library (Ivi.Visa.dll) with a vendor
// VISA driver installed. This stand-in has no GPIB interface board behind it: it finds no GPIB resource and
// opening one fails as the real driver fails for an absent board.
using System.Collections.Generic;
using System.Linq;

namespace Ivi.Visa
{
    /// <summary>
    /// Finds and opens VISA resources such as "GPIB0::5::INSTR".
    /// </summary>
    public static class GlobalResourceManager
    {
        /// <summary>
        /// Lists the present resources matching a VISA pattern such as "GPIB?*INSTR": none, since no
        /// interface board is present.
        /// </summary>
        public static IEnumerable<string> Find(string pattern)
        {
            return Enumerable.Empty<string>();
        }

        /// <summary>
        /// Opens a session to a resource; fails with VisaException when the resource is not present.
        /// </summary>
        public static IVisaSession Open(string resourceName)
        {
            throw new VisaException("VI_ERROR_RSRC_NFOUND: insufficient location information or the requested device or resource is not present in the system (" + resourceName + ")");
        }
    }
}

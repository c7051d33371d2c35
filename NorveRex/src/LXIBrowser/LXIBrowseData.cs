using System.Net;

namespace LXIBrowser
{
    /// <summary>
    /// An instrument an LXI scan found: where it is and how it identified itself.
    /// </summary>
    public class LXIBrowseData
    {
        /// <summary>
        /// The instrument's address.
        /// </summary>
        public IPAddress IPAddress { get; set; }

        /// <summary>
        /// The instrument's answer to *IDN? (manufacturer, model, serial number, firmware), empty
        /// when it gave none.
        /// </summary>
        public string Description { get; set; }
    }
}

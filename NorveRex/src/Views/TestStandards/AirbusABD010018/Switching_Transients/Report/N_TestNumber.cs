using System.Collections.Generic;

namespace NorveRex.Views.TestStandards.AirbusABD010018.Switching_Transients.Report
{
    /// <summary>
    /// A test number node of the switching screen's test tree ("N=1" …), with one child per
    /// interrupt case.
    /// </summary>
    public class N_TestNumber
    {
        public N_TestNumber()
        {
            InterruptTests = new List<T_InterruptTest>();
        }

        /// <summary>
        /// The text of the node.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The interrupt cases under the test number.
        /// </summary>
        public List<T_InterruptTest> InterruptTests { get; set; }
    }
}

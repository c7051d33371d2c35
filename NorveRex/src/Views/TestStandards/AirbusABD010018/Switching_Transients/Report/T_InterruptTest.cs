using System;
using NorveRex.PresentationEntities;

namespace NorveRex.Views.TestStandards.AirbusABD010018.Switching_Transients.Report
{
    /// <summary>
    /// An interrupt case node of the test tree; SelectedInterrupt (test number, interrupt case) is
    /// the parameter of the screen's TestInterruptCheckedCommand.
    /// </summary>
    public class T_InterruptTest
    {
        /// <summary>
        /// The text of the node.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// The test number and interrupt case of the node.
        /// </summary>
        public Tuple<N_OptionsEnum, T_InterruptEnum> SelectedInterrupt { get; set; }
    }
}

using PowerSeries.Common.Entities;
using PowerSeries.Common.Enums;



namespace NorveRex.PresentationEntities
{
    /// <summary>
    /// Message carrying the test chosen on the test standards screen to the screen that runs or
    /// edits it.
    /// </summary>
    public class SoftwareTestStandardsTestSectionMessage
    {
        /// <summary>
        /// Gets or sets the selected test.
        /// </summary>
        /// <value>
        /// The selected test.
        /// </value>
        public Mil704Do160AbdBoeing787TestSchema SelectedTest { get; set; }
    }
}

using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PowerSeries.Common.Entities
{
    /// <summary>
    /// One test (section) of a software test standard as its test-library INI file lists it. Its steps are read
    /// on first use into TestData; TransientSteps holds the SCPI lists built from them.
    /// </summary>
    public class Mil704Do160AbdBoeing787TestSchema
    {
        /// <summary>
        /// Creates a test with no steps and no transients.
        /// </summary>
        public Mil704Do160AbdBoeing787TestSchema()
        {
            TestData = new ObservableCollection<Mil704Do160AbdBoeing787TestDataSchema>();
            TransientSteps = new List<TransientStepScpiCommand>();
        }

        /// <summary>
        /// Name of the test.
        /// </summary>
        public string TestName { get; set; }

        /// <summary>
        /// What the test covers.
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// Section of the standard the test comes from.
        /// </summary>
        public string SectionName { get; set; }

        /// <summary>
        /// The limit the test checks.
        /// </summary>
        public string TestLimit { get; set; }

        /// <summary>
        /// Free text shown with the test.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Full path of the INI file the test was read from.
        /// </summary>
        public string IniFileName { get; set; }

        /// <summary>
        /// Name of the INI section that holds the test.
        /// </summary>
        public string IniSectionName { get; set; }

        /// <summary>
        /// The test's steps.
        /// </summary>
        public ObservableCollection<Mil704Do160AbdBoeing787TestDataSchema> TestData { get; set; }

        /// <summary>
        /// The SCPI lists that program the steps, one per transient.
        /// </summary>
        public List<TransientStepScpiCommand> TransientSteps { get; set; }
    }
}

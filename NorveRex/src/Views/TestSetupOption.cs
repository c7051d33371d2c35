namespace NorveRex.Views
{
    /// <summary>
    /// enum for test setup modes
    /// </summary>
    public enum TestSetupOption
    {
        /// <summary>
        /// Prompt user for equipment under test status
        /// </summary>
        PromptUserforEutStatus,

        /// <summary>
        /// use the IEC725 ref impedence
        /// </summary>
        IEC725ReferenceImpedence,

        /// <summary>
        /// pretest vtdh
        /// </summary>
        VoltageDistortionPretestVTHD,

        /// <summary>
        /// Source regulation
        /// </summary>
        SourceRegulation
    };
}

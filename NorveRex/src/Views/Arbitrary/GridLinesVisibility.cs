namespace NorveRex.Views.Arbitrary
{
    /// <summary>
    /// Visibility of the chart gridlines
    /// </summary>
    public enum GridlinesVisibility
    {
        /// <summary>
        /// Horizontal and Vertical GridLines
        /// </summary>
        XY,

        /// <summary>
        /// No GridLines
        /// </summary>
        none
    }
}

namespace PowerSeries.Common.Enums
{
    /// <summary>
    /// XLOAD Output State: ON =1, OFF=0
    /// </summary>
    public enum XloadState
    {
        /// <summary>
        /// Explicit values keep ON=1 and OFF=0 even if members are reordered.
        /// </summary>
        ON = 1,
        OFF = 0
    }
}

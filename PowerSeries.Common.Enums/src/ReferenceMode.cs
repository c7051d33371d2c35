namespace PowerSeries.Common.Enums
{
    /// <summary>
    /// Select current reference source
    /// </summary>
    public enum ReferenceMode
    {
        /// <summary>
        /// INT=0, EXT=1, RPV=2, matching VoltageReferenceMode only while order stays identical.
        /// </summary>
        INT,
        EXT,
        RPV,
        Internal = INT,
        External = EXT
    }
}

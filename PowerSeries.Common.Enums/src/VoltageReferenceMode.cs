namespace PowerSeries.Common.Enums
{
    /// <summary>
    /// INT=0, EXT=1, RPV=2, matching ReferenceMode only while order stays identical.
    /// </summary>
    public enum VoltageReferenceMode
    {
        INT,
        EXT,
        RPV,
        // RMS is the internal reference.
        RMS = INT,
        External = EXT
    }
}

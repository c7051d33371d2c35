namespace NorveRex.Views
{
    /// <summary>
    /// External reference source of the DC supply's power-on settings.
    /// </summary>
    public enum ASTDCPONSExternalRefSource
    {
        VOLT,
        RESISTIVE,
        FourToTwentyMilliAmpSource
    }

    /// <summary>
    /// Regulation mode of the DC supply's power-on settings.
    /// </summary>
    public enum ASTDCPONSRegulationMode
    {
        CCCVCP,
        CONSTANTCURRENT,
        CONSTANTPOWER,
        CONSTANTVOLTAGE
    }

    /// <summary>
    /// Current reference at power-on: internal, external or both.
    /// </summary>
    public enum ASTDCPONSCurrRefMode
    {
        INTERNAL,
        EXTERNAL,
        INTEXT
    }

    /// <summary>
    /// Voltage reference at power-on: internal, external or both.
    /// </summary>
    public enum ASTDCPONSVoltRefMode
    {
        INTERNAL,
        EXTERNAL,
        INTEXT
    }

    /// <summary>
    /// Power reference at power-on: internal, external or both.
    /// </summary>
    public enum ASTDCPONSPowRefMode
    {
        INTERNAL,
        EXTERNAL,
        INTEXT
    }

    /// <summary>
    /// Over-voltage protection reference at power-on: internal, external or both.
    /// </summary>
    public enum ASTDCPONSOVPRefMode
    {
        INTERNAL,
        EXTERNAL,
        INTEXT
    }
}

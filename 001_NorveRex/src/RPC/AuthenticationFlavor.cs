namespace RPC
{
    #region Authentication Flavor

    /// <summary>
    /// Kinds of credential and verifier an RPC message carries; calls here go with AUTH_NULL.
    /// </summary>
    public enum AuthenticationFlavor
    {
        AUTH_NULL = 0,
        AUTH_UNIX = 1,
        AUTH_SHORT = 2,
        AUTH_DES = 3
    }

    #endregion
}

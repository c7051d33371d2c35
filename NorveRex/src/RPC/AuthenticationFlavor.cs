namespace RPC
{
    #region Authentication Flavor

    /// <summary>
    /// Kinds of credential and verifier an RPC message carries; calls here go with AUTH_NULL.
    /// </summary>
    public enum AuthenticationFlavor
    {
        AUTH_NULL = 0
    }

    #endregion
}

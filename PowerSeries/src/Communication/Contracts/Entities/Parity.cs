namespace PowerSeries.Communication.Contracts.Entities
{
    /// <summary>
    /// Parity bit of a serial link, in the order System.IO.Ports.Parity numbers them.
    /// </summary>
    public enum Parity
    {
        None,
        Odd,
        Even,
        Mark,
        Space
    }
}

using PowerSeries.DeviceDescription.Entities;

namespace PowerSeries.Services
{
    /// <summary>
    /// Event dispatched when a DeviceModel changes.
    /// </summary>
    /// <param name="deviceModel">The device model.</param>
    public delegate void OnDeviceModelChanged(DeviceModel deviceModel);
}

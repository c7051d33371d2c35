/*
 * Holds a DeviceIdentificationInfo in one settable property named deviceInfo, with no
 * notification.
 */
using PowerSeries.Communication.Contracts;

namespace NorveRex.PresentationEntities
{
	public class DeviceModelInfoMessage
	{       
		public DeviceIdentificationInfo deviceInfo { get; set; }		
    }
}

/*
 * Maps a raw device error number to Device_ErrorCode. The numbers listed below are cast straight
 * through, and any other number, e.g. 2, becomes Unknown instead of being cast.
 */
namespace VXI
{
    public static class DeviceErrorConverter
    {
        public static Device_ErrorCode UnsignedToErrorCode(uint value)
        {
            switch (value)
            {
                case 0:
                case 1:
                case 3:
                case 4:
                case 5:
                case 6:
                case 8:
                case 9:
                case 11:
                case 12:
                case 15:
                case 17:
                case 21:
                case 23:
                case 29:
                    return (Device_ErrorCode)value;

                default:
                    return Device_ErrorCode.Unknown;
            }
        }
    }
}

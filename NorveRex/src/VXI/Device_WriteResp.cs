/*
 * Decodes a device write reply as two big-endian words, the error code at offset 0 and the size at
 * offset 4.
 */
namespace VXI
{
    public class Device_WriteResp
    {
        public Device_ErrorCode DeviceErrorCode { get; private set; }
        public uint size { get; private set; }

        public Device_WriteResp(byte[] raw_response)
        {
            DeviceErrorCode = DeviceErrorConverter.UnsignedToErrorCode(XDR.Reader.ToUInt32(raw_response, 0));
            size = XDR.Reader.ToUInt32(raw_response, 4);
        }
    }
}

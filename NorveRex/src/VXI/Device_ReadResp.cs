/*
 * Decodes a device read reply: an error code word and a reason word, then the raw remainder after
 * byte 8 as data, with no further decoding.
 */
using System.Linq;

namespace VXI
{
    public class Device_ReadResp
    {
        public Device_ErrorCode DeviceErrorCode { get; private set; }
        public uint reason { get; private set; }
        public byte[] data { get; private set; }
        public Device_ReadResp(byte[] raw_response)
        {
            DeviceErrorCode = DeviceErrorConverter.UnsignedToErrorCode(XDR.Reader.ToUInt32(raw_response, 0));
            reason = XDR.Reader.ToUInt32(raw_response, 4);
            data = raw_response.Skip(8).ToArray();
        }
    }
}

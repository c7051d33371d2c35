/*
 * Decodes a create_link reply made of four big-endian words at offsets 0, 4, 8 and 12: error code,
 * link ID, abort port and maximum receive size. Error numbers outside the known set become
 * Unknown.
 */
namespace VXI
{
    public class Create_LinkResp
    {
        public Device_ErrorCode DeviceErrorCode { get; private set; }
        public uint lid { get; private set; }
        public uint abortPort { get; private set; }
        public uint maxRecvSize { get; private set; }

        public Create_LinkResp(byte[] raw_response)
        {
            DeviceErrorCode = DeviceErrorConverter.UnsignedToErrorCode(XDR.Reader.ToUInt32(raw_response, 0));
            lid = XDR.Reader.ToUInt32(raw_response, 4);
            abortPort = XDR.Reader.ToUInt32(raw_response, 8);
            maxRecvSize = XDR.Reader.ToUInt32(raw_response, 12);
        }
    }
}

/*
 * Serializes device_write arguments: link ID, I/O timeout, lock timeout and flags as big-endian
 * words, followed by the data.
 */
using System.Linq;

namespace VXI
{
    public class Device_WriteParms : VXI_SendData
    {
        public uint lid { get; set; }
        public uint io_timeout { get; set; }
        public uint lock_timeout { get; set; }
        public DeviceFlags device_flags { get; set; }
        public byte[] data { get; set; }

        public Device_WriteParms()
        {

        }

        public byte[] GetBytes()
        {
            // The data bytes are appended exactly as given, so the caller supplies any length
            // prefix and padding. device_flags must be set before this call.
            var enumetarableBytes = new[] { XDR.Writer.ToUnsigned(lid), XDR.Writer.ToUnsigned(io_timeout), XDR.Writer.ToUnsigned(lock_timeout), XDR.Writer.ToUnsigned(device_flags.ToUint32()), data }.SelectMany(arry => arry);
            return enumetarableBytes.ToArray();
        }
    }
}

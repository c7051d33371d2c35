/*
 * Holds the parameters of a device read request and turns them into the byte form sent on the
 * wire, with each numeric field written big-endian through XDR.Writer.ToUnsigned.
 */
using System.Linq;
namespace VXI
{
    public class DeviceReadParms : VXI_SendData
    {
        public uint DeviceLink { get; set; }
        public uint RequestSize { get; set; }
        public uint IOTimeout { get; set; }
        public uint LockTimeout { get; set; }
        public DeviceFlags DeviceFlags { get; set; }
        public byte TerminationCharacter { get; set; }

        public DeviceReadParms()
        {

        }

        /// <summary>
        /// Five big-endian words followed by a four-byte slot for the termination character, 24
        /// bytes in all.
        /// </summary>
        public byte[] GetBytes()
        {
            // The character sits in the slot's last byte, after three zero bytes.
            var TermieChar = new byte[] { 0,0,0,TerminationCharacter};
            // SelectMany joins the six arrays in this order, so reordering them changes the wire
            // layout.
            var enumetarableBytes = new[] { XDR.Writer.ToUnsigned(DeviceLink), XDR.Writer.ToUnsigned(RequestSize), XDR.Writer.ToUnsigned(IOTimeout), XDR.Writer.ToUnsigned(LockTimeout), XDR.Writer.ToUnsigned(this.DeviceFlags.ToUint32()), TermieChar}.SelectMany(arr => arr);
            return enumetarableBytes.ToArray();
        }
    }
}

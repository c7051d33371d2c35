/*
 * Serializes VXI-11 create_link arguments in order: client ID, lock flag, lock timeout, and the
 * device name as a length-prefixed ASCII string padded with zeros.
 */
using System.Linq;
namespace VXI
{
    public class Create_LinkParams : VXI_SendData
    {
        public uint clientID { get; set; }
        public bool lockDevice { get; set; }
        public uint lockTimeout { get; set; }
        public string device { get; set; }

        public Create_LinkParams()
        {

        }

        public byte[] GetBytes()
        {
            var enumetarableBytes = new [] { XDR.Writer.ToUnsigned(clientID), XDR.Writer.ToBoolean(lockDevice), XDR.Writer.ToUnsigned(lockTimeout), XDR.Writer.ToString(device) }.SelectMany(p => p);
            return enumetarableBytes.ToArray();
        }
    }
}

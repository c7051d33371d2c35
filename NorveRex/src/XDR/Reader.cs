/*
 * Reads XDR values from a received buffer at a given byte offset: big-endian unsigned words,
 * booleans stored as words that are nonzero for true, and length-prefixed ASCII strings.
 */
using System;
using System.Text;

namespace XDR
{
    public static class Reader
    {
        private const uint bytes_per_integer = 4;

        public static uint ToUInt32(byte[] data, uint offset)
        {

            var tempBytes = new byte[bytes_per_integer];
            Array.Copy(data, (int)offset, tempBytes, 0, (int)bytes_per_integer);
            // XDR is big-endian, so on little-endian hosts the four bytes are reversed before
            // conversion. For example, 00 00 00 05 reads as 5.
            if (BitConverter.IsLittleEndian)
            {
               Array.Reverse(tempBytes);
              var  fourBytes = BitConverter.ToUInt32(tempBytes, 0);
              return fourBytes;
            }
            var returnData = BitConverter.ToUInt32(tempBytes, 0);
            return returnData;
        }

        public static bool ToBoolean(byte[] data, uint offset)
        {
            var convertedVal = ToUInt32(data, offset);
            return convertedVal != 0;
        }

        public static string ToString(byte[] data, uint offset)
        {
            var length = ToUInt32(data, offset);
            // The text starts right after the four-byte length. For example, a length of 3 at
            // offset 0 reads bytes 4 to 6. Trailing padding is not read.
            return new ASCIIEncoding().GetString(data, (int)offset+4, (int)length);
        }
        private static byte[] ReverseBytes(byte[] data, uint offset)
        {
            var tempBytes = new byte[bytes_per_integer];
            Array.Copy(data, (int)offset, tempBytes, 0, (int)bytes_per_integer);
            Array.Reverse(tempBytes);
            return tempBytes;
        }
    }
}

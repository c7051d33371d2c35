/*
 * Encodes values as XDR. Unsigned words are written big-endian and booleans as 0 or 1. Opaque data
 * is padded with zeros to a multiple of four bytes, and strings are written as ASCII with a length
 * prefix.
 */
using System;
using System.Text;

namespace XDR
{
    public static class Writer
    {
        private const int bytes_per_integer = 4;

        public static byte[] ToUnsigned(uint data)
        {
            var returnBytes  = BitConverter.GetBytes(data);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(returnBytes);
            }
            return returnBytes;
        }

        public static byte[] ToOpaqueFixed(byte[] data)
        {
            // For example, 5 bytes leave a remainder of 1, so 3 zero bytes are added for 8 bytes
            // in all. A length that is already a multiple of four gets no padding.
            var padding = data.Length % 4;
            var paddingBytes = padding == 0 ? 0 : 4 - padding;
            var paddedResult = new byte[data.Length + paddingBytes];
            data.CopyTo(paddedResult, 0);
            if(paddingBytes > 0)
            {
                for(var index = data.Length; index != paddedResult.Length; index++)
                {
                    paddedResult[index] = 0;
                }
            }

            return paddedResult;
        }

        public static byte[] ToOpageVariable(byte[] data)
        {
            // The prefix holds the unpadded length. The result is sized for the padded data, so
            // its tail stays zero. For example, 5 bytes give 4 + 8 = 12 bytes.
            var paddedData = ToOpaqueFixed(data);
            var prefix = ToUnsigned((uint)data.Length);

            var result = new byte[paddedData.Length + prefix.Length];
            prefix.CopyTo(result, 0);
            data.CopyTo(result, prefix.Length);

            return result;
        }

        public static byte[] ToBoolean(bool data)
        {
            return ToUnsigned(data ? 1u : 0u);
        }

        public static byte[] ToString(string text)
        {
            return ToOpageVariable(Encoding.ASCII.GetBytes(text));
        }
    }
}

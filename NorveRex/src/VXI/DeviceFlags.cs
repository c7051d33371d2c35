/*
 * Wraps the 32-bit flags word sent with device calls. Bit 0 is wait-lock, bit 3 is EOI and bit 7
 * is termination-character-set.
 */
namespace VXI
{
    public class DeviceFlags
    {
        private const int EOIBitPosition = 3;
        private const int WaitlockBitPosition = 0;
        private const int TerminationCharacterSetBitPosition = 7;

        public DeviceFlags(uint data = 0)
        {
            RawData = data;
        }

        public uint ToUint32()
        {
            return RawData;
        }

        public bool EOI()
        {
            return IsBitSet(EOIBitPosition);
        }
        public bool WaitLock()
        {
            return IsBitSet(WaitlockBitPosition);
        }
        public bool TerminationCharacterSet()
        {
            return IsBitSet(TerminationCharacterSetBitPosition);
        }

        /// <summary>
        /// Tests a single bit of RawData. For example, position 3 checks the bit worth 8.
        /// </summary>
        private bool IsBitSet(int bitPosition)
        {
            return ((1 << bitPosition) & RawData) != 0;
        }

        /// <summary>
        /// ORs the bit into RawData. Starting from 0, calling SetEOI and then
        /// SetTerminationCharacterSet gives 8 + 128 = 0x88.
        /// </summary>
        public void SetEOI(bool value = true)
        {
            RawData |= (uint)1 << EOIBitPosition;
        }
        public void SetTerminationCharacterSet(bool value = true)
        {
            RawData |= (uint)1 << TerminationCharacterSetBitPosition;
        }

        private uint RawData { get; set; }
    }
}

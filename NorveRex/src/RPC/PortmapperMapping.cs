/*
 * Decodes one portmapper mapping from 16 bytes of big-endian XDR. Program, version, protocol and
 * port are one four-byte word each, at offsets 0, 4, 8 and 12.
 */
namespace RPC
{
    public class PortmapperMapping
    {
        public uint prog { get; private set; }
        public uint vers { get; private set; }
        public uint prot { get; private set; }
        public uint port { get; private set; }

        public PortmapperMapping(byte[] raw_data)
        {
            prog = XDR.Reader.ToUInt32(raw_data, 0);
            vers = XDR.Reader.ToUInt32(raw_data, 4);
            prot = XDR.Reader.ToUInt32(raw_data, 8);
            port = XDR.Reader.ToUInt32(raw_data, 12);
        }
    }
}

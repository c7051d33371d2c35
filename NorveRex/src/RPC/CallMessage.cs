/*
 * Builds an ONC RPC call message. The caller sets xid, prog, vers, proc and the parameter bytes,
 * then generateMessage writes the ten-word header as big-endian XDR words followed by the
 * parameters exactly as given. The credential and verifier are always null-flavor with zero
 * length. Over TCP, a record-marking word is placed in front.
 */
using System;

namespace RPC
{
    public class CallMessage
    {
        public const uint mtype = (uint)MessageType.CALL;
        public const uint rpcvers = 2;
        public const uint cred = (uint)AuthenticationFlavor.AUTH_NULL;
        public const uint cred_length = 0;
        public const uint verf = (uint)AuthenticationFlavor.AUTH_NULL;
        public const uint verf_length = 0;
        public CallMessage(bool IsTCP)
        {
            this.IsTCP = IsTCP;
            xid = 0;
            prog = 0;
            vers = 0;
            proc = 0;
            parameters = null;
        }

        public uint xid { get; set; }
        public uint prog { get; set; }
        public uint vers { get; set; }
        public uint proc { get; set; }

        public bool IsTCP { get; private set; }

        public byte[] parameters { get; set; }

        public byte[] generateMessage()
        {
            // Over TCP the first four bytes are reserved for the record mark, which shifts
            // everything else along by four.
            var tcpOffset = IsTCP ? 4 : 0;
            var data = new[] { XDR.Writer.ToUnsigned(xid),// 0
                         XDR.Writer.ToUnsigned(mtype),// 4
                         XDR.Writer.ToUnsigned(rpcvers),//8
                         XDR.Writer.ToUnsigned(prog),//12
                         XDR.Writer.ToUnsigned(vers),//16
                         XDR.Writer.ToUnsigned(proc),//20
                         XDR.Writer.ToUnsigned(cred),//24
                         XDR.Writer.ToUnsigned(cred_length),//28
                         XDR.Writer.ToUnsigned(verf),//32
                         XDR.Writer.ToUnsigned(verf_length)};//36
            var parameterLength = parameters != null ? parameters.Length : 0;
            // Ten header words make 40 bytes. For example, 12 parameter bytes over TCP give 40 +
            // 12 + 4 = 56 bytes.
            var totalLength = data.Length * 4 + parameterLength + tcpOffset;
            var returnData = new byte[totalLength];
            for (var i = 0; i != data.Length; i++)
                data[i].CopyTo(returnData, i * 4 + tcpOffset);

            if (parameterLength != 0)
                parameters.CopyTo(returnData, data.Length * 4 + tcpOffset);

            if (IsTCP)
            {
                // The mark holds the length without itself, 52 in that example. Its top bit is set
                // to flag this as the last fragment.
                var lengthIndicator = XDR.Writer.ToUnsigned((uint)returnData.Length - (uint)tcpOffset);
                lengthIndicator[0] |= 0x80;
                lengthIndicator.CopyTo(returnData, 0);
            }
            return returnData;
        }
    }
}

/*
 * Parses an ONC RPC reply. Over TCP it first reads and strips the record mark. It then reads the
 * xid, message type and reply status. For an accepted reply it also reads the accept status and,
 * on success, copies the result bytes. GotResults tells the caller whether the reply succeeded.
 */
using System;

namespace RPC
{
    public class ReplyMessage
    {
        public bool lastMessage { get; private set; }
        public uint messageLength { get; private set; }
        public uint xid { get; private set; }
        public MessageType mtype { get; private set; }
        public ReplyStatus reply_stat { get; private set; }
        public AcceptStatus accept_stat { get; private set; }
        public RejectStatus reject_stat { get; private set; }
        public bool IsTCP { get; private set; }

        /// <summary>
        /// True only for a REPLY that was accepted and succeeded, which is the case in which
        /// procedure_result holds the result bytes.
        /// </summary>
        public bool GotResults()
        {
            return mtype == MessageType.REPLY && reply_stat == ReplyStatus.MSG_ACCEPTED && accept_stat == AcceptStatus.SUCCESS;
        }

        private const int bytes_per_int = 4;
        public byte[] procedure_result { get; private set; }


        public ReplyMessage(byte[] users_message, bool IsTCP)
        {
            this.IsTCP = IsTCP;
            byte[] tempData;
            if (IsTCP)
            {
                var rawSize = new byte[4];
                Array.Copy(users_message, 0, rawSize, 0, rawSize.Length);
                // The top bit of the mark flags the last fragment. It is cleared before the four
                // bytes are read as the fragment length.
                if ((rawSize[0] & 0x80) != 0)
                {
                    lastMessage = true;
                    rawSize[0] &= 0x7F;
                }
                else
                {
                    lastMessage = false;
                }

                messageLength = XDR.Reader.ToUInt32(rawSize, 0);

                tempData = new byte[messageLength];
                // Only this one fragment is copied. Any bytes after messageLength in the buffer
                // are not parsed.
                Array.Copy(users_message, 4, tempData, 0, messageLength);
            }
            else
            {
                // A message sent without TCP carries no record mark, so the whole buffer is taken
                // as one complete message.
                lastMessage = true;
                messageLength = (uint)users_message.Length;
                tempData = users_message;
            }
            int index = 0;
            // Six header words come before the result: xid, type, reply status, verifier flavor,
            // verifier length and accept status. A 40-byte body therefore leaves 16 result bytes.
            var resultLength = tempData.Length - (bytes_per_int * 6);

            xid = ExtractInteger(tempData, index);
            index += 4;
            mtype = (MessageType)ExtractInteger(tempData, index);
            index += 4;
            reply_stat = (ReplyStatus)ExtractInteger(tempData, index);
            index += 4;
            if (reply_stat == ReplyStatus.MSG_ACCEPTED)
            {
                // Skips the verifier flavor and length, which assumes the verifier body is empty.
                // A denied reply has no verifier: its reject status follows the reply status.
                index += 8;
                accept_stat = (AcceptStatus)ExtractInteger(tempData, index);
                index += 4;
                if (accept_stat == AcceptStatus.SUCCESS)
                {
                    procedure_result = new byte[resultLength];
                    Array.Copy(tempData, index, procedure_result, 0, resultLength);
                }
            }
            else
            {
                reject_stat = (RejectStatus)ExtractInteger(tempData, index);
            }
        }

        /// <summary>
        /// Reads a big-endian word at an int index, as XDR.Reader.ToUInt32 does for a uint offset.
        /// </summary>
        private uint ExtractInteger(byte[] raw_data, int index)
        {
            byte[] payload = new byte[4];
            Array.Copy(raw_data, index, payload, 0, bytes_per_int);
            if (BitConverter.IsLittleEndian)
            {
                Array.Reverse(payload);
            }
            return BitConverter.ToUInt32(payload, 0);
        }
    }
}

/*
 * Codes for ONC RPC message type, reply status, accept status and reject status, plus the
 * portmapper's fixed port, program and version. Members take implicit values from 0 in declaration
 * order, and that order lines up with the protocol's numbering. Reordering or inserting members
 * would break the match.
 */
using System;

namespace RPC
{
    #region Message Type

    public enum MessageType
    { 
        CALL,
        REPLY
    }

    #endregion

    #region Reply Status

    public enum ReplyStatus
    { 
        MSG_ACCEPTED,
        MSG_DENIED
    }

    #endregion

    #region Accept Status

    // Note: If the reply status is AcceptedStatus.SUCCESS, the rpc call was a success
    // since the re ply is in the return variable. For all other cases look for an XDR exception.

    public enum AcceptStatus
    {
        SUCCESS, // Remote procedure call was executed successfully.
        PROG_UNAVAIL, // remote program not exported.
        PROG_MISMATCH, // remote program version out of range.
        PROC_UNAVAIL, // remote procedure doesn't exist.
        GARBAGE_ARGS, // remote procedure cannot decode parameters.
        SYSTEM_ERR  // remote procedure caused system error.
    }

    #endregion

    #region Reject Status

    public enum RejectStatus
    { 
        RPC_MISMATCH,
        AUTH_ERROR
    }

    #endregion

    #region Portmapper Information

    public static class PortmapperInfo
    {
        /// <summary>
        /// The portmapper listens on 111, and a client asks it for a program's port before calling
        /// that program.
        /// </summary>
        public const int Port = 111;
        public const uint Program = 100000;
        public const uint Version = 2;
    }

    #endregion
}

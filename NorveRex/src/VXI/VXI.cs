/*
 * Status codes and procedure numbers for the VXI-11 device core RPC program, plus an interface for
 * data to send. A call carries ProgramNumber and Version from DeviceCore with one of its procedure
 * numbers, over the RPC layer whose codes the RPC namespace defines. Device_ErrorCode values are
 * explicit and leave gaps such as 2 and 7, so casting an unlisted code gives an unnamed value;
 * Unknown is 30.
 */
using RPC;
using System;
using System.Linq;

namespace VXI
{
    /// <summary>
    /// Device Core's status codes can be returned at the end of 
    /// each operation that requires a response from the device.
    /// </summary>
    public enum Device_ErrorCode
    {
        /// <summary>
        /// Operation was successful.
        /// </summary>
        NoError = 0,

        /// <summary>
        /// Command error - syntax error.
        /// </summary>
        SyntaxError = 1,

        /// <summary>
        /// Device not accessible.
        /// </summary>
        DeviceNotAccessible = 3,

        /// <summary>
        /// Invalid Link Identifier.
        /// </summary>
        InvalidLinkIdentifier = 4,

        /// <summary>
        /// One or more of the parameters has invalid value.
        /// </summary>
        ParameterError = 5,

        /// <summary>
        /// Channel between client and server has not been established.
        /// </summary>
        ChannelNotEstablished = 6,

        /// <summary>
        /// Operation not supported.
        /// </summary>
        OperationNotSupported = 8,

        /// <summary>
        /// Out of resources: Server ran out of memory or some
        /// other system error.
        /// </summary>
        OutOfResources = 9,

        /// <summary>
        /// The device named by device_link is locked by another Link.
        /// </summary>
        DeviceLockedByAnotherLink = 11,

        /// <summary>
        /// The operation specified requires that a device lock be in
        /// effect, but this Link does not hold the lock.
        /// </summary>
        NoLockHeldByThisLink = 12,

        /// <summary>
        /// Device handshake (I/O) timeout.
        /// </summary>
        IOTimeout = 15,

        /// <summary>
        /// IO error occurred.
        /// </summary>
        IOError = 17,

        /// <summary>
        /// Invalid address (may occur when the device_write or
        /// device_read RPCs are given).
        /// </summary>
        InvalidAddress = 21,

        /// <summary>
        /// Abort (may occur in response to the device_abort RPC).
        /// </summary>
        Abort = 23,

        /// <summary>
        /// Interrupt channel has already been established by Link.
        /// </summary>
        ChannelAlreadyEstablished = 29,

        /// <summary>
        /// Unknown error.
        /// </summary>
        Unknown = 30,
    }

    public static class DeviceCore
    {
        /// <summary>
        /// Procedure numbers are explicit and not contiguous, since 21 and 24 are skipped. Each
        /// constant must keep its exact value, because the number alone selects the remote
        /// procedure.
        /// </summary>
        public const uint CreateLink = 10;
        public const uint DeviceWrite = 11;
        public const uint DeviceRead = 12;
        public const uint DeviceReadSTB = 13;
        public const uint DeviceTrigger = 14;
        public const uint DeviceClear = 15;
        public const uint DeviceRemote = 16;
        public const uint DeviceLocal = 17;
        public const uint DeviceLock = 18;
        public const uint DeviceUnlock = 19;
        public const uint DeviceEnableSRQ = 20;
        public const uint DeviceDoCmd = 22;
        /// <summary>
        /// DestroyLink is 23, the same number as Device_ErrorCode.Abort; the two sets are separate
        /// and a value from one means nothing in the other.
        /// </summary>
        public const uint DestroyLink = 23;
        public const uint CreateIntrChan = 25;
        public const uint DestoryIntrChan = 26;
        /// <summary>
        /// Sent with Version 1 for every procedure above. It is distinct from
        /// PortmapperInfo.Program, which is for port lookup.
        /// </summary>
        public const uint ProgramNumber = 395183; /* DEVICE_CORE */
        public const uint Version = 1;
    }

    /// <summary>
    /// VXI Interface
    /// </summary>
    public interface VXI_SendData
    {
        /// <summary>
        /// Implementers return their content as a byte array ready to send; the interface fixes no
        /// length or byte order.
        /// </summary>
        byte[] GetBytes();
    }

}

/*
 * Defines delegate types for native client events and the sequential structs that carry them into
 * ts3client_initClientLib. With LayoutKind.Sequential the fields are laid out in declaration
 * order, and each delegate field is marshalled as a function pointer. As a result, the field order
 * here fixes which native slot receives which handler. client_callbackrare_struct declares no
 * fields.
 */
using System.Runtime.InteropServices;

namespace LandeBex
{
    /// <summary>
    /// No UnmanagedFunctionPointer attribute is applied to these delegates, so the default calling
    /// convention and ANSI string marshalling apply to every one of them.
    /// </summary>
    public delegate void onConnectStatusChangeEvent_type(ulong serverConnectionHandlerID, int newStatus, uint errorNumber);
    public delegate void onServerProtocolVersionEvent_type(ulong serverConnectionHandlerID, int protocolVersion);
    public delegate void onNewChannelEvent_type(ulong serverConnectionHandlerID, ulong channelID, ulong channelParentID);
    public delegate void onNewChannelCreatedEvent_type(ulong serverConnectionHandlerID, ulong channelID, ulong channelParentID, ushort invokerID, string invokerName, string invokerUniqueIdentifier);
    public delegate void onDelChannelEvent_type(ulong serverConnectionHandlerID, ulong channelID, ushort invokerID, string invokerName, string invokerUniqueIdentifier);
    public delegate void onClientMoveEvent_type(ulong serverConnectionHandlerID, ushort clientID, ulong oldChannelID, ulong newChannelID, int visibility, string moveMessage);
    public delegate void onClientMoveSubscriptionEvent_type(ulong serverConnectionHandlerID, ushort clientID, ulong oldChannelID, ulong newChannelID, int visibility);
    public delegate void onClientMoveTimeoutEvent_type(ulong serverConnectionHandlerID, ushort clientID, ulong oldChannelID, ulong newChannelID, int visibility, string timeoutMessage);
    public delegate void onTalkStatusChangeEvent_type(ulong serverConnectionHandlerID, int status, int isReceivedWhisper, ushort clientID);
    public delegate void onIgnoredWhisperEvent_type(ulong serverConnectionHandlerID, ushort clientID);
    public delegate void onServerErrorEvent_type(ulong serverConnectionHandlerID, string errorMessage, uint error, string returnCode, string extraMessage);

    /// <summary>
    /// Reordering, adding or removing a field shifts every later pointer, and native code would
    /// then call the wrong handler with mismatched arguments.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct client_callback_struct
    {
        /// <summary>
        /// A marshalled function pointer does not keep its delegate alive. Whatever fills these
        /// fields must keep the delegates referenced for as long as the library may call them.
        /// </summary>
        public onConnectStatusChangeEvent_type onConnectStatusChangeEvent_delegate;
        public onServerProtocolVersionEvent_type onServerProtocolVersionEvent_delegate;
        public onNewChannelEvent_type onNewChannelEvent_delegate;
        public onNewChannelCreatedEvent_type onNewChannelCreatedEvent_delegate;
        public onDelChannelEvent_type onDelChannelEvent_delegate;
        public onClientMoveEvent_type onClientMoveEvent_delegate;
        public onClientMoveSubscriptionEvent_type onClientMoveSubscriptionEvent_delegate;
        public onClientMoveTimeoutEvent_type onClientMoveTimeoutEvent_delegate;
        public onTalkStatusChangeEvent_type onTalkStatusChangeEvent_delegate;
        public onIgnoredWhisperEvent_type onIgnoredWhisperEvent_delegate;
        public onServerErrorEvent_type onServerErrorEvent_delegate;
    }

    // Connection sets no rare callback.
    [StructLayout(LayoutKind.Sequential)]
    public struct client_callbackrare_struct
    {
    }
}

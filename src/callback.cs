/*
 * Console handlers for events reported by the native client library, each printing one line tagged
 * with the server connection handler ID. Their parameter lists match the delegate types in
 * client_callback_struct, so each method can be placed in the matching field of that struct.
 * Several handlers print only some of their arguments. Visibility, invoker IDs and unique
 * identifiers, the whisper flag and the return code are never written.
 */
using System;

namespace LandeBex
{
    public static class callback
    {
        public static void onConnectStatusChangeEvent(ulong serverConnectionHandlerID, int newStatus, uint errorNumber)
        {
            Console.WriteLine("Connection {0}: status {1}, error {2}.", serverConnectionHandlerID, newStatus, errorNumber);
        }

        public static void onServerProtocolVersionEvent(ulong serverConnectionHandlerID, int protocolVersion)
        {
            Console.WriteLine("Connection {0}: server protocol version {1}.", serverConnectionHandlerID, protocolVersion);
        }

        public static void onNewChannelEvent(ulong serverConnectionHandlerID, ulong channelID, ulong channelParentID)
        {
            Console.WriteLine("Connection {0}: channel {1} in {2}.", serverConnectionHandlerID, channelID, channelParentID);
        }

        /// <summary>
        /// The invoker is shown by name only; invokerID and invokerUniqueIdentifier are accepted
        /// but not printed.
        /// </summary>
        public static void onNewChannelCreatedEvent(ulong serverConnectionHandlerID, ulong channelID, ulong channelParentID, ushort invokerID, string invokerName, string invokerUniqueIdentifier)
        {
            Console.WriteLine("Connection {0}: {1} created channel {2} in {3}.", serverConnectionHandlerID, invokerName, channelID, channelParentID);
        }

        public static void onDelChannelEvent(ulong serverConnectionHandlerID, ulong channelID, ushort invokerID, string invokerName, string invokerUniqueIdentifier)
        {
            Console.WriteLine("Connection {0}: {1} deleted channel {2}.", serverConnectionHandlerID, invokerName, channelID);
        }

        /// <summary>
        /// The move message is printed after a colon, so an empty message leaves the line ending in
        /// ": ".
        /// </summary>
        public static void onClientMoveEvent(ulong serverConnectionHandlerID, ushort clientID, ulong oldChannelID, ulong newChannelID, int visibility, string moveMessage)
        {
            Console.WriteLine("Connection {0}: client {1} moved from channel {2} to {3}: {4}", serverConnectionHandlerID, clientID, oldChannelID, newChannelID, moveMessage);
        }

        /// <summary>
        /// Unlike onClientMoveEvent, this event carries no message, so the line reports only the
        /// client and the two channels.
        /// </summary>
        public static void onClientMoveSubscriptionEvent(ulong serverConnectionHandlerID, ushort clientID, ulong oldChannelID, ulong newChannelID, int visibility)
        {
            Console.WriteLine("Connection {0}: client {1} seen moving from channel {2} to {3}.", serverConnectionHandlerID, clientID, oldChannelID, newChannelID);
        }

        /// <summary>
        /// Only the client and the timeout message are printed, not the channel IDs it arrives
        /// with.
        /// </summary>
        public static void onClientMoveTimeoutEvent(ulong serverConnectionHandlerID, ushort clientID, ulong oldChannelID, ulong newChannelID, int visibility, string timeoutMessage)
        {
            Console.WriteLine("Connection {0}: client {1} timed out: {2}", serverConnectionHandlerID, clientID, timeoutMessage);
        }

        /// <summary>
        /// The talk status is printed as the raw integer the library passes, without translation.
        /// </summary>
        public static void onTalkStatusChangeEvent(ulong serverConnectionHandlerID, int status, int isReceivedWhisper, ushort clientID)
        {
            Console.WriteLine("Connection {0}: client {1} talk status {2}.", serverConnectionHandlerID, clientID, status);
        }

        public static void onIgnoredWhisperEvent(ulong serverConnectionHandlerID, ushort clientID)
        {
            Console.WriteLine("Connection {0}: whisper of client {1} ignored.", serverConnectionHandlerID, clientID);
        }

        /// <summary>
        /// The numeric error code comes before the message text, and returnCode is not printed.
        /// </summary>
        public static void onServerErrorEvent(ulong serverConnectionHandlerID, string errorMessage, uint error, string returnCode, string extraMessage)
        {
            Console.WriteLine("Connection {0}: server error {1}: {2} {3}", serverConnectionHandlerID, error, errorMessage, extraMessage);
        }
    }
}

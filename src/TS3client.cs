/*
 * Declares P/Invoke entry points into the native TS3 library, together with managed wrappers that
 * marshal their results. The device wrapper reads a native array of two string pointers. It copies
 * each string into a managed one and hands every native buffer back through ts3client_freeMemory.
 * The volume wrappers read and write the playback config value "volume_modifier" for one server
 * connection handler, sending the float as invariant-culture text.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace LandeBex
{
    /// <summary>
    /// Only the success code is named; ts3client_getDefaultPlaybackDevice compares a native return
    /// value against it.
    /// </summary>
    public enum Errors
    {
        ERROR_ok = 0
    }

    /// <summary>
    /// Flags allows the values to be combined, e.g. LogType_FILE | LogType_CONSOLE gives 0x0003 for
    /// logging to both.
    /// </summary>
    [Flags]
    public enum LogTypes
    {
        LogType_FILE = 0x0001,
        LogType_CONSOLE = 0x0002
    }

    public static class TS3client
    {
        #region Native

        /// <summary>
        /// Both callback structs are passed by reference, and their delegate fields are marshalled
        /// to the library as function pointers.
        /// </summary>
        [DllImport("TS3")]
        public static extern uint ts3client_initClientLib(ref client_callback_struct functionPointers, ref client_callbackrare_struct functionRarePointers, LogTypes usedLogTypes, string logFileFolder, string resourcesFolder);

        [DllImport("TS3")]
        public static extern uint ts3client_destroyClientLib();

        [DllImport("TS3")]
        public static extern uint ts3client_freeMemory(IntPtr pointer);

        [DllImport("TS3")]
        public static extern uint ts3client_getDefaultPlayBackMode(out IntPtr result);

        [DllImport("TS3")]
        public static extern uint ts3client_getServerConnectionHandlerList(out IntPtr result);

        [DllImport("TS3")]
        public static extern uint ts3client_openPlaybackDevice(ulong serverConnectionHandlerID, string modeID, string playbackDevice);

        /// <summary>
        /// Imported under a private name so that the public managed wrapper below can carry the
        /// native entry point's name.
        /// </summary>
        [DllImport("TS3", EntryPoint = "ts3client_getDefaultPlaybackDevice")]
        private static extern uint getDefaultPlaybackDevice(string modeID, out IntPtr result);

        [DllImport("TS3")]
        private static extern uint ts3client_getPlaybackConfigValueAsFloat(ulong serverConnectionHandlerID, string ident, out float result);

        [DllImport("TS3")]
        private static extern uint ts3client_setPlaybackConfigValue(ulong serverConnectionHandlerID, string ident, string value);

        #endregion //Native

        #region Managed

        // Returns the device name at index 0 and its ID at index 1, or null on an error.
        public static string[] ts3client_getDefaultPlaybackDevice(string modeID)
        {
            IntPtr device;
            if (getDefaultPlaybackDevice(modeID, out device) != (uint)Errors.ERROR_ok)
                return null;

            string[] result = new string[2];
            for (int i = 0; i < result.Length; i++)
            {
                // Reads the i-th pointer of the native array: index 0 at offset 0, index 1 at
                // offset IntPtr.Size, which is 8 in a 64-bit process.
                IntPtr text = Marshal.ReadIntPtr(device, i * IntPtr.Size);
                result[i] = Marshal.PtrToStringAnsi(text);
                // Each string is freed only after it has been copied, and the outer array only
                // after the loop, because the loop still reads pointers from it.
                ts3client_freeMemory(text);
            }
            ts3client_freeMemory(device);
            return result;
        }

        public static float ts3client_getOutputVolume(ulong serverConnectionHandlerID)
        {
            float valueInDB;
            ts3client_getPlaybackConfigValueAsFloat(serverConnectionHandlerID, "volume_modifier", out valueInDB);
            return valueInDB;
        }

        public static uint ts3client_setOutputVolume(ulong serverConnectionHandlerID, float valueInDB)
        {
            // The invariant culture keeps the decimal point a dot, so -6.5f is sent as "-6.5" even
            // where the current culture writes a comma.
            return ts3client_setPlaybackConfigValue(serverConnectionHandlerID, "volume_modifier", valueInDB.ToString(CultureInfo.InvariantCulture));
        }

        #endregion //Managed
    }
}

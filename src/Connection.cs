/*
 * Wraps a native client library for audio output control, starting it with a set of event
 * callbacks when constructed and shutting it down in Dispose or the finalizer. Each public method
 * first checks the initialization flag. It then asks the library for its current server connection
 * handlers and either applies a playback device or output volume to each of them, or reads a value
 * from the first one. Native lists and strings handed back by the library are copied into managed
 * values and then released with ts3client_freeMemory.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace LandeBex
{
    public class Connection : IDisposable
    {
        #region Interface

        public Connection()
        {
            // Initialization failures are logged or swallowed rather than thrown, so a constructed
            // object may be unusable; the public methods then return false or 0.
            this.initClient();
        }

        /// <summary>
        /// The finalizer destroys the clientlib if Dispose was never called.
        /// </summary>
        ~Connection()
        {
            // Dispose suppresses finalization, so this runs only when Dispose was never called.
            this.Dispose();
        }

        public bool GetDefaultPlaybackDevice(out string deviceName, out string deviceID)
        {
            deviceName = "";
            deviceID = "";

            // Abort if the clientlib failed to initialize
            if (!this._isInitialized)
                return false;

            // A null mode means the library reported an error code; in that case the out
            // parameters stay empty strings.
            string mode = this.getDefaultPlaybackMode();
            if (mode == null)
                return false;

            string[] result = TS3client.ts3client_getDefaultPlaybackDevice(mode);
            if (result == null)
                return false;

            // The returned array is read as name at index 0 and ID at index 1.
            deviceName = result[0];
            deviceID = result[1];

            return true;
        }

        /// <summary>
        /// The same mode and device ID are passed to every handler, and the results of those calls
        /// are not checked, so true only means at least one handler existed.
        /// </summary>
        public bool SetPlaybackDevice(string deviceID, string mode = "")
        {
            // Abort if the clientlib failed to initialize
            if (!this._isInitialized)
                return false;

            // Return if there are no connection handlers
            List<long> connectionHandlers = getActiveConnectionHandlers();
            if (connectionHandlers == null || connectionHandlers.Count == 0)
                return false;

            // Set the device on all connection handlers
            foreach (var handler in connectionHandlers)
                TS3client.ts3client_openPlaybackDevice((ulong)handler, mode, deviceID);

            return true;
        }

        /// <summary>
        /// 0.0f is returned both when nothing can be read and when the first handler really reports
        /// 0 dB, so callers cannot tell these cases apart.
        /// </summary>
        public float GetVolumeModifierInDecibel()
        {
            // Initialize return value
            float valueInDB = 0.0f;

            // Abort if the clientlib failed to initialize
            if (!this._isInitialized)
                return valueInDB;

            // Return if there are no connection handlers
            List<long> connectionHandlers = getActiveConnectionHandlers();
            if (connectionHandlers == null || connectionHandlers.Count == 0)
                return valueInDB;

            // Getting the volume modifier for the first connection handler should be enough since it is rarely
            // in an inconsistent state
            valueInDB = TS3client.ts3client_getOutputVolume((ulong)connectionHandlers[0]);
            return valueInDB;
        }

        /// <summary>
        /// Like SetPlaybackDevice, this returns true once at least one handler exists, whatever
        /// each native call returns.
        /// </summary>
        public bool SetVolumeModifierInDecibel(float valueInDB)
        {
            // Abort if the clientlib failed to initialize
            if (!this._isInitialized)
                return false;

            // Return if there are no connection handlers
            List<long> connectionHandlers = getActiveConnectionHandlers();
            if (connectionHandlers == null || connectionHandlers.Count == 0)
                return false;

            // Set the volume modifier on all connection handlers
            foreach (var handler in connectionHandlers)
                TS3client.ts3client_setOutputVolume((ulong)handler, valueInDB);

            return true;
        }

        public void Dispose()
        {
            this.shutdownClient();
            GC.SuppressFinalize(this);
        }
        #endregion //Interface

        #region Implementation

        private void initClient()
        {
            // The rare-callback struct keeps its default values, so none of its callbacks are
            // overridden.
            client_callback_struct callback = new client_callback_struct();
            client_callbackrare_struct callbackrare = new client_callbackrare_struct();

            // Override the default callback functions with user defined ones
            callback.onConnectStatusChangeEvent_delegate = LandeBex.callback.onConnectStatusChangeEvent;
            callback.onServerProtocolVersionEvent_delegate = LandeBex.callback.onServerProtocolVersionEvent;
            callback.onNewChannelEvent_delegate = LandeBex.callback.onNewChannelEvent;
            callback.onNewChannelCreatedEvent_delegate = LandeBex.callback.onNewChannelCreatedEvent;
            callback.onDelChannelEvent_delegate = LandeBex.callback.onDelChannelEvent;
            callback.onClientMoveEvent_delegate = LandeBex.callback.onClientMoveEvent;
            callback.onClientMoveSubscriptionEvent_delegate = LandeBex.callback.onClientMoveSubscriptionEvent;
            callback.onClientMoveTimeoutEvent_delegate = LandeBex.callback.onClientMoveTimeoutEvent;
            callback.onTalkStatusChangeEvent_delegate = LandeBex.callback.onTalkStatusChangeEvent;
            callback.onIgnoredWhisperEvent_delegate = LandeBex.callback.onIgnoredWhisperEvent;
            callback.onServerErrorEvent_delegate = LandeBex.callback.onServerErrorEvent;
            // Keep the delegates alive while the library may call them
            this._callback = callback;
            
            // The bare catch absorbs any exception from the native call, such as a failure to load
            // the library, and leaves _isInitialized false.
            try
            {
                uint error = TS3client.ts3client_initClientLib(ref callback, ref callbackrare, LogTypes.LogType_CONSOLE | LogTypes.LogType_FILE, null, "");

                if (error != (uint)Errors.ERROR_ok) {
      		        Console.WriteLine("Failed to init clientlib: {0}.", error);
                    return;
		        }

                this._isInitialized = true;
            }
            catch { }
        }

        private void shutdownClient()
        {
            try
            {
                uint error = TS3client.ts3client_destroyClientLib();

                if (error != (uint)Errors.ERROR_ok)
                {
                    Console.WriteLine("Failed to destroy clientlib: {0}", error);
                    return;
                }

                // The flag is cleared only after a successful destroy; a failure code leaves it
                // set.
                this._isInitialized = false;
            }
            catch { }
        }

        struct defaultDevice
        {
            public string deviceName { get; set; }
            public string deviceId { get; set; }
        }

        /// <summary>
        /// Reads a native array of pointer-sized handler IDs that ends with a zero entry. For
        /// example, entries 1, 2, 0 on a 64-bit process are read at offsets 0, 8 and 16 and yield
        /// [1, 2]. A list whose first entry is zero gives an empty list; null is returned only when
        /// the library reports an error.
        /// </summary>
        private List<long> getActiveConnectionHandlers()
        {
            IntPtr handlerListPtr = IntPtr.Zero;
            uint error = TS3client.ts3client_getServerConnectionHandlerList(out handlerListPtr);
            if (error != (uint)Errors.ERROR_ok)
            {
                Console.WriteLine("Failed to getServerConnectionHandlerList: {0}.", error);
                return null;
            }
            List<long> result = new List<long>();

            int offset = 0;
            long connectionHandler;
            do
            {
                // The terminating zero is read but not added, and it ends the loop.
                connectionHandler = (long)Marshal.ReadIntPtr(handlerListPtr, offset);
                // The step is the pointer size of the running process, 4 or 8 bytes, so the layout
                // follows the process architecture.
                offset += Marshal.SizeOf(typeof(IntPtr));

                if (connectionHandler != 0)
                    result.Add(connectionHandler);

            } while (connectionHandler != 0);
            // Freed only after every entry has been copied into the managed list.
            TS3client.ts3client_freeMemory(handlerListPtr);

            return result;
        }

        private string getDefaultPlaybackMode()
        {
            string retVal = "";
            try
            {
                IntPtr defaultPlaybackModePtr;
                uint error = TS3client.ts3client_getDefaultPlayBackMode(out defaultPlaybackModePtr);

                if (error != (uint)Errors.ERROR_ok)
                {
                    Console.WriteLine("Failed to getDefaultPlayBackMode: {0}.", error);
                    return null;
                }
                // The string is copied into managed memory before the native buffer is freed, so
                // retVal stays valid afterwards.
                retVal = Marshal.PtrToStringAnsi(defaultPlaybackModePtr);
                TS3client.ts3client_freeMemory(defaultPlaybackModePtr);
            }
            catch (BadImageFormatException)
            {
                // Raised when the native library's architecture differs from the process; the
                // method then returns the initial retVal instead of null.
                Console.WriteLine("TS3.dll is not the same architecture as the application.");
            }
            catch (Exception)
            {
            }

            return retVal;
        }

        #endregion //Implementation

        #region Member

        /// <summary>
        /// Set only by a successful initClient and cleared by a successful shutdown; every public
        /// method checks it first.
        /// </summary>
        private bool _isInitialized = false;
        private client_callback_struct _callback;

        #endregion //Member
    }
}

/*
 * Exercises a Connection from the command line. It spawns as many server connection handlers as
 * the first argument says and prints the default playback device. It then sets the playback device
 * and the volume modifier from the second and third arguments, printing each result.
 */
using System;
using System.Globalization;
using System.Runtime.InteropServices;
using LandeBex;

// Usage: example CONNECTIONS DEVICE_ID DECIBEL
using (Connection connection = new Connection())
{
    // Opening server connections is the host program's part.
    for (int i = 0; i < int.Parse(args[0]); i++)
        ts3client_spawnNewServerConnectionHandler(0, out _);

    connection.GetDefaultPlaybackDevice(out string deviceName, out string deviceID);
    Console.WriteLine("Default playback device: {0} ({1})", deviceName, deviceID);
    Console.WriteLine("SetPlaybackDevice: {0}", connection.SetPlaybackDevice(args[1]));
    // The decibel value is parsed with the invariant culture, so an argument such as -6.5 is read
    // with a dot as the decimal separator on every locale.
    Console.WriteLine("SetVolumeModifierInDecibel: {0}", connection.SetVolumeModifierInDecibel(float.Parse(args[2], CultureInfo.InvariantCulture)));
    Console.WriteLine("GetVolumeModifierInDecibel: {0}", connection.GetVolumeModifierInDecibel());
}

[DllImport("TS3")]
static extern uint ts3client_spawnNewServerConnectionHandler(int port, out ulong result);

/*
 * xUnit tests that drive Connection against the native TS3 library. Where a test needs server
 * connection handlers, it spawns them directly through P/Invoke. Each test wraps its Connection in
 * a using block, so the Connection is disposed before the test ends.
 */
using System;
using System.Runtime.InteropServices;
using LandeBex;
using Xunit;

// One class: the native library is one per process, so the tests must not run side by side.
public class ConnectionTests
{
    [DllImport("TS3")]
    static extern uint ts3client_spawnNewServerConnectionHandler(int port, out ulong result);

    /// <summary>
    /// Asserts that each spawn returns 0, the ERROR_ok code, so a failed spawn fails the test here
    /// rather than at a later assertion.
    /// </summary>
    static void openServerConnections(int count)
    {
        for (int i = 0; i < count; i++)
            Assert.Equal(0u, ts3client_spawnNewServerConnectionHandler(0, out _));
    }

    [Fact]
    public void GetsTheDefaultPlaybackDevice()
    {
        using (Connection connection = new Connection())
        {
            Assert.True(connection.GetDefaultPlaybackDevice(out string deviceName, out string deviceID));
            Assert.Equal("Stand-in speakers", deviceName);
            Assert.Equal("speakers", deviceID);
        }
    }

    [Fact]
    public void SetsThePlaybackDeviceOnlyWithConnections()
    {
        using (Connection connection = new Connection())
        {
            // The order matters: the same call must fail before any handler exists and succeed
            // once two have been spawned.
            Assert.False(connection.SetPlaybackDevice("headphones"));
            openServerConnections(2);
            Assert.True(connection.SetPlaybackDevice("headphones"));
        }
    }

    [Fact]
    public void SetsAndReadsTheVolumeModifierOnlyWithConnections()
    {
        using (Connection connection = new Connection())
        {
            Assert.False(connection.SetVolumeModifierInDecibel(-6.5f));
            // With no handlers the read yields 0.0, not the -6.5 that was just rejected.
            Assert.Equal(0.0f, connection.GetVolumeModifierInDecibel());
            openServerConnections(2);
            Assert.True(connection.SetVolumeModifierInDecibel(-6.5f));
            Assert.Equal(-6.5f, connection.GetVolumeModifierInDecibel());
        }
    }

    [Fact]
    public void ANewConnectionWorksAfterTheLastIsDisposedAndFinalized()
    {
        new Connection().Dispose();
        using (Connection connection = new Connection())
        {
            // Forcing a collection and waiting for finalizers lets the finalizer of the first,
            // already disposed Connection run while the second is alive. The call that follows
            // checks that this leaves the second Connection working.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            Assert.True(connection.GetDefaultPlaybackDevice(out _, out _));
        }
    }
}

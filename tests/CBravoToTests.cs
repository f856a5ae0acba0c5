/*
 * Integration tests that start the stub server as a child process under mono, shared by every test
 * in CBravoToTests through the class fixture, then drive CBravoTo clients against it at the
 * default address. They check that a push reaches another entered client, that a client that left
 * gets nothing, and that each of the three calls returns false when MESSAGE_SERVICE_ADDRESS names
 * a port with no listener.
 */
#region Using directives

using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

using BravoTo.DataModel;
using DorroVik;
using Xunit;

#endregion

/// <summary>
/// Runs the stub message server from its build output at the default address.
/// </summary>
public sealed class StubServer : IDisposable
{
    /// <summary>
    /// The path climbs four levels from the test output, so the stub must already be built as Debug
    /// net48; standard output is redirected so the constructor can watch for the ready line.
    /// </summary>
    private readonly Process m_server = Process.Start(new ProcessStartInfo("mono",
        Path.Combine(AppContext.BaseDirectory, "../../../../stubs/MessageServer/bin/Debug/net48/MessageServer.exe"))
    { RedirectStandardInput = true, RedirectStandardOutput = true });

    public StubServer()
    {
        // Blocks until the server reports Listening, so no test connects before the host is open.
        while (!m_server.StandardOutput.ReadLine().StartsWith("Listening"))
        {
        }
    }

    public void Dispose()
    {
        m_server.Kill();
    }
}

public class CBravoToTests : IClassFixture<StubServer>
{
    [Fact]
    public void EnteredClientGetsWhatAnotherSends()
    {
        CBravoTo a = new CBravoTo(), b = new CBravoTo();
        BravoToData received = null;
        ManualResetEventSlim pushed = new ManualResetEventSlim();
        // The stub pushes each message to every entered session, including the sender, so
        // filtering on User B keeps a's own message from satisfying the wait.
        a.ActUpdated += (sender, e) => { if (e.MessageData.User == "B") { received = e.MessageData; pushed.Set(); } };

        Assert.True(a.ClientEnter(new LANNEVELClientInfo()));
        // After its own send, a still gets pushes.
        Assert.True(a.SendMessage(new BravoToData { User = "A" }));
        Assert.True(b.ClientEnter(new LANNEVELClientInfo()));
        Assert.True(b.SendMessage(new BravoToData { Dept = "Dev", User = "B", Data = new LANNEVELClientInfo() }));
        Assert.True(pushed.Wait(10000));
        Assert.Equal("Dev", received.Dept);
        Assert.Equal("B", received.User);
        // The Data object must come back as LANNEVELClientInfo after passing through the server,
        // not as a plain object.
        Assert.IsType<LANNEVELClientInfo>(received.Data);
    }

    [Fact]
    public void LeftClientGetsNoMore()
    {
        CBravoTo a = new CBravoTo();
        ManualResetEventSlim pushed = new ManualResetEventSlim();
        a.ActUpdated += (sender, e) => pushed.Set();

        Assert.True(a.ClientEnter(new LANNEVELClientInfo()));
        Assert.True(a.ClientLeave(new LANNEVELClientInfo()));
        // A separate client sends without entering; a has left, so it should get nothing within
        // two seconds.
        Assert.True(new CBravoTo().SendMessage(new BravoToData()));
        Assert.False(pushed.Wait(2000));
    }

    [Fact]
    public void CallsReturnFalseWithNoServer()
    {
        string saved = Environment.GetEnvironmentVariable("MESSAGE_SERVICE_ADDRESS");
        Environment.SetEnvironmentVariable("MESSAGE_SERVICE_ADDRESS", "net.tcp://localhost:8739/MessageService");
        try
        {
            CBravoTo client = new CBravoTo();
            Assert.False(client.ClientEnter(new LANNEVELClientInfo()));
            Assert.False(client.SendMessage(new BravoToData()));
            Assert.False(client.ClientLeave(new LANNEVELClientInfo()));
        }
        finally
        {
            // The variable is process-wide, so it is restored even when an assertion fails.
            Environment.SetEnvironmentVariable("MESSAGE_SERVICE_ADDRESS", saved);
        }
    }
}

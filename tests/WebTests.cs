/*
 * Runs the server program on a background thread and points the app at it through WEB_HOST, then
 * checks the version panel and the licence login against the server's answers.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Against the web server's stand-in, started on a free loopback port that WEB_HOST points at.
/// </summary>
public class WebTests : App
{
    void Serve(string version)
    {
        // Port 0 asks the system for a free port; the listener is stopped so the server can bind
        // that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string port = ((IPEndPoint)probe.LocalEndpoint).Port.ToString();
        probe.Stop();
        new Thread(() => Server.Program.Main(new[] { port, version, "https://store.example/app" })) { IsBackground = true }.Start();
        Environment.SetEnvironmentVariable("WEB_HOST", "http://127.0.0.1:" + port);
        // Waits up to 50 × 100 ms = 5 s for the server to accept connections, then restarts the
        // app so it reads WEB_HOST and gives its requests half a second.
        for (int i = 0; i < 50 && !Answers(port); i++)
        {
            Thread.Sleep(100);
        }
        Host.Start(Data);
        Do("wait 0.5");
    }

    static bool Answers(string port)
    {
        try
        {
            // A refused connection throws SocketException, meaning the server is not listening
            // yet.
            new TcpClient("127.0.0.1", int.Parse(port)).Dispose();
            return true;
        }
        catch (SocketException)
        {
            return false;
        }
    }

    [Fact]
    public void NewerVersionShowsTheUpdatePanelAndItsLink()
    {
        Serve("2.0");
        Assert.True(Find<CheckVersion>().PanelUpdate.activeSelf);
        Do("click CheckVersion.UpdateBtn");
        Assert.Contains("OpenURL: https://store.example/app", Output.ToString());
    }

    [Fact]
    public void SameVersionKeepsTheUpdatePanelHidden()
    {
        // Serves the version from the app's own AppData.json, so no update is offered.
        Serve(JsonDocument.Parse(File.ReadAllText(AppContext.BaseDirectory + "AppData.json")).RootElement.GetProperty("Version").GetString());
        Assert.False(Find<CheckVersion>().PanelUpdate.activeSelf);
    }

    [Fact]
    public void LicenceCodeIsRefused()
    {
        Serve("2.0");
        // A refused code shows a message, leaves a button enabled and the licence screen open, and
        // stores no yu key.
        Do("type GetLicence.Code_Input 1234", "click GetLicence.Login_Button LoginButton", "wait 0.5");
        Assert.Equal("کد وارد شده اشتباه است!", Message);
        Assert.True(Find<Button>().enabled);
        Assert.True(Find<GetLicence>().CanvasLicence.activeSelf);
        Assert.False(PlayerPrefs.HasKey("yu"));
    }
}

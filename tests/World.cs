// Shared by every test: a fresh world (objects, prefs, the scripts' static switches) and the stand-in servers, in-process.
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World
{
    static World()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
        Servers.App.Start(port);
    }

    protected World()
    {
        Host.Reset();
        PlayerPrefs.DeleteAll();
        InterfaceManager.IsFakeGame = false;
        ServiceConfig.IsOverSea = false;
        Localization.language = "Chinese";
        Application.platform = RuntimePlatform.IPhonePlayer;
    }

    /// <summary>The loading scene of the example, run until the backend's switches have arrived.</summary>
    protected static void LoadingSceneWithSwitches()
    {
        LoadingScene.Build();
        Assert.True(Host.RunUntil(() => InterfaceManager.Instance.hlInterface != null));
    }
}

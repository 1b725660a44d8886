// The tests' harness: the server stand-in once per run on a free 127.0.0.1 port, a fresh scene a test through
// the example's own scene code, frames until what a test waits for (with a bound), and the player log.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class TGame_Test {
    private static string FUrl;
    protected static string Url {
        get {
            // The server is started once and shared by every test in the run; the assembly
            // attribute above keeps tests one at a time.
            if (FUrl == null) {
                // Port 0 lets the system pick a free port. The listener is stopped only to free
                // that port for the server.
                TcpListener vo = new TcpListener(IPAddress.Loopback, 0);
                vo.Start();
                int voPort = ((IPEndPoint)vo.LocalEndpoint).Port;
                vo.Stop();
                TGame_Server.Build(new[] { "--urls", "http://127.0.0.1:" + voPort, "--files", Path.Combine(AppContext.BaseDirectory, "IdiomSite") }).StartAsync().Wait();
                FUrl = "http://127.0.0.1:" + voPort + "/";
            }
            return FUrl;
        }
    }

    /// <summary>
    /// Each test gets its own folder and device id, so saves and server accounts do not carry over
    /// between tests.
    /// </summary>
    protected readonly string Dir = Path.Combine(Path.GetTempPath(), "sudoku-test-" + Guid.NewGuid().ToString("N"));
    protected readonly string Device = "device-" + Guid.NewGuid().ToString("N");
    protected readonly StringWriter Log = new StringWriter();

    protected TGame_Test() {
        // Standard error goes into Log, where the logged lines that tests check end up.
        Console.SetError(Log);
        Directory.CreateDirectory(Dir);
        TScenes.Configure(new[] { "--server", Url, "--device", Device, "--data", Path.Combine(Dir, "Assets"), "--cache", Path.Combine(Dir, "Temp") });
        Language(SystemLanguage.ChineseTraditional);
        TSend_Cmd.Session_Id = string.Empty;
    }

    protected static void Language(SystemLanguage _language) {
        TGameData.Instance.systemLanguage = _language;
        TText_Datas.Instance.Init();
    }

    protected static void Frames(int _count, float _dt = 1 / 30f) {
        for (int i = 0; i < _count; i++) Player.Step(_dt);
    }

    protected static void Until(Func<bool> _done, string _what) {
        Stopwatch vo = Stopwatch.StartNew();
        while (!_done()) {
            // The bound is 15 s of wall-clock time, so a reply that never comes fails the test
            // instead of hanging the run.
            Assert.True(vo.Elapsed.TotalSeconds < 15, "timed out waiting for " + _what);
            Player.Step(1 / 30f);
            // Yields to the server threads between frames.
            Thread.Sleep(1);
        }
    }

    // Runs _send, then frames until the event arrives.
    protected static TEventArgs Wait_Event(TEventArgs.IDs _id, Action _send) {
        TEventArgs rs = null;
        // Only the first event with the ID is kept; later ones do not overwrite it.
        TEventArgs.OnEventArgsHandler vo = e => { if (e.ID == _id && rs == null) rs = e; };
        TEventArgs.OnEventArgs += vo;
        try {
            _send();
            Until(() => rs != null, _id.ToString());
        } finally {
            // Removed even on a timeout, so the handler cannot catch events of a later test.
            TEventArgs.OnEventArgs -= vo;
        }
        return rs;
    }

    protected static void Login() {
        TSend_Cmd.Session_Id = string.Empty;
        Wait_Event(TEventArgs.IDs.Ret_Login, () => TClient.Instance.Req_Login());
    }

    // Levels 1 and 2 (as an uploader of its own), then the title scene logged in as this test's device.
    // The last test's title scene goes first, so its manager can't take the uploader's replies as its own.
    protected void Title() {
        Canvas();
        string voDevice = SystemInfo.deviceUniqueIdentifier;
        SystemInfo.deviceUniqueIdentifier = "uploader";
        Login();
        for (int i = 1; i <= 2; i++) {
            int voLevel = i;
            Wait_Event(TEventArgs.IDs.Ret_Update_Level, () => TTitle_Client.Instance.Req_Update_Level(voLevel, "TW" + voLevel, "CN" + voLevel));
        }
        SystemInfo.deviceUniqueIdentifier = voDevice;
        // The title scene then logs in again rather than going on with the uploader's session.
        TSend_Cmd.Session_Id = string.Empty;
        TScenes.Load("Title");
        // Waits for both the window and its first row, since the rows fill after the window opens.
        Until(() => TLevels_Window.Is_Active && TScenes.Find<TLevel_Data_Group>("Level_Data_Group0") != null, "the levels window");
    }

    // An empty scene with a Canvas, for windows on their own.
    protected static GameObject Canvas() {
        Player.Add_Scene("Canvas", () => new GameObject().name = "Canvas");
        TScenes.Load("Canvas");
        return GameObject.Find("Canvas");
    }

    protected static void Click(string _name, int _nth = 1) {
        Button vo = TScenes.Find<Button>(_name, _nth);
        Assert.True(vo != null && vo.interactable, "no button " + _name);
        vo.onClick.Invoke();
    }

    protected static string Shown(string _name) {
        // Screen lines read "Name: text". Returns the text after the first match, or null when
        // nothing of that name is shown.
        return TScenes.Screen().FirstOrDefault(s => s.StartsWith(_name + ": "))?.Substring(_name.Length + 2);
    }
}

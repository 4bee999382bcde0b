using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using coba.promise;
using CustomEventQueue;
using Mercury.UI;
using Mercury.Util.Storage;
using UniRx;
using UnityEngine;
using Xunit;

// The services: data updates, the async call queue, login promises.
public class ServiceTests
{
    // Serves the files on 127.0.0.1 at a free port, noting each path asked for, until disposed.
    static HttpListener Serve(ConcurrentDictionary<string, string> files, ConcurrentQueue<string> asked, out string root)
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        HttpListener http = new HttpListener();
        http.Prefixes.Add(root);
        http.Start();
        Task.Run(() =>
        {
            while (true)
            {
                HttpListenerContext c;
                try { c = http.GetContext(); } catch (Exception) { return; }
                asked.Enqueue(c.Request.Url.AbsolutePath);
                string body;
                c.Response.StatusCode = files.TryGetValue(c.Request.Url.AbsolutePath, out body) ? 200 : 404;
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? "");
                c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                c.Response.Close();
            }
        });
        return http;
    }

    // Steps frames (giving the HTTP replies real time) until the updater answers, 10 s at most.
    static UpdateStatus? Update(BaseUpdater updater)
    {
        UpdateStatus? status = null;
        updater.StartUpdate(s => status = s);
        for (int i = 0; i < 1000 && status == null; i++) { Program.Frames(1); Thread.Sleep(10); }
        return status;
    }

    static string Saved(string name)
    {
        string path = Path.Combine(Application.persistentDataPath, name);
        return File.Exists(path) ? File.ReadAllText(path) : null;
    }

    [Fact]
    public void FileUpdaterDownloadsNewOrNewerFilesKeepsTheirVersionsAndFailsOffline()
    {
        Harness.Boot();
        var files = new ConcurrentDictionary<string, string>();
        var asked = new ConcurrentQueue<string>();
        string root;
        using (Serve(files, asked, out root))
        {
            string list = "[{\"url\":\"" + root + "apple.txt\",\"version\":1},{\"url\":\"" + root + "berry_test.txt\",\"version\":{0}},{\"note\":\"no url\"}]";
            files["/apple.txt"] = "apple 1";
            files["/berry_test.txt"] = "berry 1";
            files["/files.json"] = list.Replace("{0}", "1");
            FileUpdater updater = new GameObject("FileUpdater").AddComponent<FileUpdater>();
            updater.fileListUrl = root + "files.json";
            updater.testFileListUrl = root + "test_files.json";
            updater.versionTableKey = "file_versions";
            updater.updateLabelKey = "update_label";
            updater.updateProgressKey = "update_progress";
            updater.fetchFileLabel = "Checking files";
            updater.downloadFileLabel = "Downloading";

            Assert.Equal(UpdateStatus.Success, Update(updater));
            Assert.Equal("apple 1", Saved("apple.txt"));
            Assert.Equal("berry 1", Saved("berry.txt"));
            Assert.Equal("Downloading", UIContext.Get("update_label"));
            Assert.Equal(1f, UIContext.Get("update_progress"));

            // A newer berry: only it is fetched again; its version is kept.
            files["/berry_test.txt"] = "berry 2";
            files["/files.json"] = list.Replace("{0}", "2");
            Assert.Equal(UpdateStatus.Success, Update(updater));
            Assert.Equal("berry 2", Saved("berry.txt"));
            Assert.Equal(new Dictionary<string, int> { { "apple.txt", 1 }, { "berry.txt", 2 } },
                Storage.Deserialize("file_versions", new Dictionary<string, int>()));

            // Nothing newer: the list is read, no file fetched, still a success.
            Assert.Equal(UpdateStatus.Success, Update(updater));
            Assert.Equal(new[] { "/files.json", "/files.json", "/files.json" }, asked.Where(p => p == "/files.json"));
            Assert.Single(asked, "/apple.txt");
            Assert.Equal(2, asked.Count(p => p == "/berry_test.txt"));
            Assert.DoesNotContain("/test_files.json", asked);

            // A file that fails to download: a fail, and the versions stay as they were.
            files["/files.json"] = list.Replace("{0}", "2").Replace("apple", "cherry");
            Assert.Equal(UpdateStatus.Fail, Update(updater));
            Assert.Contains("/cherry.txt", asked);
            Assert.Equal(2, Storage.Deserialize("file_versions", new Dictionary<string, int>()).Count);

            // No connection: a fail, and nothing is asked for.
            Application.internetReachability = NetworkReachability.NotReachable;
            int before = asked.Count;
            Assert.Equal(UpdateStatus.Fail, Update(updater));
            Assert.Equal(before, asked.Count);
        }
    }

    [Fact]
    public void TestUpdaterDownloadsTheCoreDataWithItsProgress()
    {
        Harness.Boot();
        var files = new ConcurrentDictionary<string, string>();
        string root;
        using (Serve(files, new ConcurrentQueue<string>(), out root))
        {
            files["/core/gifts.json"] = "[{\"to\":\"all\",\"gift\":\"gold\"}]";
            TestUpdater updater = new GameObject("TestUpdater").AddComponent<TestUpdater>();
            updater.coreDataUrl = root + "core/gifts.json";
            updater.updateLabelKey = "core_label";
            updater.updateProgressKey = "core_progress";
            updater.downloadFileLabel = "Downloading core data";

            UpdateStatus? status = null;
            updater.StartUpdate(s => status = s);
            Assert.Equal("Downloading core data", UIContext.Get("core_label"));
            Assert.Equal(0f, UIContext.Get("core_progress"));
            for (int i = 0; i < 1000 && status == null; i++) { Program.Frames(1); Thread.Sleep(10); }
            Assert.Equal(UpdateStatus.Success, status);
            Assert.Equal(files["/core/gifts.json"], Saved("gifts.json"));

            // Gone, it takes its keys out of the context.
            UnityEngine.Object.Destroy(updater.gameObject);
            Assert.Null(UIContext.Get("core_label"));
            Assert.Null(UIContext.Get("core_progress"));

            // A file the server does not have is not written, and the updater answers a fail.
            TestUpdater missing = new GameObject("TestUpdater").AddComponent<TestUpdater>();
            missing.coreDataUrl = root + "core/none.json";
            missing.updateLabelKey = "core_label";
            missing.updateProgressKey = "core_progress";
            Assert.Equal(UpdateStatus.Fail, Update(missing));
            Assert.Null(Saved("none.json"));
        }
    }

    // A call that ends when the test says so (or never).
    static IObservable<Unit> Call(Action<IObserver<Unit>> started)
    {
        return UniRx.Observable.Create<Unit>(o => { started(o); return UniRx.Disposable.Empty; });
    }

    [Fact]
    public void AsyncCallsRunOneAtATimeInOrderAndATimedOutCallLetsTheQueueGoOn()
    {
        Harness.Boot();
        AsyncCallManager manager = AsyncCallManager.Instance;
        List<string> log = new List<string>();
        IObserver<Unit> first = null;
        manager.QueueAsync(e => { log.Add("first " + ((StringParam)e).param); return Call(o => first = o); },
            new StringParam { param = "a" }, ok => log.Add("first done " + ok));
        manager.QueueAsync(e => { log.Add("stuck"); return Call(o => { }); }, null, ok => log.Add("stuck done " + ok), 1);
        manager.QueueAsync(e => { log.Add("third"); return UniRx.Observable.NextFrame(); }, null, ok => log.Add("third done " + ok));
        Program.Frames(60);
        Assert.Equal(new[] { "first a" }, log);

        first.OnNext(new Unit());
        first.OnCompleted();
        Assert.Equal(new[] { "first a", "stuck", "first done True" }, log);
        Program.Frames(25);
        Assert.Equal(3, log.Count);
        Program.Frames(10);
        Assert.Equal(new[] { "first a", "stuck", "first done True", "third", "stuck done False", "third done True" }, log);
    }

    [Fact]
    public void QueueEventRunsItsCallsThenItsCompletionAndTryRunAsyncHoldsTheFocusTillReleased()
    {
        Harness.Boot();
        AsyncCallManager manager = AsyncCallManager.Instance;
        List<string> log = new List<string>();
        AsyncDelegate greet = e => { log.Add("greet " + ((StringParam)e).param); return UniRx.Observable.NextFrame(); };
        AsyncDelegate reward = e => { log.Add("reward " + ((StringParam)e).param); return UniRx.Observable.NextFrame(); };
        AsyncDelegate news = e => { log.Add("news " + ((StringParam)e).param); return UniRx.Observable.NextFrame(); };
        manager.Subscribe<StringParam>(greet);
        manager.Subscribe<StringParam>(reward);
        manager.Subscribe<StringParam>(news);

        manager.QueueEvent(new StringParam { param = "login" }, () => log.Add("login done"));
        manager.TryRunAsync(() => log.Add("action"));
        Assert.Equal(new[] { "greet login" }, log);
        // The waiting action runs when greet ends, and holds the focus: reward and news wait for its release.
        Program.Frames(30);
        Assert.Equal(new[] { "greet login", "action" }, log);
        manager.ReleaseAsyncFocus();
        Program.Frames(4);
        Assert.Equal(new[] { "greet login", "action", "reward login", "news login", "login done" }, log);

        // Idle, TryRunAsync runs at once; an event waits for the release.
        log.Clear();
        manager.TryRunAsync(() => log.Add("now"));
        manager.Unsubscribe<StringParam>(greet);
        manager.Unsubscribe<StringParam>(news);
        manager.QueueEvent(new StringParam { param = "again" }, () => log.Add("again done"));
        Assert.Equal(new[] { "now" }, log);
        manager.ReleaseAsyncFocus();
        Program.Frames(2);
        Assert.Equal(new[] { "now", "reward again", "again done" }, log);

        // An event with no calls left does nothing, its completion included.
        manager.ClearQueue<StringParam>();
        manager.QueueEvent(new StringParam(), () => log.Add("cleared done"));
        Program.Frames(2);
        Assert.Equal(3, log.Count);
    }

    [Fact]
    public void CobaPromiseRunsABAndCInOrderOnLoginCompleted()
    {
        Harness.Boot();
        GameObject scene = new GameObject("CobaPromise");
        scene.AddComponent<CobaPromise>();
        Program.Frames(1);
        TextWriter stdout = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try { scene.SendMessage("OnLoginCompleted", "player"); }
        finally { Console.SetOut(stdout); }
        string lines = "";
        foreach (string c in new[] { "A", "B", "C" })
            lines += "Controller " + c + " Do Something On Login: \nOn Controller " + c + " Promise Resolved\n";
        Assert.Contains(lines, output.ToString().Replace("\r", ""));
    }
}

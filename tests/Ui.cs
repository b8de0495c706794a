using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Obsalin;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs each test on one lasting UI thread, and starts the plug-in as the example does.</summary>
public static class Ui
{
    /// <summary>
    /// One UI thread serves every test, because controls must be used on the thread that created
    /// them.
    /// </summary>
    static readonly Control Loop = StartLoop();

    static Control StartLoop()
    {
        Control loop = null;
        var ready = new ManualResetEvent(false);
        var thread = new Thread(() =>
        {
            loop = new Control();
            // A handle is needed before BeginInvoke can post to this thread.
            loop.CreateControl();
            Application.ThreadException += (s, e) => Console.WriteLine("UI thread: " + e.Exception);
            // Signalled only once the handle exists; before that, Run's BeginInvoke would throw.
            ready.Set();
            Application.Run();
        }) { IsBackground = true };
        // Windows Forms needs a single-threaded apartment thread.
        thread.SetApartmentState(ApartmentState.STA);
        thread.Start();
        ready.WaitOne();
        return loop;
    }

    public static void Run(Func<Task> body)
    {
        var done = new TaskCompletionSource<bool>();
        // The body runs on the UI thread, and its awaits resume there.
        Loop.BeginInvoke(new Action(async () =>
        {
            try { await body(); done.SetResult(true); }
            catch (Exception e) { done.SetException(e); }
        }));
        // The test thread blocks until the body ends, and a failure in the body is rethrown here.
        done.Task.GetAwaiter().GetResult();
    }

    /// <summary>A fresh folder for pages, sessions and the server file, and a plug-in started in it.</summary>
    public static async Task<(AppPlugin plugin, FrmZalleMex form, string home)> StartPlugin(string serverJson = null, Action<FrmZalleMex> beforeStart = null)
    {
        // A new folder per call keeps one test's files from reaching another.
        var home = Path.Combine(Path.GetTempPath(), "standin-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(home, "pages"));
        File.WriteAllText(Path.Combine(home, "pages", "index.html"), "<html><body><div><p>start</p><p>page</p></div></body></html>");
        // These variables are process-wide, which is safe to rely on only because tests here never
        // run in parallel.
        Environment.SetEnvironmentVariable("STANDIN_PAGES", Path.Combine(home, "pages"));
        Environment.SetEnvironmentVariable("STANDIN_SESSIONS", Path.Combine(home, "sessions"));
        Environment.SetEnvironmentVariable("STANDIN_SERVER", Path.Combine(home, "server.json"));
        if (serverJson != null) File.WriteAllText(Path.Combine(home, "server.json"), serverJson);
        var account = new Account { Code = "acc", Id = "7", DatabaseName = "db" };
        account.Portals.Add(new AccountPortal { APortal = new Portal { Code = "OBSALIN" }, CookieDomain = "portal.test" });
        var plugin = new AppPlugin(account, new Menu());
        // Runs before the form is shown and Start is called.
        beforeStart?.Invoke(plugin.FrmPlugin);
        plugin.PluginForm().Show();
        await plugin.Start();
        await Until(() => Get<AxBrowser>(plugin.FrmPlugin, "Browser")?.IsReady == true);
        return (plugin, plugin.FrmPlugin, home);
    }

    public const string OneList = "{\"7\":{\"Lists\":[{\"Id\":\"1\",\"Name\":\"Leads\"}]}}";

    /// <summary>Stops a running scrape, so that its timers end, and closes the plug-in.</summary>
    public static void Finish(AppPlugin plugin)
    {
        // The start button toggles, so clicking it while a scrape runs stops it.
        if (Get<AppSession>(plugin.FrmPlugin, "Session").IsProcessing) Click(Get<Control>(plugin.FrmPlugin, "BtnProses"));
        plugin.Stop();
    }

    public class Menu
    {
        public string Last;
        public void UpdateLogAccount(Account account, string text) => Last = account.Code;
    }

    public static T Get<T>(object owner, string name)
        => (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);

    public static void Click(object control)
        => control.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });

    public static async Task Until(Func<bool> done, int seconds = 10)
    {
        // The condition is checked every 50 ms; a condition that is true at the deadline still
        // passes.
        for (var end = DateTime.Now.AddSeconds(seconds); !done(); await Task.Delay(50))
            if (DateTime.Now > end) throw new TimeoutException();
    }

    /// <summary>Acts on the next dialog of exactly type T that opens, from inside its modal loop.</summary>
    public static IDisposable OnDialog<T>(Action<T> act) where T : Form
    {
        var timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            // The exact type is required, so OnDialog<UIEditForm> does not catch a FrmList.
            var dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && f.GetType() == typeof(T));
            if (dialog == null) return;
            // Disposed before act, so act runs only once even if it opens another modal loop.
            timer.Dispose();
            act(dialog);
        };
        timer.Start();
        // Disposing the returned timer cancels a watcher whose dialog never opened.
        return timer;
    }

    public static string[] LogLines(FrmZalleMex form) => Get<AxLog>(form, "Log").Items.Cast<string>().ToArray();
}

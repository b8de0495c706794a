// Stand-in for the host library's views: the log view (AxLog), the results grid (AxScrape) and the
// browser wrapper (AxBrowser) around the stand-in browser of Browser.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using WebView2.DevTools.Dom;
using HtmlElement = WebView2.DevTools.Dom.HtmlElement;
using WebView = Microsoft.Web.WebView2.WinForms.WebView2;

namespace Obsalin
{
    public class AxLog : ListBox
    {
        private readonly string loginName;
        private bool stopped;

        /// <summary>Categories shown when not empty, and categories never shown.</summary>
        public readonly List<string> FilterIn = new List<string>(), FilterOut = new List<string>();

        /// <summary>A folder; when set, each line shown is also appended to its log.txt.</summary>
        public string LogPath;

        public AxLog(string loginName)
        {
            this.loginName = loginName;
            Dock = DockStyle.Fill;
            HorizontalScrollbar = true;
        }

        public void Info(string message) => AddData(loginName, message, "Info", false);

        public void AddData(string source, string message, string category = "Info", bool addToDebug = true)
        {
            if (stopped || IsDisposed || FilterOut.Contains(category) || FilterIn.Count > 0 && !FilterIn.Contains(category)) return;
            var line = $"{DateTime.Now:HH:mm:ss} [{category}] {source}: {message}";
            if (InvokeRequired) BeginInvoke(new Action(() => Items.Add(line))); else Items.Add(line);
            if (!string.IsNullOrEmpty(LogPath)) File.AppendAllText(Path.Combine(LogPath, "log.txt"), line + Environment.NewLine);
            if (addToDebug) App.Debug(message, category);
        }

        public void ClearData() => Items.Clear();

        /// <summary>Takes no more lines.</summary>
        public void Stop() => stopped = true;

        /// <summary>This view has no labels of its own.</summary>
        public void Translate() { }
    }

    /// <summary>A grid with one column per constant of the given type.</summary>
    public class AxScrape : DataGridView
    {
        public event EventHandler<string> OpenUrl;

        public AxScrape(Type columns)
        {
            Dock = DockStyle.Fill;
            AllowUserToAddRows = false;
            ReadOnly = true;
            foreach (var name in columns.GetFields().Where(f => f.IsLiteral).Select(f => (string)f.GetValue(null)))
                Columns.Add(name, name);
            CellDoubleClick += (s, e) =>
            {
                var value = e.RowIndex < 0 ? null : this[e.ColumnIndex, e.RowIndex].Value as string;
                if (Uri.IsWellFormedUriString(value, UriKind.Absolute)) OpenUrl?.Invoke(this, value);
            };
        }

        public AxScrape Gridview => this;

        public DataGridViewRow this[int row] => Rows[row];

        public DataGridViewRowCollection Datas => Rows;

        public void ClearData() => Rows.Clear();

        public void Stop() => EndEdit();

        /// <summary>The column headers are the column names.</summary>
        public void Translate() { }

        /// <summary>Writes the columns and rows as CSV into the sessions folder and answers the file's path.</summary>
        public string ExportData(string name)
        {
            var path = App.PathSessions + name + DateTime.Now.ToString("yyyyMMdd-HHmmss") + ".csv";
            Directory.CreateDirectory(App.PathSessions);
            var lines = new[] { Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText) }
                .Concat(Rows.Cast<DataGridViewRow>().Select(r => r.Cells.Cast<DataGridViewCell>().Select(c => Convert.ToString(c.Value))));
            File.WriteAllLines(path, lines.Select(cells => string.Join(",", cells.Select(Csv))));
            return path;
        }

        private static string Csv(string value)
            => value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
    }

    public class ObsalinBrowserConfig
    {
        public bool IsDefaultImageDetection, AutoInitBrowser, AutoInitDriver, AutoOpenDevTools, IsAllowImages, DeleteFolderBeforeStart, IsDebug;
        public string SessionFolder, OpeningUrl;

        /// <summary>Comma-separated parts of addresses that are not loaded.</summary>
        public string FilterUrls;

        public int DefaultTimeout = 10000;
    }

    public class ObsalinEventArgs : EventArgs
    {
        public string Url { get; set; }
    }

    public class AxBrowser
    {
        public readonly ObsalinBrowserConfig Cfg;

        public WebView WebView { get; } = new WebView();

        /// <summary>The DevTools context, there once InitDriver has run.</summary>
        public WebView2DevToolsContext DevTools { get; private set; }

        public bool IsReady { get; private set; }

        public event Action BrowserInitiated, BrowserReady, DriverInitiated;

        /// <summary>Raised with each address that the URL filter held back.</summary>
        public event EventHandler<ObsalinEventArgs> ResponseFiltered;

        public AxBrowser(ObsalinBrowserConfig cfg)
        {
            Cfg = cfg;
            WebView.IsBlocked = url =>
            {
                var blocked = (Cfg.FilterUrls ?? "").Split(',').Select(x => x.Trim()).Any(x => x != "" && url.Contains(x));
                if (blocked) ResponseFiltered?.Invoke(this, new ObsalinEventArgs { Url = url });
                return blocked;
            };
        }

        public Task InitBrowser()
        {
            BrowserInitiated?.Invoke();
            IsReady = true;
            BrowserReady?.Invoke();
            return Task.CompletedTask;
        }

        public Task InitDriver()
        {
            DevTools = new WebView2DevToolsContext(WebView);
            DriverInitiated?.Invoke();
            return Task.CompletedTask;
        }

        /// <summary>Pages load from the folder at once, so there is nothing to wait for.</summary>
        public Task NavigateAndWaitAsync(string url, int timeout)
        {
            WebView.Source = new Uri(url);
            return Task.CompletedTask;
        }

        public Task NavigateToAsync(string url) => NavigateAndWaitAsync(url, Cfg.DefaultTimeout);

        public void DisposeBrowser()
        {
            IsReady = false;
            WebView.Dispose();
        }
    }

    public static class WebView2Helper
    {
        /// <summary>The first element that fits, or null when none does or the selector is not valid.</summary>
        public static async Task<HtmlElement> FindElementSafe(WebView2DevToolsContext driver, string selector, bool visibleOnly)
        {
            try { return await driver.QuerySelectorAsync(selector); }
            catch { return null; }
        }

        /// <summary>Waits up to timeout ms for elements that fit; none on timeout or a selector that is not valid.</summary>
        public static async Task<HtmlElement[]> WaitElementsSafe(this WebView2DevToolsContext driver, string selector, bool visibleOnly, int timeout)
        {
            var until = DateTime.Now.AddMilliseconds(timeout);
            try
            {
                while (true)
                {
                    var found = await driver.QuerySelectorAllAsync(selector);
                    if (found.Length > 0 || DateTime.Now > until) return found;
                    await Task.Delay(250);
                }
            }
            catch { return new HtmlElement[0]; }
        }

        /// <summary>The browser keeps no cache; answers the address to open again.</summary>
        public static Task<string> ClearCache(WebView view) => Task.FromResult(view.Source?.AbsoluteUri);
    }
}

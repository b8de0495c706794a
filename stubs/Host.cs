// Stand-in for the host program that loads the plug-in and for its shared library: the types and
// members the plug-in calls, in plain working form. Labels are plain English; settings are read
// from environment variables (STANDIN_SESSIONS, STANDIN_PAGES, STANDIN_SERVER), each defaulting to
// a folder under ~/.standin.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using Sunny.UI;

namespace Obsalin
{
    public interface IPlugin2
    {
        Task Start();
        void Stop();
        string Name();
        FrmTemplate PluginForm();
        void ResetCount();
    }

    public class Portal
    {
        public string Code { get; set; }
    }

    public class AccountPortal
    {
        public Portal APortal { get; set; }
        public string CookieDomain { get; set; }
    }

    public class Account
    {
        public string Code { get; set; }
        public string Id { get; set; }
        public string DatabaseName { get; set; }
        public List<AccountPortal> Portals { get; set; } = new List<AccountPortal>();
    }

    public static class App
    {
        public static readonly List<Form> TranslateForms = new List<Form>();

        public static MyObsaLin MyObsaLin { get; } = new MyObsaLin();

        /// <summary>The folder of saved sessions and exports, ending in a separator.</summary>
        public static string PathSessions => Setting("STANDIN_SESSIONS", "sessions").TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

        internal static string Setting(string name, string folder)
            => Environment.GetEnvironmentVariable(name) ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".standin", folder);

        public static void Debug(string message, string category) => Console.WriteLine($"[{category}] {message}");
    }

    public static class Extensions
    {
        /// <summary>The host decodes its hidden strings here; this stand-in decodes nothing.</summary>
        public static string SerT(this string text, string key) => text;

        public static Task CreateAsync<T>(this string path, T data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonConvert.SerializeObject(data, Formatting.Indented));
            return Task.CompletedTask;
        }

        /// <summary>Binds the items' Name and Id to the combo box.</summary>
        public static Task SetListAsync<T>(this ComboBox combo, List<T> items)
        {
            combo.DisplayMember = "Name";
            combo.ValueMember = "Id";
            combo.DataSource = items;
            return Task.CompletedTask;
        }
    }

    public class ConfigSettings : BaseConfig<ConfigSettings>
    {
        public string Category = "Category", LimitResults = "Limit results", Data = "data", SaveToList = "Save to list",
            Options = "Options", IsDebug = "Debug", IsLoadImages = "Load images", Start = "Start", Stop = "Stop",
            Continue = "Continue", ExportToExcel = "Export to Excel", OtherOptions = "Other options", Actions = "Actions",
            ClearCache = "Clear cache", Test = "Test", Process = "Process", Results = "Results", Logs = "Logs",
            AddList = "Add list", StopByUser = "Stopped by user.", Starting = "Starting...",
            SelectListBeforeStart = "Select a list to save into before you start.", NoResultStop = "No results, stopped.",
            ReachedLimitList = "Reached the end of the list.", ReachedLimitScroll = "Reached the scroll limit",
            ReachedLimitTarget = "Reached the target limit", GoToPage = "Going to page {0}.",
            LinkNextPageNotFound = "Link to the next page not found.", Successfully = "Done.";
    }

    public class CT : BaseConfig<CT>
    {
        public string Options = "Options", Filters = "Filters", Login = "Login", Username = "Username", Password = "Password",
            IsSaveOnlyHasPhone = "Save only contacts with a phone", Interval = "Interval", GetDetail = "Get detail",
            NextPage = "Next page", Seconds = "seconds", FilterBlockedUrls = "Blocked URLs (comma separated)",
            ResetDefault = "Reset to default", PhoneInitial = "phone initial";
    }

    public static class StringHelper
    {
        public static bool IsNumber(string text) => int.TryParse(text, out _);

        public static string Left(string text, int length) => text.Substring(0, Math.Min(length, text.Length));

        public static string Right(string text, int length) => text.Substring(Math.Max(0, text.Length - length));

        /// <summary>The text between the first start mark and the end mark after it; empty when either is missing.</summary>
        public static string GetBetween(string text, string start, string end)
        {
            var from = text.IndexOf(start, StringComparison.Ordinal);
            var to = from < 0 ? -1 : text.IndexOf(end, from + start.Length, StringComparison.Ordinal);
            return to < 0 ? "" : text.Substring(from + start.Length, to - from - start.Length);
        }
    }

    public static class CmLib
    {
        public static int ConvertToInt(object value) => int.TryParse(Convert.ToString(value), out var n) ? n : 0;

        public static string ConvertToString(object value) => Convert.ToString(value) ?? "";
    }

    public class RandomGenerator
    {
        private static readonly Random Random = new Random();

        public int RandomNumber(int min, int max) => Random.Next(min, max + 1);
    }

    public class Lead { }

    public class Log { }

    public class LeadTarget
    {
        public string ExtId { get; set; }
        public string Name { get; set; }
        public string Url { get; set; }
        public string ToolCode { get; set; }
        public string Keyword { get; set; }

        public LeadTarget(string extId, string name, string url, string toolCode, string keyword)
        {
            ExtId = extId;
            Name = name;
            Url = url;
            ToolCode = toolCode;
            Keyword = keyword;
        }
    }

    public class FrmWithCallBack : UIForm { }

    /// <summary>The host's window around a plug-in form.</summary>
    public class FrmTemplate : Form
    {
        public FrmTemplate(Account account, object frmMenu, Form plugin)
        {
            Text = account.Code;
            Size = new Size(1100, 700);
            plugin.TopLevel = false;
            plugin.FormBorderStyle = FormBorderStyle.None;
            plugin.Dock = DockStyle.Fill;
            Controls.Add(plugin);
            plugin.Show();
        }
    }

    /// <summary>Adds a list to the plug-in's account on the server.</summary>
    public class FrmList : UIEditForm
    {
        public readonly UITextBox ListName = new UITextBox { Dock = DockStyle.Top };
        public bool IsDataChanged;
        public string CatId;

        public FrmList(Form owner)
        {
            Account account = ((dynamic)owner).Account;
            Size = new Size(320, 120);
            Controls.Add(ListName);
            ActiveControl = ListName;
            btnOK.Click += (s, e) =>
            {
                if (ListName.Text.Trim() == "") return;
                CatId = App.MyObsaLin.ClientWeb.AddList(account.Id, ListName.Text.Trim()).GetAwaiter().GetResult();
                IsDataChanged = true;
            };
        }
    }

    /// <summary>Shows the tool's category and menus.</summary>
    public class FrmOtherOptions : UIEditForm
    {
        public readonly UILabel ToolCategory = new UILabel { Dock = DockStyle.Top };
        public readonly ListBox Menus = new ListBox { Dock = DockStyle.Fill };

        public FrmOtherOptions(Form owner, Account account, ToolInfo tool, List<string> menus)
        {
            Text = account.Code;
            ToolCategory.Text = tool.Category;
            Menus.Items.AddRange(menus.ToArray());
            Controls.Add(ToolCategory);
            Controls.Add(Menus);
            Menus.BringToFront();
        }
    }

    public class FrmWaiting : Form
    {
        public FrmWaiting(string text)
        {
            Text = text;
            Size = new Size(240, 80);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(new UILabel { Text = text, Dock = DockStyle.Fill });
        }

        /// <summary>Shows the form without blocking; the task ends when it closes.</summary>
        public Task ShowDialogAsync()
        {
            var closed = new TaskCompletionSource<bool>();
            FormClosed += (s, e) => closed.TrySetResult(true);
            Show();
            return closed.Task;
        }
    }
}

namespace Obsalin.Shared
{
    public static class AccountType
    {
        public static string Name { get; set; } = "Account";
    }

    public static class TreeviewHelper
    {
        public static IEnumerable<TreeNode> Descendants(TreeNodeCollection nodes)
            => nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Descendants(n.Nodes)));
    }
}

namespace Obsalin.Shared.Config
{
    public static class Configs
    {
        public static GeneralConfig General { get; } = new GeneralConfig();
    }

    public class GeneralConfig
    {
        public string Continue = "Continue";

        /// <summary>A wait in milliseconds between min and max.</summary>
        public int RandomDelay(int min = 1000, int max = 3000) => new RandomGenerator().RandomNumber(min, max);
    }
}

namespace Obsalin.Entity
{
    public class LeadRecord
    {
        public string ExtId { get; set; }

        public bool MatchesTargetExtId(LeadTarget target) => target.ExtId == ExtId;
    }
}

using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Obsalin;
using Sunny.UI;
using WebView2.DevTools.Dom;
using Xunit;

public class ScrapeTests
{
    static ConfigSettings Text => ConfigSettings.Current;

    static void Check(FrmZalleMex form, int list) => Ui.Get<UIComboTreeView>(form, "SaveToList").Nodes[list].Checked = true;

    [Fact]
    public void StartAppliesTheUrlFilterAndShowsTheBrowserInDebugOnly()
    {
        Ui.Run(async () =>
        {
            // Runs before Start, so the filter is in the settings the browser starts with.
            var (plugin, form, _) = await Ui.StartPlugin(null, f => Ui.Get<AppSession>(f, "Session").Cfg.FilterUrls = "nothing, message.");
            var browser = Ui.Get<AxBrowser>(form, "Browser");
            Assert.Equal("nothing, message.", browser.Cfg.FilterUrls);
            // With "message." in the filter, the browser is expected not to end on the message
            // host, and it stays hidden without debug.
            Assert.NotEqual("message.afribaba.com", browser.WebView.Source?.Host);
            Assert.False(browser.WebView.Visible);
            Ui.Finish(plugin);

            (plugin, form, _) = await Ui.StartPlugin(null, f => Ui.Get<CheckBox>(f, "IsDebug").Checked = true);
            browser = Ui.Get<AxBrowser>(form, "Browser");
            await Ui.Until(() => browser.WebView.Source != null);
            Assert.Equal("message.afribaba.com", browser.WebView.Source.Host);
            Assert.Contains("start", browser.WebView.Text);
            Assert.True(browser.WebView.Visible);
            Ui.Finish(plugin);
        });
    }

    [Fact]
    public void StartButtonWarnsWithoutAListElseLocksTheFormAndScrapes()
    {
        Ui.Run(async () =>
        {
            var (plugin, form, _) = await Ui.StartPlugin(Ui.OneList);
            var session = Ui.Get<AppSession>(form, "Session");
            var start = Ui.Get<UIButton>(form, "BtnProses");
            string warning = null;
            // Set before the click, since the warning is a modal dialog.
            Ui.OnDialog<UIEditForm>(d => { warning = d.Controls.OfType<Label>().Single().Text; d.Close(); });
            Ui.Click(start);
            Assert.Equal(Text.SelectListBeforeStart, warning);
            Assert.False(session.IsProcessing);

            Check(form, 0);
            Ui.Get<TextBox>(form, "LimitResults").Text = "3";
            Ui.Click(start);
            Assert.True(session.IsProcessing);
            Assert.Equal(3, session.TargetLimit);
            Assert.Equal(new[] { "1" }, session.ListIds);
            Assert.Equal(new[] { "Leads" }, session.ListIdsStr);
            // Starting reports to the host menu under the account code.
            Assert.Equal("acc", ((Ui.Menu)form.FrmMenu).Last);
            Assert.False(Ui.Get<UIComboBox>(form, "Category").Enabled);
            Assert.False(Ui.Get<UIComboTreeView>(form, "SaveToList").Enabled);
            Assert.Equal(Text.Stop, start.Text);
            Assert.True(Ui.Get<System.Timers.Timer>(form, "timerSaveSetting").Enabled);
            Assert.NotNull(Ui.Get<WebView2DevToolsContext>(form, "Driver"));

            await Ui.Until(() => Ui.LogLines(form).Any(l => l.Contains(Text.ReachedLimitList)));
            var wait = Ui.Get<UIButton>(form, "BtnContinue");
            // After the end of the list, the continue button is expected to count down from 80
            // seconds; the test waits 5 seconds to see it and 90 for it to go.
            await Ui.Until(() => wait.Visible && wait.Text.EndsWith("(80s)"), 5);
            await Ui.Until(() => !wait.Visible, 90);
            // The countdown ending stops scrolling.
            Assert.True(session.IsStopScroll);
            Ui.Finish(plugin);
        });
    }

    [Fact]
    public void StopButtonUnlocksTheForm()
    {
        Ui.Run(async () =>
        {
            var (plugin, form, _) = await Ui.StartPlugin(Ui.OneList);
            var start = Ui.Get<UIButton>(form, "BtnProses");
            Check(form, 0);
            Ui.Click(start);
            // An empty limit becomes 500 when the scrape starts.
            Assert.Equal("500", Ui.Get<UITextBox>(form, "LimitResults").Text);
            // The same button stops a running scrape.
            Ui.Click(start);

            Assert.False(Ui.Get<AppSession>(form, "Session").IsProcessing);
            Assert.True(Ui.Get<UIComboBox>(form, "Category").Enabled && Ui.Get<UIComboTreeView>(form, "SaveToList").Enabled);
            Assert.True(Ui.Get<UIButton>(form, "BtnAddList").Enabled && Ui.Get<UIButton>(form, "BtnActions").Enabled);
            Assert.False(Ui.Get<System.Timers.Timer>(form, "timerSaveSetting").Enabled);
            Assert.Equal(Text.Start, start.Text);
            Assert.Contains(Ui.LogLines(form), l => l.Contains(Text.StopByUser));
            // Stop is called directly, as no scrape is left for Finish to stop.
            plugin.Stop();
        });
    }

    [Fact]
    public void PeriodicSaveWritesRowsAndTheContactAndContinueRestoresThem()
    {
        Ui.Run(async () =>
        {
            var (plugin, form, home) = await Ui.StartPlugin(Ui.OneList);
            var start = Ui.Get<UIButton>(form, "BtnProses");
            var grid = Ui.Get<AxScrape>(form, "Result");
            Check(form, 0);
            Ui.Click(start);
            grid.Rows.Add(1, "Shop A", 3);
            var path = Ui.Get<CategoryProduct>(form, "ActiveCategory").JsonPath;

            // The periodic save may take up to 40 seconds; the short delay lets the file be fully
            // written before it is read.
            await Ui.Until(() => File.Exists(path), 40);
            await Task.Delay(500);
            Assert.Equal("Shop A", (string)JArray.Parse(File.ReadAllText(path))[0]["Name"]);
            var server = Path.Combine(home, "server.json");
            // The periodic save also sends the last row's name to the server.
            await Ui.Until(() => File.ReadAllText(server).Contains("\"LastCustomer\": \"Shop A\""), 5);

            var again = Ui.Get<UIButton>(form, "BtnContinue");
            Ui.Click(start);
            Assert.True(again.Enabled);
            // Clearing the grid shows that Continue reloads the rows from the saved file.
            grid.ClearData();
            Ui.Click(again);
            Assert.Equal("Shop A", grid.Rows[0].Cells[Results.Name].Value);
            Assert.True(Ui.Get<AppSession>(form, "Session").IsProcessing);
            Assert.Equal(Text.Stop, start.Text);
            Ui.Finish(plugin);
        });
    }

    [Fact]
    public void ControlsReachTheSessionAndTheBrowser()
    {
        Ui.Run(async () =>
        {
            var (plugin, form, _) = await Ui.StartPlugin("{\"7\":{\"Lists\":[{\"Id\":\"1\",\"Name\":\"Leads\"},{\"Id\":\"2\",\"Name\":\"Shops\"}]}}");
            var browser = Ui.Get<AxBrowser>(form, "Browser");
            var session = Ui.Get<AppSession>(form, "Session");

            Ui.Get<UIComboBox>(form, "Category").SelectedIndex = 1;
            Assert.Contains(Ui.LogLines(form), l => l.EndsWith("Category changed: Shops"));

            Ui.Get<CheckBox>(form, "IsDebug").Checked = true;
            Ui.Get<CheckBox>(form, "IsLoadImages").Checked = false;
            Assert.True(session.IsDebug && browser.Cfg.IsDebug);
            Assert.False(browser.Cfg.IsAllowImages);

            var limit = Ui.Get<UITextBox>(form, "LimitResults");
            limit.Text = "25";
            // A non-number leaves the last valid limit, 25, in the session.
            limit.Text = "many";
            Assert.Equal(25, session.TargetLimit);

            var warned = false;
            Ui.OnDialog<UIEditForm>(d => { warned = true; d.Close(); });
            // OnKeyDown is protected, so Enter is sent by reflection; Enter in the limit box shows
            // a dialog.
            typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(limit, new object[] { new KeyEventArgs(Keys.Enter) });
            Assert.True(warned);
            Ui.Finish(plugin);
        });
    }
}

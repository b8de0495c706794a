using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Obsalin;
using Sunny.UI;
using Xunit;

public class ListTests
{
    static string Server(string home) => Path.Combine(home, "server.json");

    /// <summary>Writes the account's tool; the server client's cache is shared by every plug-in of the run.</summary>
    static async Task WriteTool(FrmZalleMex form, string home, string category, bool fresh = true)
    {
        // Without clearing, a tool cached earlier in the run is still served; passing false keeps
        // the cache, so a test can show the old tool survives.
        if (fresh) await App.MyObsaLin.ClientWeb.ClearCache("7", form.ToolCode);
        // Keyed by "7", the Id of the account StartPlugin creates.
        File.WriteAllText(Server(home), new JObject
        {
            ["7"] = new JObject
            {
                ["Tools"] = new JArray(new JObject
                {
                    ["Code"] = form.ToolCode, ["ToolSubTypeId"] = 4, ["Category"] = category,
                    ["Menus"] = new JArray(new JObject { ["Menu"] = "Scrape" }, new JObject { ["Menu"] = "Export" })
                })
            }
        }.ToString());
    }

    static async Task<FrmOtherOptions> OpenOtherOptions(FrmZalleMex form)
    {
        FrmOtherOptions shown = null;
        // The watcher is set before the click because the dialog is modal and the click returns
        // only after it closes.
        Ui.OnDialog<FrmOtherOptions>(d => { shown = d; d.Close(); });
        Ui.Click(Ui.Get<Control>(form, "BtnOtherOptions"));
        await Ui.Until(() => shown != null);
        return shown;
    }

    [Fact]
    public void ListsComeFromTheServerAndAddListAndRefreshReloadThem()
    {
        Ui.Run(async () =>
        {
            var (plugin, form, home) = await Ui.StartPlugin(Ui.OneList);
            var node = Ui.Get<UIComboTreeView>(form, "SaveToList").Nodes.Cast<TreeNode>().Single();
            Assert.Equal(("1", "Leads"), (node.Name, node.Text));
            var category = Ui.Get<UIComboBox>(form, "Category");

            Ui.OnDialog<FrmList>(d => { d.ListName.Text = "Shops"; d.AcceptButton.PerformClick(); });
            Ui.Click(Ui.Get<Control>(form, "BtnAddList"));
            // The new list is expected to get Id 2, after the existing list 1, and to become the
            // selected category.
            await Ui.Until(() => "2".Equals(category.SelectedValue));
            Assert.Equal("Shops", category.Text);
            Assert.Equal("Shops", (string)JObject.Parse(File.ReadAllText(Server(home)))["7"]["Lists"][1]["Name"]);

            // Putting back the one-list file shows that refresh rereads the server and drops
            // "Shops".
            File.WriteAllText(Server(home), Ui.OneList);
            Ui.Click(Ui.Get<Control>(form, "BtnRefreshList"));
            await Ui.Until(() => category.Items.Count == 1);
            Ui.Finish(plugin);
        });
    }

    [Fact]
    public void AddListDoesNothingWhileAScrapeRuns()
    {
        Ui.Run(async () =>
        {
            var (plugin, form, _) = await Ui.StartPlugin(Ui.OneList);
            // A checked list lets the start button begin a scrape instead of warning.
            Ui.Get<UIComboTreeView>(form, "SaveToList").Nodes[0].Checked = true;
            Ui.Click(Ui.Get<Control>(form, "BtnProses"));
            var opened = false;
            using (Ui.OnDialog<FrmList>(d => { opened = true; d.Close(); }))
            {
                Ui.Click(Ui.Get<Control>(form, "BtnAddList"));
                // Gives a dialog time to appear; leaving the using block disposes the watcher so
                // it cannot catch a later FrmList.
                await Task.Delay(300);
            }
            Assert.False(opened);
            Ui.Finish(plugin);
        });
    }

    [Fact]
    public void ExportWritesTheGridAsCsv()
    {
        Ui.Run(async () =>
        {
            var (plugin, form, home) = await Ui.StartPlugin();
            var export = Ui.Get<Control>(form, "BtnExportToExcel");
            // Single() fails on a second file, which is why the sessions folder is deleted before
            // the second export.
            string[] Exported() => File.ReadAllLines(Directory.GetFiles(Path.Combine(home, "sessions"), "*.csv").Single());
            var header = string.Join(",", typeof(Results).GetFields().Select(f => f.GetValue(null)));

            Ui.Click(export);
            Assert.Equal(new[] { header }, Exported());

            Directory.Delete(Path.Combine(home, "sessions"), true);
            Ui.Get<AxScrape>(form, "Result").Rows.Add(1, "Shop, \"A\"", 3);
            Ui.Click(export);
            // A cell holding a comma is quoted and its quotes doubled; three values then eleven
            // empty cells make the fourteen columns.
            Assert.Equal(new[] { header, "1,\"Shop, \"\"A\"\"\",3,,,,,,,,,,," }, Exported());
            Ui.Finish(plugin);
        });
    }

    [Fact]
    public void ActionsShowsItsMenuAndClearCacheRereadsTheTool()
    {
        Ui.Run(async () =>
        {
            var (plugin, form, home) = await Ui.StartPlugin();
            Ui.Click(Ui.Get<Control>(form, "BtnActions"));
            var menu = Ui.Get<UIContextMenuStrip>(form, "MnActions");
            Assert.True(menu.Visible);
            menu.Close();

            await WriteTool(form, home, "Old");
            Assert.Equal("Old", (await OpenOtherOptions(form)).ToolCategory.Text);
            await WriteTool(form, home, "New", false);
            // The server now says "New", but the cached tool still answers "Old".
            Assert.Equal("Old", (await OpenOtherOptions(form)).ToolCategory.Text);

            Ui.Click(Ui.Get<ToolStripMenuItem>(form, "MnClearCache"));
            // Clear cache shows one waiting form while it rereads, and closes it when done.
            Assert.Single(Application.OpenForms.OfType<FrmWaiting>());
            await Ui.Until(() => !Application.OpenForms.OfType<FrmWaiting>().Any());
            Assert.Equal("New", (await OpenOtherOptions(form)).ToolCategory.Text);
            Ui.Finish(plugin);
        });
    }

    [Fact]
    public void OtherOptionsShowsTheToolsCategoryAndMenus()
    {
        Ui.Run(async () =>
        {
            var (plugin, form, home) = await Ui.StartPlugin();
            await WriteTool(form, home, "Leads");
            var shown = await OpenOtherOptions(form);
            Assert.Equal("Leads", shown.ToolCategory.Text);
            Assert.Equal(new[] { "Scrape", "Export" }, shown.Menus.Items.Cast<string>());
            Ui.Finish(plugin);
        });
    }

    [Fact]
    public void RefreshCountsTheResultsAndResetCountClearsThem()
    {
        Ui.Run(async () =>
        {
            var (plugin, form, _) = await Ui.StartPlugin();
            Ui.Get<AxScrape>(form, "Result").Rows.Add(1, "Shop A");
            Ui.Click(Ui.Get<Control>(form, "BtnRefreshList"));
            // One grid row gives a count of 1 after refresh.
            await Ui.Until(() => form.CountNewMessage == 1);
            plugin.ResetCount();
            Assert.Equal(0, form.CountNewMessage);
            Ui.Finish(plugin);
        });
    }
}

using System.Linq;
using System.Windows.Forms;
using Obsalin;
using Sunny.UI;
using Xunit;

public class PluginTests
{
    [Fact]
    public void StartShowsTheFormWithItsSessionViewsAndLists()
    {
        Ui.Run(async () =>
        {
            var (plugin, form, _) = await Ui.StartPlugin(Ui.OneList);
            var browser = Ui.Get<AxBrowser>(form, "Browser");

            Assert.True(form.Visible);
            Assert.Contains(form, plugin.PluginForm().Controls.Cast<Control>());
            Assert.NotNull(Ui.Get<AppSession>(form, "Session"));
            Assert.Contains(Ui.Get<AxLog>(form, "Log"), Ui.Get<TabPage>(form, "TabLogs").Controls.Cast<Control>());
            Assert.Contains(Ui.Get<AxScrape>(form, "Result"), Ui.Get<TabPage>(form, "TabResult").Controls.Cast<Control>());
            Assert.Contains(browser.WebView, Ui.Get<UISplitContainer>(form, "MainContainer").Panel1.Controls.Cast<Control>());
            Assert.Equal(new[] { "Process", "Results", "Logs" }, Ui.Get<UITabControl>(form, "Tab1").TabPages.Cast<TabPage>().Select(t => t.Text));
            Assert.Equal("Leads", Ui.Get<UIComboBox>(form, "Category").Text);

            var name = plugin.Name();
            // The name begins with the account Code "acc" and ends with its Id "7".
            Assert.StartsWith("acc", name);
            Assert.EndsWith("7", name);

            await plugin.Start();
            // Start again builds a new browser, so the test waits for that new instance to be
            // ready.
            await Ui.Until(() => Ui.Get<AxBrowser>(form, "Browser") != browser && Ui.Get<AxBrowser>(form, "Browser").IsReady);
            // After the restart each container holds only the new control, so the old ones were
            // removed rather than stacked.
            Assert.Equal(new Control[] { Ui.Get<AxBrowser>(form, "Browser").WebView }, Ui.Get<UISplitContainer>(form, "MainContainer").Panel1.Controls.Cast<Control>());
            Assert.Equal(new Control[] { Ui.Get<AxLog>(form, "Log") }, Ui.Get<TabPage>(form, "TabLogs").Controls.Cast<Control>());
            Assert.Equal(new Control[] { Ui.Get<AxScrape>(form, "Result") }, Ui.Get<TabPage>(form, "TabResult").Controls.Cast<Control>());
            Ui.Finish(plugin);
        });
    }
}

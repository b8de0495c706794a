// The host's part and no more: an account with its portal entry, a menu, the plug-in started in
// its template, the host's way to open the settings dialog, and Stop when the window closes.
using System;
using System.Windows.Forms;
using Obsalin;

public class HostMenu
{
    public void UpdateLogAccount(Account account, string text) => Console.WriteLine($"Account {account.Code}: {text}");
}

static class Program
{
    [STAThread]
    static void Main()
    {
        var account = new Account { Code = "demo", Id = "1", DatabaseName = "local" };
        account.Portals.Add(new AccountPortal { APortal = new Portal { Code = "OBSALIN" }, CookieDomain = "localhost" });
        IPlugin2 plugin = new AppPlugin(account, new HostMenu());
        var window = plugin.PluginForm();
        var settings = new AppSession(account.Code, plugin.Name(), new AppSettings());
        var menu = new MenuStrip { Dock = DockStyle.Top };
        menu.Items.Add("Settings", null, (s, e) => new FrmZalleMexSetting(settings).ShowDialog(window));
        window.Controls.Add(menu);
        window.FormClosed += (s, e) => plugin.Stop();
        plugin.Start();
        Application.Run(window);
    }
}

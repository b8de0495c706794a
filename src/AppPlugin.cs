using System.Threading.Tasks;

namespace Obsalin
{
	public class AppPlugin : IPlugin2
	{
		public readonly Account Account;

		public readonly FrmZalleMex FrmPlugin;

		public readonly FrmTemplate FrmTemplate;

		public async Task Start()
		{
			FrmPlugin.Start();
		}

		public void Stop()
		{
			FrmPlugin.Close();
		}

		public AppPlugin(Account account, dynamic frmMenu)
		{
			Account = account;
			FrmPlugin = new FrmZalleMex(account, frmMenu);
			// The template gets the plugin form, so FrmPlugin must exist first.
			FrmTemplate = new FrmTemplate(account, frmMenu, FrmPlugin);
		}

		public string Name()
		{
			// The separator between code and id is decoded at run time.
			return Account.Code + Module1.DecodeText("稿", 517503502) + Account.Id;
		}

		public FrmTemplate PluginForm()
		{
			return FrmTemplate;
		}

		public void ResetCount()
		{
			FrmPlugin.ResetCount();
		}
	}
}

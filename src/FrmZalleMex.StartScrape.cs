/*
 * Starts a scrape run from the form. It checks that a target list is chosen, copies the form's
 * inputs into the shared Session, clears the old log, results and targets, and locks the input
 * controls. It then resets the counters and paging, turns on the save timers, saves the session
 * and awaits browser driver setup. A stage counter records how far the method got, so the catch
 * can log the failing step.
 */
using Obsalin.Shared;
using System;
using System.Linq;

namespace Obsalin
{
    public partial class FrmZalleMex : FrmWithCallBack
    {
		private async void StartScrape()
		{
			// The stage number goes into the error log. For example, a non-numeric limit makes
			// Convert.ToInt32 throw at stage 3.
			int stage = 0;
			try
			{
				stage = 1;
				if (string.IsNullOrEmpty(SaveToList.Text))
				{
					ShowWarningDialog(ConfigSettings.Current.SelectListBeforeStart);
					return;
				}

				stage = 2;
				// The start button is turned back on only after InitDriver completes.
				BtnProses.Enabled = false;
				// An empty limit is given the default of 500 before it is parsed.
				if (LimitResults.Text == "")
					LimitResults.Text = "500";

				stage = 3;
				Session.Category = Category.Text;
				Session.Country = Country.Text;
				Session.TargetLimit = Convert.ToInt32(LimitResults.Text);
				Session.IsDebug = IsDebug.Checked;
				Session.IsLoadImage = IsLoadImages.Checked;
				stage = 4;
				Session.LastProcess = "";

				AddLog(ConfigSettings.Current.Starting, $"{AccountType.Name}[{Account.DatabaseName}]", true);
                FrmMenu.UpdateLogAccount(Account, "");
				Log.ClearData();
				Result.ClearData();
				Session.Targets.Clear();

				Session.SearchKeyword = "";
				Session.Category = Category.Text;
				Session.Country = Country.Text;
				Session.TargetLimit = Convert.ToInt32(LimitResults.Text);
				// Takes the names of checked nodes at any depth of the tree; the next line takes
				// their texts in the same order.
				Session.ListIds = TreeviewHelper.Descendants(SaveToList.Nodes).Where(n => n.Checked).Select(n => n.Name).ToList();
				Session.ListIdsStr = TreeviewHelper.Descendants(SaveToList.Nodes).Where(n => n.Checked).Select(n => n.Text).ToList();
				Session.IsDebug = IsDebug.Checked;

				Category.Enabled = false;
				Country.Enabled = false;
				LimitResults.Enabled = false;
				SaveToList.Enabled = false;
				BtnAddList.Enabled = false;
				BtnRefreshList.Enabled = false;
				BtnOtherOptions.Enabled = false;
				BtnActions.Enabled = false;

				Progres.Visible = false;
				BtnExportToExcel.Visible = Result.Datas.Count > 0;

				Session.Page = 1;
				Session.ScrollKe = 1;
				Session.IsProcessing = true;
				Session.IsStopScroll = false;
				BtnProses.Text = ConfigSettings.Current.Stop;

				Session.JmlInsert = 0;
				Session.JmlUpdate = 0;
				Session.JmlIgnored = 0; 

				stage = 5;
				timerSaveSetting.Enabled = true;
				timerSaveToDb.Enabled = true;

				Session.LastUpdate = DateTime.Now;
				SaveSession(false);

				stage = 6;
				await Browser.InitDriver();
				BtnProses.Enabled = true;
			}
			catch (Exception ex)
			{
				// The message joins the stage reached with the exception text.
				var message = string.Format("BtnProses_Click \r\n {0}: {1}", stage, ex.Message);
				AddLog(message, $"{AccountType.Name}[{Account.DatabaseName}]", true);
			}
		}
	}
}

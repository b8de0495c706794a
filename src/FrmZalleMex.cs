/*
 * Hosts an embedded browser that scrapes into a result grid, and keeps the run recoverable. The
 * constructor creates the AppSession and hooks up two timers. Start then rebuilds the log and
 * result controls, creates the browser through SetupBrowser and loads the category list. While a
 * run is active, timerSaveSetting calls SaveSession(true) every 30 seconds, which copies the grid
 * into Merchant rows and writes them to the category's JSON file. timerSaveToDb calls
 * SaveToMyObsaLin every 3 seconds. RestoreSessionState reads that JSON back into the grid, and
 * ApplyStoppedState and Stop end a run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using AngleSharp.Html.Parser;
using Newtonsoft.Json;
using Obsalin.Contact;
using Sunny.UI;
using WebView2.DevTools.Dom;

namespace Obsalin
{
	[ComVisible(true)]
	[ClassInterface(ClassInterfaceType.AutoDual)]
	public partial class FrmZalleMex : FrmWithCallBack
	{
		public Account Account;
		/// <summary>
		/// Held exactly as passed to the constructor; being dynamic, any member use resolves at run
		/// time.
		/// </summary>
		public dynamic FrmMenu;
		public int ToolId = 687;
		/// <summary>
		/// Used as the AppSession key and as the tool key for the remote category lookup and cache
		/// clearing.
		/// </summary>
		public string ToolCode = "Ẉਿ঺୾Ⴜ्ଃॸತᏚ";
		public string ToolName = "ॖंד؃ऻᤄࠊ";
		/// <summary>
		/// Set to the result count by GetAllTotal and set back to zero by ResetCount.
		/// </summary>
		public int CountNewMessage = 0;
		private AxLog Log;
		private AxScrape Result;
		private AxBrowser Browser;
		private AppSession Session;
		private WebView2DevToolsContext Driver;
		/// <summary>
		/// True only after a SaveSession(true) call made during processing found at least one row;
		/// it gates the Continue button and every remote sync.
		/// </summary>
		private bool IsLastSessionNotCompleted = false;
		/// <summary>
		/// Throttle mark for timer-driven saves; because it starts at construction time, a timer
		/// save in the first 5 seconds is skipped.
		/// </summary>
		private DateTime LastUpdateSession = DateTime.Now;
		List<string> LstStr = new List<string>();
		private readonly HtmlParser Parser = new HtmlParser();
		/// <summary>
		/// Starts disabled and is enabled by RestoreSessionState; Elapsed runs on a thread-pool
		/// thread, not the UI thread.
		/// </summary>
		private readonly System.Timers.Timer timerSaveSetting = new System.Timers.Timer()
		{
			Interval = 30 * 1000,
			Enabled = false
		};

		/// <summary>
		/// Enabled and disabled together with timerSaveSetting, so remote pushes only happen during
		/// a run.
		/// </summary>
		private readonly System.Timers.Timer timerSaveToDb = new System.Timers.Timer()
		{
			Interval = 3 * 1000,
			Enabled = false
		};

		private IContainer components = null;
		private UISplitContainer MainContainer;
		private UITabControl Tab1;
		private TabPage TabProcess;
		private TabPage TabResult;
		private TabPage TabLogs;
		private UIButton BtnProses;
		private UICheckBox IsLoadImages;
		private UIButton BtnExportToExcel;
		private UILabel LblOptions;
		private UILabel LblLimitResults;
		private UITextBox LimitResults;
		private UILabel LblData;
		private UICheckBox IsDebug;
		private UIButton BtnActions;
		private UIProcessBar Progres;
		private UIButton BtnOtherOptions;
		private UIProgressIndicator Waiting;
		private System.Windows.Forms.Timer TimerWaiting;
		private UIComboBox Category;
		private UILabel LblCategory;
		private UIButton BtnContinue;
		private UILabel LblSaveToList;
		private UIComboTreeView SaveToList;
		private UISymbolButton BtnAddList;
		private UISymbolButton BtnRefreshList;
		private UIContextMenuStrip MnActions;
		private ToolStripMenuItem MnClearCache;
		private ToolStripMenuItem MnTest;
		private UIComboBox Country;
		private UILabel LblCountry;

		/// <summary>
		/// InitializeComponent must run first so the controls exist before TranslateForm and the
		/// timer handlers touch them.
		/// </summary>
		public FrmZalleMex(Account account, object frmMenu)
		{
			InitializeComponent();
			Account = account;
			FrmMenu = frmMenu;
			Session = new AppSession(ToolCode, ToolName, new AppSettings());
			timerSaveSetting.Elapsed += (s, e) => SaveSession(true);
			timerSaveToDb.Elapsed += OnTimerSaveToDb;
			App.TranslateForms.Add(this);
			TranslateForm();
		}

		/// <summary>
		/// One button both starts and stops a run, chosen by Session.IsProcessing; a stop also logs
		/// that the user stopped it.
		/// </summary>
		private void BtnProses_Click(object sender, EventArgs e)
		{
			if (!Session.IsProcessing)
			{
				StartScrape();
			}
			else
			{
				StopScrape();
				AddLog(BaseConfig<ConfigSettings>.Current.StopByUser, "顶顑顙顐", true);
			}
		}

		/// <summary>
		/// Invoke runs the restore on the UI thread, where the grid and buttons can be changed.
		/// </summary>
		private void BtnContinue_Click(object sender, EventArgs e)
		{
			Invoke(new Action(RestoreSessionState));
		}

		/// <summary>
		/// Ignored during a run; only a confirmed dialog that changed data reloads the categories,
		/// reselects the new CatId and runs the refresh path of SetDataList.
		/// </summary>
		private async void BtnAddList_Click(object sender, EventArgs e)
		{
			if (Session.IsProcessing) return;
			using var frm = new FrmList(this);
			frm.Text = Text + " - " + BaseConfig<ConfigSettings>.Current.AddList;
			if (frm.ShowDialog() == DialogResult.OK && frm.IsDataChanged)
			{
				Category.IntString = frm.CatId;
				await Category.SetListAsync(await GetListCategory(Account));
				Category.SelectedValue = frm.CatId;
				SetDataList(true);
			}
		}

		/// <summary>
		/// The button stays disabled while the list reloads so a second click cannot start an
		/// overlapping reload; the typed text is cleared first.
		/// </summary>
		private async void BtnRefreshList_Click(object sender, EventArgs e)
		{
			BtnRefreshList.Active = true;
			BtnRefreshList.Enabled = false;
			Category.SelectAll();
			Category.SelectedText = "";
			await Category.SetListAsync(await GetListCategory(Account));
			BtnRefreshList.Enabled = true;
			BtnRefreshList.Active = false;
			SetDataList(true);
		}

		private void BtnExportToExcel_Click(object sender, EventArgs e)
		{
			Result.ExportData(ST.Ꭷက);
		}

		private void BtnActions_Click(object sender, EventArgs e)
		{
			BtnActions.ShowContextMenuStrip(MnActions, 0, BtnActions.Height);
		}

		/// <summary>
		/// Looks up the tool's subtype from ToolCode, then the menus for that subtype, and hands
		/// both to the options dialog.
		/// </summary>
		private async void BtnOtherOptions_Click(object sender, EventArgs e)
		{
			var id = Account.Id;
			var ids = await App.MyObsaLin.ClientWeb.GetToolByCategory(id, ToolCode, "");
			var toolMenus = (await App.MyObsaLin.ClientWeb.GetToolMenu(id, ids.ToolSubTypeId)).Select(x => x.Menu).ToList();
			using var oFrm = new FrmOtherOptions(this, Account, ids, toolMenus);
			if (oFrm.ShowDialog() == DialogResult.OK)
			{
				
			}
		}

		/// <summary>
		/// The waiting dialog is shown without awaiting it; the 500 ms delay lets it appear, and
		/// finally closes it even if clearing the cache throws.
		/// </summary>
		private async void MnClearCache_Click(object sender, EventArgs e)
		{
			var frm = new FrmWaiting(BtnRefreshList.Text);
			_ = frm.ShowDialogAsync();
			await Task.Delay(500);
			try
			{
				await App.MyObsaLin.ClientWeb.ClearCache(Account.Id, ToolCode);
			}
			finally { frm.Close(); }
		}

		private void MnTest_Click(object sender, EventArgs e)
		{
			
		}

		/// <summary>
		/// In debug mode with a ready browser, the visible WebView is pointed at
		/// ActiveCategory.Url, the value last set by Start.
		/// </summary>
		async private void Category_SelectedIndexChanged(object sender, EventArgs e)
		{
			AddLog("Category changed: " + Category.Text);
			if (IsDebug.Checked && Browser.IsReady) Browser.WebView.Source = new Uri(ActiveCategory.Url);
		}

		async private void Country_SelectedIndexChanged(object sender, EventArgs e)
		{
			AddLog("Country changed: " + Country.Text);
			if (IsDebug.Checked && Browser.IsReady) Browser.WebView.Source = new Uri(ActiveCategory.Url);
		}

		/// <summary>
		/// Enter acts as a click on the process button, and Handled stops the key from being
		/// processed further.
		/// </summary>
		private void LimitResults_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				e.Handled = true;
				BtnProses_Click(this, e);
			}
		}

		/// <summary>
		/// Only numeric text updates TargetLimit; empty or non-numeric input keeps the previous
		/// limit.
		/// </summary>
		private void LimitResults_TextChanged(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(LimitResults.Text)) return;
			if (StringHelper.IsNumber(LimitResults.Text))
				Session.TargetLimit = Convert.ToInt32(LimitResults.Text);
		}

		private void IsDebug_CheckedChanged(object sender, EventArgs e)
		{
			Session.IsDebug = IsDebug.Checked;
			// Browser is null until SetupBrowser has run, so only the session flag is set before
			// then.
			if (Browser != null) Browser.Cfg.IsDebug = IsDebug.Checked;
		}

		private void IsLoadImages_CheckedChanged(object sender, EventArgs e)
		{
			if (Browser != null) Browser.Cfg.IsAllowImages = IsLoadImages.Checked;
		}

		private void TimerWaiting_Tick(object sender, EventArgs e)
		{
			Invoke(new Action(HideWaitingIndicator));
		}

		/// <summary>
		/// Any exception from Invoke or from copying the filters is swallowed, so browser start-up
		/// goes on.
		/// </summary>
		void OnBrowserInitiated()
		{
			try
			{
				Invoke(new Action(ApplyFilterUrls));
			}
			catch { }
		}

		/// <summary>
		/// The WebView is shown only in debug mode; after opening the category URL it also visits
		/// the cookie domain of the account's portal whose code is the given literal.
		/// </summary>
		async void OnBrowserReady()
		{
			Browser.WebView.Visible = IsDebug.Checked;
			Browser.WebView.Source = new Uri(GetActiveCategory(Session.Category).Url);

			var obsalin = Account.Portals.FirstOrDefault(x => x.APortal.Code == "OBSALIN");
			await VisitPage("https://" + obsalin.CookieDomain);
		}

		/// <summary>
		/// Keeps the DevTools context as Driver, which SaveSession later uses to set visibility,
		/// and hides it unless debug is on.
		/// </summary>
		async void OnDriverInitiated()
		{
			Driver = Browser.DevTools;
			if (!IsDebug.Checked) await Driver.SetVisibleAsync(false);
			InvokeOnUi();
		}

		void OnResponseFiltered(object sender, ObsalinEventArgs e)
		{

		}


		void OnResultOpenUrl(object sender, string e)
		{
			Browser.WebView.Source = new Uri(e);
		}

		/// <summary>
		/// The timer is stopped during the call and restarted in finally, so failures are swallowed
		/// and the next 3-second wait counts from the end of the call.
		/// </summary>
		void OnTimerSaveToDb(Object source, System.EventArgs e)
		{
			try
			{
				timerSaveToDb.Stop();
				SaveToMyObsaLin();
			}
			catch { }
			finally { timerSaveToDb.Start(); }
		}
		void SetupBrowser()
		{
			// step records how far setup got, so a failure while adding the WebView is logged as
			// "Error on Step 3 : ...".
			var step = "0";
			try
			{
				step = "1";
				// The session folder is built from the account code and id, so each account keeps
				// its own browser profile.
				string session = string.Concat(App.PathSessions, Account.Code, "ᐁ", Account.Id, "₎");
				string categoryId = GetCategoryId(Session.Category);
				string countryId = GetCountryId(Session.Country);
				// Only the part of the country id before the separator is kept, and the start URL
				// is that part, a separator and the category id.
				countryId = countryId.SplitFirst("軙", false);
				if (string.IsNullOrEmpty(countryId)) countryId = "";
				string startUrl = countryId + "腉" + categoryId;

				var cfg = new ObsalinBrowserConfig()
				{
					IsDefaultImageDetection = true,
					SessionFolder = session,
					OpeningUrl = startUrl,
					AutoInitBrowser = false,
					AutoInitDriver = false,
					AutoOpenDevTools = false,
					IsAllowImages = IsLoadImages.Checked,
					DeleteFolderBeforeStart = false,
					IsDebug = IsDebug.Checked
				};
				// The previous driver and browser are released before replacing them, so calling
				// Start again does not leave a second instance running.
				Driver?.DisposeAsync();
				Browser?.DisposeBrowser();
				Browser = new AxBrowser(cfg);
				step = "2";
				
				// AutoInitBrowser and AutoInitDriver are false, so nothing starts here; Start
				// calls InitBrowserWhenReady right after this method.
				Browser.BrowserInitiated += OnBrowserInitiated;
				Browser.BrowserReady += OnBrowserReady;
				Browser.DriverInitiated += OnDriverInitiated;
				Browser.ResponseFiltered += OnResponseFiltered;

				IsLoadImages.Checked = true;
				step = "3";
				MainContainer.Panel1.Controls.Add(Browser.WebView);
			}
			catch (Exception ex)
			{
				string s = string.Format("Error on Step {0} : {1}", step, ex.Message);
				AddLog(s, "緗締締緽締", true);
			}
		}

		/// <summary>
		/// The old log and result controls are stopped and disposed before new ones are added to
		/// their tabs, so repeated starts do not stack controls.
		/// </summary>
		public async void Start()
		{
			try
			{
				await Task.Delay(250);

				this.Log?.Stop();
				Result?.Stop();
				this.Log?.Dispose();
				Result?.Dispose();

				this.Log = new AxLog(Session.LoginName);
				Result = new AxScrape(typeof(Results));
				Result.OpenUrl += OnResultOpenUrl;
				TabLogs.Controls.Add(Log);
				TabResult.Controls.Add(Result);
				ActiveCategory = GetActiveCategory(Session.Category);
				Log.LogPath = Session.PathMain;
				// For these two categories, filter-out entries for which SerT returns
				// productDetail are removed, so those entries reach the log.
				if (Session.Category == CategoryProduct.ProductListing || Session.Category == CategoryProduct.CreatedByMe)
				{
					Log.FilterOut.RemoveAll(x => x.SerT("頑") == "productDetail");
				}

				// Debug mode clears both filter lists so every log entry is shown.
				if (Session.IsDebug)
				{
					Log.FilterIn.Clear();
					Log.FilterOut.Clear();
				}
				this.Log.Info("Empty Messages associated with the account have been found.");

				SetupBrowser();
				InitBrowserWhenReady();
				if (IsLastSessionNotCompleted) BtnContinue.Enabled = true;
				var dtCategory = await GetListCategory(Account);
				Category.SetListAsync(dtCategory);

				SetDataList();
			}
			catch (Exception ex)
			{
				AddLog(ex.Message, "緗緻締緫赈", false);
			}
		}

		private CategoryProduct ActiveCategory;

		/// <summary>
		/// Matches by display name against the loaded Category items and returns an empty string
		/// when nothing matches or the Id is null.
		/// </summary>
		private string GetCategoryId(string category)
		{
			return Category.Items.OfType<AccountList>().FirstOrDefault(x => x.Name == category)?.Id ?? "";
		}

		/// <summary>
		/// JsonPath joins the code, id and category id; for code "AB", id 5 and category "12" it
		/// ends with "AB5-12.json" under PathSessions.
		/// </summary>
		private CategoryProduct GetActiveCategory(string category)
		{
			string categoryId = GetCategoryId(category);
			string countryCode = StringEx.SplitFirst(GetCountryId(Session.Country), Module1.SERT("胵", 248021129), false);
			return new CategoryProduct()
			{
				Id = categoryId,
				Name = category,
				Url = countryCode + Module1.SERT("᷋", 882712036) + categoryId,
				JsonPath = App.PathSessions + Account.Code + Account.Id + "-" + categoryId + ".json"
			};
		}

		private Task<List<AccountList>> GetListCategory(Account account)
		{
			return App.MyObsaLin.ClientWeb.GetLists(account.Id);
		}

		/// <summary>
		/// Rebuilds the SaveToList tree from scratch, one node per list, keyed by list Id.
		/// </summary>
		private async void GetDataList()
		{
			SaveToList.Nodes.Clear();
			foreach (var list in await GetListCategory(Account))
				SaveToList.Nodes.Add(list.Id, list.Name);
		}

		private void GetAllTotal()
		{
			CountNewMessage = Result.Datas.Count;
		}

		/// <summary>
		/// Navigates and waits, passing 30000 as the wait limit.
		/// </summary>
		private Task VisitPage(string url)
		{
			return Browser.NavigateAndWaitAsync(url, 30000);
		}

		private void ApplyFilterUrls()
		{
			Browser.Cfg.FilterUrls = Session.Cfg.FilterUrls;
		}

		private void HideWaitingIndicator()
		{
			Waiting.Visible = false;
			TimerWaiting.Stop();
		}

		/// <summary>
		/// If the JSON file is missing or unreadable, the exception comes before ClearData, so the
		/// grid and the run state stay as they were and only a log entry is added.
		/// </summary>
		private async void RestoreSessionState()
		{
			try
			{
				var rows = JsonConvert.DeserializeObject<Merchant[]>(System.IO.File.ReadAllText(ActiveCategory.JsonPath));
				Result.ClearData();
				// The column order here must match the Results columns that SaveSession reads
				// back, or a restore and the next save will move values between fields.
				foreach (var m in rows)
					Result.Gridview.Rows.Add(m.Mid, m.Name, m.Memberyear, m.MemberLevelIcon, m.ServicePeriodIcon, m.Categories, m.OfferCategoryPrice,
						m.OfferPrice, m.OfferMoq, m.MainMoq, m.MainPrice, m.Link, m.Make, m.Image);
				BtnContinue.Enabled = false;
				Session.IsProcessing = true;
				BtnProses.Text = ConfigSettings.Current.Stop;
				timerSaveSetting.Enabled = true;
				timerSaveToDb.Enabled = true;
				await Browser.InitDriver();
			}
			catch (Exception ex)
			{
				AddLog(ex.Message, "Error");
			}
		}

		/// <summary>
		/// Undoes the run state, shows Export only when results exist, and offers Continue only
		/// when an unfinished session was saved.
		/// </summary>
		private void ApplyStoppedState()
		{
			Session.IsProcessing = false;
			timerSaveSetting.Enabled = false;
			timerSaveToDb.Enabled = false;
			Category.Enabled = true;
			Country.Enabled = true;
			LimitResults.Enabled = true;
			SaveToList.Enabled = true;
			BtnAddList.Enabled = true;
			BtnRefreshList.Enabled = true;
			BtnOtherOptions.Enabled = true;
			BtnActions.Enabled = true;
			BtnExportToExcel.Visible = Result.Datas.Count > 0;
			BtnProses.Text = ConfigSettings.Current.Start;
			BtnProses.Enabled = true;
			BtnContinue.Enabled = IsLastSessionNotCompleted;
		}

		void StopScrape()
		{
			Invoke(new Action(ApplyStoppedState));
		}
		async public void SaveSession(bool SaveData = false)
		{
			try
			{
				// The 5-second throttle applies only to SaveData calls; for example, a timer save
				// at t=30 after a manual save at t=27 is skipped, while a manual SaveSession()
				// always runs.
				if (LastUpdateSession.AddSeconds(5) > DateTime.Now && SaveData) return;
				if (ActiveCategory == null) return;
				LastUpdateSession = DateTime.Now;


				var id = Account.Id;
				Merchant[] rows = new Merchant[Result.Gridview.RowCount];
				for (int i = 0; i < Result.Gridview.RowCount; i++)
				{
					var dr = Result.Gridview[i];
					var row = new Merchant()
					{
						Mid = CmLib.ConvertToInt(dr.Cells[Results.RecordNo].Value),
						Name = CmLib.ConvertToString(dr.Cells[Results.Name].Value),
						Memberyear = CmLib.ConvertToInt(dr.Cells[Results.MemberYear].Value),
						MemberLevelIcon = CmLib.ConvertToString(dr.Cells[Results.MemberLevel].Value),
						ServicePeriodIcon = CmLib.ConvertToString(dr.Cells[Results.ServicePeriod].Value),
						Categories = CmLib.ConvertToString(dr.Cells[Results.Categories].Value),
						OfferCategoryPrice = CmLib.ConvertToString(dr.Cells[Results.Category].Value),
						OfferPrice = CmLib.ConvertToString(dr.Cells[Results.PriceRange].Value),
						OfferMoq = CmLib.ConvertToString(dr.Cells[Results.Moq].Value),
						MainMoq = CmLib.ConvertToString(dr.Cells[Results.Moq2].Value),
						MainPrice = CmLib.ConvertToString(dr.Cells[Results.Prices].Value),
						Link = CmLib.ConvertToString(dr.Cells[Results.Link].Value),
						Make = CmLib.ConvertToString(dr.Cells[Results.Make].Value),
						Image = CmLib.ConvertToString(dr.Cells[Results.Image].Value)
					};
					rows[i] = row;
				}
				// A call with SaveData false always clears this flag, so SetDataList's refresh
				// disables remote sync until the next timer save.
				IsLastSessionNotCompleted = Session.IsProcessing && SaveData && rows.Length > 0;
				await Driver.SetVisibleAsync(IsDebug.Checked);
				// When the first row's name is unchanged since the last save, the calling thread
				// blocks for 900 to 2499 ms.
				if (Session.LastCustomer == rows.FirstOrDefault()?.Name)
					System.Threading.Thread.Sleep(new Random().Next(900, 2500));
				Session.LastCustomer = rows.FirstOrDefault()?.Name;

				// The JSON file is written only for an unfinished, non-empty run, so a finished or
				// empty run keeps the previous file.
				if (IsLastSessionNotCompleted)
				{
					await ActiveCategory.JsonPath.CreateAsync(rows);
				}
			}
			catch (Exception ex)
			{
				AddLog(ex.Message, "Error");
			}
		}

		async public void SaveToMyObsaLin()
		{
			// Sends only a copy of the session's identifiers and LastCustomer, never the grid
			// rows.
			if (!IsLastSessionNotCompleted || Session.LastCustomer == null) return;
			await MyObsaLinClient.InsertOrUpdateContactAsync(Account, ActiveCategory, new AppSession()
			{
				LoginName = Session.LoginName,
				ToolId = Session.ToolId,
				MenuId = Session.MenuId,
				SessionId = Session.Id,
				LastCustomer = Session.LastCustomer
			});
		}

		/// <summary>
		/// On refresh, Start is enabled only when the scraping step is Finish and Continue gets the
		/// opposite state; otherwise Start is enabled and the SaveToList tree is reloaded.
		/// </summary>
		async public Task SetDataList(bool CallFromRefresh = false)
		{
			await MyObsaLinClient.EnsureAnotherLoginHasRun(this);
			if (CallFromRefresh)
			{
				BtnProses.Enabled = false;
				BtnContinue.Enabled = false;
				await VisitPage("https://message.afribaba.com/");
				GetAllTotal();

				BtnProses.Enabled = Session.ScrapingStep == ScrapingStep.Finish;
				BtnContinue.Enabled = !BtnProses.Enabled;
				SaveSession();
			}
			else
			{
				BtnProses.Enabled = true;
				BtnContinue.Enabled = false;
				GetDataList();
			}
		}

		/// <summary>
		/// Releases the log, results, driver and browser but leaves the timers and buttons to
		/// ApplyStoppedState.
		/// </summary>
		public void Stop()
		{
			Session.IsProcessing = false;
			this.Log?.Stop();
			Result?.Stop();
			Driver?.DisposeAsync();
			Browser?.DisposeBrowser();
		}

		public void ResetCount()
		{
			CountNewMessage = 0;
		}
	}
}

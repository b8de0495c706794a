using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin
{
	partial class FrmZalleMex
	{
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			MainContainer = new UISplitContainer { Dock = DockStyle.Fill };
			Tab1 = new UITabControl { Dock = DockStyle.Fill };
			TabProcess = new TabPage();
			TabResult = new TabPage();
			TabLogs = new TabPage();
			LblCategory = new UILabel { Location = new Point(10, 12), AutoSize = true };
			Category = new UIComboBox { Location = new Point(120, 8), Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
			BtnAddList = new UISymbolButton { Location = new Point(325, 7), Width = 30, Text = "+" };
			BtnRefreshList = new UISymbolButton { Location = new Point(360, 7), Width = 70, Text = "Refresh" };
			LblCountry = new UILabel { Location = new Point(10, 42), AutoSize = true, Text = "Country" };
			Country = new UIComboBox { Location = new Point(120, 38), Width = 200 };
			LblSaveToList = new UILabel { Location = new Point(10, 72), AutoSize = true };
			SaveToList = new UIComboTreeView { Location = new Point(120, 68), Size = new Size(310, 100) };
			LblLimitResults = new UILabel { Location = new Point(10, 182), AutoSize = true };
			LimitResults = new UITextBox { Location = new Point(120, 178), Width = 80 };
			LblData = new UILabel { Location = new Point(205, 182), AutoSize = true };
			LblOptions = new UILabel { Location = new Point(10, 212), AutoSize = true };
			IsDebug = new UICheckBox { Location = new Point(120, 208), AutoSize = true };
			IsLoadImages = new UICheckBox { Location = new Point(240, 208), AutoSize = true };
			BtnProses = new UIButton { Location = new Point(10, 245), Width = 130 };
			BtnContinue = new UIButton { Location = new Point(145, 245), Width = 130 };
			BtnExportToExcel = new UIButton { Location = new Point(280, 245), Width = 150 };
			BtnOtherOptions = new UIButton { Location = new Point(10, 280), Width = 130 };
			BtnActions = new UIButton { Location = new Point(145, 280), Width = 130 };
			Progres = new UIProcessBar { Location = new Point(10, 315), Width = 420 };
			Waiting = new UIProgressIndicator { Location = new Point(10, 345), AutoSize = true, Visible = false };
			MnActions = new UIContextMenuStrip();
			MnClearCache = new ToolStripMenuItem();
			MnTest = new ToolStripMenuItem();
			TimerWaiting = new System.Windows.Forms.Timer(components);

			MnActions.Items.AddRange(new ToolStripItem[] { MnClearCache, MnTest });
			TabProcess.Controls.AddRange(new Control[] { LblCategory, Category, BtnAddList, BtnRefreshList, LblCountry, Country,
				LblSaveToList, SaveToList, LblLimitResults, LimitResults, LblData, LblOptions, IsDebug, IsLoadImages,
				BtnProses, BtnContinue, BtnExportToExcel, BtnOtherOptions, BtnActions, Progres, Waiting });
			Tab1.TabPages.AddRange(new[] { TabProcess, TabResult, TabLogs });
			MainContainer.Panel2.Controls.Add(Tab1);
			Controls.Add(MainContainer);
			ClientSize = new Size(1000, 600);
			MainContainer.SplitterDistance = 500;

			BtnProses.Click += BtnProses_Click;
			BtnContinue.Click += BtnContinue_Click;
			BtnAddList.Click += BtnAddList_Click;
			BtnRefreshList.Click += BtnRefreshList_Click;
			BtnExportToExcel.Click += BtnExportToExcel_Click;
			BtnActions.Click += BtnActions_Click;
			BtnOtherOptions.Click += BtnOtherOptions_Click;
			MnClearCache.Click += MnClearCache_Click;
			MnTest.Click += MnTest_Click;
			Category.SelectedIndexChanged += Category_SelectedIndexChanged;
			Country.SelectedIndexChanged += Country_SelectedIndexChanged;
			LimitResults.KeyDown += LimitResults_KeyDown;
			LimitResults.TextChanged += LimitResults_TextChanged;
			IsDebug.CheckedChanged += IsDebug_CheckedChanged;
			IsLoadImages.CheckedChanged += IsLoadImages_CheckedChanged;
			TimerWaiting.Tick += TimerWaiting_Tick;
		}
	}
}

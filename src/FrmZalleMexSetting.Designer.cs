using System.Drawing;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin;

partial class FrmZalleMexSetting
{
	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
		Tab1 = new UITabControl { Dock = DockStyle.Fill };
		TabOptions = new TabPage();
		TabFilters = new TabPage();
		LblLogin = new UILabel { Location = new Point(10, 10), AutoSize = true };
		LblUsername = new UILabel { Location = new Point(10, 38), AutoSize = true };
		Username = new UITextBox { Location = new Point(150, 35), Width = 200 };
		LblPassword = new UILabel { Location = new Point(10, 68), AutoSize = true };
		Password = new UITextBox { Location = new Point(150, 65), Width = 200, UseSystemPasswordChar = true };
		LblOptions = new UILabel { Location = new Point(10, 100), AutoSize = true };
		IsSaveOnlyHasPhone = new UICheckBox { Location = new Point(150, 96), AutoSize = true };
		LblPhoneFormat = new UILabel { Location = new Point(10, 130), AutoSize = true, Text = "Phone format" };
		PhoneFormat = new UIComboBox { Location = new Point(150, 126), Width = 200, DropDownStyle = ComboBoxStyle.DropDown };
		LblFilterPhoneInitial = new UILabel { Location = new Point(10, 160), AutoSize = true, Text = "Phone initials" };
		FilterPhoneInitial = new UITextBox { Location = new Point(150, 156), Width = 200 };
		FilterPhoneInitialInfo = new UILabel { Location = new Point(150, 184), AutoSize = true };
		LblInterval = new UILabel { Location = new Point(10, 214), AutoSize = true };
		LblIntervalList = new UILabel { Location = new Point(10, 244), AutoSize = true };
		IntervalListMin = new UITextBox { Location = new Point(150, 240), Width = 50 };
		uiLabel11 = new UILabel { Location = new Point(205, 244), AutoSize = true, Text = "-" };
		IntervalListMax = new UITextBox { Location = new Point(220, 240), Width = 50 };
		LblSecond1 = new UILabel { Location = new Point(275, 244), AutoSize = true };
		LblIntervalNextPage = new UILabel { Location = new Point(10, 274), AutoSize = true };
		IntervalNextPageMin = new UITextBox { Location = new Point(150, 270), Width = 50 };
		uiLabel7 = new UILabel { Location = new Point(205, 274), AutoSize = true, Text = "-" };
		IntervalNextPageMax = new UITextBox { Location = new Point(220, 270), Width = 50 };
		LblSecond2 = new UILabel { Location = new Point(275, 274), AutoSize = true };
		LblIntervalDetail = new UILabel { Location = new Point(10, 304), AutoSize = true };
		IntervalDetailMin = new UITextBox { Location = new Point(150, 300), Width = 50 };
		uiLabel1 = new UILabel { Location = new Point(205, 304), AutoSize = true, Text = "-" };
		IntervalDetailMax = new UITextBox { Location = new Point(220, 300), Width = 50 };
		LblSecond3 = new UILabel { Location = new Point(275, 304), AutoSize = true };
		BtnReset = new UISymbolButton { Location = new Point(150, 335), Width = 200 };
		LblFilterUrls = new UILabel { Location = new Point(10, 10), AutoSize = true };
		FilterUrls = new UITextBox { Location = new Point(10, 35), Size = new Size(440, 300), Multiline = true };

		TabOptions.Controls.AddRange(new Control[] { LblLogin, LblUsername, Username, LblPassword, Password, LblOptions,
			IsSaveOnlyHasPhone, LblPhoneFormat, PhoneFormat, LblFilterPhoneInitial, FilterPhoneInitial, FilterPhoneInitialInfo,
			LblInterval, LblIntervalList, IntervalListMin, uiLabel11, IntervalListMax, LblSecond1, LblIntervalNextPage,
			IntervalNextPageMin, uiLabel7, IntervalNextPageMax, LblSecond2, LblIntervalDetail, IntervalDetailMin, uiLabel1,
			IntervalDetailMax, LblSecond3, BtnReset });
		TabFilters.Controls.AddRange(new Control[] { LblFilterUrls, FilterUrls });
		Tab1.TabPages.AddRange(new[] { TabOptions, TabFilters });
		Controls.Add(Tab1);
		Tab1.BringToFront();
		ClientSize = new Size(480, 440);

		Load += FrmZalleMexSetting_Load;
		btnOK.Click += btnOK_Click;
		BtnReset.Click += BtnReset_Click;
		IsSaveOnlyHasPhone.CheckedChanged += IsSaveOnlyHasPhone_CheckedChanged;
		FilterPhoneInitial.TextChanged += FilterPhoneInitial_TextChanged;
		PhoneFormat.SelectedIndexChanged += PhoneFormat_SelectedIndexChanged;
	}
}

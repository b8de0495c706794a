/*
 * A settings dialog that loads phone, filter and delay options from the session's configuration
 * into its controls, writes some of them back as the user edits, and saves the rest when OK is
 * clicked. Load fills the controls through SetCfg, then sets IsLoaded so later edits to the phone
 * fields rebuild the preview label through SetFilterPhoneInitial. Reset runs the same SetCfg with
 * a new AppSettings. The phone format, phone prefixes and the save-only-with-phone box reach
 * Session.Cfg right away through their change handlers, while the six delays and the URL filter
 * reach it only from btnOK_Click.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Sunny.UI;

namespace Obsalin;

public partial class FrmZalleMexSetting : UIEditForm
{
    private AppSession Session;

    /// <summary>
    /// Stays false while Load runs SetCfg, so the text-change events raised by filling the controls
    /// do not rebuild the preview before every field is set.
    /// </summary>
    private bool IsLoaded = false;

    private IContainer components = null;
    private UITabControl Tab1;
    private TabPage TabOptions;
    private TabPage TabFilters;
    private UITextBox FilterUrls;
    private UILabel LblFilterUrls;
    private UILabel LblSecond1;
    private UITextBox IntervalListMin;
    private UILabel LblIntervalList;
    private UILabel uiLabel11;
    private UITextBox IntervalListMax;
    private UILabel uiLabel7;
    private UITextBox IntervalNextPageMax;
    private UILabel LblSecond2;
    private UITextBox IntervalNextPageMin;
    private UILabel LblIntervalNextPage;
    private UILabel uiLabel1;
    private UITextBox IntervalDetailMax;
    private UILabel LblSecond3;
    private UITextBox IntervalDetailMin;
    private UILabel LblIntervalDetail;
    private UISymbolButton BtnReset;
    private UITextBox Password;
    private UILabel LblPassword;
    private UITextBox Username;
    private UILabel LblUsername;
    private UILabel LblLogin;
    private UILabel LblInterval;
    private UILabel LblOptions;
    private UICheckBox IsSaveOnlyHasPhone;
    private UILabel FilterPhoneInitialInfo;
    private UITextBox FilterPhoneInitial;
    private UILabel LblPhoneFormat;
    private UILabel LblFilterPhoneInitial;
    private UIComboBox PhoneFormat;

    public FrmZalleMexSetting(AppSession session)
    {
		// The login label and both of its text boxes are disabled straight after the designer
		// creates them.
		InitializeComponent();
		LblLogin.Enabled = false;
		LblPassword.Enabled = false;
		LblUsername.Enabled = false;
		Password.Enabled = false;
		Username.Enabled = false;
		Session = session;
		TabOptions.BackColor = BackColor;
		TabFilters.BackColor = BackColor;
		// The form is added to App.TranslateForms, and TranslateForm is then called once so the
		// text is set before the form is shown.
		App.TranslateForms.Add(this);
		TranslateForm();
	}

	private void PhoneFormat_SelectedIndexChanged(object sender, EventArgs e)
	{
		// This runs even before IsLoaded is set, but SetCfg then only writes back the format it
		// was given.
		Session.Cfg.PhoneFormat = PhoneFormat.Text;
		if (IsLoaded)
		{
			SetFilterPhoneInitial();
		}
	}

	private void FrmZalleMexSetting_Load(object sender, EventArgs e)
	{
		// SetCfg must run before IsLoaded is set and before the single preview call, so that the
		// preview sees both phone fields already filled.
		SetCfg(Session.Cfg);
		IsLoaded = true;
		SetFilterPhoneInitial();
	}

	private void BtnReset_Click(object sender, EventArgs e)
	{
		// Once loaded, filling the controls with defaults raises their change handlers, so the
		// phone format, phone prefixes and checkbox defaults reach Session.Cfg at once, while the
		// delays and URL filter change there only when OK is clicked.
		AppSettings cfg = new AppSettings();
		SetCfg(cfg);
	}

	private void IsSaveOnlyHasPhone_CheckedChanged(object sender, EventArgs e)
	{
		Session.Cfg.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
	}

	private void btnOK_Click(object sender, EventArgs e)
	{
		// The step number goes into the debug message, so a logged error shows which stage failed.
		int step = 0;
		try
		{
			step = 1;
			Session.Cfg.PhoneFormat = PhoneFormat.Text;
			Session.Cfg.FilterPhoneInitial = FilterPhoneInitial.Text;

			step = 2;

			// An empty delay box is filled with 10 for a minimum or 20 for a maximum before
			// conversion, so only text that is not a number can fail.
			if(IntervalListMin.Text == "")
            {
				IntervalListMin.Text = "10";
            }
			if (IntervalListMax.Text == "")
			{
				IntervalListMax.Text = "20";
			}

			if (IntervalNextPageMin.Text == "")
			{
				IntervalNextPageMin.Text = "10";
			}
			if (IntervalNextPageMax.Text == "")
			{
				IntervalNextPageMax.Text = "20";
			}

			if (IntervalDetailMin.Text == "")
			{
				IntervalDetailMin.Text = "10";
			}
			if (IntervalDetailMax.Text == "")
			{
				IntervalDetailMax.Text = "20";
			}


			// Only one trailing comma is removed, so "a,b,," is saved as "a,b,".
			if (StringHelper.Right(FilterUrls.Text, 1) == ",")
			{
				FilterUrls.Text = StringHelper.Left(FilterUrls.Text, FilterUrls.Text.Length - 1);
			}



			step = 3;
			// Every interval is converted before any is saved, so one that is not a number saves none.
			foreach (var box in new[] { IntervalListMin, IntervalListMax, IntervalNextPageMin, IntervalNextPageMax, IntervalDetailMin, IntervalDetailMax })
				Convert.ToInt32(box.Text);
			Session.Cfg.IsSaveOnlyHasPhone = IsSaveOnlyHasPhone.Checked;
			Session.Cfg.IntervalListMin = Convert.ToInt32(IntervalListMin.Text);
			Session.Cfg.IntervalListMax = Convert.ToInt32(IntervalListMax.Text);
			Session.Cfg.IntervalNextPageMin = Convert.ToInt32(IntervalNextPageMin.Text);
			Session.Cfg.IntervalNextPageMax = Convert.ToInt32(IntervalNextPageMax.Text);
			Session.Cfg.IntervalDetailMin = Convert.ToInt32(IntervalDetailMin.Text);
			Session.Cfg.IntervalDetailMax = Convert.ToInt32(IntervalDetailMax.Text);
			Session.Cfg.FilterUrls = FilterUrls.Text;
			Session.LastUpdate = DateTime.Now;
		}
		catch (Exception ex)
		{
			// Settings written before the failing step, such as the phone format and prefixes,
			// remain in Session.Cfg.
			App.Debug($"{step}: " + ex.Message, "App.LoadConfig");
			// Setting DialogResult to None keeps the form from closing with an OK result, so the
			// user can correct the value.
			DialogResult = DialogResult.None;
			ShowWarningDialog(ex.Message);
		}
	}

	private void FilterPhoneInitial_TextChanged(object sender, EventArgs e)
	{
		if (IsLoaded)
		{
			SetFilterPhoneInitial();
		}
	}

	public void SetCfg(AppSettings cfg)
	{
		FilterPhoneInitial.Text = cfg.FilterPhoneInitial;
		// The combo box selection is found by an exact text match on the stored format.
		PhoneFormat.SelectedIndex = PhoneFormat.FindStringExact(cfg.PhoneFormat);
		IsSaveOnlyHasPhone.Checked = cfg.IsSaveOnlyHasPhone;
		IntervalListMin.Text = cfg.IntervalListMin.ToString();
		IntervalListMax.Text = cfg.IntervalListMax.ToString();
		IntervalNextPageMin.Text = cfg.IntervalNextPageMin.ToString();
		IntervalNextPageMax.Text = cfg.IntervalNextPageMax.ToString();
		IntervalDetailMin.Text = cfg.IntervalDetailMin.ToString();
		IntervalDetailMax.Text = cfg.IntervalDetailMax.ToString();
		FilterUrls.Text = cfg.FilterUrls;
	}

	public void TranslateForm()
	{
		CT current = BaseConfig<CT>.Current;
		base.Text = current.Options;
		TabOptions.Text = current.Options;
		TabFilters.Text = current.Filters;
		LblLogin.Text = current.Login;
		LblUsername.Text = current.Username;
		LblPassword.Text = current.Password;
		LblOptions.Text = current.Options;
		IsSaveOnlyHasPhone.Text = current.IsSaveOnlyHasPhone;
		LblInterval.Text = current.Interval;
		LblIntervalList.Text = current.GetDetail;
		LblIntervalNextPage.Text = current.NextPage;
		LblIntervalDetail.Text = current.GetDetail;
		LblSecond1.Text = current.Seconds;
		LblSecond2.Text = current.Seconds;
		LblSecond3.Text = current.Seconds;
		LblFilterUrls.Text = current.FilterBlockedUrls;
		BtnReset.Text = current.ResetDefault;
	}

	public void SetFilterPhoneInitial()
	{
		string info = "";
		try
		{
			// Removing spaces makes "9, 8" become "9,8". If writing the text raises TextChanged
			// again, the next pass finds no spaces, so it stops after one more call.
			FilterPhoneInitial.Text = FilterPhoneInitial.Text.Replace(" ", "");
			Session.Cfg.FilterPhoneInitial = FilterPhoneInitial.Text;
			if (!string.IsNullOrEmpty(PhoneFormat.Text) && !string.IsNullOrEmpty(FilterPhoneInitial.Text))
			{
				// If countryCode were "1", the prefixes "9,8" would give the preview "19@x,18@x".
				string countryCode = StringHelper.GetBetween(PhoneFormat.Text, "{{", "}}");
				if (!string.IsNullOrEmpty(FilterPhoneInitial.Text))
				{
					string[] initials = FilterPhoneInitial.Text.Split(',');
					List<string> list = new List<string>();
					foreach (string initial in initials)
					{
						list.Add(countryCode + initial + "@x");
					}

					info = string.Join(",", list);
				}
			}
		}
		catch (Exception ex)
		{
			// If an exception is thrown, info keeps its empty value, and the label still shows the
			// PhoneInitial text.
			App.Debug(ex.Message, "App.SetFilterPhoneInitial");
		}

		FilterPhoneInitialInfo.Text = info + " " + BaseConfig<CT>.Current.PhoneInitial;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}

		base.Dispose(disposing);
	}
}

using System.Linq;
using System.Windows.Forms;
using Obsalin;
using Sunny.UI;
using Xunit;

public class SettingTests
{
    static (FrmZalleMexSetting form, AppSettings cfg) Open(AppSettings cfg)
    {
        // The form edits cfg in place, so the tests check cfg itself after OK or typing.
        var form = new FrmZalleMexSetting(new AppSession("c", "n", cfg));
        form.Show();
        return (form, cfg);
    }

    static TextBox Box(Form form, string name) => Ui.Get<TextBox>(form, name);

    [Fact]
    public void OkWritesTheBoxesBackWithDefaultsForEmptyOnesAndNoTrailingComma()
    {
        Ui.Run(async () =>
        {
            var (form, cfg) = Open(new AppSettings { IntervalListMin = 2 });
            Assert.Equal("2", Box(form, "IntervalListMin").Text);
            Box(form, "IntervalListMin").Text = "4";
            Box(form, "IntervalListMax").Text = "";
            Box(form, "IntervalDetailMin").Text = "";
            Box(form, "FilterUrls").Text = "ads.test,track.test,";
            form.AcceptButton.PerformClick();

            // Empty boxes fall back to defaults: list max 20 and detail min 10; detail max keeps
            // its default of 5.
            Assert.Equal((4, 20, 10, 5), (cfg.IntervalListMin, cfg.IntervalListMax, cfg.IntervalDetailMin, cfg.IntervalDetailMax));
            Assert.Equal("ads.test,track.test", cfg.FilterUrls);
            form.Close();
        });
    }

    [Fact]
    public void ResetShowsTheDefaults()
    {
        Ui.Run(async () =>
        {
            var (form, _) = Open(new AppSettings { IntervalDetailMax = 9, FilterUrls = "ads.test" });
            Assert.Equal("9", Box(form, "IntervalDetailMax").Text);
            Ui.Click(Ui.Get<Control>(form, "BtnReset"));
            Assert.Equal("5", Box(form, "IntervalDetailMax").Text);
            Assert.Equal(new AppSettings().FilterUrls, Box(form, "FilterUrls").Text);
            form.Close();
        });
    }

    [Fact]
    public void PhoneBoxesReachTheSessionAsTheyAreTyped()
    {
        Ui.Run(async () =>
        {
            var (form, cfg) = Open(new AppSettings());
            Ui.Get<UIComboBox>(form, "PhoneFormat").Text = "+{{62}} 8xx";
            Box(form, "FilterPhoneInitial").Text = "81, 2";
            // Spaces are removed as the text is typed, before OK.
            Assert.Equal("81,2", cfg.FilterPhoneInitial);
            // Each initial is prefixed with the 62 from the format, so "81" gives 6281 and "2"
            // gives 622.
            Assert.Equal("6281@x,622@x " + CT.Current.PhoneInitial, Ui.Get<Label>(form, "FilterPhoneInitialInfo").Text);

            Ui.Get<CheckBox>(form, "IsSaveOnlyHasPhone").Checked = true;
            Assert.True(cfg.IsSaveOnlyHasPhone);
            form.Close();
        });
    }

    [Fact]
    public void NonNumberInAnIntervalIsShownAndKeepsTheDialogOpenWithNothingSaved()
    {
        Ui.Run(async () =>
        {
            var (form, cfg) = Open(new AppSettings());
            Box(form, "IntervalListMin").Text = "4";
            Box(form, "IntervalNextPageMin").Text = "soon";
            string warning = null;
            Ui.OnDialog<UIEditForm>(d => { warning = d.Controls.OfType<Label>().Single().Text; d.Close(); });
            form.AcceptButton.PerformClick();

            Assert.False(string.IsNullOrEmpty(warning));
            // DialogResult stays None, so the dialog stays open.
            Assert.Equal(DialogResult.None, form.DialogResult);
            // Nothing is saved, not even the valid 4, and both fields keep their default of 1.
            Assert.Equal((1, 1), (cfg.IntervalListMin, cfg.IntervalNextPageMin));
            form.Close();
        });
    }
}

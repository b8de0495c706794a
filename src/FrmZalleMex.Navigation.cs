using System;
using Sunny.UI;


namespace Obsalin
{
    public partial class FrmZalleMex : FrmWithCallBack
    {

        /// <summary>
        /// This overload passes true. Being async void, its callers cannot await it or see its
        /// exceptions.
        /// </summary>
        private async void SetDataList()
        {
            await SetDataList(true);
        }

        private async void SearchSession_Click(object sender, EventArgs e)
        {
            int stepIndex = 0;
            try
            {
                stepIndex = 1;
                this.Session.Category = Category.Text;
                this.Session.Country = Country.Text;
                stepIndex = 2;
                string categoryId = GetCategoryId(this.Session.Category);
                string countryCode = GetCountryId(this.Session.Country);
                // Only the leading piece of the entry is used as the URL base. An unknown country
                // yields an empty base, leaving just the joiner and the category id.
                countryCode = StringEx.SplitFirst(countryCode, Module1.SERT("胵", 248021129), false);
                stepIndex = 3;
                string browserUrl = countryCode + Module1.SERT("᷋", 882712036) + categoryId;
                stepIndex = 4;
                if (Browser != null)
                {
                    // Stopping any load in flight first keeps a late-finishing earlier page from
                    // being taken as this navigation's result. The wait is capped at 30000 ms.
                    Browser.WebView.Stop();
                    await Browser.NavigateAndWaitAsync(browserUrl, 30000);
                }
            }
            catch (Exception exception)
            {
                AddLog(string.Format(Module1.SERT("", 1121572186), stepIndex, exception.Message), Module1.SERT("吱吆吆君吆", 1106596980), true);
            }
        }

        private async void LeadSubmit_Click(object sender, EventArgs e)
        {
            int stepIndex = 0;
            try
            {
                stepIndex = 1;
                this.Session.Category = Category.Text;
                this.Session.Country = Country.Text;
                stepIndex = 2;
                string categoryId = GetCategoryId(this.Session.Category);
                string countryCode = GetCountryId(this.Session.Country);
                // The phone format must be read before the next line overwrites countryCode with
                // its leading piece, or the trailing part would be lost.
                string phoneFormat = StringEx.SplitLast(countryCode, Module1.SERT("䟐", 34752428), false);
                countryCode = StringEx.SplitFirst(countryCode, Module1.SERT("\uF3DD", 48362401), false);
                this.Session.Cfg.PhoneFormat = phoneFormat;
                stepIndex = 3;
                string browserUrl = countryCode + Module1.SERT("䩭", 1689209410) + categoryId;
                stepIndex = 4;
                if (Browser != null)
                {
                    Browser.WebView.Stop();
                    await Browser.NavigateAndWaitAsync(browserUrl, 30000);
                }
            }
            catch (Exception exception)
            {
                AddLog(string.Format(Module1.SERT("➵➙➕➢➀➕➄➆➎➓➘➾➲➄➍➄➂➕➄➅➨➏➅➄➙➢➉➀➏➆➄➅⟁➚⟑➜⟁⟛⟁➚⟐➜", 770910177), stepIndex, exception.Message), Module1.SERT("\uF78E\uF7B9\uF7B9\uF7A4\uF7B9", 1044051915), true);
            }
        }

    }
}

/*
 * Collects product cards from the page in the embedded browser and turns each card's markup into a
 * lead target for the session, stopping once the session's target limit is reached.
 * GetProductsCurrentPage fills LstStr and its result list in the same order, so the second loop
 * pairs each element with its stored HTML by a running index. The other handlers clear the browser
 * cache after a confirmation dialog, or run Scrape through the form's Invoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obsalin.Entity;
using Sunny.UI;
using Action = System.Action;
using HtmlElement = WebView2.DevTools.Dom.HtmlElement;

namespace Obsalin
{
    public partial class FrmZalleMex : FrmWithCallBack
    {

        private async Task<List<HtmlElement>> GetProductsCurrentPage()
        {
            // stepNumber is raised before each stage so the error log shows how far the method got
            // before an exception.
            var stepNumber = 0;
            var results = new List<HtmlElement>();
            try
            {
                stepNumber = 1;
                Session.LastProcess = "⠌⠮⠿⠇⠢⠸⠿";
                // LstStr is cleared first because its positions must line up with results; stale
                // entries from an earlier page would shift every index.
                LstStr.Clear();
                stepNumber = 2;
                var targetsHtml = await Driver.WaitElementsSafe("div[class='fy23-search-card m-gallery-product-item-v2 J-search-card-wrapper fy23-gallery-card searchx-offer-item']", false, Browser.Cfg.DefaultTimeout);
                foreach (var htmlTarget in targetsHtml)
                {
                    string text = await htmlTarget.GetOuterHtmlAsync();
                    // Cards with empty HTML are skipped in both lists together, keeping them
                    // aligned.
                    if (string.IsNullOrEmpty(text)) continue;
                    LstStr.Add(text);
                    results.Add(htmlTarget);
                }

                stepNumber = 3;
                if (results.Count == 0)
                {
                    // With no cards the method logs and returns early, leaving Session.LastUpdate
                    // unchanged.
                    AddLog(ConfigSettings.Current.NoResultStop, "錉錾錾錣錾", true);
                    return results;
                }

                stepNumber = 4;
                var leadIndex = 0;
                foreach (var element in results)
                {
                    stepNumber = 5;
                    // With a limit of 10 and 9 targets already stored, at most one more card is
                    // used.
                    if (Session.Targets.Count >= Session.TargetLimit) break;

                    stepNumber = 6;
                    var companyName = "";
                    var html = LstStr[leadIndex];
                    // Each card is parsed as its own document, so the tag lookup searches only
                    // that card.
                    var document = Parser.ParseDocument(html);
                    leadIndex++;

                    stepNumber = 7;
                    var elementCollection = document.GetElementsByTagName("딽");
                    if (elementCollection.Length > 0)
                    {
                        stepNumber = 8;
                        // If GetAttribute returns null, the empty-string prefix turns it into an
                        // empty string before the split calls.
                        var profileUrl = "" + elementCollection[0].GetAttribute("劂劘劏劌");
                        stepNumber = 9;
                        companyName = elementCollection[0].GetAttribute("内冘内冝冔");
                        stepNumber = 10;
                        if (!string.IsNullOrEmpty(companyName))
                        {
                            var lead = new LeadRecord();
                            lead.ExtId = profileUrl.SplitLast("㺕", false);
                            lead.ExtId = lead.ExtId.SplitFirst("\u086D", false);
                            // A target is added only when none already matches the new id, so a
                            // repeated card adds one target.
                            if (Session.Targets.Where(lead.MatchesTargetExtId).Count() == 0)
                                Session.Targets.Add(new LeadTarget(lead.ExtId, companyName, profileUrl, ToolCode, Session.SearchKeyword));
                        }
                    }
                }

                Session.LastUpdate = DateTime.Now;
            }
            catch (Exception e)
            {
                // Errors are logged, not rethrown, so the caller still gets the elements collected
                // so far.
                AddLog($"Error: {stepNumber} - {e.Message}", "퍥퍒퍒퍏퍒", true);
            }

            return results;
        }

        private async void ClearCacheAndNavigate(object sender, EventArgs e)
        {
            var confirmed = ShowAskDialog("Pause", "Do you want continue?", UIStyle.Orange, false);
            if (!confirmed) return;

            // The browser navigates only when ClearCache returns a non-empty URL.
            var url = await WebView2Helper.ClearCache(Browser.WebView);
            if (string.IsNullOrEmpty(url)) return;

            UIMessageTip.ShowOk(ConfigSettings.Current.Successfully, -1, null, null, false);
            await Browser.NavigateToAsync(url);
        }

        private async void InvokeOnUi()
        {
            try
            {
                // Any exception that surfaces from the Invoke call is logged instead of escaping
                // this async void method.
                Invoke(new Action(() => Scrape()));
            }
            catch (Exception ex)
            {
                AddLog("" + ex.Message, "嚖嚡嚡嚼嚡", true);
            }
        }

    }

}

/*
 * Runs one pass of the list scrape. After a random wait it checks the page with element lookups
 * and decides whether scrolling must stop. It then reads the listed items, collects their
 * products, and either clicks through to the next page or stops. Session holds the shared state
 * (IsStopScroll, ScrollKe, Page, Targets, IsProcessing) that picks each branch. The pass ends by
 * calling ScrollAndNextPage only while scrolling has not been stopped. A failure at any step is
 * logged with the last step index reached and stops the scrape.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Sunny.UI;

namespace Obsalin
{
    public partial class FrmZalleMex : FrmWithCallBack
    {
        private async Task Scrape()
        {
            // Each block sets index before its work, so the catch block can report the last step
            // reached when something throws.
            int index = 0;
            try
            {
                index = 1;
                // Menuliskan proses terakhir, agar bisa dilanjut pada kesempatan berikutnya
                Session.LastProcess = "";

                index = 2;
                // Once IsStopScroll is set, this whole wait-and-check block is skipped and the
                // pass goes straight to reading the list.
                if (!Session.IsStopScroll)
                {
                    index = 3;
                    // Tunggu sedikit sebelum melakukan pengecekan apakah sudah ada tombol next page atau belum
                    var randomnum = new RandomGenerator().RandomNumber(Session.Cfg.IntervalListMin, Session.Cfg.IntervalListMax);
                    ShowWaiting(randomnum);
                    // The random value is shown to the user and also scaled to milliseconds, so a
                    // value of 3 becomes a 3000 ms delay.
                    await Task.Delay(randomnum * 1000);

                    index = 6;
                    var el = await WebView2Helper.FindElementSafe(Driver, "", true);
                    // If the first lookup finds an element, the scrape is stopped and the user is
                    // warned with NoResultStop before returning.
                    if (el is not null)
                    {
                        index = 7;
                        StopScrape();
                        AddLog(BaseConfig<ConfigSettings>.Current.NoResultStop, "╮╉╁╈", true);
                        ShowWarningDialog(BaseConfig<ConfigSettings>.Current.NoResultStop, true);
                        return;
                    }

                    index = 8;
                    var elnext = await WebView2Helper.FindElementSafe(Driver, "", true);
                    // If the second lookup finds nothing, scrolling is marked stopped. The list is
                    // read one last time and GetDetail is started before returning.
                    if (elnext is null)
                    {
                        index = 9;
                        // Tidak ada pagination pada web, 
                        Session.IsStopScroll = true;
                        AddLog(BaseConfig<ConfigSettings>.Current.ReachedLimitList, "⻃⻤⻬⻥", true);

                        await GetList();
                        GetDetail();
                        return;
                    }

                    index = 10;
                    // Scrolling is capped: when ScrollKe passes 1000 (for example at 1001),
                    // scrolling stops the same way as the no-pagination case.
                    if (Session.ScrollKe > 1000)
                    {
                        index = 11;
                        // Sudah melakukan scroll sebanyak batas maksimal scroll
                        Session.IsStopScroll = true;
                        AddLog(string.Format("ᜒ\u1759᜔ᝉᝊᜒ\u1758᜔", BaseConfig<ConfigSettings>.Current.ReachedLimitScroll, Session.ScrollKe), "ဪဍစဌ", true);
                        await GetList();
                        GetDetail();
                        return;
                    }

                    // If processing was switched off during the delay, the pass ends here without
                    // scrolling.
                    if (!Session.IsProcessing) return;

                    index = 12;
                    if (elnext is not null)
                    {
                        await elnext.ScrollIntoViewIfNeededAsync();
                    }
                }

                index = 13;
                // When the list is empty, the else branch below marks scrolling stopped and stops
                // the scrape.
                var elements = await GetList();
                var count = elements.Count;
                if (Session.IsDebug)
                {
                    AddLog(string.Format("", Session.Page, count, Session.Targets.Count), "箽箚箒箛", true);
                }

                index = 14;
                if (count > 0)
                {
                    index = 15;
                    await GetProductsCurrentPage();
                    if (!Session.IsProcessing) return;

                    index = 16;
                    var lastel = elements.LastOrDefault();
                    if (lastel is not null)
                    {
                        await lastel.ScrollIntoViewIfNeededAsync();
                    }

                    index = 17;
                    // When Targets reaches TargetLimit (for example 50 of 50), scrolling stops and
                    // GetDetail starts instead of turning the page.
                    if (Session.Targets.Count >= Session.TargetLimit)
                    {
                        Session.IsStopScroll = true;
                        AddLog($"{BaseConfig<ConfigSettings>.Current.ReachedLimitTarget} ({Session.TargetLimit}/{BaseConfig<ConfigSettings>.Current.Data})", "鍁鍦鍮鍧", true);
                        GetDetail();
                        return;
                    }

                    index = 18;
                    var elnum = await WebView2Helper.FindElementSafe(Driver, "", true);

                    index = 20;
                    if (count >= 1)
                    {
                        // Page advances and ScrollKe resets to 1 even when no element is found for
                        // the page click, in which case only a log entry follows.
                        Session.Page += 1;
                        Session.ScrollKe = 1;

                        index = 21;
                        if (elnum is not null)
                        {
                            index = 22;
                            var randomnum = new RandomGenerator().RandomNumber(Session.Cfg.IntervalNextPageMin, Session.Cfg.IntervalNextPageMax);
                            ShowWaiting(randomnum);
                            await Task.Delay(randomnum * 1000);
                            if (!Session.IsProcessing) return;

                            index = 23;
                            AddLog(string.Format(BaseConfig<ConfigSettings>.Current.GoToPage, Session.Page), "", true);
                            await elnum.ScrollIntoViewIfNeededAsync();
                            // After the click, a second random wait from the same next-page
                            // interval runs before the pass continues.
                            await elnum.ClickAsync();

                            index = 24;
                            var randomnum2 = new RandomGenerator().RandomNumber(Session.Cfg.IntervalNextPageMin, Session.Cfg.IntervalNextPageMax);
                            ShowWaiting(randomnum2);
                            await Task.Delay(randomnum2 * 1000);
                        }
                        else
                        {
                            AddLog(BaseConfig<ConfigSettings>.Current.LinkNextPageNotFound, "⬞⬹⬱⬸", true);
                        }
                    }
                }
                else
                {
                    Session.IsStopScroll = true;
                    AddLog(BaseConfig<ConfigSettings>.Current.NoResultStop, "⩕⩲⩺⩳", true);
                    StopScrape();
                }

                index = 25;
                // Every stopping branch above either returns or sets IsStopScroll, so the next
                // pass is started only while scraping should go on.
                if (!Session.IsStopScroll) ScrollAndNextPage();
            }
            catch (Exception ex)
            {
                // The log entry is formatted with the step index and the exception message, and
                // then the scrape is stopped.
                AddLog(string.Format("ꝜꝬꝽꝠꝣꝣꝎꝡꝫꝁꝪꝷꝻꝟꝮꝨꝪꜯꝼꝻꝪꝿꜯꝴꜿꝲꜯꜵꜯꝴꜾꝲ", index, ex.Message), "폷폀폀폝폀", true);
                StopScrape();
            }

        }
    }
}

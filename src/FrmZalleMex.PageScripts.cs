/*
 * Partial of a form that drives a WebView2 page. It shows a wait label on the continue button,
 * forwards log messages, applies translated captions, and injects JavaScript that scrolls the
 * page's list and clicks through to contact details. GetList starts ScrollAndNextPage without
 * awaiting it, waits a random delay and then a longer one shown on BtnContinue, and returns the
 * child nodes read through Driver. GetDetail injects a polling click script, and Dispose releases
 * the designer components.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obsalin.Shared.Config;
using HtmlElement = WebView2.DevTools.Dom.HtmlElement;

namespace Obsalin
{
    public partial class FrmZalleMex : FrmWithCallBack
    {
        /// <summary>
        /// Invoke runs the update on the UI thread and blocks until it finishes. The text is set
        /// once and does not count down, so an inSecond of 80 shows the Configs.General.Continue
        /// caption followed by "(80s)".
        /// </summary>
        public void ShowWaiting(int inSecond)
        {
            Invoke(new Action(() =>
            {
                BtnContinue.Visible = true;
                BtnContinue.Text = $"{Configs.General.Continue} ({inSecond}s)";
            }));
        }

        /// <summary>
        /// When Log is null the message is dropped without error; otherwise it is stored under
        /// ToolName with the given category.
        /// </summary>
        public void AddLog(string Message, string Category = "Info", bool AddToDebug = true)
        {
            Log?.AddData(ToolName, Message, Category, AddToDebug);
        }

        public void TranslateForm()
        {
            // Captions come from the current Sunny.UI ConfigSettings, while ShowWaiting later
            // takes its caption from Configs.General, so BtnContinue can show text from either
            // source.
            var translation = Sunny.UI.BaseConfig<ConfigSettings>.Current;
            LblCategory.Text = translation.Category;
            LblLimitResults.Text = translation.LimitResults;
            LblData.Text = translation.Data;
            LblSaveToList.Text = translation.SaveToList;
            LblOptions.Text = translation.Options;

            IsDebug.Text = translation.IsDebug;
            IsLoadImages.Text = translation.IsLoadImages;
            BtnProses.Text = translation.Start;
            BtnContinue.Text = translation.Continue;
            BtnExportToExcel.Text = translation.ExportToExcel;
            BtnOtherOptions.Text = translation.OtherOptions;
            BtnActions.Text = translation.Actions;
            MnClearCache.Text = translation.ClearCache;
            MnTest.Text = translation.Test;

            TabProcess.Text = translation.Process;
            TabResult.Text = translation.Results;
            TabLogs.Text = translation.Logs;

            // The Log and Result controls translate their own contents, and whichever of them is
            // null is skipped.
            Log?.Translate();
            Result?.Translate();
        }

        /// <summary>
        /// As async void, callers cannot await this, and it returns at its first await. The
        /// injected script only schedules timers, so ExecuteScriptAsync completes before its 500 ms
        /// and 2000 ms callbacks run.
        /// </summary>
        public async void ScrollAndNextPage()
        {
            await Task.Delay(Configs.General.RandomDelay());

            // The script scrolls the last element whose id starts with page_ into view. At 0 ms
            // and again at 500 ms it scrolls every ready vue-recycle-scroller into view, unless
            // that page has the class scrolling. At 2000 ms it scrolls the page element into view
            // again. With no page_ element, nothing happens.
            string script = @"
                var INTERVAL = 10000;
                var TIMEOUT = 5000;
                var startTime = new Date();
                
                function scrollToElement(element) {
                    element.scrollIntoView(true, { behavior: 'smooth' });
                }

                function scrollElementToTop(element) {
                    element.scrollIntoView();
                }
                function scrollLike()
                {
                    const pages = document.querySelectorAll(""*[id^='page_']"");

                    if (pages.length > 0) {
                        const lastPage = pages[pages.length - 1];
                        console.log(lastPage.id);
                        scrollElementToTop(lastPage);

                        setTimeout(async () => {
                            if (!lastPage.classList.contains('scrolling')) {
                                const scrollableElements = document.querySelectorAll('.vue-recycle-scroller.ready');
                                console.log(scrollableElements);
                                scrollableElements.forEach(element => scrollToElement(element));
                                console.log('scrollLike');
                            }
                        }, 0);

                        setTimeout(async () => {
                            if (!lastPage.classList.contains('scrolling')) {
                                const scrollableElements = document.querySelectorAll('.vue-recycle-scroller.ready');
                                console.log(scrollableElements);
                                scrollableElements.forEach(element => scrollToElement(element));
                                console.log('scrollLike 1');
                            }
                        }, 500);

                        setTimeout(async () => {
                            scrollElementToTop(lastPage);
                            console.log('scrollLike 2');
                        }, 2000);
                    }
                }

                function simulateMouseMove() {
                    const mouseMovements = [
                        { x: 0, y: 0 },
                        { x: 200, y: 100 },
                        { x: 400, y: 200 },
                        { x: 600, y: 300 },
                        { x: 800, y: 400 },
                        { x: 1000, y: 500 },
                        { x: 1200, y: 600 },
                        { x: 1400, y: 700 }
                    ];

                    mouseMovements.forEach(movement => {
                        const mouseMoveEvent = new MouseEvent('mousemove', {
                            bubbles: true,
                            clientX: movement.x,
                            clientY: movement.y
                        });

                        document.dispatchEvent(mouseMoveEvent);
                    });
                }
                scrollLike();
                //simulateMouseMove()
            ";

            // The catch keeps a script failure inside this async void method, where it would
            // otherwise escape with no caller to observe it.
            try
            {
                await Browser.WebView.CoreWebView2.ExecuteScriptAsync(script);
            }
            catch(Exception ex){ Log.AddData("Error scroll.", ex.Message); }
        }

        public async Task<List<HtmlElement>> GetList()
        {
            // Not awaited, so its own random delay runs alongside the one on the next line. The
            // script may run before or after that delay ends, depending on the two random values.
            ScrollAndNextPage();
            await Task.Delay(Configs.General.RandomDelay());
            // Both bounds are 80000. The label shows delay / 1000 with integer division, so 80000 ms
            // reads as 80s.
            int delay = Configs.General.RandomDelay(80000, 80000);
            ShowWaiting(delay / 1000);
            await Task.Delay(delay);
            // Hides the wait label once the fixed wait is over.
            BtnContinue.Visible = false;

            // This takes only the first div in the document, and the list holds its direct child
            // nodes, not every div. If the page has no div, firstDiv is null and ChildNodes throws.
            HtmlElement firstDiv = await Driver.QuerySelectorAsync("div");


            // ToList copies the child nodes into a new list, so later DOM changes do not alter
            // what the caller holds.
            return firstDiv.ChildNodes.ToList();
            
        }

        /// <summary>
        /// Fire-and-forget like ScrollAndNextPage, after a fixed 500 ms pause. There is no catch
        /// here, so a script failure leaves through the async void method.
        /// </summary>
        public async void GetDetail()
        {
            await Task.Delay(500);

            // Each attempt proceeds only when no span.Count contains "0 Loads", no mailto email
            // link exists and body has class ready. If the first attribute-matched div exists, the
            // page reloads and the script ends. Otherwise it walks three nested divs, uses XPath
            // to find the link in the third sibling after the "Opens an overlay" div, clicks it
            // and stops. Failed attempts retry after INTERVAL while elapsed time is under TIMEOUT.
            // With 10000 and 5000, the first attempt schedules one retry at about 10000 ms, and
            // that retry stops because 10000 exceeds 5000, so there are at most two attempts.
            string script = @"
                var INTERVAL = 10000;
var TIMEOUT = 5000;
var startTime = new Date();

// fungsi untuk melakukan klik pada elemen target
function clickElement(element) {
  element.click();
}

// fungsi untuk melakukan pengecekan kondisi
function check_conditions(attributes, expectedValues) {
  return attributes.every((attribute, index) => attribute === expectedValues[index]);
}

function waitForElementAndClick() {
  function tryToClick() {
    const attemptsZeroLoad = Array.from(document.querySelectorAll('span.Count')).filter(span => span.textContent.includes(""0 Loads"")).length;
    const attemptsEmails = document.querySelectorAll('a.emaillink[href*=""mailto:""]');

    console.log('Attempts Zero Load:', attemptsZeroLoad);
    console.log('Attempts Emails:', attemptsEmails);

    const bodyReady = document.querySelector('body').classList.contains('ready');
    console.log('Body Ready:', bodyReady);

    if (attemptsZeroLoad == 0 && attemptsEmails.length < 1 && bodyReady) {
      const specificDiv = document.querySelector('body div[data-v-71c54c5d][data-v-f1402142][data-v-41ff6acc][data-v-7ce5f9a8]');
      console.log('Initial Specific Div:', specificDiv);

      if (!specificDiv) {
        const secondSpecificDiv = document.querySelector('body div[data-v-f1402142][data-v-41ff6acc][data-v-7ce5f9a8][data-v-f5f1b442]');
        console.log('Second Specific Div:', secondSpecificDiv);

        if (secondSpecificDiv) {
          const thirdSpecificDiv = secondSpecificDiv.querySelector('div[data-v-f1402142][data-v-41ff6acc][data-v-7ce5f9a8][data-v-cbf43a9e]');
          console.log('Third Specific Div:', thirdSpecificDiv);

          if (thirdSpecificDiv) {
            const fourthSpecificDiv = thirdSpecificDiv.querySelector('div[data-v-f1402142][data-v-41ff6acc][data-v-7ce5f9a8][data-v-55ddc14f]');
            console.log('Fourth Specific Div:', fourthSpecificDiv);

            if (fourthSpecificDiv) {
              const xpath = '//div[contains(text(), ""Opens an overlay"")]/following-sibling::div[3]/a';
              const result = document.evaluate(xpath, document, null, XPathResult.FIRST_ORDERED_NODE_TYPE, null);
              const moreContacts = result.singleNodeValue;

              console.log('XPath Result:', moreContacts);

              if (moreContacts) {
                moreContacts.click();
                console.log('MORE Contacts CLICKED');
                return;
              } else {
                console.log('MORE Contacts div not found');
              }
            } else {
              console.log('Fourth specific div not found');
            }
          } else {
            console.log('Third specific div not found');
          }
        } else {
          console.log('Second specific div not found');
        }
      } else {
        console.log('Initial specific div found, refreshing page');
        window.location.reload();
        return;
      }
    } else {
      console.log('Attempts Zero Load is not 0 or Attempts Emails found or Body not ready:', attemptsZeroLoad, attemptsEmails.length, bodyReady);
    }

    const elapsedTime = new Date().getTime() - startTime;
    if (elapsedTime < TIMEOUT) {
      setTimeout(tryToClick, INTERVAL);
    } else {
      console.log('Timeout tercapai, script berhenti.');
    }
  }

  tryToClick();
}

waitForElementAndClick();

            ";

            // The returned task ends when the script's synchronous part finishes, so completion
            // does not mean the click or reload has happened.
            await Browser.WebView.CoreWebView2.ExecuteScriptAsync(script);
        }

        protected override void Dispose(bool disposing)
        {
            // The designer components container is disposed only on an explicit dispose, and the
            // base form is disposed in every case.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

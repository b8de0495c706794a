/*
 * Loads the data list, then polls every 100 ms for Browser to appear before initializing it; any
 * exception from these stages is caught and logged with the stage number reached.
 */
using System;
using System.Threading.Tasks;

namespace Obsalin
{
    public partial class FrmZalleMex : FrmWithCallBack
    {
        private async void InitBrowserWhenReady()
        {
            // Stage reached, for the log: 1 data load, 2 waiting, 3 browser init.
            var errorStep = 0;
            try
            {
                errorStep = 1;
                await SetDataList(false);

                errorStep = 2;
                var timeoutMs = 10000;
                // 10000 / 100 gives 100 attempts, about ten seconds; the loop ends either way.
                for (var attempt = 0; attempt < timeoutMs / 100; attempt++)
                {
                    if (Browser != null)
                    {
                        break;
                    }

                    await Task.Delay(100);
                }

                errorStep = 3;
                await Browser.InitBrowser();
            }
            catch (Exception ex)
            {
                AddLog(string.Format(Module1.SERT("", 1275368232), errorStep, ex.Message),
                    Module1.SERT("\uEEF7\uEED0\uEED8\uEED1", 1998843582), true);
            }
        }
    }
}

/*
 * Reloads the browser's WebView on the UI thread through Invoke and logs any reload failure, then
 * removes ./Lead.txt; a failure during the delete surfaces through Invoke and is logged by the
 * outer handler.
 */
using System;

namespace Obsalin
{
    public partial class FrmZalleMex : FrmWithCallBack
    {
        async void ReloadData()
        {
            int Step = 0;
            try
            {
                Invoke(new Action(delegate
                {
                    try
                    {
                        Step = 0;
                        Browser.WebView.Reload();
                    }
                    catch (Exception ex)
                    {
                        AddLog(string.Format("Step {0}: Error reloading Card ({1}).", Step, ex.Message), "Script");
                    }
                    // Deletion repeats until File.Exists reports false, so the file is absent once
                    // the loop exits.
                    while (System.IO.File.Exists("./Lead.txt"))
                        System.IO.File.Delete("./Lead.txt");
                }));
            }
            catch (Exception ex)
            {
                AddLog(string.Format("Step {0}: Error delete Lead Source ({1}).", Step, ex.Message), "Script", true);
            }
        }
    }
}

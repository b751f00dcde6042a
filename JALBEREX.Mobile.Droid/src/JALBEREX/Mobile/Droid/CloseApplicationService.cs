/*
 * Ends the app by killing its own process, then finishing BaseActivity.Instance's task and
 * affinity when an instance exists.
 */
using Android.OS;
using JALBEREX.Common;
using JALBEREX.Mobile.Droid.Library;

namespace JALBEREX.Mobile.Droid
{
    public class CloseApplicationService : ICloseApplication
    {
        public void CloseApplication()
        {
            // Any exception is swallowed, so callers get no failure signal.
            try
            {
                Process.KillProcess(Process.MyPid());
                BaseActivity.Instance?.FinishAndRemoveTask();
                BaseActivity.Instance?.FinishAffinity();
            }
            catch { }
        }
    }
}

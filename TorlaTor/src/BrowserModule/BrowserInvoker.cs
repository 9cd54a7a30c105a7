/*
 * Runs a delegate on the thread that owns Browser.Instance, using a blocking Invoke only when
 * called from another thread.
 */
using System.Windows.Forms;

namespace TorlaTor.BrowserModule
{
    public static class BrowserInvoker
    {
        public static void InvokeIfRequired(MethodInvoker action)
        {
            if (Browser.Instance.InvokeRequired)
            {
                Browser.Instance.Invoke(action);
            }
            else
            {
                action();
            }
        }
    }
}

using TorlaTor.Properties;
using Utils;

namespace TorlaTor
{
    public static class Hyperlink
    {
        /// <summary>
        /// Opens the link with the shell's default handler.
        /// </summary>
        public static void TryOpenHyperlink(string link)
        {
            try
            {
                System.Diagnostics.Process.Start(link);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                // The user clicked the link but a browser is not installed or is
                // not configured properly

                string message = string.Format(Resources.UnableToOpenLink, ex.Message);
                // A missing or misconfigured browser becomes a warning dialog, not an unhandled
                // exception.
                MsgBox.Show(null, message, "IxroTo", MsgBox.Buttons.OK, MsgBox.Icon.Warning);
            }
            catch (System.IO.FileNotFoundException ex2)
            {
                //Could not find the file specified. (Link)
                string message = string.Format(Resources.UnableToOpenLink, ex2.Message);
                // Other exception types are not caught here and reach the caller.
                MsgBox.Show(null, message, "IxroTo", MsgBox.Buttons.OK, MsgBox.Icon.Warning);
            }
        }
    }
}

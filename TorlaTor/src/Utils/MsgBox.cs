using System.Windows.Forms;

namespace Utils
{
    /// <summary>
    /// A thin wrapper over MessageBox.Show with the buttons and icons the program uses.
    /// </summary>
    public static class MsgBox
    {
        public enum Buttons
        {
            OK = MessageBoxButtons.OK,
            YesNo = MessageBoxButtons.YesNo,
        }

        public enum Icon
        {
            Warning = MessageBoxIcon.Warning,
            Question = MessageBoxIcon.Question,
        }

        /// <summary>
        /// Shows a modal message box and returns the button the user chose. The owner may be null.
        /// </summary>
        public static DialogResult Show(IWin32Window owner, string text, string caption, Buttons buttons, Icon icon)
        {
            return MessageBox.Show(owner, text, caption, (MessageBoxButtons)buttons, (MessageBoxIcon)icon);
        }
    }
}

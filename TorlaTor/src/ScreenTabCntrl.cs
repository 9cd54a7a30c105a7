using System.Drawing;
using System.Windows.Forms;

namespace TorlaTor
{
    /// <summary>
    /// The tab control of the login screens. Its pages are switched in code only, so the selected
    /// page fills the whole control and covers the tab headers.
    /// </summary>
    public class ScreenTabCntrl : TabControl
    {
        /// <summary>
        /// The pages' area: all of the control, on Windows and under Mono alike.
        /// </summary>
        public override Rectangle DisplayRectangle => ClientRectangle;
    }
}

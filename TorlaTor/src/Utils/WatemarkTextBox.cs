using System;
using System.Drawing;
using System.Windows.Forms;

namespace Utils
{
    /// <summary>
    /// A text box that shows a watermark text while it is empty and draws an underline along its
    /// bottom edge, in LineColorFocused while it has the focus. Both are drawn after the box has
    /// painted itself (WM_PAINT), which works where OnPaint is not called (Mono).
    /// </summary>
    public class WatemarkTextBox : TextBox
    {
        private const int WM_PAINT = 0x000F;

        private string waterMarkText = "";
        private Font waterMarkFont;
        private Color waterMarkForeColor = Color.Gray, waterMarkActiveForeColor = Color.Gray;
        private Color lineColor = Color.DarkGray, lineColorFocused = Color.DarkGray;

        /// <summary>
        /// Stored for the designer code only: the box keeps the height it is given.
        /// </summary>
        public bool AutoGrow { get; set; }

        /// <summary>
        /// Stored for the designer code only.
        /// </summary>
        public bool AutoSizeProperty { get; set; }

        /// <summary>
        /// Stored for the designer code only.
        /// </summary>
        public int MaxLines { get; set; }

        /// <summary>
        /// Stored for the designer code only.
        /// </summary>
        public int NumberLines { get; set; }

        /// <summary>
        /// The text shown while the box is empty.
        /// </summary>
        public string WaterMarkText { get => waterMarkText; set { waterMarkText = value ?? ""; Invalidate(); } }

        /// <summary>
        /// The watermark's font; the box's own font when null.
        /// </summary>
        public Font WaterMarkFont { get => waterMarkFont; set { waterMarkFont = value; Invalidate(); } }

        /// <summary>
        /// The watermark's colour while the box doesn't have the focus.
        /// </summary>
        public Color WaterMarkForeColor { get => waterMarkForeColor; set { waterMarkForeColor = value; Invalidate(); } }

        /// <summary>
        /// The watermark's colour while the box has the focus.
        /// </summary>
        public Color WaterMarkActiveForeColor { get => waterMarkActiveForeColor; set { waterMarkActiveForeColor = value; Invalidate(); } }

        public Color LineColor { get => lineColor; set { lineColor = value; Invalidate(); } }

        public Color LineColorFocused { get => lineColorFocused; set { lineColorFocused = value; Invalidate(); } }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            if (m.Msg == WM_PAINT)
            {
                using (Graphics g = CreateGraphics())
                    DrawExtras(g);
            }
        }

        private void DrawExtras(Graphics g)
        {
            if (TextLength == 0 && waterMarkText.Length > 0)
            {
                TextRenderer.DrawText(g, waterMarkText, waterMarkFont ?? Font, ClientRectangle,
                    Focused ? waterMarkActiveForeColor : waterMarkForeColor, BackColor,
                    TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine);
            }
            using (var pen = new Pen(Focused ? lineColorFocused : lineColor))
                g.DrawLine(pen, 0, ClientSize.Height - 1, ClientSize.Width, ClientSize.Height - 1);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            Invalidate();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }
    }
}

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Utils
{
    /// <summary>
    /// A flat button whose colours, border and image follow its state: idle, mouse over, pushed
    /// and disabled. With PushToggle a click toggles the pushed state.
    /// </summary>
    public class MyButton : Button
    {
        private Color borderDefault, borderMouseOver, borderPushed, myBackColor, myForeColor;
        private Image imageDisabled, imageIdle, imageOver, imagePushed;
        private int curvature;
        private bool mouseOver, mouseDown, toggled;

        public MyButton()
        {
            FlatStyle = FlatStyle.Flat;
        }

        public Color BorderDefault { get => borderDefault; set { borderDefault = value; UpdateLook(); } }
        public Color BorderMouseOver { get => borderMouseOver; set { borderMouseOver = value; UpdateLook(); } }
        public Color BorderPushed { get => borderPushed; set { borderPushed = value; UpdateLook(); } }
        public Color MyBackColor { get => myBackColor; set { myBackColor = value; UpdateLook(); } }
        public Color MyForeColor { get => myForeColor; set { myForeColor = value; UpdateLook(); } }
        public Image ImageDisabled { get => imageDisabled; set { imageDisabled = value; UpdateLook(); } }
        public Image ImageIdle { get => imageIdle; set { imageIdle = value; UpdateLook(); } }
        public Image ImageOver { get => imageOver; set { imageOver = value; UpdateLook(); } }
        public Image ImagePushed { get => imagePushed; set { imagePushed = value; UpdateLook(); } }
        public bool PushToggle { get; set; }

        /// <summary>
        /// Radius of the rounded corners; 0 keeps them square.
        /// </summary>
        public int Curvature { get => curvature; set { curvature = value; UpdateRegion(); } }

        private void UpdateLook()
        {
            bool pushed = mouseDown || (PushToggle && toggled);
            FlatStyle = FlatStyle.Flat;
            BackColor = myBackColor;
            ForeColor = myForeColor;
            FlatAppearance.MouseOverBackColor = myBackColor;
            FlatAppearance.MouseDownBackColor = myBackColor;
            FlatAppearance.BorderColor = pushed ? borderPushed : mouseOver ? borderMouseOver : borderDefault;
            Image = (!Enabled ? imageDisabled : pushed ? imagePushed : mouseOver ? imageOver : null) ?? imageIdle;
            Invalidate();
        }

        private void UpdateRegion()
        {
            if (curvature <= 0)
            {
                Region = null;
                return;
            }
            int d = Math.Min(curvature * 2, Math.Min(Width, Height));
            if (d <= 0)
                return;
            using (var path = new GraphicsPath())
            {
                path.AddArc(0, 0, d, d, 180, 90);
                path.AddArc(Width - d, 0, d, d, 270, 90);
                path.AddArc(Width - d, Height - d, d, d, 0, 90);
                path.AddArc(0, Height - d, d, d, 90, 90);
                path.CloseFigure();
                Region = new Region(path);
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            UpdateRegion();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            UpdateLook();
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            mouseOver = true;
            UpdateLook();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            mouseOver = false;
            UpdateLook();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            mouseDown = e.Button == MouseButtons.Left;
            UpdateLook();
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            mouseDown = false;
            UpdateLook();
            base.OnMouseUp(e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (PushToggle)
            {
                toggled = !toggled;
                UpdateLook();
            }
            base.OnClick(e);
        }
    }
}

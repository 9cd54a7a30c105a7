using System;
using System.Windows.Forms;
using TorlaTor.BrowserModule;

namespace TorlaTor
{
    /// <summary>
    /// Main window: shows the login control, or the storage browser while the storage is unlocked.
    /// </summary>
    public class MainForm : Form
    {
        private static MainForm _instance;

        /// <summary>
        /// Owner of the progress windows.
        /// </summary>
        public static MainForm Instance
        {
            get { return _instance; }
        }

        public MainForm()
        {
            // Set before InitializeComponent, so Instance already refers to this form while the
            // child controls are built. It is never cleared when the form closes.
            _instance = this;
            InitializeComponent();
            // The handler is attached only after InitializeComponent has created the login
            // control.
            uxLoginControl.LoginStateChanged += OnLoginStateChanged;
        }

        /// <summary>
        /// Raised before LoginControl switches its page; ShowPage (options, change password) shows
        /// the login control too.
        /// </summary>
        private void OnLoginStateChanged(object sender, EventArgs e)
        {
            bool unlocked = uxLoginControl.LoginState == LoginControl.ELoginState.Unlocked;

            // The menu stays hidden while locked, so its Options, Change password and Lock items
            // can be reached only while unlocked.
            uxMenuStrip.Visible = unlocked;
            uxLoginControl.Visible = !unlocked;
            uxBrowser.Visible = unlocked;
            if (unlocked)
            {
                uxBrowser.ShowStorage();
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Wipes the temp folder of opened and dragged files.
            if (LoginControl.Instance.TempStorage != null)
            {
                LoginControl.Instance.TempStorage.Dispose();
            }
            base.OnFormClosed(e);
        }

        private void InitializeComponent()
        {
            // The browser must exist first: LoginControl calls Browser.Instance.
            this.uxBrowser = new TorlaTor.BrowserModule.Browser();
            this.uxLoginControl = new TorlaTor.LoginControl();
            this.uxMenuStrip = new System.Windows.Forms.MenuStrip();
            this.SuspendLayout();
            // 
            // uxMenuStrip
            // 
            this.uxMenuStrip.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Options", null, delegate { uxLoginControl.ShowOptions(); }));
            this.uxMenuStrip.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Change password", null, delegate { uxLoginControl.ChangePassword(); }));
            this.uxMenuStrip.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Lock", null, delegate { uxLoginControl.LockStorage(); }));
            this.uxMenuStrip.Visible = false;
            // 
            // uxBrowser
            // 
            this.uxBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.uxBrowser.Visible = false;
            // 
            // uxLoginControl
            // 
            this.uxLoginControl.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // MainForm
            // 
            this.ClientSize = new System.Drawing.Size(800, 600);
            this.Controls.Add(this.uxLoginControl);
            this.Controls.Add(this.uxBrowser);
            this.Controls.Add(this.uxMenuStrip);
            this.MainMenuStrip = this.uxMenuStrip;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "IxroTo";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private TorlaTor.BrowserModule.Browser uxBrowser;
        private TorlaTor.LoginControl uxLoginControl;
        private System.Windows.Forms.MenuStrip uxMenuStrip;
    }
}

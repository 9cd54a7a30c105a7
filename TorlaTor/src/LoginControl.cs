/*
 * Runs a wizard-style login screen for a password-protected storage, switching a single tab
 * control between welcome, create password, settings, unlock, message, change password and options
 * pages. Assigning LoginState raises LoginStateChanged, clears the browser and temporary storage
 * when entering Locked, selects the matching page and turns the idle timer on or off. Each storage
 * operation is handed a callback that reports an EOperationResult, and that callback moves the
 * state on. InProgress disables the visible page while a call is pending, and callbacks clear it.
 * A PasswordBlocker is told about each good or bad unlock attempt, and its state callback locks or
 * re-enables the password box and can remove all stored files.
 */
using log4net;
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using TorlaTor.BrowserModule;
using TorlaTor.Properties;
using Utils;

namespace TorlaTor
{
    /// <summary>
    /// Holds the state machine, the page switching and the storage callbacks; the most recently
    /// constructed instance is exposed through Instance.
    /// </summary>
    public class LoginControl : UserControl
    {
        #region Declaration Section ==================================================================================

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// States assigned through LoginState; ChangeLoginState maps most of them to a page, while
        /// ShowPage keeps whatever page the caller already selected.
        /// </summary>
        public enum ELoginState
        {
            Unknown,
            /// <summary>
            /// An index file exists but the storage has not been opened this session, so
            /// UnlockStorage calls InitStorage rather than Login.
            /// </summary>
            NotInitialized,
            /// <summary>
            /// The storage has been opened or just created; UnlockStorage goes straight to Login,
            /// and entering this state creates a fresh TempStorage.
            /// </summary>
            Initialized,
            /// <summary>
            /// Entered after a successful logout; entering it clears the browser, the temporary
            /// storage and the clipboard before the unlock page is shown.
            /// </summary>
            Locked,
            Unlocked,
            Welcome,
            CreatePassword,
            PasswordSettings,
            /// <summary>
            /// Leaves the current page unchanged, so ChangePassword and ShowOptions call SelectPage
            /// before assigning it.
            /// </summary>
            ShowPage
        }

        /// <summary>
        /// Inside this class the name EventHandler refers to this delegate, which is why the
        /// designer code spells out System.EventHandler.
        /// </summary>
        public delegate void EventHandler(object sender, EventArgs e);

        /// <summary>
        /// Decides what the OK button on the message page does: the two change-password results
        /// move the state, and Unknown returns to the page shown before the message.
        /// </summary>
        enum EMessageType
        {
            Unknown,
            ChangePasswordFailed,
            ChangePasswordSucessfull
        }

        /// <summary>
        /// Assigned in the constructor, so a second LoginControl replaces the first as Instance.
        /// </summary>
        private static LoginControl _instance;

        private ELoginState _loginState;
        /// <summary>
        /// The page the code last chose; uxTabControl_SelectedIndexChanged switches back to it, so
        /// only SelectPage can change the visible page.
        /// </summary>
        private TabPage _selectedPage;

        /// <summary>
        /// Receives every unlock result through GoodAttempt or BadAttempt and reports lockouts
        /// through OnPwdBlockerStateChanged.
        /// </summary>
        private PasswordBlocker _pwdBlocker;

        private EMessageType _messageType;
        private bool _inProgress;
        private ToolTip BadFormatTooltip;
        /// <summary>
        /// Saved by ShowMessage so that an Unknown message can return to the page it covered.
        /// </summary>
        private TabPage pageBeforeMessageBox;


        #endregion

        #region Properties ===========================================================================================

        /// <summary>
        /// Replaced with a new instance after DeleteStorage succeeds, so the callbacks always read
        /// error messages from the current provider.
        /// </summary>
        public SecStorageProvider StorageProvider
        {
            get;
            set;
        }

        /// <summary>
        /// Created only when the state becomes Initialized and deleted whenever the state becomes
        /// Locked.
        /// </summary>
        public CIxroToTempStorage TempStorage
        {
            get;
            private set;
        }

        /// <summary>
        /// The setter stores the value before calling ChangeLoginState, so handlers and the switch
        /// inside it read the new state; assigning the same value again re-runs the whole
        /// transition.
        /// </summary>
        public ELoginState LoginState
        {
            get
            {
                return _loginState;
            }
            set
            {
                _loginState = value;
                ChangeLoginState(value);
            }
        }

        /// <summary>
        /// Assigned at the end of ChangeLoginState with the state that was just entered.
        /// </summary>
        public ELoginState PreviousLoginState
        {
            get;
            private set;
        }

        /// <summary>
        /// Has no effect until a page has been selected; otherwise it disables the selected page
        /// and shows the wait cursor. Callers set it to true after starting a storage call, and the
        /// storage callbacks set it back to false.
        /// </summary>
        public bool InProgress
        {
            get
            {
                return _inProgress;
            }
            set
            {
                if (_selectedPage != null)
                {
                    _inProgress = value;
                    _selectedPage.Enabled = !_inProgress;
                    this.Cursor = _inProgress ?  Cursors.WaitCursor : Cursors.Default;
                }
            }
        }

        [Category("Login properties")]
        public static LoginControl Instance
        {
            get
            {
                return _instance;
            }
        }
        #endregion

        #region Events ===============================================================================================

        [Category("Login events"), Description("Login state changed")]
        public event EventHandler LoginStateChanged;

        /// <summary>
        /// Raised at the start of ChangeLoginState, so handlers see the new LoginState while the
        /// old page is still shown.
        /// </summary>
        public virtual void OnLoginStateChanged(EventArgs e)
        {
            if (LoginStateChanged != null)
                LoginStateChanged(this, e);
        }

        #endregion

        #region Constructor ==========================================================================================

        /// <summary>
        /// InitializeComponent must run first because it creates uxLabelVersion and the other
        /// controls used below; the user profile is loaded here, before the Load event chooses the
        /// first state.
        /// </summary>
        public LoginControl()
        {
            InitializeComponent();

            _instance = this;

            uxLabelVersion.Text = string.Format("IxroTo - Version {0}", Application.ProductVersion);

            UserProfile.Load();
            _pwdBlocker = new PasswordBlocker(OnPwdBlockerStateChanged);
            StorageProvider = new SecStorageProvider();
        }

        #endregion

        #region Object and Class Methods =============================================================================

        #region Private methods ======================================================================================

        /// <summary>
        /// A missing index file means no storage exists yet, so the wizard starts at Welcome;
        /// otherwise the unlock page is shown in the NotInitialized state.
        /// </summary>
        private void LoginControl_Load(object sender, EventArgs e)
        {
            if (!File.Exists(SecStorageProvider.StorageIndexFilePath))
                LoginState = ELoginState.Welcome;
            else
                LoginState = ELoginState.NotInitialized;

            // check if user blocking timeout active
            _pwdBlocker.CheckBlocking();
        }

        /// <summary>
        /// Attached to the create-password control and the unlock password box; what a key does
        /// depends on the page that is currently selected, matched by page name.
        /// </summary>
        public void HandleKeyDown(object sender, KeyEventArgs e)
        {
            Control control = (Control)sender;

            switch (uxTabControl.SelectedTab.Name)
            {
                case "uxCreatePasswordPage":
                    if (e.KeyCode == Keys.Return)
                    {
                        uxCreatePwdNext.PerformClick();
                    }
                    break;

                case "uxPasswordSettingsPage":
                    // On the settings page any key moves the focus to the Next button.
                    uxPwdSettingsNext.Focus();
                    break;

                case "uxUnlockPage":
                    // The type is compared exactly, so a subclass of WatemarkTextBox would not
                    // trigger the unlock.
                    if (e.KeyCode == Keys.Return && control.GetType() == typeof(WatemarkTextBox))
                    {
                        uxButtonUnlock.PerformClick();
                    }
                    break;

                case "uxChangePasswordPage":
                    if (e.KeyCode == Keys.Return && control.GetType() == typeof(WatemarkTextBox))
                    {
                        // Return acts like Tab here, moving from one password field to the next
                        // instead of submitting.
                        SendKeys.Send("{TAB}");
                    }
                    break;
            }
        }

        /// <summary>
        /// _selectedPage is recorded before SelectedTab changes; otherwise
        /// uxTabControl_SelectedIndexChanged would see a mismatch and switch back to the previous
        /// page.
        /// </summary>
        private void SelectPage(TabPage page)
        {
            _selectedPage = page;
            uxTabControl.SelectedTab = page;
            switch (page.Name)
            {
                case "uxWelcomePage":
                    uxGetStartedButton.Focus();
                    break;

                case "uxCreatePasswordPage":
                    uxPasswordControlCreate.ClearCredentials();
                    break;

                case "uxPasswordSettingsPage":
                    // Hack: Some times slider show move.
                    uxIntervalSlider.Value = uxIntervalSlider.Minimum;
                    // 15 lies within the slider range of 1 to 30 set in InitializeComponent.
                    uxIntervalSlider.Value = 15; // set default value
                    uxPwdSettingsNext.Focus();
                    break;

                case "uxUnlockPage":
                    uxPasswordControlCreate.ClearCredentials();
                    uxTextBoxPassword.Focus();
                    break;

                case "uxMessageBoxPage":
                    uxMsgButtonOk.Focus();
                    break;

                case "uxChangePasswordPage":
                    uxPasswordControlChange.ClearCredentials();
                    break;

                case "uxOptionsPage":
                    // Hack: Some times slider show move.
                    uxOptAutoLockSlider.Value = uxOptAutoLockSlider.Minimum;
                    // The stored interval must lie within 1 to 30, because a TrackBar throws on
                    // values outside its range.
                    uxOptAutoLockSlider.Value = UserProfile.Default.AutoLockInterval;
                    break;
            }
        }

        /// <summary>
        /// Undoes any tab change that SelectPage did not make, for example one made with the
        /// keyboard.
        /// </summary>
        private void uxTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (uxTabControl.SelectedTab != _selectedPage)
            {
                uxTabControl.SelectedTab = _selectedPage;
            }
        }

        /// <summary>
        /// Lets digits and control characters such as backspace through, and swallows anything else
        /// while showing a warning tooltip.
        /// </summary>
        private void OnlyNumericFormatInput(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar))
            {
                if (!Char.IsControl(e.KeyChar))
                {
                    e.Handled = true;

                    this.ShowInputValidNotification((Control)sender, Resources.WrongInputFormat, Resources.OnlyNumbersAreAllowed);
                }
            }
        }

        /// <summary>
        /// Shows the tooltip at the control's top-left corner for 1000 ms.
        /// </summary>
        private void ShowInputValidNotification(Control control, string caption, string message)
        {
            this.BadFormatTooltip.ToolTipTitle = caption;
            this.BadFormatTooltip.ToolTipIcon = ToolTipIcon.Warning;
            this.BadFormatTooltip.Show(message, control, new Point(0, 0), 1000);
        }

        #region Wizard events ========================================================================================

        /// <summary>
        /// Shared by the Next buttons on the welcome, create-password and settings pages; the
        /// current page name decides the step.
        /// </summary>
        private void OnNextClick(object sender, EventArgs e)
        {
            switch (_selectedPage.Name)
            {
                case "uxWelcomePage":
                    LoginState = ELoginState.CreatePassword;
                    break;

                case "uxCreatePasswordPage":
                    LoginState = ELoginState.PasswordSettings;
                    break;

                case "uxPasswordSettingsPage":
                    // create new secure storage
                    UserProfile.Default.PartialPassword = (byte[])StorageProvider.GeneratePartialPassword();
                    UserProfile.Default.AutoLockInterval = uxIntervalSlider.Value;

                    UserProfile.Store();
                    Settings.Default.Save();

                    StorageProvider.CreateStorage(OnStorageCreated, SecStorageProvider.StorageIndexFilePath, SecStorageProvider.StorageDataDirectory, uxPasswordControlCreate.NewPassword);
                    // Cleared again in OnStorageCreated, which moves to Initialized on success or
                    // shows the error message.
                    InProgress = true;
                    break;
            }
        }

        /// <summary>
        /// Steps back one wizard page; on any other page it does nothing.
        /// </summary>
        private void OnBackClick(object sender, EventArgs e)
        {
            switch (_selectedPage.Name)
            {
                case "uxCreatePasswordPage":
                    LoginState = ELoginState.Welcome;
                    break;

                case "uxPasswordSettingsPage":
                    LoginState = ELoginState.CreatePassword;
                    break;
            }
        }
        
        #endregion

        #region Unlock events ========================================================================================

        /// <summary>
        /// Sends the typed password to UnlockStorage, then disables the page until
        /// OnStorageInitialized or OnStorageLoggedIn reports back.
        /// </summary>
        private void uxButtonUnlock_Click(object sender, EventArgs e)
        {
            UnlockStorage(uxTextBoxPassword.Text);
            InProgress = true;
        }

        private void uxTextBoxPassword_TextChanged(object sender, EventArgs e)
        {
            // Keeps the button disabled while the blocker has the box disabled, as well as when
            // the box is empty.
            uxButtonUnlock.Enabled = this.uxTextBoxPassword.Enabled && this.uxTextBoxPassword.Text.Length > 0;
        }

        private void uxIntervalSlider_ValueChanged(object sender, EventArgs e)
        {
            uxIntervalLabel.Text = string.Format("{0} min", uxIntervalSlider.Value);
        }

        #endregion

        #region Storage handling =====================================================================================

        /// <summary>
        /// The first unlock of a session opens the index with InitStorage, and OnStorageInitialized
        /// then calls Login; later unlocks, in Initialized or Locked, call Login directly.
        /// </summary>
        public void UnlockStorage(string password)
        {
            if (LoginState == ELoginState.Initialized || LoginState == ELoginState.Locked)
                StorageProvider.Login(OnStorageLoggedIn, password);
            else
                StorageProvider.InitStorage(OnStorageInitialized, SecStorageProvider.StorageIndexFilePath, password);
        }

        /// <summary>
        /// The password box is cleared before logging out; OnStorageLoggedOut sets Locked on
        /// success.
        /// </summary>
        public void LockStorage()
        {
            uxTextBoxPassword.Clear();
            StorageProvider.Logout(OnStorageLoggedOut);
        }

        /// <summary>
        /// Applies a state: raises the event, runs the Locked cleanup, selects the page and sets
        /// the idle timer, then records the state in PreviousLoginState.
        /// </summary>
        private void ChangeLoginState(ELoginState loginState)
        {
            OnLoginStateChanged(new EventArgs());

            if (LoginState == ELoginState.Locked)
            {
                Browser.Instance.ClearBrowser();
                TempStorage.DeleteStorage();

                Browser.Instance.ClearClipboard();
            }

            switch (loginState)
            {
                case ELoginState.CreatePassword:
                    SelectPage(uxCreatePasswordPage);
                    break;

                case ELoginState.PasswordSettings:
                    SelectPage(uxPasswordSettingsPage);
                    break;

                case ELoginState.NotInitialized:
                case ELoginState.Initialized:
                case ELoginState.Locked:
                    // NotInitialized, Initialized and Locked all show the unlock page, and the
                    // idle timer is stopped because nothing is unlocked.
                    SelectPage(uxUnlockPage);
                    userActivityTimer.Enabled = false;

                    if (loginState == ELoginState.Initialized)
                        TempStorage = new CIxroToTempStorage(StorageProvider);
                    break;

                case ELoginState.Unlocked:
                    // The interval is in minutes and the threshold in milliseconds plus one
                    // second; 15 minutes gives 15 × 60 × 1000 + 1000 = 901000.
                    userActivityTimer.IdleThreshold = (((UserProfile.Default.AutoLockInterval * 60) * 1000) + 1000);
                    userActivityTimer.Enabled = true;
                    break;

                case ELoginState.Welcome:
                    // Clears the user profile data held in memory; DeleteStorage and the
                    // Terminated branch store the profile themselves.
                    UserProfile.Default.ClearUserData();
                    userActivityTimer.Enabled = false;
                    SelectPage(uxWelcomePage);
                    break;

                // No page change and the idle timer keeps its current setting.
                case ELoginState.ShowPage:
                    break;

                default:
                    // Reached for Unknown, which has no page of its own.
                    SelectPage(uxWelcomePage);
                    break;
            }

            PreviousLoginState = loginState;
        }

        /// <summary>
        /// Both Idle and Locked activity states lock the storage; Active does nothing.
        /// </summary>
        private void UserActivityStateChanged(UserActivityTimer.UserActivityState userActivityState)
        {
            if (userActivityState == UserActivityTimer.UserActivityState.Idle || userActivityState == UserActivityTimer.UserActivityState.Locked)
            {
                LockStorage();
            }
        }

        /// <summary>
        /// Re-enables the page, then updates the unlock page to match the blocker state: a
        /// countdown on the button when Locked, file removal when Terminated, and normal input when
        /// Unlocked.
        /// </summary>
        private void OnPwdBlockerStateChanged(object sender, PwdBlockerStateEventArgs e)
        {
            InProgress = false;

            if (e.State == EPasswordBlockerState.Locked)
            {
                // Locks of a minute or more show minutes and seconds. For example, 90 s shows
                // "Locked for 1m 30s", and 45 s shows "Locked for 45s".
                if (e.LockTimeSpan.TotalMinutes >= 1)
                {
                    uxLabelPasswordError.Text = "Password locked";
                    uxButtonUnlock.Text = string.Format("Locked for {0}m {1}s", (int)e.LockTimeSpan.TotalMinutes, e.LockTimeSpan.Seconds);
                }
                else
                {
                    uxLabelPasswordError.Text = "Password locked";
                    uxButtonUnlock.Text = string.Format("Locked for {0}s", e.LockTimeSpan.Seconds);
                }
            }
            else if (e.State == EPasswordBlockerState.Terminated)
            {
                // The profile, settings, index file and data directory are removed in this order.
                // The message is set first; a failed delete replaces it with the error.
                uxLabelPasswordError.Text = "Password terminated\r\nAll files have been deleted...";
                try
                {
                    UserProfile.Default.ClearUserData();
                    UserProfile.Store();
                    Settings.Default.Save();

                    File.Delete(SecStorageProvider.StorageIndexFilePath);
                    Directory.Delete(SecStorageProvider.StorageDataDirectory, true);
                }
                catch (Exception ex)
                {
                    uxLabelPasswordError.Text = string.Format("Password terminated\r\n{0}", ex.Message);
                }
            }

            // Password entry is possible only in the Unlocked blocker state, so Locked and
            // Terminated both leave the box and button disabled.
            bool unlocked = e.State == EPasswordBlockerState.Unlocked;
            uxTextBoxPassword.Enabled = unlocked;
            uxButtonUnlock.Enabled = unlocked && this.uxTextBoxPassword.Text.Length > 0;

            if (e.State == EPasswordBlockerState.Unlocked)
            {
                // Clears any lockout or wrong-password text and restores the button caption that
                // the Locked branch replaced.
                uxLabelPasswordError.Text = string.Empty;
                uxButtonUnlock.Text = "Unlock";

                uxTextBoxPassword.Focus();
            }
        }

        #endregion

        #region Create password ======================================================================================

        /// <summary>
        /// The Next button is enabled only for strength Good or better, and its colors show that:
        /// the first color when valid, grey otherwise.
        /// </summary>
        private void OnPwdStrengthResult(object sender, PasswordControl.PwdStrengths e)
        {
            bool isValidPassword = e >= PasswordControl.PwdStrengths.Good;

            uxCreatePwdNext.Enabled = isValidPassword;

            Color borderColor = isValidPassword ? Color.FromArgb(177, 53, 45) : Color.FromArgb(102, 102, 102);

            this.uxCreatePwdNext.MyBackColor = borderColor;
            this.uxCreatePwdNext.FlatAppearance.BorderColor = borderColor;

            this.uxCreatePwdNext.BorderDefault = borderColor;
            this.uxCreatePwdNext.BorderMouseOver = borderColor;
        }

        #endregion

        #region Change Password events ===============================================================================
        
        /// <summary>
        /// The page is selected first, and ShowPage then raises LoginStateChanged without switching
        /// the page or touching the idle timer.
        /// </summary>
        public void ChangePassword()
        {
            SelectPage(uxChangePasswordPage);
            LoginState = ELoginState.ShowPage;
        }

        private void uxChangePwdChangeButton_Click(object sender, EventArgs e)
        {
            // The old and new passwords are read before ClearCredentials wipes them;
            // OnStoragePasswordChanged reports the result on the message page.
            StorageProvider.ChangePassword(OnStoragePasswordChanged, uxPasswordControlChange.OldPassword, uxPasswordControlChange.NewPassword);
            uxPasswordControlChange.ClearCredentials();
            InProgress = true;
        }

        private void uxChangePwdCancelButton_Click(object sender, EventArgs e)
        {
            uxPasswordControlChange.ClearCredentials();
            // Going back to Unlocked restarts the idle timer with the stored interval.
            LoginState = LoginControl.ELoginState.Unlocked;
        }

        /// <summary>
        /// Same rule as OnPwdStrengthResult, applied to the Change button.
        /// </summary>
        private void OnPwdChangedStrengthResult(object sender, PasswordControl.PwdStrengths e)
        {

            bool isValidPassword = e >= PasswordControl.PwdStrengths.Good;

            uxChangePwdChangeButton.Enabled = isValidPassword;

            Color borderColor = isValidPassword ? Color.FromArgb(177, 53, 45) : Color.FromArgb(102, 102, 102);

            this.uxChangePwdChangeButton.MyBackColor = borderColor;
            this.uxChangePwdChangeButton.FlatAppearance.BorderColor = borderColor;

            this.uxChangePwdChangeButton.BorderDefault = borderColor;
            this.uxChangePwdChangeButton.BorderMouseOver = borderColor;
        }
        #endregion

        #region Options events

        /// <summary>
        /// Selects the options page without changing the page through the state, like
        /// ChangePassword.
        /// </summary>
        public void ShowOptions()
        {
            SelectPage(uxOptionsPage);
            LoginState = LoginControl.ELoginState.ShowPage;
        }

        /// <summary>
        /// Nothing changes unless the user answers Yes and the provider reports Success; then the
        /// profile is cleared and saved, a new provider replaces the old one, and the wizard
        /// restarts at Welcome.
        /// </summary>
        public void DeleteStorage()
        {
            if (MsgBox.Show(null, "This will delete IxroTo storage.\r\nAll data will be lost. Do You agree?", "Delete Storage", MsgBox.Buttons.YesNo, MsgBox.Icon.Question) == DialogResult.Yes)
            {
                if (StorageProvider.DeleteStorage() == EOperationResult.Success)
                {
                    UserProfile.Default.ClearUserData();
                    UserProfile.Store();
                    Settings.Default.Save();

                    this.StorageProvider = new SecStorageProvider();
                    LoginState = LoginControl.ELoginState.Welcome;
                }
            }
        }

        private void uxOptAutoLockSlider_ValueChanged(object sender, EventArgs e)
        {
            uxOptAutoLockLabel.Text = string.Format("{0} min", uxOptAutoLockSlider.Value);
        }

        private void uxOptChangePassword_Click(object sender, EventArgs e)
        {
            ChangePassword();
        }

        private void uxOptLockStorage_Click(object sender, EventArgs e)
        {
            LockStorage();
        }

        private void uxOptDeleteStorage_Click(object sender, EventArgs e)
        {
            DeleteStorage();
        }

        /// <summary>
        /// The new interval is saved before the state changes, so the Unlocked transition computes
        /// the idle threshold from the value just chosen.
        /// </summary>
        private void uxOptButtonOk_Click(object sender, EventArgs e)
        {
            UserProfile.Default.AutoLockInterval = uxOptAutoLockSlider.Value;
            UserProfile.Store();
            Settings.Default.Save();

            LoginState = LoginControl.ELoginState.Unlocked;
        }

        #endregion

        #region Message ==============================================================================================

        /// <summary>
        /// Records the message type and the covered page before switching pages, because SelectPage
        /// changes SelectedTab.
        /// </summary>
        void ShowMessage(string title, string message, EMessageType messageType)
        {
            _messageType = messageType;
            pageBeforeMessageBox = uxTabControl.SelectedTab;

            this.uxMessageBoxTitle.Text = title;
            this.uxMessageBoxText.Text = message;

            SelectPage(uxMessageBoxPage);
        }

        /// <summary>
        /// After a successful password change the session continues as Unlocked; after a failed one
        /// the state becomes Locked, which clears the browser and temporary storage and shows the
        /// unlock page.
        /// </summary>
        private void uxMsgButtonOk_Click(object sender, EventArgs e)
        {
            switch (_messageType)
            {
                case EMessageType.ChangePasswordSucessfull:
                    LoginState = ELoginState.Unlocked;
                    break;

                case EMessageType.ChangePasswordFailed:
                    LoginState = ELoginState.Locked;
                    break;

                default:
                    SelectPage(pageBeforeMessageBox);
                    break;
            }
        }

        #endregion

        #region Storage events =======================================================================================

        /// <summary>
        /// Success moves to Initialized, which shows the unlock page and creates TempStorage;
        /// failure stays on the current page behind an Unknown message.
        /// </summary>
        private void OnStorageCreated(object sender, OperationResultEventArgs e)
        {
            InProgress = false;

            if (e.Result == EOperationResult.Success)
            {
                LoginState = ELoginState.Initialized;
            }
            else
            {
                ShowMessage("Can't create secure storage.", StorageProvider.GetErrorMessage((int)e.Result), EMessageType.Unknown);
            }
        }

        /// <summary>
        /// On success the blocker is reset and Login is called with the password still in the box,
        /// then the state becomes Initialized; InProgress stays set until OnStorageLoggedIn.
        /// </summary>
        private void OnStorageInitialized(object sender, OperationResultEventArgs e)
        {
            if (e.Result == EOperationResult.Success)
            {
                // init pwd blocker for next session
                _pwdBlocker.GoodAttempt();

                // Login is started before the state changes to Initialized, and the box is still
                // filled here because only OnStorageLoggedIn clears it.
                StorageProvider.Login(OnStorageLoggedIn, this.uxTextBoxPassword.Text);
                LoginState = ELoginState.Initialized;
            }
            else
            {
                // Every failure counts as a bad attempt, but only a wrong password clears the box;
                // other errors go to the message page.
                _pwdBlocker.BadAttempt();
                if (e.Result == EOperationResult.ResultWrongPassword)
                {
                    uxTextBoxPassword.Clear();
                    // A terminated blocker has already shown whether the storage was deleted.
                    if (_pwdBlocker.State != EPasswordBlockerState.Terminated)
                        uxLabelPasswordError.Text = "Wrong password";
                }
                else
                {
                    this.ShowMessage("Can't unlock secure storage.", StorageProvider.GetErrorMessage((int)e.Result), EMessageType.Unknown);
                }
            }
        }

        /// <summary>
        /// Clears the password box for both outcomes, so a typed password is never kept after a
        /// login attempt.
        /// </summary>
        private void OnStorageLoggedIn(object sender, OperationResultEventArgs e)
        {
            InProgress = false;
            uxTextBoxPassword.Clear();

            if (e.Result == EOperationResult.Success)
            {
                // init pwd blocker for next session
                _pwdBlocker.GoodAttempt();

                // Entering Unlocked starts the idle timer with the stored auto-lock interval.
                LoginState = ELoginState.Unlocked;
            }
            else
            {
                _pwdBlocker.BadAttempt();
                if (e.Result == EOperationResult.ResultWrongPassword)
                {
                    uxTextBoxPassword.Clear();
                    // A terminated blocker has already shown whether the storage was deleted.
                    if (_pwdBlocker.State != EPasswordBlockerState.Terminated)
                        uxLabelPasswordError.Text = "Wrong password";
                }
                else
                {
                    this.ShowMessage("Can't unlock secure storage.", StorageProvider.GetErrorMessage((int)e.Result), EMessageType.Unknown);
                }
            }
        }

        /// <summary>
        /// A failed logout is reported only while the state is Unlocked; in any other state it is
        /// ignored.
        /// </summary>
        private void OnStorageLoggedOut(object sender, OperationResultEventArgs e)
        {
            if (e.Result == EOperationResult.Success)
            {
                LoginState = ELoginState.Locked;
            }
            else if (LoginState == ELoginState.Unlocked)
            {
                this.ShowMessage("Can't lock secure storage.", StorageProvider.GetErrorMessage((int)e.Result), EMessageType.Unknown);
            }
        }

        /// <summary>
        /// Both outcomes go through the message page, whose OK button then picks Unlocked or Locked
        /// from the message type.
        /// </summary>
        private void OnStoragePasswordChanged(object sender, OperationResultEventArgs e)
        {
            InProgress = false;
            if (e.Result == EOperationResult.Success)
            {
                ShowMessage("Change password", "Password has been successfuly changed.", EMessageType.ChangePasswordSucessfull);
            }
            else
            {
                ShowMessage("Change password", string.Format("Password change failed.\r\n{0}", StorageProvider.GetErrorMessage((int)e.Result)), EMessageType.ChangePasswordFailed);
            }
        }

        #endregion

        #endregion


        #endregion

        #region Component Designer generated code ====================================================================

        /// <summary>
        /// Disposes the designer container, which owns the tooltip created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the header, footer and tab control with its seven pages and wires every handler;
        /// the page names set here are the strings that HandleKeyDown, SelectPage, OnNextClick and
        /// OnBackClick switch on, so renaming a page means updating those cases.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoginControl));
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.uxPanelFooter = new System.Windows.Forms.Panel();
            this.uxLabelCopyright = new System.Windows.Forms.Label();
            this.uxLabelVersion = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.uxGetStartedButton = new Utils.MyButton();
            this.uxCreatePwdNext = new Utils.MyButton();
            this.uxPwdSettingsNext = new Utils.MyButton();
            this.uxButtonUnlock = new Utils.MyButton();
            this.uxMsgButtonOk = new Utils.MyButton();
            this.uxChangePwdChangeButton = new Utils.MyButton();
            this.uxChangePwdCancelButton = new Utils.MyButton();
            this.uxOptButtonOk = new Utils.MyButton();
            this.uxPanelHeader = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.LoadBackgroundWorker = new System.ComponentModel.BackgroundWorker();
            this.uxTabControl = new ScreenTabCntrl();
            this.uxWelcomePage = new System.Windows.Forms.TabPage();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.uxCreatePasswordPage = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.uxPasswordControlCreate = new PasswordControl();
            this.uxPasswordSettingsPage = new System.Windows.Forms.TabPage();
            this.label10 = new System.Windows.Forms.Label();
            this.uxIntervalSlider = new System.Windows.Forms.TrackBar();
            this.label7 = new System.Windows.Forms.Label();
            this.uxIntervalLabel = new System.Windows.Forms.Label();
            this.uxUnlockPage = new System.Windows.Forms.TabPage();
            this.uxLabelPasswordError = new System.Windows.Forms.Label();
            this.uxTextBoxPassword = new Utils.WatemarkTextBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.label11 = new System.Windows.Forms.Label();
            this.uxMessageBoxPage = new System.Windows.Forms.TabPage();
            this.uxMessageBoxTitle = new System.Windows.Forms.Label();
            this.uxMessageBoxText = new System.Windows.Forms.Label();
            this.uxChangePasswordPage = new System.Windows.Forms.TabPage();
            this.uxPasswordControlChange = new PasswordControl();
            this.label5 = new System.Windows.Forms.Label();
            this.uxOptionsPage = new System.Windows.Forms.TabPage();
            this.uxOptDeleteStorage = new System.Windows.Forms.Label();
            this.uxOptLockStorage = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.uxOptChangePassword = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.uxOptAutoLockLabel = new System.Windows.Forms.Label();
            this.uxOptAutoLockSlider = new System.Windows.Forms.TrackBar();
            this.label12 = new System.Windows.Forms.Label();
            this.userActivityTimer = new UserActivityTimer();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            this.uxPanelFooter.SuspendLayout();
            this.uxPanelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.uxTabControl.SuspendLayout();
            this.uxWelcomePage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            this.uxCreatePasswordPage.SuspendLayout();
            this.uxPasswordSettingsPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uxIntervalSlider)).BeginInit();
            this.uxUnlockPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            this.uxMessageBoxPage.SuspendLayout();
            this.uxChangePasswordPage.SuspendLayout();
            this.uxOptionsPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uxOptAutoLockSlider)).BeginInit();
            this.SuspendLayout();
            // 
            // panel7
            // 
            resources.ApplyResources(this.panel7, "panel7");
            this.panel7.BackColor = System.Drawing.Color.FromArgb(209, 209, 209);
            this.panel7.Name = "panel7";
            // 
            // panel8
            // 
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.BackColor = System.Drawing.Color.FromArgb(159, 0, 0);
            this.panel8.Name = "panel8";
            // 
            // pictureBox6
            // 
            resources.ApplyResources(this.pictureBox6, "pictureBox6");
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.TabStop = false;
            // 
            // uxPanelFooter
            // 
            this.uxPanelFooter.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            resources.ApplyResources(this.uxPanelFooter, "uxPanelFooter");
            this.uxPanelFooter.Controls.Add(this.uxLabelCopyright);
            this.uxPanelFooter.Controls.Add(this.uxLabelVersion);
            this.uxPanelFooter.Name = "uxPanelFooter";
            // 
            // uxLabelCopyright
            // 
            resources.ApplyResources(this.uxLabelCopyright, "uxLabelCopyright");
            this.uxLabelCopyright.BackColor = System.Drawing.Color.Transparent;
            this.uxLabelCopyright.ForeColor = System.Drawing.Color.Gray;
            this.uxLabelCopyright.Name = "uxLabelCopyright";
            // 
            // uxLabelVersion
            // 
            resources.ApplyResources(this.uxLabelVersion, "uxLabelVersion");
            this.uxLabelVersion.BackColor = System.Drawing.Color.Transparent;
            this.uxLabelVersion.ForeColor = System.Drawing.Color.Gainsboro;
            this.uxLabelVersion.Name = "uxLabelVersion";
            // 
            // uxGetStartedButton
            // 
            resources.ApplyResources(this.uxGetStartedButton, "uxGetStartedButton");
            this.uxGetStartedButton.BackColor = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxGetStartedButton.BorderDefault = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxGetStartedButton.BorderMouseOver = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxGetStartedButton.BorderPushed = System.Drawing.Color.White;
            this.uxGetStartedButton.Curvature = 0;
            this.uxGetStartedButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxGetStartedButton.ForeColor = System.Drawing.Color.White;
            this.uxGetStartedButton.ImageDisabled = null;
            this.uxGetStartedButton.ImageIdle = null;
            this.uxGetStartedButton.ImageOver = null;
            this.uxGetStartedButton.ImagePushed = null;
            this.uxGetStartedButton.MyBackColor = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxGetStartedButton.MyForeColor = System.Drawing.Color.White;
            this.uxGetStartedButton.Name = "uxGetStartedButton";
            this.uxGetStartedButton.PushToggle = false;
            this.toolTip1.SetToolTip(this.uxGetStartedButton, resources.GetString("uxGetStartedButton.ToolTip"));
            this.uxGetStartedButton.UseVisualStyleBackColor = false;
            this.uxGetStartedButton.Click += new System.EventHandler(this.OnNextClick);
            // 
            // uxCreatePwdNext
            // 
            resources.ApplyResources(this.uxCreatePwdNext, "uxCreatePwdNext");
            this.uxCreatePwdNext.BackColor = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxCreatePwdNext.BorderDefault = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxCreatePwdNext.BorderMouseOver = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxCreatePwdNext.BorderPushed = System.Drawing.Color.White;
            this.uxCreatePwdNext.Curvature = 0;
            this.uxCreatePwdNext.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxCreatePwdNext.ForeColor = System.Drawing.Color.White;
            this.uxCreatePwdNext.ImageDisabled = null;
            this.uxCreatePwdNext.ImageIdle = null;
            this.uxCreatePwdNext.ImageOver = null;
            this.uxCreatePwdNext.ImagePushed = null;
            this.uxCreatePwdNext.MyBackColor = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxCreatePwdNext.MyForeColor = System.Drawing.Color.White;
            this.uxCreatePwdNext.Name = "uxCreatePwdNext";
            this.uxCreatePwdNext.PushToggle = false;
            this.toolTip1.SetToolTip(this.uxCreatePwdNext, resources.GetString("uxCreatePwdNext.ToolTip"));
            this.uxCreatePwdNext.UseVisualStyleBackColor = false;
            this.uxCreatePwdNext.Click += new System.EventHandler(this.OnNextClick);
            // 
            // uxPwdSettingsNext
            // 
            resources.ApplyResources(this.uxPwdSettingsNext, "uxPwdSettingsNext");
            this.uxPwdSettingsNext.BackColor = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxPwdSettingsNext.BorderDefault = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxPwdSettingsNext.BorderMouseOver = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxPwdSettingsNext.BorderPushed = System.Drawing.Color.White;
            this.uxPwdSettingsNext.Curvature = 0;
            this.uxPwdSettingsNext.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxPwdSettingsNext.ForeColor = System.Drawing.Color.White;
            this.uxPwdSettingsNext.ImageDisabled = null;
            this.uxPwdSettingsNext.ImageIdle = null;
            this.uxPwdSettingsNext.ImageOver = null;
            this.uxPwdSettingsNext.ImagePushed = null;
            this.uxPwdSettingsNext.MyBackColor = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxPwdSettingsNext.MyForeColor = System.Drawing.Color.White;
            this.uxPwdSettingsNext.Name = "uxPwdSettingsNext";
            this.uxPwdSettingsNext.PushToggle = false;
            this.toolTip1.SetToolTip(this.uxPwdSettingsNext, resources.GetString("uxPwdSettingsNext.ToolTip"));
            this.uxPwdSettingsNext.UseVisualStyleBackColor = false;
            this.uxPwdSettingsNext.Click += new System.EventHandler(this.OnNextClick);
            // 
            // uxButtonUnlock
            // 
            resources.ApplyResources(this.uxButtonUnlock, "uxButtonUnlock");
            this.uxButtonUnlock.BackColor = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxButtonUnlock.BorderDefault = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxButtonUnlock.BorderMouseOver = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxButtonUnlock.BorderPushed = System.Drawing.Color.White;
            this.uxButtonUnlock.Curvature = 0;
            this.uxButtonUnlock.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxButtonUnlock.ForeColor = System.Drawing.Color.White;
            this.uxButtonUnlock.ImageDisabled = null;
            this.uxButtonUnlock.ImageIdle = null;
            this.uxButtonUnlock.ImageOver = null;
            this.uxButtonUnlock.ImagePushed = null;
            this.uxButtonUnlock.MyBackColor = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxButtonUnlock.MyForeColor = System.Drawing.Color.White;
            this.uxButtonUnlock.Name = "uxButtonUnlock";
            this.uxButtonUnlock.PushToggle = false;
            this.toolTip1.SetToolTip(this.uxButtonUnlock, resources.GetString("uxButtonUnlock.ToolTip"));
            this.uxButtonUnlock.UseVisualStyleBackColor = false;
            this.uxButtonUnlock.Click += new System.EventHandler(this.uxButtonUnlock_Click);
            // 
            // uxMsgButtonOk
            // 
            resources.ApplyResources(this.uxMsgButtonOk, "uxMsgButtonOk");
            this.uxMsgButtonOk.BackColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.uxMsgButtonOk.BorderDefault = System.Drawing.Color.FromArgb(102, 102, 102);
            this.uxMsgButtonOk.BorderMouseOver = System.Drawing.Color.FromArgb(102, 102, 102);
            this.uxMsgButtonOk.BorderPushed = System.Drawing.Color.White;
            this.uxMsgButtonOk.Curvature = 0;
            this.uxMsgButtonOk.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.uxMsgButtonOk.ForeColor = System.Drawing.Color.White;
            this.uxMsgButtonOk.ImageDisabled = null;
            this.uxMsgButtonOk.ImageIdle = null;
            this.uxMsgButtonOk.ImageOver = null;
            this.uxMsgButtonOk.ImagePushed = null;
            this.uxMsgButtonOk.MyBackColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.uxMsgButtonOk.MyForeColor = System.Drawing.Color.White;
            this.uxMsgButtonOk.Name = "uxMsgButtonOk";
            this.uxMsgButtonOk.PushToggle = false;
            this.toolTip1.SetToolTip(this.uxMsgButtonOk, resources.GetString("uxMsgButtonOk.ToolTip"));
            this.uxMsgButtonOk.UseVisualStyleBackColor = false;
            this.uxMsgButtonOk.Click += new System.EventHandler(this.uxMsgButtonOk_Click);
            // 
            // uxChangePwdChangeButton
            // 
            resources.ApplyResources(this.uxChangePwdChangeButton, "uxChangePwdChangeButton");
            this.uxChangePwdChangeButton.BackColor = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxChangePwdChangeButton.BorderDefault = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxChangePwdChangeButton.BorderMouseOver = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxChangePwdChangeButton.BorderPushed = System.Drawing.Color.White;
            this.uxChangePwdChangeButton.Curvature = 0;
            this.uxChangePwdChangeButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxChangePwdChangeButton.ForeColor = System.Drawing.Color.White;
            this.uxChangePwdChangeButton.ImageDisabled = null;
            this.uxChangePwdChangeButton.ImageIdle = null;
            this.uxChangePwdChangeButton.ImageOver = null;
            this.uxChangePwdChangeButton.ImagePushed = null;
            this.uxChangePwdChangeButton.MyBackColor = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxChangePwdChangeButton.MyForeColor = System.Drawing.Color.White;
            this.uxChangePwdChangeButton.Name = "uxChangePwdChangeButton";
            this.uxChangePwdChangeButton.PushToggle = false;
            this.toolTip1.SetToolTip(this.uxChangePwdChangeButton, resources.GetString("uxChangePwdChangeButton.ToolTip"));
            this.uxChangePwdChangeButton.UseVisualStyleBackColor = false;
            this.uxChangePwdChangeButton.Click += new System.EventHandler(this.uxChangePwdChangeButton_Click);
            // 
            // uxChangePwdCancelButton
            // 
            resources.ApplyResources(this.uxChangePwdCancelButton, "uxChangePwdCancelButton");
            this.uxChangePwdCancelButton.BackColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.uxChangePwdCancelButton.BorderDefault = System.Drawing.Color.FromArgb(102, 102, 102);
            this.uxChangePwdCancelButton.BorderMouseOver = System.Drawing.Color.FromArgb(102, 102, 102);
            this.uxChangePwdCancelButton.BorderPushed = System.Drawing.Color.White;
            this.uxChangePwdCancelButton.Curvature = 0;
            this.uxChangePwdCancelButton.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.uxChangePwdCancelButton.ForeColor = System.Drawing.Color.White;
            this.uxChangePwdCancelButton.ImageDisabled = null;
            this.uxChangePwdCancelButton.ImageIdle = null;
            this.uxChangePwdCancelButton.ImageOver = null;
            this.uxChangePwdCancelButton.ImagePushed = null;
            this.uxChangePwdCancelButton.MyBackColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.uxChangePwdCancelButton.MyForeColor = System.Drawing.Color.White;
            this.uxChangePwdCancelButton.Name = "uxChangePwdCancelButton";
            this.uxChangePwdCancelButton.PushToggle = false;
            this.toolTip1.SetToolTip(this.uxChangePwdCancelButton, resources.GetString("uxChangePwdCancelButton.ToolTip"));
            this.uxChangePwdCancelButton.UseVisualStyleBackColor = false;
            this.uxChangePwdCancelButton.Click += new System.EventHandler(this.uxChangePwdCancelButton_Click);
            // 
            // uxOptButtonOk
            // 
            resources.ApplyResources(this.uxOptButtonOk, "uxOptButtonOk");
            this.uxOptButtonOk.BackColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.uxOptButtonOk.BorderDefault = System.Drawing.Color.FromArgb(102, 102, 102);
            this.uxOptButtonOk.BorderMouseOver = System.Drawing.Color.FromArgb(102, 102, 102);
            this.uxOptButtonOk.BorderPushed = System.Drawing.Color.White;
            this.uxOptButtonOk.Curvature = 0;
            this.uxOptButtonOk.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.uxOptButtonOk.ForeColor = System.Drawing.Color.White;
            this.uxOptButtonOk.ImageDisabled = null;
            this.uxOptButtonOk.ImageIdle = null;
            this.uxOptButtonOk.ImageOver = null;
            this.uxOptButtonOk.ImagePushed = null;
            this.uxOptButtonOk.MyBackColor = System.Drawing.Color.FromArgb(102, 102, 102);
            this.uxOptButtonOk.MyForeColor = System.Drawing.Color.White;
            this.uxOptButtonOk.Name = "uxOptButtonOk";
            this.uxOptButtonOk.PushToggle = false;
            this.toolTip1.SetToolTip(this.uxOptButtonOk, resources.GetString("uxOptButtonOk.ToolTip"));
            this.uxOptButtonOk.UseVisualStyleBackColor = false;
            this.uxOptButtonOk.Click += new System.EventHandler(this.uxOptButtonOk_Click);
            // 
            // uxPanelHeader
            // 
            this.uxPanelHeader.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            resources.ApplyResources(this.uxPanelHeader, "uxPanelHeader");
            this.uxPanelHeader.Controls.Add(this.pictureBox2);
            this.uxPanelHeader.Name = "uxPanelHeader";
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.BackgroundImage = global::TorlaTor.Properties.Resources.ic_ixroto_logo;
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // uxTabControl
            // 
            resources.ApplyResources(this.uxTabControl, "uxTabControl");
            this.uxTabControl.Controls.Add(this.uxWelcomePage);
            this.uxTabControl.Controls.Add(this.uxCreatePasswordPage);
            this.uxTabControl.Controls.Add(this.uxPasswordSettingsPage);
            this.uxTabControl.Controls.Add(this.uxUnlockPage);
            this.uxTabControl.Controls.Add(this.uxMessageBoxPage);
            this.uxTabControl.Controls.Add(this.uxChangePasswordPage);
            this.uxTabControl.Controls.Add(this.uxOptionsPage);
            this.uxTabControl.Name = "uxTabControl";
            this.uxTabControl.SelectedIndex = 0;
            this.uxTabControl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.uxTabControl.TabStop = false;
            this.uxTabControl.SelectedIndexChanged += new System.EventHandler(this.uxTabControl_SelectedIndexChanged);
            // 
            // uxWelcomePage
            // 
            this.uxWelcomePage.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            resources.ApplyResources(this.uxWelcomePage, "uxWelcomePage");
            this.uxWelcomePage.Controls.Add(this.pictureBox4);
            this.uxWelcomePage.Controls.Add(this.label6);
            this.uxWelcomePage.Controls.Add(this.label9);
            this.uxWelcomePage.Controls.Add(this.label8);
            this.uxWelcomePage.Controls.Add(this.uxGetStartedButton);
            this.uxWelcomePage.Name = "uxWelcomePage";
            // 
            // pictureBox4
            // 
            resources.ApplyResources(this.pictureBox4, "pictureBox4");
            this.pictureBox4.BackgroundImage = global::TorlaTor.Properties.Resources.safe_watermark;
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.TabStop = false;
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.ForeColor = System.Drawing.Color.DarkGray;
            this.label6.Name = "label6";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.ForeColor = System.Drawing.Color.DarkGray;
            this.label9.Name = "label9";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.ForeColor = System.Drawing.Color.DarkGray;
            this.label8.Name = "label8";
            // 
            // uxCreatePasswordPage
            // 
            this.uxCreatePasswordPage.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            resources.ApplyResources(this.uxCreatePasswordPage, "uxCreatePasswordPage");
            this.uxCreatePasswordPage.Controls.Add(this.label1);
            this.uxCreatePasswordPage.Controls.Add(this.uxPasswordControlCreate);
            this.uxCreatePasswordPage.Controls.Add(this.uxCreatePwdNext);
            this.uxCreatePasswordPage.Name = "uxCreatePasswordPage";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.ForeColor = System.Drawing.Color.DarkGray;
            this.label1.Name = "label1";
            // 
            // uxPasswordControlCreate
            // 
            resources.ApplyResources(this.uxPasswordControlCreate, "uxPasswordControlCreate");
            this.uxPasswordControlCreate.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            this.uxPasswordControlCreate.MinimumChars = 0;
            this.uxPasswordControlCreate.MinimumScore = 7;
            this.uxPasswordControlCreate.Name = "uxPasswordControlCreate";
            this.uxPasswordControlCreate.PasswordControlType = PasswordControl.PasswordControlTypes.SetPassword;
            this.uxPasswordControlCreate.PwdScore = 0;
            this.uxPasswordControlCreate.PwdStrength = PasswordControl.PwdStrengths.None;
            this.uxPasswordControlCreate.ShowAttackTime = false;
            this.uxPasswordControlCreate.PwdStrengthResult += new System.EventHandler<PasswordControl.PwdStrengths>(this.OnPwdStrengthResult);
            this.uxPasswordControlCreate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyDown);
            // 
            // uxPasswordSettingsPage
            // 
            this.uxPasswordSettingsPage.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            resources.ApplyResources(this.uxPasswordSettingsPage, "uxPasswordSettingsPage");
            this.uxPasswordSettingsPage.Controls.Add(this.label10);
            this.uxPasswordSettingsPage.Controls.Add(this.uxIntervalSlider);
            this.uxPasswordSettingsPage.Controls.Add(this.uxPwdSettingsNext);
            this.uxPasswordSettingsPage.Controls.Add(this.label7);
            this.uxPasswordSettingsPage.Controls.Add(this.uxIntervalLabel);
            this.uxPasswordSettingsPage.Name = "uxPasswordSettingsPage";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.ForeColor = System.Drawing.Color.DarkGray;
            this.label10.Name = "label10";
            // 
            // uxIntervalSlider
            // 
            resources.ApplyResources(this.uxIntervalSlider, "uxIntervalSlider");
            this.uxIntervalSlider.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            this.uxIntervalSlider.Maximum = 30;
            this.uxIntervalSlider.Minimum = 1;
            this.uxIntervalSlider.Name = "uxIntervalSlider";
            this.uxIntervalSlider.TickFrequency = 6553;
            this.uxIntervalSlider.TickStyle = System.Windows.Forms.TickStyle.None;
            this.uxIntervalSlider.Value = 1;
            this.uxIntervalSlider.ValueChanged += new System.EventHandler(this.uxIntervalSlider_ValueChanged);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.ForeColor = System.Drawing.Color.DarkGray;
            this.label7.Name = "label7";
            // 
            // uxIntervalLabel
            // 
            resources.ApplyResources(this.uxIntervalLabel, "uxIntervalLabel");
            this.uxIntervalLabel.ForeColor = System.Drawing.Color.White;
            this.uxIntervalLabel.Name = "uxIntervalLabel";
            // 
            // uxUnlockPage
            // 
            this.uxUnlockPage.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            resources.ApplyResources(this.uxUnlockPage, "uxUnlockPage");
            this.uxUnlockPage.Controls.Add(this.uxButtonUnlock);
            this.uxUnlockPage.Controls.Add(this.uxLabelPasswordError);
            this.uxUnlockPage.Controls.Add(this.uxTextBoxPassword);
            this.uxUnlockPage.Controls.Add(this.pictureBox5);
            this.uxUnlockPage.Controls.Add(this.label11);
            this.uxUnlockPage.Name = "uxUnlockPage";
            // 
            // uxLabelPasswordError
            // 
            resources.ApplyResources(this.uxLabelPasswordError, "uxLabelPasswordError");
            this.uxLabelPasswordError.ForeColor = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxLabelPasswordError.Name = "uxLabelPasswordError";
            // 
            // uxTextBoxPassword
            // 
            resources.ApplyResources(this.uxTextBoxPassword, "uxTextBoxPassword");
            this.uxTextBoxPassword.AutoGrow = false;
            this.uxTextBoxPassword.AutoSizeProperty = false;
            this.uxTextBoxPassword.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            this.uxTextBoxPassword.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.uxTextBoxPassword.ForeColor = System.Drawing.Color.White;
            this.uxTextBoxPassword.LineColor = System.Drawing.Color.DarkGray;
            this.uxTextBoxPassword.LineColorFocused = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxTextBoxPassword.MaxLines = 0;
            this.uxTextBoxPassword.Name = "uxTextBoxPassword";
            this.uxTextBoxPassword.NumberLines = 0;
            this.uxTextBoxPassword.WaterMarkActiveForeColor = System.Drawing.Color.DarkGray;
            this.uxTextBoxPassword.WaterMarkFont = new System.Drawing.Font("Segoe UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            this.uxTextBoxPassword.WaterMarkForeColor = System.Drawing.Color.DarkGray;
            this.uxTextBoxPassword.TextChanged += new System.EventHandler(this.uxTextBoxPassword_TextChanged);
            this.uxTextBoxPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyDown);
            // 
            // pictureBox5
            // 
            resources.ApplyResources(this.pictureBox5, "pictureBox5");
            this.pictureBox5.BackgroundImage = global::TorlaTor.Properties.Resources.safe_watermark;
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.TabStop = false;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.ForeColor = System.Drawing.Color.DarkGray;
            this.label11.Name = "label11";
            // 
            // uxMessageBoxPage
            // 
            this.uxMessageBoxPage.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            resources.ApplyResources(this.uxMessageBoxPage, "uxMessageBoxPage");
            this.uxMessageBoxPage.Controls.Add(this.uxMessageBoxTitle);
            this.uxMessageBoxPage.Controls.Add(this.uxMessageBoxText);
            this.uxMessageBoxPage.Controls.Add(this.uxMsgButtonOk);
            this.uxMessageBoxPage.Name = "uxMessageBoxPage";
            // 
            // uxMessageBoxTitle
            // 
            resources.ApplyResources(this.uxMessageBoxTitle, "uxMessageBoxTitle");
            this.uxMessageBoxTitle.ForeColor = System.Drawing.Color.DarkGray;
            this.uxMessageBoxTitle.Name = "uxMessageBoxTitle";
            // 
            // uxMessageBoxText
            // 
            resources.ApplyResources(this.uxMessageBoxText, "uxMessageBoxText");
            this.uxMessageBoxText.ForeColor = System.Drawing.Color.White;
            this.uxMessageBoxText.Name = "uxMessageBoxText";
            // 
            // uxChangePasswordPage
            // 
            this.uxChangePasswordPage.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            resources.ApplyResources(this.uxChangePasswordPage, "uxChangePasswordPage");
            this.uxChangePasswordPage.Controls.Add(this.uxPasswordControlChange);
            this.uxChangePasswordPage.Controls.Add(this.label5);
            this.uxChangePasswordPage.Controls.Add(this.uxChangePwdCancelButton);
            this.uxChangePasswordPage.Controls.Add(this.uxChangePwdChangeButton);
            this.uxChangePasswordPage.Name = "uxChangePasswordPage";
            // 
            // uxPasswordControlChange
            // 
            resources.ApplyResources(this.uxPasswordControlChange, "uxPasswordControlChange");
            this.uxPasswordControlChange.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            this.uxPasswordControlChange.MinimumChars = 0;
            this.uxPasswordControlChange.MinimumScore = 7;
            this.uxPasswordControlChange.Name = "uxPasswordControlChange";
            this.uxPasswordControlChange.PasswordControlType = PasswordControl.PasswordControlTypes.ChangePassword;
            this.uxPasswordControlChange.PwdScore = 0;
            this.uxPasswordControlChange.PwdStrength = PasswordControl.PwdStrengths.None;
            this.uxPasswordControlChange.ShowAttackTime = false;
            this.uxPasswordControlChange.PwdStrengthResult += new System.EventHandler<PasswordControl.PwdStrengths>(this.OnPwdChangedStrengthResult);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.ForeColor = System.Drawing.Color.DarkGray;
            this.label5.Name = "label5";
            // 
            // uxOptionsPage
            // 
            this.uxOptionsPage.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            resources.ApplyResources(this.uxOptionsPage, "uxOptionsPage");
            this.uxOptionsPage.Controls.Add(this.uxOptDeleteStorage);
            this.uxOptionsPage.Controls.Add(this.uxOptLockStorage);
            this.uxOptionsPage.Controls.Add(this.label3);
            this.uxOptionsPage.Controls.Add(this.label4);
            this.uxOptionsPage.Controls.Add(this.uxOptChangePassword);
            this.uxOptionsPage.Controls.Add(this.label2);
            this.uxOptionsPage.Controls.Add(this.uxOptAutoLockLabel);
            this.uxOptionsPage.Controls.Add(this.uxOptAutoLockSlider);
            this.uxOptionsPage.Controls.Add(this.uxOptButtonOk);
            this.uxOptionsPage.Controls.Add(this.label12);
            this.uxOptionsPage.Name = "uxOptionsPage";
            // 
            // uxOptDeleteStorage
            // 
            resources.ApplyResources(this.uxOptDeleteStorage, "uxOptDeleteStorage");
            this.uxOptDeleteStorage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.uxOptDeleteStorage.ForeColor = System.Drawing.Color.FromArgb(177, 53, 45);
            this.uxOptDeleteStorage.Name = "uxOptDeleteStorage";
            this.uxOptDeleteStorage.Click += new System.EventHandler(this.uxOptDeleteStorage_Click);
            // 
            // uxOptLockStorage
            // 
            resources.ApplyResources(this.uxOptLockStorage, "uxOptLockStorage");
            this.uxOptLockStorage.Cursor = System.Windows.Forms.Cursors.Hand;
            this.uxOptLockStorage.ForeColor = System.Drawing.Color.White;
            this.uxOptLockStorage.Name = "uxOptLockStorage";
            this.uxOptLockStorage.Click += new System.EventHandler(this.uxOptLockStorage_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.ForeColor = System.Drawing.Color.Silver;
            this.label3.Image = global::TorlaTor.Properties.Resources.ic_options_line;
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Cursor = System.Windows.Forms.Cursors.Default;
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Name = "label4";
            // 
            // uxOptChangePassword
            // 
            resources.ApplyResources(this.uxOptChangePassword, "uxOptChangePassword");
            this.uxOptChangePassword.Cursor = System.Windows.Forms.Cursors.Hand;
            this.uxOptChangePassword.ForeColor = System.Drawing.Color.White;
            this.uxOptChangePassword.Name = "uxOptChangePassword";
            this.uxOptChangePassword.Click += new System.EventHandler(this.uxOptChangePassword_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.ForeColor = System.Drawing.Color.Silver;
            this.label2.Image = global::TorlaTor.Properties.Resources.ic_options_line;
            this.label2.Name = "label2";
            // 
            // uxOptAutoLockLabel
            // 
            resources.ApplyResources(this.uxOptAutoLockLabel, "uxOptAutoLockLabel");
            this.uxOptAutoLockLabel.ForeColor = System.Drawing.Color.White;
            this.uxOptAutoLockLabel.Name = "uxOptAutoLockLabel";
            // 
            // uxOptAutoLockSlider
            // 
            resources.ApplyResources(this.uxOptAutoLockSlider, "uxOptAutoLockSlider");
            this.uxOptAutoLockSlider.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            this.uxOptAutoLockSlider.Maximum = 30;
            this.uxOptAutoLockSlider.Minimum = 1;
            this.uxOptAutoLockSlider.Name = "uxOptAutoLockSlider";
            this.uxOptAutoLockSlider.TickFrequency = 6553;
            this.uxOptAutoLockSlider.TickStyle = System.Windows.Forms.TickStyle.None;
            this.uxOptAutoLockSlider.Value = 1;
            this.uxOptAutoLockSlider.ValueChanged += new System.EventHandler(this.uxOptAutoLockSlider_ValueChanged);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.ForeColor = System.Drawing.Color.DarkGray;
            this.label12.Name = "label12";
            // 
            // userActivityTimer
            // 
            this.userActivityTimer.IdleThreshold = 900000L;
            this.userActivityTimer.SynchronizingObject = this;
            this.userActivityTimer.UserActivityStateChanged += new UserActivityTimer.UserActivityStatusEventHandler(this.UserActivityStateChanged);
            // 
            // LoginControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(20, 20, 20);
            this.Controls.Add(this.uxTabControl);
            this.Controls.Add(this.uxPanelHeader);
            this.Controls.Add(this.uxPanelFooter);
            this.Name = "LoginControl";
            this.Load += new System.EventHandler(this.LoginControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            this.uxPanelFooter.ResumeLayout(false);
            this.uxPanelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.uxTabControl.ResumeLayout(false);
            this.uxWelcomePage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            this.uxCreatePasswordPage.ResumeLayout(false);
            this.uxPasswordSettingsPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.uxIntervalSlider)).EndInit();
            this.uxUnlockPage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            this.uxMessageBoxPage.ResumeLayout(false);
            this.uxChangePasswordPage.ResumeLayout(false);
            this.uxOptionsPage.ResumeLayout(false);
            this.uxOptionsPage.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uxOptAutoLockSlider)).EndInit();
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.PictureBox pictureBox6;
        /// <summary>
        /// All wizard pages live in this one tab control, and the visible page is always set
        /// through SelectPage.
        /// </summary>
        private ScreenTabCntrl uxTabControl;
        private System.Windows.Forms.TabPage uxUnlockPage;
        private System.Windows.Forms.Panel uxPanelFooter;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.ComponentModel.BackgroundWorker LoadBackgroundWorker;
        private System.Windows.Forms.Panel uxPanelHeader;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.TabPage uxWelcomePage;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TabPage uxCreatePasswordPage;
        private System.Windows.Forms.TabPage uxPasswordSettingsPage;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label uxIntervalLabel;
        private System.Windows.Forms.TabPage uxMessageBoxPage;
        private System.Windows.Forms.Label uxMessageBoxText;
        private System.Windows.Forms.TabPage uxChangePasswordPage;
        private System.Windows.Forms.Label uxLabelPasswordError;
        private System.Windows.Forms.TabPage uxOptionsPage;
        /// <summary>
        /// Starts with a 900000 ms threshold from InitializeComponent until the Unlocked state sets
        /// it from the profile.
        /// </summary>
        private UserActivityTimer userActivityTimer;
        private System.Windows.Forms.Label uxLabelCopyright;
        private System.Windows.Forms.Label uxLabelVersion;
        private Utils.MyButton uxGetStartedButton;
        private System.Windows.Forms.PictureBox pictureBox4;
        private Utils.MyButton uxCreatePwdNext;
        /// <summary>
        /// Set up with a minimum score of 7, and its strength result enables the create-password
        /// Next button.
        /// </summary>
        private PasswordControl uxPasswordControlCreate;
        private System.Windows.Forms.Label label1;
        private Utils.MyButton uxPwdSettingsNext;
        /// <summary>
        /// Ranges from 1 to 30 minutes; its value becomes AutoLockInterval when the storage is
        /// created.
        /// </summary>
        private System.Windows.Forms.TrackBar uxIntervalSlider;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.Label label11;
        private Utils.WatemarkTextBox uxTextBoxPassword;
        private Utils.MyButton uxButtonUnlock;
        private Utils.MyButton uxMsgButtonOk;
        private System.Windows.Forms.Label uxMessageBoxTitle;
        private Utils.MyButton uxChangePwdChangeButton;
        private Utils.MyButton uxChangePwdCancelButton;
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// Holds the old and new passwords for a change, and its strength result enables the Change
        /// button.
        /// </summary>
        private PasswordControl uxPasswordControlChange;
        private System.Windows.Forms.Label label12;
        private Utils.MyButton uxOptButtonOk;
        /// <summary>
        /// Same 1 to 30 range as uxIntervalSlider; SelectPage loads it from the profile and the OK
        /// button saves it back.
        /// </summary>
        private System.Windows.Forms.TrackBar uxOptAutoLockSlider;
        private System.Windows.Forms.Label uxOptAutoLockLabel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label uxOptChangePassword;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label uxOptLockStorage;
        private System.Windows.Forms.Label uxOptDeleteStorage;

        #endregion

    }
}

/*
 * Collects an old password, a new password and its confirmation in a WinForms user control, rates
 * the new one with zxcvbn and reports a PwdStrengths value through the PwdStrengthResult event.
 * Each text change in the three boxes goes to OnPasswordTextChanged, which re-estimates when the
 * new or old box changed and then validates. EstimatePasswordQuality writes its policy verdict
 * into uxLabelPolicyError, and ValidateInputs fails whenever that label or uxLabelConfirmError
 * holds any text. Those labels are the state the two methods share, so the estimate has to run
 * first. The estimator panel is shown on entering or typing in the new-password box and hidden on
 * leaving it.
 */
namespace TorlaTor
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using TorlaTor.Properties;
    using Utils;
    using Zxcvbn;

    /// <summary>
    /// User control for setting or changing a password.
    /// </summary>
    public class PasswordControl : UserControl
    {
        private PasswordControlTypes _passwordControlType;

        private IContainer components;
        private WatemarkTextBox uxConfirmNewPassword;
        private WatemarkTextBox uxOldPassword;
        private Label uxLabelStrength;
        private Label label1;
        private Label uxLabelSuggestion;
        private Label uxLabelWarning;
        private Label uxLabelDescription;
        private WatemarkTextBox uxNewPassword;
        /// <summary>
        /// Its Maximum is 11, matching the cap EstimatePasswordQuality puts on PwdScore before
        /// assigning the bar's Value.
        /// </summary>
        private ProgressBarEx uxProgresBarScore;
        private Panel uxPanelSuggestions;
        /// <summary>
        /// Holds a mismatch message, a single space for an unfinished but matching confirmation, or
        /// nothing; only the empty case lets validation pass.
        /// </summary>
        private Label uxLabelConfirmError;
        /// <summary>
        /// Written only by EstimatePasswordQuality, holding the first policy rule the new password
        /// breaks; any text here makes ValidateInputs return false.
        /// </summary>
        private Label uxLabelPolicyError;
        private Label uxLabelAttackTime;
        private Panel panel1;
        private CustomPanel uxEstimatorPanel;
        private Label uxLabelServerError;

        /// <summary>
        /// Gets or sets a value indicating whether shows the estimation of password attack.
        /// </summary>
        public bool ShowAttackTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control is in set password mode or in change password mode.
        /// </summary>
        public PasswordControlTypes PasswordControlType
        {
            get => _passwordControlType;
            set
            {
                // The old-password box is emptied so a value typed in the other mode does not take
                // part in validation or the same-as-old rule.
                _passwordControlType = value;
                uxOldPassword.Text = string.Empty;
                // The old password is only required by ValidateInputs in ChangePassword mode,
                // matching this visibility.
                uxOldPassword.Visible = value == PasswordControlTypes.ChangePassword;
            }
        }

        /// <summary>
        /// Gets the current password entered by the user.
        /// </summary>
        public string OldPassword => uxOldPassword.Text;

        /// <summary>
        /// Gets the password the user wants to use to go to the newly created session.
        /// Should only be called by a validated user.
        /// </summary>
        public string NewPassword => uxNewPassword.Text;

        /// <summary>
        /// Gets or sets the minimum number of characters allowed for this password.
        /// </summary>
        public int MinimumChars { get; set; }

        /// <summary>
        /// Gets or sets the minimum zxcvbn score required for this password.
        /// </summary>
        public int MinimumScore { get; set; }

        /// <summary>
        /// Gets or sets the zxcvbn score for the password.
        /// Properties are used to get the value.
        /// </summary>
        public int PwdScore { get; set; }

        /// <summary>
        /// Gets or sets the strength of the password.
        /// </summary>
        public PwdStrengths PwdStrength { get; set; }

        /// <summary>
        /// Occurs when the password strength has changed.
        /// </summary>
        [Category("Password events"), Description("Password changed")]
        public event EventHandler<PwdStrengths> PwdStrengthResult;

        /// <summary>
        /// Called when password strength has changed.
        /// </summary>
        /// <param name="sender">object calling the event.</param>
        /// <param name="e">password strength.</param>
        public virtual void OnPasswordResult(object sender, PwdStrengths e)
        {
            // The sender argument is not passed on; subscribers always receive this control as
            // sender.
            PwdStrengthResult?.Invoke(this, e);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PasswordControl"/> class.
        /// </summary>
        public PasswordControl()
        {
            this.InitializeComponent();

            // needed to init the layout
            this.uxOldPassword.Text = "";
            // The text was just emptied, so this always makes the old-password box visible; it
            // stays visible until PasswordControlType is assigned.
            this.uxOldPassword.Visible = string.IsNullOrEmpty(this.uxOldPassword.Text);

            // ShowAttackTime is an auto-property that is still false inside the constructor, so
            // this branch always runs and moves the suggestions panel up into the attack-time
            // label's slot; setting ShowAttackTime later does not move it back.
            if (!ShowAttackTime)
            {
                uxPanelSuggestions.Top = uxLabelAttackTime.Top;
            }
        }

        /// <summary>
        /// Clears the user info entries.
        /// </summary>
        public void ClearCredentials()
        {
            this.uxOldPassword.Clear();
            this.uxNewPassword.Clear();
            this.uxConfirmNewPassword.Clear();
            this.uxOldPassword.Enabled = true;
            this.uxNewPassword.Enabled = true;
            this.uxConfirmNewPassword.Enabled = true;
            this.uxLabelServerError.Text = "";
            this.uxLabelPolicyError.Text = "";
            this.uxLabelConfirmError.Text = "";
            // Hidden here; entering or typing in the new-password box shows it again.
            uxEstimatorPanel.Visible = false;
            PwdScore = 0;
            // Subscribers are told None, while PwdStrength itself keeps its last value until the
            // next estimate overwrites it.
            OnPasswordResult(this, PwdStrengths.None);
        }

        /// <summary>
        /// Validate the entries.
        /// </summary>
        /// <param name="finalValidation">Whether this is the final validation.</param>
        /// <returns>true if all entries are valid or false.</returns>
        private bool ValidateInputs(bool finalValidation = false)
        {
            if (!string.IsNullOrEmpty(uxNewPassword.Text) && !string.IsNullOrEmpty(uxConfirmNewPassword.Text))
            {
                // A confirmation that is a prefix of the new password counts as still being typed:
                // new "abcd" with confirm "ab" sets a single space, which shows nothing but still
                // fails validation; confirm "abcd" clears the label; confirm "ax" shows the
                // mismatch message.
                if (uxNewPassword.Text.StartsWith(uxConfirmNewPassword.Text))
                {
                    uxLabelConfirmError.Text = uxConfirmNewPassword.TextLength == uxNewPassword.TextLength ? string.Empty : " ";
                }
                else
                {
                    uxLabelConfirmError.Text = Resources.EstPwdPolicyConfirmNotMatch;
                }
            }
            else
            {
                uxLabelConfirmError.Text = string.Empty;
            }

            // Both boxes must be filled and both error labels empty; the policy label reflects the
            // last estimate, which a change in the confirmation box does not refresh.
            var validated = (
                !string.IsNullOrEmpty(uxNewPassword.Text) &&
                !string.IsNullOrEmpty(uxConfirmNewPassword.Text) &&
                string.IsNullOrEmpty(uxLabelPolicyError.Text) &&
                string.IsNullOrEmpty(uxLabelConfirmError.Text)
                );

            if (PasswordControlType == PasswordControlTypes.ChangePassword)
            {
                // In ChangePassword mode the old password must also be non-empty.
                validated = validated && !string.IsNullOrEmpty(uxOldPassword.Text);
            }

            return validated;
        }

        private void OnPasswordTextChanged(object sender, EventArgs e)
        {
            // The confirmation box is not re-estimated, since the policy rules read only the new
            // and old boxes.
            if (sender == uxNewPassword)
            {
                EstimatePasswordQuality(uxNewPassword.Text);
                uxEstimatorPanel.Visible = true;
            }
            else if (sender == uxOldPassword)
            {
                // The reuse rule compares the new password with the old one, so it is checked again.
                EstimatePasswordQuality(uxNewPassword.Text);
            }

            // The computed strength is reported only when the whole form validates; otherwise
            // subscribers get None even if the password itself scored well.
            if (ValidateInputs())
            {
                OnPasswordResult(this, PwdStrength);
            }
            else
            {
                OnPasswordResult(this, PwdStrengths.None);
            }
        }

        /// <summary>
        /// Moves the focus between the entries with the arrow and return keys.
        /// </summary>
        /// <param name="sender">Control that received the key.</param>
        /// <param name="e">Key pressed event arguments.</param>
        public void HandleKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Up)
            {
                // SendKeys notation for Shift+Tab, so Up moves focus to the previous control and
                // Down to the next.
                SendKeys.Send("+{TAB}");
            }
            else if (e.KeyCode == Keys.Down)
            {
                SendKeys.Send("{TAB}");
            }
            else if (e.KeyCode == Keys.Return)
            {
                // Return advances focus from every box except the confirmation box, where it moves
                // on only with Shift held.
                if (sender != this.uxConfirmNewPassword || e.Shift)
                {
                    SendKeys.Send("{TAB}");
                }
            }

            // Re-raises the key on this control so a host form can react, for example to Return in
            // the confirmation box.
            this.OnKeyDown(e);
        }

        private void PasswordControl_Load(object sender, EventArgs e)
        {
            // Focus goes to the first visible box, which depends on PasswordControlType having
            // been set before the control loads.
            if (uxOldPassword.Visible)
            {
                uxOldPassword.Focus();
            }
            else
            {
                uxNewPassword.Focus();
            }
        }

        /// <summary>
        /// Wired to the new-password box's Enter event; estimating at once fills the panel for text
        /// already present.
        /// </summary>
        private void ShowEstimator(object sender, EventArgs e)
        {
            uxEstimatorPanel.Visible = true;

            EstimatePasswordQuality(uxNewPassword.Text);
        }

        /// <summary>
        /// Wired to the new-password box's Leave event.
        /// </summary>
        private void CloseEstimator(object sender, EventArgs e)
        {
            uxEstimatorPanel.Visible = false;
        }

        /// <summary>
        /// Rates the password and fills the estimator panel, sets the policy error label, PwdScore
        /// and PwdStrength; it does not raise the result event except for an empty password.
        /// </summary>
        private void EstimatePasswordQuality(string password)
        {
            // Empty the control
            if (password.Length == 0)
            {
                uxProgresBarScore.Value = 0;
                uxLabelStrength.Text = "";
                uxLabelAttackTime.Text = string.Format(Resources.EstPwdAttackTime, "");
                uxLabelDescription.Text = string.Format(Resources.EstPwdDescription, "");
                uxLabelWarning.Text = "";
                uxLabelSuggestion.Text = "";

                uxLabelDescription.Visible = true;
                uxLabelWarning.Visible = false;
                uxLabelSuggestion.Visible = false;
            }

            if (password.Length == 0)
            {
                // When reached from OnPasswordTextChanged, None is raised a second time right
                // after, because an empty new password fails validation.
                OnPasswordResult(this, PwdStrengths.None);
                return;
            }

            // password quality test
            var result = Zxcvbn.Core.EvaluatePassword(password);

            // Minimum chars policy
            int pwdLen = uxNewPassword.TextLength;
            // The rules are checked in order and only the first failure is shown: with
            // MinimumChars 8, "abc" reports the length rule even if its score is also too low.
            if (pwdLen > 0 && pwdLen < MinimumChars)
            {
                uxLabelPolicyError.Text = string.Format(Resources.EstPwdPolicyMinimumChars, MinimumChars);
            }

            // MinimumScore policy
            else if (pwdLen > 0 && result.Score < MinimumScore)
            {
                uxLabelPolicyError.Text = Resources.EstPwdPolicyPasswordStrength;
            }
            else if (!string.IsNullOrEmpty(uxOldPassword.Text) && uxNewPassword.Text == uxOldPassword.Text)
            {
                uxLabelPolicyError.Text = Resources.EstPwdPolicySameAsOld;
            }
            else
            {
                uxLabelPolicyError.Text = "";
            }

            // Construct the suggestions' label (user control...)
            StringBuilder sb = new StringBuilder();
            // Each suggestion is used as a resource key and the texts are joined with no
            // separator; a key without a resource adds nothing.
            foreach (string pwdSugg in result.Feedback.Suggestions)
            {
                sb.Append(Resources.ResourceManager.GetString(pwdSugg));
            }

            uxLabelSuggestion.Text = sb.ToString();
            uxLabelSuggestion.Visible = !string.IsNullOrEmpty(sb.ToString());

            // The warning is also a resource key, looked up only when zxcvbn returned one.
            uxLabelWarning.Text = !string.IsNullOrEmpty(result.Feedback.Warning)
                ? Resources.ResourceManager.GetString(result.Feedback.Warning)
                : string.Empty;

            uxLabelWarning.Visible = !string.IsNullOrEmpty(result.Feedback.Warning);
            uxLabelDescription.Text = Resources.EstPwdDescription;
            // The generic description shows only when there is neither a warning nor a suggestion.
            uxLabelDescription.Visible = !uxLabelWarning.Visible && !uxLabelSuggestion.Visible;

            // display attack time
            if (ShowAttackTime)
            {
                // Worked example: 1,200 guesses give 1200 * 5 / 60.0 = 100.0, so 100 is passed on;
                // 10 guesses give 0.83, which truncates to 0 and leaves the time text empty.
                var totalMinutes = result.Guesses * 5 / 60.0;
                // Clamped before the cast so very large guess counts become int.MaxValue instead
                // of overflowing.
                int minutes = totalMinutes >= int.MaxValue ? int.MaxValue : (int)totalMinutes;
                string strTimeVal = minutes > 0 ? TimeSpanHelper.ToRelativeDateString((uint)minutes, 1) : "";
                uxLabelAttackTime.Text = string.Format(Properties.Resources.EstPwdAttackTime, strTimeVal);
                uxLabelAttackTime.Visible = true;
            }

            // colors the progress bar if password is to weak
            uxProgresBarScore.ForeColor = result.Score < MinimumScore ? Color.FromArgb(177, 53, 45) : Color.White;

            // display password strength
            PwdScore = result.Score < 11 ? result.Score : 11;
            uxProgresBarScore.Value = PwdScore;

            // Maps the score onto PwdStrengths: 7 gives Moderate, 11 gives VeryStrong, and 0 falls
            // to the default case with an empty label and None.
            switch (PwdScore)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    uxLabelStrength.Text = Properties.Resources.EstPwdScoreVeryWeak;
                    PwdStrength = PwdStrengths.VeryWeak;
                    break;
                case 5:
                case 6:
                    uxLabelStrength.Text = Properties.Resources.EstPwdScoreWeak;
                    PwdStrength = PwdStrengths.Weak;
                    break;
                case 7:
                case 8:
                    uxLabelStrength.Text = Properties.Resources.EstPwdScoreModerate;
                    PwdStrength = PwdStrengths.Moderate;
                    break;
                case 9:
                case 10:
                    uxLabelStrength.Text = Properties.Resources.EstPwdScoreStrong;
                    PwdStrength = PwdStrengths.Strong;
                    break;
                case 11:
                    uxLabelStrength.Text = Properties.Resources.EstPwdScoreVeryStrong;
                    PwdStrength = PwdStrengths.VeryStrong;
                    break;
                default:
                    uxLabelStrength.Text = string.Empty;
                    PwdStrength = PwdStrengths.None;
                    break;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the child controls are released by the
            // base class through the Controls collection.
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the child controls with layout suspended and applies sizes, positions and texts
        /// from the resource file. It routes TextChanged from all three boxes to
        /// OnPasswordTextChanged and KeyDown from all three to HandleKeyDown, and wires Enter and
        /// Leave on the new-password box only.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PasswordControl));
            this.uxLabelConfirmError = new Label();
            this.uxLabelPolicyError = new Label();
            this.uxLabelServerError = new Label();
            this.uxEstimatorPanel = new CustomPanel();
            this.uxProgresBarScore = new ProgressBarEx();
            this.uxPanelSuggestions = new Panel();
            this.uxLabelSuggestion = new Label();
            this.uxLabelWarning = new Label();
            this.uxLabelDescription = new Label();
            this.uxLabelAttackTime = new Label();
            this.panel1 = new Panel();
            this.uxLabelStrength = new Label();
            this.label1 = new Label();
            this.uxConfirmNewPassword = new WatemarkTextBox();
            this.uxNewPassword = new WatemarkTextBox();
            this.uxOldPassword = new WatemarkTextBox();
            this.uxEstimatorPanel.SuspendLayout();
            this.uxPanelSuggestions.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();

            // uxLabelConfirmError
            resources.ApplyResources(this.uxLabelConfirmError, "uxLabelConfirmError");
            this.uxLabelConfirmError.AutoEllipsis = true;
            this.uxLabelConfirmError.BackColor = Color.Transparent;
            this.uxLabelConfirmError.ForeColor = Color.FromArgb(177, 53, 45);
            this.uxLabelConfirmError.Name = "uxLabelConfirmError";

            // uxLabelPolicyError
            resources.ApplyResources(this.uxLabelPolicyError, "uxLabelPolicyError");
            this.uxLabelPolicyError.AutoEllipsis = true;
            this.uxLabelPolicyError.BackColor = Color.Transparent;
            this.uxLabelPolicyError.ForeColor = Color.FromArgb(177, 53, 45);
            this.uxLabelPolicyError.Name = "uxLabelPolicyError";

            // uxLabelServerError
            resources.ApplyResources(this.uxLabelServerError, "uxLabelServerError");
            this.uxLabelServerError.AutoEllipsis = true;
            this.uxLabelServerError.BackColor = Color.Transparent;
            this.uxLabelServerError.ForeColor = Color.FromArgb(177, 53, 45);
            this.uxLabelServerError.Name = "uxLabelServerError";

            // uxEstimatorPanel
            this.uxEstimatorPanel.BackColor = Color.FromArgb(20, 20, 20);
            this.uxEstimatorPanel.BorderColor = Color.DarkGray;
            this.uxEstimatorPanel.Controls.Add(this.uxProgresBarScore);
            this.uxEstimatorPanel.Controls.Add(this.uxPanelSuggestions);
            this.uxEstimatorPanel.Controls.Add(this.uxLabelAttackTime);
            this.uxEstimatorPanel.Controls.Add(this.panel1);
            this.uxEstimatorPanel.Curvature = 8;
            resources.ApplyResources(this.uxEstimatorPanel, "uxEstimatorPanel");
            this.uxEstimatorPanel.Name = "uxEstimatorPanel";

            // uxProgresBarScore
            this.uxProgresBarScore.BackColor = Color.FromArgb(102, 102, 102);
            this.uxProgresBarScore.ForeColor = Color.White;
            resources.ApplyResources(this.uxProgresBarScore, "uxProgresBarScore");
            this.uxProgresBarScore.Maximum = 11;
            this.uxProgresBarScore.Name = "uxProgresBarScore";
            this.uxProgresBarScore.Step = 1;
            this.uxProgresBarScore.Style = ProgressBarStyle.Continuous;
            this.uxProgresBarScore.Value = 11;

            // uxPanelSuggestions
            this.uxPanelSuggestions.Controls.Add(this.uxLabelSuggestion);
            this.uxPanelSuggestions.Controls.Add(this.uxLabelWarning);
            this.uxPanelSuggestions.Controls.Add(this.uxLabelDescription);
            resources.ApplyResources(this.uxPanelSuggestions, "uxPanelSuggestions");
            this.uxPanelSuggestions.Name = "uxPanelSuggestions";

            // uxLabelSuggestion
            resources.ApplyResources(this.uxLabelSuggestion, "uxLabelSuggestion");
            this.uxLabelSuggestion.BackColor = Color.Transparent;
            this.uxLabelSuggestion.Cursor = Cursors.Arrow;
            this.uxLabelSuggestion.ForeColor = Color.DarkGray;
            this.uxLabelSuggestion.Name = "uxLabelSuggestion";

            // uxLabelWarning
            resources.ApplyResources(this.uxLabelWarning, "uxLabelWarning");
            this.uxLabelWarning.BackColor = Color.Transparent;
            this.uxLabelWarning.Cursor = Cursors.Arrow;
            this.uxLabelWarning.ForeColor = Color.White;
            this.uxLabelWarning.Name = "uxLabelWarning";

            // uxLabelDescription
            resources.ApplyResources(this.uxLabelDescription, "uxLabelDescription");
            this.uxLabelDescription.BackColor = Color.Transparent;
            this.uxLabelDescription.Cursor = Cursors.Arrow;
            this.uxLabelDescription.ForeColor = Color.DarkGray;
            this.uxLabelDescription.Name = "uxLabelDescription";

            // uxLabelAttackTime
            resources.ApplyResources(this.uxLabelAttackTime, "uxLabelAttackTime");
            this.uxLabelAttackTime.BackColor = Color.Transparent;
            this.uxLabelAttackTime.Cursor = Cursors.Arrow;
            this.uxLabelAttackTime.ForeColor = Color.DarkGray;
            this.uxLabelAttackTime.Name = "uxLabelAttackTime";

            // panel1
            this.panel1.Controls.Add(this.uxLabelStrength);
            this.panel1.Controls.Add(this.label1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";

            // uxLabelStrength
            resources.ApplyResources(this.uxLabelStrength, "uxLabelStrength");
            this.uxLabelStrength.BackColor = Color.Transparent;
            this.uxLabelStrength.Cursor = Cursors.Arrow;
            this.uxLabelStrength.ForeColor = Color.White;
            this.uxLabelStrength.Name = "uxLabelStrength";

            // label1
            resources.ApplyResources(this.label1, "label1");
            this.label1.BackColor = Color.Transparent;
            this.label1.Cursor = Cursors.Arrow;
            this.label1.ForeColor = Color.DarkGray;
            this.label1.Name = "label1";

            // uxConfirmNewPassword
            resources.ApplyResources(this.uxConfirmNewPassword, "uxConfirmNewPassword");
            this.uxConfirmNewPassword.AutoGrow = false;
            this.uxConfirmNewPassword.AutoSizeProperty = false;
            this.uxConfirmNewPassword.BackColor = Color.FromArgb(20, 20, 20);
            this.uxConfirmNewPassword.BorderStyle = BorderStyle.None;
            this.uxConfirmNewPassword.ForeColor = Color.White;
            this.uxConfirmNewPassword.LineColor = Color.DarkGray;
            this.uxConfirmNewPassword.LineColorFocused = Color.FromArgb(177, 53, 45);
            this.uxConfirmNewPassword.MaxLines = 0;
            this.uxConfirmNewPassword.Name = "uxConfirmNewPassword";
            this.uxConfirmNewPassword.NumberLines = 0;
            this.uxConfirmNewPassword.WaterMarkActiveForeColor = Color.DarkGray;
            this.uxConfirmNewPassword.WaterMarkFont = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 238);
            this.uxConfirmNewPassword.WaterMarkForeColor = Color.DarkGray;
            this.uxConfirmNewPassword.TextChanged += new EventHandler(this.OnPasswordTextChanged);
            this.uxConfirmNewPassword.KeyDown += new KeyEventHandler(this.HandleKeyDown);

            // uxNewPassword
            resources.ApplyResources(this.uxNewPassword, "uxNewPassword");
            this.uxNewPassword.AutoGrow = false;
            this.uxNewPassword.AutoSizeProperty = false;
            this.uxNewPassword.BackColor = Color.FromArgb(20, 20, 20);
            this.uxNewPassword.BorderStyle = BorderStyle.None;
            this.uxNewPassword.ForeColor = Color.White;
            this.uxNewPassword.LineColor = Color.DarkGray;
            this.uxNewPassword.LineColorFocused = Color.FromArgb(177, 53, 45);
            this.uxNewPassword.MaxLines = 0;
            this.uxNewPassword.Name = "uxNewPassword";
            this.uxNewPassword.NumberLines = 0;
            this.uxNewPassword.WaterMarkActiveForeColor = Color.DarkGray;
            this.uxNewPassword.WaterMarkFont = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 238);
            this.uxNewPassword.WaterMarkForeColor = Color.DarkGray;
            this.uxNewPassword.TextChanged += new EventHandler(this.OnPasswordTextChanged);
            this.uxNewPassword.Enter += new EventHandler(this.ShowEstimator);
            this.uxNewPassword.KeyDown += new KeyEventHandler(this.HandleKeyDown);
            this.uxNewPassword.Leave += new EventHandler(this.CloseEstimator);

            // uxOldPassword
            resources.ApplyResources(this.uxOldPassword, "uxOldPassword");
            this.uxOldPassword.AutoGrow = false;
            this.uxOldPassword.AutoSizeProperty = false;
            this.uxOldPassword.BackColor = Color.FromArgb(20, 20, 20);
            this.uxOldPassword.BorderStyle = BorderStyle.None;
            this.uxOldPassword.ForeColor = Color.White;
            this.uxOldPassword.LineColor = Color.DarkGray;
            this.uxOldPassword.LineColorFocused = Color.FromArgb(177, 53, 45);
            this.uxOldPassword.MaxLines = 0;
            this.uxOldPassword.Name = "uxOldPassword";
            this.uxOldPassword.NumberLines = 0;
            this.uxOldPassword.WaterMarkActiveForeColor = Color.DarkGray;
            this.uxOldPassword.WaterMarkFont = new Font("Segoe UI", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 238);
            this.uxOldPassword.WaterMarkForeColor = Color.DarkGray;
            this.uxOldPassword.TextChanged += new EventHandler(this.OnPasswordTextChanged);
            this.uxOldPassword.KeyDown += new KeyEventHandler(this.HandleKeyDown);

            // PasswordControl
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(20, 20, 20);
            this.Controls.Add(this.uxLabelServerError);
            this.Controls.Add(this.uxLabelConfirmError);
            this.Controls.Add(this.uxLabelPolicyError);
            this.Controls.Add(this.uxEstimatorPanel);
            this.Controls.Add(this.uxConfirmNewPassword);
            this.Controls.Add(this.uxNewPassword);
            this.Controls.Add(this.uxOldPassword);
            this.Name = "PasswordControl";
            this.Load += new EventHandler(this.PasswordControl_Load);
            this.uxEstimatorPanel.ResumeLayout(false);
            this.uxEstimatorPanel.PerformLayout();
            this.uxPanelSuggestions.ResumeLayout(false);
            this.uxPanelSuggestions.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Defines the password strength.
        /// </summary>
        public enum PwdStrengths
        {
            /// <summary>
            /// No password or configuration error.
            /// </summary>
            None,

            /// <summary>
            /// Password is far too weak.
            /// </summary>
            VeryWeak,

            /// <summary>
            /// Password score is weak.
            /// </summary>
            Weak,

            /// <summary>
            /// Password score is not strong enough.
            /// </summary>
            Moderate,

            /// <summary>
            /// Password score is good.
            /// </summary>
            Strong,
            /// <summary>
            /// Alias sharing Strong's value 4, so comparisons cannot tell the two apart; VeryStrong
            /// still follows as 5.
            /// </summary>
            Good = Strong,

            /// <summary>
            /// Password score is great.
            /// </summary>
            VeryStrong,
        }

        /// <summary>
        /// Defines the password control type.
        /// </summary>
        public enum PasswordControlTypes
        {
            /// <summary>
            /// Choose a new password (password = empty).
            /// </summary>
            SetPassword,

            /// <summary>
            /// Update a password (password != empty).
            /// </summary>
            ChangePassword,
        }
    }
}

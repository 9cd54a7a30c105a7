/*
 * Checks PasswordBlocker and PasswordControl on their own, with no logged-in window. The blocker
 * test feeds ten bad attempts and compares each reported state, count and lock time with a table;
 * a good attempt then resets it. That test runs inside a Gui built with show false, which only
 * points config and temp at fresh folders and resets the profile, since the count also shows in
 * UserProfile.Default. The policy tests type into PasswordControl's private boxes through Policy
 * and read its error labels and the last strength it reported.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TorlaTor.Properties;
using Xunit;

namespace TorlaTor.Tests
{
    /// <summary>
    /// The rules the login jobs rest on: the password blocker's lock times and states, and the
    /// password policy of PasswordControl.
    /// </summary>
    public class RulesTests
    {
        [Fact]
        public void BlockerLocksLongerWithEachFailureAndTerminatesFromTheNinth()
        {
            using (new Gui(show: false))
            {
                var reported = new List<PwdBlockerStateEventArgs>();
                var blocker = new PasswordBlocker((sender, e) => reported.Add(e));
                // Lock minutes indexed by failure count minus one: the fourth failure locks for 1
                // minute, and the ninth and tenth for 90.
                int[] lockMinutes = { 0, 0, 0, 1, 5, 15, 30, 60, 90, 90 };

                for (int failures = 1; failures <= 10; failures++)
                {
                    blocker.BadAttempt();
                    PwdBlockerStateEventArgs e = reported[reported.Count - 1];
                    // One to three failures stay Unlocked, four to eight are Locked, and nine or
                    // more are Terminated.
                    EPasswordBlockerState expected = failures <= 3 ? EPasswordBlockerState.Unlocked
                        : failures < 9 ? EPasswordBlockerState.Locked : EPasswordBlockerState.Terminated;
                    Assert.Equal(expected, e.State);
                    Assert.Equal(failures, e.FailedAttempts);
                    if (failures > 3)
                    {
                        // The range allows up to 0.1 minute less than the table, for time passing
                        // before the span is read; the sixth failure must give 14.9 to 15.
                        Assert.InRange(e.LockTimeSpan.TotalMinutes, lockMinutes[failures - 1] - 0.1, lockMinutes[failures - 1]);
                    }
                }

                // One good attempt clears the count in both the blocker and the profile, even
                // after termination.
                blocker.GoodAttempt();
                Assert.Equal(EPasswordBlockerState.Unlocked, blocker.State);
                Assert.Equal(0, UserProfile.Default.FailedAttempts);
            }
        }

        /// <summary>
        /// Wraps a PasswordControl with a minimum score of 7 and keeps the last strength it raised
        /// through PwdStrengthResult.
        /// </summary>
        private sealed class Policy
        {
            public readonly PasswordControl Control = new PasswordControl { MinimumScore = 7 };
            public PasswordControl.PwdStrengths Result;

            public Policy(PasswordControl.PasswordControlTypes type)
            {
                Control.PasswordControlType = type;
                Control.PwdStrengthResult += (sender, e) => Result = e;
            }

            public void Type(string box, string text)
            {
                // The tests read Result right after setting Text, so they expect the control to
                // check and report from within the setter.
                Gui.Field<TextBox>(Control, box).Text = text;
            }

            public string Error(string label)
            {
                return Gui.Field<Label>(Control, label).Text;
            }
        }

        [Fact]
        public void NewPasswordMustBeStrongLongEnoughAndConfirmed()
        {
            var policy = new Policy(PasswordControl.PasswordControlTypes.SetPassword);
            policy.Type("uxNewPassword", "password");
            policy.Type("uxConfirmNewPassword", "password");
            Assert.Equal(Resources.EstPwdPolicyPasswordStrength, policy.Error("uxLabelPolicyError"));
            // While the policy fails, the reported strength is None.
            Assert.Equal(PasswordControl.PwdStrengths.None, policy.Result);

            policy.Type("uxNewPassword", Gui.Password);
            Assert.Equal(string.Empty, policy.Error("uxLabelPolicyError"));
            Assert.Equal(Resources.EstPwdPolicyConfirmNotMatch, policy.Error("uxLabelConfirmError"));
            policy.Type("uxConfirmNewPassword", Gui.Password.Substring(0, 5));
            // The test expects a confirmation that so far matches the start of the new password to
            // give a blank label, a single space, not the mismatch text.
            Assert.Equal(" ", policy.Error("uxLabelConfirmError"));
            Assert.Equal(PasswordControl.PwdStrengths.None, policy.Result);
            policy.Type("uxConfirmNewPassword", Gui.Password);
            Assert.True(policy.Result >= PasswordControl.PwdStrengths.Strong);

            // Raising MinimumChars to 30 makes the 16-character password fail on length even
            // though its strength is enough.
            policy.Control.MinimumChars = 30;
            policy.Type("uxNewPassword", Gui.Password + "x");
            Assert.Equal(string.Format(Resources.EstPwdPolicyMinimumChars, 30), policy.Error("uxLabelPolicyError"));
        }

        [Fact]
        public void ChangedPasswordNeedsTheOldOneAndMustDifferFromIt()
        {
            var policy = new Policy(PasswordControl.PasswordControlTypes.ChangePassword);
            policy.Type("uxNewPassword", Gui.Password);
            policy.Type("uxConfirmNewPassword", Gui.Password);
            // The change type reports None without an old password, even with a valid matching
            // pair.
            Assert.Equal(PasswordControl.PwdStrengths.None, policy.Result);

            policy.Type("uxOldPassword", Gui.Password);
            // An old password equal to the new one is rejected.
            Assert.Equal(Resources.EstPwdPolicySameAsOld, policy.Error("uxLabelPolicyError"));
            Assert.Equal(PasswordControl.PwdStrengths.None, policy.Result);

            policy.Type("uxOldPassword", "N3w&Better!Passw0rd");
            // Changing only the old box runs the check again, and now the pair is accepted.
            Assert.True(policy.Result >= PasswordControl.PwdStrengths.Strong);

            policy.Type("uxNewPassword", "N3w&Better!Passw0rd");
            // Typing the old value into the new box brings the same-as-old error back.
            Assert.Equal(Resources.EstPwdPolicySameAsOld, policy.Error("uxLabelPolicyError"));
            Assert.Equal(PasswordControl.PwdStrengths.None, policy.Result);
        }
    }
}

/*
 * Walks the login screens through Gui. First run creates the storage index file, and unlocking
 * shows an empty browser. Wrong passwords lead to messages, timed locks and, at the ninth failure,
 * deletion of the storage. Other tests check that the auto-lock interval and a changed password
 * persist across Gui.Restart, which recreates the main window on the same folders. They also check
 * that locking or closing empties the temp folder. Tests wait on LoginState or a label's text with
 * Gui.Pump, because the storage answers through events handled on the message loop.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TorlaTor.BrowserModule;
using Xunit;

namespace TorlaTor.Tests
{
    /// <summary>
    /// The login screens' jobs through LoginControl, the real provider and the server stand-in.
    /// </summary>
    public class LoginTests
    {
        [Fact]
        public void FirstRunCreatesStorageAndUnlockShowsItEmpty()
        {
            using (var gui = new Gui())
            {
                Assert.Equal(LoginControl.ELoginState.Welcome, gui.Login.LoginState);
                gui.Click("uxGetStartedButton");
                gui.Type("uxPasswordControlCreate", "uxNewPassword", "password");
                gui.Type("uxPasswordControlCreate", "uxConfirmNewPassword", "password");
                // The policy rejects "password", so Next stays disabled even though both boxes
                // match.
                Assert.False(gui.Control<Button>("uxCreatePwdNext").Enabled);

                gui.Type("uxPasswordControlCreate", "uxNewPassword", Gui.Password);
                gui.Type("uxPasswordControlCreate", "uxConfirmNewPassword", Gui.Password);
                Assert.True(gui.Control<Button>("uxCreatePwdNext").Enabled);
                // These are the same steps as Gui.CreateStorage, spelled out so the button's
                // enabled state can be checked in between.
                gui.Click("uxCreatePwdNext");
                gui.Click("uxPwdSettingsNext");
                Gui.Pump(() => gui.Login.LoginState == LoginControl.ELoginState.Initialized);
                // The index file on disk shows that the storage was actually written.
                Assert.True(File.Exists(SecStorageProvider.StorageIndexFilePath));

                gui.Unlock();
                Assert.Equal(LoginControl.ELoginState.Unlocked, gui.Login.LoginState);
                Gui.Pump(() => gui.Names() != null);
                Assert.True(gui.Browser.Visible);
                // A new storage lists nothing at its root.
                Assert.Empty(gui.Names());
            }
        }

        [Fact]
        public void AfterRestartWrongPasswordIsToldAndTheRightOneUnlocks()
        {
            using (var gui = new Gui())
            {
                gui.CreateStorage();
                gui.Restart();
                // A restart on the same folders finds the storage, so it starts in NotInitialized
                // rather than the first-run Welcome state.
                Assert.Equal(LoginControl.ELoginState.NotInitialized, gui.Login.LoginState);

                // Gui.Unlock returns once the error label is filled, so the message can be read
                // straight away.
                gui.Unlock("Wr0ng&Password!");
                Assert.Equal("Wrong password", gui.Text("uxLabelPasswordError"));

                gui.Unlock();
                Assert.Equal(LoginControl.ELoginState.Unlocked, gui.Login.LoginState);
            }
        }

        [Fact]
        public void FourthWrongPasswordLocksTheUnlockButton()
        {
            using (var gui = new Gui())
            {
                gui.CreateStorage();
                // The first three failures only show the message, and the state stays Initialized.
                for (int i = 0; i < 3; i++)
                {
                    gui.Unlock("Wr0ng&Password!");
                    Assert.Equal("Wrong password", gui.Text("uxLabelPasswordError"));
                    Assert.Equal(LoginControl.ELoginState.Initialized, gui.Login.LoginState);
                }

                // The fourth failure starts a lock: the button shows "Locked for" text, and both
                // the button and the password box are disabled.
                gui.Unlock("Wr0ng&Password!");

                Assert.StartsWith("Locked for", gui.Text("uxButtonUnlock"));
                Assert.False(gui.Control<Button>("uxButtonUnlock").Enabled);
                Assert.False(gui.Control<TextBox>("uxTextBoxPassword").Enabled);
            }
        }

        [Fact]
        public void NinthWrongPasswordTerminatesAndTellsTheStorageIsDeleted()
        {
            using (var gui = new Gui())
            {
                gui.CreateStorage();
                // The five locks before the ninth failure would last 111 minutes.
                UserProfile.Default.FailedAttempts = 8;

                // With eight failures already counted, this attempt is the ninth, which terminates
                // the password.
                gui.Unlock("Wr0ng&Password!");

                // The message spans two lines joined by \r\n.
                Assert.Equal("Password terminated\r\nAll files have been deleted...", gui.Text("uxLabelPasswordError"));
                // Termination removes the storage index file from disk.
                Assert.False(File.Exists(SecStorageProvider.StorageIndexFilePath));
                Assert.False(gui.Control<TextBox>("uxTextBoxPassword").Enabled);
            }
        }

        [Fact]
        public void AutoLockIntervalSetInOptionsSurvivesRestart()
        {
            using (var gui = Gui.Unlocked())
            {
                gui.Login.ShowOptions();
                Assert.True(gui.Login.Visible);
                // The slider's value is read when OK is clicked.
                gui.Control<TrackBar>("uxOptAutoLockSlider").Value = 7;
                gui.Click("uxOptButtonOk");
                // OK in the options returns to the unlocked state instead of locking.
                Assert.Equal(LoginControl.ELoginState.Unlocked, gui.Login.LoginState);

                gui.Restart();
                gui.Unlock();
                gui.Login.ShowOptions();

                // After a restart and unlock, the options must show 7 again, so the interval was
                // stored outside the window.
                Assert.Equal(7, gui.Control<TrackBar>("uxOptAutoLockSlider").Value);
            }
        }

        [Fact]
        public void ChangedPasswordUnlocksNextTime()
        {
            using (var gui = Gui.Unlocked())
            {
                const string newPassword = "N3w&Better!Passw0rd";
                gui.Login.ChangePassword();
                gui.Type("uxPasswordControlChange", "uxOldPassword", Gui.Password);
                gui.Type("uxPasswordControlChange", "uxNewPassword", newPassword);
                gui.Type("uxPasswordControlChange", "uxConfirmNewPassword", newPassword);
                gui.Click("uxChangePwdChangeButton");
                // The change completes later, so the test waits for the in-control message box to
                // show text.
                Gui.Pump(() => gui.Text("uxMessageBoxText") != string.Empty);
                Assert.Equal("Password has been successfuly changed.", gui.Text("uxMessageBoxText"));
                gui.Click("uxMsgButtonOk");
                Assert.Equal(LoginControl.ELoginState.Unlocked, gui.Login.LoginState);

                gui.Restart();
                gui.Unlock(Gui.Password);
                // After the restart the old password is refused and only the new one unlocks.
                Assert.Equal("Wrong password", gui.Text("uxLabelPasswordError"));
                gui.Unlock(newPassword);
                Assert.Equal(LoginControl.ELoginState.Unlocked, gui.Login.LoginState);
            }
        }

        [Fact]
        public void ChangeWithWrongOldPasswordFailsAndLocks()
        {
            using (var gui = Gui.Unlocked())
            {
                gui.Login.ChangePassword();
                gui.Type("uxPasswordControlChange", "uxOldPassword", "Wr0ng&Password!");
                gui.Type("uxPasswordControlChange", "uxNewPassword", "N3w&Better!Passw0rd");
                gui.Type("uxPasswordControlChange", "uxConfirmNewPassword", "N3w&Better!Passw0rd");
                gui.Click("uxChangePwdChangeButton");
                Gui.Pump(() => gui.Text("uxMessageBoxText") != string.Empty);

                // A wrong old password shows the failure message, and once that is dismissed the
                // storage locks.
                Assert.Equal("Password change failed.\r\nWrong password.", gui.Text("uxMessageBoxText"));
                gui.Click("uxMsgButtonOk");
                Gui.Pump(() => gui.Login.LoginState == LoginControl.ELoginState.Locked);
            }
        }

        [Fact]
        public void LockAndClosingTheWindowClearTheTempFolderAndLockClearsTheBrowserAndClipboard()
        {
            using (var gui = Gui.Unlocked())
            {
                gui.Command("ImportFiles", new object[] { new[] { gui.LocalFile("a.txt", "a", System.DateTime.UtcNow) } });
                Gui.Pump(() => gui.Names().Contains("a.txt"));
                gui.Select("a.txt");
                gui.Command("CopyOrCut", CBatchCommand.ECommandType.Copy);
                string temp = gui.Login.TempStorage.RootFolder;
                // Fills the temp folder with files and a subfolder, as opened storage files would.
                // It runs once before locking and once before closing the window.
                System.Action open = () =>
                {
                    Directory.CreateDirectory(Path.Combine(temp, "sub"));
                    foreach (string name in new[] { "a.txt", "b.txt", "c.txt", Path.Combine("sub", "d.txt") })
                    {
                        File.WriteAllText(Path.Combine(temp, name), "secret");
                    }
                };
                open();

                gui.Login.LockStorage();
                Gui.Pump(() => gui.Login.LoginState == LoginControl.ELoginState.Locked);
                // Locking clears the temp folder; the test waits for the folder to empty rather
                // than checking at once.
                Gui.Pump(() => Directory.GetFileSystemEntries(temp).Length == 0);

                // Locking also drops the listing: _currentPath becomes null so Names returns null,
                // and the list and the clipboard items are emptied.
                Assert.Null(gui.Names());
                Assert.Equal(0, gui.List.Items.Count);
                Assert.Empty(Gui.Field<System.Collections.IList>(gui.Browser, "_clipboardItems"));
                gui.Unlock();
                Gui.Pump(() => gui.Names() != null && gui.Names().Contains("a.txt"));

                open();
                gui.Form.Close();
                // No pumping happens between Close and this check, so closing must have cleared
                // the temp folder before returning.
                Assert.Empty(Directory.GetFileSystemEntries(temp));
            }
        }

        [Fact]
        public void IdleLocksTheStorage()
        {
            using (var gui = Gui.Unlocked())
            {
                // A small threshold of 200 lets the idle lock arrive within the 5000 ms wait
                // below.
                Gui.Field<UserActivityTimer>(gui.Login, "userActivityTimer").IdleThreshold = 200;

                Gui.Pump(() => gui.Login.LoginState == LoginControl.ELoginState.Locked, 5000);
            }
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using TorlaTor.BrowserModule;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorlaTor.Tests
{
    /// <summary>
    /// Starts the program's main window on a fresh application-data and temp folder and drives it
    /// as a user would, pumping the message loop while the storage's events arrive.
    /// </summary>
    public sealed class Gui : IDisposable
    {
        public const string Password = "Tr0ub4dor&3x!Zq";

        public readonly string Root = Path.Combine(Path.GetTempPath(), "IxroToTests", Guid.NewGuid().ToString("N"));
        public MainForm Form;

        public Gui(bool show = true)
        {
            Directory.CreateDirectory(Path.Combine(Root, "config"));
            Directory.CreateDirectory(Path.Combine(Root, "temp"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "config"));
            Environment.SetEnvironmentVariable("TMPDIR", Path.Combine(Root, "temp"));
            // A fresh profile: nothing stored by an earlier test.
            Properties.Settings.Default.UserProfile = string.Empty;
            UserProfile.Default = new UserProfile();
            if (show) Restart();
        }

        public LoginControl Login
        {
            get { return LoginControl.Instance; }
        }

        public Browser Browser
        {
            get { return Browser.Instance; }
        }

        /// <summary>
        /// Closes the window, if any, and starts the program again on the same folders.
        /// </summary>
        public void Restart()
        {
            if (Form != null) Form.Close();
            Form = new MainForm();
            Form.Show();
            Pump(() => Login.LoginState != LoginControl.ELoginState.Unknown);
        }

        public void Dispose()
        {
            if (Form != null)
            {
                Form.Close();
                Form.Dispose();
                Settle();
            }
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }

        /// <summary>
        /// Pumps the message loop until the condition holds; fails after the timeout.
        /// </summary>
        public static void Pump(Func<bool> until, int timeoutMs = 10000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
            while (!until())
            {
                if (DateTime.Now > end)
                {
                    if (timeoutMs >= 1000) Assert.Fail("Timed out waiting for the program.");
                    return;
                }
                Application.DoEvents();
                Thread.Sleep(5);
            }
            Application.DoEvents();
        }

        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        public T Control<T>(string name)
        {
            return Field<T>(Login, name);
        }

        public void Click(string button)
        {
            Control<Button>(button).PerformClick();
            Application.DoEvents();
        }

        public void Type(string box, string text)
        {
            Control<TextBox>(box).Text = text;
            Application.DoEvents();
        }

        /// <summary>
        /// Types into a box of one of the LoginControl's PasswordControls.
        /// </summary>
        public void Type(string passwordControl, string box, string text)
        {
            Field<TextBox>(Control<PasswordControl>(passwordControl), box).Text = text;
            Application.DoEvents();
        }

        /// <summary>
        /// The first-run wizard: Get started, the password twice, Next, the interval, Next.
        /// </summary>
        public void CreateStorage(string password = Password)
        {
            Click("uxGetStartedButton");
            Type("uxPasswordControlCreate", "uxNewPassword", password);
            Type("uxPasswordControlCreate", "uxConfirmNewPassword", password);
            Click("uxCreatePwdNext");
            Click("uxPwdSettingsNext");
            Pump(() => Login.LoginState == LoginControl.ELoginState.Initialized);
        }

        /// <summary>
        /// Types the password and clicks Unlock; waits until unlocked or an error shows.
        /// </summary>
        public void Unlock(string password = Password)
        {
            Type("uxTextBoxPassword", password);
            Click("uxButtonUnlock");
            Pump(() => !Login.InProgress && (Login.LoginState == LoginControl.ELoginState.Unlocked || Text("uxLabelPasswordError") != string.Empty));
        }

        /// <summary>
        /// A fresh storage, unlocked, with the browser showing its root.
        /// </summary>
        public static Gui Unlocked()
        {
            var gui = new Gui();
            gui.CreateStorage();
            gui.Unlock();
            Pump(() => gui.Names() != null);
            return gui;
        }

        public ListView List
        {
            get { return Field<ListView>(Browser, "uxListView"); }
        }

        /// <summary>
        /// The names the browser lists, or null while it lists nothing.
        /// </summary>
        public string[] Names()
        {
            return Field<string>(Browser, "_currentPath") == null ? null
                : List.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        public CStorageItem Item(string name)
        {
            return (CStorageItem)List.Items.Cast<ListViewItem>().Single(i => i.Text == name).Tag;
        }

        public void Select(params string[] names)
        {
            foreach (ListViewItem item in List.Items)
            {
                item.Selected = names.Contains(item.Text);
            }
        }

        /// <summary>
        /// Calls one of the browser's commands, as its button or key does.
        /// </summary>
        public void Command(string method, params object[] args)
        {
            Browser.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Browser, args);
            Application.DoEvents();
        }

        /// <summary>
        /// Opens a listed folder as a double-click does and waits for its listing.
        /// </summary>
        public void Open(string folder)
        {
            Select(folder);
            Command("OpenSelected");
            Settle();
        }

        /// <summary>
        /// Selects a listed item, then double-clicks it: the mouse messages go to Mono's ListView
        /// item area as X delivers them.
        /// </summary>
        public void DoubleClick(string name)
        {
            Select(name);
            ListViewItem item = List.Items.Cast<ListViewItem>().Single(i => i.Text == name);
            var at = (IntPtr)(((item.Bounds.Y + item.Bounds.Height / 2) << 16) | (item.Bounds.X + 10));
            Control items = Field<Control>(List, "item_control");
            foreach (int message in new[] { 0x201, 0x202, 0x203, 0x202 }) // down, up, double-click, up
            {
                Send(items, message, (IntPtr)(message == 0x202 ? 0 : 1), at);
            }
            Application.DoEvents();
        }

        /// <summary>
        /// Types a name into the open label edit box and presses a key there.
        /// </summary>
        public void EndEdit(string text, Keys key)
        {
            TextBox box = Field<TextBox>(Field<Control>(List, "item_control"), "edit_text_box");
            box.Text = text;
            Send(box, 0x100, (IntPtr)key, IntPtr.Zero); // key down
            Application.DoEvents();
        }

        private static void Send(Control control, int message, IntPtr wParam, IntPtr lParam)
        {
            object[] args = { Message.Create(control.Handle, message, wParam, lParam) };
            control.GetType().GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(Message).MakeByRefType() }, null).Invoke(control, args);
        }

        /// <summary>
        /// Lets the events already posted by the storage arrive.
        /// </summary>
        public static void Settle()
        {
            Pump(() => false, 300);
        }

        public string LocalFile(string name, string text, DateTime modifiedUtc)
        {
            string path = Path.Combine(Root, "local", name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            File.SetLastWriteTimeUtc(path, modifiedUtc);
            return path;
        }

        public string Text(string label)
        {
            return Control<Control>(label).Text;
        }
    }
}

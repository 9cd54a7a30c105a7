using System;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TorlaTor
{
    /// <summary>
    /// Tells when the user has left the program: Idle once no keyboard or mouse input reached it
    /// for IdleThreshold milliseconds, and Locked when the desktop session is locked. Events are
    /// raised through SynchronizingObject when it is set.
    /// </summary>
    public class UserActivityTimer : Component, IMessageFilter
    {
        public enum UserActivityState
        {
            Active,
            Idle,
            Locked,
        }

        public delegate void UserActivityStatusEventHandler(UserActivityState state);

        public event UserActivityStatusEventHandler UserActivityStateChanged;

        private readonly Timer timer = new Timer { Interval = 1000 };
        private int lastInputTick;
        private UserActivityState state;

        public UserActivityTimer()
        {
            timer.Tick += OnTick;
            SystemEvents.SessionSwitch += OnSessionSwitch;
        }

        /// <summary>
        /// Milliseconds without input after which the state becomes Idle.
        /// </summary>
        public long IdleThreshold { get; set; }

        public ISynchronizeInvoke SynchronizingObject { get; set; }

        /// <summary>
        /// Enabling restarts the idle count.
        /// </summary>
        public bool Enabled
        {
            get => timer.Enabled;
            set
            {
                if (value == timer.Enabled)
                    return;
                if (value)
                {
                    lastInputTick = Environment.TickCount;
                    state = UserActivityState.Active;
                    Application.AddMessageFilter(this);
                }
                else
                {
                    Application.RemoveMessageFilter(this);
                }
                timer.Enabled = value;
            }
        }

        /// <summary>
        /// Records the time of every keyboard and mouse message; lets them all through.
        /// </summary>
        bool IMessageFilter.PreFilterMessage(ref Message m)
        {
            // WM_KEYFIRST..WM_KEYLAST and WM_MOUSEFIRST..WM_MOUSELAST
            if ((m.Msg >= 0x0100 && m.Msg <= 0x0109) || (m.Msg >= 0x0200 && m.Msg <= 0x020E))
                lastInputTick = Environment.TickCount;
            return false;
        }

        private void OnTick(object sender, EventArgs e)
        {
            bool idle = unchecked(Environment.TickCount - lastInputTick) >= IdleThreshold;
            if (idle && state == UserActivityState.Active)
                SetState(UserActivityState.Idle);
            else if (!idle && state == UserActivityState.Idle)
                SetState(UserActivityState.Active);
        }

        private void OnSessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            if (e.Reason == SessionSwitchReason.SessionLock && Enabled)
                SetState(UserActivityState.Locked);
        }

        private void SetState(UserActivityState newState)
        {
            state = newState;
            UserActivityStatusEventHandler handler = UserActivityStateChanged;
            if (handler == null)
                return;
            if (SynchronizingObject != null && SynchronizingObject.InvokeRequired)
                SynchronizingObject.BeginInvoke(handler, new object[] { newState });
            else
                handler(newState);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Enabled = false;
                SystemEvents.SessionSwitch -= OnSessionSwitch;
                timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

/*
 * Tracks failed password attempts and turns them into an escalating lockout. BadAttempt and
 * GoodAttempt update the failure count and unlock time on UserProfile.Default, then call
 * CheckBlocking and persist the profile. CheckBlocking derives Unlocked, Locked or Terminated from
 * the remaining lock time and reports it to the constructor's handler. While Locked, a one-second
 * timer repeats the check so the handler sees the countdown and the switch back to Unlocked.
 */
using System;
using System.Windows.Forms;
using USettings = TorlaTor.Properties.Settings;


namespace TorlaTor
{
    public class PwdBlockerStateEventArgs : EventArgs
    {
        public PwdBlockerStateEventArgs(EPasswordBlockerState State, int FailedAttempts, TimeSpan LockTimeSpan)
        {
            this.State = State;
            this.FailedAttempts = FailedAttempts;
            this.LockTimeSpan = LockTimeSpan;
        }

        public EPasswordBlockerState State { get; set; }

        public int FailedAttempts { get; set; }

        public TimeSpan LockTimeSpan { get; set; }
    }

    public class PasswordBlocker
    {
        /// <summary>
        /// Maps a failure count to a UTC unlock time. Counts up to 3 give DateTime.MinValue, which
        /// means no lock. Counts 4 to 9 give now plus 1, 5, 15, 30, 60 or 90 minutes. Any other
        /// count, including a negative one, gives DateTime.MaxValue.
        /// </summary>
        private System.DateTime AttemptsToLockedToTime(int failedAttempts)
        {
            switch (failedAttempts)
            {

                case 0:
                case 1:
                case 2:
                case 3:
                    return DateTime.MinValue;
                case 4:
                    return DateTime.Now.AddMinutes(1).ToUniversalTime();
                case 5:
                    return DateTime.Now.AddMinutes(5).ToUniversalTime();
                case 6:
                    return DateTime.Now.AddMinutes(15).ToUniversalTime();
                case 7:
                    return DateTime.Now.AddMinutes(30).ToUniversalTime();
                case 8:
                    return DateTime.Now.AddMinutes(60).ToUniversalTime();
                case 9:
                    return DateTime.Now.AddMinutes(90).ToUniversalTime();
                case 10:
                default:
                    return DateTime.MaxValue;
            }
        }

        public EPasswordBlockerState State { get; set; }

        public int FailedAttempts { get { return UserProfile.Default.FailedAttempts; } }

        /// <summary>
        /// Negative once the unlock time has passed; the cap makes a MaxValue lock report 90
        /// minutes.
        /// </summary>
        public TimeSpan LockTimeSpan
        {
            get
            {
                var lockSpan = UserProfile.Default.PasswordLockedToTime - System.DateTime.UtcNow;
                if (lockSpan.TotalMinutes > 90) return TimeSpan.FromMinutes(90);
                return lockSpan;
            }
        }

        private PwdBlockerStateEventHandler PwdBlockerHandler;
        private Timer timer;


        /// <summary>
        /// The timer starts disabled and fires on the UI thread; the handler is called on every
        /// check, so it must not be null.
        /// </summary>
        public PasswordBlocker(PwdBlockerStateEventHandler PwdBlockerHandler)
        {
            this.PwdBlockerHandler = PwdBlockerHandler;
            timer = new Timer();
            timer.Interval = 1000;
            timer.Enabled = false;
            timer.Tick += timer_Tick;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            CheckBlocking();
        }

        /// <summary>
        /// The fifth failure stores now plus 5 minutes, so CheckBlocking reports Locked and starts
        /// the timer. The checked addition throws OverflowException instead of wrapping, and the
        /// handler runs before the profile is saved.
        /// </summary>
        public void BadAttempt()
        {
            UserProfile.Default.FailedAttempts = checked(UserProfile.Default.FailedAttempts + 1);
            UserProfile.Default.PasswordLockedToTime = AttemptsToLockedToTime(UserProfile.Default.FailedAttempts);
            CheckBlocking();
            UserProfile.Store();
            USettings.Default.Save();
        }

        public void GoodAttempt()
        {
            UserProfile.Default.FailedAttempts = 0;
            UserProfile.Default.PasswordLockedToTime = AttemptsToLockedToTime(UserProfile.Default.FailedAttempts);
            CheckBlocking();
            UserProfile.Store();
            USettings.Default.Save();
        }

        public void CheckBlocking()
        {
            // One second or less left counts as unlocked. Any remaining lock with 9 or more
            // failures is Terminated, including the 90-minute lock set at the ninth failure. The
            // timer does not run while Terminated.
            if (LockTimeSpan.TotalSeconds <= 1)
                State = EPasswordBlockerState.Unlocked;
            else if (UserProfile.Default.FailedAttempts < 9)
                State = EPasswordBlockerState.Locked;
            else
                State = EPasswordBlockerState.Terminated;

            timer.Enabled = (State == EPasswordBlockerState.Locked);
            PwdBlockerHandler(this, new PwdBlockerStateEventArgs(State, FailedAttempts, LockTimeSpan));
        }


    }
}

// Stand-in for Microsoft.Phone.Shell of the Windows Phone 7 runtime, which no registry serves:
// only the members that src/ and its .xaml files use.
using System;
using System.Collections;

namespace Microsoft.Phone.Shell
{
    public class PhoneApplicationService
    {
        public static PhoneApplicationService Current { get; private set; }
        public IdleDetectionMode UserIdleDetectionMode { get; set; }
        public event EventHandler<LaunchingEventArgs> Launching;
        /// <summary>
        /// Only Launching and Closing can be raised in this stub; Activated and Deactivated, which
        /// the phone raises when the app is resumed or sent to the background, never fire.
        /// </summary>
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        public PhoneApplicationService()
        {
            Current = this;
        }

        internal void RaiseLaunching()
        {
            if (Launching != null) Launching(this, new LaunchingEventArgs());
        }

        internal void RaiseClosing()
        {
            if (Closing != null) Closing(this, new ClosingEventArgs());
        }
    }

    public class LaunchingEventArgs : EventArgs
    {
    }

    public class ActivatedEventArgs : EventArgs
    {
    }

    public class DeactivatedEventArgs : EventArgs
    {
    }

    public class ClosingEventArgs : EventArgs
    {
    }

    public enum IdleDetectionMode { Enabled, Disabled }

    public class ApplicationBar
    {
        public IList Buttons { get; private set; }
        public IList MenuItems { get; private set; }

        public ApplicationBar()
        {
            Buttons = new ArrayList();
            MenuItems = new ArrayList();
        }
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }
        public bool IsEnabled { get; set; }
        public event EventHandler Click;

        public ApplicationBarMenuItem()
        {
            IsEnabled = true;
        }

        internal void PerformClick()
        {
            if (Click != null) Click(this, EventArgs.Empty);
        }
    }

    public class ApplicationBarIconButton : ApplicationBarMenuItem
    {
        public Uri IconUri { get; set; }
    }
}

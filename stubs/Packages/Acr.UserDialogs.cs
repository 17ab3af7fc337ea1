// Stand-in for the Acr.UserDialogs package: the loading dialog as state that the device's screen
// shows while it is up.
using System;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        void ShowLoading(string title = null);
        void HideLoading();
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; private set; }

        /// <summary>
        /// The text of the loading dialog on screen, or null when none is shown.
        /// </summary>
        public static string LoadingTitle { get; private set; }

        /// <summary>
        /// Raised when the loading dialog comes up or goes away, so the screen can show it.
        /// </summary>
        public static event EventHandler Changed;

        public static void Init(object activity)
        {
            Instance = new LoadingDialogs();
        }

        private class LoadingDialogs : IUserDialogs
        {
            public void ShowLoading(string title = null)
            {
                LoadingTitle = title ?? string.Empty;
                Changed?.Invoke(this, EventArgs.Empty);
            }

            public void HideLoading()
            {
                LoadingTitle = null;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}

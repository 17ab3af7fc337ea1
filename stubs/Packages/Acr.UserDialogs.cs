// Stand-in for the Acr.UserDialogs package: the loading dialog as state that the device's screen
// shows while it is up.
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

        public static void Init(object activity)
        {
            Instance = new LoadingDialogs();
        }

        private class LoadingDialogs : IUserDialogs
        {
            public void ShowLoading(string title = null)
            {
                LoadingTitle = title ?? string.Empty;
            }

            public void HideLoading()
            {
                LoadingTitle = null;
            }
        }
    }
}

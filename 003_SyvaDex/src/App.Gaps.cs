using System.Windows;

namespace SyvaDex
{
    public sealed partial class App
    {
        /// <summary>
        /// The application's string resource under the key (a string entry of the application
        /// resources); a key with no such entry is returned as it is.
        /// </summary>
        public static string GetAppString(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }
            return Application.Current?.TryFindResource(key) as string ?? key;
        }
    }
}

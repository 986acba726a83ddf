using Xamarin.Forms;

namespace Ralviren.Common
{
    /// <summary>
    /// The signed-in user's values, kept in the application's properties and saved with them so
    /// that a login outlives a restart.
    /// </summary>
    public static class Session
    {
        public static string Get(string key)
        {
            return Application.Current.Properties.TryGetValue(key, out object value) ? value?.ToString() : null;
        }

        public static void UpdateSession(string key, string value)
        {
            Application.Current.Properties[key] = value;
            Application.Current.SavePropertiesAsync();
        }

        public static void Clear()
        {
            Application.Current.Properties.Clear();
            Application.Current.SavePropertiesAsync();
        }
    }
}

// Stand-in for Firebase Remote Config's legacy static API and the Firebase Analytics namespace (not Firebase's code): a
// fetch ends at once and brings no values.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        public string StringValue
        {
            get { return string.Empty; }
        }
    }

    public static class FirebaseRemoteConfig
    {
        public static IEnumerable<string> Keys
        {
            get { return new string[0]; }
        }

        public static Task FetchAsync()
        {
            return Task.CompletedTask;
        }

        public static bool ActivateFetched()
        {
            // Always false, unlike Firebase, true when fetched values activate.
            return false;
        }

        public static ConfigValue GetValue(string key)
        {
            return new ConfigValue();
        }
    }
}

namespace Firebase.Analytics
{
    internal static class NamespacePlaceholder
    {
    }
}

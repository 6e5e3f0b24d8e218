// Stand-in for Unity's SceneManager (not Unity's code): scene files are not part of this build, so a load request is kept and completes at once.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public static class SceneManager
    {
        public static readonly List<string> Requested = new List<string>();

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            Requested.Add(sceneName);
            return new AsyncOperation { isDone = true };
        }
    }
}

// Stand-in for Unity's SceneManager (not Unity's code): scene files are not part of this build, so a load request is kept and
// completes at once; the one active scene holds the root objects and does not change.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public GameObject[] GetRootGameObjects()
        {
            return EngineLoop.RootObjects().ToArray();
        }
    }

    public static class SceneManager
    {
#pragma warning disable 67
        public static event UnityAction<Scene, Scene> activeSceneChanged;
#pragma warning restore 67

        public static Scene GetActiveScene()
        {
            return new Scene();
        }

        public static readonly List<string> Requested = new List<string>();

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            Requested.Add(sceneName);
            return new AsyncOperation { isDone = true };
        }
    }
}

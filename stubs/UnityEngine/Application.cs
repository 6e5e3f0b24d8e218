// Stand-in for Unity's Application (not Unity's code): a desktop player whose data folder comes from GAME_DATA_DIR.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static bool isPlaying
        {
            get { return true; }
        }

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        // No bundle identifier is set for this player.
        public static string bundleIdentifier
        {
            get { return string.Empty; }
        }

        public static string persistentDataPath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void Quit()
        {
            EngineLoop.QuitRequested = true;
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        Android,
        LinuxPlayer
    }
}

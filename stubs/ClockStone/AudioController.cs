// Stand-in for ClockStone Audio Toolkit's AudioController (not its code): nothing is heard; it keeps the ids asked to play.
using System.Collections.Generic;

public static class AudioController
{
    static readonly List<string> played = new List<string>();

    public static void Play(string audioID)
    {
        played.Add(audioID);
    }
}

// Stand-in for ClockStone Audio Toolkit's AudioController (not its code): nothing is heard; it keeps the ids asked to play.
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
    static readonly List<string> played = new List<string>();

    public static void Play(string audioID)
    {
        played.Add(audioID);
    }

    public static void Play(string audioID, Vector3 worldPosition)
    {
        played.Add(audioID);
    }
}

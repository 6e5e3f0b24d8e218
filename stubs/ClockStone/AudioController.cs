// Stand-in for ClockStone Audio Toolkit's AudioController and AudioObject (not its code): nothing is heard; it keeps the
// ids asked to play, and each Play gives an AudioObject that keeps its pitch.
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
    static readonly List<string> played = new List<string>();

    /// <summary>The ids asked to play, in order</summary>
    public static IReadOnlyList<string> Played
    {
        get { return played; }
    }

    public static AudioObject Play(string audioID)
    {
        played.Add(audioID);
        return new AudioObject();
    }

    public static void Play(string audioID, Vector3 worldPosition)
    {
        played.Add(audioID);
    }

    public static void Play(string audioID, Transform parentObj)
    {
        played.Add(audioID);
    }

    public static void Stop(string audioID)
    {
    }
}

public class AudioObject
{
    public float pitch { get; set; } = 1f;
}

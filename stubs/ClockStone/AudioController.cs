// Stand-in for ClockStone Audio Toolkit's AudioController and AudioObject (not its code): nothing is heard; each Play
// gives an AudioObject that keeps its audio id and pitch, and the controller keeps the last one played of each id until
// it is stopped.
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
    static readonly Dictionary<string, AudioObject> playing = new Dictionary<string, AudioObject>();

    public static AudioObject Play(string audioID)
    {
        var audioObject = new AudioObject(audioID);
        playing[audioID] = audioObject;
        return audioObject;
    }

    public static AudioObject Play(string audioID, Vector3 worldPosition)
    {
        return Play(audioID);
    }

    public static AudioObject Play(string audioID, Transform parentObj)
    {
        return Play(audioID);
    }

    public static bool Stop(string audioID)
    {
        return playing.Remove(audioID);
    }
}

public class AudioObject
{
    internal AudioObject(string audioID)
    {
        this.audioID = audioID;
    }

    internal string audioID { get; }

    public float pitch { get; set; } = 1f;
}

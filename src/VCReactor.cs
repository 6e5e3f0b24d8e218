/*
 * Base components that run upgrade work when Player.OnVersionChanged fires, listening only while
 * enabled. The generic form checks every pack in array order against the player's loaded version,
 * and the plain form checks one TargetVersion.
 */
using UnityEngine;

[System.Serializable]
public class VCPackBase
{
    public GameVersion UpdateTo;
}


public abstract class VCReactor<TPack> : MonoBehaviour where TPack : VCPackBase
{
    public TPack[] Packs = new TPack[0];

    protected virtual void OnEnable()
    {
        Mimenia.SDK.Player.OnVersionChanged += CallVersionChanged;
    }

    /// <summary>
    /// Overrides must call base, or the static event keeps a handler for this disabled component.
    /// </summary>
    protected virtual void OnDisable()
    {
        Mimenia.SDK.Player.OnVersionChanged -= CallVersionChanged;
    }

    void CallVersionChanged(Mimenia.SDK.Player _player, GameVersion _gameVersion)
    {
        OnVersionChanged();
        foreach (var _pack in Packs)
        {
            // With loaded 1.2 and current 1.4, packs for 1.3 and 1.4 run, but not 1.2.
            if ((Mimenia.SDK.Player.VersionCurrent >= _pack.UpdateTo) && (_player.VersionLoaded < _pack.UpdateTo)) // pack need to be executed
            {
                ApplyPack(_player, _pack);
            }
        }
    }

    protected virtual void OnVersionChanged()
    {
    }

    protected virtual void ApplyPack(Mimenia.SDK.Player _player, TPack _pack)
    {
    }
}

public abstract class VCReactor  : MonoBehaviour
{
    public GameVersion TargetVersion;

    protected virtual void OnEnable()
    {
        Mimenia.SDK.Player.OnVersionChanged += CallVersionChanged;
    }

    protected virtual void OnDisable()
    {
        Mimenia.SDK.Player.OnVersionChanged -= CallVersionChanged;
    }

    void CallVersionChanged(Mimenia.SDK.Player _player, GameVersion _gameVersion)
    {
        // Fires only when the event's version is below the target and the running build has
        // reached it.
        if ((_gameVersion < TargetVersion) && (GameVersion.Current >= TargetVersion)) // pack need to be executed
        {
            OnVersionChanged(_player);
        }
    }

    protected virtual void OnVersionChanged(Mimenia.SDK.Player _player)
    {
    }

    protected virtual void Reset()
    {
        TargetVersion = GameVersion.Current;
    }
}

using System.Reflection;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using UnityEngine;

/// <summary>
///     What the tests read and do as a player would: the items, a window, a click as the host does, a serialized field.
/// </summary>
public static class Ui
{
    public static PlayerItems Items
    {
        get { return Player.Current.Items; }
    }

    public static T Window<T>() where T : WindowBase
    {
        return GUIManager.Instance.GetWindow<T>();
    }

    public static bool Click(Component _target)
    {
        // The click goes through the host by the target's hierarchy path. False means the host
        // refused it.
        return GameHost.Click(GameHost.PathOf(_target.transform));
    }

    public static T Field<T>(object _owner, string _name)
    {
        // GetField never returns a base class's private fields, so each type in the chain is
        // searched with DeclaredOnly.
        for (var type = _owner.GetType(); type != null; type = type.BaseType)
        {
            var field = type.GetField(_name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (field != null)
                return (T)field.GetValue(_owner);
        }
        // A name that no type declares gives default(T), which is null for reference types.
        return default(T);
    }

    /// <summary>A tap at the screen point of the map point, as the host's tap line does.</summary>
    public static void Tap(Vector3 _world)
    {
        var point = GameCamera.CameraActive.WorldToScreenPoint(_world);
        GameHost.Tap(point.x, point.y);
        // One frame lets the game handle the tap before the test reads any state.
        EngineLoop.Frame(GameHost.FrameTime);
    }
}

using UnityEngine;

/// <summary>
///     Editor wrappers: in a player there is no asset database, so they do nothing.
/// </summary>
public static class EditorTools
{
    public static void SetDirtySafe(Object _object)
    {
    }

    public static T FindOfType<T>(Object _context) where T : Object
    {
        return null;
    }
}

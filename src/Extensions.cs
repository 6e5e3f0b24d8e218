using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
///     Shared extension methods of the game.
/// </summary>
public static class Extensions
{
    /// <summary>A random element (of those that pass the filter); default when there is none.</summary>
    public static T GetRandom<T>(this IList<T> _list, Func<T, bool> _filter = null)
    {
        var candidates = _filter == null ? _list : _list.Where(_filter).ToList();
        if (candidates == null || candidates.Count == 0)
            return default(T);
        return candidates[UnityEngine.Random.Range(0, candidates.Count)];
    }
}

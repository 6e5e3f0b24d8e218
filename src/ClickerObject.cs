using System;
using UnityEngine;

/// <summary>
///     A map clicker with what it shows: its Info.
/// </summary>
public class ClickerObject : ClickerObjectBase
{
    /// <summary>What a clicker shows</summary>
    [Serializable]
    public class ClickerInfo
    {
        public Sprite Icon;
    }

    public ClickerInfo Info = new ClickerInfo();
}

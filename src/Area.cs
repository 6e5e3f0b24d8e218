using System;
using System.Collections.Generic;
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using UnityEngine;

/// <summary>
///     A part of the island's map that is built on once unlocked: its bounds, the level and price to unlock it and the
///     areas it is opened through. Its grid nodes know its index; while locked, its ground can be tapped to buy it.
/// </summary>
public class Area : MonoBehaviour
{
    public static event Action<Area, bool> OnGlobalUnlocked;
    public event Action<bool> OnUnlocked;

    public int Index;
    public int Level;
    public bool UnlockedByDefault;

    [SerializeField]
    private Vector3 center;

    [SerializeField]
    private Vector3 size;

    [SerializeField]
    private List<Item> price = new List<Item>();

    [SerializeField]
    private int[] neighbours = new int[0];

    [SerializeField]
    private GameObject highlight;

    public bool Unlocked { get; private set; }

    /// <summary>Its locked ground can be tapped</summary>
    public bool IsClickable
    {
        get { return GetComponent<BoxCollider>() != null; }
    }

    public IList<Item> ItemPrice
    {
        get { return price; }
    }

    /// <summary>The area's bounds on the map</summary>
    public Bounds ZoneBorder
    {
        get { return new Bounds(center, size); }
    }

    /// <summary>The areas this one is opened through</summary>
    public List<Area> Neighbours
    {
        get { return neighbours.Select(AreaManager.GetArea).ToList(); }
    }

    /// <summary>Locked, and opened through no area or through an unlocked one</summary>
    public bool EnabledForOpen
    {
        get { return !Unlocked && (neighbours.Length == 0 || Neighbours.Exists(a => a.Unlocked)); }
    }

    private void Awake()
    {
        transform.position = center;
        foreach (var _node in AstarPath.active.astarData.gridGraph.GetNodesInArea(new Bounds(center, size)))
        {
            _node.area = Index;
        }
        Set(UnlockedByDefault, false);
    }

    /// <summary>Unlocks or locks the area (a locked one has a ground collider to tap), telling the listeners when asked</summary>
    public void Set(bool _unlocked, bool _notify)
    {
        Unlocked = _unlocked;
        var _ground = GetComponent<BoxCollider>();
        if (_unlocked && _ground != null)
        {
            Destroy(_ground);
        }
        else if (!_unlocked && _ground == null)
        {
            gameObject.AddComponent<BoxCollider>().size = new Vector3(size.x, 0f, size.z);
        }
        if (_notify)
        {
            Notify();
        }
    }

    internal void Notify()
    {
        OnUnlocked.Execute(Unlocked);
        OnGlobalUnlocked.Execute(this, Unlocked);
    }

    public void ToggleHighlight(bool _on)
    {
        highlight.SetActive(_on);
    }

    /// <summary>A tap on the locked ground: highlights the area and offers it</summary>
    private void OnTap()
    {
        AreaManager.instance.Activate(Index);
        GUIManager.Instance.OnAreaSelect(this);
    }
}

/*
 * Keeps a static registry of enabled targets. Each enable adds the instance to Existing and to the
 * list in Links under its Name, then raises the static and then the per-instance enabled event.
 * Each disable undoes those steps in the same order. Find looks up the list for a name and gives
 * null when Links has no entry for it.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK;
using JetBrains.Annotations;
using UnityEngine;

public class DynamicTarget : MonoBehaviour
{
   
    public StringHashed Name = "testTarget";

    public event Action<DynamicTarget> OnThisEnabled, OnThisDisabled;
    public static event Action<DynamicTarget> OnEnabled, OnDisabled;

    public static List<DynamicTarget> Existing = new List<DynamicTarget>();
    private static Dictionary<string, List<DynamicTarget>> Links = new Dictionary<string, List<DynamicTarget>>();


    [CanBeNull]
    public static List<DynamicTarget> Find(string _name)
    {
        List<DynamicTarget> list;
        return Links.TryGetValue(_name, out list) ? list : null;
    }

    void OnEnable()
    {
        DynamicTarget.Existing.Add(this);
        
        OnEnabled.Execute(this);
        OnThisEnabled.Execute(this);
        
        var links = Links.GetOrNew(Name);
        links.Add(this);
    }
		
    void OnDisable()
    {
        DynamicTarget.Existing.Remove(this);
        
        OnDisabled.Execute(this);
        OnThisDisabled.Execute(this);
        
        // Name is read again here, so if it changed while the target was enabled, removal uses a
        // different list from the one the target was added to.
        var links = Links.GetOrNew(Name);
        links.Remove(this);
    }
}

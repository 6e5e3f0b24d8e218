/*
 * Maps each configured clicker entity to its box-collider areas and the pathfinding grid nodes
 * inside them, stored in an array indexed by entity id and built once in Awake. Clickers without
 * settings fall back to the currently unlocked areas, a list rebuilt whenever the area manager
 * raises its applied event. Awake needs the entity database and the active A* grid graph ready.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Pathfinding;
using UnityEngine;

public class BuyableClickersManager : MonoBehaviour
{
    public static BuyableClickersManager Instance;

    private BuyableClickerSettings[] settingsCache;
    
    [SerializeField]
    private List<BuyableClickerSettings> clickerSettings = new List<BuyableClickerSettings>();

    private List<Bounds> unlockedAreas = new List<Bounds>();

    private void Awake()
    {
        Instance = this;
        
        // Sized to maxID + 1 so every id from 0 to maxID indexes a slot directly; ids without
        // settings stay null.
        settingsCache = new BuyableClickerSettings[EntityDatabase.instance.maxID + 1];

        // Iterating backwards means that if two entries share a clicker id, the earlier list entry
        // is written last and wins.
        for (var i = clickerSettings.Count - 1; i >= 0; i--)
        {
            var clickerSetting = clickerSettings[i];

            foreach (var areaCollider in clickerSetting.Areas)
            {
                areaCollider.enabled = false;
                
                // World-space box: the collider's local centre offset by its transform position,
                // with the collider size as given.
                var area = new Bounds(areaCollider.center + areaCollider.transform.position, areaCollider.size);

                clickerSetting.Bounds.Add(area);
                clickerSetting.Nodes.AddRange(AstarPath.active.astarData.gridGraph.GetNodesInArea(area));
            }

            settingsCache[clickerSetting.Clicker.id] = clickerSetting;
        }

        AreaManager.OnAreasApplied += RecreateColliderCache;
    }

    private void OnDestroy()
    {
        AreaManager.OnAreasApplied -= RecreateColliderCache;
    }

    private void RecreateColliderCache()
    {
        // Until this first runs, the fallback list stays empty.
        unlockedAreas.Clear();

        foreach (var area in AreaManager.instance.AreasUnlocked)
        {
            unlockedAreas.Add(area.ZoneBorder);
        }
    }

    public List<GraphNode> GetClickerNodes(EntityData _clicker)
    {
        // Out-of-range ids and ids with no settings both yield null, so callers must handle a null
        // node list.
        var settings = _clicker != null && settingsCache.IsInRange(_clicker.id) ? settingsCache[_clicker.id] : null;
        
        return settings != null ? settings.Nodes : null;
    }

    [NotNull] public List<Bounds> GetClickerAreas(EntityData _clicker)
    {
        var settings = _clicker != null && settingsCache.IsInRange(_clicker.id) ? settingsCache[_clicker.id] : null;

        // Never null, but unconfigured clickers get the shared unlocked-areas list itself, so
        // modifying it alters the cache.
        return settings != null ? settings.Bounds : unlockedAreas;
    }

    public Bounds GetClickerArea(EntityData _clicker)
    {
        return GetClickerAreas(_clicker).GetRandom();
    }

    public Bounds GetNearestArea(Mimenia.SDK.Entities.EntityBase _entity)
    {
        var areas = GetClickerAreas(_entity.EntityData);

        var entityPosition = _entity.ViewObjectPosition;

        foreach (var area in areas)
        {
            if (area.Contains(entityPosition))
            {
                return area;
            }
        }

        // No area contains the entity, so the nearest centre by squared distance wins; centres at
        // squared distances 9 and 4 pick the second. Empty areas return default Bounds.
        Bounds? nearestArea = null;
        var neasrestSqrDist = float.MaxValue;

        foreach (var area in areas)
        {
            var sqrDist = (area.center - entityPosition).sqrMagnitude;

            if (sqrDist < neasrestSqrDist)
            {
                nearestArea = area;
                neasrestSqrDist = sqrDist;
            }
        }

        return nearestArea != null ? nearestArea.Value : default(Bounds);
    }

    [System.Serializable]
    public class BuyableClickerSettings
    {
        public EntityData Clicker;

        public List<BoxCollider> Areas = new List<BoxCollider>();

        [System.NonSerialized]
        public List<Bounds> Bounds = new List<Bounds>();
        
        [System.NonSerialized]
        public List<GraphNode> Nodes = new List<GraphNode>();
    }
}

/*
 * Unit for yard scenes. On Start it begins walking, either along a path found on
 * AutomaticWalkTarget or around the area of that object's box collider. A tap pauses it for two
 * seconds, plays a squash-and-stretch scale tween and passes the tap on to the parent map object.
 * Its size and speed come from the entity data of View, and it reports no other units.
 */
using System.Collections.Generic;
using Mimenia.SDK;
using UnityEngine;

public class YardUnit : Unit
{
    public GameObject AutomaticWalkTarget;
    protected Collider collider;
    private MapObject view;

    [SerializeField]
    protected float speed = 1f;
    
    protected override void Awake()
    {
        base.Awake();

        collider = GetComponent<Collider>();
        // Builds the appearance only when none is assigned yet and a prefab is available.
        if (appearance == null && appearancePrefab != null)
            SetupAppearance();
    }
    
    void Start()
    {
        view = GetComponentInParent<MapObject>();
        
        if (AutomaticWalkTarget)
        {
            var path = AutomaticWalkTarget.GetComponent<UnitPathMono>();
            if (path != null)
            {
                MoveAround(path.Path, null);
            }
            else
            {
                // Without a path, the walk area comes from the MapObject's collider, or else from
                // a BoxCollider on the target itself; with neither, the unit does not walk.
                var target = AutomaticWalkTarget.GetComponent<MapObject>();

                BoxCollider boxCollider;
                if (target == null)
                {
                    boxCollider = AutomaticWalkTarget.GetComponent<BoxCollider>();
                    if (boxCollider == null)
                        return;
                }
                else
                    boxCollider = target.Collider;

                MoveAroundGlobal(boxCollider.GetPoint(), boxCollider.size.xz());
            }
        }
    }

    public void OnTap()
    {
        Pause(2f);
        appearance.OnPause();
        // The keyframes squash the model wider and shorter, then stretch it taller, before it
        // returns to unit scale.
        TweenScaleMulti.Begin(appearance.ScalingNode.gameObject, 0.3f, Vector3.one, new []
        {
            Vector3.one, new Vector3(1.1f, 0.8f, 1.1f), new Vector3(0.95f, 1.1f, 0.95f), Vector3.one
        });
        if (view != null)
            view.OnTap();
    }

    public void Set (Vector3 yardCenter, float yardWidth, float yardHeight) {
	}

    protected override float GetHalfSize()
    {
        var result = 0.5f;
        if (View != null)
            result = View.Entity.EntityData.GetValue("size", result);
        // Returns half the configured size: a size of 2 gives 1, and the default of 0.5 gives
        // 0.25.
        return result*0.5f;
    }
    protected override float GetSpeed()
    {
        // The default of 0.5 is also used when View is null.
        var result = 0.5f;
        if (View != null)
            result = View.Entity.EntityData.GetValue("speed", result);
        return result;
    }
    protected override List<Unit> GetOthers()
    {
        return new List<Unit>();
    }
}

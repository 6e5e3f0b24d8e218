/*
 * Drives a farm or barn's child animators from its entity's job queue events. When the entity's
 * view appears, the controller subscribes to drop, produce-begin, produce-update and
 * produce-finish events, and it unsubscribes when the view disappears. Grow and harvest animations
 * run as coroutines. For animals they play in turn, one after another. For other buildings they
 * wait until the mouse is released and then ripple outward in distance rings from the last
 * animator. Animals are also placed at free spots in the yard.
 */
using UnityEngine;
using Mimenia.SDK.Entities;
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK.Tools;

public class FarmBarnAnimatorsController : MonoBehaviour {

    [System.NonSerialized, HideInInspector]
    public EntityView View;
    [System.NonSerialized, HideInInspector]
    public ComponentJobQueueData JobData;
    /// <summary>
    /// Static, so it is shared by every controller; each ripple or sequence sets it while running
    /// and clears it when it ends.
    /// </summary>
    public static bool inProcess = false;
    [SerializeField]
    public FarmBarnAnimator[] animators;
    public bool IsAnimal;
    public string AnimatorName;
    Vector2 YardSize;
    public UnitPathMono PathData;

    public float speed = 1f;

    public EntityFarm Farm
    {
        get { return View != null ? View.Entity as EntityFarm : null; }
    }
    
    void Awake()
    {
        // The view can sit on a parent or on this object. Without a view and entity nothing is
        // subscribed, so the controller stays idle.
        View = GetComponentInParent<EntityView>() ?? GetComponent<EntityView>();

        if (View == null || View.Entity == null) return;
         
        View.Entity.OnThisEntityVisibility += EntityOnOnThisEntityVisibility;

        var mapData = View.Entity.GetData<ComponentMapObjectData>();
        // Map Z becomes the vector's Y, so YardSize holds the footprint on the ground plane.
        YardSize = new Vector2(mapData.MapSize.x, mapData.MapSize.z);
    }
     
    /// <summary>
    /// Callbacks for every entity arrive here, so only this view counts. Hiding removes the job
    /// handlers so a later show does not add them twice.
    /// </summary>
    private void EntityOnOnThisEntityVisibility(EntityView entityView, bool create) 
    {
        if (entityView != View)
            return;
        if (create)
            Event(); 
        else if (JobData != null)
        {
            JobData.OnDropClaimed -= OnDropUpdate;
            JobData.OnProduceUpdate -= OnProduceUpdate;
            JobData.OnProduceFinish -= OnProduceFinish;
            JobData.OnProduceBegin -= OnProduceBegin;
        }
    }

    void OnDestroy()
    {
        if (View != null && View.Entity != null)
            View.Entity.OnThisEntityVisibility -= EntityOnOnThisEntityVisibility;
    }
    /// <summary>
    /// Only one handler of each kind is added per show, and animals skip the progress updates.
    /// Afterwards the current state is restored: a running job shows grow progress, and otherwise a
    /// waiting drop shows the ready state.
    /// </summary>
    void Event() {
        foreach (var anim in animators)
            anim.Owner = this;
        JobData = View.Entity.GetData<ComponentJobQueueData>();
        if (JobData == null) {
            Debug.LogError("Entity does not have ComponentJobQueueData");
            return;
        }
        JobData.OnDropClaimed += OnDropUpdate;
        if (!IsAnimal)
            JobData.OnProduceUpdate += OnProduceUpdate;
        JobData.OnProduceFinish += OnProduceFinish;
        JobData.OnProduceBegin += OnProduceBegin;

        if (IsAnimal)
        {
            foreach (var anim in animators)
                anim.transform.localPosition = GetYardPosition(anim);
        }

        if (JobData.GetCurrentJob() != null)
        {
            InProcessAll(FarmBarmAnimState.grow, true);
            OnProduceUpdate(JobData, JobData.GetCurrentJob());
        }
        else if (JobData.GotDrop())
        {
            InProcessAll(FarmBarmAnimState.ready, true);
            OnProduceFinish(JobData, JobData.GetCurrentJob());
        }
    }

    /// <summary>
    /// Flags only the animators not yet in the target state, and it cancels any ripple or sequence
    /// already running.
    /// </summary>
    void InProcessAll(FarmBarmAnimState nextState, bool _inProcess=true)
    {
        StopAllCoroutines();
        foreach (var anim in animators)
        {
            if (anim.currentState != nextState)  
            anim.inProcess = _inProcess;
        }
    }

    void ClearAll()
    {
        StopAllCoroutines();
        foreach (var anim in animators)
        { 
            anim.StopAnimation();
        }
    }

    /// <summary>
    /// Ring test of width one when distance is above 1: for distance 3 it accepts (2, 3]. For
    /// distance 1 or less it is a plain radius, so 0.5 accepts up to 0.5.
    /// </summary>
    bool CheckPos(Vector3 a, Vector3 b, float distance = 1.5f)
    {
        float minDist = distance - 1f;
        if (minDist > 0)
        {
            float dist = Vector3.Distance(a, b);
            return dist <= distance && dist > minDist;
        }
        return Vector3.Distance(a, b) <= distance;
    }

    public void StartGrowAnim(FarmBarmAnimState state, FarmBarnAnimator currentAnim)
    {
        StartCoroutine(StartAnimation(state, currentAnim));
    }

    /// <summary>
    /// The chosen animator starts first, then each ring follows. The next ring waits 0.35 s when
    /// anything started, or else only one frame.
    /// </summary>
    IEnumerator StartAnimation(FarmBarmAnimState state, FarmBarnAnimator currentAnim)
    {
        var neighborsByDistance = Neighbors(currentAnim);
        currentAnim.TryStartAnimation(state, 1);
        yield return new WaitForSeconds(0.5f);
        foreach (var nb in neighborsByDistance)
        {
            bool started = false;
            foreach (var nbAnim in nb)
            {
                inProcess = true;
                if (nbAnim.TryStartAnimation(state, 1))
                    started = true;
            }
            if (started)
                yield return new WaitForSeconds(0.35f);
            else
                yield return null;
        }
        inProcess = false;
    }

    /// <summary>
    /// Builds rings one unit wide, starting at radius 1. Their count comes from the larger distance
    /// to the first or last animator plus 2.5: with a farthest distance of 3.2, radii 1 to 5 pass
    /// (5 ≤ 5.7), giving five rings. The current animator is never included.
    /// </summary>
    public List<List<FarmBarnAnimator>> Neighbors(FarmBarnAnimator currentAnim)
    {
        var neighborsByDistance = new List<List<FarmBarnAnimator>>();

        float d1 = Vector3.Distance(currentAnim.myPosition, animators[0].myPosition);
        float d2 = Vector3.Distance(currentAnim.myPosition, animators[animators.Length - 1].myPosition);
        float metrics = 1f;
        float maxDist = d1 > d2 ? d1 : d2;
        while (metrics <= maxDist+2.5f)
        {
            List<FarmBarnAnimator> nb = new List<FarmBarnAnimator>();
            foreach (var anim in animators)
            {
                if (anim == currentAnim)
                    continue;
                if (CheckPos(currentAnim.myPosition, anim.myPosition, metrics))
                    nb.Add(anim);
            }
            metrics += 1;
            neighborsByDistance.Add(nb);
        }
        return neighborsByDistance;
    }

    /// <summary>
    /// Starts the animators in array order, 0.5 s apart. An animator that refuses to start costs
    /// only one frame.
    /// </summary>
    IEnumerator StartAnimation(FarmBarmAnimState state)
    {
        foreach (var anims in animators)
        {
            inProcess = true;
            if (!anims.TryStartAnimation(state, 1))
            {
                yield return null;
                continue;
            }
            yield return new WaitForSeconds(0.5f);
        }
        inProcess = false;
    }
    void OnDropUpdate(ComponentJobQueueData arg1, EntityDrop arg2)
    {
        InProcessAll(FarmBarmAnimState.harvest, false);
        if (IsAnimal)
        {
            StopAllCoroutines();
            StartCoroutine(StartAnimation(FarmBarmAnimState.harvest)); 
        }
        else
            CheckStartAnim(FarmBarmAnimState.harvest);
    }
    
    void OnProduceFinish(ComponentJobQueueData arg1, EntityJob arg2)
    {
        StopAllCoroutines();
        foreach (var anim in animators)
            anim.StartAnimation(FarmBarmAnimState.ready, 1);
    }
    
    void OnProduceUpdate(ComponentJobQueueData jobData, EntityJob job)
    {
        // Maps remaining time to growth stage 0 to 3. With a recipe time of 90 and endingTime −
        // now − 1 = 60, 3·60/90 = 2, so the stage is 1. Near the end it rises to 3. The ending
        // time comes from the queue's current job, while the duration comes from the job passed
        // in.
        int state = 3 - (int)(3f * (jobData.GetCurrentJob().endingTime - Clocks.time - 1) / job.Recipe.Time);
        foreach (var anim in animators)
            anim.TryStartAnimation(state);
    }
    
    void CheckStartAnim(FarmBarmAnimState state = FarmBarmAnimState.grow)
    {
        StopCoroutine(CheckAnimation(state));
        StartCoroutine(CheckAnimation(state));
    }
    /// <summary>
    /// While the left button is held, animators within 0.5 of the pointer's nav position get
    /// MouseEnter, with true only for grow. After release the ripple starts from the last animator.
    /// </summary>
    IEnumerator CheckAnimation(FarmBarmAnimState state)
    {
        while (Input.GetMouseButton(0))
        {
            var currentPos = GameCamera.instance.ScreenPointToNavCoord(Input.mousePosition);
            foreach (var anim in animators)
            {
                if (CheckPos(anim.myPosition, currentPos, .5f))
                    anim.MouseEnter(state == FarmBarmAnimState.grow);
            }
            yield return null;
        }
        int startIndex = animators.Length - 1;
        StartGrowAnim(state, animators[startIndex]);
        StopCoroutine(CheckAnimation(state));
    }
     
    void OnProduceBegin(ComponentJobQueueData arg1, EntityJob arg2)
    {
        // Without a running job nothing changes. Otherwise old animations are stopped before the
        // grow sequence or the drag check starts.
        if (JobData.GetCurrentJob() == null) return;
        InProcessAll(FarmBarmAnimState.grow, false);
        ClearAll();
        if (IsAnimal)
        {
            StopAllCoroutines();
            StartCoroutine(StartAnimation(FarmBarmAnimState.grow));
        }
        else 
            CheckStartAnim(FarmBarmAnimState.grow);
    }

    public void FindIcons()
    {
        // Gathers the child animators again and links each one back to this controller.
        animators = GetComponentsInChildren<FarmBarnAnimator>();
        foreach (var anim in animators)
            anim.Owner = this;
    }

    public Vector3 GetYardPosition(FarmBarnAnimator _except = null)
    {
        // Without a path the point comes from the yard size alone.
        if (PathData.Path == null) return YardSize.RandomXZ(-.4f, .4f);

        int iteration = 0;
        Vector3 point = Vector3.zero;
        // Tries up to five random path points and rejects any that lie within a squared distance
        // of 0.8 of another animator. If all five are taken, the last candidate is returned
        // anyway.
        while (iteration++ < 5)
        {
            var bounds = PathData.Path.GetRandom().Point;
            point = bounds.GetRandomPoint(true, true, View.gameObject.transform);
            bool occupied = false;
            foreach (var anim in animators)
            {
                if (_except == anim) continue;
                if ((anim.transform.localPosition - point).sqrMagnitude < .8f)
                {
                    occupied = true; break;
                }
            }            
            if (!occupied) break;
        }
        return point;
    }
}

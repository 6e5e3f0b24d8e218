/*
 * A generic 2D Spine appearance. It finds a SkeletonAnimation on its own object or its children,
 * turns toward movement targets and plays "walk" while moving. On stop it plays a random idle, and
 * on pause it plays the configured pause animation.
 */
using UnityEngine;

public class UnitAppearance2DSpine : UnitAppearance2D
{
    [HideInInspector]
    public SkeletonAnimation Skeleton;
    protected override void Awake()
    {
        // The component on its own object takes priority. Children, including inactive ones, are
        // searched only if none is found there.
        this.Skeleton = GetComponent<SkeletonAnimation>();
        if (!this.Skeleton)
        {
            this.Skeleton = GetComponentInChildren<SkeletonAnimation>(true);
        }

        this.trans = transform;
        if (!this.ScalingNode)
        {
            this.ScalingNode = this.trans;
        }

        // Unlike the car variant, only Right is captured here, and base.Awake is not called.
        this.Right = Camera.main.transform.right;
    }
    public override void TriggerState(int activeStateID)
    {
        Debug.LogWarning("Can't play animation by hash while using Spine. Object: " + this.name);
    }
    public override void TriggerState(string _animName)
    {
        if (this.Skeleton)
        {
            this.Skeleton.AnimationName = _animName;
        }

    }
    public override void OnMove(Vector3 position, float speed = 1f)
    {
        this.TurnToward(position);
        // "walk" is used for every direction, so this class never chooses a clip by facing.
        this.Skeleton.AnimationName = "walk";
    }
    public override void OnStop()
    {
        // With no idle states configured, the current animation keeps playing.
        if (this.IdleAnimationStates.Count > 0)
        {
            this.Skeleton.AnimationName = this.IdleAnimationStates.GetRandom().Value;
        }
    }
    public override void OnPause()
    {
        // A null or empty pause name leaves the current animation unchanged.
        if (!string.IsNullOrEmpty(this.OnPauseAnimation.Value))
        {
            this.Skeleton.AnimationName = this.OnPauseAnimation.Value;
        }
    }
}

/*
 * The Spine variant of the car appearance. It sets animations by name on a SkeletonAnimation,
 * using the string Value of the same four StringHashed fields. Hash-based triggering only logs a
 * warning.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Billboard))]
public class UnitAppearance2DCarSpine : UnitAppearance2DCar
{
    public SkeletonAnimation Skeleton;

    /// <summary>
    /// Unity calls Reset when the component is added or reset in the editor, which fills in the
    /// Skeleton field ahead of time.
    /// </summary>
    private void Reset()
    {
        this.Skeleton = this.GetComponentInChildren<SkeletonAnimation>(true);
    }

    /// <summary>
    /// This doesn't call base.Awake. Instead it sets trans, ScalingNode, Right and Up itself.
    /// </summary>
    protected override void Awake()
    {
        if (this.Skeleton == null)
        {
            // The search includes inactive children, so the skeleton is found even while it is
            // disabled.
            this.Skeleton = this.GetComponentInChildren<SkeletonAnimation>(true);
        }

        this.trans = transform;
        if (!this.ScalingNode)
        {
            this.ScalingNode = this.trans;
        }

        Right = Camera.main.transform.right;
        Up = Camera.main.transform.up;
    }
    public override void TriggerState(int activeStateID)
    {
        Debug.LogWarning("Can't play animation by hash while using Spine. Object: " + this.name);
    }
    public override void TriggerState(string _animName)
    {
        if (this.Skeleton != null)
        {
            this.Skeleton.AnimationName = _animName;
        }
    }

    public override void OnMove(Vector3 position, float speed = 1f)
    {
        this.TurnToward(position);
        // TurnToward runs first so that IsDown reflects the new target before the clip name is
        // chosen.
        this.Skeleton.AnimationName = this.IsDown ? this.AnimFwdMove.Value : this.AnimBackMove.Value;
    }
    public override void OnStop()
    {
        this.Skeleton.AnimationName = this.IsDown ? this.AnimFwdIdle.Value : this.AnimBackIdle.Value;
    }
}

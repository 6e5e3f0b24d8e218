/*
 * Drives the car appearance through a Unity Animator. OnMove scales the playback speed by the step
 * size, turns toward the target, then plays the forward or back clip according to IsDown.
 * Triggering a state or stopping resets the speed to 1.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UnitAppearance2DCarMechanim : UnitAppearance2DCar
{
    public override void TriggerState(int _animNameHash)
    {
        // The speed is reset so a state triggered after OnMove doesn't keep the slowed rate.
        this.Animator.speed = 1f;
        base.TriggerState(_animNameHash);
    }
    public override void TriggerState(string _stateName)
    {
        this.Animator.speed = 1f;
        base.TriggerState(_stateName);
    }
    public override void OnMove(Vector3 position, float speed = 1f)
    {
        if (!this.IsAnimatorReady)
        {
            return;
        }

        var diff = position - this.trans.position;
        // A speed of zero or less falls back to 3, and the result is capped at 1. For example, a
        // step of 0.025 at speed 3 gives 60 × 0.025 / 3 = 0.5.
        this.Animator.speed = Mathf.Min(1f, 60f * diff.magnitude / (speed > 0f ? speed : 3f));
        this.TurnToward(position);
        this.Animator.Play(this.IsDown ? this.AnimFwdMove.Hash : this.AnimBackMove.Hash);
    }
    public override void OnStop()
    {
        if (!this.IsAnimatorReady)
        {
            return;
        }

        this.Animator.speed = 1f;
        this.Animator.Play(this.IsDown ? this.AnimFwdIdle.Hash : this.AnimBackIdle.Hash);
    }
}

/*
 * A 2D car appearance that picks one of four facings from the target's position along the camera's
 * up and right axes. Depth toward the camera is ignored.
 */
using UnityEngine;

public class UnitAppearance2DCar : UnitAppearance2D
{
    protected Vector3 Up;
    public StringHashed AnimFwdMove = "edet_levo";
    public StringHashed AnimBackMove = "edet_pravo";
    public StringHashed AnimFwdIdle = "stoit_levo";
    public StringHashed AnimBackIdle = "stoit_pravo";

    protected bool IsDown = true;

    protected override void Awake()
    {
        base.Awake();
        this.Up = Camera.main.transform.up;
    }
    public override void TurnToward(Vector3 targetPosition)
    {
        var diffPos = targetPosition - this.trans.position;
        var dotRight = Vector3.Dot(this.Right, diffPos);
        var dotUp = Vector3.Dot(this.Up, diffPos);

        // If the target lies within 0.001 of the unit on both axes, the previous facing is kept.
        if (Mathf.Abs(dotRight) < 0.001f && Mathf.Abs(dotUp) < 0.001f)
        {
            return;
        }

        this.IsDown = dotUp < 0f;
        // For example, a target down and to the right gives IsDown true and Reverted = true ^
        // false = true. A target up and to the right gives IsDown false and Reverted = true ^ true
        // = false.
        this.Reverted = (dotRight > 0f) ^ !this.IsDown;
    }
}

/*
 * Faces a 2D unit left or right by the sign of its x scale, judged along the camera's right axis
 * read at Awake.
 */
using UnityEngine;

public class UnitAppearance2D : UnitAppearance
{
    protected Vector3 Right;
    protected override void Awake()
    {
        base.Awake();
        this.Right = Camera.main.transform.right;
    }
    public override bool Reverted
    {
        get { return this.trans.localScale.x < 0f; }
        set
        {
            Vector3 scale = this.trans.localScale;
            scale.x = Mathf.Abs(scale.x) * (value ? -1f : 1f);
            this.trans.localScale = scale;
        }
    }
    public override void TurnToward(Vector3 _position)
    {
        var dot = Vector3.Dot(Right, ((_position - this.trans.position).normalized));
        // Targets straight above, below or at the unit give a dot near zero and keep the current
        // facing.
        if (Mathf.Abs(dot) < 0.001f)
        {
            return;
        }
        // A target to the camera's right gives a negative x scale.
        this.Reverted = (dot) > 0f;
    }
    public override void OnMove(Vector3 position, float speed = 1)
    {
        this.IsMoving = true;
        this.TurnToward(position);
        this.TriggerState(Hash.idMove);
    }
}

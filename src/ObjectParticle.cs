/*
 * Moves a sprite object as a simple particle. Each frame it advances by Speed, spins by
 * AngleSpeed, adds Gravity and multiplies by Drag, can bounce off a horizontal floor in local
 * space, and fades its sprites near the end of Life. With a positive Life, the object is destroyed
 * once its age passes Life. With Life 0, only this component is removed after a bounce leaves it
 * nearly still.
 */
using UnityEngine;
using Mimenia.SDK;

public class ObjectParticle : MonoBehaviour {

    /// <summary> Время жизни объекта, 0 - не умирает.</summary>
    public float Life;

    /// <summary> Гравитация</summary>
    public Vector3 Gravity;

    /// <summary> Угловая скорость </summary>
    public Vector3 AngleSpeed;

    /// <summary> Коэфицент торможения </summary>
    public Vector3 Drag = new Vector3(1f, 1, 1);

    /// <summary> Скорость</summary>
    public Vector3 Speed;

    /// <summary> Коэфицент отталкивания от пола</summary>
    public Vector3 BounseKoef = new Vector3(0.9f, -0.5f, 0.9f);

    private SpriteRenderer[] Spr;
    private Transform Trans;
    private float Time;

    public bool UseBounce;
    public float FloorLevel;


    private void Awake () {
        this.Spr = GetComponentsInChildren<SpriteRenderer>();
        this.Trans = transform;
        this.gameObject.hideFlags = HideFlags.HideInHierarchy;
    }

    private void Start ()
    {
        // A particle spawned below the floor gets its floor lowered to its start height, so it
        // does not bounce at once.
        if (Trans.localPosition.y < FloorLevel)
        {
            FloorLevel = Trans.localPosition.y;
        }
       
        
    }
	
	// Update is called once per frame
	void Update () {


        Trans.localPosition += Speed * UnityEngine.Time.deltaTime;

        Trans.Rotate(AngleSpeed * UnityEngine.Time.deltaTime);

        var DoDie = false;

        // Drag multiplies once per frame regardless of deltaTime, e.g. 0.9 removes 10% of speed
        // every frame.
        this.Speed = Vector3.Scale(Speed + Gravity * UnityEngine.Time.deltaTime, Drag);

        if (UseBounce)
        {
            if (Trans.localPosition.y <= FloorLevel)
            {
                if (Speed.y < 0)
                {
                    DoDie = true;
                    // Puts the particle just under the floor and scales speed; with the default y
                    // factor of -0.5, the fall becomes a rise at half speed.
                    Trans.localPosition = Trans.localPosition.SetY(-0.005f + FloorLevel);
                    Speed = Vector3.Scale(Speed, BounseKoef);
                }
            }
        }
        
        
        for (var i = Spr.Length - 1; i >= 0; i--)
        {
            // With Life 2, alpha is 4 at age 0, 1 at age 1.5 and 0 at age 2; RGB is always reset
            // to white.
            Spr[i].color = new Color(1, 1, 1, Life > 0f ? 4f - (4f* Time / Life) : 1f);
        }

        if (Life > 0f)
        {
            if (this.Time > this.Life)
            {
                Destroy(gameObject);
            }
            this.Time += UnityEngine.Time.deltaTime;
        }
        else if(DoDie && (Speed.sqrMagnitude < 0.01f))
        {
            // Removes only this component; the GameObject and its sprites remain.
            Destroy(this);
        }

	}
}

/*
 * Wraps one foam sprite for FoamController: Start records its starting local y position and scale
 * and exposes them read-only, and the Alpha setter tints the sprite white at a capped opacity.
 */
using UnityEngine;

using UnityStandardAssets.ImageEffects;

public class Foam : MonoBehaviour
{
    public SpriteRenderer sprite;

    public float Start_P_Y
    {
        get
        {
            return start_pos_y;
        }
    }

    public float Start_S_Y
    {
        get
        {
            return start_scale_y;
        }
    }

    public float Start_S_X
    {
        get
        {
            return start_scale_x;
        }
    }

    private float start_pos_y;
    private float start_scale_y;
    private float start_scale_x;
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        start_pos_y = transform.localPosition.y;
        start_scale_y = transform.localScale.y;
        start_scale_x = transform.localScale.x;
    }


    public float Alpha
    {
        set
        {
            // Only the upper end is capped, so an input of 1 gives alpha 0.6.
            if(value > 0.6f)
            {
                value = 0.6f;
            }

            sprite.color = new Color(1f,1f,1f,value);
        }
    }
}

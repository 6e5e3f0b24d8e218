/*
 * Animates foam sprites as a sine wave each frame, also in the editor. Rising foam is shifted and
 * widened from its stored start width, receding foam keeps its width, and opacity follows the
 * wave.
 */
using UnityEngine;

using UnityStandardAssets.ImageEffects;

[ExecuteInEditMode]
public class FoamController : MonoBehaviour
{
	public float offset;
	public Foam[] myFoams;

    float currenMove;
    float prevMove;

    bool toCoast;

    Vector3 pos;

    public float amplitude = 1f;
    public float speed = 1f;

    void UpdateWaves()
    {
        prevMove = currenMove;
        // Ranges from -2*amplitude to 0; with amplitude 1, a value of -1 while rising puts foam at
        // y -1, adds 0.3 to start width, sets height 1.5 and alpha 1, capped to 0.6.
        currenMove = amplitude * Mathf.Sin((Time.time * speed) + offset) - amplitude;
        toCoast = prevMove <= currenMove;
        for (int i = 0; i < myFoams.Length; i++)
        {
            // Foam not seen by any camera is left untouched.
            if(myFoams[i].sprite.isVisible) 
            {
                if (toCoast)
                {
                    myFoams[i].gameObject.transform.localPosition = new Vector3(0f, currenMove, 0f);
                    myFoams[i].gameObject.transform.localScale = new Vector3((myFoams[i].Start_S_X - currenMove*0.3f), 1f - (currenMove * 0.5f), 1f); 
                }
                else
                {
                    myFoams[i].gameObject.transform.localPosition = new Vector3(0f, (currenMove * 0.1f), 0f); 
                    myFoams[i].gameObject.transform.localScale = new Vector3(myFoams[i].gameObject.transform.localScale.x, 1f - (currenMove), 1f); 
                }

                myFoams[i].Alpha = amplitude * 2f + currenMove;
            }
        }
    }

	void Update () 
	{
        UpdateWaves();
    }
}

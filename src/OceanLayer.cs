/*
 * Scrolls the renderer's main texture offset at waveSpeed units per second; the modulo keeps each
 * component below one in magnitude.
 */
using UnityEngine;

using UnityStandardAssets.ImageEffects;

public class OceanLayer : MonoBehaviour
{
    public Vector2 waveSpeed;

    Material mat;

	void Start () 
	{
        mat = GetComponent<Renderer>().material;
	}
	
	void Update () 
	{
        Vector2 v = mat.mainTextureOffset; 

        v.Set((v.x + waveSpeed.x * Time.deltaTime) % 1f, (v.y + waveSpeed.y * Time.deltaTime) % 1f);

        mat.mainTextureOffset = v;
    }
}

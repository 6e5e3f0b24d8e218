/*
 * Waits each frame until the player data reports loaded, then activates every wave object and
 * removes itself so this runs once.
 */
using UnityEngine;

public class FoamLoadController : MonoBehaviour
{
    public GameObject[] waves;

    void Update()
    {
        if (Mimenia.SDK.Player.Current.Loaded)
        {
            AfterLoad();
        }
    }

    void AfterLoad()
    {
        for (int i = 0; i < waves.Length; i++)
        {
            waves[i].SetActive(true);
        }

        GameObject.Destroy(this);
    }
}

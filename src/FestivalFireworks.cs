/*
 * Plays a fireworks burst inside the GUI. The static Play finds the single instance, and Open
 * starts it only once five seconds have passed since level load. The FireworkShow coroutine then
 * spawns or repositions fireworks at random local positions, one per timeDelay. Five seconds later
 * it hides them and deactivates the object. Spawned objects stay in the list and are reused on
 * later shows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mimenia.SDK.GUI;

public class FestivalFireworks : MonoBehaviour
{
    public static FestivalFireworks Instance;

    public Transform[] fireworkPrefab;
    public int fireworkCount;
    public float timeDelay = 0.2f;
    List<GameObject> fireworks = new List<GameObject>();

    Vector2 fireworkTransform = new Vector2();

    void Awake()
    {
        Instance = this;
    }

    public static void Play()
    {
        // The search includes inactive children, since an inactive object's Awake has not yet set
        // Instance.
        if (Instance == null)
        {
            Instance = GUIManager.Instance.GetComponentInChildren<FestivalFireworks>(true);
            if (Instance == null)
            {
                Debug.LogError("Fireworks is null");
                return;
            }
        }

        Instance.Open();
    }

    bool TryOpen()
    {
        return Time.timeSinceLevelLoad >= 5f;
    }

    public void Open()
    {
        if (!TryOpen()) return;

        gameObject.SetActive(true);
        StartCoroutine(FireworkShow());
    }

    void Close()
    {
        gameObject.SetActive(false);
    }

    Vector2 NewFireworkTransform()
    {
        // Integer Random.Range excludes its maximum, so offsets span -450..449 horizontally and
        // -250..249 vertically.
        fireworkTransform.x = Random.Range(-450, 450);
        fireworkTransform.y = Random.Range(-250, 250);
        return fireworkTransform;
    }

    public IEnumerator FireworkShow()
    {
        AudioController.Play("firework");

        WaitForSeconds sec = new WaitForSeconds(timeDelay);

        // The first show starts with an empty list and creates fireworkCount objects; later shows
        // with enough objects reposition the existing ones.
        if (fireworks.Count < fireworkCount)
        {
            for (int i = 0; i < fireworkCount; ++i)
            {
                Transform newItemObjectTransform = Instantiate(fireworkPrefab[Random.Range(0, fireworkPrefab.Length)]);
                newItemObjectTransform.SetParent(transform);
                newItemObjectTransform.localScale = Vector3.one;
                newItemObjectTransform.localPosition = NewFireworkTransform();
                newItemObjectTransform.gameObject.SetActive(true);
                fireworks.Add(newItemObjectTransform.gameObject);
                yield return sec;
            }
        }
        else
        {
            foreach (GameObject firework in fireworks)
            {
                firework.transform.localPosition = NewFireworkTransform();
                firework.SetActive(true);
                yield return sec;
            }
        }


        yield return new WaitForSeconds(5f);
        
        // Yielding null hides one firework per frame before Close deactivates the whole object.
        foreach (GameObject firework in fireworks)
        {
            firework.SetActive(false);
            yield return null;
        }
        Close();
    }
}

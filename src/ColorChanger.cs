using UnityEngine;
using UnityEngine.UI;

public class ColorChanger : MonoBehaviour
{
    public Color[] Colors;

    public int timer;

    private float tm;

    public Image image;

    public Animation animation;

    private int cno;

    void Update()
    {
        tm -= Time.deltaTime;

        if (tm < 0)
        {
            tm = timer;

            if (++cno >= Colors.Length)
                cno = 0;

            image.color = Colors[cno];
        }

        tm2 -= Time.deltaTime;

        if (tm2 < 0)
        {
            tm2 = Random.Range(5, 30);

            animation.Play();
        }
    }

    private float tm2;
}

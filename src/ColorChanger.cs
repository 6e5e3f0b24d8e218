/*
 * Cycles the image through Colors and replays the animation at random intervals, each driven by
 * its own per-frame countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorChanger : MonoBehaviour
{
    public Color[] Colors;

    public int timer;

    private float colorTimer;

    public Image image;

    public Animation animation;

    private int colorIndex;

    void Update()
    {
        colorTimer -= Time.deltaTime;

        if (colorTimer < 0)
        {
            colorTimer = timer;

            // Increment comes before the wrap, so with three colours the index runs 1, 2, 0, 1.
            // The integer Range below gives a whole 5 to 29 seconds.
            if (++colorIndex >= Colors.Length)
                colorIndex = 0;

            image.color = Colors[colorIndex];
        }

        animationTimer -= Time.deltaTime;

        if (animationTimer < 0)
        {
            animationTimer = Random.Range(5, 30);

            animation.Play();
        }
    }

    private float animationTimer;
}

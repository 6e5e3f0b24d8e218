/*
 * Plays a random numbered Animator state at start and again every timeDelay seconds while the
 * coroutine runs.
 */
using System.Collections;
using UnityEngine;

public class RandomAnimatorController : MonoBehaviour {

    [SerializeField]
    Animator myAnimator;

    public float timeDelay = 8f;
    public int maxAnimCount = 5;
    void StartRandomAnimation()
    {
        // The upper bound is exclusive, so maxAnimCount 5 picks states 1 to 4.
        int randomVal = Random.Range(1, maxAnimCount);
        myAnimator.CrossFade(randomVal.ToString(), 0f);
    }

    IEnumerator UpdateAnimation()
    { 
        while (true)
        {
            StartRandomAnimation();
            yield return new WaitForSeconds(timeDelay);
        }
    }

    void Start() {
        StartCoroutine(UpdateAnimation());
    }
}

/*
 * Plays the assigned Animator's "start" or "end" state when told to start or stop.
 */
using UnityEngine;

public class ProduceAnimator : MonoBehaviour {
    [SerializeField] Animator personage;

    public void StartAnimate () {
        personage.Play("start");
    }

    public void StopAnimate () {
        personage.Play("end");
    }
}

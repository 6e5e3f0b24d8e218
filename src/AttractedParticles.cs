using System;
using System.Collections;
using UnityEngine;

/// <summary>
///     Particles drawn to the point they were spawned at: ActionsOnArrive when they reach it, ActionsAfterArrive when
///     they have gone; then the object is despawned.
/// </summary>
public class AttractedParticles : MonoBehaviour
{
    public Action ActionsOnArrive;
    public Action ActionsAfterArrive;

    [SerializeField]
    private float arriveTime = 0.5f;

    [SerializeField]
    private float fadeTime = 0.3f;

    private void OnEnable()
    {
        StartCoroutine(Attract());
    }

    private IEnumerator Attract()
    {
        yield return new WaitForSeconds(arriveTime);
        ActionsOnArrive.Execute();
        yield return new WaitForSeconds(fadeTime);
        ActionsAfterArrive.Execute();
        Despawn();
    }

    /// <summary>Back to its pool: hidden, with no actions left</summary>
    public void Despawn()
    {
        ActionsOnArrive = null;
        ActionsAfterArrive = null;
        gameObject.SetActive(false);
    }
}

/*
 * Forwards Play and Stop to one ParticleSystem; Reset, run by the editor, finds it on this object
 * or its children.
 */
using UnityEngine;

public class AnimatorParticleController : MonoBehaviour
{
    public ParticleSystem Target;

    public void Play()
    {
        Target.Play();
    }

    public void Stop()
    {
        Target.Stop();
    }

    private void Reset()
    {
        Target = GetComponentInChildren<ParticleSystem>();
    }
}

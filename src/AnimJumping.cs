/*
 * Makes a target hop repeatedly. On enable it restores the target's scale and records its local
 * position. It then starts a coroutine that waits a random delay and loops through a squash, a
 * stretch, a sine-curved jump and a settling squash, pausing a random time between hops. The
 * static JumpAnimation overloads run the same sequence on any Transform, either once or looped.
 */
using System.Collections;
using UnityEngine;

public class AnimJumping:PopOnEnable
{
    public float JumpHeight = 0.8f;
    public bool JumpInLocalSpace = true;
    private Vector3 basePosition;

    protected override void OnEnable()
    {
        TransformTarget.localScale = baseScale;
        base.OnEnable();
        basePosition = TransformTarget.localPosition;

        // The offset is fixed at enable time; in local mode it uses the target's up axis at that
        // moment, so rotating the target later does not change the jump direction.
        StartCoroutine(JumpAnimation(TransformTarget, (JumpInLocalSpace ? TransformTarget.up : Vector3.up) * JumpHeight));
    }

    void OnDisable()
    {
        TransformTarget.localPosition = basePosition;
    }

    public static IEnumerator JumpAnimation(Transform _target, float _height, bool _isLooped=true)
    {
        return JumpAnimation(_target, Vector3.up * _height, _isLooped);
    }
    public static IEnumerator JumpAnimation(Transform _target, Vector3 _jumpOffset, bool _isLooped=true)
    {
        yield return new WaitForSeconds(Random.Range(0.1f, 2));
        Vector3 baseScale = _target.localScale;
        while (true)
        {
            //SQUASH
            var twn = TweenScaleMulti.Begin(_target.gameObject, 0.15f, baseScale, new[] { Vector3.one, new Vector3(1.05f, 0.95f, 1.05f) });
            while (twn.enabled)
                yield return null;

            //STRETCH
            TweenScaleMulti.Begin(_target.gameObject, 0.3f, baseScale, new[] { new Vector3(1.05f, 0.95f, 1.05f), new Vector3(0.9f, 1.15f, 0.9f), new Vector3(0.95f, 1.1f, 0.95f) });

            //JUMP
            float time = 0;
            Vector3 pos = _target.localPosition;
            // Time advances 1.5 per second, so a hop lasts about 0.67 s; sin peaks at time 0.5,
            // where JumpHeight 0.8 lifts the target 0.8 units.
            while (time <= 1)
            {
                _target.localPosition = pos + (_jumpOffset * Mathf.Sin(time * Mathf.PI));
                time += Time.deltaTime * 1.5f;
                yield return null;
            }
            _target.localPosition = pos;

            //SQUASH BACK
            twn = TweenScaleMulti.Begin(_target.gameObject, 0.6f, baseScale,
                new[] { new Vector3(1.05f, 0.95f, 1.05f), new Vector3(1.09f, 0.88f, 1.09f), new Vector3(0.98f, 1.05f, 0.98f), Vector3.one });
            while (twn.enabled)
                yield return null;

            if (!_isLooped)
                yield break;

            yield return new WaitForSeconds(Random.Range(1f, 4f));
        }
    }
}

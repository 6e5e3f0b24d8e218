/*
 * Releases one balloon when its tent is destroyed. The holding joint is removed, the balloon
 * becomes a particle with a random 3.5–6 second life, and it gets an upward impulse pushed out
 * from the tent's centre.
 */
using Mimenia.SDK;
using System.Collections;
using UnityEngine;

public class BalloonController : MonoBehaviour, TentGenerator.ITentPart {
    public Joint MainJoint;
    public void PlayDestroy(TentGenerator _owner) {
        Destroy(MainJoint);
        StartCoroutine(DestroyRoutine(_owner));
    }
    private IEnumerator DestroyRoutine(TentGenerator _owner) {
        ObjectParticle particle = gameObject.AddComponent<ObjectParticle>();
        particle.Life = Random.Range(3.5f, 6);

        Rigidbody body = GetComponent<Rigidbody>();
        // The blast radius is three times the length of the tent's size vector.
        body.AddExplosionForce(1, _owner.transform.position, _owner.Size.magnitude * 3, 2, ForceMode.Impulse);
        yield return null;
    }
    private void Reset() {
        MainJoint = GetComponent<Joint>();
    }
}

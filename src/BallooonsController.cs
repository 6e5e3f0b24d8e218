/*
 * Frees a bunch of balloons. The holder becomes a three-second particle, and each balloon is
 * unparented with its world position kept, then released by its own PlayDestroy.
 */
using Mimenia.SDK;
using UnityEngine;

public class BallooonsController : MonoBehaviour, TentGenerator.ITentPart {
    public BalloonController[] Balloons;

    public void PlayDestroy(TentGenerator _owner) {
        ObjectParticle particle = gameObject.AddComponent<ObjectParticle>();
        particle.Life = 3;

        foreach (var balloon in Balloons) {
            balloon.transform.SetParent(null, true);
            balloon.PlayDestroy(_owner);
        }
    }
}

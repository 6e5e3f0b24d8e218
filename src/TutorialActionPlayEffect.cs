/*
 * Spawns a named effect from the "particles" pool at the position of the first target and starts
 * all of its particle systems. It then hands the effect back to the pool with a delay. The action
 * completes without waiting.
 */
using UnityEngine;
using Mimenia.SDK.Tutorial;
using System.Linq;

public class TutorialActionPlayEffect : TutorialAction 
{
	public const string Name = "Visual/PlayEffect";
	public string EffectName = "Puff";

	protected override string Autoname() {
		return "PlayEffect: " + EffectName;
	}

	protected override void Begin() {
		PlayEffect(Owner.Targets.First(null).ViewObjectPosition);
		Complete();
	}

	private void PlayEffect(Vector3 _position) 
	{
		var pool = PoolManager.Pools["particles"];
		var effect = pool.Spawn(EffectName);
		effect.transform.position = _position;
		// The true argument takes in inactive child particle systems too.
		foreach (var particles in effect.GetComponentsInChildren<ParticleSystem>(true)) {
			particles.Play();
		}
		pool.Despawn(effect, 4);
	}
}

/*
 * Shows a clicker object as a sprite taken from Info.Icon. When collected, it stops taking clicks,
 * plays a scale tween with a puff after 0.08 s, and despawns to the "clickers" pool after 0.1 s.
 */
using UnityEngine;

public class ClickerObjectIcon : ClickerObject {
	[SerializeField] SpriteRenderer image;

	protected override void OnInit()
	{
		base.OnInit();
		image.sprite = Info.Icon;
	}

	protected override void Reset()
	{
		base.Reset();
		cldr.size = new Vector3(1, 1, 0.1f);

		if(!GetComponentInChildren<Billboard>()) {
			gameObject.AddComponent<Billboard>();
		}

		image = GetComponentInChildren<SpriteRenderer>() ?? gameObject.AddComponent<SpriteRenderer>();
	}

	protected override void OnCollected()
	{
		IsClickable = false;
		// A negative x scale means a mirrored icon, and dir keeps each tween key mirrored the same
		// way.
		float dir = transform.localScale.x > 0 ? 1 : -1;
		TweenScaleMulti.Begin(gameObject, 0.08f, transform.localScale, new Vector3[] {
			new Vector3(dir, 1, 1),
			new Vector3(dir * 1.2f, 0.9f, 1.2f),
			new Vector3(dir * 1.15f, 1.15f, 1.15f),
			new Vector3(dir * 1.3f, 1.3f, 1.3f)
		});
		this.CallTimeout(PlayPuff, 0.08f);

		PoolManager.Pools["clickers"].Despawn(this.transform, 0.1f);
	}
}

/*
 * Pops clickable objects into view with a scale tween and squashes them away when collected, then
 * plays a pooled particle puff. A collected object goes back to the "clickers" pool or is
 * destroyed. The clickable flag and the collider stay in step through IsClickable, which turns
 * clicks off while a tween runs.
 */
using UnityEngine;

public class ClickerObjectBase : MonoBehaviour {
	[SerializeField] protected BoxCollider cldr;

	protected Vector3 initialScale = Vector3.one;

	private bool isClickable = true;
	protected bool IsClickable
	{
		get { return isClickable; }
		set {
			isClickable = value;
			if (cldr != null) cldr.enabled = value;
		}
	}

	protected virtual void Awake()
	{
		gameObject.layer = LayersManager.clickerLayer;

		// Captured before any tween runs, so the intro grows back to the scale set in the scene.
		initialScale = transform.localScale;

		if(cldr != null) {
			cldr.enabled = isClickable;
		}
	}

	public virtual void Init()
	{
		OnInit();
	}

	protected virtual void OnInit()
	{
		IsClickable = false;
		var t = TweenScaleMulti.Begin(gameObject, 0.3f, initialScale, new Vector3[] {
			Vector3.zero,
			Vector3.one * 1.1f,
			Vector3.one
		});
		// Clicks come back only once the pop-in has finished.
		t.onFinished.Add(new EventDelegate(delegate {
			IsClickable = true;
		}));
	}

	protected virtual void OnCollected()
	{
		IsClickable = false;
		// Keeps a mirrored object's negative x sign through all the squash keyframes.
		float dir = transform.localScale.x > 0 ? 1 : -1;
		TweenScaleMulti.Begin(gameObject, 0.5f, transform.localScale, new Vector3[] {
			new Vector3(dir, 1, 1),
			new Vector3(dir * 1.2f, 0.9f, 1.2f),
			new Vector3(dir * 1.15f, 0.95f, 1.15f),
			new Vector3(dir * 1.1f, 1.1f, 1.1f),
			new Vector3(dir, 1, 1),
			Vector3.zero
		});
		this.CallTimeout(PlayPuff, 0.5f);

		SpawnPool pool = PoolManager.Pools["clickers"];
		if (pool.IsSpawned(this.transform)) {
			// The one-second delay lets the 0.5s tween and the puff at 0.5s play before removal.
			pool.Despawn(this.transform, 1);
		}
		else {
			Destroy(gameObject, 1);
		}
	}

	public void Despawn()
	{
		SpawnPool pool = PoolManager.Pools["clickers"];
		if (pool.IsSpawned(this.transform)) {
			pool.Despawn(this.transform);
		}
		else {
			Destroy(gameObject);
		}
	}

	protected void PlayPuff()
	{
		PlayPuff(transform.position);
	}

	public static Transform PlayPuff(Vector3 _position, string _effectName = "Puff")
	{
		SpawnPool pool = PoolManager.Pools["particles"];
		Transform ef = pool.Spawn(_effectName);
		ef.transform.position = _position;
		// Four seconds is the minimum; a child with duration 2 and max start lifetime 3 raises it
		// to 5.
		float duration = 4;
		foreach (ParticleSystem ps in ef.GetComponentsInChildren<ParticleSystem>(true)) {
			ParticleSystem.MainModule psm = ps.main;
			duration = Mathf.Max(duration, psm.duration + psm.startLifetime.constantMax);
			ps.Play();
		}

		pool.Despawn(ef, duration);
		return ef;
	}

	protected virtual void Reset()
	{
		// Uses a BoxCollider on this object or a child, or adds one, and makes it a trigger.
		cldr = GetComponentInChildren<BoxCollider>() ?? gameObject.AddComponent<BoxCollider>();
		cldr.isTrigger = true;
	}
}

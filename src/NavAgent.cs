/*
 * Holds the agent's shared state, which the other partial files read and set: the waypoint queue,
 * the current path, and the moving and constructingPath flags. Awake makes sure a Seeker exists
 * and registers an optional modifier with it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;

public partial class NavAgent : MonoBehaviour
{
	public delegate void DirectionEventHandler(Vector3 point);
	public delegate void EventHandler();

	Queue<Vector3> waypoints;
	Vector3[] path;

	bool moving;
	bool constructingPath;

	[System.NonSerialized]
	public bool WaitForGateCheck;
	public EventHandler onStop;
	public DirectionEventHandler onMove;

	Seeker seek;

	void Awake()
	{
		seek = gameObject.GetComponent<Seeker>() ?? gameObject.AddComponent<Seeker>();
		MonoModifier mod = gameObject.GetComponent<MonoModifier>();
		if (mod != null) {
			seek.RegisterModifier(mod);
		}
	}

	public bool IsMoving()
	{
		// Also true while a path request is still pending.
		return moving || constructingPath;
	}


	void OnEnable()
	{}

	void OnDisable()
	{
		// Clears the flags directly, so onStop is not raised and any pending path callback is
		// discarded.
		moving = false;
		constructingPath = false;
	}

	void Refresh(EntityBuilder _entityBuilder, bool _b)
	{
		// Если текущий путь перестал быть проходимым, то пересчитать его для текущей цели, при условии что агент в пути
		if (_b && moving) {
			// ConstructPath requests a path to the next queued waypoint; with an empty queue it
			// stops the agent.
			ConstructPath();
		}
	}
}

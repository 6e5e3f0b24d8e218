/*
 * Moves the agent through a queue of waypoints. MoveToPoint stores the points and starts a
 * coroutine that waits for the map grid. ConstructPath then asks the Seeker for a path to the next
 * waypoint, and the path callback starts MoveRoutine. MoveRoutine never moves the transform
 * itself: it reports the next node through onMove, and at each path end it either chains to the
 * next waypoint or stops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;

public partial class NavAgent : MonoBehaviour
{
	public bool MoveToPoint(params Vector3[] _points)
	{
		if (_points.Length == 0) {
			return false;
		}
		if(_points.Length <= 1){
			// A single target closer than about 0.71 units (squared distance under 0.5) counts as
			// already reached, so the agent stops and no path is requested.
			if((_points.Last() - transform.position).sqrMagnitude < 0.5f){
				Stop();
				return false;
			}
		}
		waypoints = new Queue<Vector3>(_points);
		if (constructingPath) {
			Stop();
			return false;
		}
		StopCoroutine("ConstructPathRoutine");
		if (gameObject.activeInHierarchy) {
			StartCoroutine("ConstructPathRoutine");
		}
		return true;
	}

	IEnumerator ConstructPathRoutine()
	{
		constructingPath = true;
		while (!Map.gridReady) {
			yield return null;
		}
		ConstructPath();
	}

	void ConstructPath()
	{
		if (waypoints.Count == 0) {
			Stop();
			return;
		}
		constructingPath = true;
		seek.StartPath(transform.position, waypoints.Dequeue(), delegate(Path p) {
			// The result is ignored once Stop or OnDisable has cleared constructingPath, or once
			// the component has been destroyed.
			if (!constructingPath) {
				return;
			}
			if (this == null) {
				return;
			}
			if (moving) {
				Stop();
			}
			path = p.vectorPath.ToArray();
			constructingPath = false;
			OnPathCalculated();
			if (gameObject.activeSelf) {
				StartCoroutine(MoveRoutine(path));
			}
		});
	}

	public void OnPathCalculated()
	{}

	protected IEnumerator MoveRoutine(Vector3[] _path)
	{
		if (_path.Length == 0) {
			yield return null;
			Stop();
			yield break;
		}
		moving = true;
		int lastIndex = _path.Length - 1;
		Transform trans = transform;
		int currentPathIndex = 0;
		Vector3 nextNode = _path[Mathf.Min(lastIndex, currentPathIndex+1)];
		while (moving) {
			if (currentPathIndex == lastIndex) {
				yield return null;
				if (waypoints.Count > 0) {
					// Cleared first, so the next path callback does not call Stop and raise onStop
					// between waypoints.
					moving = false;
					ConstructPath();
					yield break;
				} else {
					Stop();
					yield break;
				}
			}
			if (onMove != null) {
				onMove(nextNode);
			}
			// A node counts as reached within about 0.03 units. For a 3-node path, the agent heads
			// to node 1, then node 2, then ends at index 2.
			if ((trans.position - nextNode).sqrMagnitude < 0.001f) {
				currentPathIndex++;
				nextNode = _path[Mathf.Min(lastIndex, currentPathIndex + 1)];
			}
			yield return null;
		}
	}
}

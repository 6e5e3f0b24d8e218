/*
 * Draws the current path as white segments, with a red sphere at the agent and a thin red post on
 * the path's final node.
 */
using UnityEngine;
public partial class NavAgent : MonoBehaviour
{
	void OnDrawGizmos()
	{
		if (path == null || path.Length == 0) {
			return;
		}
		Gizmos.color = Color.white;
		for (int i = 0; i < path.Length-1; i++) {
			Gizmos.DrawLine(path[i], path[i + 1]);
		}
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position, 0.1f);
		Gizmos.DrawCube(path[Mathf.Max(path.Length-1, 0)], new Vector3(0.1f, 1f, 0.1f));
	}
}

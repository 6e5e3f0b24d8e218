/*
 * Cancels path requests and every coroutine on the agent; onStop fires only if the agent was
 * moving.
 */
using UnityEngine;

public partial class NavAgent : MonoBehaviour
{
	public void Stop()
	{
		seek.ReleaseClaimedPath();
		StopAllCoroutines();
		constructingPath = false;

		if (!moving) {
			return;
		}
		moving = false;
		if (onStop != null) {
			onStop();
		}
	}
}

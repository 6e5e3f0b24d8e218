/*
 * Lets an animatable float drive the sorting order of this object's Renderer or SortingGroup.
 * Awake seeds the float from the current order. In play mode, OnEnable starts a loop that
 * truncates the float to an int and writes it every 0.08 seconds.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
public class AnimatableSortingOrder : MonoBehaviour {

	private Renderer sr;
	private UnityEngine.Rendering.SortingGroup sg;

	[Tooltip("Слой")]
	public float sortingLayer;

	void Awake()
	{
		sr = GetComponent<Renderer>();
		sg = GetComponent<UnityEngine.Rendering.SortingGroup>();

		if (sr != null) {
			sortingLayer = sr.sortingOrder;
		}

		// When both components exist, the SortingGroup's order is the one kept.
		if (sg != null) {
			sortingLayer = sg.sortingOrder;
		}
	}

	void OnEnable()
	{
		if (!Application.isPlaying) return;

		// Stops loops left from an earlier enable so only one writer per component runs.
		StopAllCoroutines();

		if (sr != null) {
			StartCoroutine (SpriteSorter ());
		}

		if (sg != null) {
			StartCoroutine (GroupSorter ());
		}
	}

	private static WaitForSeconds waiter = new WaitForSeconds(0.08f);
	private IEnumerator SpriteSorter()
	{
		while (true) {
			int layer = (int)sortingLayer;
			sr.sortingOrder = layer;
			yield return waiter;
		}
	}

	private IEnumerator GroupSorter()
	{
		while (true ) {
			int layer = (int)sortingLayer;
			sg.sortingOrder = layer;
			yield return waiter;
		}
	}

}

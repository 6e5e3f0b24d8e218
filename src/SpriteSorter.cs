/*
 * Orders child sprite renderers by their depth toward the main camera so that nearer sprites draw
 * on top. Reset assigns consecutive orders once. While enabled, a coroutine recomputes them every
 * 0.1 seconds from each renderer's offset relative to this object. The renderer list is refreshed
 * whenever children change and again when the routine starts.
 */
using System;
using System.Collections;
using UnityEngine;

public class SpriteSorter : MonoBehaviour
{
  /*----Fields----*/
  public SpriteRenderer[] Renderers;

  Coroutine sortingRoutine;

  /*---Messages---*/
  void Reset()
  {
    Renderers = GetComponentsInChildren<SpriteRenderer>(includeInactive:true);

    var fwd = -Camera.main.transform.forward * 1000;
    var cameraPos = Camera.main.transform.position;
    // Renderers are sorted ascending by how far they lie toward the camera. For dot values 5 and
    // −2, the comparison yields 1, so the first renderer sorts after the second.
    Array.Sort(Renderers, (l, r) =>
    {
      return Math.Sign(
        Vector3.Dot(fwd, l.transform.position - cameraPos) -
        Vector3.Dot(fwd, r.transform.position - cameraPos));
    });

    // The array index becomes the order, so the renderer nearest the camera gets the highest
    // value.
    for (int i = Renderers.Length - 1; i >= 0; i--)
      Renderers[i].sortingOrder = i;
  }

  void OnEnable()
  {
    if (Renderers == null)
      Renderers = GetComponentsInChildren<SpriteRenderer>(includeInactive:true);

    this.StartCoroutine(SortingRoutine(), ref sortingRoutine);
  }

  void OnDisable()
  {
    this.StopCoroutine(ref sortingRoutine);
  }

  void OnTransformChildrenChanged()
  {
    Renderers = GetComponentsInChildren<SpriteRenderer>(includeInactive:true);
  }

  /*---Routines---*/
  IEnumerator SortingRoutine()
  {
    var fwd = -Camera.main.transform.forward * 1000;
    var waiter = new WaitForSeconds(0.1f);

    OnTransformChildrenChanged();

    while (true)
    {
      yield return waiter;

      var rootPos = transform.position;
      foreach (SpriteRenderer rend in Renderers)
        rend.sortingOrder = Mathf.RoundToInt(Vector3.Dot(fwd, rend.transform.position - rootPos));
    }
  }
}

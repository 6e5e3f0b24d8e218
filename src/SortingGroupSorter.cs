/*
 * Keeps a SortingGroup on this object only while its children hold sorting groups. Every half
 * second, it orders those child groups by depth toward the camera. The child list is rebuilt
 * whenever children change and once when the routine starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class SortingGroupSorter : MonoBehaviour
{
  List<SortingGroup> childGroups = new List<SortingGroup>();

  Coroutine sortingRoutine;

  /*---Messages---*/
  void OnEnable()
  {
    this.StartCoroutine(SortingRoutine(), ref sortingRoutine);
  }

  void OnDisable()
  {
    this.StopCoroutine(ref sortingRoutine);
  }

  void OnTransformChildrenChanged()
  {
    childGroups.Clear();
    foreach (Transform t in transform)
    {
      // Only the first group found in each child's subtree is tracked, and this includes the child
      // itself.
      var group = t.GetComponentInChildren<SortingGroup>();
      if (group != null)
        childGroups.Add(group);
    }

    var me = GetComponent<SortingGroup>();
    // This check adds a group when child groups exist and none is on this object. It removes this
    // object's group when no child groups remain.
    if ((childGroups.Count == 0) != (me == null))
    {
      if (me == null)
        gameObject.AddComponent<SortingGroup>();
      else
        Destroy(me);
    }
  }

  IEnumerator SortingRoutine()
  {
    // Wait a frame for other things to get initialized right.
    yield return null;

    // The camera direction is captured once, so later camera rotation does not change the order.
    // Multiplying by 1000 keeps small depth gaps distinct after rounding.
    var fwd = -Camera.main.transform.forward * 1000;
    var waiter = new WaitForSeconds(0.5f);

    // Setup
    OnTransformChildrenChanged();
    if (childGroups == null)
    {
      sortingRoutine = null;
      yield break;
    }

    // Update Loop
    while (true)
    {
      yield return waiter;

      // For example, a child 0.02 units further toward the camera than another gets an order 20
      // higher.
      foreach (SortingGroup group in childGroups)
        group.sortingOrder = Mathf.RoundToInt(Vector3.Dot(fwd, group.transform.localPosition));
    }
  }
}

/*
 * Runs even in edit mode. Each frame, this object points at Target and is stretched along its
 * local Z to reach it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RopeDrawer : MonoBehaviour
{
  /*----Fields----*/
  public Transform Target;

  /*---Messages---*/
  void Update()
  {
    if (Target == null)
      return;

    transform.LookAt(Target);

    var offset = transform.position - Target.transform.position;
    // The Z scale equals the distance, so a target 3 units away gives a Z scale of 3.
    transform.localScale = transform.localScale.SetZ(offset.magnitude);
  }
}

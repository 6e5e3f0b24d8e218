/*
 * Each frame, turns this object to face the main camera, passing the NullifyZ setting through.
 */
using UnityEngine;

public class BillboardRealtime : MonoBehaviour
{
  public bool NullifyZ = true;
  
  void Update()
  {
    Billboard.ApplyBillboardRotation(transform, Camera.main, NullifyZ:NullifyZ);
  }
}

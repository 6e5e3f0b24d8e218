/*
 * Holds a single shared registry of materials that static methods read through one instance. Get
 * looks a material up by enum value, and Swap finds a material's group and returns that group's
 * entry for a sprite mode. Awake sets the instance and fills empty swap slots with the default UI
 * material.
 */
using UnityEngine;
using UnityEngine.UI;

public class Materials : MonoBehaviour
{
  /*----Fields----*/
  static Materials instance = null;

  [SerializeField]
  Material[] list = new Material[0];

  [SerializeField]
  SwapList[] swaps = new SwapList[0];

  /*----Constructors----*/
  public Materials()
  {
    // Only the first constructed instance registers here, and Awake later overwrites it with
    // whichever component wakes.
    if (instance == null)
      instance = this;
  }

  /*----Methods----*/
  public static Material Get(MaterialType _type)
  {
    return instance.list.Get((byte)_type, (Material)null);
  }

  public static Material Swap(Material _current, SpriteMode _mode)
  {
    // The first swap list containing the material wins, and the mode's numeric value is used as
    // the index into that list.
    foreach (SwapList swap in instance.swaps)
      for (int i = swap.Materials.Length - 1; i >= 0; i--)
        if (swap.Materials[i] == _current)
          return swap.Materials[(int)_mode];

    // Materials that are in no swap list are returned unchanged.
    return _current;
  }

  /*---Messages---*/
  void Awake()
  {
    // Single Materials for all Components
    instance = this;

    // Guarantee all Swaps have defaults assigned
    foreach (SwapList list in swaps)
      for (int i = list.Materials.Length - 1; i >= 0; i--)
        if (list.Materials[i] == null)
          list.Materials[i] = Graphic.defaultGraphicMaterial;
  }

  /*---Containers---*/
  [System.Serializable]
  class SwapList
  {
    public Material[] Materials = new Material[0];
  }
}

/*
 * Publishes the most recently awakened instance statically, exposing its button globally.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Mimenia.SDK;
using Mimenia.SDK.GUI;

public class ShopButton : MonoBehaviour {
  public static ShopButton Instance;
  public UnityEngine.UI.Button Button;
  
  private void Awake()
  {
    Instance = this;
  }

  void Reset() {
    // Editor Reset fills Button from this GameObject's own component.
    Button = GetComponent<UnityEngine.UI.Button>();
  }
  
}

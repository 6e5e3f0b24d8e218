/*
 * A window that opens to show given info text and closes when its close button is clicked.
 */
using UnityEngine;
using UnityEngine.UI; // Required when Using UI elements.
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Goals;
using Mimenia.SDK.Forest;

public class UISystemInfo : WindowBase {

  [SerializeField] Button closeButton;

  [SerializeField] Text infoText;

  private void Awake()
  {
    closeButton.onClick.AddListener(() => {
      Close();
    });
  }

  public void Show (string pInfo){
    Open();
    // Nothing in this class clears the text on close.
    infoText.text = pInfo;
  }

}

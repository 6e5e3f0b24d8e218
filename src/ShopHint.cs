using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tools;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class ShopHint : MonoBehaviour {

  [SerializeField]
  GUIList descriptionItems;

  [SerializeField]
  Text hintName;

  [SerializeField]
  Text produceText;

  [SerializeField]
  Text coinCountText;

  [SerializeField]
  Text timeText;

  [SerializeField]
  Animator animator;

  public void Init(EntityData entity) {
    StopAllCoroutines();
    descriptionItems.Clear();
    hintName.text = entity.name.Localize();
    switch (entity.Category)
    {
    case EntityCategory.Factory:
    case EntityCategory.Farm:
    case EntityCategory.Plant:
      timeText.transform.parent.gameObject.SetActive(false);
      coinCountText.transform.parent.gameObject.SetActive(false);
      descriptionItems.gameObject.SetActive(true);

      int i = 0;
      ComponentJobQueueSettings ent = entity.GetSettings<ComponentJobQueueSettings>();
      produceText.text = "produce".Localize();
      produceText.enabled = true;
      if (ent.RecipeList != null && ent.RecipeList.Count > 0) {
        foreach (Mimenia.SDK.ItemCraftData rec in ent.RecipeList) {
          ItemPrefab pf = (ItemPrefab)descriptionItems.getElement(i++);
          pf.Init(rec.Item.Data.icon);
        }
      }
      break;
    case EntityCategory.Clicker:
      timeText.transform.parent.gameObject.SetActive(true);
      timeText.text = FilterValues.GetValue<int>(entity, "present_timeout").SecToTime();
      descriptionItems.gameObject.SetActive(true);
      produceText.text = "produce".Localize();
      ItemPrefab cl = (ItemPrefab)descriptionItems.getElement(0);
      cl.Init(FilterValues.GetValue<ItemData>(entity, "present_type").id);
      break;
    default:
      break;
    }
    gameObject.SetActive(true);
  }

  public void Hide() {
    if (gameObject.activeSelf)
    {
      StopAllCoroutines();
      StartCoroutine(PlayAppearence());
    }
  }

  // Disable object with delay
  IEnumerator PlayAppearence () {
    animator.CrossFade("Hide", 0f);
    yield return new WaitForSeconds(0.5f);
    gameObject.SetActive(false);
  }
}

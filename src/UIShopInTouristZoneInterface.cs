/*
 * Shows an NPC customer's quest and lets the player pay for it by dragging a recipe onto that
 * customer. Show opens the window, and only if it actually opened does Init store the entity,
 * build one item slot per quest task, collect the needed items, set the timer and display a copy
 * of the entity's prefab. OnOpen subscribes to the recipe drag events and OnClose removes them,
 * hides the prefab copies and stops coroutines. A drop that lands on the customer's view object
 * calls Payment.Pay with the collected items and CompleteQuest as the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Quests;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.UI;

public class UIShopInTouristZoneInterface : WindowBase
{
    [SerializeField] private Text timeText;
    [SerializeField] private GroupLayoutPool taskItems;
    [SerializeField] private Image mobImage;

    [SerializeField] private GameObject myPrefab;
    
    private EntityNPC entityCustomer;
    private List<Item> needs;
    /// <summary>
    /// Holds the Animator objects of every prefab copy built so far. Nothing in this class removes
    /// entries, so a later customer whose prefab matches reuses an existing copy.
    /// </summary>
    private List<GameObject> allMobs = new List<GameObject>();
    /// <summary>
    /// Seconds UpdateAnimation waits between animation switches.
    /// </summary>
    public float animDelay = 8;
    private Vector2 startPosition;
    [SerializeField] Animator arrowAnimator;
    
    private void CancelQuest()
    {
        // The window closes only if the entity accepts the rejection; otherwise it stays open.
        if (entityCustomer.TryRejectQuest()) Close();
    }

    private void WaitQuest()
    {
        Close();
    }
    
    public override void OnOpen()
    {
        // These subscriptions are paired with the removals in OnClose. Without that pairing, each
        // opening would add another handler.
        UIEventManager.onReciepeDragStart += ReciepeDragStart;
        UIEventManager.onReciepeDragEnd += ReciepeDragEnd;
    }

    private void ReciepeDragStart(int itemId)
    {
        startPosition = Input.mousePosition;
    }

    private void ReciepeDragEnd()
    {
        // A drop counts only when the object under the pointer is the customer's own view object.
        if(GameCamera.instance.ObjectAt(Input.mousePosition) == entityCustomer.ViewGameObject)
            OnRecieptEnter();
    }
    
    private void OnRecieptEnter()
    {
        // needs is the list InitTask built, so Init must have run before a drop can pay.
        Payment.Pay(needs, StatisticTag.Tame, CompleteQuest, null, entityCustomer.ViewGameObject);
    }

    private void CompleteQuest()
    {
        if (entityCustomer.TryCompleteQuest()) Close();
    }
    
    public override void OnClose()
    {
        UIEventManager.onReciepeDragStart -= ReciepeDragStart;
        UIEventManager.onReciepeDragEnd -= ReciepeDragEnd;
        // Only the parents are deactivated; the copies stay cached in allMobs for reuse.
        HideMobsPrefabs();
        StopAllCoroutines();
    }

    public static void Show(EntityNPC entity)
    {
        var window = GUIManager.Instance.GetWindow<UIShopInTouristZoneInterface>();
        window.Open();
        // Init is skipped when Open left the window closed, so a closed window receives no
        // customer state.
        if (window.IsOpened)
            window.Init(entity);
    }

    /// <summary>
    /// Everything before the yield runs immediately inside StartCoroutine, so needs is complete
    /// when Init returns. For example, two tasks fill slots 0 and 1 and add two Items.
    /// </summary>
    private IEnumerator InitTask(IList<QuestTask> tasks)
    {
        var count = 0;
        needs = new List<Item>();
        foreach (var task in tasks)
        {
            DragItemPrefab p = taskItems.getElement(count, true, true).GetComponent<DragItemPrefab>();
            // The slot receives the item id, the count the player currently holds, and the count
            // the task needs.
            p.Init(task.itemID, Player.Current.Items.ItemCount(task.itemID), task.itemCount, false);
            needs.Add(new Item(task.itemID, task.itemCount));
            count++;
        }
        yield return new WaitForSeconds(0.05F);

    }

    private void HideMobsPrefabs()
    {
        foreach (var mob in allMobs)
        {
            // Activation is toggled on the parent because allMobs stores the child that carries
            // the Animator.
            mob.transform.parent.gameObject.SetActive(false);
        }
    }
    
    private void ShowMobsPrefab(GameObject prefab)
    {
        HideMobsPrefabs();
        foreach (var mob in allMobs)
        {
            // Matching is by substring: the first stored object whose name occurs in the prefab's
            // name is reused, and the search stops there. If nothing matches, a new copy is built.
            if (prefab.name.Contains(mob.name))
            {
                mob.transform.parent.gameObject.SetActive(true);
                StartAnim(mob.GetComponent<Animator>());
                return;
            }
        }
        SetMobsPrefab(prefab);
    }

    private void SetMobsPrefab(GameObject prefab)
    {
        var instance = Instantiate(prefab);
        var billBoard = instance.GetComponent<Billboard>();
        // Billboard and UnitAppearance are switched off on this copy only, not on the prefab
        // asset.
        billBoard.enabled = false;
        var appearance = instance.GetComponent<UnitAppearance>();
        appearance.enabled = false;
        
        var sprite = instance.GetComponentsInChildren<SpriteRenderer>();
        foreach (var oneSprite in sprite)
        {
            // Layer 5 is Unity's built-in UI layer, so every sprite renderer of the copy moves
            // onto it.
            oneSprite.gameObject.layer = 5;
        }
        
        var mobGameobject = instance.GetComponentInChildren<Animator>().gameObject;
        allMobs.Add(mobGameobject);
        instance.transform.SetParent(myPrefab.transform);
        instance.transform.localPosition = Vector3.zero;
        // This cancels the child's x scale. A child at scale 2 gives the instance 0.5, so the net
        // x scale is 1.
        instance.transform.localScale = Vector3.one * (1f / mobGameobject.transform.localScale.x);
        instance.transform.rotation = Quaternion.identity;
        StartAnim(mobGameobject.GetComponent<Animator>());
    }

    private void StartAnim(Animator anim)
    {
        anim.CrossFade("Hello", 0F);
        arrowAnimator.CrossFade("Start", 0F);
        // Stopping all coroutines first ensures that only one UpdateAnimation loop drives the
        // current mob.
        StopAllCoroutines();
        StartCoroutine(UpdateAnimation(anim));
    }
    
    private IEnumerator UpdateAnimation(Animator myAnimator)
    {
        while (true)
        {
            yield return new WaitForSeconds(animDelay);
            // The integer Range(0, 2) returns 0 or 1, so each switch picks Hello or Wait with
            // equal chance.
            var nextState = UnityEngine.Random.Range(0, 2) == 0 ? "Hello" : "Wait"; 
            myAnimator.CrossFade(nextState, 0F);
            arrowAnimator.CrossFade("Start", 0F);
        }
    }

    private void Init(EntityNPC entity)
    {
        entityCustomer = entity;
        // This also stops the previous customer's animation loop before the new tasks start.
        StopAllCoroutines();
        StartCoroutine(InitTask(entityCustomer.Quest.tasks));
        // The timer shows only for a positive time; zero or a negative value hides it.
        if (entityCustomer.Quest.time > 0)
        {
            timeText.text = Clocks.SecToTime(entityCustomer.Quest.time);
            timeText.gameObject.SetActive(true);
        }
        else
        {
            timeText.gameObject.SetActive(false);
        }
        
        ShowMobsPrefab(entity.EntityData.prefab);
    }
}

/*
 * Makes a town unit clickable and lets a mob menu drag onto it. Awake gives the unit a 3×3×3 box
 * collider on the clickable layer and subscribes a drag-start handler, which OnDestroy removes.
 * When the event carries this mob's index, the camera observes the drag, and the drag's completion
 * reports the order and ends the menu drag.
 */
using Mimenia.SDK;
using Mimenia.SDK.Quests;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Mob : TownUnit
{
    [HideInInspector]
    public int index;
    new BoxCollider collider;
    System.Action<byte> onMenuDragStart;

    [QuestGiver(QuestType.Citizen)]
    public int giverId;

    public QuestInfo quest
    {
        get
        {
            // Returns the player's active quest given by giverId, or default when there is none.
            return Player.Current.Tasks.ActiveQuests.Find(q => q.questGiver == giverId);
        }
    }
    public string name
    {
        get
        {
            return string.Empty;
        }
    }


    protected override void Awake()
    {
        base.Awake();

        ColliderSetup();
        OrderFeedingSetup();
    }

    void ColliderSetup()
    {
        collider = GetComponent<BoxCollider>();
        if (!collider)
        {
            collider = gameObject.AddComponent<BoxCollider>();
        }
        
        collider.size = Vector3.one * 3;
        
        gameObject.layer = LayersManager.clickableLayer;
    }

    void OrderFeedingSetup()
    {
        // The handler is kept in a field so that OnDestroy can remove the same delegate instance.
        UIEventManager.onMobMenuDragStart += onMenuDragStart = delegate(byte id)
        {
            // id is a byte, so a mob whose index is above 255 never matches.
            if (id != index)
                return;
            
            GameCamera.StartDragOverObserving(this, gameObject, delegate
            {
                if(UIEventManager.onUnitOrderComplete != null)
                    UIEventManager.onUnitOrderComplete(index);
                
                UIEventManager.onMobMenuDragEnd();
            });

        };
    }

    void OnDestroy()
    {
        UIEventManager.onMobMenuDragStart -= onMenuDragStart;
    }
}

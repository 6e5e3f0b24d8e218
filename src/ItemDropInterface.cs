/*
 * Shows dropped items one at a time in a queued window. Show queues an item, arms a drop action
 * and requests the window; Open displays the head item's icon. A click, a camera pre-click or the
 * timer closes it, and closing runs the drop action, which plays particles for the head item,
 * dequeues it and re-shows for the next.
 */
using System.Linq;
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK.Entities;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ItemDropInterface : WindowBase, IPointerClickHandler
{
    [SerializeField] Image itemImage;
    public static ItemDropInterface instance;
    System.Action drop;
    public float time = 3;
    List<Mimenia.SDK.Items.Item> queue = new List<Mimenia.SDK.Items.Item>();

    public void Show(int id, int count, bool isNew = true)
    {
        // After a payment, pending drops and the action are discarded and no window is requested.
        if (Payment.DidPaid)
        {
            drop = null;
            queue.Clear();
            return;
        }

        if (isNew)
        {
            bool cont = false;
            foreach (Mimenia.SDK.Items.Item item in queue)
            {
                // Duplicate ids are ignored, so the first queued count for an id is kept.
                if (item.id == id)
                {
                    cont = true;
                    break;
                }
            }
            if (!cont)
                queue.Add(new Mimenia.SDK.Items.Item(id, count));
        }

        drop = () =>
        {
            if (queue.Count == 0)
                return;

            int currentCount = Mimenia.SDK.Player.Current.Items.ItemCount(queue[0].id);
            HUD.instance.SetupResourceParticles(queue[0].id, Vector3.zero, (int)queue[0].Count, currentCount);
            queue.Remove(queue[0]);
            // Re-shows without adding, since the next item is already at the head of the queue.
            if (queue.Count >= 1)
                Show(queue[0].id, (int)queue[0].Count, false);
        };

        GUIManager.Instance.OpenWindowQueued<ItemDropInterface>();
    }

    public override bool Open(EntityBase _entity)
    {
        // An empty queue returns false without calling the base open.
        if (queue.Count > 0)
        {
            itemImage.sprite = queue[0].Data.icon;
            return base.Open(_entity);
        }
        else
            return false;
    }

    public override void OnOpen()
    {
        GUIVignette.Show(5);
        GameCamera.instance.preClick += OnPreClick;
        StartCoroutine(Wait());
    }

    public override void OnClose()
    {
        GUIVignette.Hide(5);
        GameCamera.instance.preClick -= OnPreClick;
        drop.Execute();
    }

    void OnPreClick()
    {
        StopAllCoroutines();
        Close();
    }

    protected override void Awake()
    {
        instance = this;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Close();
    }

    public IEnumerator Wait()
    {
        yield return new WaitForSeconds(time);
        Close();
    }
}

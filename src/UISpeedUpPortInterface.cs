/*
 * Port window listing upcoming orders. Show ignores the ship argument and calls Init on the shared
 * window. While NextArriveTime is positive and the port is not available, Init only shows a
 * floating localized message and leaves the window closed. Otherwise it opens the window and fills
 * the pool with one ItemPrefab per collected request item id. The port entity is looked up once in
 * Awake, so a current player must exist by then. Both buttons only close the window.
 */
using Mimenia.SDK;
using Mimenia.SDK.Entities;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;
using Tools;


public class UISpeedUpPortInterface : WindowBase
{
    [SerializeField] protected Button closeButton;
    [SerializeField] protected Button extendButton;

    [SerializeField] protected GroupLayoutPool nextOrders;
    private EntityPort port;
    private string localeKey = "boat_comes";

    protected override void Awake()
    {
        base.Awake();
        port = Player.Current.Entities.GetEntity<EntityPort>();
    }

    private void CloseWindow()
    {
        Close();
    }

    private void SpeedUp()
    {
        Close();
    }

    public override void OnOpen()
    {
        closeButton.onClick.AddListener(CloseWindow);
        extendButton.onClick.AddListener(SpeedUp);
    }
    public override void OnClose()
    {
        closeButton.onClick.RemoveAllListeners();
        extendButton.onClick.RemoveAllListeners();
        
    }

    private void SetNextOrder()
    {
        nextOrders.Clear();
        EntityPort.Request[] requests = port.Requests;
        var stuff = new System.Collections.Generic.List<int>();

        foreach (var request in requests)
        {
            // Empty request slots are skipped.
            if (request != null)
                stuff.AddOnce(request.Item.id);
        }

        var count = 0;
        foreach (var item in stuff)
        {
            // Elements are taken by index from zero after the Clear above, so leftovers from an
            // earlier open are reused in order.
            var p = nextOrders.getElement(count, true, true).GetComponent<ItemPrefab>();
            p.Init(item);
            count++;
        }
    }

    private void Init()
    {
        if(port.NextArriveTime > 0  && !port.IsAvailible)
        {
            SoaringText.instance.Init(Language.Get(localeKey));
            return;
        }

        Open();
        SetNextOrder();
    }

    public static void Show(FlyingShip ship)
    {
        GUIManager.Instance.GetWindow<UISpeedUpPortInterface>().Init();
    }
}

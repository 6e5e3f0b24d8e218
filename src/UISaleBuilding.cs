/*
 * Sell confirmation for a placed building. Init cancels pending path changes for factories, farms
 * and houses, and rebuilds a house's fence if it has one. It then turns the sell price, plus any
 * fence price, into coins at 75 percent and shows that total with the building icon. OkButtonClick
 * closes the window, resets the main interface object, deletes a house's fence, and sells the
 * entity for the stored price, so Init must run first.
 */
using Mimenia.SDK;
using Mimenia.SDK.Fences;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Road;
using UnityEngine;
using UnityEngine.UI;
using Enterprise;
using FarmEtap;
using Mimenia.SDK.Entities;
using Mimenia.SDK.Tools;
using HouseEntity;

public class UISaleBuilding : UIMoveBuildingsInStorage
{
	[SerializeField] protected Button closeButton;

	[SerializeField] protected Image priceIcon;
	[SerializeField] protected Text priceText;
	private Item priceItem;
	
	[SerializeField] protected Image houseIcon;
	
	public static void Show(EntityBase entity)
	{
		GUIManager.Instance.GetWindow<UISaleBuilding>().Init(entity);
	}

	public override void Init (EntityBase entity)
	{

		bool needResetFence = entity.EntityData.Category == EntityCategory.Factory ||
		                      entity.EntityData.Category == EntityCategory.Farm ||
		                      entity.EntityData.Category == EntityCategory.House;

		if (needResetFence) Path.Instance.CancelChanges();

		Item fenceItem = null;
		if (entity.EntityData.Category == EntityCategory.House && HouseFenceBuilder.Instance.FenceExists(entity.ID))
		{
			HouseFenceBuilder.Instance.ReBuild(entity.ID);
			fenceItem = HouseFenceBuilder.Instance.GetFencePrice(entity.ID);
		}
		
		Item item = entity.EntityData.SellPrice(null);
		
		int coins = Player.Current.Items.Coins.id;

		// A price in another item is valued at its base price: 4 items with base price 10 give
		// (int)(40 * 0.75) = 30 coins; a coin price of 10 gives 7.
		priceItem =  item.id != coins ? new Item(coins, (int) (item.Data.BasicPrice * (int) item.Count * 0.75f)) : new Item(coins, (int) ((int) item.Count * 0.75f));
		
		// The fence value is added using the same rule, so a house sells with its fence.
		if (fenceItem != null)
			priceItem =  fenceItem.id != coins ? priceItem + new Item(coins, (int) (fenceItem.Data.BasicPrice * (int) fenceItem.Count * 0.75f)) : priceItem + new Item(coins, (int) ((int) fenceItem.Count * 0.75f));
		
		priceIcon.sprite = priceItem.Data.icon;
		priceText.text = priceItem.Count.ToString();
		
		houseIcon.sprite = entity.EntityData.icon;
		
	        base.Init(entity);

	}

	
	
    public override void OkButtonClick(EntityBase entity)
    {   
	    
        
        Close();
	    
        StartCoroutine(UIMainInterface.MainInterface.ResetObject(false));
     
	    if (entity.EntityData.Category == EntityCategory.House)
	    {
		    HouseFenceBuilder.Instance.DeleteFence(entity.ID);
	    }
        Player.Current.Entities.SaleEntity(entity, priceItem);
        
    }

	
    public override void OnOpen()
    {
	    // The listener is removed in OnClose, so reopening does not stack Close calls.
	    closeButton.onClick.AddListener(delegate { Close(); });
        base.OnOpen();
    }

    public override void OnClose()
    {
	    closeButton.onClick.RemoveAllListeners();

        base.OnClose();
    }
}

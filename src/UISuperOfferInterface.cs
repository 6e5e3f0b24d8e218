/*
 * Shows a timed special offer for one OfferType. Show stores the offer and opens the window;
 * OnOpen wires the buttons, fills the price and sale texts and picks coin or gem visuals. Update
 * refreshes the countdown slider every half second and closes the window when the time runs out.
 * OnClose clears the offer and listeners so the next opening starts fresh.
 */
using Mimenia.SDK.IAP;
using Mimenia.SDK.Tools;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Mimenia.SDK.GUI;


public class UISuperOfferInterface : WindowBase {

    [SerializeField] private Button closeButton;
    [SerializeField] private Button buyNowButton;

    [SerializeField] private Text timeText;
    [SerializeField] private UITimeSlider slider;


    [SerializeField] private Text saleValueText;
    [SerializeField] private Text oldPrice;
    [SerializeField] private Text newPrice;
    [SerializeField] private Text salePercent;

    private OfferType myOffer;


    public GameObject[] CoinObjects, GemObjects;

    /// <summary>
    /// Closes the window even when no purchase started; a missing offer or good only logs an error.
    /// </summary>
    void BuyDiamondsNow(){
        if(myOffer != null && myOffer.myGood != null){
            IAPWrapper.Purchase(myOffer.myGood.tag);
        }else{
            Debug.LogError("offer is null");
        }

        Close();
    }

    public void Show(OfferType pOffer)
    {
        // Must be set before Open, since OnOpen reads myOffer without a null check.
        myOffer = pOffer;
        Open();
    }


    public override void OnOpen(){

        // Listeners are added on each open and removed in OnClose, so they don't stack across
        // openings.
        buyNowButton.onClick.AddListener(BuyDiamondsNow);

        closeButton.onClick.AddListener(()=>{
            Close();
        });

        // Passes remaining seconds: offertime 1000 and time 940 give -(940 - 1000) = 60.
        slider.SetWithoutAnimation(-(int)(Clocks.time - SpecialOffers.offertime), myOffer.offerTime);

        saleValueText.text = myOffer.myGood.amount.ToString();
        oldPrice.text = myOffer.baseGood.price;
        newPrice.text = myOffer.myGood.price;
        salePercent.text = "-"+myOffer.sale+"%";

        // Coin objects show when the good isn't bankCurrency and gem objects show when it is, so
        // only one group is active.
        foreach (var el in CoinObjects)
        {
            el.SetActive(myOffer.myGood.id != ItemDatabase.instance.bankCurrency.id);
        }
        foreach (var el in GemObjects)
        {
            el.SetActive(myOffer.myGood.id == ItemDatabase.instance.bankCurrency.id);
        }

        base.OnOpen();
    }
    public override void OnClose(){
        myOffer = null;

        buyNowButton.onClick.RemoveAllListeners();
        closeButton.onClick.RemoveAllListeners();

        UIMainInterface.MainInterface.SpecialOfferButton.GetComponent<EnhancedButton>().Pump();

        base.OnClose();
    }

    /// <summary>
    /// Starts below zero so the first Update refreshes at once.
    /// </summary>
    private float _tm = -1f;

    void Update(){

        if(_tm > 0){
            _tm -= Time.deltaTime;
        }else{
            _tm = 0.5f;

            long left = SpecialOffers.offertime - Clocks.time;

            // Clamped so the slider never shows negative time.
            if(left <= 0){
                left = 0;
                Close();
            }

            slider.Value = (int)left;

        }
    }

}

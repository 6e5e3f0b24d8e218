/*
 * A window with five buttons: close, tourist, coins, experience and service time. Awake attaches a
 * handler to each one and then calls base.Awake. The close button closes the window, and each
 * other button is bound to its own private method.
 */
using Mimenia.SDK;
using Mimenia.SDK.GUI;
using UnityEngine;
using UnityEngine.UI;

public class UIUpgradeTouristShopInterface : WindowBase
{
    [SerializeField] private Button closeButton;
    [SerializeField] private Button touristButton;
    [SerializeField] private Button coinsButton;
    [SerializeField] private Button expirienceButton;
    [SerializeField] private Button serviceTimeButton;

    protected override void Awake()
    {

        // Listeners are attached once in Awake. Attaching them on every opening would make one
        // click fire the same handler several times.
        closeButton.onClick.AddListener(CloseWindow);
        touristButton.onClick.AddListener(AddTourist);
        coinsButton.onClick.AddListener(AddCoins);
        expirienceButton.onClick.AddListener(AddExpirience);
        // The serviceTimeButton is bound to ReduceServiceTime; every other button is bound to a
        // method named after what it adds.
        serviceTimeButton.onClick.AddListener(ReduceServiceTime);
        base.Awake();
    }
    
    private void CloseWindow()
    {
        Close();
    }

    private void AddTourist()
    { 
    }

    private void AddCoins()
    {
   
    }
    
    private void AddExpirience()
    {
  
    }
    
    private void ReduceServiceTime()
    {
    
    }
}

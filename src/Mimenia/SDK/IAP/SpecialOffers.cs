/*
 * Runs at most one timed special offer for the current player, picked from a list of offer types
 * set up in the inspector. Player load and level-up events call RefreshOffers. Update also calls
 * it on a short poll while no offer runs and a cooldown timestamp is stored. RefreshOffers takes
 * the first eligible offer and starts it by setting the shared static expiry offertime. When the
 * offer expires or its bundle is bought, StopOffer sets the static timeout to now plus that
 * offer's cooldown. Both timestamps are saved under "offers" and read back on load, and loading
 * triggers a refresh.
 */
using System;
using System.Collections.Generic;
using Mimenia.SDK.GUI;
using Mimenia.SDK.Items;
using Mimenia.SDK.Tools;
using UnityEngine;

namespace Mimenia.SDK.IAP
{
    /// <summary>
    /// One offer type: the bundle on offer, a base bundle for comparison, and the level, pay and
    /// timing rules that decide when the offer may start.
    /// </summary>
    [Serializable]
    public class OfferType
    {
        public string _tag;
        public string _baseTag;
        public int LevelStart;
        public bool CheckPays = false;
        public int minPays;
        public int maxPays;
        /// <summary>
        /// Added to Clocks.time when the offer starts, giving the expiry.
        /// </summary>
        public int offerTime = 3600; //длительность предложения
        /// <summary>
        /// Added to Clocks.time when the offer stops, giving the timeout before another offer may
        /// start.
        /// </summary>
        public long Cooldown = 3600 * 12;
		
        public VirtualGood myGood
        {
            get { return BankBundles.getByTag(_tag); }
        }
        public VirtualGood baseGood
        {
            get { return BankBundles.getByTag(_baseTag); }
        }

        /// <summary>
        /// Discount as a whole-number percentage, computed from the offered bundle's price relative
        /// to the base bundle's price.
        /// </summary>
        public int sale
        {
            get { return Mathf.RoundToInt(100f - myGood._price/baseGood._price*100f); }
        }
    }

    public class SpecialOffers : MonoBehaviour
    {
        /// <summary>
        /// The running offer, or null when none runs. The timestamps below are static and shared by
        /// every instance.
        /// </summary>
        private OfferType Offer = null;
        public List<OfferType> offers = new List<OfferType>();

        /// <summary>
        /// -1 means no cooldown is set; Save writes only positive values.
        /// </summary>
        public static long timeout = -1; // время таймаута, когда не показывать оффер
        public static long offertime = -1; // время до конца рпедложения

        /// <summary>
        /// Seconds left before Update does its next check, so the checks run at intervals rather
        /// than every frame.
        /// </summary>
        float _tm = -1f;

        void Start()
        {
            Player.OnLoaded += OnPlayerLoad;
            Player.OnLevelUp += LevelUp;
            PlayerItems.OnGlobalPurchased += OnGlobalPurchased;
            PlayerData.SerializationSubscribe<JsonObject>("offers", Save, Load);
            UIMainInterface.MainInterface.SpecialOfferButton.onClick.AddListener(ShowOffer);

            ReFreshUI();
        }

        void OnDestroy()
        {
            Player.OnLevelUp -= LevelUp;
            Player.OnLoaded -= OnPlayerLoad;
            PlayerItems.OnGlobalPurchased -= OnGlobalPurchased;
            UIMainInterface.MainInterface.SpecialOfferButton.onClick.RemoveAllListeners();
        }

        void OnGlobalPurchased(VirtualGood pGood)
        {
            // Buying the offered bundle ends the offer early. The active check comes first so
            // Offer is not null when it is used.
            if (active && pGood.Equals(Offer.myGood))
                StopOffer();
        }

        void OnPlayerLoad(Player pPlayer, bool arg2) { RefreshOffers(pPlayer.IsCurrent()); }
        public void LevelUp(Player pPlayer) { RefreshOffers(pPlayer.IsCurrent()); }

        void ShowOffer()
        {
            if (active)
                GUIManager.Instance.GetWindow<UISuperOfferInterface>().Show(Offer);
            else
                ReFreshUI();
        }

        void Update()
        {
            if (_tm > 0f)
                _tm -= Time.deltaTime;
            else
            if (Offer != null)
            {
                // While an offer runs, its expiry is checked and the countdown shown every half
                // second.
                _tm = 0.5f;
                if (offertime < Clocks.time)
                    StopOffer();
                else
                    UIMainInterface.MainInterface.UpdateOfferTime(offertime - Clocks.time);
            }
            else
            if (timeout > 0)
            {
                // While no offer runs and a cooldown timestamp is stored, a new offer is looked
                // for every two seconds.
                _tm = 2f;
                RefreshOffers(Player.Current.IsCurrent());
            }
            else
            if (timeout > Clocks.time)
                _tm = Clocks.time - timeout;
            else
                _tm = 1000f;
        }

        void StopOffer()
        {
            if (Offer != null)
            {
                offertime = -1;
                // Example: stopping at time 5000 with Cooldown 43200 sets timeout to 48200, and
                // RefreshOffers starts nothing before then.
                timeout = Clocks.time + Offer.Cooldown;
                Offer = null;
            }
            ReFreshUI();
            _tm = 0.5f;
        }

        void RefreshOffers(bool pIsOn)
        {
            if (timeout < Clocks.time && !active && pIsOn)
            {
                int paysum = BankBundles.BuySum;
                int lvl = Player.Current.level;
                // Reset here so that a loop ending without break leaves no offer selected.
                Offer = null;

                for (int i = 0; i < offers.Count; i++)
                {
                    // Offers are tried in list order and the first to pass every check wins.
                    Offer = offers[i];
                    if (Offer != null && Offer.CheckPays)
                    {
                        // Pay checks apply only when CheckPays is set, and the range is inclusive:
                        // with BuySum 50, an offer with minPays 0 and maxPays 10 is skipped.
                        if (paysum < Offer.minPays) { Offer = null; continue; }
                        if (paysum > Offer.maxPays) { Offer = null; continue; }
                    }
                    if (Offer != null && Offer.LevelStart > lvl) Offer = null;
                    else
                    if (Offer != null && timeout > 0 && Clocks.time - Offer.Cooldown < timeout) Offer = null;
                    else
                    if (Offer != null) break;
                }

                if (Offer != null) StartOffer(Offer);
            }
            ReFreshUI();
            _tm = 0.5f;
        }

        void StartOffer(OfferType pOffer)
        {
            // An expiry still in the future is kept, so an offer restored by Load resumes its
            // remaining time instead of restarting.
            if (offertime < Clocks.time)
                offertime = Clocks.time + pOffer.offerTime;
            // Clearing the cooldown lets the active check pass while this offer runs.
            timeout = -1;
            ReFreshUI();
        }

        void ReFreshUI()
        {
            UIMainInterface.MainInterface.RefreshOfferButton(active && Player.Current.IsCurrent());
        }

        /// <summary>
        /// True only when an offer is selected, its expiry has not passed, and no cooldown lies in
        /// the future.
        /// </summary>
        bool active
        {
            get
            {
                if (Offer == null) return false;
                if (offertime < Clocks.time) return false;
                if (timeout > Clocks.time) return false;
                return true;
            }
        }

        JsonObject Save(Player pPlayer)
        {
            JsonObject data = null;

            // Players other than the current one get null, so nothing is stored for them.
            if (pPlayer.IsCurrent())
            {
                data = new JsonObject();
                if (timeout > 0)
                    data.Add("to", timeout);
                if (offertime > 0)
                    data.Add("ot", offertime);
            }
            return data;
        }
        void Load(Player pPlayer, JsonObject _data)
        {
            if (pPlayer.IsCurrent())
            {
                if (_data == null)
                {
                    offertime = -1;
                    timeout = -1;
                }
                else
                {
                    if (_data.ContainsKey("ot")) offertime = JSONHelper.Get<long>(_data, "ot");
                    else offertime = -1;

                    if (_data.ContainsKey("to")) timeout = JSONHelper.Get<long>(_data, "to");
                    else timeout = -1;
                }
                // Refreshing right after loading resumes a saved offer or starts a new one once
                // the cooldown has passed.
                RefreshOffers(true);
            }
        }
    }
}

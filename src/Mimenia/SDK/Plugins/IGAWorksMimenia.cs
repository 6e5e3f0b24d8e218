/*
 * Runs the IgaworksUnityPluginAOS plugin only for builds whose bundle identifier contains "_kor",
 * through one surviving component instance. Awake initialises the plugin and starts the
 * application. Start sets the user id, opens a session, wires coupon, deep link and popup
 * callbacks, then waits for a quiet moment to show a popup. Pause events end and restart the
 * session. The static helpers check that the instance is alive and active before forwarding age,
 * gender and purchase data, and a level-up hook reports reaching level 3.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Mimenia.SDK;
using Mimenia.SDK.Items;
using Mimenia.SDK.GUI;
using IgaworksUnityAOS;

namespace Mimenia.SDK.Plugins
{
	public class IGAWorksMimenia : MonoBehaviour
	{
		static IGAWorksMimenia instance;

		/// <summary>
		/// False when no instance exists or its object is inactive; the static entry points return
		/// early on false.
		/// </summary>
		static bool working
		{
			get
			{
				if(instance == null) return false;
				if(instance.gameObject == null) return false;
				return instance.gameObject.activeSelf;
			}
		}


		void Awake()
		{
			// Builds whose identifier lacks "_kor" never keep this component, so working stays
			// false and the static calls do nothing.
			if(!CurrentBundle.identifier.Contains("_kor"))
			{
				Destroy(this.gameObject);
				return;
			}

			if(instance == null)
			{
				instance = this;

				IgaworksUnityPluginAOS.InitPlugin();
				IgaworksUnityPluginAOS.Common.startApplication();

				Player.OnLevelUp += OnLevelUp;
			}
			else
			{
				Destroy(this.gameObject);
			}
		}

		void Start()
		{
			IgaworksUnityPluginAOS.Common.setUserId(Player.Current.IMEI);

			IgaworksUnityPluginAOS.LiveOps.initialize();
			IgaworksUnityPluginAOS.Common.startSession();

			IgaworksUnityPluginAOS.OnSendCouponSucceed = new IgaworksUnityPluginAOS.onSendCouponSucceed (this.mOnSendCouponSucceed);
			IgaworksUnityPluginAOS.OnSendCouponFailed = new IgaworksUnityPluginAOS.onSendCouponFailed (this.mOnSendCouponFailed);
			IgaworksUnityPluginAOS.OnReceiveDeeplinkData = new IgaworksUnityPluginAOS.onReceiveDeeplinkData (this.mOnReceiveDeeplinkData);

			IgaworksUnityPluginAOS.LiveOps.setLiveOpsPopupEventListener();
			IgaworksUnityPluginAOS.OnLiveOpsCancelPopupBtnClick = new IgaworksUnityPluginAOS.onLiveOpsCancelPopupBtnClick(this.mOnLiveOpsPopupCancel);
			IgaworksUnityPluginAOS.OnLiveOpsPopupClick = new IgaworksUnityPluginAOS.onLiveOpsPopupClick(this.mOnLiveOpsPopupClick);

			IgaworksUnityPluginAOS.LiveOps.requestPopupResource();

			IgaworksUnityPluginAOS.LiveOps.setTargetingData("purchaseCount", IAP.BankAssets.BuyCount);
			IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("ContentLoaded");

			StartCoroutine(WaitForWindow());
		}

		void OnDestroy()
		{
			if(instance == this) instance = null;
			Player.OnLevelUp -= OnLevelUp;
		}

		/// <summary>
		/// Waits three seconds, then until no window is open and a player exists, so the popup does
		/// not appear over an open window.
		/// </summary>
		IEnumerator WaitForWindow()
		{
			yield return new WaitForSeconds(3);

			if(GUIElement<WindowBase>.Opened != null)
				while(GUIElement<WindowBase>.Opened.Count > 0)
					yield return null;

			while(Player.Current == null)
				yield return null;

			ShowPopup();
		}

		void OnApplicationPause(bool pauseStatus)
		{
			if(pauseStatus)
			{
				IgaworksUnityPluginAOS.Common.endSession();
				IgaworksUnityPluginAOS.LiveOps.pause();
			}
			else
			{
				IgaworksUnityPluginAOS.Common.startSession();
				IgaworksUnityPluginAOS.LiveOps.resume();
			}
		}

		void OnLevelUp(Player pPlayer)
		{
			if(Player.Current.level == 3)
				IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("TutorialComplete");

			// Once the player passes level 3 the handler unsubscribes, since only the level-3
			// event is reported.
			if(Player.Current.level > 3) Player.OnLevelUp -= OnLevelUp;
		}

		public static void ShowPopup()
		{
			if(!working) return;
			// The popup is shown only to players at level 3 or higher.
			if(Player.Current != null && Player.Current.level >= 3)
				IgaworksUnityPluginAOS.LiveOps.showPopUp("cartooncity");
		}

		private void mOnReceiveDeeplinkData(string deeplink)
		{
			Debug.Log("deep link data :::: " + deeplink);
		}

		private void mOnLiveOpsPopupCancel()
		{
			Debug.Log("PopupCancel :::: call");
		}

		private void mOnLiveOpsPopupClick()
		{
			Debug.Log("PopupClick :::: call");
			IgaworksUnityPluginAOS.LiveOps.destroyPopup();
			IgaworksUnityPluginAOS.LiveOps.destroyAllPopups();
		}

		public static bool showCouponInterface()
		{
			if(!working) return false;

			IgaworksUnityPluginAOS.Coupon.showCouponDialog(true);
			Debug.Log("Show Coupon interface");

			return true;
		}

		/// <summary>
		/// Coupon rewards are resolved by item name; the quantity is cast to int, and an unknown
		/// name is only logged.
		/// </summary>
		private void mOnSendCouponSucceed(string msg, int itemKey, string itemName, long quantity)
		{
			Item it = Player.Current.Items.GetItem(itemName);
			if(it == null)
				Debug.LogError("Unknown item! [" + itemName + ']');
			else
				Player.Current.Items.AddItem(it.id, (int)quantity);

			Debug.Log("coupon: " + msg + " - " + itemKey + " - " + itemName + " - " + quantity);
		}

		private void mOnSendCouponFailed(string msg)
		{
			Debug.Log("coupon fail " + msg);
		}

		public static void SetAge(int pVal)
		{
			if(!working) return;

			try
			{
				IgaworksUnityPluginAOS.Adbrix.setAge(pVal);
			}
			catch(System.Exception ex)
			{
				Debug.LogError(ex.Message);
			}
		}

		public static void SetLevel(int pVal)
		{
			if(!working) return;
		}

		public static void SetGender(string pVal)
		{
			if(!working) return;

			try
			{
				if(!string.IsNullOrEmpty(pVal))
				{
					// Any value starting with "m" or "M" counts as male and every other non-empty
					// value as female; empty values set nothing.
					if(pVal[0] == 'm' || pVal[0] == 'M')
						IgaworksUnityPluginAOS.Adbrix.setGender(IgaworksUnityPluginAOS.Gender.MALE);
					else
						IgaworksUnityPluginAOS.Adbrix.setGender(IgaworksUnityPluginAOS.Gender.FEMALE);
				}
			}
			catch(System.Exception ex)
			{
				Debug.LogError(ex.Message);
			}
		}

		public static void Buy(string pVal)
		{
			if(!working) return;

			try
			{
				// Refreshes the purchase-count targeting value after each purchase report, as
				// Start does at launch; plugin exceptions are logged, not thrown.
				IgaworksUnityPluginAOS.Adbrix.buy(pVal);
				IgaworksUnityPluginAOS.LiveOps.setTargetingData("purchaseCount", IAP.BankAssets.BuyCount);
			}
			catch(System.Exception ex)
			{
				Debug.LogError(ex.Message);
			}
		}
	}
}

using System;
using AtmocniaJson;
using UnityEngine;
using IgawDisplayAd.Common;

namespace IgawDisplayAd.Banner
{
	/// <summary>
	/// Banner.
	/// </summary>
	public class Banner: IEventCallbackListener
	{
		private BannerPlugin bannerPlugin;
		private string spotKey;

		public static int GRAVITY_TOP = 0;
		public static int GRAVITY_BOTTOM = 1;
		

		/// <summary>
		/// Initializes a new instance of the <see cref="IgawDisplayAd.Banner.Banner"/> class.
		/// </summary>
		/// <param name="spotKey">The spot key.</param>
		/// <param name="gravity">Banner gravity.</param>
		public Banner(string spotKey, int gravity) {
			this.spotKey = spotKey;

			bannerPlugin = new BannerPlugin(this);
			bannerPlugin.createBannerView(spotKey, gravity);
		}

		/// <summary>
		/// Occurs when on banner ad' received success.
		/// </summary>
		public event EventHandler<EventArgs> OnBannerAdReceiveSuccess = delegate {};
		/// <summary>
		/// Occurs when on banner ad' received failed.
		/// </summary>
		public event EventHandler<ErrorResult> OnBannerAdReceiveFailed = delegate {};
		
		void IEventCallbackListener.AdLoadSuccess() {
			Debug.Log ("BannerView.AdLoadSuccess()");
			if(OnBannerAdReceiveSuccess != null)
			{
				OnBannerAdReceiveSuccess(this, EventArgs.Empty);
			}
		}
		void IEventCallbackListener.AdLoadFailed(int errorCode, string errorMessage) {
			Debug.Log ("BannerView.AdLoadFailed() : errorCode > " + errorCode + ", errorMessage > " + errorMessage);
			if(OnBannerAdReceiveFailed != null)
			{
				ErrorResult result = new ErrorResult();
				result.errorCode = errorCode;
				result.errorMessage = errorMessage;
				OnBannerAdReceiveFailed(this, result);
			}
		}
		void IEventCallbackListener.AdClose() {
		}


		/// <summary>
		/// Starts the banner ad.
		/// </summary>
		public void startBannerAd() {
			bannerPlugin.startBannerAd(spotKey);
		}

		/// <summary>
		/// Pauses the banner ad.
		/// </summary>
		public void pauseBannerAd() {
			bannerPlugin.pauseBannerAd(spotKey);
		}

		/// <summary>
		/// Stops the banner ad.
		/// </summary>
		public void stopBannerAd() {
			bannerPlugin.stopBannerAd(spotKey);
		}

		/// <summary>
		/// Sets the visibility.
		/// </summary>
		/// <param name="visible">show or hide</param>
		public void setVisibility(bool visible) {
			Debug.Log ("BannerView visible : " + visible);
			bannerPlugin.setVisibility(visible);
		}

	}

}

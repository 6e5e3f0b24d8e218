using UnityEngine;
using IgawDisplayAd.Common;

namespace IgawDisplayAd.Banner
{
	/// <summary>
	/// Banner plugin.
	/// </summary>
	internal class BannerPlugin
	{
		private AndroidJavaObject bannerAndroidObject;

		/// <summary>
		/// Initializes a new instance of the <see cref="IgawDisplayAd.Banner.BannerPlugin"/> class.
		/// </summary>
		/// <param name="listener">Listener.</param>
		public BannerPlugin(IEventCallbackListener listener)
		{
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");

			bannerAndroidObject = new AndroidJavaObject ("com.igaworks.displayad.unity.IgawDisplayAdUnityBanner", jo, new BannerEventCallbackListener(listener));
		}

		/// <summary>
		/// Creates the banner view.
		/// </summary>
		/// <param name="spotkey">Spotkey.</param>
		/// <param name="gravity">Gravity.</param>
		public void createBannerView(string spotkey, int gravity) {
			bannerAndroidObject.Call ("create", new object[] {spotkey, gravity});
		}

		/// <summary>
		/// Starts the banner ad.
		/// </summary>
		/// <param name="spotkey">Spotkey.</param>
		public void startBannerAd(string spotkey) {
			bannerAndroidObject.Call ("startBannerAd", new object[] {spotkey});
		}

		/// <summary>
		/// Pauses the banner ad.
		/// </summary>
		/// <param name="spotkey">Spotkey.</param>
		public void pauseBannerAd(string spotkey) {
			bannerAndroidObject.Call ("pauseBannerAd", new object[] {spotkey});
		}

		/// <summary>
		/// Stops the banner ad.
		/// </summary>
		/// <param name="spotkey">Spotkey.</param>
		public void stopBannerAd(string spotkey) {
			bannerAndroidObject.Call ("stopBannerAd", new object[] {spotkey});
		}

		/// <summary>
		/// Sets the visibility.
		/// </summary>
		/// <param name="visible">show or hide</param>
		public void setVisibility(bool visible) {
			bannerAndroidObject.Call ("setVisibility", new object[] {visible});
		}
	}
}

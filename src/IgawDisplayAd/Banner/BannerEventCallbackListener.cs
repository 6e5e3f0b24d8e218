/*
 * Bridges callbacks from an Android Java interface into C#: the Java side calls methods by name on
 * this proxy, which logs each call and passes load success or failure to the wrapped listener,
 * while a close is only logged.
 */
using UnityEngine;
using IgawDisplayAd.Common;
using AtmocniaJson;

namespace IgawDisplayAd.Banner
{
	/// <summary>
	/// Banner event callback listener.
	/// </summary>
	class BannerEventCallbackListener : AndroidJavaProxy
	{
		/// <summary>
		/// Must match the Java interface name exactly for the callbacks to bind.
		/// </summary>
		public const string ANDROID_UNITY_COMMON_CALLBACK_CLASS_NAME = "com.igaworks.displayad.unity.IgawDisplayAdUnityCallbackListener";

		private IEventCallbackListener listener;

		/// <summary>
		/// Initializes a new instance of the <see cref="IgawDisplayAd.Banner.BannerEventCallbackListener"/> class.
		/// </summary>
		/// <param name="listener">Listener.</param>
		internal BannerEventCallbackListener(IEventCallbackListener listener) : base(ANDROID_UNITY_COMMON_CALLBACK_CLASS_NAME)
		{
			this.listener = listener;
		}

		/// <summary>
		/// AndroidJavaProxy finds these methods by name, so they work while private, and renaming
		/// one cuts off its callback.
		/// </summary>
		private void AdLoadSuccess() 
		{
			Debug.Log ("BannerEventCallbackListener : AdLoadSuccess");
			// A null listener leaves the callback as logging only.
			if(listener != null) {
				listener.AdLoadSuccess();
			}
		}

		private void AdLoadFailed(int errorCode, string errorMessage)
		{
			Debug.Log ("BannerEventCallbackListener : AdLoadFailed : errorCode > " + errorCode + ", errorMessage > " + errorMessage);
			if(listener != null) {
				listener.AdLoadFailed(errorCode, errorMessage);
			}
		}

		private void AdClose()
		{
			Debug.Log ("BannerEventCallbackListener : AdClose");
		}

	}
}

/*
 * Holds the fixed server base address and folder name used for banner routing.
 */
using UnityEngine;


namespace Mimenia.SDK.BannerRouter
{
	public static class BannerRouterConfig
	{
		public static readonly string serverURL   =  "http://content-server.example/content/";
		public static readonly string folderName  = "twist";
	}
}

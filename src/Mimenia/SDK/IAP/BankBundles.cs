/*
 * Keeps a scene-wide catalogue of virtual goods and records purchases in PlayerPrefs under "byed"
 * as space-separated SKUs. BuyCount counts those entries, and BuySum totals the rounded prices of
 * the ones found in the catalogue. BuySum is cached until AddBuy marks it stale.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Mimenia.SDK.IAP
{
	public class BankBundles : MonoBehaviour
	{

		private static BankBundles instance;

		public List<VirtualGood>  savedList = new List<VirtualGood> ();

		/// <summary>
		/// Null until a BankBundles has run Awake; the last one to wake replaces any earlier
		/// instance.
		/// </summary>
		public static List<VirtualGood> list
		{
			get
			{
				if (instance == null)
					return null;
				else
					return instance.savedList;
			}
		}

		void Awake()
		{
			instance = this;
		}

		public static VirtualGood getBySKU(string pSKU)
		{
			return list.Find ((VirtualGood obj) => { return obj.tag.Equals(pSKU);});
		}

		public static VirtualGood getByTag(string pTag)
		{
			return list.Find ((VirtualGood obj) => { return obj._tag.Equals(pTag);});
		}

		public static string[] assets()
		{
			return AssetsList ().ToArray ();
		}


		public static List<string> AssetsList()
		{
			List<string>  res = new List<string>();
			foreach (VirtualGood vg in list) {
				res.Add (vg.tag);
			}

			return  res;
		}

		public static int BuyCount
		{
			get
			{
				string buyed = Buyed();
				if (string.IsNullOrEmpty(buyed))
					return 0;
				else
				{
					// Spaces become commas before splitting, so "a b" counts as 2.
					buyed = buyed.Trim ().Replace (" ", ",");
					return buyed.Split (',').Length;
				}
			}
		}

		public static string Buyed()
		{
			if (PlayerPrefs.HasKey ("byed"))
				return	PlayerPrefs.GetString ("byed");
			else
				return	string.Empty;
		}

		public static void AddBuy(string sku)
		{
			// A value of -1 marks the cached sum stale, so BuySum recomputes it.
			_buysum = -1;
			string newByed = "";
			if (PlayerPrefs.HasKey ("byed"))
				newByed = PlayerPrefs.GetString ("byed") + " " + sku;
			else
				newByed = sku;
			PlayerPrefs.SetString ("byed", newByed);
		}

		static int _buysum = -1;
		public static int BuySum
		{
			get
			{
				if (_buysum < 0) { // recalc
					_buysum = 0;
					string buyed = Buyed ();
					if (!string.IsNullOrEmpty (buyed)) {
						string[] itemsSKU = buyed.Trim().Split (' ');
						foreach (string sku in itemsSKU) {
							VirtualGood vg = getBySKU(sku);
							// SKUs missing from the catalogue add nothing; a price of 4.6 adds 5.
							if(vg != null) _buysum+= Mathf.RoundToInt(vg._price);
						}
					}
				}
				return _buysum;
			}
		}
	}




}

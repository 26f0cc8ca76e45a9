// Stand-in for the nend ad SDK: the interstitial, loaded and shown by spot.
using System.Collections.Generic;
using UnityEngine;

namespace NendUnityPlugin.AD
{
	//=================================================================================
	// nend interstitial
	//=================================================================================
	public class NendAdInterstitial
	{
		/// <summary>
		/// The one interstitial of the app; never null.
		/// </summary>
		public static readonly NendAdInterstitial Instance = new NendAdInterstitial();

		/// <summary>
		/// Spot ids requested so far, with their api keys.
		/// </summary>
		public Dictionary<string, string> Spots { get; } = new Dictionary<string, string>();

		public void Load(string apiKey, string spotId)
		{
			Spots[spotId] = apiKey;
			ServiceLog.Print("[ad] interstitial load " + spotId);
		}

		public void Show(string spotId)
		{
			ServiceLog.Print("[ad] interstitial shown " + spotId);
		}
	}
}

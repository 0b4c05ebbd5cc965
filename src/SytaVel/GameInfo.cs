/*
 * Holds one entry of the games list parsed by SytaVelProduct, plus its loaded poster sprite.
 */
using UnityEngine;

namespace SytaVel
{
	[System.Serializable]
	public class GameInfo
	{
		public string gameTitle;
		public string imageUrl;
		public string url;
		public string buttonText;
		public bool isAvailable;
		/// <summary>
		/// BundleID of game in android
		/// </summary>
		public string id;
		public Sprite image;
	}
}

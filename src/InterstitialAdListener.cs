/*
 * The Java listener AdadPlugin hands to the Adad plug-in when it prepares an interstitial ad, like
 * AdListener for banners.
 */
using UnityEngine;

public class InterstitialAdListener : AndroidJavaProxy {

	public InterstitialAdListener():base("ir.adad.client.InterstitialAdListener") {}
}

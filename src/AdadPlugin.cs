using UnityEngine;

public class AdadPlugin : MonoBehaviour {

	public static AndroidJavaObject activity;
	public static AndroidJavaClass pluginClass;

	public static AndroidJavaObject adadUnityObject = null;
	public static bool adadInitialized = false;

	// Use this for initialization
	void Awake() {
		Debug.Log("awake");
	}
	void Start () {
        Debug.Log("start");
		Initinalize();
		CreateBannerAds(new AdListener());
	}

	public void Initinalize() {
		if (!adadInitialized) {
			AndroidJavaClass jclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			activity = jclass.GetStatic<AndroidJavaObject>("currentActivity");
			pluginClass = new AndroidJavaClass("ir.adad.client.AdadUnityPlugin");
			if(pluginClass != null) {
				adadUnityObject = pluginClass.CallStatic<AndroidJavaObject>("getInstance");
				adadUnityObject.Call("initializeAdad",activity);
				adadInitialized = true;   
			}
		}
	}
	
	public void CreateBannerAds(AdListener listener) {
		adadUnityObject.Call ("createBannerAds", activity, "center", "bottom", listener);
	}
 
	public void DisableBannerAds() {
		adadUnityObject.Call ("disableBannerAds");
	}

	public void EnableBannerAds() {
		adadUnityObject.Call ("enableBannerAds");
	}
	
	public void PrepareInterstitial() {
		adadUnityObject.Call ("prepareInterstitial", new InterstitialAdListener());
	}
	public void ShowInterstitial() {
		adadUnityObject.Call ("showInterstitial", activity );
	}
}

public class AdListener : AndroidJavaProxy {
	
	public AdListener():base("ir.adad.client.AdListener") {}
	
	// Called when a banner ad is fetched.
	void onAdLoaded () {
        Debug.Log ("Banner ad loaded");
	}
	// Called when a banner ad is failed to fetch.
	void onAdFailedToLoad () {
        Debug.Log ("Banner ad failed to load");
	}
	
	// Called when the trial ad received a custom message.
	void onMessageReceive (string message) {
        Debug.Log ("Message recived: " + message);
	}
	// Called when the trial ad received request for remove ads.
	void onRemoveAdsRequested () {
        Debug.Log ("Banner Ad, remove ads requested");
	}
}

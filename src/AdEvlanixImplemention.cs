/*
 * Wraps the EvlanixAdsUnity calls for a banner and three interstitial kinds: plain, splash and
 * button. Init preloads all three and subscribes to the manager's dismiss events, so each kind
 * starts its next load as soon as one is closed. Each show path presents the ad if it is ready, or
 * otherwise only requests a load; the show is not retried when that load finishes. Init must run
 * before any show, because the stored IDs are only set there.
 */
using UnityEngine;

public class AdEvlanixImplemention : AdInterface {
	public event System.Action onInterstitialClosed;
	private string interstitialID;
	private string ctrl_fixed_pop_id;

	/// <summary>
	/// The splash and button kinds both load with ctrl_fixed_pop_id, and bannerID is the only value
	/// logged here.
	/// </summary>
	public void Init (string bannerID, string interstitialID, string ctrl_fixed_pop_id) {
		this.interstitialID = interstitialID;
		this.ctrl_fixed_pop_id = ctrl_fixed_pop_id;

		EvlanixAdsUnity.initBanner (bannerID, EvlanixAdsUnity.HLADAdSize.HLADAdSizeSmartBannerPortrait);

		Debug.Log ("AdUnityImplemention init:\nappID = " + bannerID);

		// These subscriptions are added on each Init call and are never removed in this class.
		EvlanixAdsManager.interstitialButtonDidDismissScreen += HandleinterstitialButtonDidDismissScreen;
		EvlanixAdsManager.interstitialSplashDidDismissScreen += HandleinterstitialSplashDidDismissScreen;
		EvlanixAdsManager.interstitialDidDismissScreen += HandleinterstitialDidDismissScreen;
		showBanner = false;

		requestIn();
		requestBtn();
		requestSplash();
	}

	private void requestIn() {
		EvlanixAdsUnity.initInterstitial(interstitialID);
	}

	private void requestBtn(){
		EvlanixAdsUnity.initInterstitialButton(ctrl_fixed_pop_id);
	}

	private void requestSplash(){
		EvlanixAdsUnity.initInterstitialSplash(ctrl_fixed_pop_id);
	}

	/// <summary>
	/// Only the plain interstitial reloads first and then raises onInterstitialClosed; the splash
	/// and button handlers reload without notifying anyone.
	/// </summary>
	void HandleinterstitialDidDismissScreen ()
	{
		requestIn ();
		if (onInterstitialClosed != null) {
			onInterstitialClosed ();
		}
	}

	void HandleinterstitialSplashDidDismissScreen ()
	{
		requestSplash ();

	}

	void HandleinterstitialButtonDidDismissScreen ()
	{
		requestBtn ();
	}

	bool _showBanner;
    public bool showBanner
    {
		get { return _showBanner; }
		set {
			_showBanner = value;
			EvlanixAdsUnity.setBannerHidden (!_showBanner);
		}
	}

	bool _showInterstitial;
	public bool showInterstitial {
		get { return _showInterstitial; }
		set {
			_showInterstitial = value;

			// Setting false only records the flag and hides nothing, and setting true again
			// re-runs the ready check.
			if (_showInterstitial) {
				Debug.Log("_showInterstitial");
				if (isInterstitialLoaded) {
					EvlanixAdsUnity.presentInterstitial ();
				} 
				else {
					requestIn();
				}
			}
		}
	}

	public bool isInterstitialSplashLoaded {
		get {
			return EvlanixAdsUnity.isInterstitialSplashReady();

		}
	}

	/// <summary>
	/// Write-only, so it keeps no state; a false value does nothing.
	/// </summary>
	public bool showInterstitialSplash {
		set {
			if (value) {
				if (isInterstitialSplashLoaded) {
					EvlanixAdsUnity.presentInterstitialSplash ();
				} 
				else {
					requestSplash();
				}
			}
		}
	}

	public bool isInterstitialButtonLoaded {
		get {
			return EvlanixAdsUnity.isInterstitialButtonReady ();
		}
	}

	/// <summary>
	/// positionTag is passed through to the present call only when a button ad is ready.
	/// </summary>
	public void ShowInterstitialButton(string positionTag){
		if (isInterstitialButtonLoaded) {
			EvlanixAdsUnity.presentInterstitialButton (positionTag);
		} else {
			requestBtn ();
		}
	}

	public bool isInterstitialLoaded {
		get {
			
				return EvlanixAdsUnity.isInterstitialReady ();
			
		}
	}
}

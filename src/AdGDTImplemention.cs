/*
 * Drives the GDT banner and interstitial through GDTUnity, keeping the app key and IDs that Init
 * stores for every later reload. Init subscribes to the banner-close and interstitial-dismiss
 * events, loads both ad kinds, and starts with the banner hidden. After each close the matching
 * handler loads a new ad, and the banner handler shows the banner again.
 */
using UnityEngine;

public class AdGDTImplemention : AdInterface {
	public event System.Action onInterstitialClosed;

	private string appKey;
	private string bannerID;
	private string interstitialID;

	public void Init(string _appKey, string _bannerID, string _interstitialID) {

		appKey = _appKey;
		bannerID = _bannerID;
		interstitialID = _interstitialID;

		GDTManager.bannerViewWillCloseEvent += HandleadGDTDeleteAdEvent;
		GDTManager.interstitialDidDismissScreenEvent += HandleadsGDTInterstitialAdClosedEvent;

		RequestInterstitial();
		RequestBanner();

		showBanner = false;
	}

	private void HandleadsGDTInterstitialAdClosedEvent() {
		if (onInterstitialClosed != null) {
			onInterstitialClosed ();
		}
		// Every close starts a fresh load, so the next show has an interstitial.
		RequestInterstitial ();
	}

	/// <summary>
	/// Setting showBanner true below also calls RequestBanner inside the setter, so a close leads
	/// to two banner requests.
	/// </summary>
	void HandleadGDTDeleteAdEvent(){
		Debug.Log ("HandleadMoGoDeleteAdEvent");
		RequestBanner ();
		showBanner = true;
	}

	bool _showBanner;
	public bool showBanner {
		get {
			return _showBanner;
		}
		set  {
			_showBanner = value;

			// Showing reloads the banner before it is unhidden; hiding only toggles visibility.
			if(showBanner) {
				RequestBanner();
			}

			GDTUnity.setAdsGDTViewHidden (!showBanner);
		}
	}

	bool _showInterstitial;
	public bool showInterstitial {
		get { return _showInterstitial; }
		set {
			_showInterstitial = value;

			if (_showInterstitial) {
				Debug.Log ("_showInterstitial");
				
				// No readiness check is made here, unlike isInterstitialLoaded below, which
				// callers may consult first.
				GDTUnity.showGDTInterstitial ();
			}
		}
	}

	void RequestBanner() {
		Debug.Log ("RequestGDTBanner");
		GDTUnity.initGDTView (appKey, bannerID);
	}

	void RequestInterstitial() {
		GDTUnity.initGDTInterstitial (appKey, interstitialID);
	}

	/// <summary>
	/// Checks only network reachability and not whether GDT has actually loaded an ad.
	/// </summary>
	public bool isInterstitialLoaded {
		get {
			return Application.internetReachability != NetworkReachability.NotReachable;
		}
	}
}

/*
 * Stands in for an ad provider: it instantiates a DummyBanner prefab from Resources when one
 * exists, keeps it inactive, stores the interstitial flag, and never reports an interstitial as
 * loaded.
 */
using UnityEngine;

public class AdDummyImplemention : AdInterface {
	GameObject _dummyBanner;

	bool _showBanner;
	public bool showBanner {
		get {
			return _showBanner;
		}
		set {
			_showBanner = value;

			if (_dummyBanner != null) {
				_dummyBanner.SetActive (false);
			}
		}
	}

	public bool showInterstitial {
		get;
		set;
	}

	public AdDummyImplemention() {
		GameObject go = Resources.Load ("DummyBanner") as GameObject;

		if (go != null) {
			_dummyBanner = Object.Instantiate (go);
			_dummyBanner.SetActive (false);
		}
	}

	public bool isInterstitialLoaded {
		get {
			return false;
		}
	}
}

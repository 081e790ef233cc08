/*
 * Exposes the canvas that holds the privacy popup through Instance, set on Awake, so
 * PrivacyPopUp.Show can reach it.
 */
using UnityEngine;

public class HLSDKCanvas : MonoBehaviour {
	
	public static HLSDKCanvas Instance; 	
	public PrivacyPopUp privacyPopUp;

	// Use this for initialization
	void Awake() {
		Instance = this;
	}

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	}
	
}

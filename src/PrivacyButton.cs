/*
 * Opens either PrivacyPopUp's privacy link or its user link when TouchButton is called, depending
 * on the privacyType set on the component.
 */
using UnityEngine;

public class PrivacyButton : MonoBehaviour {

	public enum PrivacyType
	{
		Privacy,
		User
	}

	public PrivacyType privacyType;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void TouchButton()
	{
		if (privacyType == PrivacyType.Privacy) 
		{
			Application.OpenURL(PrivacyPopUp.privacyURL);
		}
		else if (privacyType == PrivacyType.User) 
		{
			Application.OpenURL(PrivacyPopUp.userURL);
		}
	}
}

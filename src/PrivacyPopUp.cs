/*
 * Shows the privacy consent popup until the player agrees, keeping the choice in PlayerPrefs so
 * later launches skip it. Declining quits the app.
 */
using UnityEngine;

public class PrivacyPopUp : MonoBehaviour {

	public static string privacyURL = "http://203.0.113.10/wordpress/?p=14";
	public static string userURL = "http://203.0.113.10/wordpress/?p=20";

	/// <summary>
	/// A flag for this run only; the saved consent lives in HaveAgree.
	/// </summary>
	private static bool isAgree = false;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ToShow()
	{
		gameObject.SetActive (true);
	}

	public void OKButton()
	{
		HaveAgree = true;
		gameObject.SetActive (false);
		ToAgree ();
	}

	public void CancleButton()
	{
		Application.Quit ();
	}

	public static void ToAgree()
	{
		if (isAgree) 
		{
			return;
		}
		isAgree = true;
	}

	public static void Show()
	{
		if (HaveAgree) 
		{
			ToAgree();
			return;
		}
		// Without a canvas instance, the popup is simply not shown.
		if (HLSDKCanvas.Instance == null) 
		{
			return;
		}
		HLSDKCanvas.Instance.privacyPopUp.ToShow ();
	}

	public static bool HaveAgree
	{
		get
		{
			if(PlayerPrefs.GetInt("HavePrivacty",0) != 0) {
				return true;
			}
			
			return false;
		}
		set
		{
			// Saved at once, so consent persists even if the app quits right after.
			PlayerPrefs.SetInt("HavePrivacty",(value) ? 1 : 0);
			PlayerPrefs.Save ();
		}
	}
}

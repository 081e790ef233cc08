/*
 * Shows an image banner only when InterfaceManager.IsFakeGame is set, and changes its sprite every
 * 20 seconds; touching it opens a fixed URL.
 */
using UnityEngine;
using UnityEngine.UI;

public class FakeBanner : MonoBehaviour {
	private UnityEngine.UI.Image image;
	public Sprite[] spriteList = new Sprite[2];
	private int spriteID = 0;

	void Start () 
	{
		image = GetComponent<Image>();
		if (InterfaceManager.IsFakeGame) {
			image.enabled = true;
		} else {
			image.enabled = false;
		}
		ChangeSprite ();

	}
	
	// Update is called once per frame

	void Update () 
	{

	}

	/// <summary>
	/// It starts at index 1 after Start's first call, then wraps to 0; with the default two sprites
	/// it alternates 1, 0, 1. Invoke keeps rescheduling it even while the image is disabled.
	/// </summary>
	private void ChangeSprite()
	{
		spriteID += 1;
		if (spriteID >= spriteList.Length) {
			spriteID = 0;
		}
		image.sprite = spriteList [spriteID];
		Invoke ("ChangeSprite", 20f);
	}

	public void TouchBanner()
	{
		Application.OpenURL("https://itunes.apple.com/us/app/clash-of-clans/id529479190?mt=8");
	}

}

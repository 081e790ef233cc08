/*
 * Displays one ad unit's texture on a RawImage and hides itself on Close. TouchAD opens the unit's
 * link, logs a TouchHLAD event with the unit's ID, and closes the canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class HLScreenADCanvas : MonoBehaviour {

	public RawImage adImage;	

	[HideInInspector]
	public HLScreenADUnit currentADUnit;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Show(HLScreenADUnit adUnit){
		gameObject.SetActive (true);
		currentADUnit = adUnit;
		adImage.texture = adUnit.texture;
	}

	public void Close(){
		gameObject.SetActive (false);
	}

	public void TouchAD(){
		Application.OpenURL (currentADUnit.linkUrl);
		HLAnalyst.Event ("TouchHLAD","ID"+currentADUnit.ID);
		Close ();
	}
}

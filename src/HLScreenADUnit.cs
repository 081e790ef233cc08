using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HLScreenADUnit : MonoBehaviour {

	public string imageUrl;
	public string linkUrl;
	public int ID;
	public Texture texture;

	public void Init(string _imageURL,string _linkURL){
		imageUrl = _imageURL;
		linkUrl = _linkURL;	
		StartCoroutine (GetURLImage ());
	}

	/// <summary>
	/// On failure texture stays null, which keeps this unit out of the pick in ToShowAD.
	/// </summary>
	IEnumerator GetURLImage(){
		 WWW www = new WWW(imageUrl);
		yield return www;
		if (string.IsNullOrEmpty(www.error))
			texture = www.texture;
		else Debug.Log (www.error);
		www.Dispose ();
	}
}

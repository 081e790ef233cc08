using UnityEngine;

public class FakeHide : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Checked once at Start, so a later change to IsFakeGame does not hide it.
		if (InterfaceManager.IsFakeGame) {
			gameObject.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

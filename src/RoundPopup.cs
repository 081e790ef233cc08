using UnityEngine;
using UnityEngine.UI;
using Oblador.Template;

public class RoundPopup : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void ToShow()
	{
		gameObject.SetActive(true);
		// Hides itself after 30 seconds by method name, so renaming ToHide breaks this call.
		// A show again restarts the 30 seconds.
		this.CancelInvoke("ToHide");
		this.Invoke("ToHide", 30f);
	}

	public void ToHide()
	{
		this.gameObject.SetActive(false);
	}

	public static void Show()
	{
		if(PublicCanvas.Instance != null)
		{
			PublicCanvas.Instance.roundPopup.ToShow();
		}
	}

	public static void Hide()
	{
		if(PublicCanvas.Instance != null)
		{
			PublicCanvas.Instance.roundPopup.ToHide();
		}
	}
}

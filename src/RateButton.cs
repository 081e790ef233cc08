/*
 * Rate button that hides itself at start in fake-game mode or when the remote comment switch is 0;
 * clicking opens the configured link and saves HaveRate as 1 in PlayerPrefs.
 */
using UnityEngine;
using Oblador.Template;

public class RateButton : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		if(InterfaceManager.IsFakeGame)
		{
			this.gameObject.SetActive(false);
			return;
		}

		if(InterfaceManager.Instance.hlInterface.comment_ctrl_switch == 0)
		{
			this.gameObject.SetActive(false);
			return;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void ToRate()
	{
		Application.OpenURL(InterfaceManager.Instance.hlInterface.comment_download_link);
		PlayerPrefs.SetInt("HaveRate", 1);
		PlayerPrefs.Save();
	}
}

/*
 * Slide-in tip: ToShow sets localized text and moves the pane to x 0, then after backDelay seconds
 * ToBack slides it back to the x saved at Start.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TipPanel : MonoBehaviour {

	public Text showText;

	public Image pane;

	private float oldX = -1000f;

	// Use this for initialization
	void Start () 
	{
		// Until Start runs, oldX stays -1000, so an earlier ToBack moves the pane there.
		oldX = pane.transform.localPosition.x;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void ToShow(string content, float backDelay)
	{
		this.showText.text = Localization.Get(content) ?? "";

		pane.transform.DOLocalMoveX(0f, 0.3f).SetUpdate(false).SetEase(Ease.OutBack).OnComplete(delegate
		{
			// The delay starts only after the slide-in ends; ToBack is invoked by name, so
			// renaming it breaks this.
			this.Invoke("ToBack", backDelay);
		});
	}

	public void ToBack()
	{
		pane.transform.DOLocalMoveX(oldX, 0.3f).SetUpdate(false).SetEase(Ease.Linear);
	}

	public static void Show(string content, float delayTime = 2f)
	{
		if(PublicCanvas.Instance != null)
		{
			PublicCanvas.Instance.tipPanel.ToShow(content, delayTime);
		}
	}
}

/*
 * Two-button confirm popup: static Show finds the panel on the PublicCanvas singleton, and ToShow
 * activates it, sets localized texts, stores the OK callback and scales the pane up from zero.
 * Both buttons hide the panel, but only OKButton runs the callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Oblador.Template;

public class PopUpTwoButtonPanel : MonoBehaviour {

	public Text showText;

	public Text okButtonText;

	public Text closeButtonText;

	public System.Action action;

	public Transform pane;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void ToShow(string content, string okButton, string closeButton, Action okAction)
	{
		this.gameObject.SetActive(true);

		this.showText.text = Localization.Get(content) ?? "";

		this.okButtonText.text = Localization.Get(okButton) ?? "";

		this.closeButtonText.text = Localization.Get(closeButton) ?? "";

		// Replaces any earlier callback, so a reopened panel runs only the latest one.
		this.action = okAction;

		this.pane.localScale = Vector3.zero;

		this.pane.DOScale(1f, 0.5f).SetUpdate(isIndependentUpdate: false).SetEase(Ease.OutBack);
	}

	public void OKButton()
	{
		// Hiding comes before the callback, so a callback that reopens the panel leaves it shown.
		this.gameObject.SetActive(false);

		if(this.action != null)
		{
			this.action();
		}
	}

	public void CloseButton()
	{
		this.gameObject.SetActive(false);
	}

	/// <summary>
	/// Does nothing without a PublicCanvas; the default labels are looked up through Localization
	/// like any other key.
	/// </summary>
	public static void Show(string content, Action okAction = null, string okButton = "继续", string closeButton = "放弃")
	{
		if(PublicCanvas.Instance != null)
		{
			PublicCanvas.Instance.popUpTwoButtonPanel.ToShow(content, okButton, closeButton, okAction);
		}
	}
}

/*
 * Shows a shared one-button message panel and runs a stored callback when it closes. Static Show
 * routes through PublicCanvas.Instance and does nothing without it; ToShow fills the texts,
 * replacing null with empty, and pops the pane in from zero scale.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
public class PopUpPanel : MonoBehaviour {

    public Text showText;
    public Text buttonText;

    public Action action;

    public Transform pane;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ToShow(string content, string button, Action okAction)
    {
        gameObject.SetActive(true);
        showText.text = content == null ? "" : content;
        if (buttonText != null) buttonText.text = button == null ? "" : button;
        action = okAction;
        pane.localScale = Vector3.zero;
        pane.DOScale(1, 0.5f).SetUpdate(false).SetEase(Ease.OutBack);
    }

    public void CloseButton()
    {
        gameObject.SetActive(false);

        // The callback is invoked after hiding, so it may reopen the panel via Show.
        if (action != null) action.Invoke();
    }

    public static void Show(string content, Action okAction = null, string button = "确定")
    {
        if (PublicCanvas.Instance != null)
            PublicCanvas.Instance.popUpPanel.ToShow(content, button, okAction);
    }
}

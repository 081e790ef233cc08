/*
 * Flashes the image by setting it to half alpha, fading it to zero over 0.8 seconds, then
 * deactivating the object. The static entry reaches the instance through the shared canvas and
 * does nothing when that canvas is missing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Oblador.Template;

public class LightShakePopup : MonoBehaviour {

    public Image lightShake;

    void Start () {
		
	}
	
	void Update () {
		
	}

    public void ToShow()
    {
        gameObject.SetActive(true);
        lightShake.color = new Color(lightShake.color.r, lightShake.color.g, lightShake.color.b, 0.5f);
        Tween tween = lightShake.DOFade(0f, 0.8f);
        tween.SetUpdate(false);
        tween.SetAutoKill(true);
        tween.SetEase(Ease.InQuad);
        // A call again restarts the hide with the fade.
        CancelInvoke("Hide");
        // The delay equals the fade duration, so the object turns off just as alpha reaches zero.
        Invoke("Hide", 0.8f);
    }

    private void Hide()
    {
        gameObject.SetActive(false);
    }

    public static void Show()
    {
        if (PublicCanvas.Instance != null)
        {
            PublicCanvas.Instance.lightShakePopup.ToShow();
        }
    }
}

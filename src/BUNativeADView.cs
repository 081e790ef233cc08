/*
 * Positions the native ad over this UI element. ShowNative converts the element's anchored
 * position and size into fractions of the parent canvas and passes them to
 * AdBUManager.showNativeAD. Static Show and Hide are the entry points, and Show does nothing
 * without a live singleton instance.
 */
using UnityEngine;
using UnityEngine.UI;
using Oblador.Template;
public class BUNativeADView : SingletonMonoBehaviour<BUNativeADView> {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void ShowNative()
    {
        //计算坐标
        CanvasScaler canvas = GetComponentInParent<CanvasScaler>();
        if ( canvas != null )
        {
            //计算屏幕坐标
            RectTransform canvasRectTransform = canvas.GetComponent<RectTransform>();
            RectTransform rect = GetComponent<RectTransform>();
            // This treats anchoredPosition as an offset from the canvas centre. With a 1080-wide
            // canvas and anchoredPosition.x of 0, the result is (0 + 540) / 1080 = 0.5, and Y is
            // computed the same way.
            float centerXOfScreenScale = ( (rect.anchoredPosition.x + canvasRectTransform.sizeDelta.x * 0.5f) / canvasRectTransform.sizeDelta.x ); 
            float centerYOfScreenScale = ( (rect.anchoredPosition.y + canvasRectTransform.sizeDelta.y * 0.5f) / canvasRectTransform.sizeDelta.y ); 
            
            float widthOfScreenScale = ( rect.sizeDelta.x / canvasRectTransform.sizeDelta.x ); 
            float heightOfScreenScale = ( rect.sizeDelta.y / canvasRectTransform.sizeDelta.y ); 

            
            Debug.Log( "xcenter" + centerXOfScreenScale + " ycenter" + centerYOfScreenScale  + " xsize" + widthOfScreenScale + " ysize" + heightOfScreenScale);

            AdBUManager.showNativeAD( centerXOfScreenScale, centerYOfScreenScale, widthOfScreenScale, heightOfScreenScale );

        }
    }

    public static void Show()
    {
        if ( Instance == null)
        {
            return;
        }
        Instance.ShowNative();
    }

    public static void Hide()
    {
        AdBUManager.hideNativeAD();
    }
}

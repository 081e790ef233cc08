/*
 * Cycles an Image through the sprites array every interval seconds and opens a web page when
 * clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class DummyBanner : MonoBehaviour {

    public Sprite[] sprites;
    public float interval;
    private int idx = 0;
    private Image image;
    private float timer;

	// Use this for initialization
	void Start () {
        image = gameObject.GetComponent<Image>();
        image.sprite = sprites[idx];
	}
	
	// Update is called once per frame
	void Update () {
        timer += Time.deltaTime;
        // idx wraps to 0 after the last sprite, so with 3 sprites it runs 0, 1, 2, 0. The timer
        // resets to zero, so any overshoot is dropped.
        if (timer > interval)
        {
            if (++idx >= sprites.Length)
            {
                idx = 0;
            }
            image.sprite = sprites[idx];
            timer = 0;
        }
	}

    public void OnClick ()
    {
        Application.OpenURL("http://203.0.113.10/q3/index.html");
    }
}

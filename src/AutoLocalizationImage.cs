using UnityEngine;
using UnityEngine.UI;

public class AutoLocalizationImage : MonoBehaviour
{
    public Sprite cnSprite;
    public Sprite enSprite;

    Image image;
    // Use this for initialization
    void Start()
    {
        image = GetComponent<Image>();
        // The Chinese sprite is the default and only English switches. The choice is made once in
        // Start.
        image.sprite = cnSprite;
        if (Localization.language == "English")
		{
			image.sprite = enSprite;
		}
    }

    // Update is called once per frame
    void Update()
    {

    }
}

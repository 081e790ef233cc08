using UnityEngine;

public class EnglishHide : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Every language except "Chinese" hides this object, checked once at Start.
        if (Localization.language != "Chinese")
        {

            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}

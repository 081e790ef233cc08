using UnityEngine;

public class SystemHide : MonoBehaviour
{

    public bool androidHide;
    public bool iosHide;
    // Use this for initialization
    void Start()
    {
        // Evaluated once at Start; hiding deactivates the whole object.
        if ((androidHide && Application.platform == RuntimePlatform.Android) ||
            (iosHide && Application.platform == RuntimePlatform.IPhonePlayer))
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}

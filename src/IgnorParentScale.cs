using UnityEngine;


public class IgnorParentScale : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Cancels the direct parent's scale each frame, e.g. parent (2, 4, 1) gives (0.5, 0.25,
        // 1).
        transform.localScale = new Vector3(1f / transform.parent.localScale.x, 1f / transform.parent.localScale.y, 1f / transform.parent.localScale.z);

    }
}

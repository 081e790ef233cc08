using UnityEngine;

public class RotateSelf : MonoBehaviour
{

    public Vector3 rotateSpeedMax;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The speed is in degrees per second per axis; deltaTime keeps it frame-rate independent.
        transform.Rotate(rotateSpeedMax * Time.deltaTime);

    }
}

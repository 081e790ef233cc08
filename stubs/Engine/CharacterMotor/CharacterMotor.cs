// Stand-in for CharacterMotor from Unity's Standard Assets: moves its transform by inputMoveDirection * speed each frame.
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
    public Vector3 inputMoveDirection;
    public bool inputJump;
    public float speed = 6f;

    void Update() { transform.position += inputMoveDirection * speed * Time.deltaTime; }
}

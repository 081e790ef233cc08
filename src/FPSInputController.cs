/*
 * Each frame, reads the horizontal and vertical axes, shapes them into a move direction turned by
 * the object's rotation, and passes it with the jump button to the required CharacterMotor.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterMotor))]
[AddComponentMenu("Character/FPS Input Controller")]

public class FPSInputController : MonoBehaviour
{
	private CharacterMotor motor;

	void Awake()
	{
		motor = GetComponent<CharacterMotor>();
	}

	void Update()
	{
		Vector3 directionVector = new Vector3(Input.GetAxis("Horizontal"), 0, Input.GetAxis("Vertical"));
		if (directionVector != Vector3.zero)
		{
			float directionLength = directionVector.magnitude;
			// Normalizing, then scaling by the squared length capped at 1, slows small stick
			// tilts: length 0.5 gives 0.25, and a keyboard diagonal of 1.41 caps at 1.
			directionVector /= directionLength;
			directionLength = Mathf.Min(1, directionLength);
			directionLength = directionLength * directionLength;
			directionVector *= directionLength;
		}

		motor.inputMoveDirection = transform.rotation * directionVector;
		motor.inputJump = Input.GetButton("Jump");
	}
}

/*
 * Declares two enums: five room positions, and attack kinds covering doors, lights, rooms, plus
 * None.
 */
using UnityEngine;
using UnityEngine.Events;

namespace SecretRoom
{
	public enum CurrentRoom
	{
		Center,
		Front,
		Back,
		Left,
		Right
	}
	
	public enum AttackType
	{
		None,
		FrontDoor,
		LeftDoor,
		LeftLight,
		RightDoor,
		RightLight,
		BackLight,
		FrontRoom,
		LeftRoom,
		RightRoom,
		BackRoom,
		CenterRoom
	}
}

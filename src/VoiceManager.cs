/*
 * Declares a singleton whose Start, Stop and MakeVoice bodies are all empty.
 */
using UnityEngine;
using Oblador.Template;

public class VoiceManager : SingletonMonoBehaviour<VoiceManager> {
	private void Start()
	{

	}
	public static void Stop(int type)
	{
	}
	public static void MakeVoice (string text)
	{
	}
}

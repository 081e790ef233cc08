/*
 * Plays audio through a singleton. Playing one music source stops the other, and short clips play
 * as one-shots on a shared source.
 */
using UnityEngine;
using Oblador.Template;

public class SoundManager : SingletonMonoBehaviour<SoundManager> {

    public AudioSource audioSource;

    public AudioSource MenuBGM;
    public AudioSource GameBGM;

    void Start () {
    }
	
    public void PlayBGM(bool isMenu)
    {
        if (isMenu)
        {
            MenuBGM.Play();
            GameBGM.Stop();
        }
        else
        {
            MenuBGM.Stop();
            GameBGM.Play();
        }
    }

    public void PlayOneShot(AudioClip clip)
    {
        audioSource.PlayOneShot(clip);
    }

    public static void PlayOneShot(string path)
    {
        // A path such as "hit" loads "Sounds/hit". The load runs before the instance check, so it
        // happens even when no instance exists.
        AudioClip clip = Resources.Load(string.Format("Sounds/{0}", path)) as AudioClip;
        if (SoundManager.Instance != null)
        {
            SoundManager.Instance.PlayOneShot(clip);
        }
    }
}

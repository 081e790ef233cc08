/*
 * Steps an Image through spriteList at a fixed interval, after an optional start delay. On each
 * frame change it plays one randomly chosen AudioSource from audioSourceList. Update holds all the
 * timing; Play and Stop only toggle playAwake, which halts the frame clock without resetting it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageAnimation : MonoBehaviour
{
    [Tooltip("图片列表")]
    public Sprite[] spriteList = new Sprite[2];

    [Tooltip("帧间隔时间")]
    public float changeTime = 0.3f;

    [Tooltip("是否循环")]
    public bool isLoop = true;

    [Tooltip("开始便播放")]
    public bool playAwake = true;

    [Tooltip("声音")]
    public AudioSource[] audioSourceList = new AudioSource[0];

    Image image;

    int imageID = 0;

    float currentTime = 0;

    float startDelay = 0;

    [Tooltip("延时")]
    public float delayTime = 0;

    // Use this for initialization
    void Start()
    {
        image = this.GetComponent<Image>();

        image.sprite = spriteList[imageID];
        // Delays of 0.02 seconds or less are ignored, so playback starts on the first frame.
        if (delayTime > 0.02f)
        {
            startDelay = delayTime;
        }
    }

    // Update is called once per frame
    void Update()
    {
        startDelay -= Time.deltaTime;
        if (startDelay > 0)
        {
            return;
        }
        if (!playAwake)
        {
            return;
        }

        currentTime += Time.deltaTime;
        if (currentTime >= changeTime)
        {
            // Resetting to zero rather than subtracting changeTime drops the overshoot: with a 0.3
            // s interval and 0.2 s frames, each sprite lasts 0.4 s.
            currentTime = 0;
            imageID++;
            // Without looping, the index stays on the last sprite, and it is reassigned with a
            // sound on every later interval.
            if (imageID >= spriteList.Length)
            {
                if (isLoop)
                {
                    imageID = 0;
                }
                else
                {
                    imageID = spriteList.Length - 1;

                }
            }
            if (image != null)
            {
                image.sprite = spriteList[imageID];
                if (audioSourceList.Length != 0)
                {
                    int index = Random.Range(0, audioSourceList.Length);
                    audioSourceList[index].Play();
                }
            }
        }

    }

    public void Play()
    {
        playAwake = true;
    }

    public void Stop()
    {
        playAwake = false;
    }
}

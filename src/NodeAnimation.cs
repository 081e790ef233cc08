/*
 * Shows one GameObject of nodeList at a time and steps to the next every changeTime seconds. Play
 * and Stop toggle playAwake, which halts stepping without resetting the timer or index.
 */
using UnityEngine;
using UnityEngine.UI;

public class NodeAnimation : MonoBehaviour
{
    [Tooltip("节点列表")]
    public GameObject[] nodeList = new GameObject[2];
    [Tooltip("帧间隔时间")]
    public float changeTime = 0.3f;

    [Tooltip("是否循环")]
    public bool isLoop = true;

    [Tooltip("开始便播放")]
    public bool playAwake = true;

    int currentID = 0;

    float currentTime = 0;


    float startDelay = 0;
    
	[Tooltip("延时")]
	public float delayTime = 0;

    // Use this for initialization
    void Start()
    {
 

    }

    // Update is called once per frame
    void Update()
    {
        startDelay -= Time.deltaTime;
        if (startDelay>0)
		{
			return;
		}
        if (!playAwake)
        {
            return;
        }

        currentTime+=Time.deltaTime;
        if (currentTime >= changeTime)
        {
            currentTime = 0;
            // The first step shows index 1; the nodes' active states set up in the scene stay
            // until the first interval passes.
            currentID++;
            if (currentID >= nodeList.Length)
            {
                if (isLoop)
                {
                    currentID = 0;
                }
                else
                {                    
                    // Without looping, the last node stays active, and the loop below sets the
                    // same states again on each interval.
                    currentID = nodeList.Length - 1;

                }
            }
            // Every node but currentID is deactivated, so after each step only that node is
            // active.
            for (int i = 0; i < nodeList.Length; i++)
            {
                if (i != currentID)
                {
                    nodeList[i].SetActive(false);
                }
                else
                {
                    nodeList[i].SetActive(true);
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

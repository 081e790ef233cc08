/*
 * Tweens the local scale from the scale captured in Awake to scaleTarget and back with DOTween. It
 * restarts each time the object is enabled, and pauses when disabled or when Stop is called.
 */
using UnityEngine;
using DG.Tweening;

public class DotweenScaleUnit : MonoBehaviour
{
    [Tooltip("目标大小")]
    public Vector3 scaleTarget = Vector3.one;

    [Tooltip("时间")]
    public float times = 0.5f;
    
    [Tooltip("循环次数，-1为无限循环")]
    public int loopTimes = -1;


    [Tooltip("延时")]
    public float delayTime = 0;


    [Tooltip("移动缓动曲线，请百度查看换动曲线表")]
    public Ease ease = Ease.InOutSine;

    private Tweener tweener;

    private float oldScale;

    private Vector3 scaleStart;

    void Awake()
    {
        // Captured once, so each enable restarts from the scale the object had when it loaded, not
        // from where a paused tween left it.
        scaleStart = transform.localScale;
    }

    void Start()
    {

    }
    void Update()
    {
    }

    private void OnEnable()
    {
        if (tweener != null)
        {
            tweener.Kill();
        }
        transform.localScale = scaleStart;
        tweener = transform.DOScale(scaleTarget, times);
        tweener.SetUpdate(false);
        // Auto-kill off keeps the tweener alive after it finishes, so OnDisable and Stop can still
        // pause it.
        tweener.SetAutoKill(false);

        tweener.SetDelay(delayTime);
        tweener.SetEase(ease);
        tweener.SetLoops(loopTimes, LoopType.Yoyo);        
    }    

    void OnDisable()
    {
        tweener.Pause();
    }

    public void Stop()
    {
        tweener.Pause();
    }
}

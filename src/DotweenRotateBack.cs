using UnityEngine;
using DG.Tweening;

public class DotweenRotateBack : MonoBehaviour
{
    [Tooltip("目标大小")]
    public Vector3 rotateTarget = Vector3.zero;

    [Tooltip("时间")]
    public float times = 0.5f;

    [Tooltip("循环次数，-1为无限循环")]
    public int loopTimes = -1;


    [Tooltip("延时")]
    public float delayTime = 0;


    [Tooltip("移动缓动曲线，请百度查看换动曲线表")]
	public Ease ease = Ease.InOutSine;

    private Tweener tweener;

    void Start()
    {

    }
    void Update()
    {

    }

    private void OnEnable()
    {
        // The cycle of an earlier enable stops here, so one cycle turns the transform.
        CancelInvoke();
        ToStart();
    }

    private void ToStart()
    {
        // The tween before, from the last cycle or the last enable, goes first, so one tween turns
        // the transform.
        if (tweener != null)
        {
            tweener.Kill();
        }
        // Starting at the negated target makes the Yoyo swing even on both sides of zero, e.g. a
        // target of (0,0,15) swings between -15 and 15.
        transform.localEulerAngles = -rotateTarget;

        tweener = transform.DORotate(rotateTarget, times, RotateMode.Fast);
        tweener.SetUpdate(false);
        tweener.SetAutoKill(false);
        tweener.SetEase(ease);
        tweener.SetLoops(loopTimes, LoopType.Yoyo);

        // Only finite loops return to zero, 0.05 s after the last loop ends, e.g. 3 loops of 0.5 s
        // wait 1.55 s.
        if (loopTimes > 0)
        {
			Invoke("Back", times * loopTimes + 0.05f);
		}
    }
    private void Back()
    {
        tweener.Kill();
        tweener = transform.DORotate(Vector3.zero, times * 0.5f, RotateMode.Fast);
        tweener.SetEase(ease);

        Invoke("ToStart", delayTime);
    }    
}

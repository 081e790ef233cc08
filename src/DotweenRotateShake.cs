/*
 * On each enable, shakes the transform's rotation with DOTween for times seconds, using strength,
 * vibrato, randomness and fadeOut, after waiting delayTime seconds.
 */
using UnityEngine;
using DG.Tweening;

public class DotweenRotateShake : MonoBehaviour
{
    [Tooltip("时间")]
    public float times = 0.5f;

	[Tooltip("强度")]
	public Vector3 strength = Vector3.forward * 30;

	[Tooltip("频次")]
	public int vibrato = 10;

	[Tooltip("随机")]
	public float randomness = 90;

	[Tooltip("fadeOut")]
	public bool fadeOut = true;

	[Tooltip("延时")]
    public float delayTime = 0;

    private Tweener tweener;

    void Start()
    {

    }
    void Update()
    {
    }

    private void OnEnable()
    {
        tweener = transform.DOShakeRotation(times, strength, vibrato, randomness, fadeOut);
        tweener.SetDelay(delayTime);        
    }    
}

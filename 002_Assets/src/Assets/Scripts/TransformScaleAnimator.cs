/*
 * Pulses this object's local scale to a fixed target and back on a timer. StartAnimation launches
 * a coroutine that waits _startDelay, then plays one out-and-back cycle, or loops while _repeat is
 * true. _animating blocks a second start, and StopAnimation clears it, including when the
 * coroutine ends by itself.
 */
using System.Collections;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(Transform))]
public class TransformScaleAnimator : MonoBehaviour
{
    private Transform transform;
    /// <summary>
    /// Local scale captured in Awake. Each cycle returns to it.
    /// </summary>
    private Vector3 _sourceScale;
    /// <summary>
    /// An absolute target for x and y, not a multiplier. With the default (1,1), an object already
    /// at scale 1 shows no change.
    /// </summary>
    [SerializeField] private Vector2 _animationScale = new Vector2(1, 1);
    [SerializeField] private Ease _ease = Ease.OutSine;
    [SerializeField] private bool _animateOnStart;

    [Range(0.5f, 20)] [SerializeField] private float _startDelay = 0.5f;
    [SerializeField] private float _duration = 0.2f;
    [SerializeField] private float _nextAnimationDelay = 1;
    [SerializeField] private bool _repeat = true;

    private bool _animating;
    private Coroutine _animationCoroutine;
    
    private void Awake()
    {
        transform = gameObject.transform;
        _sourceScale = transform.localScale;
    }

    private void Start()
    {
        if (_animateOnStart)
        {
            StartAnimation();
        }
    }

    [DisableInEditorMode]
    [Button("Start Animation")]
    public void StartAnimation()
    {
        if (_animating)
        {
            return;
        }
        
        _animationCoroutine = StartCoroutine(Animation());
        _animating = true;
    }
    
    [DisableInEditorMode]
    [Button("Stop Animation")]
    public void StopAnimation()
    {
        if (_animationCoroutine == null)
        {
            return;
        }
        
        StopCoroutine(_animationCoroutine);
        _animating = false;
    }
    
    private IEnumerator Animation()
    {
        yield return new WaitForSeconds(_startDelay);
        
        if (_repeat == false)
        {
            // z keeps the source value, so only x and y animate. The return tween is delayed by
            // _duration, so it follows the first one.
            transform.DOScale(new Vector3(_animationScale.x, _animationScale.y, _sourceScale.z), _duration).SetEase(_ease);
            transform.DOScale(new Vector3(_sourceScale.x, _sourceScale.y, _sourceScale.z), _duration).SetEase(_ease).SetDelay(_duration);
            
            yield return new WaitForSeconds(_duration * 2 + _nextAnimationDelay);
        }
        
        while (_repeat)
        {
            transform.DOScale(new Vector3(_animationScale.x, _animationScale.y, _sourceScale.z), _duration).SetEase(_ease);
            transform.DOScale(new Vector3(_sourceScale.x, _sourceScale.y, _sourceScale.z), _duration).SetEase(_ease).SetDelay(_duration);

            // The next cycle starts _duration*2 + _nextAnimationDelay after this one, which is 1.4
            // seconds with the defaults.
            yield return new WaitForSeconds(_duration * 2 + _nextAnimationDelay);
        }
        
        StopAnimation();
    }
}

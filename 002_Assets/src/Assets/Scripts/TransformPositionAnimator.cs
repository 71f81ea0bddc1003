/*
 * Moves this object out and back on a timer from a coroutine. It can start by itself or from
 * inspector buttons. StartAnimation launches the coroutine, which waits _startDelay and then runs
 * one out-and-back cycle, or repeats cycles while _repeat is true. _animating blocks a second
 * start, and StopAnimation clears it. The coroutine also calls StopAnimation when it ends.
 */
using System.Collections;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(Transform))]
public class TransformPositionAnimator : MonoBehaviour
{
    /// <summary>
    /// Hides the inherited transform property. It is set in Awake, so nothing may read it before
    /// then.
    /// </summary>
    private Transform transform;
    
    [SerializeField] private PositionType _positionType;
    /// <summary>
    /// World position captured in Awake. Each cycle returns here, not to wherever the object is
    /// when the cycle begins.
    /// </summary>
    private Vector3 _sourcePosition;
    [SerializeField] private Vector2 _animationPosition;
    [SerializeField] private Ease _ease = Ease.OutSine;
    [SerializeField] private bool _animateOnStart;

    [Range(0.5f, 20)] [SerializeField] private float _startDelay = 0.5f;
    [SerializeField] private float _duration = 0.2f;
    [SerializeField] private float _nextAnimationDelay = 1;
    [SerializeField] private bool _repeat = true;

    private bool _animating;
    private Coroutine _animationCoroutine;

    public enum PositionType
    {
        FromCurrentPosition,
        ToAnimationPosition
    }
    
    private void Awake()
    {
        transform = gameObject.transform;
        _sourcePosition = transform.position;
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
        
        // Stopping the coroutine leaves tweens that have already started running, so the current
        // out-and-back move can still finish.
        StopCoroutine(_animationCoroutine);
        _animating = false;
    }

    private IEnumerator Animation()
    {
        yield return new WaitForSeconds(_startDelay);
        
        if (_repeat == false)
        {
            if (_positionType == PositionType.FromCurrentPosition)
            {
                // Offset mode: the target is the source plus the x,y offset, with z unchanged.
                // Example: source (2,3,0) with offset (0,1) moves to (2,4,0) and back.
                var animationPosition = _sourcePosition;
                animationPosition.x += _animationPosition.x;
                animationPosition.y += _animationPosition.y;
                transform.DOMove(animationPosition, _duration).SetEase(_ease);
                // The return is delayed by _duration, so it starts just as the outward move ends.
                transform.DOMove(_sourcePosition, _duration).SetEase(_ease).SetDelay(_duration);
            }
            else if (_positionType == PositionType.ToAnimationPosition)
            {
                // Absolute mode: the Vector2 becomes a world point with z 0.
                transform.DOMove(_animationPosition, _duration).SetEase(_ease);
                transform.DOMove(_sourcePosition, _duration).SetEase(_ease).SetDelay(_duration);
            }
            
            // Waits for both moves plus the gap. With the defaults that is 0.2*2+1 = 1.4 seconds
            // per cycle.
            yield return new WaitForSeconds(_duration * 2 + _nextAnimationDelay);
        }
        
        while (_repeat)
        {
            if (_positionType == PositionType.FromCurrentPosition)
            {
                var animationPosition = _sourcePosition;
                animationPosition.x += _animationPosition.x;
                animationPosition.y += _animationPosition.y;
                transform.DOMove(animationPosition, _duration).SetEase(_ease);
                transform.DOMove(_sourcePosition, _duration).SetEase(_ease).SetDelay(_duration);
            }
            else if (_positionType == PositionType.ToAnimationPosition)
            {
                transform.DOMove(_animationPosition, _duration).SetEase(_ease);
                transform.DOMove(_sourcePosition, _duration).SetEase(_ease).SetDelay(_duration);
            }

            yield return new WaitForSeconds(_duration * 2 + _nextAnimationDelay);
        }
        
        StopAnimation();
    }
}

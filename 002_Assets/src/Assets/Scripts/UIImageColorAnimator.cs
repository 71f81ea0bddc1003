/*
 * Flashes the attached UI Image to _animationColor and back on a timer. StartAnimation runs a
 * coroutine that waits _startDelay, then plays one flash, or loops while _repeat is true.
 * StopRepeating lets a running loop end after its current wait, and StopAnimation halts it at
 * once.
 */
using System.Collections;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(Image))]
public class UIImageColorAnimator : MonoBehaviour
{
    private Image _image;
    private Color _sourceColor;
    [SerializeField] private Color _animationColor = ColorExtension.Red;
    [SerializeField] private Ease _ease = Ease.OutCubic;
    [SerializeField] private bool _animateOnStart;
    
    [Range(0.5f, 20)] [SerializeField] private float _startDelay = 0.5f;
    [SerializeField] private float _duration = 0.2f;
    [SerializeField] private float _nextAnimationDelay = 1;
    [SerializeField] private bool _repeat = true;
    
    private bool _animating;
    private Coroutine _animationCoroutine;
    
    private void Awake()
    {
        _image = GetComponent<Image>();
        // Color captured in Awake. Each flash fades back to it.
        _sourceColor = _image.color;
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
        // Set right after the coroutine starts, so a second call while it runs returns early.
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

    public void StopRepeating()
    {
        // The loop checks _repeat again only after each wait, so one more full wait passes before
        // the coroutine calls StopAnimation.
        _repeat = false;
    }

    private IEnumerator Animation()
    {
        yield return new WaitForSeconds(_startDelay);
        
        if (_repeat == false)
        {
            _image.DOColor(_animationColor, _duration).SetEase(_ease);
            // Delayed by _duration, so the return fade begins as the first fade ends.
            _image.DOColor(_sourceColor, _duration).SetEase(_ease).SetDelay(_duration);
            
            yield return new WaitForSeconds(_duration * 2 + _nextAnimationDelay);
        }
        
        while (_repeat)
        {
            _image.DOColor(_animationColor, _duration).SetEase(_ease);
            _image.DOColor(_sourceColor, _duration).SetEase(_ease).SetDelay(_duration);

            // With the defaults: 0.2 s out, 0.2 s back and 1 s idle, so one flash every 1.4
            // seconds.
            yield return new WaitForSeconds(_duration * 2 + _nextAnimationDelay);
        }
        
        StopAnimation();
    }
}

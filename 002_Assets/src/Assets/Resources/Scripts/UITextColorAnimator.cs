/*
 * Flashes a TextMeshPro text from its original color to _animationColor and back with DOTween. The
 * flashes are timed by a coroutine that first waits _startDelay. The coroutine runs a single flash
 * if _repeat is false at that point, and otherwise loops until StopRepeating or StopAnimation ends
 * it.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using Sirenix.OdinInspector;
using TMPro;

[DisallowMultipleComponent]
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(TextMeshProUGUI))]
public class UITextColorAnimator : MonoBehaviour
{
    TextMeshProUGUI _text;
    Color _sourceColor;
    [SerializeField]
    Color _animationColor = ColorExtension.Red;
    [SerializeField]
    bool _animateOnStart = false;
    bool _animating = false;
    Coroutine _animationCoroutine;
    [SerializeField]
    Ease _ease = Ease.OutCubic;
    [Range(0.5f, 20f)]
    [SerializeField]
    float _startDelay = 0.5f;
    [SerializeField]
    float _duration = 0.2f;
    [SerializeField]
    float _nextAnimationDelay = 1.0f;
    [SerializeField]
    bool _repeat = true;

    void Awake()
    {
        _text = GetComponent<TextMeshProUGUI>();
        // The color captured in Awake is what every flash returns to, so it reflects the text's
        // state at Awake.
        _sourceColor = _text.color;
    }
    void Start()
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
        // Repeated start calls are ignored while a coroutine is running.
        if (_animating == true) return;
        _animationCoroutine = StartCoroutine(Animation());
        _animating = true;
    }
    [DisableInEditorMode]
    [Button("Stop Animation")]
    public void StopAnimation()
    {
        if (_animationCoroutine == null) return;
        StopCoroutine(_animationCoroutine);
        _animating = false;
    }
    public void StopRepeating()
    {
        _repeat = false;
    }
    IEnumerator Animation()
    {
        yield return new WaitForSeconds(_startDelay);
        if (_repeat == false)
        {
            _text.DOColor(_animationColor, _duration).SetEase(_ease);
            _text.DOColor(_sourceColor, _duration).SetEase(_ease).SetDelay(_duration);
            // Each cycle waits for both tweens plus the pause; with the defaults that is 0.2 × 2 +
            // 1.0 = 1.4 seconds.
            yield return new WaitForSeconds(_duration * 2f + _nextAnimationDelay);
        }
        // The loop condition is checked once per cycle, so StopRepeating takes effect after the
        // current wait.
        while (_repeat)
        {
            _text.DOColor(_animationColor, _duration).SetEase(_ease);
            _text.DOColor(_sourceColor, _duration).SetEase(_ease).SetDelay(_duration);
            yield return new WaitForSeconds(_duration * 2f + _nextAnimationDelay);
        }
        // Clears _animating so StartAnimation works again. Any color tween still in flight keeps
        // running to its end.
        StopAnimation();
    }
}

/*
 * Pulses this object's scale to _animationScale and back, without end, starting in Start.
 * SetUpdate(true) keeps it running while Time.timeScale is zero.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;

[DisallowMultipleComponent]
public class TransformScalePauseAnimator : MonoBehaviour
{
    private Transform transform;
    private Vector3 _sourceScale;
    
    [DisableInPlayMode]
    [SerializeField] private Vector2 _animationScale = new Vector2(1.2f, 1.2f);
    [DisableInPlayMode]
    [SerializeField] private Ease _ease = Ease.Linear;
    [DisableInPlayMode]
    [SerializeField] private float _duration = 0.5f;

    private void Awake()
    {
        transform = gameObject.transform;
        _sourceScale = transform.localScale;
    }

    private void Start()
    {
        var sequence = DOTween.Sequence();
        sequence
            .Append(transform.DOScale(_animationScale, _duration))
            .SetEase(_ease)
            .SetUpdate(true);
        sequence
            .Append(transform.DOScale(_sourceScale, _duration))
            .SetEase(_ease)
            .SetUpdate(true);
        // Each half takes _duration, so one loop lasts 2 * _duration. A count of -1 loops forever.
        sequence.SetLoops(-1);
    }
}

/*
 * Holds this transform at scale zero until Display pops it up to full size and back.
 */
using DG.Tweening;
using UnityEngine;

[DisallowMultipleComponent]
public class SuperchargeText : MonoBehaviour
{
    [SerializeField] private float _animationLength;
    [SerializeField] private Ease _ease;

    private void Awake()
    {
        transform.DOScale(Vector3.zero, 0);
    }
    
    public void Display()
    {
        var sequence = DOTween.Sequence();
        // SetUpdate(true) lets the pop play while Time.timeScale is zero. The whole pop lasts
        // twice _animationLength.
        sequence
            .Append(transform.DOScale(Vector3.one, _animationLength))
            .Append(transform.DOScale(Vector3.zero, _animationLength))
            .SetEase(_ease)
            .SetLoops(1)
            .SetUpdate(true);
    }
}

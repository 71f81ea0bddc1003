/*
 * Acts on all children of this transform as a group: destroying them, or snapping them off screen
 * and back to the player's starting height. The tweens have zero duration and SetUpdate(true), so
 * they apply even while Time.timeScale is zero.
 */
using DG.Tweening;
using UnityEngine;

[DisallowMultipleComponent]
public class PlayerSpawnsParentTransform : MonoBehaviour
{
    private int _childCount;
    private PlayerController _playerController;

    private void Awake()
    {
        _playerController = FindObjectOfType<PlayerController>();
    }

    public void Clear()
    {
        _childCount = transform.childCount;
        for (var i = 0; i < _childCount; i++)
        {
            // Destroy takes effect at the end of the frame, so the children keep their indexes
            // while this loop runs.
            Destroy(transform.GetChild(i).gameObject);
        }
    }

    public void Hide()
    {
        _childCount = transform.childCount;
        for (var i = 0; i < _childCount; i++)
        {
            transform.GetChild(i).DOMoveY(-1000f, 0).SetUpdate(true);
        }
    }

    public void Show()
    {
        _childCount = transform.childCount;
        for (var i = 0; i < _childCount; i++)
        {
            transform.GetChild(i).DOMoveY(_playerController.StartingYPosition, 0).SetUpdate(true);
        }
    }
}

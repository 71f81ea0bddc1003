/*
 * Tracks whether the pad is held and on which side of a center transform the first touch lies, and
 * exposes both as read-only properties for other code to poll. Unity's mouse callbacks on the
 * required 2D collider drive the state: a press sets MouseDown and the side, a drag keeps updating
 * the side, and a release clears MouseDown.
 */
using UnityEngine;
using UnityEngine.Serialization;

[DisallowMultipleComponent]
[RequireComponent(typeof(Collider2D))]
public class DPad : MonoBehaviour
{
    [SerializeField] private Transform _centerTransform;
    [SerializeField] private bool _mouseDown = false;
    [SerializeField] private bool _leftSide = false;

    private float _centerXPosition;
    private Camera _mainCamera;
    /// <summary>
    /// Depth from the camera to the pad along z, so ScreenToWorldPoint lands on the pad's plane.
    /// </summary>
    private float _distanceToCamera;

    public bool MouseDown
    {
        get => _mouseDown;
        private set => _mouseDown = value;
    }
    
    public bool LeftSide
    {
        get => _leftSide;
        private set => _leftSide = value;
    }

    private void Awake()
    {
        _centerXPosition = _centerTransform.position.x;
        _mainCamera = Camera.main;
        _distanceToCamera = transform.position.z - _mainCamera.transform.position.z;
    }

    private void OnMouseDown()
    {
        _mouseDown = true;

        var xPosition = CalculateXPosition();

        // A touch exactly on the center matches neither branch, so the previous side is kept.
        if (xPosition < _centerXPosition)
        {
            _leftSide = true;
        }
        else if (xPosition > _centerXPosition)
        {
            _leftSide = false;
        }
    }

    private void OnMouseDrag()
    {
        var xPosition = CalculateXPosition();

        if (xPosition < _centerXPosition)
        {
            _leftSide = true;
        }
        else if (xPosition > _centerXPosition)
        {
            _leftSide = false;
        }
    }

    private void OnMouseUp()
    {
        _mouseDown = false;
    }

    private float CalculateXPosition()
    {
        // Re-read on each call so the side follows a moving center transform. With no touches the
        // result is 0, so the side is then judged against world x 0.
        _centerXPosition = _centerTransform.position.x;

        var tapXPosition = 0f;

        if (Input.touchCount >= 1)
        {
            var firstTouch = Input.GetTouch(0);
            var firstTouchPosition = firstTouch.position;
            tapXPosition = _mainCamera
                .ScreenToWorldPoint(new Vector3(firstTouchPosition.x, firstTouchPosition.y, _distanceToCamera)).x;
        }

        return tapXPosition;
    }
}

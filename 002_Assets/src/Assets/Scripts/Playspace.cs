/*
 * Recycles three background sprites so the background seems endless as the camera moves. On each
 * frame, the first sprite in array order that no camera renders is moved one image width past the
 * outermost of the other two, on the side the player faces.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class Playspace : MonoBehaviour
{
    [SerializeField] private SpriteRenderer[] _backgroundSpriteRendererArray;
    /// <summary>
    /// World width of one background image, and also the gap between a recycled sprite and its
    /// nearest neighbour.
    /// </summary>
    [SerializeField] private float _backgroundImageSize;

    private Camera _mainCamera;
    private PlayerController _playerController;

    private void Awake()
    {
        _mainCamera = Camera.main;
        _playerController = FindObjectOfType<PlayerController>();
    }

    private void Update()
    {
        UpdateBackground();
    }

    /// <summary>
    /// The else-if chain moves at most one sprite per call, so a second hidden sprite waits for the
    /// next frame. The array needs at least three entries, and only the first three are used.
    /// Example: the other two sprites sit at x 0 and 20 and the size is 20. Facing left, the hidden
    /// sprite goes to x -20. Facing right, it goes to x 40.
    /// </summary>
    public void UpdateBackground()
    {
        if (_backgroundSpriteRendererArray[0].isVisible == false)
        {
            if (_playerController.FacingLeft)
            {
                // Each move resets y to 0 and z to 1, whatever they were before.
                _backgroundSpriteRendererArray[0].transform.position = new Vector3(Mathf.Min(
                        _backgroundSpriteRendererArray[1].transform.position.x,
                        _backgroundSpriteRendererArray[2].transform.position.x) - _backgroundImageSize, 0,
                    1);
            }
            else
            {
                _backgroundSpriteRendererArray[0].transform.position = new Vector3(Mathf.Max(
                        _backgroundSpriteRendererArray[1].transform.position.x,
                        _backgroundSpriteRendererArray[2].transform.position.x) + _backgroundImageSize, 0,
                    1);
            }
        }
        else if (_backgroundSpriteRendererArray[1].isVisible == false)
        {
            if (_playerController.FacingLeft)
            {
                _backgroundSpriteRendererArray[1].transform.position = new Vector3(Mathf.Min(
                        _backgroundSpriteRendererArray[0].transform.position.x,
                        _backgroundSpriteRendererArray[2].transform.position.x) - _backgroundImageSize, 0,
                    1);
            }
            else
            {
                _backgroundSpriteRendererArray[1].transform.position = new Vector3(Mathf.Max(
                        _backgroundSpriteRendererArray[0].transform.position.x,
                        _backgroundSpriteRendererArray[2].transform.position.x) + _backgroundImageSize, 0,
                    1);
            }
        }
        else if (_backgroundSpriteRendererArray[2].isVisible == false)
        {
            if (_playerController.FacingLeft)
            {
                _backgroundSpriteRendererArray[2].transform.position = new Vector3(Mathf.Min(
                        _backgroundSpriteRendererArray[0].transform.position.x,
                        _backgroundSpriteRendererArray[1].transform.position.x) - _backgroundImageSize, 0,
                    1);
            }
            else
            {
                _backgroundSpriteRendererArray[2].transform.position = new Vector3(Mathf.Max(
                        _backgroundSpriteRendererArray[0].transform.position.x,
                        _backgroundSpriteRendererArray[1].transform.position.x) + _backgroundImageSize, 0,
                    1);
            }
        }
    }
}

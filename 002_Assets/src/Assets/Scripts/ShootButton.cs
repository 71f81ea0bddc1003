/*
 * Forwards a UI button press to Shoot on the PlayerController that is found once, when this
 * component wakes.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent(typeof(Button))]
public class ShootButton : MonoBehaviour
{
    private PlayerController _playerController;

    private void Awake()
    {
        _playerController = FindObjectOfType<PlayerController>();
    }

    public void Shoot()
    {
        _playerController.Shoot();
    }
}

/*
 * Button that asks the PlayerController to spawn a wall and shows a reload fill bar. Awake takes
 * the first child as the fill and collapses it instantly. Reload tweens the fill's Y scale to 0
 * over WallReloadTime, then enables the Button component again.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent(typeof(Button))]
public class WallButton : MonoBehaviour
{
    private float _reloadTime;

    private Button _wallButton;
    private RectTransform _fillRectTransform;
    
    private PlayerController _playerController;

    private void Awake()
    {
        _wallButton = GetComponent<Button>();
        // The first child must carry a RectTransform, or setup fails here.
        _fillRectTransform = transform.GetChild(0).GetComponent<RectTransform>();
        _playerController = FindObjectOfType<PlayerController>();
        _fillRectTransform.DOScaleY(0f, 0f);
    }

    private void Start()
    {
        _reloadTime = _playerController.WallReloadTime;
    }
    
    public void SpawnWall()
    {
        _playerController.SpawnWall();
    }

    public IEnumerator Reload()
    {
        _fillRectTransform.DOScaleY(0f, _reloadTime);
        // WaitForSeconds uses scaled time, so the reload stalls while Time.timeScale is 0.
        yield return new WaitForSeconds(_reloadTime);
        _wallButton.enabled = true;
    }
}

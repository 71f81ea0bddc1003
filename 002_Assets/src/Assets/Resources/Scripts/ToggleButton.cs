/*
 * Passes a button press on to the scene's PlayerController, then swaps this object's Image sprite
 * based on the selection the controller holds afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
[RequireComponent(typeof(Image))]
public class ToggleButton : MonoBehaviour
{
    PlayerController _playerController;
    Image _image;

    void Awake()
    {
        _playerController = FindObjectOfType<PlayerController>();
        _image = GetComponent<Image>();
    }

    public void ToggleSelection()
    {
        _playerController.ToggleSelection();
        // The sprite shown is the one after the current selection in the order Rock, Paper,
        // Scissors. A current Rock shows the Paper sprite, Paper shows Scissors, and any other
        // value shows Rock.
        if (_playerController.CurrentSelection == PlayerController.Selection.Rock)
        {
            _image.sprite = AssetController.Instance.SelectionSpriteAsset.SelectionSpriteDictionary[PlayerController.Selection.Paper];
        }
        else if (_playerController.CurrentSelection == PlayerController.Selection.Paper)
        {
            _image.sprite = AssetController.Instance.SelectionSpriteAsset.SelectionSpriteDictionary[PlayerController.Selection.Scissors];
        }
        else
        {
            _image.sprite = AssetController.Instance.SelectionSpriteAsset.SelectionSpriteDictionary[PlayerController.Selection.Rock];
        }
    }
}

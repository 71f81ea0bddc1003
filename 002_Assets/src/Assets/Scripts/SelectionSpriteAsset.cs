using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sign sprite of each selection (rock, paper, scissors).
/// </summary>
public class SelectionSpriteAsset : ScriptableObject
{
    public Dictionary<PlayerController.Selection, Sprite> SelectionSpriteDictionary = new Dictionary<PlayerController.Selection, Sprite>();
}

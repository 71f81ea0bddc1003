using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// The sign sprite of each selection (rock, paper, scissors).
/// </summary>
public class SelectionSpriteAsset : SerializedScriptableObject
{
    /// <summary>
    /// Odin's serialized base type lets this selection-to-sprite dictionary be saved in the asset.
    /// </summary>
    public Dictionary<PlayerController.Selection, Sprite> SelectionSpriteDictionary = new Dictionary<PlayerController.Selection, Sprite>();
}

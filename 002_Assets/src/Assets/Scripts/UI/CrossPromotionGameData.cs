using UnityEngine;

/// <summary>
/// This class represents a game of the cross promotion list.
/// </summary>

[System.Serializable]
public class CrossPromotionGameData
{
    public string Name;
    public Sprite Sprite;
    /// <summary>
    /// These are separate store links per platform, used by whatever lists the games.
    /// </summary>
    public string AndroidURL;
    public string IOSURL;
}

/*
 * Keeps one scene-wide AssetController that hands out the selection sprite asset and the easy,
 * medium and hard enemy assets assigned in the Inspector. The first instance to wake stores itself
 * in Instance and survives scene loads. Any later instance destroys its own GameObject, so
 * Instance keeps pointing at the first one.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class AssetController : MonoBehaviour
{
    public static AssetController Instance;

    [SerializeField] private SelectionSpriteAsset _selectionSpriteAsset;
    [SerializeField] private EnemyAsset _easyEnemyAsset;
    [SerializeField] private EnemyAsset _mediumEnemyAsset;
    [SerializeField] private EnemyAsset _hardEnemyAsset;

    public SelectionSpriteAsset SelectionSpriteAsset { get { return _selectionSpriteAsset; } private set { _selectionSpriteAsset = value; } }
    public EnemyAsset EasyEnemyAsset { get { return _easyEnemyAsset; } private set { _easyEnemyAsset = value; } }
    public EnemyAsset MediumEnemyAsset { get { return _mediumEnemyAsset; } private set { _mediumEnemyAsset = value; } }
    public EnemyAsset HardEnemyAsset { get { return _hardEnemyAsset; } private set { _hardEnemyAsset = value; } }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != Instance)
        {
            Destroy(gameObject);
            return;
        }
    }
}

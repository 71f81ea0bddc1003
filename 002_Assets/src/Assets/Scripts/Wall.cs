/*
 * A wall spawned beside the player that takes on the player's current Rock, Paper or Scissors
 * selection and absorbs enemy hits. Awake copies the selection, sprite, position and starting
 * health from the PlayerController found in the scene. DealDamage decides which side has the
 * advantage and looks up enemy damage for the current difficulty. It then scales that damage by
 * score and destroys the wall when health runs out.
 */
using DG.Tweening;
using UnityEngine;
using Sirenix.OdinInspector;

[DisallowMultipleComponent]
[RequireComponent(typeof(Collider2D))]
public class Wall : MonoBehaviour
{
    [SerializeField] private SpriteRenderer _selectionSpriteRenderer;
    [SerializeField] private float _xPositionOffset;
    [SerializeField] private float _yPositionOffset;

    [ReadOnly]
    [SerializeField] private PlayerController.Selection _currentSelection;
    [ReadOnly]
    [SerializeField] private float _health;
    
    private PlayerController _playerController;
    private Sprite _selectionSprite;
    
    private void Awake()
    {
        _playerController = FindObjectOfType<PlayerController>();
        _currentSelection = _playerController.CurrentSelection;
        // The dictionary needs an entry for the current selection, or this lookup throws.
        _selectionSprite = AssetController
            .Instance
            .SelectionSpriteAsset
            .SelectionSpriteDictionary[_currentSelection];
        _selectionSpriteRenderer.sprite = _selectionSprite;

        // Facing left adds the x offset and facing right subtracts it. y is offset from the
        // player's height, and z matches the player.
        if (_playerController.FacingLeft)
        {
            transform.position = new Vector3(_playerController.XPosition + _xPositionOffset,
                _playerController.transform.position.y + _yPositionOffset,
                _playerController.transform.position.z);
        }
        else
        {
            transform.position = new Vector3(_playerController.XPosition - _xPositionOffset,
                _playerController.transform.position.y + _yPositionOffset,
                _playerController.transform.position.z);
        }

        switch (_currentSelection)
        {
            case PlayerController.Selection.Rock:
                // Zero-duration tweens set the icon's local height at once, with a separate height
                // for each selection.
                _selectionSpriteRenderer.transform.DOLocalMoveY(5, 0);
                break;
            case PlayerController.Selection.Paper:
                _selectionSpriteRenderer.transform.DOLocalMoveY(6.6f, 0);
                break;
            default:
                _selectionSpriteRenderer.transform.DOLocalMoveY(8.1f, 0);
                break;
        }

        // Read once here, so later changes to WallHealth don't affect a wall that already exists.
        _health = _playerController.WallHealth;
    }

    public void DealDamage(PlayerController.Selection enemySelection, float incrementDamage, float incrementDamageFrequency)
    {
        var advantageType = Enemy.AdvantageType.Neutral;

        // The enemy's selection is compared with the wall's. An enemy Rock beats Scissors and ties
        // Rock. Scissors beats Paper and ties Scissors. Any other enemy selection beats Rock and
        // ties Paper. All remaining pairs give the player the advantage.
        switch (enemySelection)
        {
            case PlayerController.Selection.Rock:
            {
                if (_currentSelection == PlayerController.Selection.Scissors)
                    advantageType = Enemy.AdvantageType.EnemyAdvantage;
                else if (_currentSelection == PlayerController.Selection.Rock)
                    advantageType = Enemy.AdvantageType.Neutral;
                else
                    advantageType = Enemy.AdvantageType.PlayerAdvantage;
                break;
            }
            case PlayerController.Selection.Scissors:
            {
                if (_currentSelection == PlayerController.Selection.Paper)
                    advantageType = Enemy.AdvantageType.EnemyAdvantage;
                else if (_currentSelection == PlayerController.Selection.Scissors)
                    advantageType = Enemy.AdvantageType.Neutral;
                else
                    advantageType = Enemy.AdvantageType.PlayerAdvantage;
                break;
            }
            default:
            {
                if (_currentSelection == PlayerController.Selection.Rock)
                    advantageType = Enemy.AdvantageType.EnemyAdvantage;
                else if (_currentSelection == PlayerController.Selection.Paper)
                    advantageType = Enemy.AdvantageType.Neutral;
                else
                    advantageType = Enemy.AdvantageType.PlayerAdvantage;
                break;
            }
        }

        EnemyData enemyData;
        // Any difficulty other than Easy or Medium uses the hard table.
        if (GameController.Instance.CurrentDifficulty == GameController.Difficulty.Easy)
        {
            enemyData = AssetController.Instance.EasyEnemyAsset.EnemyDictionary[advantageType];
        }
        else if (GameController.Instance.CurrentDifficulty == GameController.Difficulty.Medium)
        {
            enemyData = AssetController.Instance.MediumEnemyAsset.EnemyDictionary[advantageType];
        }
        else
        {
            enemyData = AssetController.Instance.HardEnemyAsset.EnemyDictionary[advantageType];
        }
        
        var enemyDamage = enemyData.Damage;
        // Damage grows geometrically with score. Example: damage 10, incrementDamage 1.5,
        // frequency 100 and score 260 give 260/100 = 2.6, which rounds to 3. Then 1.5^3 = 3.375,
        // so the wall loses 33.75 health. An incrementDamage of 1 leaves the damage unscaled.
        _health -= enemyDamage * Mathf.Pow(incrementDamage, Mathf.RoundToInt(SaveGameController.Instance.SaveGameData.Score / incrementDamageFrequency));

        // Zero counts as dead, so a hit that brings health exactly to 0 destroys the wall.
        if (_health <= 0)
        {
            Die();
        }
    }
    
    public void Die()
    {
        Destroy(gameObject);
    }
}

/*
 * Drives the player character around a rock/paper/scissors selection: it reads a D-pad to turn and
 * walk, tracks health and experience, fires arrows, places walls, and runs the start and end of
 * each round. StartGame derives stats and ammo from saved upgrade counts and plays a staged intro
 * coroutine. Only when that intro ends does it set _playing, so Update begins calling Move and the
 * enemy singleton starts spawning. Enemy trigger contacts feed CheckSurroundings, which sets
 * Attack and blocks movement toward an adjacent enemy. DealDamage leads to Die and the EndGame
 * coroutine, and each IncreaseExperience call builds toward a timed Supercharge that
 * RemoveSupercharge undoes.
 */
using System.Collections;
using UnityEngine;
using TMPro;
using Assets.HeroEditor.Common.CharacterScripts;
using DG.Tweening;
using Sirenix.OdinInspector;

/// <summary>
/// The collider's trigger callbacks are what keep the attack and movement-blocking flags current
/// through CheckSurroundings.
/// </summary>
[DisallowMultipleComponent]
[RequireComponent(typeof(Character))]
[RequireComponent(typeof(Collider2D))]
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// The values are fixed at 0, 1 and 2. ToggleSelection cycles through them in that order, and
    /// UpdateSelectionSprite looks each one up in a dictionary, so every value needs an entry
    /// there.
    /// </summary>
    public enum Selection
    {
        Rock = 0,
        Paper = 1,
        Scissors = 2,
    }

    [SerializeField] private DPad _dPad;
    /// <summary>
    /// Move speed grows additively per upgrade (base + increment × count), while damage and health
    /// grow geometrically; see SetupPlayerStats.
    /// </summary>
    [SerializeField] private float _baseMoveSpeed;
    [SerializeField] private float _incrementMoveSpeed;
    [SerializeField] private float _baseDamage;
    [SerializeField] private float _baseHealth;
    [SerializeField] private float _incrementDamage;
    [SerializeField] private float _incrementHealth;
    [SerializeField] private float _baseExperiencePerSupercharge;
    [SerializeField] private float _incrementExperiencePerSupercharge;
    [SerializeField] private float _experiencePerKill;
    [SerializeField] private float _baseSuperchargeStatBoost;
    [SerializeField] private float _incrementSuperchargeStatBoost;
    [SerializeField] private float _baseSuperchargeLength;
    [SerializeField] private float _incrementSuperchargeLength;
    [SerializeField] private Selection _currentSelection;
    /// <summary>
    /// StartGame indexes this by difficulty: Easy uses element 0, Medium element 1, and any other
    /// difficulty element 2, so it needs at least three entries.
    /// </summary>
    [SerializeField] private int[] _scorePerKillArray;
    [SerializeField] private TextMeshProUGUI _levelTextMeshProUgui;
    [SerializeField] private TextMeshProUGUI _healthTextMeshProUgui;
    [SerializeField] private TextMeshProUGUI _experienceTextMeshProUgui;
    /// <summary>
    /// Die applies this as Time.timeScale during the death pause that EndGame waits out.
    /// </summary>
    [SerializeField] private float _slowMotionTimeScale;
    [SerializeField] private RectTransform _healthBarRectTransform;
    [SerializeField] private RectTransform _experienceBarRectTransform;
    [SerializeField] private Ease _healthAndExperienceEase;
    [SerializeField] private GameObject _arrowPrefab;
    [SerializeField] private float _bowFireDelay;
    [SerializeField] private float _arrowSpeed;
    [SerializeField] private float _baseArrowDamage;
    [SerializeField] private float _incrementArrowDamage;
    [SerializeField] private float _horizontalArrowSpawnOffset;
    [SerializeField] private float _verticalArrowSpawnOffset;
    [SerializeField] private float _baseArrowReloadTime;
    [SerializeField] private float _incrementReloadTime;
    [SerializeField] private float _nukeReloadTime;
    [SerializeField] private float _baseWallReloadTime;
    [SerializeField] private GameObject _wallPrefab;
    [SerializeField] private Transform _playerSpawnsParentTransform;
    [SerializeField] private TextMeshProUGUI _numberOfArrowsTextMeshProUgui;
    [SerializeField] private TextMeshProUGUI _numberOfWallsTextMeshProUgui;
    [SerializeField] private float _baseWallHealth;
    [SerializeField] private float _wallHealthIncrement;
    [SerializeField] private int _numberOfArrowsPerPurchase;
    [SerializeField] private int _numberOfWallsPerPurchase;
    [SerializeField] private float _superchargeScale;
    [SerializeField] private Transform[] _roshamboTextTransformArray;
    [SerializeField] private float _roshamboTextAnimationTime;
    [SerializeField] private Ease _roshamboTextAnimationEase;
    [SerializeField] private Transform _beginTextTransform;
    [SerializeField] private float _beginTextAnimationTime;
    [SerializeField] private Ease _beginTextAnimationEase;
    [SerializeField] private float _startAnimationFadeOutTime;
    [SerializeField] private Ease _startAnimationFadeOutEase;

    private SpriteRenderer _spriteRenderer;
    private SpriteRenderer _selectionSpriteRenderer;
    private Sprite _selectionSprite;
    private Character _character;
    private bool _takingDamage;
    /// <summary>
    /// CheckSurroundings clears these when an enemy is on that side. Move still turns the character
    /// toward a blocked side but does not translate it.
    /// </summary>
    private bool _canMoveLeft = true;
    private bool _canMoveRight = true;
    private UIController _uiController;
    private UIViewScore _uiViewScore;
    private HeroEditor.Common.SpriteCollection _spriteCollection;
    private GameObject _shootButtonGameObject;
    private GameObject _nukeButtonGameObject;
    private GameObject _wallButtonGameObject;
    /// <summary>
    /// _playing is true only from the end of AnimateStartGame until the round is torn down. _dead
    /// is a separate flag that stops movement, shooting and walls from death or early exit until
    /// the next StartGame.
    /// </summary>
    private bool _playing;
    private float _startingYPosition;
    private UIGame _uiGame;
    private int _numberOfArrows;
    private int _numberOfWalls;
    private UIPause _uiPause;
    private bool _dead;
    private UIViewCoin _uiViewCoin;

    /// <summary>
    /// These are derived runtime values, set by Awake, SetupPlayerStats, SetupPlayerAmmo, Move and
    /// the supercharge methods. They are serialized and marked ReadOnly so they appear in the
    /// inspector without being edited there.
    /// </summary>
    [ReadOnly]
    [SerializeField]
    private float _damage;
    [ReadOnly]
    [SerializeField]
    private float _health;
    [ReadOnly]
    [SerializeField]
    private float _maxHealth;
    [ReadOnly]
    [SerializeField]
    private float _experience;
    [ReadOnly]
    [SerializeField]
    private float _experiencePerSupercharge;
    [ReadOnly]
    [SerializeField]
    private float _superchargeStatBoost;
    [ReadOnly]
    [SerializeField]
    private float _superchargeLength;
    /// <summary>
    /// This is the base x scale captured in Awake. Move and RemoveSupercharge write it as +_scale
    /// when facing right and -_scale when facing left.
    /// </summary>
    [ReadOnly]
    [SerializeField]
    private float _scale;
    [ReadOnly]
    [SerializeField]
    private bool _attack;
    [ReadOnly]
    [SerializeField]
    private bool _facingLeft;
    [ReadOnly]
    [SerializeField]
    private float _arrowDamage;
    [ReadOnly]
    [SerializeField]
    private float _arrowReloadTime;
    [ReadOnly]
    [SerializeField]
    private float _wallReloadTime;
    [ReadOnly]
    [SerializeField]
    private bool _superchargeActive;
    [ReadOnly]
    [SerializeField]
    private float _wallHealth;
    [ReadOnly]
    [SerializeField]
    private float _moveSpeed;
    [ReadOnly]
    [SerializeField]
    private int _scorePerKill;

    /// <summary>
    /// CheckSurroundings sets this, so it is true only while an enemy is adjacent on the side the
    /// player faces; StopAttacking clears it.
    /// </summary>
    public bool Attack
    {
        get
        {
            return _attack;
        }

        private set
        {
            _attack = value;
        }
    }
    public bool FacingLeft
    {
        get
        {
            return _facingLeft;
        }

        private set
        {
            _facingLeft = value;
        }
    }
    public float Damage
    {
        get
        {
            return _damage;
        }

        private set
        {
            _damage = value;
        }
    }
    public Selection CurrentSelection
    {
        get
        {
            return _currentSelection;
        }

        private set
        {
            _currentSelection = value;
        }
    }
    public float XPosition
    {
        get
        {
            return transform.position.x;
        }
    }
    public float ArrowDamage
    {
        get
        {
            return _arrowDamage;
        }

        private set
        {
            _arrowDamage = value;
        }
    }
    public float ArrowReloadTime
    {
        get
        {
            return _arrowReloadTime;
        }

        private set
        {
            _arrowReloadTime = value;
        }
    }
    public float NukeReloadTime
    {
        get
        {
            return _nukeReloadTime;
        }

        private set
        {
            _nukeReloadTime = value;
        }
    }
    public float WallReloadTime
    {
        get
        {
            return _wallReloadTime;
        }

        private set
        {
            _wallReloadTime = value;
        }
    }
    public float StartingYPosition
    {
        get
        {
            return _startingYPosition;
        }

        private set
        {
            _startingYPosition = value;
        }
    }
    public int NumberOfArrows
    {
        get
        {
            return _numberOfArrows;
        }

        private set
        {
            _numberOfArrows = value;
        }
    }
    public int NumberOfWalls
    {
        get
        {
            return _numberOfWalls;
        }

        private set
        {
            _numberOfWalls = value;
        }
    }
    public float WallHealth
    {
        get
        {
            return _wallHealth;
        }

        private set
        {
            _wallHealth = value;
        }
    }
    /// <summary>
    /// The increment properties pass tuning values straight through from the inspector, with no
    /// upgrade count applied.
    /// </summary>
    public float IncrementDamage
    {
        get
        {
            return _incrementDamage;
        }

        private set
        {
            _incrementDamage = value;
        }
    }
    public float IncrementHealth
    {
        get
        {
            return _incrementHealth;
        }

        private set
        {
            _incrementHealth = value;
        }
    }
    public float IncrementMoveSpeed
    {
        get
        {
            return _incrementMoveSpeed;
        }

        private set
        {
            _incrementMoveSpeed = value;
        }
    }
    public float IncrementArrowDamage
    {
        get
        {
            return _incrementArrowDamage;
        }

        private set
        {
            _incrementArrowDamage = value;
        }
    }
    public float IncrementWallHealth
    {
        get
        {
            return _wallHealthIncrement;
        }

        private set
        {
            _wallHealthIncrement = value;
        }
    }

    public int NumberOfWallsPerPurchase
    {
        get
        {
            return _numberOfWallsPerPurchase;
        }

        private set
        {
            _numberOfWallsPerPurchase = value;
        }
    }

    public int NumberOfArrowsPerPurchase
    {
        get
        {
            return _numberOfArrowsPerPurchase;
        }

        private set
        {
            _numberOfArrowsPerPurchase = value;
        }
    }

    public float BaseMoveSpeed
    {
        get
        {
            return _baseMoveSpeed;
        }

        private set
        {
            _baseMoveSpeed = value;
        }
    }

    /// <summary>
    /// Scene objects are found by type, and the ShootButton and WallButton results are dereferenced
    /// at once, so those must be present. The selection renderer must be child index 1 and is
    /// assigned before UpdateSelectionSprite, which is the last step.
    /// </summary>
    private void Awake()
    {
        _scale = transform.localScale.x;
        _character = GetComponent<Character>();
        _uiController = FindObjectOfType<UIController>();
        _uiViewScore = FindObjectOfType<UIViewScore>();
        _selectionSpriteRenderer = transform.GetChild(1).GetComponent<SpriteRenderer>();
        _spriteCollection = FindObjectOfType<HeroEditor.Common.SpriteCollection>();
        // Equips the first bow sprite set in the collection.
        _character.Bow = _spriteCollection.Bow[0].Sprites;
        _shootButtonGameObject = FindObjectOfType<ShootButton>().gameObject;
        // Both action buttons start hidden; SetupPlayerAmmo reveals each one only when there is
        // ammo for it.
        _shootButtonGameObject.SetActive(false);
        _wallButtonGameObject = FindObjectOfType<WallButton>().gameObject;
        _wallButtonGameObject.SetActive(false);
        // Show uses this cached resting height to undo Hide.
        _startingYPosition = transform.position.y;
        _uiGame = FindObjectOfType<UIGame>();
        _uiPause = FindObjectOfType<UIPause>();
        _uiViewCoin = FindObjectOfType<UIViewCoin>();
        UpdateSelectionSprite();
    }

    private void Start()
    {
        // The in-game sprites stay hidden until AnimateStartGame shows them after the intro.
        _uiGame.HideAllSprites();
    }

    private void Update()
    {
        // Movement runs only during live play and is scaled by Time.deltaTime inside Move.
        if (_playing && !_dead)
        {
            Move();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        GameObject otherObject = other.gameObject;

        if (otherObject.CompareTag("Enemy"))
        {
            // The flags are recomputed on both enter and exit, so they follow whatever
            // EnemyController reports at that moment.
            _takingDamage = true;
            CheckSurroundings();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        GameObject otherObject = other.gameObject;

        if (otherObject.CompareTag("Enemy"))
        {
            CheckSurroundings();
        }
    }

    /// <summary>
    /// While the D-pad is held, the touched side sets facing through the sign of the x scale, using
    /// the supercharge size if active, even when blocked. The character only moves if that side is
    /// free; e.g. _moveSpeed 5 at 60 fps moves about 0.083 units a frame. Releasing resets the Walk
    /// trigger.
    /// </summary>
    public void Move()
    {
        if (_dPad.MouseDown)
        {
            if (_dPad.LeftSide)
            {
                if (_superchargeActive)
                {
                    transform.localScale = new Vector3(-_superchargeScale, _superchargeScale, 1);
                }
                else
                {
                    transform.localScale = new Vector3(-_scale, _scale, 1);
                }

                // Facing is updated before the block check, so CheckSurroundings and FireArrow see
                // the new direction even when the player could not step.
                _facingLeft = true;

                if (_canMoveLeft)
                {
                    transform.position += Vector3.left * _moveSpeed * Time.deltaTime;
                    _character.Animator.SetTrigger("Walk");
                }
            }
            else
            {
                if (_superchargeActive)
                {
                    transform.localScale = new Vector3(_superchargeScale, _superchargeScale, 1);
                }
                else
                {
                    transform.localScale = new Vector3(_scale, _scale, 1);
                }

                _facingLeft = false;

                if (_canMoveRight)
                {
                    transform.position += Vector3.right * _moveSpeed * Time.deltaTime;
                    _character.Animator.SetTrigger("Walk");
                }
            }
        }
        else
        {
            _character.Animator.ResetTrigger("Walk");
        }
    }

    public void StopAttacking()
    {
        _attack = false;
    }

    /// <summary>
    /// Fetches the sprite for the current selection from the shared asset dictionary and sets the
    /// indicator to a fixed local height for each selection. The zero-duration tweens apply the
    /// position at once.
    /// </summary>
    public void UpdateSelectionSprite()
    {
        _selectionSprite = AssetController.Instance.SelectionSpriteAsset.SelectionSpriteDictionary[_currentSelection];
        _selectionSpriteRenderer.sprite = _selectionSprite;

        if (_currentSelection == Selection.Rock)
        {
            _selectionSpriteRenderer.transform.DOLocalMoveY(260, 0);
        }
        else if (_currentSelection == Selection.Paper)
        {
            _selectionSpriteRenderer.transform.DOLocalMoveY(330, 0);
        }
        else
        {
            _selectionSpriteRenderer.transform.DOLocalMoveY(405, 0);
        }
    }

    /// <summary>
    /// Cycles Rock → Paper → Scissors → Rock, then refreshes the indicator and asks EnemyController
    /// to recompute advantage for every enemy. Both steps must follow any selection change.
    /// </summary>
    public void ToggleSelection()
    {
        if (_currentSelection == Selection.Rock)
        {
            _currentSelection = Selection.Paper;
        }
        else if (_currentSelection == Selection.Paper)
        {
            _currentSelection = Selection.Scissors;
        }
        else
        {
            _currentSelection = Selection.Rock;
        }

        UpdateSelectionSprite();
        EnemyController.Instance.UpdateAdvantageTypeForAllEnemies();
    }

    public bool CheckEnemyOnLeft()
    {
        return EnemyController.Instance.CheckIfEnemyIsAttackingFromLeft();
    }

    public bool CheckEnemyOnRight()
    {
        return EnemyController.Instance.CheckIfEnemyIsAttackingFromRight();
    }

    /// <summary>
    /// Health is clamped at zero before Die runs; e.g. 30 health hit for 45 becomes 0, not -15. Die
    /// does not clear _playing, so the following UpdateHealthBar still animates the bar down to
    /// empty.
    /// </summary>
    public void DealDamage(float amount)
    {
        _health -= amount;
        GameController.Instance.ShakeCamera(0.3f, 0.25f, 10, 90f);

        AudioController.Instance.PlayRandomSwordSoundEffect();

        if (_health <= 0)
        {
            _health = 0;
            Die();
        }

        UpdateHealthBar();
    }

    /// <summary>
    /// EndGame's WaitForSeconds(1) runs on scaled time, so at a time scale of 0.25 the pause lasts
    /// four real seconds. The previous scale is passed on so EndGame can restore it.
    /// </summary>
    public void Die()
    {
        _dead = true;
        _character.Animator.SetTrigger("DieBack");
        float originalTimeScale = Time.timeScale;
        Time.timeScale = _slowMotionTimeScale;
        
        _uiPause.SetPause(false);
        StartCoroutine(EndGame(originalTimeScale));
    }

    /// <summary>
    /// Tears the round down after the death pause: it restores time scale, clears enemies and the
    /// spawns parent, hides the ammo buttons and shows game over. Health is refilled while _playing
    /// is still true, so the bar resets to full before _playing is cleared. StopAllCoroutines halts
    /// any pending FireArrow or intro.
    /// </summary>
    public IEnumerator EndGame(float originalTimeScale)
    {
        yield return new WaitForSeconds(1);
        Time.timeScale = originalTimeScale;
        EnemyController.Instance.Clear();
        EnemyController.Instance.StopSpawning();
        _shootButtonGameObject.SetActive(false);
        _wallButtonGameObject.SetActive(false);
        _playerSpawnsParentTransform.GetComponent<PlayerSpawnsParentTransform>().Clear();
        _uiController.UIGameOver();
        Heal(_maxHealth);
        _character.Animator.ResetTrigger("DieBack");
        _playing = false;
        StopAllCoroutines();
        _uiPause.SetPause(true);
        _uiGame.HideAllSprites();
    }

    /// <summary>
    /// Performs the same teardown as EndGame, minus the death animation, slow motion and pause
    /// calls. Setting _dead first blocks input at once.
    /// </summary>
    public void EndGameEarly()
    {
        _dead = true;
        _uiGame.HideAllSprites();
        EnemyController.Instance.Clear();
        EnemyController.Instance.StopSpawning();
        _shootButtonGameObject.SetActive(false);
        _wallButtonGameObject.SetActive(false);
        _playerSpawnsParentTransform.GetComponent<PlayerSpawnsParentTransform>().Clear();
        _uiController.UIGameOver();
        Heal(_maxHealth);
        _playing = false;
        StopAllCoroutines();
    }

    /// <summary>
    /// Resets death and experience, picks the per-kill score by difficulty, and derives stats
    /// before refilling health. Heal caps at _maxHealth, which SetupPlayerStats sets, so that order
    /// matters. The intro coroutine then decides when play begins.
    /// </summary>
    public void StartGame()
    {
        _dead = false;
        _experience = 0;
        GameController.Instance.IncrementGamePlayCounter();

        _uiViewScore.UpdateScoreText();

        if (GameController.Instance.CurrentDifficulty == GameController.Difficulty.Easy)
        {
            _scorePerKill = _scorePerKillArray[0];
            UnityAnalyticsController.Instance.TriggerEvent("GameEasyDifficulty");
        }
        else if (GameController.Instance.CurrentDifficulty == GameController.Difficulty.Medium)
        {
            _scorePerKill = _scorePerKillArray[1];
            UnityAnalyticsController.Instance.TriggerEvent("GameMediumDifficulty");
        }
        else
        {
            _scorePerKill = _scorePerKillArray[2];
            UnityAnalyticsController.Instance.TriggerEvent("GameHardDifficulty");
        }

        SetupPlayerStats();
        SetupPlayerAmmo();
        // _playing is still false here, so only the health text is refreshed, not the bar.
        Heal(_maxHealth);
        _uiViewCoin.SetCoinValue();
        StartCoroutine(AnimateStartGame());
    }

    /// <summary>
    /// The three title texts scale in one after another, then the begin text, then all four shrink
    /// together; e.g. 0.5 s per title, 1 s for begin and a 0.5 s fade-out start play 3 s in.
    /// Movement and spawning begin only afterwards, and SetPause(false) and SetPause(true) bracket
    /// the intro.
    /// </summary>
    public IEnumerator AnimateStartGame()
    {
        _uiPause.SetPause(false);
        _roshamboTextTransformArray[0].DOScale(Vector3.one, _roshamboTextAnimationTime).SetEase(_roshamboTextAnimationEase);
        yield return new WaitForSeconds(_roshamboTextAnimationTime);
        _roshamboTextTransformArray[1].DOScale(Vector3.one, _roshamboTextAnimationTime).SetEase(_roshamboTextAnimationEase);
        yield return new WaitForSeconds(_roshamboTextAnimationTime);
        _roshamboTextTransformArray[2].DOScale(Vector3.one, _roshamboTextAnimationTime).SetEase(_roshamboTextAnimationEase);
        yield return new WaitForSeconds(_roshamboTextAnimationTime);
        _beginTextTransform.DOScale(Vector3.one, _beginTextAnimationTime).SetEase(_beginTextAnimationEase);
        yield return new WaitForSeconds(_beginTextAnimationTime);

        _roshamboTextTransformArray[0].DOScale(Vector3.zero, _startAnimationFadeOutTime).SetEase(_startAnimationFadeOutEase);
        _roshamboTextTransformArray[1].DOScale(Vector3.zero, _startAnimationFadeOutTime).SetEase(_startAnimationFadeOutEase);
        _roshamboTextTransformArray[2].DOScale(Vector3.zero, _startAnimationFadeOutTime).SetEase(_startAnimationFadeOutEase);
        _beginTextTransform.DOScale(Vector3.zero, _startAnimationFadeOutTime).SetEase(_startAnimationFadeOutEase);
        yield return new WaitForSeconds(_startAnimationFadeOutTime);

        _uiGame.ShowAllSprites();
        _playing = true;
        EnemyController.Instance.StartSpawning();
        _uiPause.SetPause(true);
    }

    /// <summary>
    /// Adds the amount and caps at _maxHealth, so passing _maxHealth always refills to full
    /// whatever the current value.
    /// </summary>
    public void Heal(float amount)
    {
        _health += amount;

        if (_health > _maxHealth)
        {
            _health = _maxHealth;
        }

        UpdateHealthBar();
    }

    /// <summary>
    /// Ignored during supercharge, so experience cannot build while boosted. Reaching the threshold
    /// calls Supercharge, which zeroes experience before the bar is drawn; e.g. 90 of 100 plus 10
    /// gives 100, triggers, and the bar shows the active label.
    /// </summary>
    public void IncreaseExperience()
    {
        if (!_superchargeActive)
        {
            _experience += _experiencePerKill;

            if (_experience >= _experiencePerSupercharge)
            {
                Supercharge();
            }

            UpdateExperienceBar();
        }
    }

    /// <summary>
    /// The flag is set first so that SetupPlayerStats takes the boosted branch and the bar shows
    /// the active label. The boost uses _superchargeStatBoost from the last unboosted
    /// SetupPlayerStats; e.g. damage 10 × 1.2² = 14.4 becomes 21.6 with a boost of 1.5.
    /// RemoveSupercharge is scheduled by name after _superchargeLength seconds of scaled time.
    /// </summary>
    public void Supercharge()
    {
        _superchargeActive = true;
        AudioController.Instance.PlayBattleCrySoundEffect();
        _experience = 0;

        if (_facingLeft)
        {
            transform.DOScale(new Vector3(-_superchargeScale, _superchargeScale, 1), 0.75f).SetEase(Ease.InOutBounce);
        }
        else
        {
            transform.DOScale(new Vector3(_superchargeScale, _superchargeScale, 1), 0.75f).SetEase(Ease.InOutBounce);
        }

        SetupPlayerStats();
        // The text component is found by type on every call, so it must exist in the scene.
        FindObjectOfType<SuperchargeText>().Display();

        Invoke("RemoveSupercharge", _superchargeLength);
    }

    /// <summary>
    /// The flag is cleared before SetupPlayerStats so damage returns to the unboosted formulas; the
    /// shrink tween keeps the current facing.
    /// </summary>
    public void RemoveSupercharge()
    {
        _superchargeActive = false;

        if (_facingLeft)
        {
            transform.DOScale(new Vector3(-_scale, _scale, 1), 0.75f).SetEase(Ease.InOutBounce);
        }
        else
        {
            transform.DOScale(new Vector3(_scale, _scale, 1), 0.75f).SetEase(Ease.InOutBounce);
        }

        SetupPlayerStats();
    }

    /// <summary>
    /// Geometric upgrades compute base × increment^count; e.g. 100 health, increment 1.1 and 2
    /// upgrades give 121. Speed and supercharge length add increment × count, and the supercharge
    /// threshold subtracts it; e.g. 100 − 10 × 2 = 80. While boosted, only damage and arrow damage
    /// are recomputed, multiplied by the stored boost; max health, speed and wall health keep their
    /// values.
    /// </summary>
    public void SetupPlayerStats()
    {
        if (_superchargeActive)
        {
            _damage = _baseDamage * Mathf.Pow(_incrementDamage, SaveGameController.Instance.SaveGameData.NumberOfDamageUpgrades) * _superchargeStatBoost;
            _arrowDamage = _baseArrowDamage * Mathf.Pow(_incrementArrowDamage, SaveGameController.Instance.SaveGameData.NumberOfArrowUpgrades) * _superchargeStatBoost;

            UpdateExperienceBar();
        }
        else
        {
            _damage = _baseDamage * Mathf.Pow(_incrementDamage, SaveGameController.Instance.SaveGameData.NumberOfDamageUpgrades);
            _maxHealth = _baseHealth * Mathf.Pow(_incrementHealth, SaveGameController.Instance.SaveGameData.NumberOfArmorUpgrades);
            _arrowDamage = _baseArrowDamage * Mathf.Pow(_incrementArrowDamage, SaveGameController.Instance.SaveGameData.NumberOfArrowUpgrades);
            _wallHealth = _baseWallHealth * Mathf.Pow(_wallHealthIncrement, SaveGameController.Instance.SaveGameData.NumberOfWallUpgrades);
            _moveSpeed = _baseMoveSpeed + _incrementMoveSpeed * SaveGameController.Instance.SaveGameData.NumberOfMoveSpeedUpgrades;
            _superchargeStatBoost = _baseSuperchargeStatBoost * Mathf.Pow(_incrementSuperchargeStatBoost, SaveGameController.Instance.SaveGameData.NumberOfSuperchargePowerUpgrades);
            _superchargeLength = _baseSuperchargeLength + _incrementSuperchargeLength * SaveGameController.Instance.SaveGameData.NumberOfSuperchargeLengthUpgrades;
            _experiencePerSupercharge = _baseExperiencePerSupercharge - _incrementExperiencePerSupercharge * SaveGameController.Instance.SaveGameData.NumberOfSuperchargeFrequencyUpgrades;

            UpdateExperienceBar();
        }
    }

    /// <summary>
    /// Ammo is the saved purchase count times the per-purchase amount; e.g. 3 purchases × 5 = 15
    /// arrows. Counts are replaced, not added to, at each StartGame. A zero count leaves that
    /// button hidden and its text untouched.
    /// </summary>
    public void SetupPlayerAmmo()
    {
        _numberOfArrows = SaveGameController.Instance.SaveGameData.NumberOfArrows * _numberOfArrowsPerPurchase;
        _numberOfWalls = SaveGameController.Instance.SaveGameData.NumberOfWalls * _numberOfWallsPerPurchase;

        if (_numberOfArrows > 0)
        {
            _numberOfArrowsTextMeshProUgui.text = _numberOfArrows.ToString();
            _shootButtonGameObject.SetActive(true);
        }

        if (_numberOfWalls > 0)
        {
            _numberOfWallsTextMeshProUgui.text = _numberOfWalls.ToString();
            _wallButtonGameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Adds the per-kill score that StartGame chose for the current difficulty.
    /// </summary>
    public void IncreaseScore()
    {
        _uiViewScore.IncreaseScoreByAmount(_scorePerKill);
    }

    /// <summary>
    /// Attack needs an enemy on the side being faced, but movement is blocked toward any side with
    /// an enemy. E.g. an enemy on the right while facing left gives Attack false, blocks right
    /// movement and leaves left free.
    /// </summary>
    public void CheckSurroundings()
    {
        bool enemyLeft = CheckEnemyOnLeft();
        bool enemyRight = CheckEnemyOnRight();
        _attack = (enemyLeft && _facingLeft) || (enemyRight && !_facingLeft);
        _canMoveLeft = !enemyLeft;
        _canMoveRight = !enemyRight;
    }

    /// <summary>
    /// A ratio below 0.1 is halved, so 0.08 of max health draws as 0.04 of the bar; from 0.1 up the
    /// bar matches health. SetUpdate(true) runs the tween on unscaled time, so it animates at
    /// normal speed during slow motion. The text updates even when not playing.
    /// </summary>
    public void UpdateHealthBar()
    {
        if (_playing)
        {
            float healthRatio = _health / _maxHealth;

            if (healthRatio < 0.05f)
            {
                healthRatio = healthRatio / 2f;
            }
            else if (healthRatio < 0.1f)
            {
                healthRatio = healthRatio / 2f;
            }

            _healthBarRectTransform.DOScaleX(healthRatio, 0.5f).SetEase(_healthAndExperienceEase).SetUpdate(true);
        }

        _healthTextMeshProUgui.text = Mathf.RoundToInt(_health).ToString();
    }

    /// <summary>
    /// The bar shows experience divided by the threshold; e.g. 40 of 80 scales to 0.5 with the text
    /// 40/80. While boosted the bar is full with a fixed label. Unlike the health tween, this one
    /// runs on scaled time.
    /// </summary>
    public void UpdateExperienceBar()
    {
        if (!_superchargeActive)
        {
            float xpRatio = _experience / _experiencePerSupercharge;
            _experienceBarRectTransform.DOScaleX(xpRatio, 0.5f).SetEase(_healthAndExperienceEase);
            _experienceTextMeshProUgui.text = Mathf.RoundToInt(_experience) + "/" + Mathf.RoundToInt(_experiencePerSupercharge);
        }
        else
        {
            _experienceBarRectTransform.DOScaleX(1, 0.5f).SetEase(_healthAndExperienceEase);
            _experienceTextMeshProUgui.text = "Supercharge Active!";
        }
    }

    /// <summary>
    /// The arrow is counted off at once, although FireArrow spawns it only after _bowFireDelay, so
    /// the counter changes before the arrow appears.
    /// </summary>
    public void Shoot()
    {
        if (_numberOfArrows > 0 && !_dead)
        {
            // SwitchWeapon and Initialize run here and again at the end of FireArrow, pairing
            // around the bow charge animation.
            _character.SwitchWeapon();
            _character.Initialize();
            _character.Animator.SetInteger("Charge", 1);
            StartCoroutine(FireArrow());
            _numberOfArrows--;
            _numberOfArrowsTextMeshProUgui.text = _numberOfArrows.ToString();
        }
    }

    /// <summary>
    /// Facing is read after the first delay, so turning during the draw changes the arrow's side,
    /// offset and sprite flip. A second equal delay passes before the charge animation resets, so a
    /// 0.2 s delay gives 0.4 s per shot.
    /// </summary>
    public IEnumerator FireArrow()
    {
        yield return new WaitForSeconds(_bowFireDelay);
        AudioController.Instance.PlayArrowSoundEffect();
        Vector3 spawnPositionVector3;

        if (_facingLeft)
        {
            spawnPositionVector3 = new Vector3(transform.position.x - _horizontalArrowSpawnOffset, transform.position.y + _verticalArrowSpawnOffset, transform.position.z);
        }
        else
        {
            spawnPositionVector3 = new Vector3(transform.position.x + _horizontalArrowSpawnOffset, transform.position.y + _verticalArrowSpawnOffset, transform.position.z);
        }

        GameObject newArrowGameObject = Instantiate(_arrowPrefab, spawnPositionVector3, Quaternion.identity);
        // The arrow is parented under the spawns transform that EndGame and EndGameEarly clear.
        newArrowGameObject.transform.parent = _playerSpawnsParentTransform;
        newArrowGameObject.GetComponent<SpriteRenderer>().flipX = FacingLeft;

        if (_facingLeft)
        {
            newArrowGameObject.GetComponent<Rigidbody2D>().velocity = Vector2.left * _arrowSpeed;
        }
        else
        {
            newArrowGameObject.GetComponent<Rigidbody2D>().velocity = Vector2.right * _arrowSpeed;
        }

        yield return new WaitForSeconds(_bowFireDelay);
        _character.Animator.SetInteger("Charge", 0);
        _character.SwitchWeapon();
        _character.Initialize();
    }

    /// <summary>
    /// Delegates straight to EnemyController.Clear; no reload time or count is checked here.
    /// </summary>
    public void Nuke()
    {
        EnemyController.Instance.Clear();
    }

    /// <summary>
    /// Walls spawn at world position (1, 1, 1) wherever the player stands, and are parented under
    /// the same spawns transform as arrows.
    /// </summary>
    public void SpawnWall()
    {
        if (_numberOfWalls > 0 && !_dead)
        {
            GameObject newWallGameObject = Instantiate(_wallPrefab, Vector3.one, Quaternion.identity);
            newWallGameObject.transform.parent = _playerSpawnsParentTransform;
            _numberOfWalls--;
            _numberOfWallsTextMeshProUgui.text = _numberOfWalls.ToString();
        }
    }

    /// <summary>
    /// Zero-duration tweens on unscaled time move the player instantly, even while time is scaled.
    /// Hide drops the player to y = -1000, and Show returns it to the height cached in Awake.
    /// </summary>
    public void Show()
    {
        transform.DOMoveY(_startingYPosition, 0).SetUpdate(true);
    }

    public void Hide()
    {
        transform.DOMoveY(-1000, 0).SetUpdate(true);
    }
}

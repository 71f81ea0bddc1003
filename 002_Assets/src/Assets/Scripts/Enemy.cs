/*
 * Runs one rock-paper-scissors enemy. On creation it picks a random selection, places its icon,
 * and derives its advantage, damage and defense from the player's selection and the game
 * difficulty. Each frame it walks sideways until its trigger meets the player or a wall. Two
 * coroutines on the same _damageTimeBuffer period work alongside Update: one arms _takingDamage,
 * which Update spends to hurt the enemy, and the other hurts the player or the wall. Health and
 * outgoing damage grow geometrically with the saved score. On death it stops colliding, rolls coin
 * and potion drops, and destroys itself 0.75 seconds later.
 */
using System.Collections;
using Sirenix.OdinInspector;
using DG.Tweening;
using Assets.HeroEditor.Common.CharacterScripts;
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(Collider2D))]
public class Enemy : MonoBehaviour {
	[SerializeField] private float _baseHealth;										// 基础生命值
	[SerializeField] private float _damageTimeBuffer;								// 伤害时间缓冲值
	[SerializeField] private float _moveSpeed;										// 移动速度

	[SerializeField] private float _timeBeforeFreeze;                               // 冻结之前的时间

	[SerializeField] private float _incrementHealth;								// 增加的生命值
	[SerializeField] private float _incrementHealthFrequency;						// 增加生命值的频率
	[SerializeField] private float _incrementDamage;								// 增加的伤害值
	[SerializeField] private float _incrementDamageFrequency;						// 增加伤害值的频率

	[SerializeField] private float _potionSpawnChance;								// 药水生成概率
	[SerializeField] private float _coinSpawnChance;								// 硬币生成概率
	[SerializeField] private GameObject _potionPrefab;								// 药水预制体
	[SerializeField] private GameObject _coinPrefab;								// 硬币预制体
	[SerializeField] private int _coinSpawnAttempts;								// 硬币生成尝试次数
	
	[SerializeField] private GameObject _flyAwayDamagePrefab;						// 飞走伤害预制体

	[SerializeField] [ReadOnly] private float _health;								// 生命值
	[SerializeField] [ReadOnly] private bool _attack;								// 是否攻击

	[SerializeField] [ReadOnly] private Character _character;						// 角色

	[SerializeField] [ReadOnly] private PlayerController.Selection _currentSelection;			// 当前选择
	[SerializeField] [ReadOnly] private AdvantageType _currentAdvantageType;		// 当前优势类型
	[SerializeField] [ReadOnly] private bool _facingLeft = true;					// 是否面朝左

	[SerializeField] [ReadOnly] private float _defense;								// 防御力
	[SerializeField] [ReadOnly] private float _damage;								// 伤害

	[SerializeField] [ReadOnly] private bool _dead;									// 死亡

	[SerializeField] [ReadOnly] private bool _attackWall;							// 是否攻击墙
	[SerializeField] [ReadOnly] private Wall _wallToAttackWall;						// 要攻击的墙

	public bool FacingLeft { get { return _facingLeft; } private set { _facingLeft = value; } }
	public bool Attack { get { return _attack; } private set { _attack = value; } }

	public AdvantageType CurrentAdvantageType { get { return _currentAdvantageType; } private set { _currentAdvantageType = value; } }

	public bool Dead { get { return _dead; } private set { _dead = value; } }

	public bool AttackWall { get { return _attackWall; } private set { _attackWall = value; } }

	/// <summary>
	/// Holds the y scale captured in Awake. StartMoving negates it on x to mirror the enemy.
	/// </summary>
	private float _scale;															// 缩放

	private PlayerController _playerController;										// 玩家控制器

	/// <summary>
	/// This is a one-shot flag. Player contact or DamageTimeBuffer sets it, and TakeDamage clears
	/// it after one hit, so melee damage lands at most once per set.
	/// </summary>
	private bool _takingDamage;														// 是否受到伤害

	private SpriteRenderer _selectionSpriteRenderer;								// 选择精灵渲染器
	private Sprite _selectionSprite;												// 选择精灵

	private bool _moving;															// 是否移动

	private Collider2D _collider2D;													// 碰撞器

	private Transform _playerSpawnsParentTransform;									// 玩家生成父级变换

	private Transform _uiGameTransform;												// UI游戏变换

	private void Awake() {
		_playerController = FindObjectOfType<PlayerController>();
		_scale = transform.localScale.y;

		_character = GetComponent<Character>();

		_currentSelection = RandomExtension.UniformDistributionEnum<PlayerController.Selection>();
		// GetChild(1) ties this code to the prefab's child order: the selection icon's renderer
		// must be the second child.
		_selectionSpriteRenderer = transform.GetChild(1).GetComponent<SpriteRenderer>();
		_selectionSprite = AssetController.Instance.SelectionSpriteAsset.SelectionSpriteDictionary[_currentSelection];
		_selectionSpriteRenderer.sprite = _selectionSprite;

		_collider2D = GetComponent<Collider2D>();

		_playerSpawnsParentTransform = FindObjectOfType<PlayerSpawnsParentTransform>().transform;

		_uiGameTransform = FindObjectOfType<UIGame>().transform;

		if (_currentSelection == PlayerController.Selection.Rock) {
			// Zero-duration tweens move the icon instantly. Each selection gets its own local
			// height: 250 for Rock, 330 for Paper, and 405 for anything else.
			_selectionSpriteRenderer.transform.DOLocalMoveY(250f, 0f);
		} else if (_currentSelection == PlayerController.Selection.Paper) {
			_selectionSpriteRenderer.transform.DOLocalMoveY(330f, 0f);
		} else {
			_selectionSpriteRenderer.transform.DOLocalMoveY(405f, 0f);
		}

		// This must follow the setup above, because CalculateAdvantage reads _currentSelection and
		// _playerController and then calls SetupEnemy. Damage and defense are therefore set before
		// either coroutine starts.
		CalculateAdvantage();

		StartCoroutine(DamageTimeBuffer());
		StartCoroutine(DealDamage());
	}

	private void Start() {
		// Health is computed once, from the score at the moment this enemy starts. Later score
		// changes do not alter it.
		AssignHealth();
	}

	private void Update() {
		// Any pending melee hit is applied before the enemy moves this frame.
		TakeDamage();

		Move();
	}

	private void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.CompareTag("Player")) {
			_attack = true;

			// Damage is queued only when enemy and player face opposite ways, for example the
			// enemy facing left and the player facing right. The same test is repeated by
			// DamageTimeBuffer.
			_takingDamage = (!_facingLeft && _playerController.FacingLeft) || (_facingLeft && !_playerController.FacingLeft);
			_playerController.CheckSurroundings();

			StopMoving();
		} else if (other.gameObject.CompareTag("Arrow")) {
			// Arrows deal damage immediately, with no buffer period and no facing check.
			ApplyArrowDamage();
		} else if (other.gameObject.CompareTag("Wall")) {
			_attackWall = true;
			_wallToAttackWall = other.GetComponent<Wall>();

			StopMoving();
		}
	}

	private void OnTriggerExit2D(Collider2D other) {
		// Once dead, exit events are ignored, so a corpse never restarts walking or the Walk
		// animation.
		if (_dead) {
			return;
		}

		if (other.gameObject.CompareTag("Player")) {
			_attack = false;
			_takingDamage = false;
			_playerController.CheckSurroundings();

			// Walking resumes in the direction the enemy already faces.
			StartMoving(_facingLeft);
		} else if (other.gameObject.CompareTag("Wall")) {
			_attackWall = false;

			StartMoving(_facingLeft);
		}
	}

	public void TakeDamage() {												// 受到伤害
		if (_takingDamage && !_dead) {
			// Example: with defense 0.25 and player Damage 40, the enemy loses 40 × 0.75 = 30
			// health. A defense of 1 blocks the hit entirely.
			float scalar = 1f - _defense;									// 防御力对伤害的影响
			float damage = _playerController.Damage * scalar;				// 计算伤害
			_health -= damage;												// 将伤害从生命值中减去
			if (_health <= 0) {												// 如果生命值小于等于0
				Die();														// 调用死亡方法
			}
			// Clearing the flag makes each set deal exactly one hit until the coroutine sets it
			// again.
			_takingDamage = false;
		}
	}

	public void ApplyArrowDamage() {										// 受到箭伤害
		if (!_dead) {
			float scalar = 1f - _defense;									// 防御力对伤害的影响
			// Uses the same defense scaling as melee, but with the player's ArrowDamage.
			float damage = _playerController.ArrowDamage * scalar;			// 计算伤害
			_health -= damage;												// 将伤害从生命值中减去
			if (_health <= 0) {												// 如果生命值小于等于0
				Die();														// 调用死亡方法
			}
		}
	}

	public IEnumerator DamageTimeBuffer() {									// 伤害时间缓冲
		while (true) {
			yield return new WaitForSeconds(_damageTimeBuffer);				// 等待伤害时间缓冲
			// This runs again every _damageTimeBuffer seconds. Example: with a 0.5 s buffer, an
			// enemy facing off against the player takes one hit on contact and one roughly every
			// 0.5 s after that while _attack stays true.
			_takingDamage = _attack && ((!_facingLeft && _playerController.FacingLeft) || (_facingLeft && !_playerController.FacingLeft));	// 计算是否受到伤害
		}
	}

	public void Die() {														// 死亡
		_dead = true;														// 设置死亡状态为真

		_attack = false;													// 设置攻击状态为假

		// Turning off the collider stops further trigger hits from arrows or the player. The
		// object stays in the scene until the delayed destroy.
		_collider2D.enabled = false;										// 禁用碰撞体
		_selectionSpriteRenderer.enabled = false;							// 禁用选择图像渲染器
		StopMoving();														// 停止移动

		_character.Animator.SetTrigger("DieBack");							// 设置角色动画触发器为死亡

		// _attack is cleared before this call, so whatever the player controller checks next no
		// longer sees this enemy as attacking.
		_playerController.CheckSurroundings();								// 检查周围环境
		_playerController.IncreaseExperience();								// 增加玩家经验
		_playerController.IncreaseScore();									// 增加玩家分数
		Invoke(nameof(DestroyAfterDeathAnimation), 0.75f);					// 在0.75秒后调用销毁死亡动画方法

		// Each attempt rolls independently. Example: 3 attempts at chance 0.5 give between 0 and 3
		// coins, 1.5 on average.
		for (int i = 0; i < _coinSpawnAttempts; i++) {
			if (Random.Range(0f, 1f) < _coinSpawnChance) {
				GameObject coin = Instantiate(_coinPrefab, transform.position, Quaternion.identity);
				// Drops are parented to the player spawns container, not to this enemy, so
				// destroying the enemy does not take them with it.
				coin.transform.parent = _playerSpawnsParentTransform;
			}
		}

		if (Random.Range(0f, 1f) < _potionSpawnChance) {
			GameObject potion = Instantiate(_potionPrefab, transform.position, Quaternion.identity);
			potion.transform.parent = _playerSpawnsParentTransform;
		}
	}

	public void LetEnemyControllerKnowEnemyIsDead() {
		EnemyController.Instance.EnemyDead();
	}

	public void CallFreeze() {
		GameController.Instance.Freeze();
	}

	public void DestroyAfterDeathAnimation() {
		Destroy(gameObject);
	}

	public void CalculateAdvantage() {
		// Rock-paper-scissors rules apply: the enemy has the advantage when its pick beats the
		// player's (Rock over Scissors, Scissors over Paper, Paper over Rock). Matching picks are
		// Neutral, and every other case is PlayerAdvantage. The last else branch covers Paper.
		if (_currentSelection == PlayerController.Selection.Rock) {
			if (_playerController.CurrentSelection == PlayerController.Selection.Scissors) {
				_currentAdvantageType = AdvantageType.EnemyAdvantage;
			} else if (_playerController.CurrentSelection == PlayerController.Selection.Rock) {
				_currentAdvantageType = AdvantageType.Neutral;
			} else {
				_currentAdvantageType = AdvantageType.PlayerAdvantage;
			}
		} else if (_currentSelection == PlayerController.Selection.Scissors) {
			if (_playerController.CurrentSelection == PlayerController.Selection.Paper) {
				_currentAdvantageType = AdvantageType.EnemyAdvantage;
			} else if (_playerController.CurrentSelection == PlayerController.Selection.Scissors) {
				_currentAdvantageType = AdvantageType.Neutral;
			} else {
				_currentAdvantageType = AdvantageType.PlayerAdvantage;
			}
		} else {
			if (_playerController.CurrentSelection == PlayerController.Selection.Rock) {
				_currentAdvantageType = AdvantageType.EnemyAdvantage;
			} else if (_playerController.CurrentSelection == PlayerController.Selection.Paper) {
				_currentAdvantageType = AdvantageType.Neutral;
			} else {
				_currentAdvantageType = AdvantageType.PlayerAdvantage;
			}
		}

		// Damage and defense are reloaded each time the advantage is recalculated, including when
		// EnemyController refreshes all enemies.
		SetupEnemy();
	}

	public void SetupEnemy() {
		EnemyData enemyData;												// 敌人数据
		// Any difficulty other than Easy or Medium reads the Hard asset.
		if (GameController.Instance.CurrentDifficulty == GameController.Difficulty.Easy) {		// 如果游戏难度为简单
			enemyData = AssetController.Instance.EasyEnemyAsset.EnemyDictionary[_currentAdvantageType];	// 获取简单难度的敌人数据
		} else if (GameController.Instance.CurrentDifficulty == GameController.Difficulty.Medium) {	// 如果游戏难度为普通
			enemyData = AssetController.Instance.MediumEnemyAsset.EnemyDictionary[_currentAdvantageType];  // 获取普通难度的敌人数据
		} else {																					// 如果游戏难度为困难
			enemyData = AssetController.Instance.HardEnemyAsset.EnemyDictionary[_currentAdvantageType];    // 获取困难难度的敌人数据
		}

		// This is the base damage only. DealDamage applies the score-based growth on each hit.
		_damage = enemyData.Damage;											// 设置伤害
		_defense = enemyData.Defense;										// 设置防御力
	}

	public void StartMoving(bool moveLeft) {								// 开始移动
		_facingLeft = moveLeft;												// 设置朝向

		// Mirroring only happens in the left-facing case, by setting x to the negated scale.
		if (_facingLeft) {													// 如果朝向左
			transform.localScale = new Vector3(-_scale, _scale, 1f);		// 设置缩放
		}

		_moving = true;														// 设置移动状态为真
		_character.Animator.SetTrigger("Walk");								// 设置角色动画触发器为行走
	}

	public void StopMoving() {												// 停止移动
		_moving = false;													// 设置移动状态为假
		// ResetTrigger clears a Walk trigger that the animator has not consumed yet, so it cannot
		// fire after stopping.
		_character.Animator.ResetTrigger("Walk");							// 重置角色动画触发器为行走
	}

	public void Move() {													// 移动
		if (_moving) {														// 如果正在移动
			if (_facingLeft) {												// 如果朝向左
				// Multiplying by Time.deltaTime makes the speed _moveSpeed world units per second
				// at any frame rate.
				transform.position += Vector3.left * _moveSpeed * Time.deltaTime;	// 设置位置
			} else {														// 如果朝向右
				transform.position += Vector3.right * _moveSpeed * Time.deltaTime;	// 设置位置
			}
		}
	}

	public IEnumerator DealDamage() {										// 造成伤害
		while (true) {
			// This loop shares the _damageTimeBuffer period with DamageTimeBuffer but runs on its
			// own timer.
			yield return new WaitForSeconds(_damageTimeBuffer);				// 等待伤害时间缓冲

			if (_attack && !_dead) {										// 如果攻击且未死亡
				// When enemy and player face the same way, damage comes from one advantage tier
				// higher. PlayerAdvantage uses the Neutral entry, Neutral uses the EnemyAdvantage
				// entry, and EnemyAdvantage doubles this enemy's own damage.
				if ((_facingLeft && _playerController.FacingLeft) || (!_facingLeft && !_playerController.FacingLeft)) {		// 如果朝向相同
					EnemyAsset enemyAsset;												// 敌人资产
					if (GameController.Instance.CurrentDifficulty == GameController.Difficulty.Easy) {   // 如果游戏难度为简单
						enemyAsset = AssetController.Instance.EasyEnemyAsset;			// 获取简单难度的敌人资产
					} else if (GameController.Instance.CurrentDifficulty == GameController.Difficulty.Medium) {	// 如果游戏难度为普通
						enemyAsset = AssetController.Instance.MediumEnemyAsset;			// 获取普通难度的敌人资产
					} else {																					// 如果游戏难度为困难
						enemyAsset = AssetController.Instance.HardEnemyAsset;			// 获取困难难度的敌人资产
					}

					float damage;
					if (_currentAdvantageType == AdvantageType.PlayerAdvantage) {		// 如果玩家优势
						damage = enemyAsset.EnemyDictionary[AdvantageType.Neutral].Damage;	// 获取中立状态下的伤害
					} else if (_currentAdvantageType == AdvantageType.Neutral) {		// 如果是中立状态
						damage = enemyAsset.EnemyDictionary[AdvantageType.EnemyAdvantage].Damage;	// 获取敌方优势下的伤害
					} else {															// 否则
						damage = _damage * 2;											// 将伤害翻倍
					}
					// Damage is scaled by _incrementDamage to the power round(Score /
					// _incrementDamageFrequency). Example: with 1.1 and 100, a score of 250 gives
					// 2.5, which Mathf.RoundToInt rounds to even as 2, so the multiplier is 1.21.
					_playerController.DealDamage(damage * Mathf.Pow(_incrementDamage, Mathf.RoundToInt(SaveGameController.Instance.SaveGameData.Score / _incrementDamageFrequency)));	// 对玩家造成伤害
				} else {																// 否则
					_playerController.DealDamage(_damage * Mathf.Pow(_incrementDamage, Mathf.RoundToInt(SaveGameController.Instance.SaveGameData.Score / _incrementDamageFrequency)));	// 对玩家造成伤害
				}
			} else if (_attackWall && !_dead) {										// 否则如果攻击墙且未死亡
				// The wall receives this enemy's selection and the growth parameters rather than a
				// finished damage amount.
				_wallToAttackWall.DealDamage(_currentSelection, _incrementDamage, _incrementDamageFrequency);					// 对墙造成伤害
			}
		}
	}

	public void AssignHealth() {											// 分配生命值
		// Example: base 100, _incrementHealth 1.2 and frequency 50 at score 120 give 120 / 50 =
		// 2.4, which rounds to 2, so health is 100 × 1.44 = 144. A score of 0 leaves the base
		// health unchanged.
		_health = _baseHealth * Mathf.Pow(_incrementHealth, Mathf.RoundToInt(SaveGameController.Instance.SaveGameData.Score / _incrementHealthFrequency));		// 计算新的生命值
	}

	public enum AdvantageType {												// 优势类型
		EnemyAdvantage,														// 敌方优势
		Neutral,															// 中立
		PlayerAdvantage,													// 玩家优势
	}
}

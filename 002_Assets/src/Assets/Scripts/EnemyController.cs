/*
 * Acts as a singleton that spawns enemies as its own children and answers every enemy query by
 * scanning those children, each of which must carry an Enemy component. StartSpawning picks a base
 * likelihood by difficulty and starts Spawn. Each cycle, Spawn recomputes the interval and
 * likelihood from the saved score, clamps both, and rolls for a spawn beside the player; it spawns
 * regardless when no living enemy remains. EnemyDead and RemoveDeadEnemiesOverThreshhold limit how
 * many corpses linger. Hide and Show move every child off screen and back instantly.
 */
using System.Collections;
using Sirenix.OdinInspector;
using DG.Tweening;
using UnityEngine;

[DisallowMultipleComponent]
public class EnemyController : MonoBehaviour {
	/// <summary>
	/// Set by the first instance to wake. Any later instance destroys itself before it sets
	/// anything up.
	/// </summary>
	public static EnemyController Instance;									// 敌人控制器的静态实例

	[SerializeField] private float _baseSpawnFrequency;						// 基础生成频率
	[SerializeField] private float[] _potentialBaseSpawnLikelihoodArray;	// 潜在基础生成概率的数组
	[SerializeField] private float _incrementSpawnFrequency;				// 增加生成频率
	[SerializeField] private float _frequencyOfSpawnIncrement;				// 生成频率增量的间隔
	[SerializeField] private float _incrementSpawnLikelihood;				// 增加生成概率
	[SerializeField] private float _frequencyOfSpawnLikelihoodIncrement;	// 生成概率增量的间隔

	[SerializeField] private GameObject[] _enemyPrefabArray;				// 敌人预制体的数组
	[SerializeField] private float _spawnPositionBuffer;                    // 生成位置的缓冲
	[SerializeField] private float _maximumSpawnFrequency;					// 最大生成频率
	[SerializeField] private float _maximumSpawnLikelihood;					// 最大生成概率

	[SerializeField] private int _maximumNumberOfDeadEnemies;				// 最大死亡敌人数量

	[SerializeField] [ReadOnly] private float _baseSpawnLikelihood;			// 基础生成概率（只读）
	[SerializeField] [ReadOnly] private float _spawnFrequency;              // 生成频率（只读）
	[SerializeField] [ReadOnly] private float _spawnLikelihood;				// 生成概率（只读）

	[SerializeField] [ReadOnly] private int _numberOfDeadEnemies;			// 死亡敌人数量（只读）

	private int _childCount;												// 子对象数量

	private int _numberOfEnemyPrefabs;										// 敌人预制体的数量

	private PlayerController _playerController;								// 玩家控制器

	private void Awake() {
		if (Instance == null) {												// 如果实例为空
			Instance = this;												// 设置实例为当前实例
			// DontDestroyOnLoad keeps this object, and the enemies parented under it, alive across
			// scene loads.
			DontDestroyOnLoad(gameObject);									// 不在加载场景时销毁对象
		} else if (Instance != this) {										// 如果实例不为空并且不是当前实例
			Destroy(gameObject);											// 销毁对象
			return;															// 返回
		}

		_numberOfEnemyPrefabs = _enemyPrefabArray.Length;					// 获取敌人预制体数量
		_playerController = FindObjectOfType<PlayerController>();			// 获取玩家控制器
	}

	public void Clear() {													// 清除所有子对象
		// Destroy takes effect at the end of the frame, so GetChild(i) stays valid for every index
		// during this loop.
		_childCount = transform.childCount;									// 获取子对象数量

		for (int i = 0; i < _childCount; i++) {								// 遍历子对象
			Destroy(transform.GetChild(i).gameObject);						// 销毁子对象
		}

		_numberOfDeadEnemies = 0;											// 重置死亡敌人数量
	}

	public void UpdateAdvantageTypeForAllEnemies() {						// 更新所有敌人的优势类型
		_childCount = transform.childCount;									// 获取子对象数量

		for (int i = 0; i < _childCount; i++) {								// 遍历子对象
			Transform childTransform = transform.GetChild(i);				// 获取子对象的Transform组件
			// Each enemy, dead ones included, recomputes its advantage, damage and defense against
			// the player's current selection.
			childTransform.GetComponent<Enemy>().CalculateAdvantage();		// 计算子对象的优势类型
		}
	}

	public void StartSpawning() {											// 开始生成敌人
		if (GameController.Instance.CurrentDifficulty == GameController.Difficulty.Easy) {					// 如果当前难度为简单
			// The array needs at least three entries, indexed by difficulty: 0 for Easy, 1 for
			// Medium, and 2 for anything else.
			_baseSpawnLikelihood = _potentialBaseSpawnLikelihoodArray[0];	// 设置基础生成概率为潜在数组中的第一个值
		} else if (GameController.Instance.CurrentDifficulty == GameController.Difficulty.Medium) {			// 如果当前难度为中等
			_baseSpawnLikelihood = _potentialBaseSpawnLikelihoodArray[1];	// 设置基础生成概率为潜在数组中的第二个值
		} else {															// 否则
			_baseSpawnLikelihood = _potentialBaseSpawnLikelihoodArray[2];	// 设置基础生成概率为潜在数组中的第三个值
		}

		_spawnFrequency = _baseSpawnFrequency;								// 设置生成频率为基础生成频率

		StartCoroutine(Spawn());											// 启动协程进行生成敌人
	}

	public void StopSpawning() {											// 停止生成敌人
		// This stops Spawn and every other coroutine running on this component.
		StopAllCoroutines();												// 停止所有协程
	}

	public IEnumerator Spawn() {											// 生成敌人的协程
		while (true) {															// 循环
			// The interval falls linearly with score. Example: base 3 s, increment 0.5 and
			// frequency 100 at score 200 give 3 − 0.5 × 200 / 100 = 2 s. _maximumSpawnFrequency
			// then acts as a floor, so the wait never drops below it.
			_spawnFrequency = _baseSpawnFrequency - _incrementSpawnFrequency * SaveGameController.Instance.SaveGameData.Score / _frequencyOfSpawnIncrement;	// 根据分数计算生成频率
			// The likelihood rises the same way and is capped at _maximumSpawnLikelihood.
			_spawnLikelihood = _baseSpawnLikelihood + _incrementSpawnLikelihood * SaveGameController.Instance.SaveGameData.Score / _frequencyOfSpawnLikelihoodIncrement;		// 根据分数计算生成概率

			if (_spawnFrequency < _maximumSpawnFrequency) {				// 如果生成频率小于最大生成频率
				_spawnFrequency = _maximumSpawnFrequency;				// 设置生成频率为最大生成频率
			}
			if (_spawnLikelihood > _maximumSpawnLikelihood) {			// 如果生成概率大于最大生成概率
				_spawnLikelihood = _maximumSpawnLikelihood;				// 设置生成概率为最大生成概率
			}

			bool spawnLeft = RandomExtension.WeightedBool(0.5f);				// 随机决定生成位置在左侧还是右侧
			if (Random.Range(0f, 1f) < _spawnLikelihood) {					// 如果随机概率小于生成概率
				float xPosition;											// 定义生成位置的 X 坐标
				if (spawnLeft) {											// 如果生成位置在左侧
					// An enemy spawned left of the player gets StartMoving(!spawnLeft), so it
					// walks right, toward the player, and the mirrored case walks left.
					xPosition = _playerController.XPosition - _spawnPositionBuffer;	// 设置生成位置为玩家位置减去缓冲距离
				} else {													// 否则
					xPosition = _playerController.XPosition + _spawnPositionBuffer;	// 设置生成位置为玩家位置加上缓冲距离
				}

				// The int overload of Random.Range excludes its upper bound, so any index from 0
				// to count − 1 can be chosen. The spawn height is fixed at y = −1.
				GameObject enemy = Instantiate(_enemyPrefabArray[Random.Range(0, _numberOfEnemyPrefabs)], new Vector3(xPosition, -1f, 0f), Quaternion.identity);	// 在指定位置生成敌人
				// Parenting the enemy here is what makes it visible to every child scan in this
				// class.
				enemy.transform.parent = transform;					// 设置敌人的父对象为当前对象

				enemy.GetComponent<Enemy>().StartMoving(!spawnLeft);	// 开始移动敌人
			} else if (CheckNoEnemiesRemaining()){						// 如果没有剩余敌人
				float xPosition;											// 定义生成位置的 X 坐标
				if (spawnLeft) {											// 如果生成位置在左侧
					xPosition = _playerController.XPosition - _spawnPositionBuffer;	// 设置生成位置为玩家位置减去缓冲距离
				} else {													// 否则
					xPosition = _playerController.XPosition + _spawnPositionBuffer;	// 设置生成位置为玩家位置加上缓冲距离
				}

				GameObject enemy = Instantiate(_enemyPrefabArray[Random.Range(0, _numberOfEnemyPrefabs)], new Vector3(xPosition, -1f, 0f), Quaternion.identity);	// 在指定位置生成敌人
				enemy.transform.parent = transform;					// 设置敌人的父对象为当前对象
				
				enemy.GetComponent<Enemy>().StartMoving(!spawnLeft);	// 开始移动敌人
			}

			// The wait comes at the end of the loop, so the first spawn attempt happens
			// immediately when StartSpawning runs.
			yield return new WaitForSeconds(_spawnFrequency);			// 等待下一次生成敌人的时间
		}
	}

	public bool CheckIfEnemyIsAttackingFromLeft() {							// 检查是否有敌人从左侧攻击
		_childCount = transform.childCount;									// 获取子对象数量

		bool enemyAttacking = false;										// 定义敌人是否正在攻击的标志

		for (int i = 0; i < _childCount; i++) {								// 遍历子对象
			Transform childTransform = transform.GetChild(i);				// 获取子对象的 Transform 组件
			Enemy enemy = childTransform.GetComponent<Enemy>();				// 获取子对象的 Enemy 组件

			// A right-facing enemy is one spawned on the player's left, so an attacking one is
			// attacking from that side.
			if (enemy.Attack && !enemy.FacingLeft) {						// 如果敌人正在攻击且朝向右侧
				enemyAttacking = true;										// 设置敌人正在攻击的标志为真
				break;														// 跳出循环
			}
		}

		return enemyAttacking;												// 返回敌人是否正在攻击的标志
	}

	public bool CheckIfEnemyIsAttackingFromRight() {						// 检查是否有敌人从右侧攻击
		_childCount = transform.childCount;									// 获取子对象数量

		bool enemyAttacking = false;										// 定义敌人是否正在攻击的标志

		for (int i = 0; i < _childCount; i++) {								// 遍历子对象
			Transform childTransform = transform.GetChild(i);				// 获取子对象的 Transform 组件
			Enemy enemy = childTransform.GetComponent<Enemy>();				// 获取子对象的 Enemy 组件

			// A left-facing enemy came from the player's right.
			if (enemy.Attack && enemy.FacingLeft) {							// 如果敌人正在攻击且朝向左侧
				enemyAttacking = true;										// 设置敌人正在攻击的标志为真
				break;														// 跳出循环
			}
		}

		return enemyAttacking;												// 返回敌人是否正在攻击的标志
	}

	public void RemoveDeadEnemiesOverThreshhold() {							// 移除超过阈值的死亡敌人
		_childCount = transform.childCount;									// 获取子对象数量

		int numberOfDeadEnemies = 0;										// 定义死亡敌人数量

		// Scanning from the last child backwards keeps the first _maximumNumberOfDeadEnemies
		// corpses it finds and destroys every earlier-parented one. Example: with a limit of 2 and
		// dead children at indices 5, 3 and 1, only index 1 is destroyed.
		for (int i = _childCount - 1; i >= 0; i--) {						// 倒序遍历子对象
			GameObject childObject = transform.GetChild(i).gameObject;		// 获取子对象的 GameObject
			Enemy enemy = childObject.GetComponent<Enemy>();				// 获取子对象的 Enemy 组件

			if (enemy.Dead) {												// 如果敌人已经死亡
				numberOfDeadEnemies++;										// 增加死亡敌人数量
				if (numberOfDeadEnemies > _maximumNumberOfDeadEnemies) {	// 如果死亡敌人数量大于最大阈值
					Destroy(childObject);									// 销毁子对象
					// The shared counter goes down once for each corpse destroyed here.
					_numberOfDeadEnemies--;									// 减少死亡敌人数量
				}
			}
		}
	}

	public void EnemyDead() {												// 敌人死亡
		// This counts reported deaths. Once past the limit, it takes the count back down and
		// destroys the first dead child in hierarchy order, keeping the count at the limit.
		_numberOfDeadEnemies++;												// 增加死亡敌人数量

		if (_numberOfDeadEnemies > _maximumNumberOfDeadEnemies) {			// 如果死亡敌人数量大于最大阈值
			_numberOfDeadEnemies--;											// 减少死亡敌人数量
			_childCount = transform.childCount;								// 获取子对象数量

			for (int i = 0; i < _childCount; i++) {							// 遍历子对象
				Transform childTransform = transform.GetChild(i);			// 获取子对象的 Transform 组件
				Enemy enemy = childTransform.GetComponent<Enemy>();			// 获取子对象的 Enemy 组件

				if (enemy.Dead) {											// 如果敌人已经死亡
					Destroy(childTransform.gameObject);						// 销毁子对象
					// Only one corpse is removed per report.
					break;													// 跳出循环
				}
			}
		}
	}

	public bool CheckNoEnemiesRemaining() {									// 检查是否没有剩余敌人
		bool noEnemyRemaining = true;										// 定义是否没有剩余敌人的标志

		_childCount = transform.childCount;									// 获取子对象数量

		for (int i = 0; i < _childCount; i++) {								// 遍历子对象
			Transform childTransform = transform.GetChild(i);				// 获取子对象的 Transform 组件
			Enemy enemy = childTransform.GetComponent<Enemy>();				// 获取子对象的 Enemy 组件

			// Corpses remain children until destroyed, so this checks Dead rather than the child
			// count. With no children at all, the method returns true.
			if (!enemy.Dead) {												// 如果敌人没有死亡
				noEnemyRemaining = false;									// 设置没有剩余敌人的标志为假
				break;														// 跳出循环
			}
		}

		return noEnemyRemaining;											// 返回是否没有剩余敌人的标志
	}

	public void Hide() {													// 隐藏敌人
		_childCount = transform.childCount;									// 获取子对象数量

		for (int i = 0; i < _childCount; i++) {								// 遍历子对象
			// SetUpdate(true) makes the zero-length tweens ignore Time.timeScale, so hiding also
			// works while the game is paused.
			transform.GetChild(i).DOMoveY(-1000f, 0f).SetUpdate(true);		// 将子对象在垂直方向上移动到屏幕底部之外
		}
	}

	public void Show() {													// 显示敌人
		_childCount = transform.childCount;									// 获取子对象数量

		for (int i = 0; i < _childCount; i++) {								// 遍历子对象
			// Every child is moved to the player's starting y, whatever height it had before Hide.
			transform.GetChild(i).DOMoveY(_playerController.StartingYPosition, 0f).SetUpdate(true);	// 将子对象在垂直方向上移动到玩家的起始位置
		}
	}
}

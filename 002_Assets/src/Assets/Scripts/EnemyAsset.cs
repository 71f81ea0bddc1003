using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// The enemy data of one difficulty, by advantage type.
/// </summary>
public class EnemyAsset : SerializedScriptableObject {
	/// <summary>
	/// Odin's serialized base type is what stores this dictionary, since Unity cannot serialize a
	/// Dictionary itself.
	/// </summary>
	public Dictionary<Enemy.AdvantageType, EnemyData> EnemyDictionary = new Dictionary<Enemy.AdvantageType, EnemyData>();	// 每种优势类型的敌人数据
}

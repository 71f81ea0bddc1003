/// <summary>
/// It is serializable so it can be stored inside assets and shown in the inspector.
/// </summary>
[System.Serializable]
public class EnemyData {
	public float Damage;		// 伤害
	public float Defense;		// 防御力
}

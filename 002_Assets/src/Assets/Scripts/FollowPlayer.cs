/*
 * Each frame, eases this object's x toward the player's x while keeping its own y and z. The Lerp
 * fraction is Time.deltaTime × _lerpSpeed: at 60 fps with speed 6, about 10% of the gap closes per
 * frame, and a fraction of 1 or more snaps straight to the player.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class FollowPlayer : MonoBehaviour {
	[SerializeField] private float _lerpSpeed;	// 镜头平滑移动的速度

	private PlayerController _playerController;	// 玩家控制器
	private Transform _playerTransform;			// 玩家的Transform组件

	private void Awake() {
		_playerController = FindObjectOfType<PlayerController>();	// 获取玩家控制器
		_playerTransform = _playerController.transform;				// 获取玩家的Transform组件
	}

	private void Update() {
		transform.position = Vector3.Lerp(transform.position, new Vector3(_playerTransform.position.x, transform.position.y, transform.position.z), Time.deltaTime * _lerpSpeed);	// 镜头平滑移动到玩家位置附近
	}
}

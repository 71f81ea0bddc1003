/*
 * Makes a coin pickup that, as soon as it exists, hops to a random nearby x and spins by a random
 * angle using DOTween tweens that share one duration and ease. When a collider tagged Player
 * enters its trigger, it plays the coin sound, tells the coin UI view to increment, and destroys
 * itself.
 */
using DG.Tweening;
using UnityEngine;

[DisallowMultipleComponent]
[RequireComponent(typeof(Collider2D))]
public class Coin : MonoBehaviour {
	[SerializeField] private float _maxXForce;
	[SerializeField] private float _maxJumpForce;
	[SerializeField] private float _jumpDuration;
	[SerializeField] private Ease _jumpEase;
	[SerializeField] private float _maxRotationSpeed;

	private UIViewCoin _uiViewCoin;

	private void Awake() {
		_uiViewCoin = FindObjectOfType<UIViewCoin>();
		AnimateJump();
	}

	private void OnTriggerEnter2D(Collider2D other) {
		if (other.gameObject.CompareTag("Player")) {
			Collect();
		}
	}
	
	public void AnimateJump() {
		// The offset is drawn from 0 to _maxXForce and then negated on a coin flip. The landing
		// point therefore lies up to _maxXForce either side of the start, at the same height.
		float xForce = Random.Range(0f, _maxXForce);
		if (RandomExtension.WeightedBool(0.5f)) {
			xForce = -xForce;
		}
		
		float jumpForce = Random.Range(0f, _maxJumpForce);
		transform.DOJump(new Vector3(transform.position.x + xForce, transform.position.y, transform.position.z), jumpForce, 1, _jumpDuration).SetEase(_jumpEase);
	
		float rotationSpeed = Random.Range(0f, _maxRotationSpeed);
		// The spin uses the same draw-then-flip pattern. The rotation target is an absolute z
		// angle between minus and plus _maxRotationSpeed degrees, reached over _jumpDuration.
		if (RandomExtension.WeightedBool(0.5f)) {
			rotationSpeed = -rotationSpeed;
		}
		transform.DORotate(Vector3.forward * rotationSpeed, _jumpDuration).SetEase(_jumpEase);
	}
	
	public void Collect() {
		AudioController.Instance.PlayCoinSoundEffect();
		_uiViewCoin.IncrementCoins();
		Destroy(gameObject);
	}
}

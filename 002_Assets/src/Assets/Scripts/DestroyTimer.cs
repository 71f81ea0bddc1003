/*
 * Drifts the object toward a random local x within ±100 at y 1 over twice _destroyTime. It then
 * destroys the object after _destroyTime seconds of real time, unaffected by timeScale, so the
 * drift stops about halfway.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

[DisallowMultipleComponent]
public class DestroyTimer : MonoBehaviour {
	[SerializeField] float _destroyTime;

	private void Start() {
		transform.DOLocalMove(new Vector3(Random.Range(-100f, 100f), 1f), _destroyTime * 2f);
		StartCoroutine(DestroyAfterLifetime());
	}

	public IEnumerator DestroyAfterLifetime() {
		yield return new WaitForSecondsRealtime(_destroyTime);
		Destroy(gameObject);
	}
}

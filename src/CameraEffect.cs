using UnityEngine;
using System.Collections;

/// <summary>
/// On the main camera: shake, overlays (0 item close-up, 1 failed) and the game-over effect.
/// </summary>
public class CameraEffect : MonoBehaviour {

	private static CameraEffect _instance;

	public static CameraEffect Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(CameraEffect)) as CameraEffect;
				if(_instance == null) {
					Debug.LogError("Not Found Manager!!");
				}
			}
			return _instance;
		}
	}

	public GameObject[] overlays;
	public float shakeAmount = 0.1f;

	private bool isShake;
	private float shakeTime;
	private Vector3 originPos;
	private Vector3 shakePos;

	public void Shake() {
		Shake(0.3f);
	}

	public void Shake(float time) {
		// a shake during a shake only lasts longer; the first start position stays
		if(isShake) {
			shakeTime = Mathf.Max(shakeTime, time);
			return;
		}
		isShake = true;
		shakeTime = time;
		originPos = transform.localPosition;
		shakePos = originPos;
		StartCoroutine(DoShake());
	}

	IEnumerator DoShake() {
		while(shakeTime > 0) {
			Follow();
			shakePos = originPos + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0);
			transform.localPosition = shakePos;
			yield return null;
			shakeTime -= Time.deltaTime;
		}
		Follow();
		transform.localPosition = originPos;
		isShake = false;
	}

	// something else (a move) placed the camera: shake round the new place
	void Follow() {
		if(transform.localPosition != shakePos) originPos = transform.localPosition;
	}

	// 게임 오버
	public IEnumerator Failed() {
		Overlay(true, 1);
		yield return new WaitForSeconds(1f);

		TouchCtrl touchCtrl = GetComponent<TouchCtrl>();
		if(touchCtrl != null) touchCtrl.enabled = false;
	}

	public void Overlay(bool on, int n) {
		if(overlays != null && n >= 0 && n < overlays.Length && overlays[n] != null) {
			overlays[n].SetActive(on);
		}
	}
}

using UnityEngine;
using System.Collections;

/// <summary>
/// Fades a full-screen sprite in front of the menu, then calls back.
/// </summary>
public class FadeCameraManager : MonoBehaviour {

	private static FadeCameraManager _instance;
	public static FadeCameraManager instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType<FadeCameraManager>();
			}
			return _instance;
		}
	}

	public UISprite fadeSprite;

	// 화면이 밝아진다
	public void DoFadeIn(float time, System.Action done) {
		StopAllCoroutines();
		StartCoroutine(Fade(1, 0, time, done));
	}

	// 화면이 어두워진다
	public void DoFadeOut(System.Action done) {
		StopAllCoroutines();
		StartCoroutine(Fade(0, 1, 1, done));
	}

	IEnumerator Fade(float from, float to, float time, System.Action done) {
		fadeSprite.gameObject.SetActive(true);
		float _t = 0;
		while(_t < time) {
			fadeSprite.alpha = Mathf.Lerp(from, to, _t / time);
			yield return null;
			_t += Time.deltaTime;
		}
		fadeSprite.alpha = to;
		// The sprite stays on after a fade out so the screen remains covered until the level changes.
		if(to == 0) {
			fadeSprite.gameObject.SetActive(false);
		}
		done();
	}
}

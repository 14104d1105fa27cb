using UnityEngine;
using System.Collections;

/// <summary>
/// The Loading level's script: shows the loading screen for a frame, then loads the level named in
/// GameManager.sceneName.
/// </summary>
public class Loading : MonoBehaviour {

	IEnumerator Start() {
		yield return null;
		Application.LoadLevel(GameManager.Instance.sceneName);
	}
}

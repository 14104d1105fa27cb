using UnityEngine;
using System.Collections;

/// <summary>
/// On each door: fades out while the camera trigger holds it, and back in.
/// </summary>
public class DoorCtrl : MonoBehaviour {

	public bool isHide;

	public void HideForCameraView() {
		if(renderer) renderer.material.shader = Shader.Find("Transparent/Diffuse");
		iTween.FadeTo(gameObject, iTween.Hash("a", 0, "time", 0.3f, "easetype", iTween.EaseType.linear));
	}

	public void AppearForCameraView() {
		iTween.FadeTo(gameObject, iTween.Hash("a", 1, "time", 0.3f, "easetype", iTween.EaseType.linear, "oncomplete", "AppearComplete"));
	}

	void AppearComplete() {
		if(renderer && !isHide) renderer.material.shader = Shader.Find("Diffuse");
	}
}

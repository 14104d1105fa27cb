using UnityEngine;
using System.Collections;

/// <summary>
/// On the dialog object: shows a scene's lines one at a time, a tap for the next.
/// </summary>
public class DialogCtrl : MonoBehaviour {

	public PlayData data;
	public UILabel label;

	// started by UI_Manager on itself, so hiding this object does not stop it
	public IEnumerator DrawDialog(string sceneNum) {
		for(int i = 0; i < data.dialogInfo.Count; i++) {
			if(data.dialogInfo[i][0] != sceneNum)
				continue;

			label.text = data.dialogInfo[i][1];

			// a fresh tap: not the one of this frame
			yield return null;
			while(!Input.GetMouseButtonDown(0)) {
				yield return null;
			}
		}

		gameObject.SetActive(false);
		PlayEvent.isDialogComplete = true;
	}
}

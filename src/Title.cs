using UnityEngine;

/// <summary>
/// The Title level's script: plays the title music, shows "Touch Cube" in the saved language and
/// loads the menu when the cube is tapped.
/// </summary>
public class Title : MonoBehaviour {

	public GameObject cube;
	public UILabel lbl_touch;

	void Start () {
		SoundManager.Instance.Play_bgm("title");
		lbl_touch.text = Text_Localize.instance.Title_Touch();
	}

	void Update () {
		if (Input.GetMouseButtonUp(0))
		{
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

			if (Physics.Raycast(ray, out hit) && hit.collider.gameObject == cube){
				Application.LoadLevel("Menu");
			}
		}
	}
}

/*
 * Runs the play scene's event chains and tracks the player's mode, inventory selection and move
 * count. DoEvents or DoStartEvent asks PlayEvent for a list of coroutines, switches to Event mode
 * and starts DoEvent. DoEvent runs them one at a time and returns to Seach unless the game was
 * paused in the meantime. The class also shows or hides scene objects from their SetObject flags,
 * picks a trophy from moveCount at stage clear, and opens and closes the item detail view on the
 * custom camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

public class PlayManager : MonoBehaviour {
	private static PlayManager _instance;
	public Mode mode = Mode.Seach;
	public PlayData data;
	public UI_Manager uiManager;
	public PlayEvent playEvent;
	public GameObject customCamera, trophy;
	public Transform detailItem;
	public GameObject mainCamera;
	public string inven_selectItemName = string.Empty; // 인벤에서 선택한 아이템
	/// <summary>
	/// -1 means no slot is selected; UseItem resets it to this value after passing the slot on.
	/// </summary>
	public int inven_selectItemCount = -1; // 인벤에서 선택한 아이템 위치
	public GameObject inven_selectItem;
	public int moveCount = 0;

	public List<IEnumerator> myEvents = new List<IEnumerator>(); // 현재 진행되는 이벤트
	bool isEventComplete = false; // 이벤트가 끝났는가?
	/// <summary>
	/// Finds the manager in the scene on first use and caches it; if none is found it logs an error
	/// and returns null.
	/// </summary>
	public static PlayManager Instance {
		get {
			if (!_instance)
			{
				_instance = FindObjectOfType(typeof (PlayManager)) as PlayManager;
				if (!_instance)
					Debug.LogError("Not Found Manager!!");
			}
			return _instance;
		}
	}

	public void DoorOpened(string doorTag) {
		data.RefleshMyRoom_DoorOpened(doorTag);
	}

	public void UseItem() {
		uiManager.UseItem(inven_selectItemCount);
		inven_selectItemName = string.Empty;
		inven_selectItemCount = -1;
	}

	public void DoStartEvent() {
		mode = Mode.Event;
		myEvents = playEvent.SetStartEvent();
		// Started by name; StopEvent ends it through StopAllCoroutines.
		StartCoroutine("DoEvent");
	}

	public void DoEvents(GameObject eventObj) {
		Debug.Log ("Start Event");
		mode = Mode.Event;
		myEvents = playEvent.SetEvent(eventObj);
		StartCoroutine("DoEvent");
	}

	IEnumerator DoEvent() {
		for(int i=0; i<myEvents.Count; i++) {
			// Each event runs on this component and must finish before the next one starts, so
			// StopAllCoroutines also stops the event that is running.
			yield return StartCoroutine(myEvents[i]);
		}
		// A Pause set during the chain is kept rather than replaced by Seach.
		if(mode != Mode.Pause) {
			mode = Mode.Seach;
		}
		myEvents.Clear();
	}

	public void StopEvent() {
		StopAllCoroutines();
		mode = Mode.Seach;
		myEvents.Clear();
	}

	public void RefleshObjectActive() {
		// Index 0 is skipped, matching the other allObjects loops, and so are empty slots. Every
		// other entry must carry a SetObject.
		for(int i=1; i < data.allObjects.Length; i++) {
			if(data.allObjects[i] == null) {
				continue;
			}
			if(data.allObjects[i].GetComponent<SetObject>().isActive) {
				data.allObjects[i].SetActive(true);
			} else {
				data.allObjects[i].SetActive(false);
			}
		}
	}

	public void StatgeClear() {
		customCamera.SetActive (true);
		trophy.SetActive (true);

		GameObject Player_camera = customCamera.transform.FindChild("Camera").gameObject;
		Player_camera.transform.localEulerAngles = Vector3.zero;
		Player_camera.transform.localPosition = Vector3.zero;

		Debug.Log ("my Move Count: " + moveCount);

		int nTrophyNum = 0;

		// trophyInfo holds three rising move limits. With limits 10, 15 and 20, 12 moves gives
		// gold (2) and 25 gives bronze (4). Platinum replaces the whole material, while the other
		// tiers swap only the texture.
		if (moveCount <= data.trophyInfo[0]) {
			nTrophyNum = 1;
			Material t_Material = Resources.Load("Objects/Etc/Materials/trophy_platinum") as Material;
			trophy.renderer.material = t_Material;
		} 
		else if (moveCount > data.trophyInfo [0] && moveCount <= data.trophyInfo [1]) {
			nTrophyNum = 2;
			Debug.Log ("Gold");
			Texture2D t_texture = Resources.Load("Objects/Etc/Textures/trophy_gold") as Texture2D;
			trophy.renderer.material.mainTexture = t_texture;
		}
		else if(moveCount > data.trophyInfo[1] && moveCount <= data.trophyInfo[2]) {
			nTrophyNum = 3;
			Debug.Log ("Silver");
			Texture2D t_texture = Resources.Load("Objects/Etc/Textures/trophy_silver") as Texture2D;
			trophy.renderer.material.mainTexture = t_texture;
		}
		else {
			nTrophyNum = 4;
			Texture2D t_texture = Resources.Load("Objects/Etc/Textures/trophy_bronze") as Texture2D;
			trophy.renderer.material.mainTexture = t_texture;
		}

		iTween.ScaleFrom (trophy, iTween.Hash(
			"x", 0.1,
			"y", 0.1,
			"z", 0.1,
			"time",2,
			"easetype", iTween.EaseType.easeOutCirc
		));

		iTween.RotateBy(trophy, iTween.Hash(
			"y",1,
			"time",15,
			"delay", 1,
			"space", Space.World,
			"easetype", iTween.EaseType.linear
		));

		// The trophy number, from 1 to 4, is reported to GameManager.
		GameManager.Instance.OpenStage(nTrophyNum);
	}

	public void DefaultTouch() {
		mainCamera.GetComponent<TouchCtrl>().DefalutToch();
	}

	public void Mode_ItemDetail() {
		mode = Mode.DetailItem;
		customCamera.SetActive(true);
		mainCamera.GetComponent<CameraEffect>().Overlay(true, 0);
		Mode_Detail_DrawItem();
	}

	public void Mode_Detail_DrawItem() {
		// Loads the prefab named by inven_selectItemName from Resources/Prefabs/Items, so a name
		// must be selected first; the instance is kept so that Mode_Detail_Close can destroy it.
		GameObject itemProp = Resources.Load("Prefabs/Items/" + inven_selectItemName) as GameObject;
		inven_selectItem = (GameObject)Instantiate(itemProp);
		inven_selectItem.transform.parent = detailItem;
		inven_selectItem.transform.localPosition = Vector3.zero;
		inven_selectItem.name = inven_selectItemName;
		
		if(inven_selectItem.transform.FindChild("shadow")) {
			inven_selectItem.transform.FindChild("shadow").gameObject.SetActive(false);
		}
		
		Shader detailShader = Shader.Find("Unlit/Transparent Cutout");
		// Only the first renderer found in the item gets the unlit cutout shader.
		inven_selectItem.GetComponentInChildren<Renderer>().material.shader = detailShader;
		
		GameObject Player_camera = customCamera.transform.FindChild("Camera").gameObject;
		Player_camera.transform.localEulerAngles = Vector3.zero;
		Player_camera.transform.localPosition = Vector3.zero;
		// The orbit camera starts from its rig's origin and stays enabled until Mode_Detail_Close.
		Player_camera.GetComponent<CameraOrbit>().enabled = true;
	}
	
	public void Mode_Detail_Close() {
		mode = Mode.Seach;
		customCamera.SetActive(false);
		mainCamera.GetComponent<CameraEffect>().Overlay(false, 0);
		mainCamera.GetComponent<TouchCtrl>().DefalutToch();
		Destroy(inven_selectItem);inven_selectItem = null;
		customCamera.transform.FindChild("Camera").gameObject.GetComponent<CameraOrbit>().enabled = false;
	}

	public enum Mode { Seach, DetailItem, Event, MapControl, Pause};
}

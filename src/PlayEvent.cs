/*
 * Turns the rows of data.myEventList into a list of coroutines that PlayManager runs one after
 * another. Each row holds an event type in slot 0 and its arguments in slots 1 and 2. Each event
 * acts on the shared scene data, SetObject flags and UI, then yields. Dialog, puzzle and animation
 * events hold the chain until a flag clears; for dialogs and puzzles that is the static
 * isDialogComplete or isPuzzleComplete, which other code sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

public class PlayEvent : MonoBehaviour {
	public PlayManager playManager;
	public PlayData data;
	public Puzzle_Ctrl puzzle;
	public UI_Manager uiManager;

	public AudioClip getItem;
	public ParticleSystem effect_getItem;

	private bool isAnimation = false;
	/// <summary>
	/// Both flags are polled every 0.1 seconds by EventPuzzle and EventDialog and reset to false
	/// once seen, so one true value releases one waiting event.
	/// </summary>
	static public bool isPuzzleComplete = false;
	static public bool isDialogComplete = false;

	/// <summary>
	/// Builds the chain run at stage start from rows of type state and dialog only, keeping their
	/// order in myEventList; rows of any other type are skipped.
	/// </summary>
	public List<IEnumerator> SetStartEvent() {
		List<IEnumerator> rList = new List<IEnumerator>();
		
		for(int i=0; i<data.myEventList.Count; i++) {
			if(data.myEventList[i][0] == "state") rList.Add(EventStateChange(data.myEventList[i][1], data.myEventList[i][2]));
			else if(data.myEventList[i][0] == "dialog") {
				rList.Add(EventDialog(data.myEventList[i][1]));
			}
		}
		return rList;
	}
	public List<IEnumerator> SetEvent(GameObject eventObject) {
		List<IEnumerator> rList = new List<IEnumerator>();

		for(int i=0; i<data.myEventList.Count; i++) {
			// Rows are matched by exact type string, and an unknown type adds nothing. An "effect"
			// row adds a shake only when its slot 1 is "shake". eventObject is passed to the
			// animation, getItem, active and collider events.
			if(data.myEventList[i][0] == "animation") rList.Add(EventAnimation(eventObject, data.myEventList[i][1], data.myEventList[i][2]));
			else if (data.myEventList[i][0] == "state") rList.Add(EventStateChange(data.myEventList[i][1], data.myEventList[i][2]));
			else if(data.myEventList[i][0] == "puzzle") rList.Add(EventPuzzle(data.myEventList[i][1], data.myEventList[i][2]));
			else if(data.myEventList[i][0] == "getItem") rList.Add(EventGetItem(eventObject, data.myEventList[i][1]));
			else if(data.myEventList[i][0] == "dialog") rList.Add(EventDialog(data.myEventList[i][1]));
			else if(data.myEventList[i][0] == "active") rList.Add(EventActive(eventObject, data.myEventList[i][1]));
			else if(data.myEventList[i][0] == "active_other") rList.Add(EventActive_Other(data.myEventList[i][1], data.myEventList[i][2]));
			else if(data.myEventList[i][0] == "gameover") rList.Add(EventGameOver());
			else if(data.myEventList[i][0] == "collider") rList.Add(EventCollier(eventObject, data.myEventList[i][1]));
			else if(data.myEventList[i][0] == "sfx") rList.Add(EventSfx(data.myEventList[i][1]));
			else if(data.myEventList[i][0] == "effect" && data.myEventList[i][1] == "shake") {
				rList.Add(EventEffect_Shake(data.myEventList[i][2]));
			}
		}
		return rList;
	}

	// 오브젝트의 충돌 유/무
	IEnumerator EventCollier(GameObject eventObject, string active) {
		// Acts on the parent of eventObject, which must hold a SetObject; "1" turns isTouch on and
		// any other text turns it off.
		if(active == "1") { // 충돌체 true
			eventObject.transform.parent.gameObject.GetComponent<SetObject>().isTouch = true;
		} else { // 충돌체 false
			eventObject.transform.parent.gameObject.GetComponent<SetObject>().isTouch = false;
		}
		yield return null;
	}

	// 다른오브젝트 활성화/비활성화
	IEnumerator EventActive_Other(string objId, string isActive) {
		// The loop starts at index 1, so allObjects[0] is never matched, and empty slots are
		// skipped. Values other than "0" and "1" leave isActive unchanged, but the refresh still runs.
		for(int i=1; i < data.allObjects.Length; i++) {
			if(data.allObjects[i] != null && data.allObjects[i].GetComponent<SetObject>().id == objId) {
				if(isActive == "0") {
					data.allObjects[i].GetComponent<SetObject>().isActive = false;
				} else if(isActive == "1") {
					data.allObjects[i].GetComponent<SetObject>().isActive = true;
				}
			}
		}
		playManager.RefleshObjectActive();
		Debug.Log("Event Other object active Done!!!");
		yield return null;
	}

	/// <summary>
	/// The data writes the time with a dot, so it is read the same in every culture. float.Parse
	/// throws on text it cannot read, which ends this coroutine and the rest of the event chain.
	/// </summary>
	IEnumerator EventEffect_Shake(string time) {
		yield return null;
		float _time = float.Parse(time, System.Globalization.CultureInfo.InvariantCulture);
		CameraEffect.Instance.Shake(_time);
	}

	// 게임 오버 이벤트
	IEnumerator EventGameOver() {
		// Failed runs as its own coroutine and is not awaited, so the popup, the game-over music
		// and a one-second shake all begin in the same frame.
		GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		StartCoroutine(mainCamera.GetComponent<CameraEffect>().Failed());
		uiManager.ShowPopup("failed", 0, 0.5f, 0, 1);
		SoundManager.Instance.Play_bgm ("gameover");
		CameraEffect.Instance.Shake (1f);
		yield return null;
	}
	
	// 자기자신 활성화/비활성화
	IEnumerator EventActive(GameObject eventObject, string active) {
		// On "1" the parent is shown before its flag is set; otherwise the flag is cleared and the
		// parent is hidden, so a later RefleshObjectActive keeps the same result.
		if(active == "1") { // 활성화
			eventObject.transform.parent.gameObject.SetActive(true);
			eventObject.transform.parent.gameObject.GetComponent<SetObject>().isActive = true;
		} else {
			eventObject.transform.parent.gameObject.GetComponent<SetObject>().isActive = false;
			eventObject.transform.parent.gameObject.SetActive(false);
		}
		yield return null;
	}
	
	// 아이템 획득 이벤트
	IEnumerator EventGetItem(GameObject item, string itemId) {
		// Looks up the name in itemInfo column 1 by the id in column 0; the last matching row
		// wins, and with no match the name stays empty.
		string _itemName = string.Empty;
		
		for(int i=0; i < data.itemInfo.GetLength(0); i++) {
			if(itemId == data.itemInfo[i, 0]) {
				_itemName = data.itemInfo[i, 1];
			}
		}
		// The length test keeps Substring in range; a name such as "doorKey2" sets column 6 of the
		// player's current room row to "none".
		if(_itemName.Length >= 7 && _itemName.Substring(0, 7) == "doorKey") {
			data.roomsInfo[data.playerRoomId, 6] = "none";
		}
		
		SoundManager.Instance.Sfx_GetItem();
		effect_getItem.transform.position = item.transform.position;
		effect_getItem.Play(true);
		// The flag is cleared before RefleshObjectActive so that the refresh hides the picked-up
		// object.
		item.transform.parent.GetComponent<SetObject>().isActive = false;
		playManager.RefleshObjectActive();
		uiManager.GetItem(_itemName);
		yield return new WaitForSeconds(0.5f);
	}

	// 대화창 이벤트
	IEnumerator EventDialog(string sceneNum) {
		// The dialog is drawn first and then the chain waits; the flag is reset afterwards so the
		// next dialog event waits again.
		uiManager.DrawDialog(sceneNum);
		while(isDialogComplete == false) {
			yield return new WaitForSeconds(0.1f);
		}
		isDialogComplete = false;
	}
	
	// 퍼즐 이벤트
	IEnumerator EventPuzzle(string puzzleName, string val) {
		// Cleared before the puzzle opens, so a completion left over from earlier cannot end this
		// wait at once. An unknown puzzleName opens nothing but still waits for the flag.
		isPuzzleComplete = false;
		Debug.Log("Event Puzzle");
		switch(puzzleName) {
			case "locker1":
				puzzle.Do_Locker1(val);
				break;
			case "dial":
				puzzle.Do_Dial(val);
				break;
			case "piece":
				// int.Parse throws on a non-number before this coroutine first yields, which also
				// ends the DoEvent chain that started it.
				puzzle.Do_Piece(int.Parse(val));
				break;
			case "order":
				puzzle.Do_Order(val);
				break;
			case "arrow":
				puzzle.Do_Arrow(int.Parse(val));
				break;
		}

		while(isPuzzleComplete == false){
			yield return new WaitForSeconds(0.1f);
		}
		isPuzzleComplete = false;
	}
	 
	// 에니메이션 이벤트
	IEnumerator EventAnimation(GameObject target, string aniName, string sndName) {
		isAnimation = true;
		// An Animation component is added on first use; the clip is loaded from
		// Resources/Animations and registered under its own name before it plays.
		if(!target.GetComponent<Animation>()) {
			target.AddComponent<Animation>();
		}
		Animation aniBody = target.GetComponent<Animation>();
		AnimationClip clip = Resources.Load("Animations/" + aniName) as AnimationClip;
		aniBody.AddClip(clip, aniName);
		aniBody.Play(aniName);
		
		if(sndName != null && sndName != string.Empty) {
			AudioClip myCilp = Resources.Load("Sounds/PropEffect/" + sndName) as AudioClip;
			SoundManager.Instance.Play_effect(myCilp);
		}
		
		// Checks every 0.1 seconds, so the chain moves on up to a tenth of a second after the clip
		// ends.
		while(isAnimation) {
			if(!aniBody.isPlaying) {
				isAnimation = false;
			}
			yield return new WaitForSeconds(0.1f);
		}
		Debug.Log("Event Animation Done !!!");
	}
	
	// 현재 상태변경 이벤트
	IEnumerator EventStateChange(string changeObjId, string changeStateid) {
		// Finds the stateInfo row whose column 0 equals changeStateid; the last match wins, and
		// with no match row 0 is used.
		int stateRow = 0;
		for(int i = 0; i < data.stateInfo.GetLength(0); i++) {
			if(data.stateInfo[i, 0] == changeStateid) {
				stateRow = i;
			}
		}
		// Every SetObject whose id matches takes the row's columns 2, 3 and 4 as state_num,
		// state_option and useItemName.
		for(int i = 1; i < data.allObjects.Length; i++) {
			if(data.allObjects[i] != null) {
				SetObject setObject = data.allObjects[i].GetComponent<SetObject>();
				if(setObject.id == changeObjId) {
					setObject.state_num = data.stateInfo[stateRow, 2];
					Debug.Log(data.stateInfo[stateRow, 3]);
					setObject.state_option = data.stateInfo[stateRow, 3];
					setObject.useItemName = data.stateInfo[stateRow, 4];
					// useItemName starts as an item id and is replaced by that item's name when
					// itemInfo lists it; an unknown id stays as it was.
					for(int j =0; j < data.itemInfo.GetLength(0); j++) {
						if(data.itemInfo[j, 0] == setObject.useItemName) {
							setObject.useItemName = data.itemInfo[j, 1];
						}
					}
				}
				// This test runs for each non-empty object, not only for matches, so any object
				// whose state_option is "none" has touch turned off here.
				if(setObject.state_option == "none") {
					setObject.isTouch = false;
				}
			}
		}
		Debug.Log("Event State Change Done !!!");
		yield return null;
	}

	IEnumerator EventSfx(string sfxName) {
		AudioClip myClip = Resources.Load("Sounds/PropEffect/" + sfxName) as AudioClip;
		SoundManager.Instance.Play_effect(myClip);
		yield return null;
	}
}

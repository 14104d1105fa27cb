/*
 * Handles the main camera's touch input while PlayManager is in Seach mode. A press and release
 * farther apart than a tenth of the screen width turns the view a quarter turn, and a shorter one
 * raycasts as a tap. Doors are checked against the player's room row in PlayData.roomsInfo, and an
 * open door moves the camera to the neighbouring cell of the 6x6 grid through iTween, which calls
 * MoveComplete at the end. Event objects are handled by their SetObject type, and a close-up moves
 * the camera away until DefalutToch puts it back.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// On the main camera: a horizontal drag turns the view, a tap touches doors and objects.
/// </summary>
public class TouchCtrl : MonoBehaviour {

	public PlayManager playManager;
	public UI_Manager uiManager;
	public PlayData data;
	public Transform rooms; // one child per room, named by room id
	/// <summary>
	/// The object whose events are running; set by DoEvent and cleared by DefalutToch.
	/// </summary>
	public GameObject targetObject;

	private int direction = 1; // 1 N, 2 E, 3 S, 4 W
	private bool isPress;
	private Vector3 pressPos;
	private bool isMoving;
	private bool isDetailMoved; // the camera left its room for a close-up
	/// <summary>
	/// Camera depth in the room, saved before the first close-up and restored by DefalutToch.
	/// </summary>
	private float roomZ;

	void Update() {
		// Once a close-up has ended and the mode is back to Seach, the camera returns to its room.
		if(isDetailMoved && playManager.mode == PlayManager.Mode.Seach) {
			DefalutToch();
		}

		if(playManager.mode != PlayManager.Mode.Seach)
			return;

		if(Input.GetMouseButtonDown(0)) {
			isPress = true;
			pressPos = Input.mousePosition;
		}

		if(Input.GetMouseButtonUp(0) && isPress) {
			isPress = false;
			float dx = Input.mousePosition.x - pressPos.x;

			// On a screen 1080 pixels wide, a drag must exceed 108 pixels, and anything shorter is
			// a tap. From 1 (N), a left drag gives 1 % 4 + 1 = 2 (E), and a right drag gives (1 +
			// 2) % 4 + 1 = 4 (W).
			if(Mathf.Abs(dx) > Screen.width * 0.1f) {
				// drag left turns right
				Turn(dx < 0 ? direction % 4 + 1 : (direction + 2) % 4 + 1);
			} else if(!isMoving) {
				// Taps wait until a room move has finished.
				Tap();
			}
		}
	}

	void Turn(int toDirection) {
		uiManager.RotateCompass(direction, toDirection);
		direction = toDirection;
		Vector3 angles = transform.localEulerAngles;
		// Yaw is (direction - 1) * 90, so E faces 90 degrees and W faces 270.
		transform.localEulerAngles = new Vector3(angles.x, (direction - 1) * 90, angles.z);
		SoundManager.Instance.Sfx_Rotation();
	}

	void Tap() {
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;

		if(!Physics.Raycast(ray, out hit)) {
			uiManager.TouchEffect_Dust();
			return;
		}

		GameObject hitObject = hit.collider.gameObject;
		if(hitObject.tag.StartsWith("Door")) {
			TouchDoor(hitObject.tag);
		} else if(hitObject.tag == "EventObject") {
			TouchObject(hitObject);
		} else {
			uiManager.TouchEffect_Dust();
		}
	}

	//--------------------- Door -----------
	void TouchDoor(string doorTag) {
		int col = PlayData.DoorColumn(doorTag);
		// A tag that is not one of the four doors gets no door state and ends in the shake below.
		string door = col > 0 ? data.roomsInfo[data.playerRoomId, col] : string.Empty;

		if(door.StartsWith("lock")) {
			// "lockRed" opens with "doorKeyRed"
			if(playManager.inven_selectItemName == "doorKey" + door.Substring(4)) {
				playManager.DoorOpened(doorTag);
				SoundManager.Instance.Sfx_UnlockDoor();
				playManager.UseItem();
				return;
			}
		} else if(door == "open") {
			if(MoveRoom(col))
				return;
		}
		// Any touched door that neither unlocked nor led to a move shakes the camera.
		CameraEffect.Instance.Shake();
	}

	bool MoveRoom(int col) {
		int pos = data.playerPos;
		int next = 0;
		int back = 0; // the door of the next room facing us

		// Cells are numbered 1 to 36 row by row, six per row, so from cell 8 north is 2, south 14,
		// east 9 and west 7. A step off the grid's edge leaves next at 0.
		switch(col) {
			case 2: if(pos > 6) next = pos - 6; back = 3; break;
			case 3: if(pos <= 30) next = pos + 6; back = 2; break;
			case 4: if(pos % 6 != 0) next = pos + 1; back = 5; break;
			case 5: if(pos % 6 != 1) next = pos - 1; back = 4; break;
		}

		if(next < 1 || next > 36 || data.roomPos[next] == 0)
			return false;

		int roomId = data.roomPos[next];
		// The next room must not be a wall, and its door facing back must be open too.
		if(data.roomsInfo[roomId, 1] == "wall" || data.roomsInfo[roomId, back] != "open")
			return false;

		Transform room = rooms.FindChild(roomId.ToString());
		if(room == null)
			return false;

		// The player's cell and room change before the tween, so MoveComplete checks the new room.
		data.playerPos = next;
		data.playerRoomId = roomId;
		playManager.moveCount++;
		uiManager.MovePlayerPosition();
		SoundManager.Instance.Sfx_MoveStart();

		// objects hidden in the old room come back
		ObjectSetCollider osc = GetComponentInChildren<ObjectSetCollider>();
		if(osc != null) osc.AppearCameraHideObjectsForMove();

		isMoving = true;
		iTween.MoveTo(gameObject, iTween.Hash("x", room.position.x, "y", room.position.y, "time", 1, "easetype", iTween.EaseType.linear, "oncomplete", "MoveComplete"));
		return true;
	}

	void MoveComplete() {
		isMoving = false;
		SoundManager.Instance.Sfx_MoveComplete();

		// A room whose state is clear ends the stage, and disabling this script stops any further
		// input.
		if(data.roomsInfo[data.playerRoomId, 1] == "clear") {
			playManager.StatgeClear();
			uiManager.ShowPopup("clear", 0.5f, 0.5f, 0, 1);
			SoundManager.Instance.Play_bgm("clear");
			enabled = false;
		}
	}

	//--------------------- Object -----------
	void TouchObject(GameObject obj) {
		SetObject so = obj.transform.parent.GetComponent<SetObject>();
		// The touch effect plays even for objects that can't be touched, which then do nothing
		// more.
		so.TouchEffect(so.isTouch);

		if(!so.isTouch)
			return;

		if(so.type == "control") {
			uiManager.MapControl();
			return;
		}

		if(so.type == "detail") {
			playManager.mode = PlayManager.Mode.DetailItem;
			if(so.detailView_cameraPos != null) {
				// Only the first close-up saves the room depth, so moving from one close-up to
				// another still returns to the room.
				if(!isDetailMoved) roomZ = transform.position.z;
				isDetailMoved = true;
				transform.position = so.detailView_cameraPos.position;
			}
			SoundManager.Instance.Sfx_DetailView();
			uiManager.DetailViewObject();
			return;
		}

		// An object that names an item acts only while that item is selected, and the item is then
		// used up.
		if(IsItemName(so.useItemName)) {
			// needs that item selected
			if(playManager.inven_selectItemName != so.useItemName)
				return;
			uiManager.TouchEffect_EventUseItem();
			SoundManager.Instance.Sfx_UseItem();
			playManager.UseItem();
			DoEvent(obj);
			return;
		}

		if(so.type == "item")
			uiManager.TouchEffect_EventGetItem();
		else
			uiManager.TouchEffect_EventObject();
		DoEvent(obj);
	}

	bool IsItemName(string itemName) {
		if(string.IsNullOrEmpty(itemName))
			return false;
		// Searches the name column of itemInfo.
		for(int i = 0; i < data.itemInfo.GetLength(0); i++) {
			if(data.itemInfo[i, 1] == itemName)
				return true;
		}
		return false;
	}

	public void DoEvent(GameObject obj) {
		targetObject = obj;
		// Fills data.myEventList with the rows of the object's state before PlayManager runs the
		// events.
		data.SetEvent(obj.transform.parent.GetComponent<SetObject>().state_num);
		playManager.DoEvents(obj);
	}

	public void DefalutToch() {
		isPress = false;

		if(isDetailMoved) {
			isDetailMoved = false;
			Transform room = rooms.FindChild(data.playerRoomId.ToString());
			if(room != null)
				transform.position = new Vector3(room.position.x, room.position.y, roomZ);
		}
		targetObject = null;
	}
}

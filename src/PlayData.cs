using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The stage's data, read from Resources "Data/stage_n": rooms on a 6x6 grid, the player, items,
/// object states, event rows and dialog lines.
/// </summary>
public class PlayData : MonoBehaviour {

	public bool isLoading = true;

	public int[] roomPos = new int[37]; // cell -> room id (0 = nothing)
	public string[,] roomsInfo = new string[37, 7]; // id, state, north, south, east, west, key
	public int playerPos; // cell
	public int playerRoomId;

	public List<string[]> myEventList = new List<string[]>(); // {kind, arg1, arg2}
	public GameObject[] allObjects; // set by the scene, slot 0 empty

	public string[,] stateInfo = new string[0, 5]; // id, object id, state_num, state_option, item id
	public string[,] itemInfo = new string[0, 2]; // id, name
	public int[] trophyInfo = new int[3];
	public List<string[]> dialogInfo = new List<string[]>(); // {scene, text}

	private List<string[]> eventRows = new List<string[]>(); // {state_num, kind, arg1, arg2}

	void Awake() {
		int stage;
		if(GameObject.Find("Manager_Game") != null) {
			stage = GameManager.Instance.myStage;
		} else {
			stage = CryptoPlayerPrefs.GetInt("PlayStage");
		}

		TextAsset text = Resources.Load("Data/stage_" + stage) as TextAsset;
		if(text == null) {
			Debug.LogError("Not found stage data: " + stage);
			return;
		}
		Load(text.text);
		isLoading = false;
	}

	void Load(string text) {
		for(int i = 0; i < 37; i++) {
			roomsInfo[i, 0] = i.ToString();
			roomsInfo[i, 1] = "empty";
			for(int j = 2; j < 6; j++) roomsInfo[i, j] = "empty";
			roomsInfo[i, 6] = "none";
		}

		List<string[]> items = new List<string[]>();
		List<string[]> states = new List<string[]>();

		foreach(string line in text.Split('\n')) {
			string row = line.Trim();
			if(row == string.Empty) continue;

			// dialog text may hold commas
			string[] v = row.StartsWith("dialog,") ? row.Split(new char[] {','}, 3) : row.Split(',');

			switch(v[0]) {
				case "trophy":
					for(int i = 0; i < 3; i++) trophyInfo[i] = int.Parse(v[i + 1]);
					break;
				case "player":
					playerPos = int.Parse(v[1]);
					playerRoomId = int.Parse(v[2]);
					break;
				case "room":
					int id = int.Parse(v[1]);
					for(int i = 0; i < 7; i++) roomsInfo[id, i] = v[i + 1];
					break;
				case "item":
					items.Add(new string[] {v[1], v[2]});
					break;
				case "state":
					states.Add(new string[] {v[1], v[2], v[3], v[4], v[5]});
					break;
				case "event":
					eventRows.Add(new string[] {v[1], v[2], Arg(v, 3), Arg(v, 4)});
					break;
				case "dialog":
					dialogInfo.Add(new string[] {v[1], Arg(v, 2)});
					break;
			}
		}

		itemInfo = ToTable(items, 2);
		stateInfo = ToTable(states, 5);

		for(int i = 1; i < 37; i++) {
			roomPos[i] = roomsInfo[i, 1] == "empty" ? 0 : i;
		}
	}

	string Arg(string[] v, int n) {
		return n < v.Length ? v[n] : string.Empty;
	}

	string[,] ToTable(List<string[]> rows, int width) {
		string[,] t = new string[rows.Count, width];
		for(int i = 0; i < rows.Count; i++)
			for(int j = 0; j < width; j++) t[i, j] = rows[i][j];
		return t;
	}

	// 시작 이벤트
	public void SetStartEvent() {
		SetEvent("start");
	}

	// the event rows of one state
	public void SetEvent(string stateNum) {
		myEventList.Clear();
		foreach(string[] e in eventRows) {
			if(e[0] == stateNum) myEventList.Add(new string[] {e[1], e[2], e[3]});
		}
	}

	public void RefleshMyRoom_DoorOpened(string doorTag) {
		int col = DoorColumn(doorTag);
		if(col > 0) roomsInfo[playerRoomId, col] = "open";
	}

	// the player's room may have been moved on the map
	public void RefleshMyRoom_Door() {
		for(int i = 1; i < roomPos.Length; i++) {
			if(roomPos[i] == playerRoomId) playerPos = i;
		}
	}

	public static int DoorColumn(string doorTag) {
		switch(doorTag) {
			case "DoorNorth": return 2;
			case "DoorSouth": return 3;
			case "DoorEast": return 4;
			case "DoorWest": return 5;
		}
		return -1;
	}
}

/*
 * xUnit tests that drive one Unity stage through a Game harness and check the managers' state.
 * Each test gets a Game from ToStage (from the menu) or Game.Stage(), and the using block disposes
 * it. Input is sent as g.Do strings (tap, drag, click by button name, wait in seconds), and
 * Host.Frame steps single frames where a test must watch timing. Asserts read state through the
 * static accessors below. Some tests chain long input scripts, so a changed tap point, room layout
 * or wait length can break later steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class StageTests {
	/// <summary>
	/// Each accessor is a getter that looks the object up again on every read, so after a retry or
	/// menu load it returns the new scene's instance.
	/// </summary>
	static PlayManager PM { get { return Game.Find<PlayManager>(); } }
	static PlayData Data { get { return Game.Find<PlayData>(); } }
	static UI_Manager UI { get { return UI_Manager.instance; } }
	static SoundManager Snd { get { return SoundManager.Instance; } }
	static GameObject Cam { get { return Camera.main.gameObject; } }
	static TouchCtrl Touch { get { return Cam.GetComponent<TouchCtrl>(); } }
	static GameObject Puzzle(int i) { return Game.Find<Puzzle_Ctrl>().puzzles[i]; }
	static SetObject Obj(int id) { return Data.allObjects[id].GetComponent<SetObject>(); }
	static string Slot(int i) { return UI.itemManager.slots[i].spriteName; }
	static string Line { get { return UI.dialog.GetComponent<DialogCtrl>().label.text; } }
	static Transform Room(int id) { return Game.Obj("rooms").transform.FindChild(id.ToString()); }
	static float Alpha(GameObject go) { return go.GetComponent<UIWidget>().alpha; }

	/// <summary>
	/// Checks only x and y, to two decimal places; z is ignored.
	/// </summary>
	static void At(float x, float y, Vector3 p) {
		Assert.Equal(x, p.x, 2);
		Assert.Equal(y, p.y, 2);
	}

	// menu -> chapter 1 -> stage 1, up to the frame the stage level is loaded
	static Game ToStage() {
		// Taps the menu and then the chapter 1 and stage 1 buttons, then steps at most 120 frames
		// waiting for the "SceneEditor" level. If it never loads, the Game is still returned and
		// the test fails on its later asserts.
		Game g = new Game();
		g.Do("tap 640 360", "wait 1", "tap 400 360");
		for (int i = 0; i < 120 && Host.loadedLevel != "SceneEditor"; i++) Host.Frame();
		return g;
	}

	// a drag of a map control cube from its cell by (dx, dy) cells, up positive
	static string MapDrag(int cell, int dx, int dy) {
		// Cells are numbered from 1, row by row, six per row, 80 px apart, with cell 1 at (440,
		// 560). For example, cell 27 is column 26 % 6 = 2 and row 26 / 6 = 4, giving (600, 240);
		// MapDrag(27, 0, 1) ends at (600, 320). A dy of +1 adds 80 to y, which moves the cube one
		// row up the grid.
		int x = 440 + ((cell - 1) % 6) * 80, y = 560 - ((cell - 1) / 6) * 80;
		return "drag " + x + " " + y + " " + (x + dx * 80) + " " + (y + dy * 80);
	}

	/// <summary>
	/// Screen points shared by the tests. Key taps the drawer that yields doorKeyRed, Note gives
	/// the coin after its dialog, and Safe opens puzzle 0. East and West tap the screen edges to
	/// move between rooms.
	/// </summary>
	const string Key = "tap 208 504", Note = "tap 424 504", Safe = "tap 640 504", East = "tap 1144 360", West = "tap 136 360";

	[Fact]
	public void StartShowsMinimapStartPopupMusicAndRunsTheStartEvents() {
		using (Game g = ToStage()) {
			// One second in, the start popup is up and touch is still off.
			g.Do("wait 1");
			Assert.True(UI.popup_start.activeSelf);
			Assert.Equal("CHAPTER 1", UI.label_chapter.text);
			Assert.Equal("STAGE1", UI.label_stage.text);
			Assert.False(Touch.enabled);
			List<string> cubes = new List<string>();
			foreach (Transform t in UI.naviParent)
				if (t.gameObject.activeSelf) cubes.Add(t.name);
			// Names are collected in hierarchy order, so the expected order matters as well as the
			// set.
			Assert.Equal(new[] { "1", "2", "4", "8", "9", "10", "20", "27", "36", "player" }, cubes);
			// The minimap places cell n at 28 px per column and -28 px per row. Cell 27 is column
			// 2, row 4, giving (56, -112); the player's cell 8 is column 1, row 1, giving (28,
			// -28).
			At(56, -112, UI.naviParent.FindChild("27").localPosition);
			At(28, -28, UI.naviParent.FindChild("player").localPosition);
			g.Do("wait 2");
			Assert.False(UI.popup_start.activeSelf);
			Assert.Equal("stage1", Snd.bgm.clip.name);
			Assert.True(Snd.bgm.isPlaying && Snd.bgm.loop);
			Assert.True(Touch.enabled);
			Assert.True(UI.dialog.activeSelf);
			Assert.Equal("s0", Obj(3).state_num);
			// Two taps finish the start dialog. The start events then set object 3 to state s3 and
			// its required item to coin.
			g.Do("tap 640 360", "tap 640 360", "wait 0.5");
			Assert.Equal("s3", Obj(3).state_num);
			Assert.Equal("coin", Obj(3).useItemName);
			Assert.Equal(PlayManager.Mode.Seach, PM.mode);
		}
	}

	[Fact]
	public void TouchingTheDrawerRunsItsRowsInOrder() {
		using (Game g = Game.Stage()) {
			g.cmd.settle = 0;
			g.Do(Key);
			Animation anim = Obj(1).obj.GetComponent<Animation>();
			Assert.True(anim.isPlaying);
			List<string> sounds = new List<string> { Snd.effect.clip.name };
			string stateAtItem = null;
			bool animAtClick = true;
			// Watches 90 frames. A sound is recorded each time the effect clip changes.
			// animAtClick stays true only while the drawer animation plays during the second
			// sound, and stops updating once false. stateAtItem latches object 1's state on the
			// first frame slot 0 is filled. Together these prove the rows ran in order: animation
			// end, click, state s1, then item.
			for (int i = 0; i < 90; i++) {
				Host.Frame();
				if (Snd.effect.clip.name != sounds[sounds.Count - 1]) sounds.Add(Snd.effect.clip.name);
				if (sounds.Count == 2 && animAtClick) animAtClick = anim.isPlaying;
				if (Slot(0) != "" && stateAtItem == null) stateAtItem = Obj(1).state_num;
			}
			Assert.Equal(new[] { "drawer_snd", "click", "getItem" }, sounds);
			Assert.False(animAtClick);
			Assert.Equal("s1", stateAtItem);
			Assert.Equal("doorKeyRed", Slot(0));
			Assert.False(Data.allObjects[1].activeSelf);
			Assert.Equal("none", Obj(1).state_num);
			Assert.False(Obj(1).isTouch);
			Assert.Equal(PlayManager.Mode.Seach, PM.mode);
		}
	}

	[Fact]
	public void PuzzleRowsHoldTheChainThenShowOtherObjectsDropCollidersAndShake() {
		using (Game g = Game.Stage()) {
			// Moves east, clears the dialog, and opens puzzle 1. Object 5 stays hidden until the
			// two drags below solve it.
			g.Do(East, "wait 1.5", "tap 640 360", "wait 0.5", "tap 424 504", "wait 0.5");
			Assert.True(Puzzle(1).activeSelf);
			Assert.False(Data.allObjects[5].activeSelf);
			g.Do("drag 540 200 756 200", "wait 1.2", "drag 900 200 396 200", "wait 3");
			Assert.True(Data.allObjects[5].activeSelf);
			Assert.False(Obj(4).isTouch);
			g.Do("tap 856 504", "wait 0.5", "tap 240 360", "tap 1040 360", "wait 1.2", "tap 640 360", "tap 1040 360");
			// Records the largest camera offset over 120 frames. A shake must move the camera
			// between 0.01 and 0.15 units and then return it exactly to rest.
			Vector3 rest = Cam.transform.position;
			float most = 0;
			for (int i = 0; i < 120; i++) {
				Host.Frame();
				most = Mathf.Max(most, (Cam.transform.position - rest).magnitude);
			}
			Assert.InRange(most, 0.01f, 0.15f);
			Assert.Equal(rest, Cam.transform.position);
			Assert.Equal(PlayManager.Mode.Seach, PM.mode);
		}
	}

	[Fact]
	public void TheSafeNeedsTheCoinSelectedAndUsesItUp() {
		using (Game g = Game.Stage()) {
			g.Do(Note, "wait 1", "tap 640 360", "wait 1");
			Assert.Equal("coin", Slot(0));
			// With no item selected, the Safe tap neither opens the puzzle nor leaves search mode.
			g.Do(Safe, "wait 0.5");
			Assert.False(Puzzle(0).activeSelf);
			Assert.Equal(PlayManager.Mode.Seach, PM.mode);
			// Selecting the coin opens puzzle 0, removes the coin and clears the selection.
			g.Do("click Slot0", Safe, "wait 0.5");
			Assert.True(Puzzle(0).activeSelf);
			Assert.Equal("", Slot(0));
			Assert.Equal("", PM.inven_selectItemName);
			// After closing, the Safe tap reopens the puzzle without the coin.
			g.Do("click Btn_PuzzleClose", "wait 0.5", Safe, "wait 0.5");
			Assert.True(Puzzle(0).activeSelf);
			// Solving the four keys hides object 3.
			g.Do("click Key1", "click Key2", "click Key3", "click Key4", "wait 3");
			Assert.False(Data.allObjects[3].activeSelf);
			Assert.Equal(PlayManager.Mode.Seach, PM.mode);
		}
	}

	[Fact]
	public void DialogShowsALineATapThenCompletes() {
		using (Game g = ToStage()) {
			g.Do("wait 3");
			Assert.Equal("Where am I? The door is locked.", Line);
			// The line does not advance with time, only with a tap, and mode stays Event until the
			// dialog closes.
			g.Do("wait 1");
			Assert.Equal("Where am I? The door is locked.", Line);
			g.Do("tap 640 360");
			Assert.Equal("Look around the room.", Line);
			Assert.True(UI.dialog.activeSelf);
			Assert.Equal(PlayManager.Mode.Event, PM.mode);
			g.Do("tap 640 360", "wait 0.5");
			Assert.False(UI.dialog.activeSelf);
			Assert.Equal(PlayManager.Mode.Seach, PM.mode);
		}
	}

	[Fact]
	public void InventorySelectsAnItemForACloseUpThatTurnsAndCloses() {
		using (Game g = Game.Stage()) {
			g.Do(Key, "wait 2");
			Assert.False(UI.itemDetailBtn.enabled);
			g.Do("click Slot0");
			Assert.Equal("doorKeyRed", PM.inven_selectItemName);
			Assert.Equal(0, PM.inven_selectItemCount);
			Assert.True(UI.itemDetailBtn.enabled);
			g.Do("click Btn_ItemDetailView");
			Assert.Equal(PlayManager.Mode.DetailItem, PM.mode);
			Assert.True(PM.customCamera.activeSelf && UI.detailView_item.activeSelf);
			GameObject overlay = Cam.GetComponent<CameraEffect>().overlays[0];
			Assert.True(overlay.activeSelf);
			// The close-up spawns a copy named after the item under detailItem, and closing
			// removes it (checked at the end).
			Assert.NotNull(PM.detailItem.FindChild("doorKeyRed"));
			CameraOrbit orbit = PM.customCamera.GetComponentInChildren<CameraOrbit>();
			Assert.True(orbit.enabled);
			g.Do("drag 500 360 700 360");
			// A 200 px horizontal drag turns the orbit 60 degrees, which is 0.3 degrees per pixel.
			Assert.Equal(60f, orbit.transform.localEulerAngles.y, 1);
			g.Do("click Btn_DetailViewItem_Close");
			Assert.Equal(PlayManager.Mode.Seach, PM.mode);
			Assert.False(PM.customCamera.activeSelf || UI.detailView_item.activeSelf || orbit.enabled || overlay.activeSelf);
			Assert.Null(PM.detailItem.FindChild("doorKeyRed"));
		}
	}

	[Fact]
	public void TheTrapEndsTheGame() {
		using (Game g = Game.Stage()) {
			// The language is set before the trap tap so the failed popup's labels are read in
			// Korean.
			GameManager.Instance.Set_Language("Korean");
			g.Do("tap 208 216");
			Assert.True(UI.popup_failed.activeSelf);
			Assert.Equal("다시하기", UI.popup_failed.transform.FindChild("Btn_Retry").GetComponentInChildren<UILabel>().text);
			Assert.Equal("메인메뉴", UI.popup_failed.transform.FindChild("Btn_MainMenu").GetComponentInChildren<UILabel>().text);
			// The game-over music is set not to loop.
			Assert.Equal(PlayManager.Mode.Pause, PM.mode);
			Assert.Equal("gameOver", Snd.bgm.clip.name);
			Assert.False(Snd.bgm.loop);
			Assert.True(Cam.GetComponent<CameraEffect>().overlays[1].activeSelf);
			// Touch is disabled only after a further second.
			g.Do("wait 1");
			Assert.False(Touch.enabled);
		}
	}

	[Fact]
	public void PauseStopsTimeAndMusicThenResumesRetriesOrGoesToTheMenu() {
		using (Game g = Game.Stage()) {
			g.Do("click Btn_Pause", "wait 0.6");
			Assert.True(UI.popup_pause.activeSelf);
			Assert.Equal(PlayManager.Mode.Pause, PM.mode);
			Assert.False(Snd.bgm.isPlaying || Touch.enabled);
			// Time.time stays the same across half a second of waiting, so time is stopped while
			// paused.
			float t = Time.time;
			g.Do("wait 0.5");
			Assert.Equal(t, Time.time);
			// Both toggles set their volume to 0. The bgm toggle is still off after the retry
			// below.
			g.Do("click Btn_Bgm", "click Btn_Sfx");
			Assert.Equal("sp_btn_bgm_off", UI.sp_bgm.spriteName);
			Assert.Equal("sp_btn_sfx_off", UI.sp_sfx.spriteName);
			Assert.Equal(0f, Snd.bgm.volume);
			Assert.Equal(0f, Snd.effect.volume);
			g.Do("click Btn_Resume");
			Assert.False(UI.popup_pause.activeSelf);
			Assert.Equal(PlayManager.Mode.Seach, PM.mode);
			Assert.Equal(1f, Time.timeScale);
			Assert.True(Snd.bgm.isPlaying && Touch.enabled);
			PlayData before = Data;
			g.Do("click Btn_Pause", "click Btn_Retry", "wait 0.5");
			Assert.Equal("SceneEditor", Host.loadedLevel);
			// The old PlayData compares equal to null once the level reloads, because Unity treats
			// destroyed objects as null; Data finds the new one.
			Assert.True(before == null && Data != null);
			Assert.Equal(1f, Time.timeScale);
			g.Do("wait 3", "click Btn_Pause");
			Assert.Equal("sp_btn_bgm_off", UI.sp_bgm.spriteName);
			// Leaving to the main menu opens the stage menu and puts timeScale back to 1.
			g.Do("click Btn_MainMenu", "wait 1");
			Assert.Equal("Menu", Host.loadedLevel);
			Assert.Equal(GameManager.MenuMode.Stage, GameManager.Instance.menuMode);
			Assert.True(Game.Find<Menu_Manager>().stageBtn.activeSelf);
			Assert.Equal(1f, Time.timeScale);
		}
	}

	[Fact]
	public void MapControlMovesRoomCubesIntoEmptyCellsAndTheClosePlacesThePlayer() {
		using (Game g = Game.Stage()) {
			// Tapping (424, 216) opens map control, and its player marker sits on Room ID 8.
			g.Do("tap 424 216", "wait 1.2");
			Assert.Equal(PlayManager.Mode.MapControl, PM.mode);
			Assert.True(UI.mapControl.activeSelf);
			Transform marker = Game.Find<UI_MapCtrl>().playMapParent.FindChild("MapPlayer(Clone)");
			Vector3 room8 = Game.Obj("Room ID 8").transform.position;
			At(room8.x, room8.y, marker.position);
			// roomPos is indexed by cell and holds the room id there, with 0 for empty. Moving
			// room 27 up one row puts it in cell 21 (27 - 6) and empties cell 27.
			g.Do(MapDrag(27, 0, 1), "wait 0.4");
			Assert.Equal(new[] { 27, 0 }, new[] { Data.roomPos[21], Data.roomPos[27] });
			At(-40, -40, Game.Obj("Room ID 27").transform.localPosition);
			// Room 9 cannot move left because cell 8 holds room 8, so it stays in cell 9. Room 8
			// then moves down one row to cell 14.
			g.Do(MapDrag(9, -1, 0), MapDrag(8, 0, -1));
			Assert.Equal(new[] { 0, 8, 9 }, new[] { Data.roomPos[8], Data.roomPos[14], Data.roomPos[9] });
			g.Do("click Btn_CloseMapControl");
			Assert.Equal(PlayManager.Mode.Seach, PM.mode);
			Assert.False(UI.mapControl.activeSelf);
			// On close, playerPos follows room 8 to cell 14. The minimap then shows both cube 8
			// and the player at column 1, row 2, which is (28, -56).
			Assert.Equal(14, Data.playerPos);
			At(28, -56, UI.naviParent.FindChild("8").localPosition);
			At(28, -56, UI.naviParent.FindChild("player").localPosition);
		}
	}

	[Fact]
	public void TheRedKeyOpensTheDoorAndTheCameraTriggerHidesDoorsAndRunsTheTutorial() {
		using (Game g = Game.Stage()) {
			// One move east reaches room 9, and its camera trigger starts the tutorial dialog.
			g.Do(Key, "wait 2", East, "wait 1.5");
			Assert.Equal(new[] { 9, 9, 1 }, new[] { Data.playerRoomId, Data.playerPos, PM.moveCount });
			Assert.True(UI.dialog.activeSelf);
			Assert.Equal("Tap the objects to search them.", Line);
			g.Do("tap 640 360", "wait 0.5");
			// Finishing the tutorial hides object 12. It also hides room 9's west door (alpha 0)
			// and moves its lamp to layer 10 at alpha 0.
			Assert.False(Data.allObjects[12].activeSelf);
			DoorCtrl door = Room(9).FindChild("DoorWest").GetComponent<DoorCtrl>();
			Assert.True(door.isHide);
			Assert.Equal(0f, door.renderer.material.color.a, 2);
			GameObject lamp = Room(9).FindChild("lamp").FindChild("obj").gameObject;
			Assert.Equal(new[] { 10f, 0f }, new[] { lamp.layer, lamp.renderer.material.color.a });
			g.Do(East, "wait 0.5");
			// roomsInfo[9, 4] holds the state of room 9's east door. Tapping East without the key
			// leaves it as lockRed.
			Assert.Equal("lockRed", Data.roomsInfo[9, 4]);
			// With the key selected, the door opens, the key is used, and the player stays in room
			// 9.
			g.Do("click Slot0", East, "wait 0.5");
			Assert.Equal("open", Data.roomsInfo[9, 4]);
			Assert.Equal("unlockDoor", Snd.effect.clip.name);
			Assert.Equal("", Slot(0));
			Assert.Equal(9, Data.playerRoomId);
			// Going back west to room 8 restores the door and lamp: layer 0, alpha 1 and the
			// Diffuse shader.
			g.Do(West, "wait 1.5");
			Assert.Equal(8, Data.playerRoomId);
			Assert.False(door.isHide);
			Assert.Equal(1f, door.renderer.material.color.a, 2);
			Assert.Equal(new[] { 0f, 1f }, new[] { lamp.layer, lamp.renderer.material.color.a });
			Assert.Equal("Diffuse", lamp.renderer.material.shader.name);
		}
	}

	[Fact]
	public void ReachingTheClearRoomGivesATrophyByMovesAndSavesProgress() {
		using (Game g = Game.Stage()) {
			// Replays the key and door route. Reaching room 10 in two moves gives platinum, saved
			// as trophy 1 = 1.
			g.Do(Key, "wait 2", East, "wait 1.5", "tap 640 360", "wait 0.5", "click Slot0", East, "wait 0.5", East, "wait 1.5");
			Assert.Equal(new[] { 10, 2 }, new[] { Data.playerRoomId, PM.moveCount });
			Assert.True(UI.popup_clear.activeSelf && PM.trophy.activeSelf);
			Assert.StartsWith("trophy_platinum", PM.trophy.renderer.material.name);
			Assert.Equal("clear", Snd.bgm.clip.name);
			Assert.False(Touch.enabled);
			Assert.Equal(1, GameManager.Instance.LoadTrophy(1));
			g.Do("click Btn_StageMenu", "wait 1");
			Menu_StageButton[] b = Game.Find<Menu_Manager>().stageComp;
			// The stage menu shows stage 1 as platinum and leaves stage 2 empty.
			Assert.Equal("btn_stage_platinum", b[0].numPanel.renderer.material.mainTexture.name);
			Assert.Equal("btn_stage_empty", b[1].numPanel.renderer.material.mainTexture.name);
		}
	}

	[Fact]
	public void TurningSetsTheCompassTargetAndTheMinimapMarkerFollowsThePlayer() {
		using (Game g = Game.Stage()) {
			TweenRotation c = UI.tr_compass;
			// A 400 px drag to the left turns the camera to yaw 90 and points the compass tween at
			// -90. After the tween, the compass z reads 270, the same angle.
			g.Do("drag 900 360 500 360");
			Assert.Equal(new[] { 0f, -90f }, new[] { c.from.z, c.to.z });
			Assert.Equal(90f, Cam.transform.localEulerAngles.y);
			g.Do("wait 0.5");
			Assert.Equal(270f, c.transform.localEulerAngles.z, 1);
			g.Do("drag 500 360 900 360");
			Assert.Equal(new[] { -90f, 0f }, new[] { c.from.z, c.to.z });
			Transform marker = UI.naviParent.FindChild("player");
			At(28, -28, marker.localPosition);
			// Moving east to cell 9 (column 2, row 1) moves the marker to (56, -28).
			g.Do(East, "wait 1.5");
			At(56, -28, marker.localPosition);
		}
	}

	[Fact]
	public void TouchEffectsShowDustOnEmptySpaceTheRingOnObjectsAndTheItemEffect() {
		using (Game g = Game.Stage()) {
			g.Do("tap 1000 100");
			// The cursor goes to the tap point measured from the screen centre (640, 360). So
			// (1000, 100) gives (360, -260), and Key's (208, 504) gives (-432, 144).
			At(360, -260, UI.cusor_event.transform.localPosition);
			// An alpha strictly between 0.05 and 0.95 means the effect is fading at that moment.
			Assert.InRange(Alpha(UI.cuser_event_dust1), 0.05f, 0.95f);
			Assert.Equal(0f, Alpha(UI.cuser_event_img1) + Alpha(UI.cuser_event_img2));
			g.Do("wait 1", Key);
			At(-432, 144, UI.cusor_event.transform.localPosition);
			Assert.InRange(Alpha(UI.cuser_event_img2), 0.05f, 0.95f);
			Assert.Equal(0f, Alpha(UI.cuser_event_img1));
			g.Do("wait 2", "tap 208 216");
			Assert.InRange(Alpha(UI.cuser_event_img1), 0.05f, 0.95f);
		}
	}

	[Fact]
	public void TheVaseCloseUpMovesTheCameraAndTheCloseReturnsIt() {
		using (Game g = Game.Stage()) {
			Vector3 home = Cam.transform.position;
			g.Do("tap 856 504", "wait 0.6");
			Assert.Equal(PlayManager.Mode.DetailItem, PM.mode);
			Assert.True(UI.detailView_object.activeSelf);
			// The close-up moves the camera exactly to object 10's detailView_cameraPos, and
			// closing returns it to the saved position.
			Assert.Equal(Obj(10).detailView_cameraPos.position, Cam.transform.position);
			g.Do("click Btn_DetailViewObject_Close");
			Assert.Equal(PlayManager.Mode.Seach, PM.mode);
			Assert.False(UI.detailView_object.activeSelf);
			Assert.Equal(home, Cam.transform.position);
		}
	}

	[Fact]
	public void MapCubesStayAtTheGridEdgesAndInFixControlClearAndWallRooms() {
		using (Game g = Game.Stage()) {
			g.Do("tap 424 216", "wait 1.2");
			// The cases run in order on one map, each after the one before. The first eight are
			// blocked by the grid edges or by the room types named in the test, and the last two
			// show cubes that do move. Dragging room 36 left lands in cell 35, and dragging room 1
			// down lands in cell 7 (1 + 6).
			int[][] cases = {	// cell (= room id), dx, dy, cell after
				new[] { 1, 0, 1, 1 }, new[] { 1, -1, 0, 1 }, new[] { 36, 0, -1, 36 }, new[] { 36, 1, 0, 36 },
				new[] { 4, -1, 0, 4 }, new[] { 20, 0, 1, 20 }, new[] { 10, 0, -1, 10 }, new[] { 2, 1, 0, 2 },
				new[] { 36, -1, 0, 35 }, new[] { 1, 0, -1, 7 } };
			foreach (int[] c in cases) {
				g.Do(MapDrag(c[0], c[1], c[2]));
				Assert.True(Data.roomPos[c[3]] == c[0], "room " + c[0] + " should be in cell " + c[3]);
			}
		}
	}

	[Fact]
	public void TrophyGradesChangeOnePastEachMoveLimit() {
		using (Game g = Game.Stage()) {
			int[] limits = Data.trophyInfo;
			for (int k = 0; k < 3; k++)
				for (int over = 0; over < 2; over++) {
					// The saved trophy is reset before each clear so that each LoadTrophy reads
					// that run's grade.
					CryptoPlayerPrefs.SetInt("Trophy1", 0);
					PM.moveCount = limits[k] + over;
					PM.StatgeClear();
					// At exactly limits[k] moves the grade is k + 1, and one move more gives k +
					// 2. For k = 0 that is 1 at the limit and 2 one over.
					Assert.Equal(k + 1 + over, GameManager.Instance.LoadTrophy(1));
				}
		}
	}

	/// <summary>
	/// Returns the characters after the first one, up to the first '&gt;' in the enumerator's
	/// runtime type name. A name of the form &lt;X&gt;… yields X.
	/// </summary>
	static string Kind(IEnumerator e) {
		string n = e.GetType().Name;
		return n.Substring(1, n.IndexOf('>') - 1);
	}

	[Fact]
	public void EventRowsOfUnknownKindsAndOtherEffectsAreDroppedAndStartTakesOnlyStateAndDialog() {
		using (Game g = Game.Stage()) {
			// Each row is a kind followed by two arguments. SetEvent keeps 11 of the 13 rows,
			// dropping the flash effect and the bogus kind; EventCollier is checked as spelled.
			// SetStartEvent keeps only the state and dialog rows.
			string[][] rows = {
				new[] { "animation", "drawer_open", "" }, new[] { "state", "1", "st1done" }, new[] { "puzzle", "dial", "L1" },
				new[] { "getItem", "1", "" }, new[] { "dialog", "1", "" }, new[] { "active", "0", "" }, new[] { "active_other", "5", "1" },
				new[] { "gameover", "", "" }, new[] { "collider", "0", "" }, new[] { "sfx", "click", "" },
				new[] { "effect", "shake", "0.5" }, new[] { "effect", "flash", "1" }, new[] { "bogus", "", "" } };
			Data.myEventList.Clear();
			Data.myEventList.AddRange(rows);
			PlayEvent ev = Game.Find<PlayEvent>();
			Assert.Equal(new[] { "EventAnimation", "EventStateChange", "EventPuzzle", "EventGetItem", "EventDialog", "EventActive",
				"EventActive_Other", "EventGameOver", "EventCollier", "EventSfx", "EventEffect_Shake" },
				ev.SetEvent(Data.allObjects[1]).ConvertAll(Kind));
			Assert.Equal(new[] { "EventStateChange", "EventDialog" }, ev.SetStartEvent().ConvertAll(Kind));
		}
	}

	[Fact]
	public void AWrongItemDoesNothingAndAUsedItemShiftsTheOthersLeft() {
		using (Game g = Game.Stage()) {
			g.Do(Note, "wait 1", "tap 640 360", "wait 1", Key, "wait 2");
			Assert.Equal(new[] { "coin", "doorKeyRed" }, new[] { Slot(0), Slot(1) });
			// A wrong item leaves puzzle 0 closed and keeps both the selection and the slots as
			// they were.
			g.Do("click Slot1", Safe, "wait 0.5");
			Assert.False(Puzzle(0).activeSelf);
			Assert.Equal("doorKeyRed", PM.inven_selectItemName);
			Assert.Equal(new[] { "coin", "doorKeyRed" }, new[] { Slot(0), Slot(1) });
			// Using the coin from slot 0 moves doorKeyRed left into slot 0.
			g.Do("click Slot0", Safe, "wait 0.5");
			Assert.True(Puzzle(0).activeSelf);
			Assert.Equal(new[] { "doorKeyRed", "" }, new[] { Slot(0), Slot(1) });
		}
	}
}

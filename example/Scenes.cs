// The host's part: each level built in code as its Unity scene would hold it (objects, names, tags,
// components, public fields, references), prefabs as assets. No game behaviour here.
using System.Reflection;
using UnityEngine;

public static class Scenes {

	/// <summary>
	/// Each name here is what Host.LoadLevel and the "load" command accept. The stage level is
	/// registered as "SceneEditor" and built by Stage, and Program starts from "Title". Loading and
	/// PuzzleMemory get their own small builders.
	/// </summary>
	public static void Register() {
		Host.RegisterLevel("Title", TitleLevel);
		Host.RegisterLevel("Menu", Menu);
		Host.RegisterLevel("Loading", LoadingLevel);
		Host.RegisterLevel("SceneEditor", Stage);
		Host.RegisterLevel("PuzzleMemory", Memory);
	}

	// UI roots sit far from the 3D world so the main camera's rays never reach them.
	public static readonly Vector3 UiPos = new Vector3(1000, 0, 0);
	// Stage: rooms 20 units apart, the camera 10 in front of a room, 5 units of half height.
	public const float RoomSize = 20, CamZ = -10, CamSize = 5;

	/// <summary>
	/// Cells are numbered from 1 in rows of six: the column is (cell-1)%6 and the row is
	/// (cell-1)/6, and each row goes down in y. For example, cell 8 gives column 1 and row 1, so
	/// (20,-20,0); cell 9 gives (40,-20,0); cell 36 gives (100,-100,0). Cell 0 falls outside the
	/// grid at (-20,0,0), because C# keeps the sign of the remainder.
	/// </summary>
	public static Vector3 RoomPos(int cell) {
		return new Vector3(((cell - 1) % 6) * RoomSize, -((cell - 1) / 6) * RoomSize, 0);
	}

	// Manager_Game belongs to the boot scene, Title: made once, kept across levels. The menu makes
	// it too when it is loaded first.
	static void ManagerGame() {
		// The name lookup keeps a second Manager_Game from being built if one with that name can
		// already be found when Title or Menu is built again.
		if (GameObject.Find("Manager_Game") == null) {
			GameObject gm = Obj("Manager_Game");
			gm.AddComponent<GameManager>();
			gm.AddComponent<Text_Localize>();
		}
	}

	// ================================================================ Title
	static void TitleLevel() {
		ManagerGame();
		// On the 720-pixel-high screen, a half height of 0.6 gives 360/0.6 = 600 px a unit. The
		// 0.6-unit cube at the origin therefore covers 360 px at the screen centre, (640,360).
		MainCamera(0, 0, -10, 0.6f);
		Sound();
		Camera uiCam;
		// A 720-high root maps one virtual pixel to one screen pixel on the 1280x720 screen, so a
		// widget at (x,y) shows at screen (640+x, 360+y).
		Transform ui = Root(720, out uiCam).transform;
		Title title = Obj("Title").AddComponent<Title>();
		title.cube = Solid("cube", null, 0, 0, 0);
		Box(title.cube, 0.6f, 0.6f, 0.6f);
		// The touch prompt starts empty; at y -250 it sits at screen y 110.
		title.lbl_touch = Label("Label", ui, "", 0, -250);
	}

	// ================================================================ Menu
	static void Menu() {
		ManagerGame();
		MainCamera(0, 0, -10, 0.6f);	// 600 px a unit: only the centred chapter of the strip (1.5 apart) shows
		Sound();
		Camera uiCam;
		Transform ui = Root(720, out uiCam).transform;

		// The manager object is named "Manage_Menu", and every popup and button below sends its
		// clicks to this component.
		Menu_Manager menu = Obj("Manage_Menu").AddComponent<Menu_Manager>();

		// chapter cube prefab: the collider on the root, which Menu_Manager renames "1".."4"
		GameObject chap = Host.Prefab("ChapterButton");
		Box(chap, 0.6f, 0.6f, 0.6f);
		Menu_ChapterButton cb = chap.AddComponent<Menu_ChapterButton>();
		cb.cube = Solid("cube", chap.transform, 0, 0, 0);
		Anim(cb.cube, "cube_idle");
		// Only the locked branch starts active; chapterActive is switched off here, so each
		// instance begins with its lock visible.
		cb.chapterActive = Off(Obj("chapterActive", chap.transform));
		cb.chapterLock = Obj("chapterLock", chap.transform);
		cb.lockObj = Solid("lock", cb.chapterLock.transform, 0, 0, -0.4f);
		Anim(cb.lockObj, "lock_shake");
		cb.effect_select = Obj("effect_select", chap.transform).AddComponent<ParticleSystem>();
		menu.chapterBtn = chap;

		// stage buttons: nearer the camera than the strip (which comes forward to z -2.45)
		GameObject stages = Off(Obj("stageBtn", null, 0, -3.5f, -4));
		menu.stageBtn = stages;
		menu.stageComp = new Menu_StageButton[6];
		for (int i = 0; i < 6; i++) {
			// Buttons are named "1" to "6" in two rows of three, 0.4 units apart. For example, i=4
			// is named "5" and sits at local (0,-0.2), in the middle of the lower row.
			GameObject b = Obj((i + 1).ToString(), stages.transform, -0.4f + (i % 3) * 0.4f, i < 3 ? 0.2f : -0.2f);
			Box(b, 0.3f, 0.3f, 0.3f);
			Menu_StageButton sb = b.AddComponent<Menu_StageButton>();
			sb.cube = Solid("cube", b.transform, 0, 0, 0);
			sb.numPanel = Solid("numPanel", b.transform, 0, 0, -0.2f);
			menu.stageComp[i] = sb;
		}

		// The back button starts inactive, and its text label is a child, so it inherits that
		// state.
		menu.stageBackBtn = Off(Button("Btn_StageBack", ui, menu, "Btn_StageBack", -560, 300));
		Label("Label", menu.stageBackBtn.transform, "Back");

		// options
		menu.sp_bgm = Sprite("Btn_Bgm", ui, "btn_bgm_on", 420, 300);
		// Sprites get click handlers through the same UIButton wiring as buttons, so "click
		// Btn_Bgm" reaches Menu_Manager.Btn_Bgm.
		Click(menu.sp_bgm.gameObject, menu, "Btn_Bgm");
		menu.sp_sfx = Sprite("Btn_Sfx", ui, "btn_sfx_on", 520, 300);
		Click(menu.sp_sfx.gameObject, menu, "Btn_Sfx");
		menu.lbl_language = Label("Label", Button("Btn_Language", ui, menu, "Btn_Language", 420, -300).transform, "");
		menu.lbl_infomation = Label("Label", Button("Btn_Info", ui, menu, "Btn_Infomation", 540, -300).transform, "");

		// page dots
		Obj("ChapterPoint", ui, 0, -250);
		// The page-dot prefabs are stored for the manager; the ChapterPoint object above is placed
		// but not kept in any field.
		menu.point = Host.Prefab("point");
		menu.point.AddComponent<UISprite>().spriteName = "page_point";
		menu.pointActive = Host.Prefab("pointActive");
		menu.pointActive.AddComponent<UISprite>().spriteName = "page_point_active";

		// popups, all closed
		GameObject unlock = Off(Obj("popup_unlock", ui));
		Menu_PopupCtrl pc = unlock.AddComponent<Menu_PopupCtrl>();
		Transform up = PopupBox(unlock.transform);
		pc.popupText = Label("text", up, "", 0, 60);
		pc.lbl_yes = Label("Label", Button("Btn_Unlock", up, menu, "Btn_Unlock_Chapter", -100, -80).transform, "YES");
		// NO goes to the shared Btn_Popup_Close handler, and YES to Btn_Unlock_Chapter.
		Label("Label", Button("Btn_Close_Unlock", up, menu, "Btn_Popup_Close", 100, -80).transform, "NO");
		menu.popup_unlock = unlock;

		GameObject lang = Off(Obj("popup_language", ui));
		Menu_PopupLang pl = lang.AddComponent<Menu_PopupLang>();
		// The order of this array fixes both the button layout and each button's handler name on
		// Menu_PopupLang.
		string[] langs = { "English", "Korean", "Japanese", "German", "Chinese", "French", "Spanish", "Portuguese", "Indonesian", "Arabic" };
		pl.langs = new UILabel[langs.Length];
		for (int i = 0; i < langs.Length; i++) {
			// There are two columns of five: x is -150 for the first five and 150 for the rest,
			// and y is 200-(i%5)*80. For example, "Spanish" (i=7) sits at (150,40). Each button is
			// named after its language and calls the method with that name.
			pl.langs[i] = Button(langs[i], lang.transform, pl, langs[i], i < 5 ? -150 : 150, 200 - (i % 5) * 80).AddComponent<UILabel>();
			pl.langs[i].text = langs[i];
		}
		Button("Btn_Close_Language", lang.transform, menu, "Btn_PopUp_Language_Close", 0, -250);
		menu.popup_language = lang;

		GameObject info = Off(Obj("popup_info", ui));
		Label("Label", Button("Btn_About", info.transform, menu, "Btn_About", 0, 80).transform, "About");
		Label("Label", Button("Btn_MoreGames", info.transform, menu, "Btn_MoreGames", 0, 0).transform, "More Games");
		Button("Btn_Close_Info", info.transform, menu, "Btn_PopUp_Info_Close", 0, -120);
		menu.popup_info = info;

		GameObject coming = Off(Obj("popup_comming", ui));
		Transform cp = PopupBox(coming.transform);
		Label("text", cp, "Coming soon", 0, 60);
		Button("Btn_Close_Comming", cp, menu, "Popup_CommingSoon_Close", 0, -80);
		menu.popup_comming = coming;

		// The billing object gets only its processor component and is kept by the menu manager.
		menu.MIBilling = Obj("MIBilling");
		menu.MIBilling.AddComponent<MiSDKProcessor>();

		// the fade overlay, in front of everything
		FadeCameraManager fade = Obj("FadeCamera", ui).AddComponent<FadeCameraManager>();
		fade.fadeSprite = Sprite("fade", fade.transform, "fade_black", 0, 0);
		fade.fadeSprite.depth = 100;
	}

	// ================================================================ Loading
	static void LoadingLevel() {
		// The loading level builds no camera, UI root, sound manager or Manager_Game, only the
		// Loading component and its text.
		GameObject go = Obj("Loading");
		go.AddComponent<Loading>();
		Label("Label", go.transform, "Loading...");
	}

	// ================================================================ Stage
	static void Stage() {
		PlayData data = Obj("PlayData").AddComponent<PlayData>();
		PlayManager play = Obj("PlayManager").AddComponent<PlayManager>();
		PlayEvent ev = Obj("PlayEvent").AddComponent<PlayEvent>();
		Sound();

		// rooms: a child per room id, where the room is (the stage's rooms)
		Transform rooms = Obj("rooms").transform;
		// Only these nine cells get a room object, each named by its id. Rooms 8, 9 and 10 are
		// neighbours in the second row at x 20, 40 and 60.
		foreach (int id in new int[] { 1, 2, 4, 8, 9, 10, 20, 27, 36 })
			Obj(id.ToString(), rooms).transform.localPosition = RoomPos(id);
		// These lookups depend on the room names being the id strings set just above.
		Transform r8 = rooms.FindChild("8"), r9 = rooms.FindChild("9"), r10 = rooms.FindChild("10");

		// main camera on the start room (8); its trigger box hides doors that come close
		Vector3 start = RoomPos(8);
		// The camera starts 10 units in front of room 8, at (20,-20,-10). With a half height of 5
		// it shows 360/5 = 72 px a unit.
		GameObject cam = MainCamera(start.x, start.y, CamZ, CamSize);
		TouchCtrl touch = cam.AddComponent<TouchCtrl>();
		// TouchCtrl is added disabled and is handed to ObjectSetCollider, so some script must
		// enable it before taps on the world take effect.
		touch.enabled = false;
		CameraEffect effect = cam.AddComponent<CameraEffect>();
		ObjectSetCollider osc = cam.AddComponent<ObjectSetCollider>();
		osc.touchCtrl = touch;
		// The trigger is centred on the camera, so it spans x ±8, y ±5 and z from -13 to -7. Doors
		// at z 4 stay outside it, while objects at z -8 or -12 in the current room fall inside.
		Box(cam, 16, 10, 6).isTrigger = true;

		// level objects (ids of stage_1.txt); x,y in room units, 72 px a unit from the screen centre
		GameObject[] all = new GameObject[13];
		// Room 8's centre is where the camera points, so at 72 px a unit the drawer at (-6,2)
		// appears at screen (640-432, 360+144) = (208,504).
		all[1] = Level(r8, "drawer", "1", "item", "s1", -6, 2);
		all[2] = Level(r8, "note", "2", "item", "s2", -3, 2);
		all[3] = Level(r8, "safe", "3", "", "s0", 0, 2);
		all[10] = Level(r8, "vase", "10", "detail", "s10", 3, 2);
		all[8] = Level(r8, "trap", "8", "", "s8", -6, -2);
		all[9] = Level(r8, "mapPanel", "9", "control", "s9", -3, -2);
		// A false touch flag also sets state_option to "none" instead of "touch".
		all[11] = Level(r8, "pillar", "11", "", "s11", 0, -2, false);
		all[4] = Level(r9, "dialbox", "4", "", "s4", -3, 2);
		// The picture starts inactive, so neither it nor its child collider shows until something
		// activates it.
		all[5] = Level(r9, "picture", "5", "", "s5", 0, 2, true, false);
		all[6] = Level(r9, "shelf", "6", "", "s6", 3, 2);
		all[7] = Level(r9, "target", "7", "", "s7", 0, -2);
		// a lamp hanging in front, inside the camera trigger: faded out while the camera is in room 9
		GameObject lamp = Level(r9, "lamp", "13", "", "s13", 5.5f, 3.5f, false);
		// The position is set again after Level: that helper always places objects at z 2, and the
		// lamp must sit at z -8. Its world x of 45.5 lies within the camera trigger's 32..48 only
		// while the camera is at room 9 (x 40).
		lamp.transform.localPosition = new Vector3(5.5f, 3.5f, -8);
		lamp.GetComponent<SetObject>().isCameraHide = true;
		// The Animation on the drawer's tap target has no clips.
		all[1].GetComponent<SetObject>().obj.AddComponent<Animation>();
		SetObject vase = all[10].GetComponent<SetObject>();
		// The vase's close-up aims at its own tap child, with the camera point 8 units in front of
		// the vase.
		vase.detailView_targetPos = vase.obj.transform;
		vase.detailView_cameraPos = Obj("cameraPos", all[10].transform, 0, 0, -8).transform;
		// the tutorial: an invisible marker and, behind the camera, a trigger box tagged Tutorial
		GameObject tut = Obj("tutorial", r9, 0, 0, -12);
		SetObject ts = tut.AddComponent<SetObject>();
		ts.id = "12"; ts.type = ""; ts.state_num = "s12"; ts.state_option = "touch"; ts.isTouch = true; ts.isActive = true;
		ts.obj = Obj("obj", tut.transform);
		GameObject trig = Obj("trigger", tut.transform);
		trig.tag = "Tutorial";
		Box(trig, 1, 1, 1);
		all[12] = tut;
		data.allObjects = all;

		// doors: on the back wall (z 4), except room 9's west door, inside the camera trigger (z -8)
		Door(r8, "DoorEast", 7, 0, 4);
		Door(r9, "DoorWest", -7, 0, -8);
		Door(r9, "DoorEast", 7, 0, 4);
		Door(r10, "DoorWest", -7, 0, 4);

		// a portrait whose eyes look about, and a hint label that goes after a few seconds
		Props_Ani_Frame eyes = Solid("portrait", r8, 6, 3, 4).AddComponent<Props_Ani_Frame>();
		eyes.eyeRight = new Texture2D("eye_right"); eyes.eyeLeft = new Texture2D("eye_left"); eyes.eyeClose = new Texture2D("eye_close");

		// close-up camera with the trophy and the item holder, away from the rooms
		GameObject custom = Obj("customCamera", null, -50, 50, 0);
		GameObject orbitCam = Obj("Camera", custom.transform);
		orbitCam.AddComponent<Camera>();
		CameraOrbit orbit = orbitCam.AddComponent<CameraOrbit>();
		orbit.enabled = false;
		Transform detailItem = Obj("detailItem", custom.transform, 0, 0, 3).transform;
		orbit.target = detailItem;
		GameObject trophy = Off(Solid("trophy", custom.transform, 0, 0, 3));
		// The rig is switched off only after its children exist. The trophy is also off on its
		// own, so turning the rig on does not show it.
		Off(custom);

		// ---- UI
		Camera guiCam;
		// The GUI camera is handed to the map control and to the dial, piece and order puzzles,
		// which need it to turn touches into UI positions.
		UIRoot root = Root(720, out guiCam);
		Transform ui = root.transform;
		GameObject uiObj = Obj("UI_Manager", ui);
		UI_Manager um = uiObj.AddComponent<UI_Manager>();
		UI_MapCtrl mc = uiObj.AddComponent<UI_MapCtrl>();
		// The UI manager is given the main camera's GameObject, not its Camera component.
		um.uiRoot = root; um.playManager = play; um.data = data; um.mainCamera = cam;
		um.sfx_start = Clip("sfx_start");

		// top bar, minimap, compass
		Button("Btn_Pause", ui, um, "Btn_Pause", 580, 310);
		GameObject detailBtn = Button("Btn_ItemDetailView", ui, um, "Btn_ItemDetailView", -580, -310);
		detailBtn.AddComponent<UISprite>().spriteName = "btn_detail";
		// Both fields point to the same UIButton.
		um.itemDetailBtn = um.buttonDetail = detailBtn.GetComponent<UIButton>();
		um.naviParent = Obj("navi", ui, 380, 320).transform;
		um.pf_naviCube = Host.Prefab("naviCube");
		um.pf_naviCube.AddComponent<UISprite>().spriteName = "sp_naviCube";
		um.pf_naviPlayer = Host.Prefab("naviPlayer");
		um.pf_naviPlayer.AddComponent<UISprite>().spriteName = "sp_naviPlayer";
		// The compass rotation tween is disabled and lasts 0.3 s.
		um.tr_compass = Tween<TweenRotation>(Sprite("compass", ui, "sp_compass", 580, -300).gameObject, 0.3f);

		Label("hint", ui, "Drag left or right to turn", 0, -250).gameObject.AddComponent<ObjectSetActive>().activeTime = 5;

		// touch effects
		um.cusor_event = Obj("cusor_event", ui);
		// The three touch effects start at alpha 0 but stay active, each with a disabled 0.5 s
		// fade from 1 to 0. Alongside the fade, the ring scales from half size, the item mark
		// turns to -180°, and the dust scales and rises 30 px.
		GameObject img1 = Hidden(Sprite("cuser_event_img1", um.cusor_event.transform, "sp_touch_ring", 0, 0));
		Fade(img1, 0.5f);
		Tween<TweenScale>(img1, 0.5f).from = new Vector3(0.5f, 0.5f, 1);
		GameObject img2 = Hidden(Sprite("cuser_event_img2", um.cusor_event.transform, "sp_touch_item", 0, 0));
		Fade(img2, 0.5f);
		Tween<TweenRotation>(img2, 0.5f).to = new Vector3(0, 0, -180);
		GameObject dust = Hidden(Sprite("cuser_event_dust1", um.cusor_event.transform, "sp_touch_dust", 0, 0));
		Fade(dust, 0.5f);
		Tween<TweenScale>(dust, 0.5f).from = new Vector3(0.5f, 0.5f, 1);
		Tween<TweenPosition>(dust, 0.5f).to = new Vector3(0, 30, 0);
		um.cuser_event_img1 = img1; um.cuser_event_img2 = img2; um.cuser_event_dust1 = dust;

		// inventory
		UI_ItemManger items = Obj("ItemManager", ui, -580, 0).AddComponent<UI_ItemManger>();
		items.playManager = play; items.uiManager = um;
		items.slots = new UISprite[6];
		for (int i = 0; i < 6; i++) {
			items.slots[i] = Sprite("Slot" + i, items.transform, "", 0, 250 - i * 100);
			Click(items.slots[i].gameObject, items, "Btn_Slot" + i);
		}
		um.itemManager = items;

		// dialog
		GameObject dlg = Off(Obj("Dialog", ui, 0, -250));
		DialogCtrl dc = dlg.AddComponent<DialogCtrl>();
		dc.data = data;
		dc.label = Label("label", dlg.transform, "");
		um.dialog = dlg;

		// popups: a shared backdrop and the named ones
		um.popup = Off(Obj("popup", ui));
		um.popup.AddComponent<UIWidget>();
		Tween<TweenAlpha>(um.popup, 0.5f);
		um.popup_start = Off(Obj("popup_start", ui));
		um.label_chapter = Label("label_chapter", um.popup_start.transform, "", 0, 40);
		um.label_stage = Label("label_stage", um.popup_start.transform, "", 0, -40);

		Text_Pause tp = um.popup.AddComponent<Text_Pause>();	// fills the pause, clear and failed labels
		// All three popups start inactive, so only one set of their buttons is active at a time.
		GameObject pause = Off(Obj("popup_pause", ui));
		tp.lbl_resume = Label("Label", Button("Btn_Resume", pause.transform, um, "Btn_Resume", 0, 120).transform, "Resume");
		tp.lbl_retry = Label("Label", Button("Btn_Retry", pause.transform, um, "Btn_Retry", 0, 40).transform, "Retry");
		tp.lbl_mainMenu = Label("Label", Button("Btn_MainMenu", pause.transform, um, "Btn_MainMenu", 0, -40).transform, "Main menu");
		um.sp_bgm = Sprite("Btn_Bgm", pause.transform, "sp_btn_bgm_on", -60, -140);
		Click(um.sp_bgm.gameObject, um, "Btn_Bgm");
		um.sp_sfx = Sprite("Btn_Sfx", pause.transform, "sp_btn_sfx_on", 60, -140);
		Click(um.sp_sfx.gameObject, um, "Btn_Sfx");
		um.popup_pause = pause;

		um.popup_clear = Off(Obj("popup_clear", ui));
		Label("title", um.popup_clear.transform, "STAGE CLEAR", 0, 120);
		// Stage Menu uses the same Btn_MainMenu handler as the Main menu buttons; only the object
		// name differs.
		tp.lbl_stageMenu = Label("Label", Button("Btn_StageMenu", um.popup_clear.transform, um, "Btn_MainMenu", 0, -80).transform, "Stage Menu");
		um.popup_failed = Off(Obj("popup_failed", ui));
		Label("title", um.popup_failed.transform, "FAILED", 0, 120);
		// Btn_Retry and Btn_MainMenu exist in both the pause and failed popups. A click by name
		// reaches whichever one is active, or the first in scene order if both are.
		tp.lbl_retry2 = Label("Label", Button("Btn_Retry", um.popup_failed.transform, um, "Btn_Retry", 0, 0).transform, "Retry");
		tp.lbl_mainMenu2 = Label("Label", Button("Btn_MainMenu", um.popup_failed.transform, um, "Btn_MainMenu", 0, -80).transform, "Main menu");

		// close-ups
		um.detailView_object = Off(Obj("detailView_object", ui));
		um.detailView_object.AddComponent<UIWidget>();
		Tween<TweenAlpha>(um.detailView_object, 0.5f).from = 0;
		Button("Btn_DetailViewObject_Close", um.detailView_object.transform, um, "Btn_DetailViewObject_Close", 580, 310);
		um.detailView_item = Off(Obj("detailView_item", ui));
		Button("Btn_DetailViewItem_Close", um.detailView_item.transform, um, "Btn_DetailViewItem_Close", 580, 310);
		// The camera effect gets two inactive full-screen overlay sprites: index 0 is the detail
		// overlay and index 1 the failed overlay.
		effect.overlays = new GameObject[] {
			Off(Sprite("overlay_detail", ui, "sp_overlay_detail", 0, 0).gameObject),
			Off(Sprite("overlay_failed", ui, "sp_overlay_failed", 0, 0).gameObject) };

		// map control: room cubes under the GUI camera (cell 8 at screen 520,480; 80 px a cell)
		GameObject map = Off(Obj("mapControl", ui));
		map.AddComponent<UIWidget>();
		Tween<TweenAlpha>(map, 0.5f);
		um.mapControl = mc.mapControl = map;
		mc.data = data; mc.uiManager = um; mc.guiCamera = guiCam;
		mc.playMapParent = Obj("playMap", map.transform).transform;
		mc.prefabMapPlayer = Host.Prefab("MapPlayer");
		mc.prefabMapPlayer.AddComponent<UISprite>().spriteName = "sp_mapPlayer";
		Button("Btn_CloseMapControl", map.transform, mc, "Btn_CloseMapControl", 580, 310);
		GameObject mcube = Host.Prefab("MapCube");
		// Map cubes are tagged "MapCube", and their 70x70 collider is in local units of the cube,
		// which are virtual pixels once the cube sits under the UI root.
		mcube.tag = "MapCube";
		Box(mcube, 70, 70, 10);
		UI_MapCube u = mcube.AddComponent<UI_MapCube>();
		u.sp_Room = Sprite("room", mcube.transform, "", 0, 0);
		u.sp_DoorNorth = Sprite("doorNorth", mcube.transform, "", 0, 30);
		u.sp_doorSouth = Sprite("doorSouth", mcube.transform, "", 0, -30);
		u.sp_doorEast = Sprite("doorEast", mcube.transform, "", 30, 0);
		u.sp_doorWest = Sprite("doorWest", mcube.transform, "", -30, 0);
		u.sp_key = Sprite("key", mcube.transform, "", 0, 0);
		u.spClick = Sprite("click", mcube.transform, "sp_mapCube_click", 0, 0);
		// The click highlight starts invisible and has its own disabled 0.3 s fade from 1 to 0.
		u.spClick.alpha = 0;
		Fade(u.spClick.gameObject, 0.3f);
		u.tweenPosition = Tween<TweenPosition>(mcube, 0.3f);
		mc.prefabMapCube = mcube;

		// ---- puzzles
		Puzzle_Ctrl pc = Obj("Manager_Puzzle", ui).AddComponent<Puzzle_Ctrl>();
		Transform pt = pc.transform;
		pc.default_UI = Off(Obj("default_UI", pt));
		Button("Btn_PuzzleClose", pc.default_UI.transform, pc, "Btn_PuzleClose", 580, 310);
		pc.clear = Off(Sprite("clear", pt, "puzzle_clear", 0, 0).gameObject);
		Tween<TweenScale>(pc.clear, 0.5f).from = new Vector3(0.5f, 0.5f, 1);
		// The indices are fixed: 0 is the keypad, 1 the dial, 2 the sliding picture, 3 the order
		// blocks and 4 the arrows.
		pc.puzzles = new GameObject[5];

		// keypad: Key0..Key9, KeySharp, KeyStar
		GameObject lk = pc.puzzles[0] = Off(Obj("Puzzle_Locker1", pt));
		Puzzle_Locker1 l = lk.AddComponent<Puzzle_Locker1>();
		l.puzzleCtrl = pc;
		l.displayNum = new UISprite[5];
		for (int i = 0; i < 5; i++)
			l.displayNum[i] = Sprite("num" + i, lk.transform, "puzzle_locker1_input_empty", -250 + i * 100, 250);
		// The five display slots sit 100 px apart from x -250 to 150. The first is switched off,
		// so the cursor at -150 starts over the second slot.
		Off(l.displayNum[0].gameObject);
		l.displayCusor = Sprite("cursor", lk.transform, "puzzle_locker1_cursor", -150, 250).gameObject;
		l.message = Off(Sprite("message", lk.transform, "", 0, 160).gameObject);
		Tween<TweenAlpha>(l.message, 0.5f).from = 0;
		string[] keys = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "Sharp", "Star" };
		l.ta_keys = new TweenAlpha[12];
		for (int i = 0; i < 12; i++) {
			// The keys form a 3-wide grid: x is -100+(i%3)*100 and y is 80-(i/3)*90. For example,
			// Sharp (i=10) sits at (0,-190). Each key calls OnClick_btn followed by its name, and
			// ta_keys follows the same order as the keys array.
			GameObject k = Sprite("Key" + keys[i], lk.transform, "puzzle_locker1_key_" + keys[i], -100 + (i % 3) * 100, 80 - (i / 3) * 90).gameObject;
			Click(k, l, "OnClick_btn" + keys[i]);
			l.ta_keys[i] = Tween<TweenAlpha>(k, 0.2f);
			l.ta_keys[i].from = 0.5f;
		}

		// dial at the screen centre
		GameObject dl = pc.puzzles[1] = Off(Obj("Puzzle_Dial", pt));
		Puzzle_Dial d = dl.AddComponent<Puzzle_Dial>();
		d.puzzleCtrl = pc; d.nguiCamera = guiCam;
		d.DialKey = Label("DialKey", dl.transform, "", 0, 300);
		d.dialSprite = Sprite("dial", dl.transform, "puzzle_dial", 0, 0).gameObject;
		// Hidden returns the sprite's GameObject, so Fade can add the tween to it. The field then
		// holds the TweenAlpha itself, a one-second fade from 1 to 0.
		d.successSprite = Fade(Hidden(Sprite("success", dl.transform, "puzzle_dial_success", 0, 200)), 1);
		d.failSprite = Fade(Hidden(Sprite("fail", dl.transform, "puzzle_dial_fail", 0, 200)), 1);
		d.clearSprite = Fade(Hidden(Sprite("dial_clear", dl.transform, "puzzle_dial_clear", 0, 200)), 1);

		// sliding picture: 384 px board, top-left at screen (448,672)
		GameObject pp = pc.puzzles[2] = Off(Obj("Puzzle_Piece", pt));
		PuzzlePieceManager ppm = pp.AddComponent<PuzzlePieceManager>();
		ppm.puzzleCtrl = pc; ppm.uiCamera = guiCam;
		// The sliding picture's texture is created in code at 384x384 and named so that Look's
		// texture report can identify it.
		ppm.tex = new Texture2D(384, 384);
		ppm.tex.name = "puzzle_piece_picture";
		ppm.objPiece = Host.Prefab("Piece");
		ppm.objPiece.AddComponent<UITexture>();
		ppm.objPiece.AddComponent<BoxCollider2D>();
		// Each piece carries a 2D collider and a number label offset to (64,-64) from its origin.
		ppm.objPiece.AddComponent<PuzzlePiece>().uilabel = Label("num", ppm.objPiece.transform, "", 64, -64);

		// order blocks: three 200 px blocks at screen x 240, 640, 1040, y 360
		GameObject po = pc.puzzles[3] = Off(Obj("Puzzle_Order", pt));
		// Both the block and beam prefabs are tagged PuzzleIntance, the tag the existing comment
		// ties to removal.
		PuzzleShiftManager psm = po.AddComponent<PuzzleShiftManager>();
		psm.puzzleCtrl = pc; psm.uiCamera = guiCam;
		psm.objShift = Host.Prefab("Shift");
		psm.objShift.tag = "PuzzleIntance";	// removed when the puzzle closes or clears
		UI2DSprite ss = psm.objShift.AddComponent<UI2DSprite>();
		ss.width = ss.height = 200;
		psm.objShift.AddComponent<BoxCollider2D>().size = new Vector2(200, 200);
		PuzzleShift shift = psm.objShift.AddComponent<PuzzleShift>();
		shift.selectStrite = Sprite("select", psm.objShift.transform, "puzzle_order_select", 0, 0);
		shift.selectStrite.width = shift.selectStrite.height = 200;
		// The selection frame matches the 200 px block size and starts disabled.
		shift.selectStrite.enabled = false;
		psm.objBottomBeam = Host.Prefab("BottomBeam");
		psm.objBottomBeam.tag = "PuzzleIntance";
		psm.objBottomBeam.AddComponent<UISprite>().spriteName = "puzzle_order_beam";

		// arrows: its UI and a 3D rig near the world origin (targets fly to world x -2..1, y 6)
		GameObject arrow = pc.puzzles[4] = Off(Obj("Puzzle_Arrow"));
		GameObject aui = Obj("PuzzleArrowUI", arrow.transform);
		aui.tag = "PuzzleArrowUI";
		Off(Label("massage", aui.transform, "", 0, 100).gameObject);
		Label("score", aui.transform, "", 0, 300);
		Obj("life", aui.transform, 580, 300);
		Button("Btn_PuzzleClose", aui.transform, pc, "Btn_PuzleClose", 580, 310);
		GameObject rig = Obj("ArrowRig", arrow.transform, 0, 0, -8);
		// The rig is tilted 30° about x. Since ArrowCamera is neither the main camera nor under a
		// UIRoot, Look's tap list leaves out what it shows.
		rig.transform.localEulerAngles = new Vector3(30, 0, 0);
		Obj("ArrowCamera", rig.transform, 0, 1.5f, -2).AddComponent<Camera>().orthographicSize = 5;	// shows the targets
		GameObject am = Off(Obj("PuzzleArrow", rig.transform));
		Puzzle_Arrow_manager apm = am.AddComponent<Puzzle_Arrow_manager>();
		// The crosshair sits at rig depth 7.8, in front of the backdrop at 9.5, whose 8x8 box
		// catches rays aimed through the crosshair.
		apm.crossObject = Obj("cross", am.transform, 0, 0, 7.8f);
		apm.crossObject.AddComponent<Renderer>();
		apm.firePos = Obj("firePos", am.transform, 0, -0.5f, 3).transform;
		Box(Solid("backdrop", am.transform, 0, 1.5f, 9.5f), 8, 8, 0.2f);	// the crosshair's ray must hit it
		apm.arrowObject = Host.Prefab("Arrow");
		apm.arrowObject.AddComponent<Renderer>();
		// The arrow detects hits through a 0.2-radius trigger sphere rather than a solid collider.
		SphereCollider sc = apm.arrowObject.AddComponent<SphereCollider>();
		sc.radius = 0.2f; sc.isTrigger = true;
		Puzzle_Arrow_bullet bullet = apm.arrowObject.AddComponent<Puzzle_Arrow_bullet>();
		bullet.explosion_blue = Obj("explosion_blue", apm.arrowObject.transform).AddComponent<ParticleSystem>();
		bullet.explosion_red = Obj("explosion_red", apm.arrowObject.transform).AddComponent<ParticleSystem>();
		// Both targets use the same layout and differ only in name and tag.
		apm.target_blue = Target("Target_blue", "PuzzleArrowTarget_blue");
		apm.target_red = Target("Target_red", "PuzzleArrowTarget_red");
		apm.ui_life = Host.Prefab("life");
		apm.ui_life.AddComponent<UISprite>().spriteName = "puzzle_arrow_life";
		pc.puzzleArrow = am;

		// ---- managers' references
		play.data = data; play.uiManager = um; play.playEvent = ev;
		play.customCamera = custom; play.trophy = trophy; play.detailItem = detailItem; play.mainCamera = cam;
		ev.playManager = play; ev.data = data; ev.puzzle = pc; ev.uiManager = um;
		ev.getItem = Clip("getItem");
		ev.effect_getItem = Obj("effect_getItem").AddComponent<ParticleSystem>();
		touch.playManager = play; touch.uiManager = um; touch.data = data; touch.rooms = rooms;
	}

	// ================================================================ Memory puzzle
	static void Memory() {
		Sound();
		Camera cam;
		// A 1280-high root gives a scale of 2/1280 = 1/640 a virtual pixel, and with the camera
		// 640 virtual pixels in front it shows 1280 virtual pixels top to bottom.
		UIRoot root = Root(1280, out cam);
		PuzzleMemoryManager m = Obj("PuzzleMemory", root.transform).AddComponent<PuzzleMemoryManager>();
		m.objMemory = Host.Prefab("Card");
		m.objMemory.AddComponent<UI2DSprite>().width = 110;
		m.objMemory.AddComponent<UIButton>();
		m.objMemory.AddComponent<PuzzleMemory>();
		m.objCollect = Host.Prefab("Collect");
		m.objCollect.AddComponent<UI2DSprite>();
		m.objCollect.AddComponent<PuzzleMemoryCollect>();
		m.labelRetry = Label("labelRetry", root.transform, "", 0, -300);	// not under the manager, which clears its children
	}

	// ================================================================ helpers
	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;	// keeps the world scale: set the local one as a scene does
		// The local values are set after parenting, so they are measured in the parent's space,
		// whatever its scale.
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localScale = Vector3.one;
		go.transform.localEulerAngles = Vector3.zero;
		return go;
	}

	static GameObject Off(GameObject go) {
		// Returning the object lets calls nest, as in Off(Obj(...)), while still leaving it
		// inactive.
		go.SetActive(false);
		return go;
	}

	static GameObject MainCamera(float x, float y, float z, float size) {
		GameObject go = Obj("Main Camera", null, x, y, z);
		// The MainCamera tag is what Camera.main finds, and Look lists colliders for that camera
		// and for cameras under a UIRoot.
		go.tag = "MainCamera";
		Camera c = go.AddComponent<Camera>();
		c.orthographic = true;
		c.orthographicSize = size;
		return go;
	}

	// An NGUI root: 1 unit = activeHeight/2 virtual pixels, and its orthographic camera 1 unit in front.
	static UIRoot Root(int height, out Camera cam) {
		GameObject go = Obj("UI Root");
		go.transform.position = UiPos;
		// The scale is 2/height: for 720 that is 1/360 a virtual pixel. The camera's local z of
		// -360 therefore lands 1 unit in front, and a half height of 1 shows all 720 virtual
		// pixels.
		go.transform.localScale = Vector3.one * (2f / height);
		UIRoot root = go.AddComponent<UIRoot>();
		root.activeHeight = height;
		// The camera is a child of the root, so Look finds it through
		// NGUITools.FindInParents<UIRoot>.
		cam = Obj("Camera", go.transform, 0, 0, -height / 2f).AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = 1;
		return root;
	}

	static UILabel Label(string name, Transform parent, string text, float x = 0, float y = 0) {
		UILabel l = Obj(name, parent, x, y).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	/// <summary>
	/// The sprite name may be empty, and Look's Describe then leaves out the sprite.
	/// </summary>
	static UISprite Sprite(string name, Transform parent, string sprite, float x, float y) {
		UISprite s = Obj(name, parent, x, y).AddComponent<UISprite>();
		s.spriteName = sprite;
		return s;
	}

	static GameObject Hidden(UIWidget w) {
		// Only the alpha changes; the object stays active, so its tweens and children remain
		// usable.
		w.alpha = 0;
		return w.gameObject;
	}

	// An NGUI button: clicked through SendMessage("OnClick"), it calls target.method.
	static GameObject Button(string name, Transform parent, MonoBehaviour target, string method, float x, float y) {
		GameObject go = Obj(name, parent, x, y);
		Click(go, target, method);
		return go;
	}

	static void Click(GameObject go, MonoBehaviour target, string method) {
		// EventDelegate stores the target and a method name, so the method is looked up by that
		// string.
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(target, method));
	}

	// Tweens wait for the scripts to play them.
	static T Tween<T>(GameObject go, float duration) where T : UITweener {
		T t = go.AddComponent<T>();
		t.duration = duration;
		// Disabling the tween keeps it from starting on its own at load.
		t.enabled = false;
		return t;
	}

	static TweenAlpha Fade(GameObject go, float duration) {
		TweenAlpha t = Tween<TweenAlpha>(go, duration);
		// Fade sets both ends, so the default alpha tween becomes a fade-out from 1 to 0.
		t.from = 1; t.to = 0;
		return t;
	}

	static Transform PopupBox(Transform parent) {
		GameObject box = Obj("popup", parent);
		box.AddComponent<UISprite>().spriteName = "popup_bg";
		// The popup box grows from 0.1 scale when its tween plays, and the tween starts disabled
		// like all the others.
		Tween<TweenScale>(box, 0.3f).from = new Vector3(0.1f, 0.1f, 1);
		return box.transform;
	}

	static BoxCollider Box(GameObject go, float sx, float sy, float sz) {
		BoxCollider b = go.AddComponent<BoxCollider>();
		// The center is left at the default, so the box is centred on the object, which the camera
		// trigger's depth range depends on.
		b.size = new Vector3(sx, sy, sz);
		return b;
	}

	static GameObject Solid(string name, Transform parent, float x, float y, float z) {
		GameObject go = Obj(name, parent, x, y, z);
		// The Renderer makes Look report the object as "renderer at" a screen point whenever a
		// camera shows it.
		go.AddComponent<Renderer>();
		return go;
	}

	static void Anim(GameObject go, string clip) {
		AnimationClip c = new AnimationClip();
		c.name = clip;
		Animation a = go.AddComponent<Animation>();
		// The clip is both added under its own name and set as the default clip.
		a.AddClip(c, clip);
		a.clip = c;
	}

	static AudioClip Clip(string name) {
		AudioClip c = new AudioClip();
		c.name = name;
		return c;
	}

	// The sound manager with both sources and a placeholder clip, named after its use, in every clip field.
	static SoundManager Sound() {
		GameObject go = Obj("SoundManager");
		SoundManager sm = go.AddComponent<SoundManager>();
		sm.bgm = Obj("bgm", go.transform).AddComponent<AudioSource>();
		sm.effect = Obj("effect", go.transform).AddComponent<AudioSource>();
		// GetFields() returns public fields, so each public AudioClip field gets a fresh clip
		// carrying the field's name, and none stays null.
		foreach (FieldInfo f in typeof(SoundManager).GetFields())
			if (f.FieldType == typeof(AudioClip)) f.SetValue(sm, Clip(f.Name));
		return sm;
	}

	// A level object: the parent carries SetObject, the child "obj" is what a tap hits.
	static GameObject Level(Transform room, string name, string id, string type, string state, float x, float y, bool touch = true, bool active = true) {
		// Every level object is placed at z 2 in its room, 12 units in front of the camera at z
		// -10.
		GameObject p = Obj(name, room, x, y, 2);
		SetObject so = p.AddComponent<SetObject>();
		so.id = id; so.type = type; so.state_num = state;
		so.state_option = touch ? "touch" : "none";
		so.isTouch = touch; so.isActive = active;
		so.useItemName = "";
		so.obj = Solid("obj", p.transform, 0, 0, 0);
		Box(so.obj, 2, 2, 1);
		// The object is switched off only after its SetObject and child are set, so those fields
		// are filled even when it starts inactive.
		if (!active) p.SetActive(false);
		return p;
	}

	static void Door(Transform room, string tag, float x, float y, float z) {
		GameObject d = Solid(tag, room, x, y, z);
		// Using the tag as the object name as well lets Commands.Click and Look find a door by its
		// side.
		d.tag = tag;
		Box(d, 1.5f, 4, 0.5f);
		d.AddComponent<DoorCtrl>();
	}

	// An arrow target: the tag on the root, the collider on a child.
	static GameObject Target(string name, string tag) {
		// The target's root gets only a tag and its component, and the visible box is a child.
		GameObject t = Host.Prefab(name);
		t.tag = tag;
		t.AddComponent<Puzzle_Arrow_target>();
		Box(Solid("collider", t.transform, 0, 0, 0), 0.8f, 0.8f, 3);	// deep: the arrow dies at 90% of its way to the crosshair
		return t;
	}
}

/*
 * Drives the in-game HUD. After PlayData finishes loading, it builds a 6x6 navigation minimap and
 * places each room's cube by finding its slot in data.roomPos. It then fades out the start popup,
 * whose finish callback picks the stage music, gives touch to the camera and starts any opening
 * events. Buttons and gameplay code then call in to show popups, touch effects, detail views and
 * the map-control panel, switching PlayManager.mode as they go. UI_MapCtrl, on the same
 * GameObject, rewrites data.roomPos and calls SetPostionNavigationCube and MovePlayerPosition when
 * its panel closes.
 */
using UnityEngine;
using System.Collections;

public class UI_Manager : MonoBehaviour
{
    static UI_Manager _instance;

    /// <summary>
    /// Finds the scene's UI_Manager on first access and caches it; if none exists the getter
    /// returns null and searches again on the next call.
    /// </summary>
    public static UI_Manager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(UI_Manager)) as UI_Manager;
            }

            return _instance;
        }
    }

    public UIRoot uiRoot;
    public PlayManager playManager;
    public PlayData data;
    public UI_ItemManger itemManager;
    public GameObject mainCamera;

    // 터치
    public GameObject cusor_event;
    public GameObject cuser_event_img1;
    public GameObject cuser_event_img2;
    public GameObject cuser_event_dust1;

    // 상단
    public UILabel label_chapter;
    public UILabel label_stage;
    public UIButton itemDetailBtn;
    public UISprite sp_bgm;
    public UISprite sp_sfx;

    // 팝업 
    public GameObject popup;
    public GameObject popup_start;
    public GameObject popup_pause;
    public GameObject popup_clear;
    public GameObject popup_failed;

    // 상세보기
    public GameObject detailView_object;
    public GameObject detailView_item;

    // 맵컨트롤
    public GameObject mapControl;

    // 다이얼로그
    public GameObject dialog;



    // 시작시 효과음
    public AudioClip sfx_start;


    // 내비게이션
    public GameObject[] naviCubes;
    public TweenRotation tr_compass;

    public UIButton buttonDetail;
    public GameObject pf_naviCube;
    public GameObject pf_naviPlayer;
    public Transform naviParent;
    private GameObject _player;
    /// <summary>
    /// Minimap slot positions, filled in Start; index 0 is never assigned, and slots 1 to 36 form a
    /// 6x6 grid 28 units apart.
    /// </summary>
    private Vector2[] mapPos = new Vector2[37];
    private Color colorNomal = new Color(0.4f, 0.4f, 0.4f);
    private Color colorWall = new Color(0.2f, 0.2f, 0.2f);

    private TouchCtrl touchCtrl;

    /// <summary>
    /// Greys the item-detail button and disables its UIButton so it stops reacting;
    /// ItemDetailButton_Enable restores white and re-enables it.
    /// </summary>
    public void ItemDetailButton_Disable()
    {
        itemDetailBtn.defaultColor = colorNomal;
        itemDetailBtn.enabled = false;
    }

    public void ItemDetailButton_Enable()
    {
        itemDetailBtn.defaultColor = Color.white;
        itemDetailBtn.enabled = true;
    }

    /// <summary>
    /// Waits frame by frame for loading to end, because every step below reads data.roomPos,
    /// data.roomsInfo and data.playerPos.
    /// </summary>
    IEnumerator Start()
    {

        while (data.isLoading)
        {
            yield return null;
        }

        ItemDetailButton_Disable();

        naviCubes = new GameObject[mapPos.Length];

        // 네비게이션 큐브 / blockSize = 28 

        int _w = 0;
        int _h = 0;
        // Lays out slots six per row: i=1 gets (0,0) and i=6 gets (140,0); since 6 % 6 == 0, the
        // next slot i=7 starts a new row at (0,-28).
        for (int i = 1; i < mapPos.Length; i++)
        {
            mapPos[i] = new Vector2(_w, _h);
            if (i % 6 == 0)
            {
                _w = 0;
                _h -= 28;
            }
            else
            {
                _w += 28;
            }

            naviCubes[i] = Instantiate(pf_naviCube) as GameObject;
            naviCubes[i].transform.parent = naviParent;
            naviCubes[i].transform.localScale = Vector3.one;
            naviCubes[i].name = data.roomPos[i].ToString();
        }


        // Colours each cube from the state in roomsInfo[i,1]: walls dark, cleared rooms their own
        // colour, "empty" rooms hidden, and any other state, "start" included, grey.
        for (int i = 1; i < naviCubes.Length; i++)
        {
            if (data.roomsInfo[i, 1] == "wall")
            {
                naviCubes[i].GetComponent<UISprite>().color = colorWall;
            }
            else if (data.roomsInfo[i, 1] == "clear")
            {
                naviCubes[i].GetComponent<UISprite>().color = new Color32( 100, 200, 200, 255);
            }
            else if (data.roomsInfo[i, 1] == "empty")
            {
                naviCubes[i].SetActive(false);
            }
            else
            {
                naviCubes[i].GetComponent<UISprite>().color = colorNomal;
            }


            // Each "start" room creates a player marker at the slot in data.playerPos; _player
            // keeps the last one created.
            if (data.roomsInfo[i, 1] == "start")
            {                
                _player = Instantiate(pf_naviPlayer) as GameObject;
                _player.transform.parent = naviParent;
                _player.transform.localPosition = mapPos[data.playerPos];
                _player.transform.localScale = Vector3.one;
                _player.name = "player";
            }
        }

        SetPostionNavigationCube();

        // Fades the popup from alpha 1 to 0 over 1 second after a 1.5 second delay; the "start"
        // case registers FinishStartPopup to run when it ends.
        ShowPopup("start", 1.5f, 1.0f, 1.0f, 0);



    }

    /// <summary>
    /// data.roomPos maps a slot to the room id inside it. For each room id a, this scans every slot
    /// b and moves cube a to the slot holding a. For example, roomPos[8] == 3 puts naviCubes[3] at
    /// mapPos[8] = (28,-28). Slots holding 0 never match because a starts at 1, and a room found in
    /// no slot keeps its old position.
    /// </summary>
    public void SetPostionNavigationCube()
    {
        for (int a = 1; a < data.roomPos.Length; a++)
        {
            for (int b = 1; b < data.roomPos.Length; b++)
            {
                if (a == data.roomPos[b])
                {
                    naviCubes[a].transform.localPosition = mapPos[b];
                }
            }

        }
    }

    //--------------------- Touch -----------
    public void TouchEffect_EventObject()
    {
        GetEffectPosition();

        cuser_event_img1.GetComponent<TweenAlpha>().ResetToBeginning();
        cuser_event_img1.GetComponent<TweenAlpha>().Play(true);
        cuser_event_img1.GetComponent<TweenScale>().ResetToBeginning();
        cuser_event_img1.GetComponent<TweenScale>().Play(true);
    }

    public void TouchEffect_EventGetItem()
    {
        GetEffectPosition();

        cuser_event_img2.GetComponent<TweenAlpha>().ResetToBeginning();
        cuser_event_img2.GetComponent<TweenAlpha>().Play(true);
        cuser_event_img2.GetComponent<TweenRotation>().ResetToBeginning();
        cuser_event_img2.GetComponent<TweenRotation>().Play(true);
    }

    /// <summary>
    /// Reuses the object-touch effect; TouchEffect_EventObject computes the same position again
    /// from the unchanged mouse position.
    /// </summary>
    public void TouchEffect_EventUseItem()
    {
        GetEffectPosition();
        TouchEffect_EventObject();
    }

    public void TouchEffect_Dust()
    {
        GetEffectPosition();

        cuser_event_dust1.GetComponent<TweenAlpha>().ResetToBeginning();
        cuser_event_dust1.GetComponent<TweenAlpha>().Play(true);
        cuser_event_dust1.GetComponent<TweenScale>().ResetToBeginning();
        cuser_event_dust1.GetComponent<TweenScale>().Play(true);
        cuser_event_dust1.GetComponent<TweenPosition>().ResetToBeginning();
        cuser_event_dust1.GetComponent<TweenPosition>().Play(true);
    }

    /// <summary>
    /// Converts the mouse from screen pixels into UIRoot units centred on the screen. With
    /// activeHeight 640 on a 1280x1280 screen, adjustY is 0.5 and both offsets are 640, so a click
    /// at (1280,0) gives (320,-320). The halving uses integer division, so an odd offset drops half
    /// a unit.
    /// </summary>
    void GetEffectPosition()
    {
        float adjustY = (float)uiRoot.activeHeight / Screen.height;
        int widthMaxOffset = (int)Mathf.Ceil(Screen.width * adjustY);
        int heightMaxOffset = (int)Mathf.Ceil(Screen.height * adjustY); //카메라뷰 비율에 따라 그려질 크기

        cusor_event.transform.localPosition = new Vector3((Input.mousePosition.x * adjustY) - widthMaxOffset / 2, (Input.mousePosition.y * adjustY) - heightMaxOffset / 2);
    }

    //--------------------- Method --------------------
    public void MovePlayerPosition()
    {
        // Needs the marker created in Start; moves it to the slot now held in data.playerPos.
        _player.transform.localPosition = mapPos[data.playerPos];
       
    }



    /// <summary>
    /// Directions 1 to 4 are north, east, south and west. 'from' is set to the current facing; 'to'
    /// is set only for a 90° turn, so an equal or opposite toDirection replays the previous 'to',
    /// and an unknown myDirection changes neither. West is -270 and north-from-west is -360, so
    /// west to north tweens -270 to -360, a 90° turn rather than 270°.
    /// </summary>
    public void RotateCompass(int myDirection, int toDirection)
    {
        switch(myDirection)
        {
            case 1 : // myN
                    tr_compass.from.z = 0f;
                    if (toDirection == 2) // to E
                        tr_compass.to.z = -90f;
                    else if (toDirection == 4) // to W
                        tr_compass.to.z = 90f;
                    break;
            case 2 :// myE
                    tr_compass.from.z = -90;
                    if (toDirection == 1) // to N
                        tr_compass.to.z = 0f;
                    else if (toDirection == 3) // to S
                        tr_compass.to.z = -180f;
                    break;
            case 3 :// myS
                    tr_compass.from.z = -180f;
                    if (toDirection == 2) // to E
                        tr_compass.to.z = -90f;
                    else if (toDirection == 4) // to W
                        tr_compass.to.z = -270f;
                    break;
            case 4 :// myW
                    tr_compass.from.z = -270;
                    if (toDirection == 3) // to S
                        tr_compass.to.z = -180f;
                    else if (toDirection == 1) // to N
                        tr_compass.to.z = -360;
                    break;
        }

        tr_compass.ResetToBeginning();
        tr_compass.Play(true);
    }

    // --------------------------- 맵컨트롤  ------------------------------------
    public void MapControl()
    {
        // UI_MapCtrl.Update handles drags only in MapControl mode; its cubes are refreshed from
        // roomsInfo before the panel fades in.
        playManager.mode = PlayManager.Mode.MapControl;
        mapControl.SetActive(true);

        gameObject.GetComponent<UI_MapCtrl>().RefleshCube();
        
        // Fades the panel from 0 to 1 over 0.5 seconds after a 0.5 second delay.
        mapControl.GetComponent<TweenAlpha>().ResetToBeginning();
        mapControl.GetComponent<TweenAlpha>().from = 0f;
        mapControl.GetComponent<TweenAlpha>().to = 1f;
        mapControl.GetComponent<TweenAlpha>().duration = 0.5f;
        mapControl.GetComponent<TweenAlpha>().delay = 0.5f;
        mapControl.GetComponent<TweenAlpha>().Play(true);
     
    }
        
    //--------------------- Dialog -----------
    public void DrawDialog(string sceneNum)
    {
        dialog.SetActive(true);
        // The coroutine is started on this component, so it runs on UI_Manager's GameObject rather
        // than the dialog's.
        StartCoroutine(dialog.GetComponent<DialogCtrl>().DrawDialog(sceneNum));
    }

    //--------------------- Detail View -----------
    public void DetailViewObject()
    {
        detailView_object.SetActive(true);
        detailView_object.GetComponent<TweenAlpha>().ResetToBeginning();
        detailView_object.GetComponent<TweenAlpha>().Play(true);
    }


    //--------------------- Item -----------
    public void GetItem(string itemName)
    {
        itemManager.AddItem(itemName);

    }

    // drag아이템 , 사용한 아이템보다 오른쪽애들 셋팅
    public void UseItem(int itemCount)
    {
        itemManager.UseItem(itemCount);
    }



    /// <summary>
    /// Closing the object view sets search mode directly, while closing the item view below goes
    /// through PlayManager.Mode_Detail_Close.
    /// </summary>
    public void Btn_DetailViewObject_Close()
    {
        SoundManager.Instance.Sfx_BtnNomal();

        detailView_object.SetActive(false);
        playManager.mode = PlayManager.Mode.Seach;
    }

    public void Btn_DetailViewItem_Close()
    {
        SoundManager.Instance.Sfx_BtnNomal();

        detailView_item.SetActive(false);
        PlayManager.Instance.Mode_Detail_Close();
    }

    public void Btn_ItemDetailView()
    {
        SoundManager.Instance.Sfx_BtnNomal();

        detailView_item.SetActive(true);
        PlayManager.Instance.Mode_ItemDetail();
        
    }

    /// <summary>
    /// Configures the shared popup backdrop's alpha tween, then picks which popup to show; a name
    /// matching no case shows only the backdrop.
    /// </summary>
    public void ShowPopup(string popupName,float delay, float time, float from, float to)
    {

        popup.SetActive(true);
        TweenAlpha tweenAlpahPopup = popup.GetComponent<TweenAlpha>();
        tweenAlpahPopup.ResetToBeginning();
        tweenAlpahPopup.duration = time;
        tweenAlpahPopup.delay = delay;        
        tweenAlpahPopup.from = from;
        tweenAlpahPopup.to = to;
        tweenAlpahPopup.Play(true);
        // Dropping earlier finish callbacks keeps a previous popup's handler from firing; only
        // "start" adds one back, by method name, so FinishStartPopup must keep that name.
        tweenAlpahPopup.onFinished.Clear();

        tweenAlpahPopup.ResetToBeginning();

        switch (popupName)
        {
            case "start":
                GameObject bootManager = GameObject.Find("Manager_Game");                

				// Without a "Manager_Game" object the labels fall back to a test caption and the
				// stage saved under "PlayStage".
				if (bootManager == null)
				{
					label_chapter.text = "TEST";
					label_stage.text = "STAGE" + CryptoPlayerPrefs.GetInt("PlayStage");
				}
				else
				{
					label_chapter.text= "CHAPTER " + GameManager.Instance.myChapter.ToString();
					
					// Gives the stage number inside the chapter, six per chapter: chapter 2, stage
					// 9 gives 9 - 6 = 3.
					int _myStage = GameManager.Instance.myStage - (GameManager.Instance.myChapter - 1) * 6;
					
					label_stage.text = "STAGE" + _myStage.ToString();
				}
	

                SoundManager.Instance.Sfx_Start();

                popup_start.SetActive(true);
                tweenAlpahPopup.onFinished.Add(new EventDelegate(this, "FinishStartPopup"));
                break;

            case "clear":
                popup_clear.SetActive(true);
                break;

            case "failed":
                popup_failed.SetActive(true);
                // Failing sets Pause mode but, unlike "pause", leaves time scale, touch and music
                // running.
                playManager.mode = PlayManager.Mode.Pause;
                break;

            case "pause":
                 // Each of these four steps is undone in Btn_Resume, so a step added here needs
                 // its counterpart there.
                 PlayManager.Instance.mode = PlayManager.Mode.Pause;          
                 popup_pause.SetActive(true);
                 
                 mainCamera.GetComponent<TouchCtrl>().enabled = false;
                 SoundManager.Instance.Pause_bgm();

                 Time.timeScale = 0;
                break;
        }
    }


    // button_popup
    public void Btn_Pause()
    {
        SoundManager.Instance.Sfx_BtnNomal();
        // Fades the backdrop from 0 to 1 over 0.5 seconds with no delay, then matches the toggle
        // sprites to the saved settings.
        ShowPopup("pause",0, 0.5f, 0, 1f);

        if (GameManager.Instance.IsBgm())
            sp_bgm.spriteName = "sp_btn_bgm_on";
        else
            sp_bgm.spriteName = "sp_btn_bgm_off";

        if (GameManager.Instance.IsSfx())
            sp_sfx.spriteName = "sp_btn_sfx_on";
        else
            sp_sfx.spriteName = "sp_btn_sfx_off";
    }

    public void Btn_Retry()
    {
        SoundManager.Instance.Sfx_BtnNomal();
        // Time must return to 1 before loading, since pausing set it to 0.
        Time.timeScale = 1.0f;
        // Leaves GameManager.sceneName unchanged, whereas Btn_MainMenu sets it to "Menu" first.
        Application.LoadLevel("Loading");
    }

    public void Btn_MainMenu()
    {
        SoundManager.Instance.Sfx_BtnNomal();
        Time.timeScale = 1.0f;
        GameManager.Instance.sceneName = "Menu";
        GameManager.Instance.menuMode = GameManager.MenuMode.Stage;
        Application.LoadLevel("Loading");
    }

    public void Btn_Resume()
    {
        SoundManager.Instance.Sfx_BtnNomal();

        PlayManager.Instance.mode = PlayManager.Mode.Seach;
      
        popup.SetActive(false);
        popup_pause.SetActive(false);
        mainCamera.GetComponent<TouchCtrl>().DefalutToch();
        mainCamera.GetComponent<TouchCtrl>().enabled = true;
        
        SoundManager.Instance.Resume_bgm();

        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// The click plays before the setting is turned off and after it is turned on; Btn_Sfx uses the
    /// same order.
    /// </summary>
    public void Btn_Bgm()
    {
        if (GameManager.Instance.IsBgm() == true)
        {
            SoundManager.Instance.Sfx_BtnNomal();
            GameManager.Instance.Set_Bgm(false);
            sp_bgm.spriteName = "sp_btn_bgm_off";
        }
        else
        {
            GameManager.Instance.Set_Bgm(true);
            sp_bgm.spriteName = "sp_btn_bgm_on";
            SoundManager.Instance.Sfx_BtnNomal();   
        }
    }

    public void Btn_Sfx()
    {
        if (GameManager.Instance.IsSfx())
        {
            SoundManager.Instance.Sfx_BtnNomal();
            GameManager.Instance.Set_Sfx(false);
            sp_sfx.spriteName = "sp_btn_sfx_off";
        }
        else
        {
            GameManager.Instance.Set_Sfx(true);
            sp_sfx.spriteName = "sp_btn_sfx_on";
            SoundManager.Instance.Sfx_BtnNomal();   
        }
       

      
    }

    /// <summary>
    /// Runs when the start popup's tween ends.
    /// </summary>
    void FinishStartPopup()
    {
		//--------- BGM 세팅 ----------
		int bgmLevel;
		
		GameObject bootManager = GameObject.Find("Manager_Game");

		if (bootManager == null)
		{
			bgmLevel = CryptoPlayerPrefs.GetInt("PlayStage");
		}
		else
		{
			bgmLevel = GameManager.Instance.myStage;
		}

		// Cycles six tracks by stage: stage 7 gives 7 % 6 = 1, "bgm1", and stage 12 gives 0,
		// mapped to "bgm6".
		int _myStage = bgmLevel % 6;
		if (_myStage == 0) _myStage = 6;

		SoundManager.Instance.Play_bgm("bgm" + _myStage);



        // Touch and search mode are switched on only here, once the start popup has faded.
        mainCamera.GetComponent<TouchCtrl>().enabled = true;
        playManager.mode = PlayManager.Mode.Seach;
    
        popup_start.SetActive(false);

        popup.SetActive(false);

        data.SetStartEvent();

        // Start events run only when SetStartEvent left at least one in the list.
        if (data.myEventList.Count > 0)
        {
            playManager.DoStartEvent();
        }
    }
}

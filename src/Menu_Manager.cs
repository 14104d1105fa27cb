/*
 * Runs the chapter and stage menu by switching on GameManager.menuMode. Start builds four chapter
 * buttons 1.5 units apart, centres the saved chapter and, on a return in Stage mode, shows the
 * stage panel at once. In Chapter mode, Update turns a long horizontal drag into a slide tween and
 * a tap on the centred unlocked cube into Stage mode. A locked cube opens a popup and sets Popup
 * mode, which neither input branch handles until a close button restores a mode. In Stage mode,
 * tapping a stage button starts that stage.
 */
using UnityEngine;
using System.Collections;

public class Menu_Manager : MonoBehaviour {

	// 인스턴스
	private static Menu_Manager _instance;
	public static Menu_Manager instance {
		get {
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<Menu_Manager>();
			}
			return _instance;
		}
	}

	public GameObject chapterBtn;
	public GameObject stageBtn;
	public Menu_StageButton[] stageComp;
	public GameObject stageBackBtn;
	
	
	public GameObject popup_unlock;	//팝업
	public GameObject popup_language;
	public GameObject popup_info;
	public GameObject popup_comming;
	
	public GameObject point;		//페이지번호
	public GameObject pointActive;
	
    public UISprite sp_bgm;  //팝업 options
    public UISprite sp_sfx;
    public UILabel lbl_language;
    public UILabel lbl_infomation;
	
	public GameObject MIBilling;

	/// <summary>
	/// This is 1-based, from 1 to chapterCount, and arrays are indexed with selectChapter-1. Stage
	/// buttons and popups read it to pick their chapter.
	/// </summary>
	public int selectChapter = 1;  // 선택된 챕터 번호
	
	private int chapterCount; 	//최대 챕터 개수
	private string selectMyChapter;
	private float[] chapterPosXs; //챕터별 위치 배열
	/// <summary>
	/// Start sets this to a tenth of the screen width, so on a 1080-pixel-wide screen a drag must
	/// pass 108 pixels to slide.
	/// </summary>
	private float touchMoveDistance;//챕터 선택 거리
	private float touchStartX;
	private float touchDragX;
	private bool isMove=false;	//챕터 이동 확인
	/// <summary>
	/// This is false while a slide tween runs, and ChapterButtonSlideComplete sets it back. Taps
	/// open a chapter only while it is true.
	/// </summary>
	private bool isSelectReady=true; 	//챕터 선택확인
	
	/// <summary>
	/// FadeDone sets this when the opening fade-in ends, and stage loading waits for it before
	/// fading out.
	/// </summary>
	public bool isLoadReady=false;	//맨 처음 페이드인 아웃

	void Start(){
		// 페이드 인 효과 연출
		FadeCameraManager.instance.DoFadeIn(1, FadeDone);
		//메뉴
		SoundManager.Instance.Play_bgm("menu");
		//챕터배열 초기화 - 최대개수와 가로 위치
		chapterCount = 4;
		//선택된 챕터는 로드 Or 저장된데이타
		selectChapter = GameManager.Instance.Load_PlayChapter();
		
		float _temp = 0;		
		// Slot x positions step by 1.5, so with four chapters they are 0, 1.5, 3 and 4.5.
		chapterPosXs = new float[chapterCount];
		for (int i=0; i<chapterPosXs.Length; i++ ){
			chapterPosXs[i]=_temp;
			_temp += 1.5f;
		}
	
		//챕터버튼생성
		for(int i=0; i<chapterPosXs.Length; i++){
			GameObject _chap = Instantiate(chapterBtn) as GameObject;
			_chap.transform.parent = this.transform;
			_chap.transform.position= new Vector3(chapterPosXs[i],0,0);
			// The 1-based name is the chapter's key: textures, IsActiveChapter, FindChild lookups
			// and tap matching all use it.
			_chap.name = (i+1).ToString();
			
            bool _ok = GameManager.Instance.IsActiveChapter(_chap.name);
            if (_ok == true)
            {
                _chap.GetComponent<Menu_ChapterButton>().ActiveChapter();
            }
			_chap.GetComponent<Menu_ChapterButton>().SetTexture();
		}

		// This shifts the whole row so the selected chapter sits at x 0; chapter 3 gives x -3. The
		// loaded chapter must lie within 1..chapterCount for this index.
		this.transform.position = new Vector3(-chapterPosXs[selectChapter-1],0,0);
		
		touchMoveDistance = (Screen.width)*0.1f;
		
		DrawChapterPoint();
		
        //스테이지 모드
		if ( GameManager.Instance.menuMode == GameManager.MenuMode.Stage)
		{
			Debug.Log("stage menu");
			// This is the same end state as the tap transition in Update (row at z -2.45, stage
			// panel at y -0.2), applied without tweens.
			this.transform.position = new Vector3(this.transform.position.x,this.transform.position.y,-2.45f);
			stageBtn.SetActive(true);
			stageBtn.transform.position = new Vector3(stageBtn.transform.position.x,-0.2f, stageBtn.transform.position.z);
			stageBackBtn.SetActive(true);
			
			GameObject _origin = this.transform.FindChild(GameManager.Instance.myChapter.ToString()).gameObject;
			_origin.GetComponent<Menu_ChapterButton>().CubeAni_Off();
			
			for (int i=0; i<stageComp.Length; i++){
				stageComp[i].SetMyStage();
			}
		}

        // 옵션 사운드
        if (GameManager.Instance.IsBgm())
        {
            sp_bgm.spriteName = "btn_bgm_on";
        }
        else
        {
            sp_bgm.spriteName = "btn_bgm_off";
        }
        if (GameManager.Instance.IsSfx())
        {
            sp_sfx.spriteName = "btn_sfx_on";
        }
        else
        {
            sp_sfx.spriteName = "btn_sfx_off";
        }

        RefleshButtonLabel();
	}
	public void RefleshButtonLabel()
	{
		this.lbl_infomation.text = Text_Localize.instance.Btn_Infomation();
		this.lbl_language.text = Text_Localize.instance.Btn_Language();
	}


	private void FadeDone() {
		isLoadReady = true;
	}
	
	
	Vector2[] pointsPos;
	GameObject myPoint;
	/// <summary>
	/// Centres the page dots 24 apart around the parent's origin. With four chapters, _startPoint
	/// is 2, _temp is -12, _count is 2 and _pos starts at -48, giving -36, -12, 12 and 36. With
	/// three chapters, _temp stays 0 and the dots sit at -24, 0 and 24.
	/// </summary>
	private void DrawChapterPoint(){
		Transform _point = GameObject.Find("ChapterPoint").transform;
		
		int _interval = 24;
		
		//중간점 1 자리수
		int _startPoint = this.chapterCount/2;
		//말단
		int _temp = 0;
		if(this.chapterCount%2!=0){
			_startPoint+=1;
		}
		else {
			_temp-=_interval/2;
		}
		//좌측-중심점
		int _count = this.chapterCount-_startPoint;
		
		pointsPos = new Vector2[this.chapterCount];
		
		int _pos = -_interval*_count;
		for(int i =0; i<pointsPos.Length; i++){
			pointsPos[i] = new Vector2(_pos - _temp, 0.0f);
			_pos +=_interval;
			
			GameObject _point1 = Instantiate(point)as GameObject;													
			_point1.transform.parent =  _point;
			_point1.transform.localPosition = pointsPos[i];
			_point1.transform.localScale = Vector3.one;
		}
		
		this.myPoint = Instantiate(pointActive)as GameObject;
		myPoint.transform.parent = _point;
		myPoint.transform.localPosition = pointsPos[0];
		myPoint.transform.localScale = Vector3.one;
		
		SetPosition_ChapterPoint_Active();
	}
	
	private void SetPosition_ChapterPoint_Active(){
		this.myPoint.transform.localPosition = pointsPos[selectChapter-1];
	}
	

	void Update(){
		// Popup mode matches neither branch, so chapter and stage input are ignored while a popup
		// is open.
		if ( GameManager.Instance.menuMode == GameManager.MenuMode.Chapter ) 
		{
			if ( Application.platform == RuntimePlatform.Android ){
				if (Input.GetKeyDown (KeyCode.Escape)){
					MiguSDKBilling.instance.ExitWithUI();
					return;
				}
			}
		
			//챕터전환		
		
			if (Input.GetMouseButtonUp(0))
			{
				if(isMove) {isMove = false;}
			
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					
				if (Physics.Raycast(ray, out hit)){
					
					if(hit.collider)
					{
						// A tap opens a chapter only when release hits the same cube as the press,
						// that cube is the centred chapter and no slide tween is running.
						if(isSelectReady  && selectMyChapter == hit.collider.gameObject.name && selectMyChapter == selectChapter.ToString()) {
						
							//선택된 챕터가 Active
							if(hit.collider.gameObject.GetComponent<Menu_ChapterButton>().isActive == true){
							
								SoundManager.Instance.Sfx_BtnChapter();
							
								//게임매니저에게 내가 누른 챕터 저장
								GameManager.Instance.myChapter = selectChapter;
							
          						GameManager.Instance.menuMode = GameManager.MenuMode.Stage;
							
								GameObject _cube = hit.collider.gameObject.GetComponent<Menu_ChapterButton>().cube;

								iTween.ColorFrom(_cube, Color.cyan, 0.5f);
								iTween.ScaleFrom(_cube, iTween.Hash("x", 0.9, "y", 0.9, "z",0.9, "time", 0.2 ,"easetype", iTween.EaseType.linear));
							
								// To enter Stage mode, the row moves toward the camera to z -2.45
								// while the stage panel rises to y -0.2, both over one second.
								iTween.MoveTo(this.gameObject, iTween.Hash("z", -2.45, "time", 1, "easetype", iTween.EaseType.easeOutCirc ));
								// Stops the idle animation and resets the cube to its slot before
								// the stage panel covers it.
								_cube.transform.parent.GetComponent<Menu_ChapterButton>().CubeAni_Off();
							 
								// Stage buttons are renumbered and retextured for selectChapter
								// before the panel is shown.
								for (int i=0; i<stageComp.Length; i++)
									this.stageComp[i].SetMyStage();
								iTween.MoveTo(stageBtn, iTween.Hash( "y",-0.2, "time", 1, "easetype", iTween.EaseType.easeOutCirc));
								stageBtn.SetActive(true);
								stageBackBtn.SetActive(true);
							}
							else
							{
								GameObject _cube = hit.collider.gameObject.GetComponent<Menu_ChapterButton>().cube;
								iTween.ColorFrom(_cube, Color.red, 0.5f);
								hit.collider.gameObject.GetComponent<Menu_ChapterButton>().LockAnimation();
								
								GameManager.Instance.menuMode = GameManager.MenuMode.Popup;
								
								// The last chapter's cube always opens the coming-soon popup, and
								// every other locked cube opens the purchase popup.
								if(hit.collider.gameObject.name == chapterCount.ToString()){	//comming soon
									StartCoroutine(Popup_CommingSoon());
								}else{	//구매
									StartCoroutine(Chapter_Buy_Popup());
								}
							}
						}
					}
				}
			}
		
			//챕터 이동 - 좌우
			if(isMove) {return;}
			
			if(Input.GetMouseButtonDown(0))
			{
				touchStartX = Input.mousePosition.x;
				touchDragX = touchStartX;
				
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

				if (Physics.Raycast(ray, out hit)){
					
					if(hit.collider){
						// The name is kept so the release check can require the same cube under
						// the finger.
						selectMyChapter = hit.collider.gameObject.name;
					}
				}
			 }
			 if(Input.GetMouseButton(0)){
			 	touchDragX = Input.mousePosition.x;
			 	
			 	// With touchStartX 500 and a threshold of 108, moving past 608 slides right to the
			 	// previous chapter, and moving below 392 slides left to the next.
			 	if(touchDragX > touchStartX + touchMoveDistance) {
			 		ChapterButtonSlide("right");
			 	}
			 	else if(touchDragX < touchStartX - touchMoveDistance){
			 		ChapterButtonSlide("left");
			 	}
			 }

		}//chapter

		//스테이지 선택
		if(GameManager.Instance.menuMode == GameManager.MenuMode.Stage){
			
			if(Input.GetMouseButtonDown(0))
			{
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				
				if (Physics.Raycast(ray, out hit))
				if(hit.collider)
				if(hit.collider.gameObject.GetComponent<Menu_StageButton>())
				{
					// The raw button name is stored first, and LoadStage then replaces it with the
					// chapter-offset stage number.
					GameManager.Instance.myStage   = int.Parse(hit.collider.gameObject.name);
					
					iTween.ScaleFrom(hit.collider.gameObject, iTween.Hash("x", 0.9, "y", 0.9, "z",0.9, "time", 0.2 ,"easetype", iTween.EaseType.linear));
					
					hit.collider.gameObject.GetComponent<Menu_StageButton>().LoadStage();
					// Saving the chapter makes the next menu Start centre on it.
					GameManager.Instance.Save_PlayChapter(selectChapter);			//현재 챕터 저장
					GameManager.Instance.myChapter = selectChapter;
				}
				
			}

			
		}
		
	}
    /// <summary>
    /// 챕터 언락 팝업
    /// </summary>
	
	private IEnumerator Chapter_Buy_Popup(){
		
		 SoundManager.Instance.Sfx_Chapter_Lock();
		
		// The popup appears 0.3 s after the lock sound. Resetting the tween first replays its
		// scale-in each time it opens.
		yield return new WaitForSeconds(0.3f);
		
		this.popup_unlock.SetActive(true);
		TweenScale ts=this.popup_unlock.transform.FindChild("popup").gameObject.GetComponent<TweenScale>();
		ts.ResetToBeginning();
		ts.Play(true);

	}
	/// <summary>
	/// dir names the finger's direction: "right" goes to the previous chapter and "left" to the
	/// next. At either end, the row instead follows a 0.3 s path 0.1 units past its slot and back;
	/// at chapter 1, a right drag goes to x 0.1 and returns to 0.
	/// </summary>
	void ChapterButtonSlide(string dir) {
		SoundManager.Instance.Sfx_BtnDraw();
		
		isMove=true;
		isSelectReady = false; 
		
		switch(dir) {
			case "right":
				if(selectChapter>1){
					selectChapter--;
					// The target x is the negative slot position, so moving from chapter 3 to 2
					// tweens to x -1.5 over one second.
					iTween.MoveTo(this.gameObject, iTween.Hash("x",-chapterPosXs[selectChapter-1], "time", 1 ,"oncomplete", "ChapterButtonSlideComplete"));
				}					
				else {
					Vector3[] _moveTo=new Vector3[2];
					_moveTo[0]=new Vector3(-chapterPosXs[selectChapter-1]+0.1f,0,0);
					_moveTo[1]=new Vector3(-chapterPosXs[selectChapter-1],0,0);
					iTween.MoveTo(this.gameObject, iTween.Hash("path",_moveTo, "time", 0.3f ,"easetype", iTween.EaseType.linear,"oncomplete", "ChapterButtonSlideComplete"));	
				}
				break;
			case "left":
				if(selectChapter<chapterCount) {
					selectChapter++;				
					iTween.MoveTo(this.gameObject, iTween.Hash("x",-chapterPosXs[selectChapter-1], "time", 1 ,"oncomplete", "ChapterButtonSlideComplete"));
				}
				else {
					Vector3[] _moveTo=new Vector3[2];
					_moveTo[0]=new Vector3(-chapterPosXs[selectChapter-1]-0.1f,0,0);
					_moveTo[1]=new Vector3(-chapterPosXs[selectChapter-1],0,0);
					iTween.MoveTo(this.gameObject, iTween.Hash("path",_moveTo, "time", 0.3f ,"easetype", iTween.EaseType.linear,"oncomplete", "ChapterButtonSlideComplete"));
				}
				break;
		}	
		
		// The page dot moves at once, not when the tween ends.
		SetPosition_ChapterPoint_Active();
	}
	/// <summary>
	/// iTween calls this by its oncomplete name when a slide tween finishes, which re-enables
	/// chapter taps.
	/// </summary>
	void ChapterButtonSlideComplete() {
		isSelectReady = true;
	}
	//스테이지 이전으로 돌아가기
	public void Btn_StageBack() {
		SoundManager.Instance.Sfx_BtnNomal();
		iTween.MoveTo(this.gameObject, iTween.Hash("z", 0 , "time", 1 ,"easetype", iTween.EaseType.easeInCirc, 
																 "oncompletetarget", this.gameObject, "oncomplete", "Btn_StageBack_Complete"));
		iTween.MoveTo(stageBtn, iTween.Hash( "y", -3.5 , "time", 1 , "easetype", iTween.EaseType.easeInCirc));
																
		stageBackBtn.SetActive(false);
	}
	
	/// <summary>
	/// Runs at the end of the row tween. It restarts the idle animation of chapter myChapter's
	/// cube, hides the panel and returns to Chapter mode.
	/// </summary>
	void Btn_StageBack_Complete(){
		GameObject _origin = this.transform.FindChild(GameManager.Instance.myChapter.ToString()).gameObject;
		_origin.GetComponent<Menu_ChapterButton>().CubeAni_On();
		stageBtn.SetActive(false);
		
		GameManager.Instance.menuMode = GameManager.MenuMode.Chapter;
	}

    /// <summary>
    /// 챕터 언락 버튼
    /// </summary>
	public void Btn_Unlock_Chapter(){
		// selectChapter is the locked chapter that was tapped, since a tap counts only on the
		// centred cube.
		this.MIBilling.GetComponent<MiSDKProcessor>().Billing(selectChapter); //결제 함수
		SoundManager.Instance.Sfx_BtnNomal();
		Btn_Popup_Close();
	}
	public void Btn_Popup_Close(){
		SoundManager.Instance.Sfx_BtnNomal();
		this.popup_unlock.SetActive(false);
		GameManager.Instance.menuMode = GameManager.MenuMode.Chapter;
	}

    /// <summary>
    /// 옵션 버튼
    /// </summary>
    public void Btn_Sfx()
    {
        SoundManager.Instance.Sfx_BtnNomal();
        // Toggles the stored SFX setting and swaps the sprite to match, and Btn_Bgm does the same
        // for music.
        if (GameManager.Instance.IsSfx() == true)
        {
            SoundManager.Instance.Sfx_BtnNomal();
            GameManager.Instance.Set_Sfx(false);
            sp_sfx.spriteName = "btn_sfx_off";
        }
        else
        {
            GameManager.Instance.Set_Sfx(true);
            sp_sfx.spriteName = "btn_sfx_on";
            SoundManager.Instance.Sfx_BtnNomal();
        }
    }
    public void Btn_Bgm()
    {
        SoundManager.Instance.Sfx_BtnNomal();
        if (GameManager.Instance.IsBgm() == true)
        {
            SoundManager.Instance.Sfx_BtnNomal();
            GameManager.Instance.Set_Bgm(false);
            sp_bgm.spriteName = "btn_bgm_off";
        }
        else
        {
            GameManager.Instance.Set_Bgm(true);
            sp_bgm.spriteName = "btn_bgm_on";
            SoundManager.Instance.Sfx_BtnNomal();
        }
    }
	
	/// <summary>
	/// The mode name is saved when the info or language popup opens. On close, "Chapter" restores
	/// Chapter mode, and any other name, Popup included, restores Stage mode.
	/// </summary>
	private string tempMode="";
	
    //version
	public void Btn_Infomation()
	{
		tempMode = GameManager.Instance.menuMode.ToString();
		GameManager.Instance.menuMode = GameManager.MenuMode.Popup;
		SoundManager.Instance.Sfx_BtnNomal();

		this.popup_info.SetActive(true);
	}
	public void Btn_About()
	{
		MiguSDKBilling.instance.ShowAboutUs();
	}
	public void Btn_MoreGames()
	{
		MiguSDKBilling.instance.ShowMoreGames();
	}
	
	public void Btn_PopUp_Info_Close()
	{
		SoundManager.Instance.Sfx_BtnNomal();
		this.popup_info.SetActive(false);

		if ( this.tempMode == "Chapter" )
			GameManager.Instance.menuMode = GameManager.MenuMode.Chapter;
		else
			GameManager.Instance.menuMode = GameManager.MenuMode.Stage;
	}
	
	//language
    public void Btn_Language()
    {
        tempMode = GameManager.Instance.menuMode.ToString();
        GameManager.Instance.menuMode = GameManager.MenuMode.Popup;
        SoundManager.Instance.Sfx_BtnNomal();

        this.popup_language.SetActive(true);
    }
	public void Btn_PopUp_Language_Close(){
		SoundManager.Instance.Sfx_BtnNomal();
		this.popup_language.SetActive(false);

        if(this.tempMode == "Chapter")
            GameManager.Instance.menuMode = GameManager.MenuMode.Chapter;
		else
            GameManager.Instance.menuMode = GameManager.MenuMode.Stage;
	}
	
	private IEnumerator Popup_CommingSoon(){
		
		SoundManager.Instance.Sfx_Chapter_Lock();
		
		yield return new WaitForSeconds(0.3f);
		
		this.popup_comming.SetActive(true);
		TweenScale ts=this.popup_comming.transform.FindChild("popup").gameObject.GetComponent<TweenScale>();
		ts.ResetToBeginning();
		ts.Play(true);
		
	}
    public void Popup_CommingSoon_Close()
    {
		SoundManager.Instance.Sfx_BtnNomal();
        this.popup_comming.SetActive(false);
        GameManager.Instance.menuMode = GameManager.MenuMode.Chapter;
    }
}

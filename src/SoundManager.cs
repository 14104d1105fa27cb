/*
 * Plays all game audio through two AudioSources: bgm for music chosen by name, and effect for
 * one-shot sounds. Each Sfx_ method just loads its clip into effect and plays it, so a new effect
 * replaces whatever that source was playing. Start applies the saved music and effect switches as
 * full or zero volume when the game manager object exists.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	
	private static SoundManager _instance;
	
	/// <summary>
	/// Found lazily on first use and cached; logs an error and returns null when none is in the
	/// scene.
	/// </summary>
	public static SoundManager Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
				if(_instance == null) {
					Debug.LogError("Not Found Manager!!");
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// Music source; Set_Bgm only ever sets its volume to 1 or 0.
	/// </summary>
	public AudioSource bgm;
	/// <summary>
	/// Single effect source shared by every Sfx_ method and by Play_effect.
	/// </summary>
	public AudioSource effect;

	public AudioClip stageStart;

	public AudioClip unlockDoor;

	public AudioClip getItem;

	public AudioClip useItem;

	public AudioClip moveCube;

	public AudioClip button_nomal;

	public AudioClip button_draw;

	public AudioClip button_elec;

	public AudioClip button_whoosh;

	public AudioClip button_chapter;

	public AudioClip button_stage;
	
	public AudioClip detailView;
	
	public AudioClip moveStart;

	public AudioClip moveComplete;

	public AudioClip rotation;

	public AudioClip puzzleSTart;

	public AudioClip puzzleClear;

	public AudioClip puzzleFaild;

	public AudioClip arrowShoot;

	public AudioClip arrowHitTrue;

	public AudioClip arrowHitFalse;

	public AudioClip chapterLock;

	public AudioClip title;

	public AudioClip menu;

	public AudioClip stage1;

	public AudioClip stage2;

	public AudioClip stage3;

	public AudioClip stage4;

	public AudioClip stage5;

	public AudioClip stage6;

	public AudioClip clear;

	public AudioClip gameOver;

	void Start () {

		// Checked by name first, so a scene without Manager_Game keeps the sources' own volumes
		// and never calls GameManager.
		if(GameObject.Find("Manager_Game")){
			
			Set_Bgm(GameManager.Instance.IsBgm());
			Set_Sfx(GameManager.Instance.IsSfx());
		}
	}

	/// <summary>
	/// Toggles by volume rather than stopping, so the track keeps playing silently and comes back
	/// at full volume.
	/// </summary>
	public void Set_Bgm(bool isBgm){

		if(isBgm){
			bgm.volume = 1;
		}
		else{
			bgm.volume = 0;
		}
	}

	public void Set_Sfx(bool isSfx){
		
		if(isSfx){
			effect.volume = 1;
		}
		else{
			effect.volume = 0;
		}
	}

	public void Play_bgm(string bgmName){

		// An unmatched name leaves the current clip assigned, and the loop flag and Play below
		// still apply to it.
		switch(bgmName){

		case "title":
			bgm.clip = title;
			break;
		case "menu":
			bgm.clip = menu ;
			break;
		case "bgm1":
			bgm.clip = stage1;
			break;
		case "bgm2":
			bgm.clip = stage2;
			break;
		case "bgm3":
			bgm.clip = stage3;
			break;
		case "bgm4":
			bgm.clip = stage4;
			break;
		case "bgm5":
			bgm.clip = stage5;
			break;
		case "bgm6":
			bgm.clip = stage6;
			break;
		case "clear":
			bgm.clip = clear;
			break;
		case "gameover":
			bgm.clip = gameOver;
			break;
		}

		// Only the clear and game-over tracks play once; every other name, known or not, loops.
		if(bgmName == "clear" || bgmName == "gameover"){

			bgm.loop = false;
		}
		else{

			bgm.loop = true;
		}

		bgm.Play();
	}

	public void Stop_bgm(){
		
		bgm.Stop();
	}

	public void Pause_bgm(){
		
		bgm.Pause();
	}

	public void Resume_bgm(){

		bgm.Play();
	}


	public void Play_effect(AudioClip clip){

		effect.clip = clip;
		effect.Play();
	}

	//=========================================
	
	public void Sfx_Start(){
		
		effect.clip = stageStart;
		effect.Play();
	}

	public void Sfx_BtnChapter(){
	
		effect.clip = button_chapter;
		effect.Play();
	}

	public void Sfx_BtnStage(){

		effect.clip = button_stage;
		effect.Play();
	}
	
	public void Sfx_BtnNomal(){
		
		effect.clip = button_nomal;
		effect.Play();
	}
	
	public void Sfx_BtnDraw(){
		
		effect.clip = button_draw;
		effect.Play();
	}
	public void Sfx_BtnWhoosh(){
		
		effect.clip = button_whoosh;
		effect.Play();
	}

	public void Sfx_BtnElec(){
		
		effect.clip = button_elec;
		effect.Play();
	}

	public void Sfx_ControlCube(){

		effect.clip = moveCube;
		effect.Play();
	}

	public void Sfx_UnlockDoor(){

		effect.clip = unlockDoor;
		effect.Play();
	}

	public void Sfx_UseItem(){

		effect.clip = useItem;
		effect.Play();
	}

	public void Sfx_GetItem(){

		effect.clip = getItem;
		effect.Play();
	}

	public void Sfx_DetailView(){
		
		effect.clip = detailView;
		effect.Play();
	}

	public void Sfx_MoveStart(){

		effect.clip = moveStart;
		effect.Play();
	}
	
	public void Sfx_MoveComplete(){

		effect.clip = moveComplete;
		effect.Play();
	}

	public void Sfx_Rotation(){

		effect.clip = rotation;
		effect.Play();
	}

	//================ 퍼즐

	public void Sfx_PuzzleStart(){

		effect.clip = puzzleSTart;
		effect.Play();
	}
	
	public void Sfx_PuzzleClear(){

		effect.clip = puzzleClear;
		effect.Play();
	}

	public void Sfx_PuzzleFaild(){

		effect.clip = puzzleFaild;
		effect.Play();
	}

	//======================= 퍼즐_화살 =======================

	public void Sfx_Arrow_Shoot(){ //화살 발사 소리

		effect.clip = arrowShoot;
		effect.Play();
	}
	
	/// <summary>
	/// True picks the hit clip and false the miss clip; either one plays on the shared effect
	/// source.
	/// </summary>
	public void Sfx_Arrow_Hit(bool isHit){ //적중 소리: 맞으면 true, 틀리면 false

		if(isHit){
			effect.clip = arrowHitTrue;
		}
		else{
			effect.clip = arrowHitFalse;
		}

		effect.Play();
	}
	
	public void Sfx_Chapter_Lock(){
		
		effect.clip = chapterLock;
		effect.Play();
	}
}

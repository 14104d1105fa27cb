/*
 * Acts as the entry point for the in-room puzzles. Each Do_ method plays the start sound, shows
 * the shared puzzle UI, activates one entry of puzzles by fixed index and hands it its setting.
 * Puzzles report back through PuzzleClear, PuzzlFailedEffect and the shared isMassage flag. Both
 * closing paths destroy every object tagged PuzzleIntance, hide all puzzles and the UI, and return
 * touch control to PlayManager; only the clear path marks the event complete.
 */
using UnityEngine;
using System.Collections;

public class Puzzle_Ctrl : MonoBehaviour {

	private static Puzzle_Ctrl _instance;
	
	/// <summary>
	/// Found lazily on first use and cached; logs an error and returns null when no instance is in
	/// the scene.
	/// </summary>
	public static Puzzle_Ctrl Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(Puzzle_Ctrl)) as Puzzle_Ctrl;
				if(_instance == null) {
					Debug.LogError("Not Found Manager!!");
				}
			}
			return _instance;
		}
	}
	
	public GameObject default_UI;
	public GameObject clear;
	public GameObject[] puzzles;
	public GameObject puzzleArrow;

	/// <summary>
	/// Set by puzzles while a message or result animation runs; it makes the close button and the
	/// dial's input do nothing.
	/// </summary>
	public bool isMassage;

	//====== 자물쇠 퍼즐
	public void Do_Locker1(string passWord){

		PuzzleStart();

		default_UI.SetActive(true);
		puzzles[0].SetActive(true);
		puzzles[0].GetComponent<Puzzle_Locker1>().DefaultSetting();
		puzzles[0].GetComponent<Puzzle_Locker1>().passNumber = passWord;
	}
	
	//===== 다이얼 퍼즐
	public void Do_Dial(string dialKey){

		PuzzleStart();

		default_UI.SetActive(true);
		puzzles[1].SetActive(true);
		// dialKey must be set before Reset, which copies it into the dial's label.
		puzzles[1].GetComponent<Puzzle_Dial>().dialKey = dialKey;
		puzzles[1].GetComponent<Puzzle_Dial>().Reset();
	}
	
	//====== 사진조각 퍼즐
	public void Do_Piece(int level){

		PuzzleStart();

		default_UI.SetActive(true);
		puzzles[2].SetActive(true);
		puzzles[2].GetComponent<PuzzlePieceManager>().SetLevel(level);
	}
	
	//====== 블록이동 퍼즐
	public void Do_Order(string array){

		PuzzleStart();

		default_UI.SetActive(true);
		puzzles[3].SetActive(true);
		puzzles[3].GetComponent<PuzzleShiftManager>().Reset(array);
	}
	
	//====== 화살 퍼즐
	public void Do_Arrow(int level){
		
		PuzzleStart();

		// Unlike the other puzzles, this one leaves default_UI hidden and activates puzzleArrow as
		// well.
		puzzles[4].SetActive(true);
		puzzleArrow.SetActive(true);
		Puzzle_Arrow_manager.Instance.myLevel = level;
		Puzzle_Arrow_manager.Instance.Reset();
	}

	//======= 퍼즐 종료
	public void Btn_PuzleClose(){

		if(isMassage){
			return;
		}
		
		SoundManager.Instance.Sfx_BtnNomal();
		
		GameObject[] puzzleInstances = GameObject.FindGameObjectsWithTag("PuzzleIntance");
		
		for(int i=0; i<puzzleInstances.Length; i++){
			
			Destroy(puzzleInstances[i]);
		}
		
		for(int i=0;i<puzzles.Length;i++){
			puzzles[i].SetActive(false);
		}

		default_UI.SetActive(false);
		
		PlayManager.Instance.DefaultTouch();
		
		PlayManager.Instance.StopEvent();
	}
	
	private void PuzzleStart(){

		SoundManager.Instance.Sfx_PuzzleStart();
	}

	public void PuzzleClear(){

		SoundManager.Instance.Sfx_PuzzleClear();
		
		clear.SetActive(true);
		clear.GetComponent<TweenScale>().ResetToBeginning();
		clear.GetComponent<TweenScale>().Play(true);
		
		StartCoroutine(Clear());
	}

	/// <summary>
	/// Waits two seconds so the clear tween can show before the puzzle is torn down, then sets
	/// PlayEvent.isPuzzleComplete, which the close button never does.
	/// </summary>
	IEnumerator Clear(){
		
		yield return new WaitForSeconds(2);
		
		clear.SetActive(false);
		
		GameObject[] puzzleInstances = GameObject.FindGameObjectsWithTag("PuzzleIntance");
		
		for(int i=0;i<puzzleInstances.Length;i++){
			
			Destroy(puzzleInstances[i]);
		}
		
		for(int i=0;i<puzzles.Length;i++){
			puzzles[i].SetActive(false);
		}

		default_UI.SetActive(false);
		
		PlayEvent.isPuzzleComplete = true;
		
		PlayManager.Instance.DefaultTouch();
	}
	
	public void PuzzlFailedEffect(){
		
		SoundManager.Instance.Sfx_PuzzleFaild();
	}
}

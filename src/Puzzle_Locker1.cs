/*
 * Runs a four-slot keypad lock: each key press shows its sprite in the next slot of displayNum,
 * moves a blinking cursor on and appends the key to myNumber. The fourth press locks the keypad
 * and compares myNumber with passNumber, then runs either the failure or the success coroutine.
 * Failure flashes red, shows an error message and after two seconds calls DefaultSetting to start
 * over; success flashes cyan and calls Puzzle_Ctrl's clear.
 */
using UnityEngine;
using System.Collections;

public class Puzzle_Locker1 : MonoBehaviour {
	
	public Puzzle_Ctrl puzzleCtrl;

	public GameObject displayCusor;
	public GameObject message;

	/// <summary>
	/// Only slots 1 to 4 are used; every loop and SetNumber skip index 0.
	/// </summary>
	public UISprite[] displayNum;

	/// <summary>
	/// Indexed 0 to 9 for the digit keys, 10 for sharp and 11 for star.
	/// </summary>
	public TweenAlpha[] ta_keys;


	#region 퍼즐
		public string passNumber;
	#endregion

	private string myNumber;
	private int inputCount;
	/// <summary>
	/// Local lock, separate from puzzleCtrl.isMassage: it stops the cursor loop and makes every key
	/// handler return.
	/// </summary>
	private bool isMassage;
	
	/// <summary>
	/// Called by Puzzle_Ctrl on each opening and after each failure; clearing isMassage first lets
	/// the new cursor loop run.
	/// </summary>
	public void DefaultSetting(){
		
		isMassage = false;
		StartCoroutine(CusorAnimation());
		
		displayCusor.transform.position = displayNum[1].transform.position;
		inputCount = 1;
		myNumber = "";
		for(int i = 1; i<displayNum.Length; i++){
			displayNum[i].spriteName = "puzzle_locker1_input_empty";
		}
		
		message.SetActive(false);
	}
	
	/// <summary>
	/// Blinks in half-second steps and ends at the first check after isMassage turns true.
	/// </summary>
	IEnumerator CusorAnimation(){
		
		while(!isMassage){
			
			displayCusor.SetActive(true);
			yield return new WaitForSeconds(0.5f);
			displayCusor.SetActive(false);
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	IEnumerator DisplayMessage_Failed(){
		
		for(int i = 1; i<displayNum.Length; i++){
			displayNum[i].color = Color.red;
		}
		
		yield return new WaitForSeconds(0.3f);
		
		for(int i 	= 1; i<displayNum.Length; i++){
			displayNum[i].spriteName = "puzzle_locker1_input_empty";
		}
		
		for(int i = 1; i<displayNum.Length; i++){
			displayNum[i].color = Color.white;
		}
		
		message.SetActive(true);
		message.GetComponent<TweenAlpha>().ResetToBeginning();
		message.GetComponent<TweenAlpha>().Play(true);
		
		message.GetComponent<UISprite>().spriteName = "puzzle_locker1_message_error";
		
		puzzleCtrl.PuzzlFailedEffect();
		
		yield return new WaitForSeconds(2);
		
		message.GetComponent<TweenAlpha>().enabled = false;
		message.SetActive(false);
		
		DefaultSetting();
	}
	
	/// <summary>
	/// Also raises the shared flag, so the close button is ignored for one second while the clear
	/// plays; the local lock stays set, so the keypad stays dead.
	/// </summary>
	IEnumerator DisplayMessage_Success(){
		
		puzzleCtrl.isMassage = true;
		
		for(int i = 1; i<displayNum.Length; i++){
			displayNum[i].color = Color.cyan;
		}
		
		yield return new WaitForSeconds(0.3f);
		
		for(int i 	= 1; i<displayNum.Length; i++){
			displayNum[i].spriteName = "puzzle_locker1_input_empty";
		}
		
		for(int i = 1; i<displayNum.Length; i++){
			displayNum[i].color = Color.white;
		}
		
		message.SetActive(true);
		message.GetComponent<UISprite>().spriteName = "puzzle_locker1_message_open";
		message.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);

		puzzleCtrl.PuzzleClear();

		yield return new WaitForSeconds(1);
		
		puzzleCtrl.isMassage = false;

		Debug.Log("Puzzle Success!! Do Later Event");
	}
	
	
	void SetNumber(string clickNum){
		
		// Key names serve both as sprite suffixes and as the entered code, so sharp and star
		// append whole words: pressing 1, star, 2, 3 gives 1star23.
		string _imageName = "puzzle_locker1_input_" + clickNum;
		
		// inputCount is the slot being filled; each case moves the cursor to the following slot,
		// and the fourth case hides it instead.
		switch(inputCount){
		case 1:
			
			displayCusor.transform.position = displayNum[2].transform.position;
			displayNum[1].spriteName = _imageName;

			myNumber = myNumber + clickNum;

			break;
		case 2:
			displayCusor.transform.position = displayNum[3].transform.position;
			displayNum[2].spriteName = _imageName;
			
			myNumber = myNumber + clickNum;

			break;
		case 3:
			displayCusor.transform.position = displayNum[4].transform.position;
			displayNum[3].spriteName = _imageName;
			
			myNumber = myNumber + clickNum;

			break;
		case 4:
			displayCusor.SetActive(false);
			
			displayNum[4].spriteName = _imageName;

			myNumber = myNumber + clickNum;
			isMassage = true;

			if(passNumber == myNumber){
				
				StartCoroutine(DisplayMessage_Success());
			}
			else{
				
				StartCoroutine(DisplayMessage_Failed());
			}

			break;
		}
		
		// Wraps 4 back to 1 for the next attempt.
		if(inputCount < 4){
			inputCount ++;
		}
		else if(inputCount >= 4){
			
			inputCount = 1;
		}
	}
	
	/// <summary>
	/// Every key handler follows the same steps: ignore input while locked, play the key sound,
	/// replay that key's fade tween, then pass the key name on.
	/// </summary>
	public void OnClick_btn0(){
		
		if(isMassage){
			return;
		}
		
		SoundManager.Instance.Sfx_BtnElec();
		
		ta_keys[0].ResetToBeginning();
		ta_keys[0].Play(true);
		SetNumber("0");
	}
	
	public void OnClick_btn1(){
		if(isMassage){
			return;
		}
		
		SoundManager.Instance.Sfx_BtnElec();
		
		ta_keys[1].ResetToBeginning();
		ta_keys[1].Play(true);
		SetNumber("1");
	}
	
	public void OnClick_btn2(){
		if(isMassage){
			return;
		}
		
		SoundManager.Instance.Sfx_BtnElec();
		
		ta_keys[2].ResetToBeginning();
		ta_keys[2].Play(true);
		SetNumber("2");
	}
	
	public void OnClick_btn3(){
		if(isMassage){
			return;
		}
		
		SoundManager.Instance.Sfx_BtnElec();
		
		ta_keys[3].ResetToBeginning();
		ta_keys[3].Play(true);
		SetNumber("3");
	}
	
	public void OnClick_btn4(){
		if(isMassage){
			return;
		}
		
		SoundManager.Instance.Sfx_BtnElec();
		
		ta_keys[4].ResetToBeginning();
		ta_keys[4].Play(true);
		SetNumber("4");
	}
	
	public void OnClick_btn5(){
		if(isMassage){
			return;
		}
		
		SoundManager.Instance.Sfx_BtnElec();
		
		ta_keys[5].ResetToBeginning();
		ta_keys[5].Play(true);
		SetNumber("5");
	}
	
	public void OnClick_btn6(){
		if(isMassage){
			return;
		}
		
		SoundManager.Instance.Sfx_BtnElec();
		
		ta_keys[6].ResetToBeginning();
		ta_keys[6].Play(true);
		SetNumber("6");
	}
	
	public void OnClick_btn7(){
		if(isMassage){
			return;
		}
		
		SoundManager.Instance.Sfx_BtnElec();
		
		ta_keys[7].ResetToBeginning();
		ta_keys[7].Play(true);
		SetNumber("7");
	}
	
	public void OnClick_btn8(){
		if(isMassage){
			return;
		}
		
		SoundManager.Instance.Sfx_BtnElec();
		
		ta_keys[8].ResetToBeginning();
		ta_keys[8].Play(true);
		SetNumber("8");
	}
	
	public void OnClick_btn9(){
		if(isMassage){
			return;
		}
		
		SoundManager.Instance.Sfx_BtnElec();
		
		ta_keys[9].ResetToBeginning();
		ta_keys[9].Play(true);
		SetNumber("9");
	}
	
	public void OnClick_btnSharp(){
		if(isMassage){
			return;
		}
		
		SoundManager.Instance.Sfx_BtnElec();
		
		ta_keys[10].ResetToBeginning();
		ta_keys[10].Play(true);
		SetNumber("sharp");
	}
	
	public void OnClick_btnStar(){
		if(isMassage){
			return;
		}
		
		SoundManager.Instance.Sfx_BtnElec();
		
		ta_keys[11].ResetToBeginning();
		ta_keys[11].Play(true);
		SetNumber("star");
	}
}

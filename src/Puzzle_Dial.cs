/*
 * Runs a combination dial: a drag rotates the dial sprite, and the release snaps it to one of ten
 * 36-degree detents. The number of detents moved in the drag's direction is then checked against
 * the next letter-digit pair of dialKey. A correct pair advances dialKeyProgress by two, a wrong
 * one resets the whole dial, and a full match hands over to Puzzle_Ctrl's clear. Input is ignored
 * while a result tween holds the shared isMassage flag.
 */
using UnityEngine;

public class Puzzle_Dial : MonoBehaviour {

	public Puzzle_Ctrl puzzleCtrl;
	public Camera nguiCamera;

	public UILabel DialKey;
	public GameObject dialSprite;
	
	public TweenAlpha successSprite;
	public TweenAlpha failSprite;
	public TweenAlpha clearSprite;
	

	public string dialKey;

	/// <summary>
	/// Index into dialKey: even values point at a direction letter, odd ones at its digit.
	/// </summary>
	private int dialKeyProgress = 0;
	private Vector2 oldPosition = new Vector2(0, 0);
	private float direction = 1;
	private float distance = 0;
	private bool mousePress = false;

	/// <summary>
	/// Detent index where the last turn stopped; each turn's count is measured from it.
	/// </summary>
	private int beforeKey;
	private int moveKey;
	
	void Start () {
		
		if(!VerifyDialString(dialKey)){
			Debug.LogError("dialKey not valid!!!");
		}
	}

	public void Reset(){

		clearSprite.gameObject.SetActive(false);
		
		dialKeyProgress = 0;
		dialSprite.transform.eulerAngles = new Vector3(0, 0, 0);
		
		DialKey.text = dialKey;
		
		beforeKey = 0;
		moveKey = 0;
		direction = 1;
		
		mousePress = false;
		distance = 0;
	}
	
	/// <summary>
	/// Accepts only non-empty, even-length strings that alternate L or R with a digit from 1 to 9;
	/// a zero digit fails, so L3R5 passes but L0 does not.
	/// </summary>
	private bool VerifyDialString(string str){
		
		if(((str.Length) == 0) || ((str.Length%2) == 1)){
			return false;
		}
		
		for(int i=0; i<str.Length; i++){
			
			if(i%2 == 0){
				if(str[i] != 'L' && str[i] != 'R'){
					return false;
				}
			}
			else{
				if(str[i]-48 <= 0 || str[i]-48 > 9){
					return false;
				}
			}
		}
		
		return true;
	}

	private void Fail(){
		
		puzzleCtrl.isMassage = true;
		
		failSprite.onFinished.Clear();
		
		// MessageComplete clears isMassage when the tween ends, which reopens input.
		failSprite.onFinished.Add(new EventDelegate(this, "MessageComplete"));
		
		failSprite.ResetToBeginning();
		failSprite.Play(true);
		puzzleCtrl.PuzzlFailedEffect();

		Reset();
	}

	private void Success(){
		
		if(dialKeyProgress == dialKey.Length){
			
			clearSprite.gameObject.SetActive(true);
			
			clearSprite.onFinished.Add(new EventDelegate(this, "MessageComplete"));
			
			clearSprite.ResetToBeginning();
			
			puzzleCtrl.isMassage = true;
			
			clearSprite.Play(true);
			
			puzzleCtrl.PuzzleClear();
		}
		else{

			puzzleCtrl.isMassage = true;

			successSprite.onFinished.Clear();
			
			successSprite.onFinished.Add(new EventDelegate(this, "MessageComplete"));
			
			successSprite.ResetToBeginning();
			successSprite.Play(true);
		}
	}

	private void MessageComplete(){
		puzzleCtrl.isMassage = false;
	}

	void Update () {
		
		if(puzzleCtrl.isMassage){
			
			return;
		}
		
		if(Input.GetMouseButtonDown(0)){
			
			oldPosition = Input.mousePosition;
		}
		else if(Input.GetMouseButtonUp(0) && mousePress){
			
			// Only a release after a drag counts as a turn, so a tap changes nothing.
			// Snaps to the nearest 36-degree detent. For example, 100 degrees gives _k=2 with a
			// remainder of 28, which is at least 18, so it rounds up to detent 3 at 108 degrees.
			int _key = (int)dialSprite.transform.eulerAngles.z;
			
			int _k = _key/36;
			
			if((_key - _k*36) < 18){
				
				_key = _k *36;
			}
			else{
				
				_k = _k + 1;
				_key = _k *36;
			}
			
			// Counts detents in the chosen direction, wrapping at ten: turning +1 from detent 8 to
			// detent 2 gives 2 + 10 - 8 = 4.
			if(direction > 0){
				if(_k >= beforeKey){
					moveKey = _k - beforeKey;
				}
				else{
					moveKey = _k + 10 - beforeKey;
				}

				DialKey.text = "Left: " + moveKey;
			}
			else{
				if(_k <= beforeKey){
					moveKey = beforeKey - _k;
				}
				else{
					moveKey = beforeKey + 10 - _k;
				}

				DialKey.text = "Right: " + moveKey;
			}
			
			dialSprite.transform.eulerAngles = new Vector3(0, 0, _key);
			
			beforeKey = _k;
			
			mousePress = false;
			
			// The direction must match the letter before the digit is compared with moveKey; a
			// wrong direction fails without reading the digit.
			char ch = dialKey[dialKeyProgress];
			
			if(ch == 'L' && direction > 0){
				
				dialKeyProgress ++;
				
				int num = dialKey[dialKeyProgress]-48;
				
				if(num == moveKey){
					
					dialKeyProgress ++;
					Success();
				}
				else{
					
					Fail();
				}
				
			}
			else if(ch == 'R' && direction < 0){
				
				dialKeyProgress ++;
				
				int num = dialKey[dialKeyProgress]-48;
				if(num == moveKey){
					
					dialKeyProgress ++;
					Success();
				}
				else{
					
					Fail();
				}
			}
			else{
				
				Fail();
			}
			
		}
		
		if(Input.GetMouseButton(0)){
			
			distance = Vector2.Distance(oldPosition,Input.mousePosition);
			
			// Direction is fixed by the first moving frame of a drag and kept until release.
			if(distance > 0){
				
				if(!mousePress){
					
					Vector3 pos = nguiCamera.ScreenToWorldPoint(Input.mousePosition);
					
					float x = oldPosition.x - Input.mousePosition.x;
					float y = oldPosition.y - Input.mousePosition.y;
					
					float absX = Mathf.Abs(x);
					float absY = Mathf.Abs(y);
					
					
					// Mostly horizontal drags use whether the touch is above or below the dial
					// centre, and vertical ones whether it is left or right; below centre,
					// dragging right gives +1.
					if(absX > absY){
						if(transform.position.y > pos.y){
							if(x < 0){
								direction = 1;
							}
							else{
								direction = -1;
							}
						}
						else{
							if(x < 0){
								direction = -1;
							}
							else{
								direction = 1;
							}
						}
					}
					else{
						if(transform.position.x < pos.x){
							if(y < 0){
								direction = 1;
							}
							else{
								direction = -1;
							}
						}
						else{
							if(y < 0){
								direction = -1;
							}
							else{
								direction = 1;
							}
						}
					}
					
					if(direction > 0){
						DialKey.text = "Left";
					}
					else{
						DialKey.text = "Right";
					}
				}
				
				mousePress = true;
			}
			
			oldPosition = Input.mousePosition;
			
			// Each frame turns the sprite by half the pointer's travel in pixels, signed by
			// direction.
			dialSprite.transform.Rotate(new Vector3(0 , 0 , (distance * 0.5f * direction)));
		}
	}
}

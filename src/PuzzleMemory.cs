/*
 * A memory card that shows its front for a set time, turns face down, and then flips face up when
 * clicked, asking PuzzleMemoryManager whether it is the next card sought. A flip rotates the card
 * to 90 degrees, swaps the sprite while it is edge-on, and rotates it back. bClick locks clicks
 * while a flip runs or after a right guess.
 */
using UnityEngine;

public class PuzzleMemory : MonoBehaviour {

	private int memoryIndex;

	private Sprite backSprite;
	private Sprite frontSprite;
	private bool bClick = false;
	
	private bool bFront = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void SetFlipSprite() {
		Debug.Log ("Front : " + bFront);
		if (bFront) {
			UI2DSprite sprite = gameObject.GetComponent<UI2DSprite>();
			sprite.sprite2D = frontSprite;

			UIButton button = gameObject.GetComponent<UIButton>();
			button.normalSprite2D = frontSprite;
		} else {
			UI2DSprite sprite = gameObject.GetComponent<UI2DSprite>();
			sprite.sprite2D = backSprite;

			UIButton button = gameObject.GetComponent<UIButton>();
			button.normalSprite2D = backSprite;
		}
	}

	private void OnCompleteRotate() {
		SetFlipSprite ();

		iTween.RotateTo(gameObject, iTween.Hash("y", 0 , "time" , 0.5f, "oncomplete" , "OnCompleteRotateDone"));
	}

	/// <summary>
	/// A face-up card that is correct stays locked open; a wrong one turns back down, and landing
	/// face down unlocks clicks.
	/// </summary>
	private void OnCompleteRotateDone() {
		if (bFront) {
			if (PuzzleMemoryManager.instance.CheckSussess(memoryIndex)) {
				bClick = true;
			} else {
				bFront = !bFront;
				iTween.RotateTo(gameObject, iTween.Hash("y", 90 , "time" ,0.5f, "oncomplete" , "OnCompleteRotate"));
			}
		} else {
			bClick = false;
		}
	}

	public void SetSprite(int x, int y, int index, int size,float time, int screenwidth, int screenborder, Sprite front, Sprite back) {
		memoryIndex = index;
		frontSprite = front;
		backSprite = back;
		
		SetFlipSprite ();
		
		int tileWidth = 120;
		
		// Cells are 120 units wide; with size 4 the columns sit at -180, -60, 60 and 180, and
		// every row is raised by 300.
		transform.localPosition = new Vector3(x * tileWidth + tileWidth/2 - (tileWidth * size)/2,y * tileWidth + tileWidth/2 - (tileWidth * size)/2 + 300, 0);

		Invoke ("ViewTimeProcess", time);

		// Clicks stay locked through the view time until the first flip lands face down.
		bClick = true;
	}

	private void ViewTimeProcess() {
		bFront = !bFront;
		iTween.RotateTo(gameObject, iTween.Hash("y", 90 , "time" ,0.5f, "oncomplete" , "OnCompleteRotate"));
	}

	public void OnClick() {
		Debug.Log ("Clicked");
		if (!bClick) {
			bFront = !bFront;
			iTween.RotateTo(gameObject, iTween.Hash("y", 90 , "time" ,0.5f, "oncomplete" , "OnCompleteRotate"));
			bClick = true;
		}
	}

}

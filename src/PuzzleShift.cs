/*
 * Drives one block in a row of swap-puzzle blocks. SetSprite sizes the block, places it in its
 * slot and starts an idle bob; SetSelected shows the selection frame and lowers the block. MoveTo
 * slides it to another slot while scaling it and shifting its draw depth. When the slide ends,
 * iTween calls CheckSuccessBig or CheckSuccessSmall, which undo the depth shift, re-enable the
 * collider, restart the bob and ask PuzzleShiftManager to check the order.
 */
using UnityEngine;

public class PuzzleShift : MonoBehaviour {
	
	public UISprite selectStrite = null;
	
    private BoxCollider2D boxCollider;
	private int shiftIndex;
	private int shiftWidth;

    public int ShiftIndex {
        get { return shiftIndex; }
    }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetSprite(int index, int total, int screenwidth, Sprite sprite, GameObject bottomBeam = null) {
	    UI2DSprite uiSprite = gameObject.GetComponent<UI2DSprite>();
		boxCollider = gameObject.GetComponent<BoxCollider2D>();
		
		uiSprite.sprite2D = sprite;
		
		// Slot width; e.g. a screenwidth of 720 with 4 blocks gives 180.
		shiftWidth = screenwidth / total;
		
		// Only a sprite wider than its slot is shrunk, together with the selection frame, to a
		// square the slot's width.
		if (uiSprite.width > shiftWidth) {
		    uiSprite.width = uiSprite.height = selectStrite.height = selectStrite.width = shiftWidth;
		}
		
		
		// Centres the slots on 0: with 720 and 4 blocks, index 1 lands at 180 - 360 + 90 = -90,
		// and the slots sit at -270, -90, 90 and 270.
		int posX = index * shiftWidth - screenwidth / 2 + shiftWidth / 2;
		
		transform.localPosition = new Vector3(posX, 0, 0);
		transform.localScale = new Vector3(1, 1, 1);
		
		
		if(bottomBeam != null)
		   bottomBeam.transform.localPosition = new Vector3(posX, -28, 0);
		
		shiftIndex = index;
		
	    iTween.MoveTo(gameObject, iTween.Hash("y", 10, "islocal", true, "time", 1.5f, "easetype", iTween.EaseType.easeInOutCubic, "looptype", iTween.LoopType.pingPong));
	}
	
	public void SetSelected() {
		selectStrite.enabled = true;
		iTween.MoveTo(gameObject, iTween.Hash("y", 0, "islocal", true, "time", 0.1f, "easetype", iTween.EaseType.linear));
	}
	
	/// <summary>
	/// The block with big set grows and is raised one depth step so it passes in front of the other
	/// block, which shrinks and drops one step. The collider stays off until the slide ends, so the
	/// block cannot be tapped mid-move.
	/// </summary>
	public void MoveTo(int mx, bool big) {
	    int offset = mx - shiftIndex;
	    
	    if (big) { // one move big
		    iTween.MoveTo(gameObject, iTween.Hash("x", transform.localPosition.x + offset * shiftWidth, "islocal", true, "time", 0.8f,  "easetype", iTween.EaseType.easeInOutCirc, "oncomplete", "CheckSuccessBig"));
	        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(2,2,2), "time", 0.4f, "easetype", iTween.EaseType.linear));
	        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1,1,1), "time", 0.4f, "delay", 0.4f, "easetype", iTween.EaseType.linear));
            var sprite = gameObject.GetComponent<UI2DSprite>();
            ++sprite.depth;
	    } else { // one move small
		    iTween.MoveTo(gameObject, iTween.Hash("x", transform.localPosition.x + offset * shiftWidth, "islocal", true, "time", 0.8f,  "easetype", iTween.EaseType.easeInOutCirc, "oncomplete", "CheckSuccessSmall"));
	        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(0.5f,0.5f,0.5f), "time", 0.4f, "easetype", iTween.EaseType.linear));
	        iTween.ScaleTo(gameObject, iTween.Hash("scale", new Vector3(1,1,1), "time", 0.4f, "delay", 0.4f, "easetype", iTween.EaseType.linear));
            var sprite = gameObject.GetComponent<UI2DSprite>();
            --sprite.depth;
	    }
		selectStrite.enabled = false;
		shiftIndex = mx;
		boxCollider.enabled = false;
	}

	private void CheckSuccess() {
		boxCollider.enabled = true;
		PuzzleShiftManager.instance.CheckSuccess();
		iTween.MoveTo(gameObject, iTween.Hash("y", 10, "islocal", true, "time", 1.5f, "easetype", iTween.EaseType.easeInOutCubic, "looptype", iTween.LoopType.pingPong));
	}
	
    private void CheckSuccessBig() {
	    var sprite = gameObject.GetComponent<UI2DSprite>();
        --sprite.depth;
		CheckSuccess();
	}
	
    private void CheckSuccessSmall() {
	    var sprite = gameObject.GetComponent<UI2DSprite>();
        ++sprite.depth;
		CheckSuccess();
	}
}

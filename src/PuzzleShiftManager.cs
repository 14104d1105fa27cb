using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Looks up the sprites of one sheet by name. Asking for a missing name gives index -1, which makes
/// the array access throw.
/// </summary>
public class SpriteCollection {
	private Sprite[] sprites;
		
	private string[] names;


	public SpriteCollection(string spritesheet){					
		sprites = Resources.LoadAll<Sprite>(spritesheet);
		names = new string[sprites.Length];
		for(int j=0; j< names.Length; j++){
			names[j] = sprites[j].name;
		}
	}
	
	public Sprite GetSprite(string name){		
		return sprites[Array.IndexOf(names, name)];
	}
}

public class PuzzleShiftManager : MonoBehaviour
{
	private static PuzzleShiftManager _instance;
    public static PuzzleShiftManager instance {
        get {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<PuzzleShiftManager>();
            }
            return _instance;
        }
    }
    
    public Puzzle_Ctrl puzzleCtrl;
    public GameObject objShift;

    public GameObject objBottomBeam;

    public Camera uiCamera;
    
    private int screenWidth = 800;
    private int screenBoder = 80;
    
	private bool isComplete = false;
	
	private int totalShift;

	private int[] boardArray;

	/// <summary>
	/// The target order from Reset(string strCollect); each entry is a block number starting at 0.
	/// </summary>
	private int[] boardArrayCollect; // Reset(string strCollect)
	
	private string spritepath = "Atlas/png/Puzzle_order/";
	private string spriteCollectionName = "puzzle_order_cubes";

	private SpriteCollection spriteCollection;
	
	private PuzzleShift shiftSelected;
	
	/// <summary>
	/// strCollect gives the target order with one digit per block, starting from '1'. "312" means
	/// slot 0 must end up holding block 2. Digits out of range or repeated are only logged, so more
	/// than 9 blocks cannot be written this way.
	/// </summary>
	public void Reset(string strCollect) {
        UIRoot parent = NGUITools.FindInParents<UIRoot>(gameObject);
        // Turns the screen width into NGUI virtual pixels, e.g. a 1920x1080 screen with
        // activeHeight 720 gives 1280.
        float pxratio = (float)parent.activeHeight / Screen.height;
	    screenWidth = (int)Mathf.Ceil(Screen.width * pxratio); 
		spriteCollection = new SpriteCollection(spritepath + spriteCollectionName);
		totalShift = strCollect.Length;
		
		boardArray = new int[totalShift];
		boardArrayCollect = new int[totalShift];
		
		for (int j = 0; j < totalShift; ++j) {
			boardArrayCollect[j] = strCollect[j] - '1';
			if (boardArrayCollect[j] < 0 || boardArrayCollect[j] >= totalShift){
				Debug.LogError("숫자범위가 벗어 났습니다.");
			}
			for (int i = 0; i < j; ++i) {
				if (boardArrayCollect[i] == boardArrayCollect[j]) {
				    Debug.LogError("중복 숫자가 있습니다.");
				}
			}
			
			// Blocks start in their own order, so a target of "123..." is already solved but not
			// checked until the first swap.
			boardArray[j] = j;
			var objBottom = NGUITools.AddChild(this.gameObject, objBottomBeam);
			
			var obj = NGUITools.AddChild(this.gameObject, objShift);
			var shiftObj = obj.GetComponent<PuzzleShift>();
			// Block j uses the sprite named "<sheet>_j".
			shiftObj.SetSprite(j, totalShift, screenWidth - screenBoder , spriteCollection.GetSprite(spriteCollectionName + "_" + j), objBottom);
        }
    }
    
    /// <summary>
    /// Swaps the two blocks' places in boardArray, then animates both. The selected block takes the
    /// big path; the block tapped second takes the small one. The selection is taken before the
    /// wait, so a tap during it starts a new selection.
    /// </summary>
    IEnumerator DoShift(PuzzleShift shift) {
        PuzzleShift selected = shiftSelected;
        shiftSelected = null;
        yield return new WaitForSeconds(0.1f);
		SoundManager.Instance.Sfx_BtnDraw();
        int ox = selected.ShiftIndex;
        int tx = shift.ShiftIndex;
        
        int tmp = boardArray[ox];
        boardArray[ox] = boardArray[tx];
        boardArray[tx] = tmp;
        
        if (shift != selected)
            shift.MoveTo(ox, false);
        selected.MoveTo(tx, true);
    }

	// Update is called once per frame
	void Update () {
	    if (isComplete)
            return;
	  
	    if (Input.GetMouseButtonDown(0)) {
			Vector2 rayPos = uiCamera.ScreenToWorldPoint(Input.mousePosition);
			var ray = new Ray2D(rayPos, Vector2.zero);
			var hit = Physics2D.Raycast(ray.origin, ray.direction );			
			if (hit.collider != null) {
				SoundManager.Instance.Sfx_BtnNomal();
				var shift = hit.collider.gameObject.GetComponent<PuzzleShift>();
				if (shiftSelected == null) {
			        shift.SetSelected();
			        shiftSelected = shift;
				} else {
			        // Tapping the selected block again swaps it with itself, with one move.
			        shift.SetSelected();
				    StartCoroutine(DoShift(shift));
				}
			}
		}
	}

	/// <summary>
	/// Both moving blocks call this when they arrive. isComplete makes later taps do nothing, and
	/// a second call after the clear returns at once.
	/// </summary>
	public bool CheckSuccess()
    {
        if (isComplete)
            return true;
        bool result = true;
        
        for (int j = 0; j < totalShift; ++j) {
            if (boardArray[j] != boardArrayCollect[j]) {
                result = false;
                break;
            }
        }
        
        if (result) {
            isComplete = true;
             
         	PlayEvent.isPuzzleComplete = true;
            puzzleCtrl.isMassage = false;
            puzzleCtrl.PuzzleClear();
        }
        
        return result;
    }
}

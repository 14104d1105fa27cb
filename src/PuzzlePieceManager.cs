/*
 * Runs a sliding-tile puzzle on a square grid with one empty cell. SetLevel calls Reset, which
 * fills boardArray, scrambles it with Suffle by sliding the empty cell around, and spawns one
 * PuzzlePiece for each filled cell. Update turns a tap on a piece into a MoveTo on the grid,
 * counts the move and starts the piece's animation. CheckSuccess decrements that count and clears
 * the puzzle only when the grid is solved and the count is back to zero. boardArray is indexed
 * [column, row] and holds each piece's solved index, or -1 for the empty cell.
 */
using UnityEngine;
using System;

public class PuzzlePieceManager : MonoBehaviour
{
    private static PuzzlePieceManager _instance;
    /// <summary>
    /// Finds the manager in the scene on first use and caches it; stays null when the scene has
    /// none.
    /// </summary>
    public static PuzzlePieceManager instance {
        get {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<PuzzlePieceManager>();
            }
            return _instance;
        }
    }
    
    private enum PuzzlePieceState {
        eSetup = 0,
        eRunning,
        eEnd
    }
    
    public Puzzle_Ctrl puzzleCtrl;
    public Camera uiCamera;
    
    System.Random rnd = new System.Random(); // Do not change to UnityEngine.Random

    public GameObject objPiece;
    public Texture tex;
    
    /// <summary>
    /// Board width in UI units; dividing it by boardWidth gives one cell's size, e.g. 384 / 3 = 128
    /// per cell.
    /// </summary>
    private int screenWidth = 384;
    
    private bool isComplete = false;

    /// <summary>
    /// In the solved layout cell [i, j] holds j * boardWidth + i, so on a 3x3 board [2, 1] holds 5,
    /// and the bottom-right cell is the empty one (-1).
    /// </summary>
    private int[, ] boardArray;
    
    private int boardWidth = 2;
    private int boardHeight = 2;
    
    /// <summary>
    /// Moves counted in Update that have not yet been matched by a CheckSuccess call.
    /// </summary>
    private int moveCount = 0;

    public int BoardWidth {
        get { return boardWidth; }
        set { boardWidth = value; }
    }

    public int BoardHeight {
        get { return boardHeight; }
        set { boardHeight = value; }
    }
    
    public int ScreenWidth {
        get { return screenWidth; }
    }
    
    /// <summary>
    /// Distance a piece slides in one move, the same value Update passes to PuzzlePiece.MoveTo.
    /// </summary>
    public int GetMoveValue(){
        return screenWidth / boardWidth;
    }
    
	// Use this for initialization
	void Start () {
	}
	
    public void SetLevel(int level)
    {
        Reset(level, level);
    }
    
    /// <summary>
    /// An enum's members are its public static fields, so one is picked by index and parsed back
    /// from its name.
    /// </summary>
    public T RndEnum<T>() 
    {
          System.Reflection.FieldInfo[] values = typeof(T).GetFields(System.Reflection.BindingFlags.Public | 
                   System.Reflection.BindingFlags.Static);
          int idx = rnd.Next(values.Length); // Do not change to UnityEngine.Random
          return (T) Enum.Parse(typeof(T), values[idx].Name);
    }
    
    /// <summary>
    /// Lays out the solved board, then scrambles while the board is still solved. Each round makes
    /// width * height * 20 random slides of the empty cell; a slide that would leave the grid is
    /// skipped, so every layout reached is made of legal moves and can be solved.
    /// </summary>
    void Suffle()
    {
        for (int j = 0; j < boardHeight; ++j) {
            for (int i = 0; i < boardWidth; ++i) {
                boardArray[i, j] = -1;
                // The cell is set to -1 before this break, so the last cell stays empty.
                if ((boardHeight - 1 == j) && (boardWidth - 1 == i))
                    break;
                boardArray[i, j] = j * boardWidth + i;
            }
        }
        
        int px = boardWidth - 1;
        int py = boardHeight - 1;
        
        // Runs another round only if a whole round of slides happened to leave the board solved.
        while (CheckMove()) {
            int count = boardWidth * boardHeight * 20;
            int tx = 0;
            int ty = 0;
            for (int i = 0; i < count; ++i) {
                // Int Range excludes the upper bound, so r runs from 1 to boardWidth - 1: on a 4x4
                // board a slide covers 1 to 3 cells, enough to reach any cell in the row or
                // column.
                int r = UnityEngine.Random.Range(1, boardWidth); // Because boardHeight == boardWidth  important Do not change to System.Range()
                switch (RndEnum<PuzzlePiece.Direction>()) {
                    case PuzzlePiece.Direction.eUp:
                    tx = px;
                    ty = py - r;
                    break;
                    case PuzzlePiece.Direction.eRight:
                    tx = px + r;
                    ty = py;
                    break;
                    case PuzzlePiece.Direction.eDown:
                    tx = px;
                    ty = py + r;
                    break;
                    case PuzzlePiece.Direction.eLeft:
                    tx = px - r;
                    ty = py;
                    break;
                    default:
                    continue; // eNone: no slide this round, the empty cell stays where it is
                }
                
                // px and py track where the empty cell is now, so they change only when the slide
                // stays on the board.
                if (CheckBorder(tx, ty)) {
                    SuffleTo(px, py, tx, ty);
                    px = tx;
                    py = ty;
                }
            }
        }
    }
    
    /// <summary>
    /// Slides the run of pieces between the empty cell (ox, oy) and (tx, ty) one step toward the
    /// empty cell, leaving -1 at (tx, ty). Example: empty at (2, 2), target (2, 0): [2,2] takes
    /// [2,1], then [2,1] takes [2,0], and [2,0] becomes -1. A call sharing neither coordinate
    /// changes nothing.
    /// </summary>
    void SuffleTo(int ox, int oy, int tx, int ty) {
        if (ox == tx) {
            if (oy > ty) {
                for (int i = oy; i > ty; --i) {
                    boardArray[ox, i] = boardArray[ox, i - 1];
                    boardArray[ox, i - 1] = -1;
                }
            } else {
                for (int i = oy; i < ty; ++i) {
                    boardArray[ox, i] = boardArray[ox, i + 1];
                    boardArray[ox, i + 1] = -1;
                }
            }
        } else if (oy == ty) {
            if (ox > tx) {
                for (int i = ox; i > tx; --i) {
                    boardArray[i, oy] = boardArray[i - 1, oy];
                    boardArray[i - 1, oy] = -1;
                }
            } else {
                for (int i = ox; i < tx; ++i) {
                    boardArray[i, oy] = boardArray[i + 1, oy];
                    boardArray[i + 1, oy] = -1;
                }
            }
        }
    }
    
    /// <summary>
    /// Rebuilds the grid for a width x height board, scrambles it, then spawns a piece for each
    /// filled cell at its scrambled position; SetPiece gets both the cell and the piece's solved
    /// index.
    /// </summary>
    void Reset(int width, int height)
    {
        moveCount = 0;
        isComplete = false;
        boardWidth = width;
        BoardHeight = height;
        
        boardArray = new int[boardWidth, boardHeight];
        
        Suffle();
        
        for (int j = 0; j < boardHeight; ++j) {
            for (int i = 0; i < boardWidth; ++i) {
                if (boardArray [i, j] >= 0) {
                    GameObject obj = Instantiate(objPiece) as GameObject;
                    obj.transform.parent = this.gameObject.transform;
                    obj.tag = "PuzzleIntance";
                    PuzzlePiece piece = obj.GetComponent<PuzzlePiece>();
                    piece.SetPiece(i, j, boardWidth, boardHeight, screenWidth, boardArray[i, j]);
                    piece.SetTexture(tex);                    
                }
            }
        }
    }
    
	// Update is called once per frame
	void Update () {
        if (isComplete)
            return;
            
	  // Casts a zero-length 2D ray at the tapped world point to find the piece under it.
	  if (Input.GetMouseButtonDown(0)) {
			Vector2 rayPos = uiCamera.ScreenToWorldPoint(Input.mousePosition);
			var ray = new Ray2D(rayPos, Vector2.zero);
			var hit = Physics2D.Raycast(ray.origin, ray.direction );			
			if (hit.collider != null) {
				var puzzlePiece = hit.collider.gameObject.GetComponent<PuzzlePiece>();
				
				// boardArray is updated here first; the returned direction is also the way the
				// piece must animate.
				var ret = MoveTo(puzzlePiece.PieceX, puzzlePiece.PieceY);
				
				if (ret != PuzzlePiece.Direction.eNone) {
					
					moveCount++;
					SoundManager.Instance.Sfx_BtnDraw();
					
					puzzlePiece.MoveTo(ret, screenWidth / boardWidth);
				}
			}
		}
	}
    
    private bool CheckBorder(int x, int y)
    {
        if (x < 0 || y < 0 || x >= boardWidth || y >= boardHeight)
            return false;
            
        return true;
    }
    
    /// <summary>
    /// Tries the four neighbours in the order up (y - 1), right, down, left. The first one holding
    /// -1 takes this piece's value and this cell becomes empty. Returns eNone when no neighbour is
    /// empty, e.g. for a tapped piece not next to the gap.
    /// </summary>
    private PuzzlePiece.Direction MoveTo(int x, int y) 
    {
        if (CheckBorder(x,(y - 1))) {
            if (boardArray[x, y - 1] == -1) {
               boardArray[x, (y - 1)] = boardArray[x, y];
               boardArray[x, y] = -1;
               return PuzzlePiece.Direction.eUp;
           }
        }
        
        if (CheckBorder((x + 1), y)) {
            if (boardArray[(x + 1), y] == -1) {
               boardArray[(x + 1), y] = boardArray[x, y];
               boardArray[x, y] = -1;
               return PuzzlePiece.Direction.eRight;
           }
       }
       
        if (CheckBorder(x, (y + 1))) {
            if (boardArray[x, y + 1] == -1) {
               boardArray[x, (y + 1)] = boardArray[x, y];
               boardArray[x, y] = -1;
               return PuzzlePiece.Direction.eDown;
           }
       }
       
       if (CheckBorder((x - 1), y)) {
           if (boardArray[(x - 1), y] == -1) {
               boardArray[(x - 1), y] = boardArray[x, y];
               boardArray[x, y] = -1;
               return PuzzlePiece.Direction.eLeft;
           }
       }
       
       return PuzzlePiece.Direction.eNone;
    }

    /// <summary>
    /// True when every cell but the bottom-right one holds its solved index. The break only leaves
    /// the inner loop, but once result is false it stays false.
    /// </summary>
    private bool CheckMove()
    {
        bool result = true;
        
        for (int j = 0; j < boardHeight; ++j) {
            for (int i = 0; i < boardWidth; ++i) {
                if ((boardHeight - 1 == j) && (boardWidth - 1 == i))
                    break;
                if (!(boardArray[i, j] == j * boardWidth + i)) {
                    result = false;
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Each call undoes one counted move, so while two moves are pending the first call sees
    /// moveCount 1 and cannot clear. On a clear, isComplete makes Update ignore later taps.
    /// </summary>
    public bool CheckSuccess()
    {
        bool result = CheckMove();
        
        moveCount--;
        
        if (result && moveCount == 0) {
            isComplete = true;
            puzzleCtrl.isMassage = false;
            puzzleCtrl.PuzzleClear();
        }
        
        return result;
    }

}

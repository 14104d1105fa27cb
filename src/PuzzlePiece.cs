/*
 * A sliding-puzzle tile that shows one cell of a shared texture and tracks its grid column and
 * row. SetPiece cuts the cell by index and places the tile. MoveTo tweens the tile one step,
 * updates the grid position right away, and turns the collider off until the tween calls
 * CheckSuccess, which hands the check to PuzzlePieceManager.
 */
using UnityEngine;

public class PuzzlePiece : MonoBehaviour {
	public UILabel uilabel;
	public UISprite boder;

	private int pieceIndex;
	private int pieceX;
	private int pieceY;

	public enum Direction
	{
		eNone = 0,
		eUp = 1,
		eRight,
		eDown,
		eLeft
	}

	public int PieceX {
		get {
			return pieceX;
		}
		set {
			pieceX = value;
		}	
	}

	public int PieceY {
		get {
			return pieceY;
		}
		set {
			pieceY = value;
		}
	}

	// Use this for initialization
	void Start () {
	}

	public void SetTexture(Texture tex) {
		UITexture uitex = GetComponent<UITexture>();
		uitex.mainTexture = tex;
	}

	public void SetPiece(int x, int y, int width, int height, int screenwidth, int index) {
		
		pieceX = x;
		pieceY = y;

		float uvw = 1f / width;
		float uvh = 1f / height;

		// Row 0 is the top of the image while UV y grows upward, hence the flip. With width and
		// height 3 and index 5 this gives column 2, row 1 and rect (2/3, 1/3, 1/3, 1/3).
		float uvx = index % width;
		float uvy = index / width;

		UITexture tex = gameObject.GetComponent<UITexture>();
		tex.uvRect = new Rect(uvx * uvw, (height - uvy - 1) * uvh, uvw, uvh);
		tex.width = screenwidth / width;
		tex.height = screenwidth / height;

		BoxCollider2D collider = GetComponent<BoxCollider2D>();
		collider.size = new Vector2(tex.width, tex.height);		
		// The box is shifted down and to the right by half its size from the tile's position.
		collider.center = new Vector2(tex.width / 2, -tex.height / 2);

		// Rows run downward from y 312 and columns run rightward from -screenwidth/2.
		transform.localPosition = new Vector3(x * (screenwidth / width) - screenwidth / 2, -y * (screenwidth / height) + 312, 0);
		transform.localScale = new Vector3(1,1,1);

		pieceIndex = index;

		if(uilabel != null) {
			uilabel.text = pieceIndex.ToString();
		}
	}

	public void MoveTo(Direction dir, int movevalue) {
		gameObject.GetComponent<BoxCollider2D> ().enabled = false;

		switch(dir) {

		case Direction.eUp:
			iTween.MoveTo(gameObject, iTween.Hash("y", transform.localPosition.y + movevalue, "islocal", true, "time" ,0.5f,"easetype",iTween.EaseType.spring, "oncomplete" , "CheckSuccess"));
			// Moving up lowers the row number, since rows grow downward.
			pieceY--;
			break;

		case Direction.eRight:
			iTween.MoveTo(gameObject, iTween.Hash("x", transform.localPosition.x + movevalue, "islocal", true, "time" ,0.5f,"easetype",iTween.EaseType.spring, "oncomplete" , "CheckSuccess"));
			pieceX++;
			break;

		case Direction.eDown:
			iTween.MoveTo(gameObject, iTween.Hash("y", transform.localPosition.y - movevalue, "islocal", true, "time" ,0.5f,"easetype",iTween.EaseType.spring, "oncomplete" , "CheckSuccess"));
			pieceY++;
			break;

		case Direction.eLeft:
			iTween.MoveTo(gameObject, iTween.Hash("x", transform.localPosition.x - movevalue, "islocal", true, "time" ,0.5f,"easetype",iTween.EaseType.spring, "oncomplete" , "CheckSuccess"));
			pieceX--;
			break;
		}
	}

	void CheckSuccess() {
		gameObject.GetComponent<BoxCollider2D> ().enabled = true;

		PuzzlePieceManager.instance.CheckSuccess();
	}

	// Update is called once per frame
	void Update () {
	}
}

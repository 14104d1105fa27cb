/*
 * Places one target sprite in a row with a 120-unit step starting at x -180, below the board.
 */
using UnityEngine;

public class PuzzleMemoryCollect : MonoBehaviour {

	public void SetSprite(int count, int total, int screenwidth, Sprite sprite) {

		UI2DSprite sp = gameObject.GetComponent<UI2DSprite>();
		sp.sprite2D = sprite;
		
		int collectSize = 120;
		
		transform.localPosition = new Vector3(count * collectSize - 180, -collectSize * 3 / 4, 0);	
	}

}

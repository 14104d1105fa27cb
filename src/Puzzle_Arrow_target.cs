/*
 * Moves a target upward to y 6 along one of three randomly chosen easing curves, then destroys it
 * when the tween ends.
 */
using UnityEngine;

public class Puzzle_Arrow_target : MonoBehaviour {

	// Use this for initialization
	void Start () {

		int random = Random.Range(0,3);

		string _key;

		// A truncated camera yaw of 0, 180 or 360 puts the random sideways offset on x; any other
		// yaw puts it on z.
		int angleY = (int)Camera.main.transform.eulerAngles.y;
		
		if((angleY == 0) || (angleY == 180) || (angleY == -180) || (angleY == 360) || (angleY == -360)){
			_key = "x";
		}
		else{
			_key = "z";
		}

		// The integer offset runs from -2 to 1, and the duration from 6 to 9 seconds, or 10 to 12
		// for the third curve.
		if(random == 0){
			iTween.MoveTo(gameObject, iTween.Hash("y", 6, _key, Random.Range(-2,2) ,"time", Random.Range(6,10) ,"easetype", iTween.EaseType.linear, "oncomplete", "DestroyMe"));
		}
		else if(random == 1){
			iTween.MoveTo(gameObject, iTween.Hash("y", 6, _key, Random.Range(-2,2) ,"time", Random.Range(6,10) ,"easetype", iTween.EaseType.easeInCirc, "oncomplete", "DestroyMe"));
		}
		else{
			iTween.MoveTo(gameObject, iTween.Hash("y", 6, _key, Random.Range(-2,2) ,"time", Random.Range(10,13) ,"easetype", iTween.EaseType.easeInOutCirc, "oncomplete", "DestroyMe"));
		}
	}
	
	private void DestroyMe(){

		Destroy(gameObject);
	}
}

/*
 * Runs an arrow-shooting mini-game. Reset records the parent rig's pose and tilts it into view,
 * hooks the joystick events, sets the goal from myLevel, starts spawning targets and builds 20
 * life icons. Moving the joystick steers the crosshair, and releasing it fires an arrow at the
 * crosshair, using up one life. Arrows report hits through Score_Plus and Score_Minus. Reaching
 * the goal runs Clear and firing the last life runs FailedReset; both tween the rig back and
 * deactivate this object.
 */
using UnityEngine;
using System.Collections;

public class Puzzle_Arrow_manager : MonoBehaviour {
	
	private static Puzzle_Arrow_manager _instance;
	/// <summary>
	/// Finds the manager on first use and logs an error when the scene has none.
	/// </summary>
	public static Puzzle_Arrow_manager Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(Puzzle_Arrow_manager)) as Puzzle_Arrow_manager;
        
				if (_instance == null)
				{
					Debug.LogError("Not Found Manager!!");   
				}
			}
			return _instance;
		}
	}
	
	
	
	
	public GameObject arrowObject;
	public GameObject crossObject;
	
	public GameObject target_blue;
	public GameObject target_red;
	
	private Rect crossRect;
	
	
	public GameObject ui_life;
	public Transform firePos;
	
	private GameObject massage;
	private GameObject score;
	
	
	private int leftLife;
	
	private GameObject[] myLifes =new GameObject[20];
	
	public int myLevel;
	
	
	private int myScore;
	private int clearScore;
	
	
	private bool isClear;
	private bool isMassage;
	
	private Vector3 tempPos;
	private Vector3 tempRot;
	
	void OnEnable()
	{
		// Looks up the message and score labels under the object tagged PuzzleArrowUI each time
		// this object is enabled.
		massage = GameObject.FindGameObjectWithTag("PuzzleArrowUI").transform.FindChild("massage").gameObject;
		score = GameObject.FindGameObjectWithTag("PuzzleArrowUI").transform.FindChild("score").gameObject;
	}
	
	
	public void Reset()
	{
		// Saves the rig's pose so Clear and FailedReset can tween it back.
		tempPos = transform.parent.position;
		tempRot = transform.parent.eulerAngles;
		
		iTween.RotateTo(gameObject.transform.parent.gameObject, iTween.Hash("x", 0, "time", 1, "easetype", iTween.EaseType.easeOutQuint));
		iTween.MoveTo(gameObject.transform.parent.gameObject, iTween.Hash("y", 2.2, "time", 1, "easetype", iTween.EaseType.easeOutQuint));
		
		
		crossRect.x = 0;
		crossRect.y = 0;
		crossObject.transform.localPosition = new Vector3 (0, 0, 7.8f);
		
		// Removing the handlers first keeps a repeated Reset from subscribing them twice, which
		// would move the crosshair twice and fire twice on each release.
		EasyJoystick.On_JoystickMove -= On_JoystickMove;
		EasyJoystick.On_JoystickTouchUp -= HandleOn_JoystickTouchUp;
		
		EasyJoystick.On_JoystickMove +=On_JoystickMove;
		EasyJoystick.On_JoystickTouchUp +=HandleOn_JoystickTouchUp;
		
		// Levels 1 to 4 need 5, 10, 15 or 20 points; any other level keeps whatever clearScore
		// held before.
		if(myLevel == 1)
		{
			clearScore = 5;
		}
		else if(myLevel == 2)
		{
			clearScore = 10;
		}
		else if(myLevel == 3)
		{
			clearScore = 15;
		}
		else if(myLevel == 4)
		{
			clearScore = 20;
		}
		
		isMassage = false;
		isClear = false;
		massage.SetActive(false);
		
		// Index of the last life icon. Fire counts down from here, so 20 shots are allowed.
		leftLife = 19;
		
		myScore = 0;
		score.GetComponent<UILabel>().text = myScore +" / "+ clearScore;
		
		// Started by name so that Clear and FailedReset can stop it with
		// StopCoroutine("InstantTarget").
		StartCoroutine("InstantTarget");
		
		
		for(int i = 0; i < myLifes.Length; i++)
		{
			if(myLifes[i] != null)
				Destroy(myLifes[i]);
		}
		
		Transform lifeGrid = GameObject.FindGameObjectWithTag("PuzzleArrowUI").transform.FindChild("life");
		
		// Icons are laid out right to left, 30 units apart: x = 0, -30, ..., -570.
		int posX = 0;
		int posY = 0;
		
		for(int i = 0; i < myLifes.Length; i++)
		{
			GameObject lifeObj = Instantiate(ui_life) as GameObject;
			lifeObj.transform.parent = lifeGrid;
			lifeObj.transform.localPosition = new Vector2(posX,posY);
			posX -= 30;
			lifeObj.transform.localScale = Vector3.one;
			lifeObj.tag = "PuzzleIntance";
			myLifes[i] = lifeObj;
		}
		
			
	}
	
	/// <summary>
	/// After one second, spawns a target every 0.5 to 1.5 s until stopped. Range(0, 2) on ints
	/// gives 0 or 1, so blue and red are equally likely.
	/// </summary>
	IEnumerator InstantTarget()
	{
		yield return new WaitForSeconds(1f);
		while(true)
		{
			int ranNum = Random.Range(0, 2);
			GameObject makeTarget;
			
			if(ranNum == 0)
				makeTarget = target_blue;
			else
				makeTarget = target_red;

			Vector3 pos = new Vector3(Random.Range(-2f,2f),-2.5f, Random.Range(8f, 7.5f));
			
			GameObject target = Instantiate(makeTarget) as GameObject;
			
	
			target.transform.parent = gameObject.transform;
			target.transform.localPosition = pos;
			
			yield return new WaitForSeconds(Random.Range(0.5f,1.5f));	
		}	
	}
	
	public void Score_Plus()
	{
		myScore++;
		score.GetComponent<UILabel>().text = myScore +" / "+ clearScore;
		
		// Uses >= so a score above the goal still clears. Clear sets isClear, so later shots are
		// refused and an arrow still in flight does not clear again.
		if(myScore >= clearScore && !isClear)
		{
			StartCoroutine(Clear());
		}
	}
	
	public void Score_Minus()
	{
		myScore--;
		if(myScore <= 0)
			myScore = 0;
		
		score.GetComponent<UILabel>().text = myScore +" / "+ clearScore;
	}
	
	private void HandleOn_JoystickTouchUp (MovingJoystick move)
	{
		Fire(crossObject.transform.position);
	}
	
	/// <summary>
	/// Moves the crosshair by the joystick axis times 0.08 and keeps a step only if a forward ray
	/// from the crosshair still hits a collider. If the full step misses, it tries the vertical
	/// part alone, then the horizontal part alone, so the crosshair slides along an edge instead of
	/// stopping. E.g. axis (1, 0.5) tries (0.08, 0.04), then (0, 0.04), then (0.08, 0).
	/// </summary>
	void On_JoystickMove(MovingJoystick move)
	{
		Vector3 oldPos = crossObject.transform.position;
		
		crossObject.transform.Translate(new Vector3(move.joystickAxis.x * 0.08f, move.joystickAxis.y * 0.08f, 0));
		
		Ray ray = new Ray(crossObject.transform.position , crossObject.transform.forward);
		if(!Physics.Raycast(ray))
		{
			crossObject.transform.position = oldPos;
			crossObject.transform.Translate(new Vector3(0, move.joystickAxis.y * 0.08f, 0));
			
			ray = new Ray(crossObject.transform.position , crossObject.transform.forward);
			if(!Physics.Raycast(ray))
			{
				crossObject.transform.position = oldPos;
				crossObject.transform.Translate(new Vector3(move.joystickAxis.x * 0.08f, 0, 0));
				ray = new Ray(crossObject.transform.position , crossObject.transform.forward);
				if(!Physics.Raycast(ray))
				{
					crossObject.transform.position = oldPos;
				}
			}
		}
		
		
		
	}
	
	/// <summary>
	/// Ignores shots after a clear and while the fail sequence runs.
	/// </summary>
	void Fire(Vector3 aimHere)
	{
		if(isClear)
			return;
		
		if(isMassage)
			return;
		
		SoundManager.Instance.Sfx_Arrow_Shoot();
		
		GameObject newArrow = Instantiate(arrowObject, firePos.position, Quaternion.identity) as GameObject;
		
		newArrow.transform.parent = gameObject.transform.parent;

		newArrow.GetComponent<Puzzle_Arrow_bullet>().myTargetPos = aimHere;
		// Removes the icon for this shot. When leftLife is 0 this was the 20th shot, so the fail
		// sequence starts.
		Destroy(myLifes[leftLife]);
		
		if(leftLife == 0)
		{
			isMassage = true;
			StartCoroutine(FailedReset());
			Debug.Log("No more my bullet");
		}
		
		leftLife--;
	
	}
	
	/// <summary>
	/// Waits two seconds for the rig to return before removing leftover targets and deactivating.
	/// </summary>
	IEnumerator Clear()
	{
		
		isClear = true;
		StopCoroutine("InstantTarget");
		
		Puzzle_Ctrl.Instance.default_UI.SetActive(true);
		Puzzle_Ctrl.Instance.PuzzleClear();
		
		iTween.RotateTo(gameObject.transform.parent.gameObject, iTween.Hash("x", tempRot.x, "time", 2, "easetype", iTween.EaseType.easeOutQuint));
		iTween.MoveTo(gameObject.transform.parent.gameObject, iTween.Hash("y", tempPos.y, "time", 2, "easetype", iTween.EaseType.easeOutQuint));
		
		yield return new WaitForSeconds(2);
		GameObject[] targets = GameObject.FindGameObjectsWithTag("PuzzleArrowTarget_blue");
		foreach(GameObject g in targets){
			Destroy(g);
		}
		
		targets = GameObject.FindGameObjectsWithTag("PuzzleArrowTarget_red");
		foreach(GameObject g in targets){
			Destroy(g);
		}
		
		PlayEvent.isPuzzleComplete = true;
		gameObject.SetActive(false);
	}
	
	IEnumerator FailedReset()
	{
		StopCoroutine("InstantTarget");
		yield return new WaitForSeconds(2);
		
		// If an arrow still in flight clears the game during the first wait, the Failed message is
		// skipped.
		if(!isClear)
		{
			massage.GetComponent<UILabel>().text = "Failed";
			massage.GetComponent<UILabel>().color = Color.red;
			massage.SetActive(true);
		}
		
		yield return new WaitForSeconds(2);
		
		SoundManager.Instance.Sfx_PuzzleFaild();
		
		massage.SetActive(false);
		
		Puzzle_Ctrl.Instance.Btn_PuzleClose();
		
		GameObject[] targets = GameObject.FindGameObjectsWithTag("PuzzleArrowTarget_blue");
		foreach(GameObject g in targets){
			Destroy(g);
		}
		
		targets = GameObject.FindGameObjectsWithTag("PuzzleArrowTarget_red");
		foreach(GameObject g in targets){
			Destroy(g);
		}
		
		iTween.RotateTo(gameObject.transform.parent.gameObject, iTween.Hash("x", tempRot.x, "time", 2, "easetype", iTween.EaseType.easeOutQuint));
		iTween.MoveTo(gameObject.transform.parent.gameObject, iTween.Hash("y", tempPos.y, "time", 2, "easetype", iTween.EaseType.easeOutQuint));

		gameObject.SetActive(false);
	}
	
	
	/// <summary>
	/// Time of flight for speed u at launch angle a (radians) to a point h higher: t = (u sin a +
	/// sqrt(u² sin² a - 2gh)) / g, the later of the two crossings. E.g. u = 10, a = π/6, h = 0
	/// gives (5 + 5) / 9.8 ≈ 1.02 s. A negative value under the root makes Sqrt return NaN.
	/// </summary>
	private float CalcFLightTime(float u, Vector3 you, Vector3 target, float angle)
    {
        float diff;
        float sqrt;
        float a = 9.8f;
        float h = (target.y - you.y);

        float temp1 = u * Mathf.Sin(angle);
        float temp2 = u * Mathf.Sin(angle) * (u * Mathf.Sin(angle));
        float temp3 = 2 * a * h;

        diff = temp2 - temp3;

        sqrt = Mathf.Sqrt(diff);

        float fTime = (temp1 + sqrt) / a;

        return fTime;

    }
	
	
	/// <summary>
	/// Lower launch angle, in radians, that lands speed u on the target: atan((u² - sqrt(d)) /
	/// (g·xz)), with d = u⁴ - g(g·xz² + 2·y·u²). E.g. u = 10, xz = 5, y = 0: d = 10000 - 2401 =
	/// 7599, then (100 - 87.17) / 49 ≈ 0.262, so the angle is ≈ 0.256 rad. A negative d means the
	/// target is out of reach.
	/// </summary>
	private float calcFireAngle(float u, Vector3 you, Vector3 target)
    {
        float a = 9.8f;
        float xz = 0f;
        float y = 0f;
        float d = 0f;
        float angle = 0f;

        float temp1 = u * u * u * u;
        float temp2 = u * u;

        xz = Vector2.Distance(new Vector2(you.x, you.z), new Vector2(target.x, target.z));
        y = (target.y - you.y);


        d = temp1 - (a * ((a * xz * xz) + (2 * y * temp2)));

        if (d < 0f)
        {
            return TOO_FAR;
        }

        float temp3 = temp2 - Mathf.Sqrt(d);
        float temp4 = a * xz;

        angle = temp3 / temp4;

        return Mathf.Atan(angle);
    }
	
	
	/// <summary>
	/// Returned by calcFireAngle when d is negative.
	/// </summary>
	private float TOO_FAR = -1000;
}

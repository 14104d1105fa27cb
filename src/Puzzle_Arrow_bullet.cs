/*
 * Flies an arrow toward myTargetPos and scores any target it hits: blue adds a point, red takes
 * one away, and the target's parent object is destroyed.
 */
using UnityEngine;

public class Puzzle_Arrow_bullet : MonoBehaviour {

	
	public Vector3 myTargetPos;
	
	public ParticleSystem explosion_blue;
	public ParticleSystem explosion_red;
	// Use this for initialization
	void Start () {
		
		iTween.MoveTo(gameObject, myTargetPos, 2f);
		// The arrow is destroyed at 1.8 s, before the 2 s tween ends.
		Destroy(gameObject, 1.8f);
	}
	
	void OnTriggerEnter(Collider coll)
	{
		if(coll.transform.parent.gameObject.tag == "PuzzleArrowTarget_blue")
		{
			SoundManager.Instance.Sfx_Arrow_Hit(true);
			
			Puzzle_Arrow_manager.Instance.Score_Plus();
			explosion_blue.Play();
			// Turning the collider off keeps one arrow from scoring more than once.
			gameObject.GetComponent<SphereCollider>().enabled = false;
			Destroy(coll.transform.parent.gameObject);
		}
		else if(coll.transform.parent.gameObject.tag == "PuzzleArrowTarget_red")
		{
			SoundManager.Instance.Sfx_Arrow_Hit(false);
			
			Puzzle_Arrow_manager.Instance.Score_Minus();
			explosion_red.Play();
			gameObject.GetComponent<SphereCollider>().enabled = false;
			Destroy(coll.transform.parent.gameObject);
		}
		
		
		
	}
	
}

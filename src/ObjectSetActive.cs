/*
 * Deactivates its object activeTime seconds after the object first starts.
 */
using UnityEngine;
using System.Collections;

public class ObjectSetActive : MonoBehaviour {

	public float activeTime;
	
	
	IEnumerator Start()
	{	
		yield return new WaitForSeconds(activeTime);
		
		gameObject.SetActive(false);

	}
}

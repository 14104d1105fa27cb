/*
 * Builds one chapter cube on the menu. Menu_Manager creates it, names it by chapter number, calls
 * ActiveChapter for unlocked chapters and then SetTexture. It later turns the cube's idle
 * animation on and off as the stage list is entered and left.
 */
using UnityEngine;

public class Menu_ChapterButton : MonoBehaviour {

	public GameObject chapterActive;
	public GameObject chapterLock;
	
	public GameObject cube;
	public GameObject lockObj;
	
	public ParticleSystem effect_select;
	
	public bool isActive=false;
	
	public void SetTexture(){
		Renderer _my = cube.GetComponentInChildren<Renderer>();
		
		// The texture name comes from the cube's parent name, which Menu_Manager sets to the
		// chapter number, so chapter 2 loads cube_chapter_2.
		Texture2D _myMat = Resources.Load( "Objects/Etc/Textures/cube_chapter_" + cube.transform.parent.gameObject.name ) as Texture2D;
		_my.material.mainTexture=_myMat;
	}
	
	public void ActiveChapter(){
		isActive = true;
		chapterActive.SetActive(true);
		chapterLock.SetActive(false);
		
		// Local, as CubeAni_Off resets it, so the cube stays in its own chapter slot.
		cube.transform.localPosition = new Vector3(0,-0.05f,0);
		
		CubeAni_On();
	}
	
	public void LockAnimation(){
		lockObj.GetComponent<Animation>().Play();
	}
	
	public void TouchEffect(){
		iTween.ColorFrom(cube,Color.cyan,0.5f);
		iTween.ScaleFrom(cube, new Vector3(0.9f,0.9f,0.9f), 0.5f);
	}
	
	public void CubeAni_On(){
		cube.GetComponent<Animation>().Play();

	}
	
	public void CubeAni_Off(){
		cube.GetComponent<Animation>().Stop();
		cube.transform.localPosition=Vector3.zero;
	}
}

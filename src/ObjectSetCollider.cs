/*
 * Reacts to trigger contacts. Doors that enter are hidden and are restored on exit, and tutorial
 * objects are handed to touchCtrl. Objects whose parent SetObject has isCameraHide set move to
 * layer 10 and fade out under a transparent shader. The two lists hold the faded items until
 * AppearCameraHideObjectsForMove fades them back. AppearObjectAll then restores opaque shaders and
 * clears both lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class ObjectSetCollider : MonoBehaviour {

	private static ObjectSetCollider _instance;
	public static ObjectSetCollider Instance {  get {
        if(_instance == null) {
            _instance = GameObject.FindObjectOfType(typeof(ObjectSetCollider)) as ObjectSetCollider;
            if(_instance == null) {
	            Debug.LogError("Not Found Manager!!");
			}
        }
			return _instance; 
		} 
	}
	
	public TouchCtrl touchCtrl;
		
	private Shader diffuse;
	private Shader diffuseTransparent;
	private Shader diffuseTransparentZwrite;
	
	private List<GameObject> hideObjects = new List<GameObject>();
	private List<Renderer[]> hideRenderers = new List<Renderer[]>();


	// Use this for initialization
	void Start () {
		// Shaders are looked up by name once: the ZWrite variant is used while fading, and the
		// others on restore.
		diffuse = Shader.Find("Diffuse");
		diffuseTransparent = Shader.Find("Transparent/Diffuse");
		diffuseTransparentZwrite = Shader.Find("Transparent/Diffuse ZWrite");
	}
	
	void OnTriggerEnter(Collider coll){
		//Door
		if(coll.tag.Substring(0,4) == "Door") {
			coll.gameObject.layer = 10;
			coll.GetComponent<DoorCtrl>().HideForCameraView();
			coll.GetComponent<DoorCtrl>().isHide = true;
		}
		
		//터치
		if(coll.tag == "Tutorial") {
			touchCtrl.targetObject = coll.gameObject;
			touchCtrl.DoEvent(coll.gameObject);
		}
		//카메라 히트--------------------------------------------------
		if(coll.transform.parent.GetComponent<SetObject>()){
			if(coll.transform.parent.GetComponent<SetObject>().isCameraHide == true){
				coll.gameObject.layer =  10;
				hideObjects.Add(coll.gameObject);
			}
		}
		HideObjects();
	}
		
	void HideObjects(){
		foreach(GameObject _obj in hideObjects){
			// Renderers are collected from the hidden object's parent, so the whole parent object
			// fades together.
			Renderer[] _re = _obj.transform.parent.gameObject.GetComponentsInChildren<Renderer>();
			hideRenderers.Add(_re);
		}
		foreach (Renderer[] _renders in hideRenderers) {
			for (int i=0; i<_renders.Length; i++) {
				_renders[i].material.shader = diffuseTransparentZwrite;
				
				// Renderers that already carry an iTween component are skipped, so no second fade
				// is added.
				if(_renders[i].gameObject.GetComponent<iTween>() == false) {
					iTween.FadeTo(_renders[i].gameObject, iTween.Hash( "a",0, "time",0.3, "easetype", iTween.EaseType.linear));
				}
			}
		}
	}
	
	public IEnumerator AppearObjectAll() {
		yield return new WaitForSeconds(0.2f);
		
		foreach (Renderer[] _renders in hideRenderers) {
			for (int i = 0; i < _renders.Length; i++) {
				// Alpha is forced back to 1 while keeping the RGB, and objects named "shadow" keep
				// a transparent shader.
				_renders[i].material.color = new Color(_renders[i].material.color.r, _renders[i].material.color.g, _renders[i].material.color.b , 1);
				if(_renders[i].gameObject.name == "shadow") {
					_renders[i].material.shader = diffuseTransparent;
				}
				else {
					_renders[i].material.shader = diffuse;
				}
			}		
				
		}
		foreach(GameObject obj in hideObjects)
	        obj.layer = 0;
		
		hideObjects.Clear();
		hideRenderers.Clear();
	}
	
	public void AppearCameraHideObjectsForMove() {
		foreach (GameObject _obj in hideObjects) {
	        iTween.FadeTo(_obj, iTween.Hash("a",1, "time",0.3, "oncompletetarget", this.gameObject, "oncomplete", "AppearComplete", "oncompleteparams", _obj, "easetype", iTween.EaseType.linear));
	        // The layer returns to 0 at once. hideRenderers is kept so AppearObjectAll can still
	        // restore their shaders.
	        _obj.layer = 0;
		}
		
		hideObjects.Clear();
	}
	
	// iTween's oncomplete of the fade above: the shaders go back once the objects are visible
	void AppearComplete(GameObject obj) {
		StartCoroutine(AppearObjectAll());
	}
	
	void OnTriggerExit(Collider coll){
		//Door
		if(coll.tag.Substring(0,4) == "Door") {
			coll.gameObject.layer = 0;
			coll.GetComponent<DoorCtrl>().AppearForCameraView();
			coll.GetComponent<DoorCtrl>().isHide = false;
		}
	}
}

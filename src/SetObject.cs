using UnityEngine;

[AddComponentMenu("CubeRoom/SetObject")]

public class SetObject : MonoBehaviour {

	public GameObject obj;
	public Transform detailView_targetPos;
	public Transform detailView_cameraPos;

	public string id;
	public string type;

	public string state_num;
	public string state_option;

	public string useItemName;
	
	public bool isActive;
	public bool isTouch;

	public bool isCameraHide;
	
	private Color colorCyan;

	// Use this for initialization
	void Start () {
	
		// Tagging the target "EventObject" is the only setup; without obj, TouchEffect on an event
		// would throw.
		if(obj == null){
			Debug.LogError("Not found event object");
			Debug.Log(gameObject.name);
		}
		else{
			
			obj.tag = "EventObject";
		}

		colorCyan = Color.cyan;
	}
	
	public void TouchEffect(bool isEvent){

		//isEvent 가 true 인 경우 fadeIn, fadeOut 등 이벤트가 존재하는 오브젝트
		//그 외에는 카메라가 떨리는 효과로 꾸밈.
		if(isEvent){

			if(obj.renderer){

				// The flash fades from cyan, then the material stays cyan permanently.
				iTween.ColorFrom(obj, colorCyan , 0.5f);

				obj.renderer.material.color = colorCyan;

			}
		}
		else{

			// Requires a CameraEffect component on the main camera.
			Camera.main.gameObject.GetComponent<CameraEffect>().Shake();
		}
	}
}

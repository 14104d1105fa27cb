/*
 * Sets up one stage button and starts its stage. SetMyStage runs whenever the panel is shown; it
 * turns the button's numeric name into a global stage number and picks a trophy or lock texture.
 * LoadStage records the stage, then a coroutine waits for the menu's opening fade before fading
 * out and loading the Loading scene.
 */
using UnityEngine;
using System.Collections;

public class Menu_StageButton : MonoBehaviour {

	public GameObject cube;
	public GameObject numPanel;
	
	private int myStageNum;

	private bool bClick = false;

	void Start () {
	
	}



	public void SetMyStage() {
		int _num=0;
				
		// Each chapter holds six stages, so button "3" in chapter 2 is stage 9. A chapter outside
		// 1..6 leaves the offset at 0.
		switch (Menu_Manager.instance.selectChapter) {
			case 1:
			_num = 0;				
			break;
			case 2:
			_num = 6;
			break;
			case 3:
			_num = 12;
			break;
			case 4:
			_num = 18;
			break;
			case 5:
			_num = 24;
			break;
			case 6:
			_num = 30;
			break;
		}
		
		myStageNum = int.Parse(this.gameObject.name);
		myStageNum += _num;

		Texture2D _my;
		if(GameManager.Instance.Load_IsOpenStage(myStageNum.ToString())==true){
			
			//n stage별 획득한 트로피 매치-불러옴
			int _trophy = GameManager.Instance.LoadTrophy(myStageNum);
				
			_my = Resources.Load("Objects/Etc/Textures/btn_stage_empty") as Texture2D;

			// Trophy values 1 to 4 pick platinum down to bronze, and any other value keeps the
			// empty texture.
			switch (_trophy) {
			case 1:
				_my = Resources.Load("Objects/Etc/Textures/btn_stage_platinum") as Texture2D;
				break;
			case 2:
				_my = Resources.Load("Objects/Etc/Textures/btn_stage_gold") as Texture2D;
				break;
			case 3:
				_my = Resources.Load("Objects/Etc/Textures/btn_stage_silver") as Texture2D;
				break;
			case 4:
				_my = Resources.Load("Objects/Etc/Textures/btn_stage_bronze") as Texture2D;
				break;
			}

			this.gameObject.GetComponent<BoxCollider>().enabled = true;
		}
		else{
			_my = Resources.Load("Objects/Etc/Textures/btn_stage_lock") as Texture2D;
			// Locked stages lose their collider, so the menu's tap raycast never reports them.
			this.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
		
		numPanel.GetComponent<Renderer>().material.mainTexture = _my;

	}

	public void LoadStage(){
		Debug.Log("Load Stage" + myStageNum);
		SoundManager.Instance.Sfx_BtnStage();
			
		// bClick makes repeated taps start loading only once.
		if (bClick == false) {
			GameManager.Instance.myStage = myStageNum;
			GameManager.Instance.sceneName = "SceneEditor";

			bClick = true;

			StartCoroutine("LoadStageLoading");
		}
	}
	
	private IEnumerator LoadStageLoading () {
        //로딩화면으로 넘어간다.
        GameObject _gobj = GameObject.Find("Manage_Menu");
        while (_gobj.GetComponent<Menu_Manager>().isLoadReady == false)
        {
            yield return null;
        }

        FadeCameraManager.instance.DoFadeOut(FadeDone);

	}
    public void FadeDone()
    {
        SoundManager.Instance.Stop_bgm();
		Application.LoadLevel("Loading");
    }
}

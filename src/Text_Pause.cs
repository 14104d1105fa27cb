/*
 * Refreshes the six pause-menu button labels each time the panel is enabled.
 */
using UnityEngine;

public class Text_Pause : MonoBehaviour {


	public UILabel lbl_resume;
	public UILabel lbl_retry;
	public UILabel lbl_mainMenu;
	public UILabel lbl_stageMenu;
	public UILabel lbl_retry2;
	public UILabel lbl_mainMenu2;

	void OnEnable(){
		
		// With the game manager object present, the text follows the saved language; without it,
		// fixed Korean labels are used. The retry and main-menu texts each fill two labels.
		if(GameObject.Find("Manager_Game")){
			
			lbl_resume.text = Text_Localize.instance.Btn_Resume();
			lbl_retry.text = Text_Localize.instance.Btn_Retry();
			lbl_mainMenu.text = Text_Localize.instance.Btn_MainMenu();
			lbl_stageMenu.text = Text_Localize.instance.Btn_StageMenu();
			lbl_retry2.text = Text_Localize.instance.Btn_Retry();
			lbl_mainMenu2.text = Text_Localize.instance.Btn_MainMenu();

		}
		else{
			
			lbl_resume.text = "돌아가기";
			lbl_retry.text = "다시하기";
			lbl_mainMenu.text = "메인메뉴";
			lbl_stageMenu.text = "스테이지 선택";
			lbl_retry2.text = "다시하기";
			lbl_mainMenu2.text = "메인메뉴";

        }
	}
}

/*
 * Fills in the unlock popup's message for the centred chapter and its yes label each time the
 * popup is enabled.
 */
using UnityEngine;

public class Menu_PopupCtrl : MonoBehaviour {
	public UILabel popupText;
    public UILabel lbl_yes;


    private void OnEnable()
    {
        SoundManager.Instance.Sfx_BtnWhoosh();
		
		this.popupText.text = Text_Localize.instance.Popup_UnlockChapter( Menu_Manager.instance.selectChapter );
        this.lbl_yes.text = Text_Localize.instance.Btn_Yes();
    }
}

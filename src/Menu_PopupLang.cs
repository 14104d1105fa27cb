/*
 * Runs the language popup. Each button stores a language name through GameManager and repaints the
 * list, colouring cyan the label whose object name equals the stored name and greying the rest.
 * Reflesh also runs on every enable and relabels Menu_Manager's buttons.
 */
using UnityEngine;

public class Menu_PopupLang : MonoBehaviour 
{
    private void OnEnable()
    {
        Reflesh();
    }

	public UILabel[] langs;
	private Color activeColor = Color.cyan;
	private Color inactiveColor = Color.gray;

	private void Reflesh(){
		string _key = GameManager.Instance.LoadLanguage();
		Debug.Log(_key );

        for (int i = 0; i < langs.Length; i++)
        {
            // Label objects must be named exactly as the strings passed to Set_Language, such as
            // "Korean"; otherwise no label is highlighted.
            if (langs[i].gameObject.name == _key)
            {
				langs[i].color = activeColor;
            }
			else
				langs[i].color = inactiveColor;
        }
		// Menu labels refresh here so a language change shows in the menu without reopening it.
		Menu_Manager.instance.RefleshButtonLabel();
	}
	
	public void English()
	{
		SoundManager.Instance.Sfx_BtnNomal();
		// Each button follows the same order: click sound, save, then repaint.
		GameManager.Instance.Set_Language("English");
		Reflesh();
	}
	public void Korean()
	{
		SoundManager.Instance.Sfx_BtnNomal();
		GameManager.Instance.Set_Language("Korean");
		Reflesh();
	}
	public void Japanese()
	{
		SoundManager.Instance.Sfx_BtnNomal();
		GameManager.Instance.Set_Language("Japanese");
		Reflesh();
	}
	public void German()
	{
		SoundManager.Instance.Sfx_BtnNomal();
		GameManager.Instance.Set_Language("German");
		Reflesh();
	}
	public void Chinese()
	{
		SoundManager.Instance.Sfx_BtnNomal();
		GameManager.Instance.Set_Language("Chinese");
		Reflesh();
	}
	public void French()
	{
		SoundManager.Instance.Sfx_BtnNomal();
		GameManager.Instance.Set_Language("French");
		Reflesh();
	}
	public void Spanish()
	{
		SoundManager.Instance.Sfx_BtnNomal();
		GameManager.Instance.Set_Language("Spanish");
		Reflesh();
	}
	public void Portuguese()
	{
		SoundManager.Instance.Sfx_BtnNomal();
		GameManager.Instance.Set_Language("Portuguese");
		Reflesh();
	}
	public void Indonesian()
	{
		SoundManager.Instance.Sfx_BtnNomal();
		GameManager.Instance.Set_Language("Indonesian");
		Reflesh();
	}
	public void Arabic()
	{
		SoundManager.Instance.Sfx_BtnNomal();
		GameManager.Instance.Set_Language("Arabic");
		Reflesh();
	}
}

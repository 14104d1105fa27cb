/*
 * Supplies menu and popup text in the player's saved language. Every method asks
 * GameManager.Instance.LoadLanguage on each call and matches Korean, Japanese or Chinese exactly,
 * returning English for any other value. Nothing is cached, so a language change shows up on the
 * next call.
 */
using UnityEngine;

public class Text_Localize : MonoBehaviour {

	private static Text_Localize _instance;
	
	/// <summary>
	/// Found lazily and cached; unlike the managers, it logs nothing and returns null when no
	/// instance exists.
	/// </summary>
	public static Text_Localize instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType<Text_Localize>();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Colour-tagged unlock prices, one per purchasable chapter; the Chinese popup uses pricechn
	/// instead.
	/// </summary>
	string[] price = { "[FFBB00]($0.99)", "[FFBB00]($1.99)" };
	string[] pricechn = { "[FFBB00](5 CNY)", "[FFBB00](10 CNY)" };




	void Start () {
	
	}

	public string Title_Touch(){

		string rt;
		string getLanguage = GameManager.Instance.LoadLanguage();

		if (getLanguage == "Korean")
		{
			rt = "큐브를 터치해 주세요";
		}
		else if (getLanguage == "Japanese")
		{
			rt = "キューブをタッチしてください";
		}
		else if (getLanguage == "Chinese"){
			rt = "请点击屏幕";
		}
		else
		{
			rt = "Touch Cube";
		}

		return rt;
	}

	/// <summary>
	/// Prices are indexed by chapterNum - 2, so chapter 2 takes the first entry and chapter 3 the
	/// second; any other chapter number is outside both arrays and throws.
	/// </summary>
	public string Popup_UnlockChapter(int chapterNum){
		
		string rt;
		string getLanguage = GameManager.Instance.LoadLanguage();
		
		// The chapter number is joined in as text, and the price goes on a second line.
		if (getLanguage == "Korean")
		{
			rt = "챕터" + chapterNum + "을(를) 여시겠습니까?" + "\n" + price[chapterNum - 2];
		}
		else if (getLanguage == "Japanese")
		{
			rt = "第" + chapterNum + "章を開きますか？" + "\n" + price[chapterNum - 2];
		}
		else if (getLanguage == "Chinese"){
            rt = "第" + chapterNum + "可以请您打开目录吗？" + "\n" + pricechn[chapterNum - 2];
		}
		else
		{
			// The fallback branch also covers an empty or null language value, since neither
			// equals any of the three names.
			rt = "" + "Would you like to open a chapter "+chapterNum+"?" + "\n" + price[chapterNum - 2];
		}
		
		return rt;
	}

	public string Btn_Yes(){

		string rt;
		string getLanguage = GameManager.Instance.LoadLanguage();
		
		if (getLanguage == "Korean")
		{
			rt = "예";
		}
		else if (getLanguage == "Japanese")
		{
			rt = "はい";
		}
		else if (getLanguage == "Chinese")
		{
			rt = "是";
		}
		else
		{
			rt = "YES";
		}
		
		return rt;
	}

	public string Btn_Infomation(){
		
		string rt;
		string getLanguage = GameManager.Instance.LoadLanguage();
		
		if (getLanguage == "Korean")
		{
			rt = "게임정보";
		}
		else if (getLanguage == "Japanese")
		{
			rt = "ゲーム情報";
		}
		else if (getLanguage == "Chinese"){
			rt = "游戏信息";
		}
		else
		{
			rt = "Game Info";
		}
		
		return rt;
	}

	public string Btn_Language(){

		string rt;
		string getLanguage = GameManager.Instance.LoadLanguage();
		
		if (getLanguage == "Korean")
		{
			rt = "언어설정";
		}
		else if (getLanguage == "Japanese")
		{
			rt = "言語設定";
		}
		else if (getLanguage == "Chinese"){
			rt = "语言设置";
		}
		else
		{
			rt = "Language";
		}
		
		return rt;
	}

	public string Btn_Resume(){

		string rt;
		string getLanguage = GameManager.Instance.LoadLanguage();
		
		if (getLanguage == "Korean")
		{
			rt = "돌아가기";
		}
		else if (getLanguage == "Japanese")
		{
			rt = "戻る";
		}
		else if (getLanguage == "Chinese"){
			rt = "返回";
		}
		else
		{
			rt = "Resume";
		}
		
		return rt;
	}

	public string Btn_Retry(){
		
		string rt;
		string getLanguage = GameManager.Instance.LoadLanguage();
		
		if (getLanguage == "Korean")
		{
			rt = "다시하기";
		}
		else if (getLanguage == "Japanese")
		{
			rt = "やり直し";
		}
		else if (getLanguage == "Chinese"){
			rt = "再来一次";
		}
		else
		{
			rt = "Retry";
		}
		
		return rt;
	}
	
	public string Btn_MainMenu(){
		
		string rt;
		string getLanguage = GameManager.Instance.LoadLanguage();
		
		if (getLanguage == "Korean")
		{
			rt = "메인메뉴";
		}
		else if (getLanguage == "Japanese")
		{
			rt = "メインメニュー";
		}
		else if (getLanguage == "Chinese"){
			rt = "主菜单";
		}
		else
		{
			rt = "Main menu";
		}
		
		return rt;
	}
	
	public string Btn_StageMenu(){
		
		string rt;
		string getLanguage = GameManager.Instance.LoadLanguage();
		
		if (getLanguage == "Korean")
		{
			rt = "스테이지 선택";
		}
		else if (getLanguage == "Japanese")
		{
			rt = "ステージ選択";
		}
		else if (getLanguage == "Chinese"){
			rt = "阶段选择";
		}
		else
		{
			// The English stage label keeps its leading space.
			rt = " Stage Menu";
		}
		
		return rt;
	}
}

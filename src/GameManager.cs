using UnityEngine;

/// <summary>
/// Keeps the menu state across levels and saves progress and settings through CryptoPlayerPrefs.
/// Lives on the object Manager_Game, which is never destroyed on a level load.
/// </summary>
public class GameManager : MonoBehaviour {

	private static GameManager _instance;
	public static GameManager Instance {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(GameManager)) as GameManager;
				if(_instance == null) {
					Debug.LogError("Not Found Manager!!");
				}
			}
			return _instance;
		}
	}

	public enum MenuMode { Chapter, Stage, Popup };

	public MenuMode menuMode = MenuMode.Chapter;
	public int myChapter = 1;
	public string sceneName;

	private int _myStage = 1;
	/// <summary>
	/// The stage being played; it is saved as "PlayStage" so a stage scene run on its own finds it.
	/// </summary>
	public int myStage {
		get { return _myStage; }
		set {
			_myStage = value;
			CryptoPlayerPrefs.SetInt("PlayStage", value);
		}
	}

	void Awake() {
		DontDestroyOnLoad(gameObject);
	}

	//챕터
	public int Load_PlayChapter() {
		return CryptoPlayerPrefs.GetInt("PlayChapter", 1);
	}

	public void Save_PlayChapter(int chapter) {
		CryptoPlayerPrefs.SetInt("PlayChapter", chapter);
	}

	/// <summary>
	/// Chapter 1 is free, chapters 2 and 3 open only once bought, and the last chapter is coming soon.
	/// </summary>
	public bool IsActiveChapter(string chapter) {
		if(chapter == "1") {
			return true;
		}
		if(chapter == "2" || chapter == "3") {
			return CryptoPlayerPrefs.GetInt("BuyChapter" + chapter, 0) == 1;
		}
		return false;
	}

	// 결제 성공 - the store SDK's callback
	void OnBillingSuccess(string chapter) {
		CryptoPlayerPrefs.SetInt("BuyChapter" + chapter, 1);
	}

	//사운드
	public bool IsBgm() {
		return CryptoPlayerPrefs.GetInt("Bgm", 1) == 1;
	}

	public bool IsSfx() {
		return CryptoPlayerPrefs.GetInt("Sfx", 1) == 1;
	}

	public void Set_Bgm(bool isBgm) {
		CryptoPlayerPrefs.SetInt("Bgm", isBgm ? 1 : 0);
		SoundManager.Instance.Set_Bgm(isBgm);
	}

	public void Set_Sfx(bool isSfx) {
		CryptoPlayerPrefs.SetInt("Sfx", isSfx ? 1 : 0);
		SoundManager.Instance.Set_Sfx(isSfx);
	}

	//언어
	public string LoadLanguage() {
		return CryptoPlayerPrefs.GetString("Language", "English");
	}

	public void Set_Language(string language) {
		CryptoPlayerPrefs.SetString("Language", language);
	}

	//스테이지
	public bool Load_IsOpenStage(string stage) {
		if(stage == "1") {
			return true;
		}
		return CryptoPlayerPrefs.GetInt("OpenStage" + stage, 0) == 1;
	}

	/// <summary>
	/// 1 platinum, 2 gold, 3 silver, 4 bronze, 0 not cleared yet.
	/// </summary>
	public int LoadTrophy(int stage) {
		return CryptoPlayerPrefs.GetInt("Trophy" + stage, 0);
	}

	/// <summary>
	/// Keeps the better trophy of the stage just cleared and opens the next stage.
	/// </summary>
	public void OpenStage(int trophy) {
		int _old = LoadTrophy(myStage);
		if(_old == 0 || trophy < _old) {
			CryptoPlayerPrefs.SetInt("Trophy" + myStage, trophy);
		}
		CryptoPlayerPrefs.SetInt("OpenStage" + (myStage + 1), 1);
	}
}

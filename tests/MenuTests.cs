/*
 * Tests of the main menu. Each test builds a fresh Game at the Menu level, drives it with taps,
 * clicks and waits or with mouse input frame by frame, then checks Menu_Manager, GameManager and
 * SoundManager state and the saved preferences. The helpers look up the live objects on every
 * call, so they keep working after a "load Menu" rebuilds the scene. Swipe steps Host one frame at
 * a time so it can measure how far the chapter strip overshoots before it springs back. Disposing
 * each Game fails the test if "ERROR" appears in the log.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests {
	/// <summary>
	/// Looked up again on every access, so after a "load Menu" the checks reach the rebuilt menu
	/// rather than the destroyed one.
	/// </summary>
	static Menu_Manager M { get { return Game.Find<Menu_Manager>(); } }
	static GameManager GM { get { return GameManager.Instance; } }
	static SoundManager Snd { get { return SoundManager.Instance; } }

	/// <summary>
	/// The chapter buttons are children of the menu object, named "1" to "4".
	/// </summary>
	static Menu_ChapterButton Chapter(string n) {
		return M.transform.FindChild(n).GetComponent<Menu_ChapterButton>();
	}

	/// <summary>
	/// Local x of the page dot: the tests expect -36 on chapter 1, -12 on chapter 2 and 36 on
	/// chapter 4, which is 24 apart per chapter.
	/// </summary>
	static float Dot() {
		return Game.Obj("pointActive(Clone)").transform.localPosition.x;
	}

	static string Label(string button) {
		return Game.Obj(button).transform.FindChild("Label").GetComponent<UILabel>().text;
	}

	/// <summary>
	/// Stage numbers are 1-based, so stage 3 reads stageComp[2]. The result is the panel texture's
	/// name, such as "btn_stage_lock".
	/// </summary>
	static string Panel(int stage) {
		return M.stageComp[stage - 1].numPanel.GetComponent<Renderer>().material.mainTexture.name;
	}

	[Fact]
	public void ChapterStripSwipesOneChapterAndSpringsBackAtTheEnds() {
		using (Game g = new Game()) {
			// Chapters sit 1.5 apart in world x, so a swipe of one chapter moves the strip to
			// -1.5.
			Assert.Equal(new[] { 0f, 1.5f, 3f, 4.5f }, System.Array.ConvertAll(new[] { "1", "2", "3", "4" }, n => Chapter(n).transform.position.x));
			Assert.Equal(-36f, Dot());
			Swipe(-400);
			Assert.Equal(2, M.selectChapter);
			Assert.Equal(-1.5f, M.transform.position.x, 3);
			Assert.Equal(-12f, Dot());
			Swipe(400);
			Assert.Equal(1, M.selectChapter);
			// Past chapter 1 the strip still follows the drag by 0.05 to 0.1, then springs back to
			// 0.
			Assert.InRange(Swipe(400), 0.05f, 0.1001f);
			Assert.Equal(1, M.selectChapter);
			Assert.Equal(0f, M.transform.position.x, 3);
			Assert.Equal(-36f, Dot());
			Swipe(-400); Swipe(-400); Swipe(-400);
			Assert.Equal(4, M.selectChapter);
			Assert.InRange(Swipe(-400), -0.1001f, -0.05f);
			Assert.Equal(4, M.selectChapter);
			Assert.Equal(-4.5f, M.transform.position.x, 3);
			Assert.Equal(36f, Dot());
		}
	}

	// A drag of dx px from the centre, then 2 s; returns the farthest the strip went that way.
	static float Swipe(float dx) {
		// over starts at 0 and only grows in the direction of dx. With dx -400, a d of -0.08 gives
		// 32 > 0 and is kept, while any rightward d gives a negative product and is ignored.
		float start = M.transform.position.x, over = 0;
		Host.SetMouse(640, 360);
		Host.SetMouseButton(true);
		// 61 frames: the mouse moves dx/10 per frame up to frame 10 (40 px per frame for 400), the
		// button is released on frame 11, and the strip settles over the remaining frames.
		for (int i = 0; i <= 60; i++) {
			if (i <= 10) Host.SetMouse(640 + dx * i / 10, 360);
			if (i == 11) Host.SetMouseButton(false);
			Host.Frame();
			float d = M.transform.position.x - start;
			if (d * dx > over * dx) over = d;
		}
		return over;
	}

	[Fact]
	public void OpenChapterShowsStagesWithLockAndTrophyThenBack() {
		using (Game g = new Game()) {
			// Trophy 2 on stage 1 and an open stage 2 give three panel looks: gold for stage 1,
			// empty for stage 2, and locked with its collider off for stage 3.
			CryptoPlayerPrefs.SetInt("Trophy1", 2);
			CryptoPlayerPrefs.SetInt("OpenStage2", 1);
			g.Do("tap 640 360", "wait 1");
			Assert.Equal(GameManager.MenuMode.Stage, GM.menuMode);
			Assert.True(M.stageBtn.activeSelf && M.stageBackBtn.activeSelf);
			Assert.Equal(-2.45f, M.transform.position.z, 2);
			Assert.Equal(-0.2f, M.stageBtn.transform.position.y, 2);
			Assert.Equal(new[] { "btn_stage_gold", "btn_stage_empty", "btn_stage_lock" }, new[] { Panel(1), Panel(2), Panel(3) });
			Assert.False(M.stageComp[2].GetComponent<BoxCollider>().enabled);
			g.Do("click Btn_StageBack", "wait 1.2");
			Assert.Equal(GameManager.MenuMode.Chapter, GM.menuMode);
			Assert.False(M.stageBtn.activeSelf || M.stageBackBtn.activeSelf);
			Assert.Equal(0f, M.transform.position.z, 2);
		}
	}

	[Fact]
	public void LockedChapterOffersUnlockAndOpensOnlyWhenPaid() {
		using (Game g = new Game()) {
			// A height of 3 units over 720 px is 240 px per unit, so chapter 2 at x 1.5 sits 360
			// px right of the centre. Tapping a chapter other than the selected one opens no
			// popup.
			Camera.main.orthographicSize = 1.5f;	// the neighbours show; chapter 2 at 1000 px
			g.Do("tap 1000 360", "wait 0.5");
			Assert.False(M.popup_unlock.activeSelf);
			Assert.Equal(GameManager.MenuMode.Chapter, GM.menuMode);
			Camera.main.orthographicSize = 0.6f;
			Swipe(-400);
			g.Do("tap 640 360", "wait 0.5");
			Assert.True(M.popup_unlock.activeSelf);
			Assert.Equal(GameManager.MenuMode.Popup, GM.menuMode);
			Assert.Contains("chapter 2", M.popup_unlock.GetComponent<Menu_PopupCtrl>().popupText.text);
			Assert.Contains("$0.99", M.popup_unlock.GetComponent<Menu_PopupCtrl>().popupText.text);
			g.Do("click Btn_Close_Unlock");
			Assert.False(M.popup_unlock.activeSelf);
			Assert.Equal(GameManager.MenuMode.Chapter, GM.menuMode);
			// Unlocking while unpaid logs the billing answer and closes the popup without opening
			// the chapter.
			g.Do("tap 640 360", "wait 0.5", "click Btn_Unlock");
			Assert.Contains("MiSDK: billing chapter 2: unpaid", g.log.ToString());
			Assert.False(M.popup_unlock.activeSelf || GM.IsActiveChapter("2"));
			// From here on, billing answers paid, so the same taps unlock chapter 2.
			MiSDKProcessor.AnswerPaidForTest(true);
			g.Do("tap 640 360", "wait 0.5", "click Btn_Unlock");
			Assert.True(GM.IsActiveChapter("2"));
			g.Do("load Menu", "wait 0.5");
			Assert.True(Chapter("2").isActive);
			// After the reload, the cube has moved to the active chapter's x.
			Assert.Equal(Chapter("2").transform.position.x, Chapter("2").cube.transform.position.x, 2);
			Assert.False(Chapter("3").isActive);
			// On chapter 4 the tap shows the coming-soon popup rather than the unlock one.
			Swipe(-400); Swipe(-400); Swipe(-400);
			g.Do("tap 640 360", "wait 0.5");
			Assert.True(M.popup_comming.activeSelf);
			Assert.False(M.popup_unlock.activeSelf);
			g.Do("click Btn_Close_Comming");
			Assert.False(M.popup_comming.activeSelf);
			Assert.Equal(GameManager.MenuMode.Chapter, GM.menuMode);
		}
	}

	[Fact]
	public void TappingAStageSavesItFadesAndLoadsItThroughLoading() {
		using (Game g = new Game()) {
			g.Do("tap 640 360", "wait 1", "tap 400 360");
			Assert.Contains("Load Stage1", g.log.ToString());
			Assert.Equal(1, CryptoPlayerPrefs.GetInt("PlayChapter", 0));
			Assert.Equal(1, CryptoPlayerPrefs.GetInt("PlayStage", 0));
			Assert.Equal("SceneEditor", GM.sceneName);
			UISprite fade = Game.Find<FadeCameraManager>().fadeSprite;
			g.Do("wait 0.3");
			Assert.True(fade.gameObject.activeSelf);
			Assert.InRange(fade.alpha, 0.1f, 0.9f);
			List<string> levels = new List<string>();
			// Records each loaded level once per change over 90 frames, so the fade must pass
			// through Loading before SceneEditor.
			for (int i = 0; i < 90; i++) {
				Host.Frame();
				if (levels.Count == 0 || levels[levels.Count - 1] != Host.loadedLevel) levels.Add(Host.loadedLevel);
			}
			Assert.Equal(new[] { "Menu", "Loading", "SceneEditor" }, levels);
			Assert.False(Game.Find<PlayData>().isLoading);
		}
	}

	[Fact]
	public void SoundTogglesSwitchSpriteVolumeAndSaveAcrossMenus() {
		using (Game g = new Game()) {
			g.Do("click Btn_Bgm", "click Btn_Sfx");
			Assert.Equal("btn_bgm_off", M.sp_bgm.spriteName);
			Assert.Equal("btn_sfx_off", M.sp_sfx.spriteName);
			Assert.Equal(0f, Snd.bgm.volume);
			Assert.Equal(0f, Snd.effect.volume);
			// The BGM flag is saved as 0. It is read with 1 as the default, so a missing key would
			// fail the check.
			Assert.Equal(0, CryptoPlayerPrefs.GetInt("Bgm", 1));
			g.Do("load Menu", "wait 0.5");
			Assert.Equal("btn_bgm_off", M.sp_bgm.spriteName);
			Assert.Equal("btn_sfx_off", M.sp_sfx.spriteName);
			Assert.Equal(0f, Snd.bgm.volume);
			Assert.Equal(0f, Snd.effect.volume);
			g.Do("click Btn_Bgm");
			Assert.Equal("btn_bgm_on", M.sp_bgm.spriteName);
			Assert.Equal(1f, Snd.bgm.volume);
			Assert.True(GM.IsBgm());
			Assert.False(GM.IsSfx());
		}
	}

	[Fact]
	public void LanguagePopupRelabelsTheButtonsAndKeepsTheChoice() {
		using (Game g = new Game()) {
			Assert.Equal("Language", Label("Btn_Language"));
			g.Do("click Btn_Language");
			Assert.True(M.popup_language.activeSelf);
			Assert.Equal(GameManager.MenuMode.Popup, GM.menuMode);
			Assert.Equal(Color.cyan, Game.Obj("English").GetComponent<UILabel>().color);
			g.Do("click Korean");
			Assert.Equal(Color.cyan, Game.Obj("Korean").GetComponent<UILabel>().color);
			Assert.Equal(Color.gray, Game.Obj("English").GetComponent<UILabel>().color);
			Assert.Equal("언어설정", Label("Btn_Language"));
			Assert.Equal("게임정보", Label("Btn_Info"));
			g.Do("click Btn_Close_Language");
			Assert.False(M.popup_language.activeSelf);
			Assert.Equal(GameManager.MenuMode.Chapter, GM.menuMode);
			g.Do("load Menu", "wait 0.5");
			Assert.Equal("언어설정", Label("Btn_Language"));
			Assert.Equal("Korean", GM.LoadLanguage());
		}
	}

	[Fact]
	public void InfoPopupOpensAboutAndMoreGames() {
		using (Game g = new Game()) {
			g.Do("click Btn_Info");
			Assert.True(M.popup_info.activeSelf);
			Assert.Equal(GameManager.MenuMode.Popup, GM.menuMode);
			g.Do("click Btn_About", "click Btn_MoreGames");
			Assert.Contains("MiguSDK: about us page", g.log.ToString());
			Assert.Contains("MiguSDK: more games page", g.log.ToString());
			g.Do("click Btn_Close_Info");
			Assert.False(M.popup_info.activeSelf);
			Assert.Equal(GameManager.MenuMode.Chapter, GM.menuMode);
		}
	}

	[Fact]
	public void BackKeyOpensTheSdkExitOnAndroidOnly() {
		using (Game g = new Game()) {
			g.Do("key escape");
			Assert.Contains("MiguSDK: exit dialog", g.log.ToString());
			// Clearing the log makes the second check see only what the Windows key press prints.
			Host.platform = RuntimePlatform.WindowsPlayer;
			g.log.GetStringBuilder().Clear();
			g.Do("key escape");
			Assert.DoesNotContain("MiguSDK: exit dialog", g.log.ToString());
		}
	}

	[Fact]
	public void SavesKeepTheBetterTrophyAndOpenBoughtChapters() {
		using (Game g = new Game()) {
			GM.myStage = 1;
			Assert.True(GM.Load_IsOpenStage("1"));
			Assert.False(GM.Load_IsOpenStage("2"));
			// Each pair is the value passed for stage 1 and the trophy then saved. After 3,
			// passing 4 keeps 3, 2 replaces it, 3 keeps 2 and 1 replaces it, so only a smaller
			// value is stored.
			foreach (int[] c in new[] { new[] { 3, 3 }, new[] { 4, 3 }, new[] { 2, 2 }, new[] { 3, 2 }, new[] { 1, 1 } }) {
				GM.OpenStage(c[0]);
				Assert.Equal(c[1], GM.LoadTrophy(1));
			}
			Assert.True(GM.Load_IsOpenStage("2"));
			Assert.False(GM.Load_IsOpenStage("3"));
			Assert.Equal(0, GM.LoadTrophy(2));
			// Only chapter 1 starts active. Once BuyChapter2 to BuyChapter4 are set, chapters 2
			// and 3 become active while chapter 4 stays inactive.
			Assert.Equal(new[] { true, false, false, false }, System.Array.ConvertAll(new[] { "1", "2", "3", "4" }, GM.IsActiveChapter));
			foreach (string c in new[] { "2", "3", "4" }) CryptoPlayerPrefs.SetInt("BuyChapter" + c, 1);
			Assert.Equal(new[] { true, true, true, false }, System.Array.ConvertAll(new[] { "1", "2", "3", "4" }, GM.IsActiveChapter));
		}
	}

	/// <summary>
	/// German has no texts of its own and shows the English ones. Chinese is the only language
	/// priced in CNY, and in every row chapter 3 costs more than chapter 2.
	/// </summary>
	[Theory]
	[InlineData("English", "Language", "$0.99", "$1.99")]
	[InlineData("Korean", "언어설정", "$0.99", "$1.99")]
	[InlineData("Japanese", "言語設定", "$0.99", "$1.99")]
	[InlineData("Chinese", "语言设置", "5 CNY", "10 CNY")]
	[InlineData("German", "Language", "$0.99", "$1.99")]
	public void TextsFallBackToEnglishAndPricesGoByChapter(string lang, string button, string price2, string price3) {
		using (Game g = new Game()) {
			GM.Set_Language(lang);
			Text_Localize t = Text_Localize.instance;
			Assert.Equal(button, t.Btn_Language());
			Assert.EndsWith("(" + price2 + ")", t.Popup_UnlockChapter(2));
			Assert.EndsWith("(" + price3 + ")", t.Popup_UnlockChapter(3));
			if (button == "Language") Assert.Equal(new[] { "Game Info", "YES", "Resume", "Retry", "Main menu" }, new[] { t.Btn_Infomation(), t.Btn_Yes(), t.Btn_Resume(), t.Btn_Retry(), t.Btn_MainMenu() });
		}
	}
}

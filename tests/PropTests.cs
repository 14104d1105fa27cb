/*
 * Tests of stage props and sound: background music and effects across the menu, stage, pause, game
 * over and clear; the portrait's blink timing; the hint's five-second lifetime; and the title
 * screen's localized prompt. Each test starts a fresh Game, steps frames, and then reads
 * SoundManager and scene objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PropTests {
	/// <summary>
	/// The same steps as Game.Stage. Skip(3) keeps only the start popup and the two dialog taps,
	/// which are replayed after a retry reloads the stage.
	/// </summary>
	static readonly string[] ToStage = { "tap 640 360", "wait 1", "tap 400 360", "wait 5", "tap 640 360", "tap 640 360", "wait 0.5" };

	static void Music(string clip, bool loop, float volume) {
		AudioSource bgm = Game.Find<SoundManager>().bgm;
		Assert.Equal(clip, bgm.clip.name);
		Assert.True(bgm.isPlaying);
		Assert.Equal(loop, bgm.loop);
		Assert.Equal(volume, bgm.volume);
	}

	static void Effect(string clip, float volume) {
		AudioSource sfx = Game.Find<SoundManager>().effect;
		Assert.Equal(clip, sfx.clip.name);
		Assert.True(sfx.isPlaying);
		Assert.Equal(volume, sfx.volume);
	}

	[Fact]
	public void SoundManagerMusicEffectsAndVolumes() {
		using (Game g = new Game()) {
			Music("menu", true, 1);
			g.Do(ToStage);
			Music("stage1", true, 1);
			g.Do("click Btn_Pause", "wait 0.6");
			Effect("button_nomal", 1);
			g.Do("click Btn_Bgm", "click Btn_Sfx");
			Assert.Equal(0, Game.Find<SoundManager>().bgm.volume);
			Assert.Equal(0, Game.Find<SoundManager>().effect.volume);
			// With BGM turned off on the pause menu, later tracks such as gameOver and clear still
			// start, but at volume 0.
			g.Do("click Btn_Sfx", "click Btn_Resume", "tap 208 216", "wait 0.1");
			Music("gameOver", false, 0);
			g.Do("click Btn_Retry", "wait 1");
			g.Do(ToStage.Skip(3).ToArray());
			Music("stage1", true, 0);
			g.Do("tap 208 504", "wait 2", "tap 1144 360");
			Effect("moveStart", 1);
			g.Do("wait 1.5", "tap 640 360", "wait 0.5", "click Slot0", "tap 1144 360", "wait 1.5", "tap 1144 360", "wait 1.1");
			Music("clear", false, 0);
		}
	}

	[Fact]
	public void PortraitBlinksOnItsSchedule() {
		using (Game g = Game.Stage()) {
			Material eyes = Game.Find<Props_Ani_Frame>().GetComponent<Renderer>().material;
			var runs = new List<Tuple<string, float>>();
			string shown = eyes.mainTexture.name;
			float since = Time.time;
			// Each change of eye texture closes a run of (texture, seconds shown). The first run
			// began before the loop, so it is dropped.
			for (int f = 0; f < 30 * 34; f++) {
				Host.Frame();
				if (eyes.mainTexture.name == shown) continue;
				runs.Add(Tuple.Create(shown, Time.time - since));
				shown = eyes.mainTexture.name;
				since = Time.time;
			}
			runs.RemoveAt(0);
			var cycle = new List<Tuple<string, float>>();
			// One cycle is 14 looks, each followed by a 0.3 s close. The first look of a group
			// lasts 2.3 s and the rest 0.3 s, 28 entries in all.
			foreach (var look in new[] { Tuple.Create("eye_right", 5), Tuple.Create("eye_left", 3), Tuple.Create("eye_right", 2), Tuple.Create("eye_left", 4) })
				for (int i = 0; i < look.Item2; i++) {
					cycle.Add(Tuple.Create(look.Item1, i == 0 ? 2.3f : 0.3f));
					cycle.Add(Tuple.Create("eye_close", 0.3f));
				}
			Assert.True(runs.Count > cycle.Count);
			// Passes when some rotation k of the cycle matches every recorded run, by texture and
			// to within 0.1 s.
			Assert.Contains(Enumerable.Range(0, cycle.Count), k => runs.Select((r, i) => {
				Tuple<string, float> c = cycle[(k + i) % cycle.Count];
				return r.Item1 == c.Item1 && Math.Abs(r.Item2 - c.Item2) < 0.1f;
			}).All(ok => ok));
		}
	}

	[Fact]
	public void HintGoesAfterFiveSeconds() {
		using (Game g = new Game()) {
			g.Do("tap 640 360", "wait 1", "tap 400 360");
			GameObject hint = null;
			// Waits until the hint exists, for at most 20 s of game time, then times how long it
			// stays active.
			while (hint == null && Time.time < 20) {
				Host.Frame();
				hint = GameObject.Find("hint");
			}
			float shown = Time.time;
			while (hint.activeSelf && Time.time < shown + 10) Host.Frame();
			Assert.InRange(Time.time - shown, 4.9f, 5.1f);
			g.Do("wait 3");
			Assert.False(hint.activeSelf);
		}
	}

	[Fact]
	public void TitleShowsTouchCubeInTheSavedLanguageAndItsCubeOpensTheMenu() {
		using (Game g = new Game("Title")) {
			GameManager.Instance.Set_Language("Korean");
			g.Do("load Title", "wait 0.5");
			Assert.Equal("큐브를 터치해 주세요", Game.Find<Title>().lbl_touch.text);
			Assert.Equal("title", SoundManager.Instance.bgm.clip.name);
			g.Do("tap 300 360", "wait 0.5");
			Assert.Equal("Title", Host.loadedLevel);
			g.Do("tap 640 360", "wait 0.5");
			Assert.Equal("Menu", Host.loadedLevel);
			Assert.Equal("menu", SoundManager.Instance.bgm.clip.name);
		}
	}
}

/*
 * Tests of the stage's puzzles: a keypad, a dial, sliding pieces, order blocks, an arrow shooter
 * and memory cards. Each test reaches its puzzle through the same taps a player makes, either from
 * Game.Stage or by loading a level directly. It then plays the puzzle with commands and frame
 * steps while reading Puzzle_Ctrl, PlayManager's mode and puzzle fields, some private ones through
 * reflection. Helpers turn puzzle state into plain values: a board array, a block order string,
 * card names. Sliding boards are solved by breadth-first search, and arrows are aimed by a
 * feedback loop on the joystick that leads moving targets.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class PuzzleTests {
	static Puzzle_Ctrl Ctrl { get { return Game.Find<Puzzle_Ctrl>(); } }
	static PlayManager.Mode Mode { get { return Game.Find<PlayManager>().mode; } }
	/// <summary>
	/// Stage objects by their index in PlayData's list. For example, Level(3) is the object the
	/// keypad hides once it is solved.
	/// </summary>
	static GameObject Level(int id) { return Game.Find<PlayData>().allObjects[id]; }

	// The safe wants the coin from the note: the keypad opens.
	static Game Keypad() {
		Game g = Game.Stage();
		g.Do("tap 424 504", "wait 1", "tap 640 360", "wait 1", "click Slot0", "tap 640 504", "wait 0.5");
		return g;
	}

	/// <summary>
	/// Goes from the opening room through the tap at 1144 360 and one more tap, then runs the given
	/// steps, which open one puzzle.
	/// </summary>
	static Game Room9(params string[] then) {
		Game g = Game.Stage();
		g.Do("tap 1144 360", "wait 1.5", "tap 640 360", "wait 0.5");
		g.Do(then);
		return g;
	}

	static void Keys(Game g, params string[] keys) {
		foreach (string k in keys) g.Do("click Key" + k);
	}

	[Fact]
	public void KeypadOpensWith1234() {
		using (Game g = Keypad()) {
			Assert.True(Ctrl.puzzles[0].activeSelf);
			Keys(g, "1", "2", "3", "4");
			g.Do("wait 0.3");
			Assert.True(Ctrl.clear.activeSelf);
			Assert.Equal("puzzle_locker1_message_open", Ctrl.puzzles[0].GetComponent<Puzzle_Locker1>().message.GetComponent<UISprite>().spriteName);
			g.Do("wait 2.5");
			Assert.False(Ctrl.puzzles[0].activeSelf);
			Assert.False(Level(3).activeSelf);
			Assert.Equal(PlayManager.Mode.Seach, Mode);
		}
	}

	[Fact]
	public void KeypadSharpStarFailRetryAndLockAfterSuccess() {
		using (Game g = Keypad()) {
			Puzzle_Locker1 pad = Ctrl.puzzles[0].GetComponent<Puzzle_Locker1>();
			// Both entries contain a non-digit key, so each shows the error sprite without
			// clearing, and the message is hidden 2 s later.
			foreach (string[] entry in new[] { new[] { "1", "2", "3", "Sharp" }, new[] { "Star", "2", "3", "4" } }) {
				Keys(g, entry);
				g.Do("wait 0.3");
				Assert.Equal("puzzle_locker1_message_error", pad.message.GetComponent<UISprite>().spriteName);
				Assert.False(Ctrl.clear.activeSelf);
				g.Do("wait 2");
				Assert.False(pad.message.activeSelf);
			}
			Keys(g, "1", "2", "3", "4");
			Assert.Equal("puzzle_locker1_input_4", pad.displayNum[4].spriteName);
			// After success the display is emptied, and the extra key press leaves the clear in
			// place.
			g.Do("wait 0.3", "click Key5");
			Assert.True(Ctrl.clear.activeSelf);
			Assert.Equal("puzzle_locker1_input_empty", pad.displayNum[1].spriteName);
		}
	}

	[Fact]
	public void PuzzleCloseButtonStopsTheEvent() {
		using (Game g = Keypad()) {
			Assert.True(Ctrl.puzzles[0].activeSelf);
			g.Do("click Btn_PuzzleClose", "wait 3");
			Assert.False(Ctrl.puzzles[0].activeSelf);
			Assert.False(Ctrl.default_UI.activeSelf);
			Assert.Equal(PlayManager.Mode.Seach, Mode);
			Assert.True(Level(3).activeSelf);
		}
	}

	// A drag below the dial's centre: rightwards turns Left, half a degree a pixel.
	static void Turn(Game g, char dir, int px) {
		// For L216, a is 532 and b is 748: dragging right over 216 px turns 108°, which is three
		// 36° detents.
		int a = 640 - px / 2, b = a + px;
		g.Do(dir == 'L' ? "drag " + a + " 200 " + b + " 200" : "drag " + b + " 200 " + a + " 200", "wait 1.2");
	}

	[Fact]
	public void DialL3R7ShowsThePicture() {
		using (Game g = Room9("tap 424 504", "wait 0.5")) {
			Puzzle_Dial dial = Ctrl.puzzles[1].GetComponent<Puzzle_Dial>();
			Assert.Equal("L3R7", dial.DialKey.text);
			PlayData data = Game.Find<PlayData>();
			data.allObjects = data.allObjects.Concat(new GameObject[1]).ToArray();	// an empty slot: active_other passes it
			g.Do("drag 540 200 756 200", "wait 1.2", "tap 640 200");
			Assert.Equal("Left: 3", dial.DialKey.text);
			g.Do("drag 900 200 396 200");
			Assert.Equal("Right: 7", dial.DialKey.text);
			Assert.True(Ctrl.clear.activeSelf);
			Assert.False(Level(5).activeSelf);
			g.Do("wait 3");
			Assert.True(Level(5).activeSelf);
			Assert.False(Ctrl.puzzles[1].activeSelf);
			Assert.Equal(PlayManager.Mode.Seach, Mode);
		}
	}

	[Theory]
	[InlineData("L3R7", "L181 R539", "Right: 7", true)]	// 90.5° rounds up to detent 3; Right across 0 to 198.5° rounds up to 6
	[InlineData("L3R7", "L179", "L3R7", false)]	// 89.5° rounds down to 2: fail, back to the start
	[InlineData("L3R7", "L251 R1224", "Right: 7", true)]	// 125.5° is still 3; Right 17 counts as 7
	[InlineData("L3R7", "L253", "L3R7", false)]	// 126.5° is 4
	[InlineData("L3R7", "R216", "L3R7", false)]	// wrong direction
	[InlineData("L3R7", "L936", "Left: 3", false)]	// 468° is detent 3
	[InlineData("L3R7", "L216 R360 R504", "L3R7", false)]	// R5 fails and restarts, so R7 is a wrong direction
	[InlineData("L3R7", "L216 R360 L216 R504", "Right: 7", true)]
	[InlineData("L3L7", "L216 L500", "Left: 7", true)]	// ends at 358°: detent 10, counted as 0
	[InlineData("L3L7", "L216 L510", "Left: 7", true)]	// ends at 3°: detent 0
	public void DialDetentsAndWrap(string key, string turns, string label, bool clear) {
		using (Game g = Room9("tap 424 504", "wait 0.5")) {
			Puzzle_Dial dial = Ctrl.puzzles[1].GetComponent<Puzzle_Dial>();
			// Overrides the key and calls Reset, so each row's turns start on a fresh dial.
			dial.dialKey = key;
			dial.Reset();
			foreach (string t in turns.Split(' ')) Turn(g, t[0], int.Parse(t.Substring(1)));
			Assert.Equal(label, dial.DialKey.text);
			Assert.Equal(clear, Ctrl.clear.activeSelf);
		}
	}

	// ---- sliding pieces: cell (i, j) at screen (512 + 128i, 608 - 128j)
	static void TapCell(Game g, int c, int n) {
		// Cell 4 of a 3x3 board is column 1, row 1, which is screen position 640, 480.
		g.Do("tap " + (512 + 128 * (c % n)) + " " + (608 - 128 * (c / n)), "wait 0.6");
	}

	static int[] BoardFromPieces(int n) {
		// Cells without an active piece keep -1, which marks the empty one.
		int[] b = Enumerable.Repeat(-1, n * n).ToArray();
		foreach (PuzzlePiece p in Host.SceneObjects().Where(o => o.activeInHierarchy).Select(o => o.GetComponent<PuzzlePiece>()).Where(p => p != null))
			b[p.PieceY * n + p.PieceX] = int.Parse(p.uilabel.text);
		return b;
	}

	// Breadth-first search: the cells to tap, each next to the empty one, to reach 0..n²-2 with the empty cell last.
	static List<int> Solve(int[] start, int n) {
		// States are keyed by their joined labels. from maps each state seen to its parent and the
		// cell tapped to reach it, with null for the start.
		Func<int[], string> key = b => string.Join(",", b);
		string goal = key(Enumerable.Range(0, n * n).Select(i => i == n * n - 1 ? -1 : i).ToArray());
		var from = new Dictionary<string, Tuple<string, int>> { { key(start), null } };
		var queue = new Queue<int[]>(new[] { start });
		while (queue.Count > 0) {
			int[] b = queue.Dequeue();
			string k = key(b);
			if (k == goal) {
				var taps = new List<int>();
				// Walks back from the goal to the start, putting each tap in front, so the list
				// comes out in play order.
				for (; from[k] != null; k = from[k].Item1) taps.Insert(0, from[k].Item2);
				return taps;
			}
			int e = Array.IndexOf(b, -1);
			// Neighbours of the empty cell: above and below by ±n, left and right only when the
			// empty cell is not on that edge column. Indexes outside the board are skipped.
			foreach (int c in new[] { e - n, e + n, e % n > 0 ? e - 1 : -1, e % n < n - 1 ? e + 1 : -1 }) {
				if (c < 0 || c >= n * n) continue;
				int[] nb = (int[])b.Clone();
				nb[e] = b[c];
				nb[c] = -1;
				if (!from.ContainsKey(key(nb))) {
					from[key(nb)] = Tuple.Create(k, c);
					queue.Enqueue(nb);
				}
			}
		}
		// Null when no sequence of taps reaches the goal.
		return null;
	}

	static Game Pieces() {
		// Enters the dial's L3R7 with the same drags as the dial test, waits out the clear, then
		// opens the sliding pieces.
		return Room9("tap 424 504", "wait 0.5", "drag 540 200 756 200", "wait 1.2", "drag 900 200 396 200", "wait 3", "tap 640 504", "wait 0.5");
	}

	[Fact]
	public void SlidingPiecesSolvedByTaps() {
		using (Game g = Pieces()) {
			Assert.Equal(3, Game.Find<PuzzlePieceManager>().BoardWidth);
			List<int> taps = Solve(BoardFromPieces(3), 3);
			Assert.NotEmpty(taps);
			// The clear must not appear before the last tap.
			foreach (int c in taps) {
				Assert.False(Ctrl.clear.activeSelf);
				TapCell(g, c, 3);
			}
			Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 6, 7, -1 }, BoardFromPieces(3));
			Assert.True(Ctrl.clear.activeSelf);
			g.Do("wait 2.5");
			Assert.False(Ctrl.puzzles[2].activeSelf);
			// Once solved, the object can no longer be touched.
			Assert.False(Level(5).GetComponent<SetObject>().isTouch);
			Assert.Equal(PlayManager.Mode.Seach, Mode);
		}
	}

	static int[,] Board(PuzzlePieceManager m) {
		// boardArray is private and indexed [column, row], with -1 for the empty cell.
		return (int[,])typeof(PuzzlePieceManager).GetField("boardArray", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m);
	}

	[Fact]
	public void SlidingShuffleIsSolvableAndNeverSolved() {
		using (Game g = Game.Stage()) {
			PuzzlePieceManager m = Ctrl.puzzles[2].GetComponent<PuzzlePieceManager>();
			for (int n = 2; n <= 4; n++)
				for (int s = 0; s < 40; s++) {
					m.SetLevel(n);
					int[,] b = Board(m);
					int[] p = new int[n * n];
					int ex = -1, ey = -1;
					for (int j = 0; j < n; j++)
						for (int i = 0; i < n; i++) {
							// Flattens row by row and writes the empty cell as n²-1, so p is a
							// permutation of 0..n²-1.
							p[j * n + i] = b[i, j] < 0 ? n * n - 1 : b[i, j];
							if (b[i, j] < 0) { ex = i; ey = j; }
						}
					Assert.Equal(Enumerable.Range(0, n * n), p.OrderBy(v => v));
					Assert.NotEqual(Enumerable.Range(0, n * n), p);
					int inversions = 0;
					for (int x = 0; x < p.Length; x++)
						for (int y = x + 1; y < p.Length; y++)
							if (p[x] > p[y]) inversions++;
					// A solvable shuffle has inversion parity equal to the parity of the empty
					// cell's distance to the bottom-right corner, (n-1-ex)+(n-1-ey). For example,
					// n 3 with the empty cell at (0,0) needs an even count.
					Assert.Equal((2 * n - 2 - ex - ey) % 2, inversions % 2);
					// Destroying the pieces and running a frame removes them before the next
					// SetLevel builds new ones.
					foreach (Transform t in m.transform) UnityEngine.Object.Destroy(t.gameObject);
					Host.Frame();
				}
		}
	}

	[Fact]
	public void SlidingTileMovesOnlyIntoTheEmptyCell() {
		using (Game g = Pieces()) {
			PuzzlePieceManager m = Game.Find<PuzzlePieceManager>();
			for (int pass = 0; pass < 2; pass++)
				for (int c = pass * 8; c >= 0 && c < 9; c += 1 - 2 * pass) {
					int[,] before = (int[,])Board(m).Clone();
					int e = Enumerable.Range(0, 9).First(k => before[k % 3, k / 3] < 0);
					// Only a cell one step from the empty one, by Manhattan distance, should move;
					// any other tap must leave the board as it was.
					bool next = Math.Abs(e % 3 - c % 3) + Math.Abs(e / 3 - c / 3) == 1;
					int[,] expected = (int[,])before.Clone();
					if (next) {
						expected[e % 3, e / 3] = before[c % 3, c / 3];
						expected[c % 3, c / 3] = -1;
						// Cast reads the [column, row] array column by column, so on the solved
						// board column 0 gives 0, 3 and 6.
						if (expected.Cast<int>().SequenceEqual(new[] { 0, 3, 6, 1, 4, 7, 2, 5, -1 })) continue;	// would end the puzzle
					}
					TapCell(g, c, 3);
					int[,] after = Board(m);
					Assert.Equal(expected, after);
					Assert.Equal(Enumerable.Range(0, 9).Select(k => after[k % 3, k / 3]), BoardFromPieces(3));
				}
		}
	}

	// ---- order blocks: slots at x 240, 640, 1040
	static string Order() {
		var blocks = Host.SceneObjects().Where(o => o.activeInHierarchy).Select(o => o.GetComponent<PuzzleShift>()).Where(s => s != null);
		// Orders the blocks by slot and raises the last digit of each sprite name by one: a name
		// ending in 2 gives '3'.
		return string.Concat(blocks.OrderBy(s => s.ShiftIndex).Select(s => (char)('1' + s.GetComponent<UI2DSprite>().sprite2D.name.Last() - '0')));
	}

	[Fact]
	public void OrderBlocks312BySwaps() {
		using (Game g = Room9("tap 856 504", "wait 0.5")) {
			Assert.Equal("123", Order());
			g.Do("tap 240 360");
			g.cmd.Tap(1040, 360);
			g.cmd.Tap(640, 360);	// within the swap's 0.1 s wait: selects the middle block
			g.Do("wait 1.2");
			Assert.Equal("321", Order());
			// The middle block was selected, so tapping the right one swaps them and 321 becomes
			// 312.
			g.Do("tap 1040 360", "wait 1.2");
			Assert.Equal("312", Order());
			Assert.True(Ctrl.clear.activeSelf);
			g.Do("wait 2.5");
			Assert.False(Ctrl.puzzles[3].activeSelf);
			Assert.Equal(PlayManager.Mode.Seach, Mode);
			// A cleared puzzle does not open again.
			g.Do("tap 856 504", "wait 0.5");
			Assert.False(Ctrl.puzzles[3].activeSelf);
		}
	}

	[Fact]
	public void OrderClearsOnlyWhenMatchedAndSelfSwapKeepsTheBlock() {
		using (Game g = Room9("tap 856 504", "wait 0.5")) {
			// Closing the puzzle after a swap resets it: when reopened, the order is back to 123.
			g.Do("tap 240 360", "tap 1040 360", "wait 1.2", "click Btn_PuzzleClose", "wait 0.3", "tap 856 504", "wait 0.5");
			Assert.Equal("123", Order());
			g.Do("tap 240 360", "tap 240 360", "wait 1.2");
			Assert.Equal("123", Order());
			g.Do("tap 640 360", "tap 1040 360", "wait 1.2");
			Assert.Equal("132", Order());
			Assert.False(Ctrl.clear.activeSelf);
			g.Do("tap 240 360", "tap 640 360", "wait 1.2");
			Assert.Equal("312", Order());
			Assert.True(Ctrl.clear.activeSelf);
		}
	}

	// ---- arrows
	static UILabel Score() {
		return GameObject.FindGameObjectWithTag("PuzzleArrowUI").transform.FindChild("score").GetComponent<UILabel>();
	}

	static void Joystick(Game g, float x, float y) {
		g.Do(string.Format(CultureInfo.InvariantCulture, "joystick {0} {1}", x, y));
	}

	// Aims with the joystick so that an arrow fired now meets the lowest target of that colour
	// 1.6 s later (80% of its flight), then fires and waits for the arrow. False when none was aimed at.
	static bool Shoot(Game g, string colour) {
		Puzzle_Arrow_manager m = Game.Find<Puzzle_Arrow_manager>();
		Transform cross = m.crossObject.transform;
		Vector3 fire = m.firePos.position;
		// Targets at y 2 and above are left out, and the lowest remaining one of the colour is
		// aimed at.
		GameObject t = GameObject.FindGameObjectsWithTag("PuzzleArrowTarget_" + colour)
			.Where(o => o.transform.position.y < 2).OrderBy(o => o.transform.position.y).FirstOrDefault();
		if (t == null) {
			g.Do("wait 0.2");
			return false;
		}
		Vector3 last = t.transform.position;
		float x = 0, y = 0;
		// At most 60 joystick steps. The loop also ends when the target is destroyed, which makes
		// its reference test false.
		for (int i = 0; i < 60 && t; i++) {
			Joystick(g, x, y);
			if (!t) break;
			// v is the move since the last step scaled by 30. An arrow covers 80% of its way to
			// the crosshair in 1.6 s, so the crosshair must sit at the target's predicted offset
			// from the fire point divided by 0.8.
			Vector3 p = t.transform.position, v = (p - last) * 30;
			last = p;
			Vector3 d = fire + (p + v * 1.6f - fire) / 0.8f - cross.position;
			// The first step never fires, since v is still zero there.
			if (i > 0 && Mathf.Abs(d.x) < 0.03f && Mathf.Abs(d.y) < 0.03f) {
				g.Do("joystick up", "wait 1.9");
				return true;
			}
			// A proportional push that reaches full deflection at 0.08 off: an error of 0.04 in x
			// gives 0.5.
			x = Mathf.Clamp(d.x / 0.08f, -1, 1);
			y = Mathf.Clamp(d.y / 0.08f, -1, 1);
		}
		return false;
	}

	// Shoots at that colour until done or the 20 arrows are spent; returns the arrows used.
	static int ShootUntil(Game g, string colour, Func<bool> done, int shots = 0) {
		// tries bounds the loop when no target is found, because each such pass only waits 0.2 s.
		for (int tries = 0; !done() && shots < 20 && tries < 300; tries++)
			if (Shoot(g, colour)) shots++;
		return shots;
	}

	static Game Arrows() {
		Game g = Room9("tap 640 216", "wait 1.5");
		g.cmd.settle = 0;
		return g;
	}

	[Fact]
	public void ArrowsBlueHitsScoreAndClearAtFive() {
		using (Game g = Arrows()) {
			Assert.Equal("0 / 5", Score().text);
			int shots = ShootUntil(g, "blue", () => Score().text != "0 / 5");
			Assert.Equal("1 / 5", Score().text);
			ShootUntil(g, "blue", () => Ctrl.clear.activeSelf, shots);
			Assert.Equal("5 / 5", Score().text);
			Assert.True(Ctrl.clear.activeSelf);
			g.Do("wait 1");
			Game.Find<Puzzle_Arrow_manager>().Score_Plus();	// an arrow still in flight hits a blue target
			g.Do("wait 1.5");
			Assert.False(Ctrl.puzzles[4].activeSelf);
			Assert.Equal(PlayManager.Mode.Seach, Mode);
			g.Do("tap 424 504", "wait 1.5");	// the dial opens and stays open
			Assert.True(Ctrl.puzzles[1].activeSelf);
		}
	}

	[Fact]
	public void ArrowsRedHitKeepsScoreAtZeroAndTwentyArrowsFail() {
		using (Game g = Arrows()) {
			AudioSource sfx = Game.Find<SoundManager>().effect;
			int shots = ShootUntil(g, "red", () => sfx.clip.name == "arrowHitFalse");
			Assert.Equal("arrowHitFalse", sfx.clip.name);
			Assert.Equal("0 / 5", Score().text);
			// Aims hard right, then fires until 19 arrows have been used.
			g.Do("joystick 1 0 60");
			for (; shots < 19; shots++) g.Do("joystick up", "wait 0.1");
			Assert.DoesNotContain("No more my bullet", g.log.ToString());
			// After 19 arrows, no failure is logged yet and one object tagged PuzzleIntance
			// remains.
			Assert.Single(GameObject.FindGameObjectsWithTag("PuzzleIntance"));
			g.Do("joystick up", "wait 2.1");
			// The 20th arrow ends the puzzle with a failure message.
			Assert.Contains("No more my bullet", g.log.ToString());
			Assert.Equal("Failed", GameObject.Find("massage").GetComponent<UILabel>().text);
			Assert.True(Ctrl.puzzles[4].activeSelf);
			g.Do("wait 2");
			Assert.False(Ctrl.puzzles[4].activeSelf);
			Assert.Equal(PlayManager.Mode.Seach, Mode);
		}
	}

	// ---- memory cards: the numbers on the cards, read while they show their faces
	static List<string> Cards() {
		// Card sprite names in scene order. Pick relies on this order matching the click names
		// "Card 1" to "Card 16".
		return Host.SceneObjects().Where(o => o.activeInHierarchy && o.name.StartsWith("Card")).Select(o => o.GetComponent<UI2DSprite>().sprite2D.name).ToList();
	}

	static List<GameObject> Collects() {
		return Host.SceneObjects().Where(o => o.activeInHierarchy && o.name.StartsWith("Collect")).ToList();
	}

	static string Marked() {
		// The current target is the one collect icon scaled above 1.1.
		return Collects().Single(c => c.transform.localScale.x > 1.1f).GetComponent<UI2DSprite>().sprite2D.name;
	}

	static void Pick(Game g, List<string> cards, string face) {
		g.Do("click Card " + (cards.IndexOf(face) + 1), "wait 1.2");
	}

	static string Retries() {
		return Game.Find<PuzzleMemoryManager>().labelRetry.text;
	}

	// The round's end is logged with Debug.LogError: expected once, then taken out of the log.
	static void LoggedError(Game g, string message) {
		Assert.Contains("ERROR: " + message, g.log.ToString());
		// Rewriting the line removes its "ERROR", so the check in Game.Dispose passes.
		g.log.GetStringBuilder().Replace("ERROR: " + message, "(LogError) " + message);
	}

	static Game Memory(out List<string> cards) {
		Game g = new Game();
		g.Do("load PuzzleMemory");
		// Cards are read right after loading, while they show their faces; by 5.2 s they have all
		// turned to their backs.
		cards = Cards();
		g.Do("wait 5.2");
		return g;
	}

	[Fact]
	public void MemoryCardsFoundInOrder() {
		List<string> cards;
		using (Game g = Memory(out cards)) {
			Assert.Equal(16, cards.Count);
			Assert.All(Cards(), c => Assert.Equal("puzzle_memory_20", c));
			List<GameObject> targets = Collects();
			Assert.Equal(2, targets.Count);
			Assert.Equal("X 4", Retries());
			Pick(g, cards, Marked());
			// Finding the first target moves the mark to the second.
			Assert.Equal(targets[1].GetComponent<UI2DSprite>().sprite2D.name, Marked());
			Pick(g, cards, Marked());
			LoggedError(g, "Success");
			g.Do("wait 0.1");
			// After success, the next round has four targets and the retries label shows X 1.
			Assert.Equal(4, Collects().Count);
			Assert.Equal("X 1", Retries());
		}
	}

	[Fact]
	public void MemoryWrongCardsCostRetriesThenTheRoundResets() {
		List<string> cards;
		using (Game g = Memory(out cards)) {
			List<string> targets = Collects().Select(c => c.GetComponent<UI2DSprite>().sprite2D.name).ToList();
			// Picking a target out of order costs a retry and leaves the mark on the first target.
			Pick(g, cards, targets[1]);
			Assert.Equal("X 3", Retries());
			Assert.Equal(targets[0], Marked());
			Pick(g, cards, targets[0]);
			Assert.Equal(targets[1], Marked());
			List<string> wrong = cards.Except(targets).ToList();
			for (int i = 0; i < 3; i++) {
				Pick(g, cards, wrong[i]);
				Assert.Equal("X " + (2 - i), Retries());
				Assert.Equal(targets[1], Marked());
			}
			Assert.DoesNotContain("ERROR: Fail", g.log.ToString());
			// The fourth wrong card uses up the last retry and fails the round. The next round
			// again has four targets.
			Pick(g, cards, wrong[3]);
			LoggedError(g, "Fail");
			g.Do("wait 0.1");
			Assert.Equal("X 1", Retries());
			Assert.Equal(4, Collects().Count);
		}
	}
}

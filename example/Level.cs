// The host's part, which Unity's scene and player do in the game: builds the objects that the
// scripts look up, runs the frames, feeds the mouse and reads commands, one a line.
using System;
using System.Linq;
using UnityEngine;

public static class Level {
	// Sixteen frames a second: a sixteenth adds up exactly in float time.
	public const float Step = 1 / 16f;
	/// <summary>
	/// Set by Build when the main menu is asked for; the command loop stops on it, and Status then
	/// reports the end of the run.
	/// </summary>
	public static bool quit;
	/// <summary>
	/// How many buttons the current scene holds so far; Button places each one by this count, and
	/// Build sets it back to zero.
	/// </summary>
	private static int buttons;

	public static void Main(string[] args) {
		// The argument is a one-based level number: "3" loads levelNo 2, and no argument loads
		// levelNo 0.
		Load(args.Length > 0 ? int.Parse(args[0]) - 1 : 0);
		Console.WriteLine(Status());
		string line;
		while (!quit && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// A command with no argument gets an empty string, which the number parsers reject, so
			// "wait" alone prints "Not a number: " through the catch below.
			string arg = words.Length > 1 ? words[1] : "";
			try {
				switch (words.FirstOrDefault()) {
				case "click":
					if (!Click(arg)) Console.WriteLine("No button " + arg + " on screen");
					break;
				case "wait": Wait(float.Parse(arg)); break;
				case "cash": Find<Game>("Game").SetCash(int.Parse(arg)); break;
				case "complete": Find<Game>("Game").MissionComplete(); break;
				case "removeads": GameConstants.DisableAds(); break;
				default:
					Console.WriteLine("Unknown command: " + line + " (click NAME, wait SECONDS, cash N, complete, removeads)");
					continue;
				}
			} catch (FormatException) {
				Console.WriteLine("Not a number: " + arg);
			}
			Console.WriteLine(Status());
		}
	}

	// Starts the career scene at the zero-based levelNo, as the main menu would.
	public static void Load(int levelNo) {
		GameConstants.levelNo = levelNo;
		Application.levels = new[] { "MainMenu", "Career" };
		Application.builder = Build;
		Application.LoadLevel("Career");
		// LoadLevel only marks the level pending. The first frame runs the old scene and builds
		// the new one at its end, and the second runs the new behaviours' Start and first Update.
		PlayerLoop.Frame(Step);
		PlayerLoop.Frame(Step);
	}

	// The level's scene: the dialogs and buttons come before Game, which looks them up in its Start.
	static void Build(string name) {
		// The builder runs on every load, so loading Career again rebuilds the scene from scratch;
		// the main menu builds nothing and ends the run.
		quit = name == "MainMenu";
		if (quit) return;
		buttons = 0;
		AudioListener listener = Make("Main Camera", null).AddComponent<AudioListener>();
		Text("LevelNo", null);
		Text("text_gametime", null);
		Text("text_gamecash", null);
		Button("PauseButton", null);
		PauseDialog pause = Make("PauseDialog", null).AddComponent<PauseDialog>();
		pause.ResumeButton = Button("ResumeButton", pause.transform);
		pause.RestartButton = Button("RestartButton_Pause", pause.transform);
		pause.HomeButton = Button("HomeButton_Pause", pause.transform);
		Make("Controller", null);
		GameOverDialog over = Make("GameOverDialog", null).AddComponent<GameOverDialog>();
		over.gameObject.AddComponent<AudioSource>();
		over.cash = Text("cash", over.transform);
		over.time = Text("time", over.transform);
		over.total_cash = Text("total_cash", over.transform);
		over.mainCameraAudioListener = listener;
		Button("MenuButton", over.transform);
		Button("RestartButton", over.transform);
		Button("NextButton", over.transform);
		Make("caption_failed", over.transform);
		Make("caption_levelcomplete", over.transform);
		Make("timeupObject", null);
		RateUsDialog rate = Make("RateUsDialog", null).AddComponent<RateUsDialog>();
		rate.RateUsButton = Button("RateUsButton", rate.transform);
		rate.RateLaterButton = Button("RateLaterButton", rate.transform);
		// The objective dialog is itself a TextMesh object, since ObjectiveDialog.SetText writes
		// the TextMesh on its own object.
		TextMesh objective = Text("ObjectiveDialog", null);
		objective.gameObject.AddComponent<ObjectiveDialog>().CrossButton = Button("CrossButton", objective.transform);
		// There is one title per level, totalLevels in all, and Objectives indexes them by
		// levelNo, so "Objective 3: ..." belongs to levelNo 2.
		Make("Objectives", null).AddComponent<Objectives>().objectiveTitles =
			Enumerable.Range(1, GameConstants.totalLevels).Select(n => "Objective " + n + ": reach the finish before the time runs out").ToArray();
		Make("Timer", null).AddComponent<Timer>();
		Make("Black", null).AddComponent<SpriteRenderer>();
		Make("Map HUD Camera", null).AddComponent<Camera>();
		Make("HUD Camera", null).AddComponent<Camera>().gameObject.tag = "HUDCamera";
		GameObject game = Make("Game", null);
		game.AddComponent<Rigidbody>();
		game.AddComponent<Game>().mainCameraAudioListener = listener;
	}

	static GameObject Make(string name, Transform parent) {
		GameObject o = new GameObject(name);
		if (parent) o.transform.parent = parent;
		return o;
	}

	static TextMesh Text(string name, Transform parent) { return Make(name, parent).AddComponent<TextMesh>(); }

	// A sprite button as the scenes hold it, each on a spot of its own.
	public static DialogButton Button(string name, Transform parent) {
		GameObject o = Make(name, parent);
		// There are eight spots to a row, 120 apart in x and 80 apart in y: the third button
		// (count 2) sits at (300, 60) and the ninth (count 8) at (60, 140). At scale 1 the 100 by
		// 60 boxes leave gaps between spots, so a click lands on one button.
		o.transform.position = new Vector3(60 + 120 * (buttons % 8), 60 + 80 * (buttons / 8), 0);
		buttons++;
		o.AddComponent<SpriteRenderer>();
		o.AddComponent<BoxCollider>().size = new Vector3(100, 60, 1);
		return o.AddComponent<DialogButton>();
	}

	// Presses the left button over the named button on screen, releases it, and runs one frame more.
	public static bool Click(string name) {
		GameObject button = GameObject.Find(name);
		// Find sees only active objects, so a hidden button, or an object without a DialogButton,
		// gives false and no frames run.
		if (!button || !button.GetComponent<DialogButton>()) return false;
		// Press and release come in separate frames because Input reads each one as a change from
		// the frame before; the third frame lets whatever the release set off run once.
		Mouse(button.transform.position, true);
		Mouse(button.transform.position, false);
		PlayerLoop.Frame(Step);
		return true;
	}

	public static void Mouse(Vector3 at, bool held) {
		Input.mousePosition = at;
		Input.mouseHeld = held;
		PlayerLoop.Frame(Step);
	}

	public static void Wait(float seconds) {
		// Frames come in whole sixteenths of a second: Wait(3) runs 48, Wait(0.5) runs 8, and
		// Wait(0.01) rounds to none.
		for (int i = 0; i < Math.Round(seconds / Step); i++) PlayerLoop.Frame(Step);
	}

	public static T Find<T>(string name) {
		GameObject o = GameObject.Find(name);
		return o ? o.GetComponent<T>() : default(T);
	}

	// One line of what the player sees.
	public static string Status() {
		if (quit) return "MainMenu loaded: the run ends";
		string open = Shown("PauseDialog", "RateUsDialog", "timeupObject");
		TextMesh objective = Find<TextMesh>("ObjectiveDialog");
		if (objective) open += " ObjectiveDialog \"" + objective.text + "\"";
		GameOverDialog over = Find<GameOverDialog>("GameOverDialog");
		// Shown puts a space before each name, so Trim leaves the caption name bare inside the
		// brackets.
		if (over) open += string.Format(" GameOverDialog({0}; time {1}, cash {2}, total {3}; buttons{4})", Shown("caption_levelcomplete", "caption_failed").Trim(),
			over.time.text, over.cash.text, over.total_cash.text, Shown("MenuButton", "RestartButton", "NextButton"));
		return string.Format("{0} | time {1} | cash {2} | open:{3} | map {4} | controls {5} | timeScale {6} | loaded {7}",
			Find<TextMesh>("LevelNo").text, Find<TextMesh>("text_gametime").text, Find<TextMesh>("text_gamecash").text, open,
			Find<Camera>("Map HUD Camera").enabled ? "on" : "off", GameObject.Find("Controller") ? "on" : "off", Time.timeScale, Application.loadedLevelName);
	}

	/// <summary>
	/// Gives " A B" when A and B are active, with a space before each name; absent or inactive
	/// names are dropped.
	/// </summary>
	static string Shown(params string[] names) { return string.Concat(names.Where(n => GameObject.Find(n)).Select(n => " " + n)); }
}

/*
 * Plays the example's Career scene through Level and checks what the player would see. Play loads
 * a zero-based level and clicks CrossButton to close the objective and start the countdown. The
 * tests then click, wait in sixteenth-second frames or call Game directly, and read the TextMesh
 * texts, which objects are active, PlayerPrefs and what Printed captures. Tests that need saved
 * cash, unlocked levels or the rating counter set those prefs before loading.
 */
using UnityEngine;
using Xunit;

// Each job of the level, played through the example's scene as a player would.
public class LevelTests : Fresh {
	static void Play(int levelNo) {
		Level.Load(levelNo);
		Level.Click("CrossButton");
	}

	static string Text(string name) { return Level.Find<TextMesh>(name).text; }
	static bool Open(string name) { return GameObject.Find(name); }
	static Game Game() { return Level.Find<Game>("Game"); }

	[Fact]
	public void LevelStartsWithItsObjectiveAndTheClockStopped() {
		PlayerPrefs.SetInt("totalcash", 120);
		Level.Load(2);
		Assert.Equal("Level 3", Text("LevelNo"));
		Assert.Equal(120, GameConstants.totalCash);
		Assert.StartsWith("Objective 3:", Text("ObjectiveDialog"));
		// Three seconds with the objective still open leave the clock at its start of 5:1, that is
		// five minutes and one second.
		Level.Wait(3);
		Assert.Equal("5:1", Text("text_gametime"));
		Assert.False(Open("Controller"));
		Level.Click("CrossButton");
		Assert.False(Open("ObjectiveDialog"));
		Assert.True(Open("Controller"));
		Assert.True(Level.Find<Camera>("Map HUD Camera").enabled);
		Assert.Equal(1, Time.timeScale);
		Level.Load(14);
		Assert.Equal("5:21", Text("text_gametime"));
	}

	[Fact]
	public void CountdownShowsTheTimeLeftFalling() {
		Play(0);
		Level.Wait(10);
		// 5:1 is 301 seconds, so 301 − 10 = 291 shows 4:51, and 291 − 70 = 221 shows 3:41.
		Assert.Equal("4:51", Text("text_gametime"));
		Level.Wait(70);
		Assert.Equal("3:41", Text("text_gametime"));
		// A frame of over a minute, as when the app resumes, rolls over every minute it skips.
		PlayerLoop.Frame(130);
		PlayerLoop.Frame(Level.Step);
		Assert.Equal("1:31", Text("text_gametime"));
	}

	[Fact]
	public void PauseStopsTheClockUntilResume() {
		Play(0);
		Level.Wait(10);
		Level.Click("PauseButton");
		Assert.True(Open("PauseDialog"));
		Assert.False(Open("Controller"));
		// While paused, five more seconds leave the clock at 4:51; after Resume, one second takes
		// it to 4:50.
		Level.Wait(5);
		Assert.Equal("4:51", Text("text_gametime"));
		Level.Click("ResumeButton");
		Assert.False(Open("PauseDialog"));
		Assert.True(Open("Controller"));
		Level.Wait(1);
		Assert.Equal("4:50", Text("text_gametime"));
	}

	[Fact]
	public void CashPickupShowsThisLevelsCash() {
		PlayerPrefs.SetInt("totalcash", 100);
		Play(0);
		Game().SetCash(10);
		Assert.Equal("10", Text("text_gamecash"));
		// SetCash adds: 10 and then 5 show 15, which is this level's cash alone and not the saved
		// 100.
		Game().SetCash(5);
		PlayerLoop.Frame(Level.Step);
		Assert.Equal("15", Text("text_gamecash"));
	}

	[Theory]
	[InlineData(0, 2)]
	[InlineData(5, 5)]
	public void MissionCompleteSavesProgressAndShowsTheSuccessDialog(int unlocked, int unlockedAfter) {
		PlayerPrefs.SetInt("totalcash", 100);
		PlayerPrefs.SetInt("unlockedlevels", unlocked);
		Play(1);
		Game().SetCash(10);
		string printed = Printed(Game().MissionComplete);
		Assert.Equal(110, PlayerPrefs.GetInt("totalcash"));
		Assert.Equal(unlockedAfter, PlayerPrefs.GetInt("unlockedlevels"));
		Assert.True(Open("caption_levelcomplete"));
		Assert.Equal("5:1", Text("time"));
		Assert.Equal("10", Text("cash"));
		Assert.Equal("110", Text("total_cash"));
		Assert.True(Open("NextButton"));
		Assert.Contains("interstitial-gameplay-end shown", printed);
	}

	[Fact]
	public void OnTheLastLevelRestartTakesNextsPlace() {
		Play(14);
		Game().MissionComplete();
		GameOverDialog over = Level.Find<GameOverDialog>("GameOverDialog");
		Assert.False(Open("NextButton"));
		Assert.Equal(over.NextButton.transform.position.x, over.RestartButton.transform.position.x);
	}

	[Fact]
	public void EverySecondCompletionAsksForARatingWithTheDialogButtonsOff() {
		Play(0);
		// The first completion shows no rating dialog and the second does; while it is open, Next
		// does nothing and the level stays Level 1.
		Game().MissionComplete();
		Assert.False(Open("RateUsDialog"));
		Play(0);
		Game().MissionComplete();
		Assert.True(Open("RateUsDialog"));
		Level.Click("NextButton");
		Assert.Equal("Level 1", Text("LevelNo"));
	}

	[Fact]
	public void RateUsOpensTheStoreAndNotNowTurnsTheButtonsBackOn() {
		PlayerPrefs.SetInt("rateus", 1);
		Play(0);
		Game().MissionComplete();
		Assert.Contains("market://details?id=" + AGameUtils.PACKAGE_NAME, Printed(() => Level.Click("RateUsButton")));
		Level.Click("RateLaterButton");
		Assert.False(Open("RateUsDialog"));
		Level.Click("NextButton");
		Assert.Equal("Level 2", Text("LevelNo"));
	}

	[Fact]
	public void TimeUpAnimatesTheBannerThenShowsTheFailedDialog() {
		Play(0);
		// The clock starts at 301 seconds, so this wait runs it down to 0:0. The ad shows at once,
		// while the failed dialog waits for the banner.
		string printed = Printed(() => Level.Wait(301));
		Assert.Equal("0:0", Text("text_gametime"));
		Assert.Contains("interstitial-gameplay-end shown", printed);
		Assert.False(Open("GameOverDialog"));
		Level.Wait(0.5f);
		Transform banner = Level.Find<Transform>("timeupObject");
		Assert.NotEqual(1, banner.localScale.x);
		Level.Wait(3);
		// Three and a half seconds after time runs out, the banner has shrunk to 0 and the failed
		// dialog is open without Next.
		Assert.Equal(0, banner.localScale.x);
		GameOverDialog over = Level.Find<GameOverDialog>("GameOverDialog");
		Assert.True(Open("caption_failed"));
		Assert.False(Open("NextButton"));
		Assert.Equal(over.NextButton.transform.position.x, over.RestartButton.transform.position.x);
	}

	[Fact]
	public void RestartBuildsTheLevelAgainWithTheCountdownFromTheStart() {
		Play(0);
		Level.Wait(10);
		Level.Click("PauseButton");
		// Restart from the pause dialog prints an ad line and Restart from the game-over dialog
		// prints none; both set the clock back to 5:1.
		Assert.Contains("Restart button ad shown", Printed(() => Level.Click("RestartButton_Pause")));
		Assert.Equal("5:1", Text("text_gametime"));
		Assert.True(Open("ObjectiveDialog"));
		Level.Click("CrossButton");
		Level.Wait(10);
		Game().MissionComplete();
		Assert.DoesNotContain("Restart button ad", Printed(() => Level.Click("RestartButton")));
		Assert.Equal("5:1", Text("text_gametime"));
	}

	[Fact]
	public void NextLoadsTheNextLevel() {
		Play(0);
		Game().MissionComplete();
		Level.Click("NextButton");
		Assert.Equal("Level 2", Text("LevelNo"));
		Assert.StartsWith("Objective 2:", Text("ObjectiveDialog"));
	}

	[Fact]
	public void HomeLoadsTheMainMenu() {
		Play(0);
		Level.Click("PauseButton");
		// Home from the pause dialog prints an ad line and Menu on the game-over dialog prints
		// none; both load the main menu.
		Assert.Contains("Home button ad shown", Printed(() => Level.Click("HomeButton_Pause")));
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Play(0);
		Game().MissionComplete();
		Assert.DoesNotContain("Home button ad", Printed(() => Level.Click("MenuButton")));
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void RemovedAdsShowNoInterstitial() {
		Play(0);
		Assert.Contains("banner destroyed", Printed(GameConstants.DisableAds));
		Assert.False(GameConstants.isRestoreButtonDisabled());
		PlayerPrefs.SetInt("unlocked", 1);
		Assert.True(GameConstants.isRestoreButtonDisabled());
		Assert.DoesNotContain("interstitial", Printed(Game().MissionComplete));
	}

	[Fact]
	public void GameOverButtonsPopIn() {
		Play(0);
		Game().MissionComplete();
		Transform menu = Level.Find<Transform>("MenuButton");
		// Right after completion the menu button has scale 0, and a second later it has grown to
		// 1.
		Assert.Equal(0, menu.localScale.x);
		Level.Wait(1);
		Assert.Equal(1, menu.localScale.x, 3);
	}
}

/*
 * Drives the example's scene through the host's text commands (click, tap, wait, key) and checks
 * the lines scripts print, the screen state, saved PlayerPrefs and which objects can be found.
 * xUnit makes a new instance for each test. The constructor redirects the console, points
 * PlayerPrefs at a fresh temp file and loads the scene, so each test starts from the main menu
 * with nothing saved. Dispose undoes all three. Do runs one step and returns only what that step
 * printed. Parallel runs are turned off because the console, PlayerPrefs and the scene are shared
 * process-wide state.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job driven through the example's scene with the host's own commands.</summary>
public class Jobs : IDisposable
{
	/// <summary>
	/// Kept so Dispose can restore them; otherwise later tests would keep writing into this
	/// instance's StringWriters.
	/// </summary>
	readonly TextWriter console = Console.Out, consoleErrors = Console.Error;
	/// <summary>
	/// output gathers the printed "sound:", "ad:", "open:" and "quit" lines; errors gathers logged
	/// script exceptions.
	/// </summary>
	readonly StringWriter output = new StringWriter(), errors = new StringWriter();
	/// <summary>
	/// A new temp file per test instance keeps values such as LEVEL_PLAYED and Sound from carrying
	/// over to the next test.
	/// </summary>
	readonly string prefs = Path.GetTempFileName();

	public Jobs()
	{
		// Redirecting before Scene.Load captures the start-up lines, which the Start test reads
		// straight from output without calling Do.
		Console.SetOut(output);
		Console.SetError(errors);
		// Set before the load so any value read while loading comes from this test's file.
		PlayerPrefs.UseFile(prefs);
		Scene.Load();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Console.SetError(consoleErrors);
		// The file is detached before it is deleted.
		PlayerPrefs.UseFile(null);
		File.Delete(prefs);
	}

	string Do(params string[] commands)
	{
		// Clearing makes the returned text hold only this call's output. errors is never cleared,
		// so after one exception every later Do in the same test fails too.
		output.GetStringBuilder().Clear();
		// Commands run in the given order; a wait only advances time after the earlier commands
		// have run.
		foreach (var command in commands) Scene.Command(command);
		// A script's exception is logged, as Unity does, and fails the job.
		Assert.Equal("", errors.ToString());
		return output.ToString();
	}

	/// <summary>
	/// True when Find returns an object for the name or path; tests use it both for objects that
	/// must be gone and for panels that must be hidden.
	/// </summary>
	static bool Shown(string name) { return GameObject.Find(name) != null; }

	/// <summary>
	/// Throws if the object or its tk2dTextMesh is missing, so a wrong name fails the test.
	/// </summary>
	static string Text(string name) { return GameObject.Find(name).GetComponent<tk2dTextMesh>().text; }

	/// <summary>Level 1's button, then a tap that kills its only enemy.</summary>
	static readonly string[] WinLevelOne = { "click Play", "tap -4.5 2", "tap -2 2", "wait 5" };

	[Fact]
	public void Start_ShowsTheMenuPlaysItsMusicAndLoadsAnAd()
	{
		// Read from output directly: these lines were printed by the Scene.Load in the
		// constructor.
		Assert.Contains("sound: mainMenuBG", output.ToString());
		Assert.Contains("ad: interstitial loaded", output.ToString());
		Assert.Equal("screens: MainScreen", Scene.State());
		Assert.True(Shown("MainMenuAnimations/TankAnimation1") && Shown("MainMenuAnimations/TankAnimation2"));
	}

	[Fact]
	public void Sound_TogglesTheMusicAndTheNextStartKeepsIt()
	{
		Do("click Sound");
		Assert.False(GameObject.Find("SoundManager/mainMenuBG").GetComponent<AudioSource>().isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		// Reusing the same file and loading again acts as the next start, which must read Sound =
		// 0 and stay silent.
		PlayerPrefs.UseFile(prefs);
		// Cleared so the check that follows sees only this second load.
		output.GetStringBuilder().Clear();
		Scene.Load();
		Assert.DoesNotContain("sound: mainMenuBG", output.ToString());
		Assert.Contains("sound: mainMenuBG", Do("click Sound", "click Sound"));
		Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
	}

	[Fact]
	public void Quit_TheBackKeyAsksAndOkQuits()
	{
		Do("key escape");
		Assert.True(Shown("ConformationPanel"));
		Do("click Cancel");
		Assert.False(Shown("ConformationPanel"));
		// One Do returns the output of both commands, so the "quit" line comes from clicking Ok.
		Assert.Contains("quit", Do("key escape", "click Ok"));
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void Facebook_OpensThePage()
	{
		Assert.Contains("open: https://www.facebook.com/", Do("click Facebook"));
	}

	[Fact]
	public void Instructions_OpenAndHomeOrTheBackKeyReturns()
	{
		Do("click Instructions");
		Assert.Equal("screens: Instructions", Scene.State());
		Do("click InstructionsHome");
		Assert.Equal("screens: MainScreen", Scene.State());
		Do("click Instructions", "key escape");
		Assert.Equal("screens: MainScreen", Scene.State());
	}

	[Fact]
	public void LevelSelection_UnlocksUpToTheSavedLevelAndSwitchesPages()
	{
		// A saved value of 3 must unlock levels 2 and 3 and keep 4 locked: it is the highest
		// unlocked level.
		PlayerPrefs.SetInt("LEVEL_PLAYED", 3);
		Do("click Play", "wait 10");
		Assert.Equal("screens: LevelSelection", Scene.State());
		Assert.False(Shown("Canon") || Shown("bomb(Clone)"));
		Assert.False(Shown("PartOne/2/lock") || Shown("PartOne/3/lock"));
		Assert.True(Shown("PartOne/4/lock"));
		Do("click LSNext");
		Assert.True(Shown("PartTwo/13") && !Shown("PartOne") && Shown("LSPrev"));
		Do("click LSPrev", "click Home", "wait 3");
		Assert.Equal("screens: MainScreen", Scene.State());
		// The menu's cannon and falling bomb are hidden while level selection is shown and come
		// back with the main menu.
		Assert.True(Shown("Canon") && Shown("bomb(Clone)"));
	}

	[Fact]
	public void PickLevel_LoadsAnUnlockedLevelAndALockedOneDoesNothing()
	{
		// -1.5 2 is level 2's spot (see the civilian test). With nothing saved it is locked, so
		// the screen does not change. -4.5 2 is level 1.
		Do("click Play", "tap -1.5 2");
		Assert.Equal("screens: LevelSelection", Scene.State());
		Do("wait 8", "tap -4.5 2");
		Assert.Equal("screens: GamePlay\nBombs=5 Score=0 Level=1", Scene.State());
		Assert.True(Shown("1(Clone)/Shooter") && !Shown("TankAnimation1"));
		Assert.True(GameObject.Find("ChopperAnimation1").transform.localPosition.x > 17.9f);
	}

	[Fact]
	public void Shoot_FiresOneBombAtATime()
	{
		// The first tap in a level fires one bomb, taking the counter from 5 to 4.
		Assert.Contains("sound: shootBomb", Do("click Play", "tap -4.5 2", "tap -2 2"));
		Assert.True(Shown("bomb(Clone)"));
		Assert.Equal("4", Text("Bombs"));
		// A tap while a bomb is still in flight must not fire, so the counter stays at 4.
		Do("tap 0 2");
		Assert.Equal("4", Text("Bombs"));
	}

	[Fact]
	public void Shoot_AMouseReleaseAimsAtTheCursor()
	{
		Do("click Play", "tap -4.5 2");
		Input.Tap(-7, 4);
		// Setting touchCount to 0 makes the one frame see a mouse release rather than a touch.
		Input.touchCount = 0;
		Engine.Frame();
		var velocity = GameObject.Find("bomb(Clone)").rigidbody2D.velocity;
		Assert.True(velocity.x == 0 && velocity.y > 0);
	}

	[Fact]
	public void Shoot_AFarTapFillsThePowerBarNoMoreThanFull()
	{
		Do("click Play", "tap -4.5 2", "tap 30 30");
		// The tap is far beyond full power, yet the bar's clip height must stop at 1.
		Assert.Equal(1, GameObject.Find("PowerBar").GetComponent<tk2dClippedSprite>().ClipRect.height);
	}

	[Fact]
	public void Blast_KillsTheEnemyInReachAndRemovesItsParts()
	{
		var heard = Do("click Play", "tap -4.5 2", "tap -2 2", "wait 3.5");
		Assert.Contains("sound: enemydie", heard);
		// One kill gives 100 points.
		Assert.Equal("100", Text("Score"));
		Assert.False(Shown("EnemyHolder") || Shown("bomb(Clone)"));
	}

	[Fact]
	public void Blast_SparesAnEnemyBehindAWall()
	{
		PlayerPrefs.SetInt("LEVEL_PLAYED", 3);
		// Level 3 is on the first page at 1.5 2. Its two enemies must both survive this blast.
		Do("click Play", "tap 1.5 2", "tap -1 2", "wait 4");
		Assert.Equal("0", Text("Score"));
		Assert.Equal(2, GameObject.Find("3(Clone)/Enemies").transform.childCount);
	}

	[Fact]
	public void Complete_ShowsTheBombBonusTotalAndKills()
	{
		Assert.Contains("sound: complete", Do(WinLevelOne));
		// TotalScore 4100 = 100 for the kill + 4 unused bombs × 1000 bonus.
		Assert.Equal("screens: LevelComplete\nTotalScore=4100 BombBonus=4 X 1000 Killed=1", Scene.State());
		Assert.True(Shown("LevelComplete/next"));
	}

	[Fact]
	public void Complete_OnlyTheLastLevelHasNoNext()
	{
		// Recorded so the end of the test can check that the menu button's position and scale are
		// the same after the last level's result screen.
		var menu = GameObject.FindObjectOfType<GameManager>().menuButton.transform;
		Vector3 position = menu.localPosition, scale = menu.localScale;
		// 24 unlocks the last level, found on the second page at 4.5 -2.
		PlayerPrefs.SetInt("LEVEL_PLAYED", 24);
		Do("click Play", "click LSNext", "tap 4.5 -2", "tap -3 2", "wait 3", "tap -2 6", "wait 8");
		Assert.Equal("screens: LevelComplete", Scene.State().Split('\n')[0]);
		Assert.False(Shown("LevelComplete/next"));
		// Going back to level 1 and winning it must bring the next button back.
		Do("click menu", "click LSPrev", "tap -4.5 2", "tap -2 2", "wait 5");
		Assert.True(Shown("LevelComplete/next"));
		Assert.True(menu.localPosition == position && menu.localScale == scale);
	}

	[Fact]
	public void Fail_ACivilianHitFailsAndTheMenuMusicReturns()
	{
		PlayerPrefs.SetInt("LEVEL_PLAYED", 2);
		var heard = Do("click Play", "tap -1.5 2", "tap -2 2", "wait 5");
		Assert.Equal("screens: LevelFail\nFailKilled=0", Scene.State());
		Assert.Contains("sound: civillianDie", heard);
		Assert.Contains("sound: fail", heard);
		Assert.Contains("ad: interstitial shown", heard);
		// About four seconds after the fail screen the menu music starts again; the second run
		// checks this also happens after a replay.
		Assert.Contains("sound: mainMenuBG", Do("wait 4"));
		Do("click failReplay", "tap -2 2", "wait 5");
		Assert.Contains("sound: mainMenuBG", Do("wait 4"));
	}

	[Fact]
	public void Fail_NoBombLeftFailsAndReplayKeepsTheGameMusic()
	{
		Do("click Play", "tap -4.5 2");
		// Each bomb goes straight up (see the mouse test), so all five miss. The fail screen shows
		// once none are left.
		for (int i = 0; i < 5; i++) Do("tap -7 4", "wait 4");
		Do("wait 3");
		Assert.Equal("screens: LevelFail\nFailKilled=0", Scene.State());
		Do("click failReplay");
		// Replaying after running out of bombs keeps the game music and gives a full set of bombs
		// again.
		Assert.DoesNotContain("sound: mainMenuBG", Do("wait 5"));
		Assert.Equal("screens: GamePlay\nBombs=5 Score=0 Level=1", Scene.State());
	}

	[Fact]
	public void ResultButtons_NextMenuAndReplay()
	{
		Do(WinLevelOne);
		Do("click next");
		Assert.Equal("screens: GamePlay\nBombs=5 Score=0 Level=2", Scene.State());
		// Clicking next saves level 2 as reached.
		Assert.Equal(2, PlayerPrefs.GetInt("LEVEL_PLAYED"));
		Do("tap -4 2", "wait 3", "tap 1 2", "wait 6", "click replay");
		Assert.Equal("screens: GamePlay\nBombs=5 Score=0 Level=2", Scene.State());
		// Winning level 2 and pressing the back key must leave the player on level selection with
		// level 3 unlocked.
		Do("tap -2 2", "wait 5", "key escape");
		Assert.Equal("screens: LevelSelection", Scene.State());
		Assert.Equal(3, PlayerPrefs.GetInt("LEVEL_PLAYED"));
		Assert.False(Shown("PartOne/3/lock"));
	}

	[Fact]
	public void ResultButtons_ProgressNeverGoesDown()
	{
		PlayerPrefs.SetInt("LEVEL_PLAYED", 5);
		Do(WinLevelOne);
		Do("click menu");
		// Winning level 1 must not lower a saved 5: the value is only ever raised.
		Assert.Equal(5, PlayerPrefs.GetInt("LEVEL_PLAYED"));
	}

	[Fact]
	public void InGame_BackLeavesTheLevelAndRestartLoadsItAnew()
	{
		// Restart during a bomb's flight reloads the level: 5 bombs, score 0 and the enemy back.
		Do("click Play", "tap -4.5 2", "tap -2 2", "wait 3", "click Restart", "wait 1");
		Assert.Equal("screens: GamePlay\nBombs=5 Score=0 Level=1", Scene.State());
		Assert.True(Shown("EnemyHolder"));
		Assert.Contains("sound: mainMenuBG", Do("key escape"));
		Assert.Equal("screens: LevelSelection", Scene.State());
		Assert.False(Shown("1(Clone)"));
	}

	[Fact]
	public void Rating_StarsPickFeedbackOrTheStore()
	{
		Do(WinLevelOne);
		Do("click googleReviewMainButton");
		Assert.True(Shown("SendReview") && !Shown("level_complete") && !Shown("LevelComplete/menu"));
		// Two stars must fill the first two sprites and switch the rate button to feedback.
		Do("click 2");
		var stars = GameObject.Find("SendReview").GetComponent<RateMe>().StarSprites;
		Assert.Equal("starFull starFull starEmpty starEmpty starEmpty", string.Join(" ", Array.ConvertAll(stars, s => s.sprite.name)));
		Assert.Equal("feedback", GameObject.Find("RateButton").GetComponent<SpriteRenderer>().sprite.name);
		var mail = Do("click RateButton");
		Assert.Contains("open: mailto:feedback@northwindplay.example?subject=Camel+Wars+Feedback&body=Please+share", mail);
		// A second click must print exactly the same thing, so the button keeps working.
		Assert.Equal(mail, Do("click RateButton"));
		Do("click 4");
		// With four stars the same button opens the store page instead.
		Assert.Contains("open: market://details?id=", Do("click RateButton"));
		Do("click Dismiss");
		Assert.True(!Shown("SendReview") && Shown("level_complete") && Shown("LevelComplete/menu"));
		// Dismiss must also reset the main button's click method, so the panel can be opened
		// again.
		Assert.Equal("ActiveReviewPanel", GameObject.Find("googleReviewMainButton").GetComponent<tk2dUIItem>().SendMessageOnClickMethodName);
	}

	[Fact]
	public void MenuAnimations_HelicoptersFlyAndTurnAndBombsFall()
	{
		var heli = GameObject.Find("ChopperAnimation1").transform;
		// At 1.5 s a menu bomb has been dropped; by 4.5 s it is gone.
		Do("wait 1.5");
		Assert.True(Shown("MainMenuAnimations/bomb(Clone)"));
		Do("wait 3");
		Assert.False(Shown("bomb(Clone)"));
		Do("wait 3");
		// By 7.5 s the cloud and both helicopters have turned 180° about y.
		Assert.Equal(180, GameObject.Find("Cloud").transform.localEulerAngles.y);
		Assert.Equal(180, heli.localEulerAngles.y);
		Assert.Equal(180, GameObject.Find("ChopperAnimation2").transform.localEulerAngles.y);
		Do("wait 8");
		// By 15.5 s the first helicopter is back at (5, 0, 0) and faces forward again.
		Assert.True(heli.localPosition == new Vector3(5, 0, 0));
		Assert.Equal(0, heli.localEulerAngles.y);
	}
}

// Unity's part that is not in the scripts: the scene. It builds every object that the scripts look
// up, with its components and public fields, keeps the prefabs out of the scene, and takes the
// host's typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Load must run before Command or State, because both read the manager object that Load sets;
/// Program calls Load once and then alternates Command and State for each input line.
/// </summary>
public static class Scene
{
	/// <summary>
	/// The GameManager object: State lists its direct children as the screens, and Button sends
	/// clicks here unless it is given another target.
	/// </summary>
	static GameObject manager;
	/// <summary>
	/// Every text mesh made through Text, in the order they were made, so that State can print the
	/// ones now visible; Load empties it so that a second Load does not keep dead meshes.
	/// </summary>
	static List<tk2dTextMesh> texts = new List<tk2dTextMesh>();

	public static void Load()
	{
		// Clears the engine's objects, timers, coroutines, contacts and input, so that calling
		// Load again builds a fresh scene instead of adding a second copy.
		Engine.Reset();
		texts.Clear();
		// The camera sits at z -10, and Camera.ScreenPointToRay starts rays there and sends them
		// along +z, so a tap reaches the level buttons at z 0 and their locks at z -1.
		Make("Main Camera", null).AddComponent<Camera>().transform.localPosition = new Vector3(0, 0, -10);

		var sound = Make("SoundManager", null).AddComponent<SoundManager>();
		// Each public AudioSource field of SoundManager gets a child object named after that
		// field, so AudioSource.Play prints the field's name.
		foreach (var field in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
			field.SetValue(sound, Make(field.Name, sound.gameObject).AddComponent<AudioSource>());

		// Unity keeps prefabs out of the scene.
		var prefabs = Make("Prefabs", null, active: false);
		// The bomb lives under the inactive Prefabs object, so its behaviours never Awake or
		// Start; only copies made by Instantiate run.
		var bomb = Make("bomb", prefabs);
		Box(bomb, 0.3f, 0.3f).AddComponent<Rigidbody2D>().mass = 0.2f;
		bomb.AddComponent<BlastBomb>().Force = 2000;
		// The Animator stands in for the blast clip: when a script sets isBlast to true, destroyMe
		// is sent to the bomb half a second later.
		var blast = bomb.AddComponent<Animator>();
		blast.eventParameter = "isBlast";
		blast.eventMethod = "destroyMe";
		blast.eventDelay = 0.5f;
		// Index n - 1 holds level n, so LevelSelection finds level 1 at index 0.
		var levels = new Transform[24];
		for (int n = 1; n <= 24; n++)
			levels[n - 1] = Level(n, prefabs, bomb).transform;

		manager = Make("GameManager", null);
		var gm = manager.AddComponent<GameManager>();
		manager.AddComponent<enemyDestroy>();

		gm.mainScreen = Make("MainScreen", manager);
		Button<tk2dUIItem>("Play", gm.mainScreen, "onPlayButtonClicked");
		Button<tk2dUIItem>("Instructions", gm.mainScreen, "onInstructionsButtonClicked");
		Button<tk2dUIItem>("Facebook", gm.mainScreen, "facebookLink");
		gm.soundButton = Button<tk2dUIToggleButton>("Sound", gm.mainScreen, "OnSoundButtonClicked");
		gm.soundButton.IsOn = true;

		gm.conformationPanel = Make("ConformationPanel", manager, active: false);
		Button<tk2dUIItem>("Ok", gm.conformationPanel, "OnOkButtonClicked");
		Button<tk2dUIItem>("Cancel", gm.conformationPanel, "hideConformationWindow");

		var selection = Make("LevelSelection", manager, active: false).AddComponent<LevelSelection>();
		gm.levelSelectionScene = selection.levelSelectionScene = selection.gameObject;
		selection.levels = levels;
		// Level 1 is never locked, so the array holds only levels 2 to 24, with level n at index n
		// - 2.
		selection.lockedLevels = new GameObject[23];
		gm.LSPartOne = Make("PartOne", selection.gameObject);
		gm.LSPartTwo = Make("PartTwo", selection.gameObject, active: false);
		for (int n = 1; n <= 24; n++)
		{
			// Each page has 12 spots on a 4 by 3 grid: x = spot % 4 * 3 - 4.5 gives -4.5, -1.5,
			// 1.5 or 4.5, and y = 2 - spot / 4 * 2 gives 2, 0 or -2. For example, level 14 has
			// spot 1 and lands at (-1.5, 2) on PartTwo.
			int spot = (n - 1) % 12;
			var button = Make("" + n, n <= 12 ? gm.LSPartOne : gm.LSPartTwo, spot % 4 * 3 - 4.5f, 2 - spot / 4 * 2);
			button.tag = "Level";
			button.AddComponent<Collider>();
			if (n == 1) continue;
			selection.lockedLevels[n - 2] = button;
			// The lock's collider is at z -1, nearer the camera than its button at z 0, so
			// Physics.Raycast returns the lock first when a locked level is tapped; for a ray from
			// z -10 the lock is met at 8.5 and the button at 9.5.
			Make("lock", button).AddComponent<Collider>().transform.localPosition = new Vector3(0, 0, -1);
		}
		gm.LSNextButton = Button<tk2dUIItem>("LSNext", selection.gameObject, "onLevelSelectionNextButtonClicked").gameObject;
		gm.LSPrevButton = Button<tk2dUIItem>("LSPrev", selection.gameObject, "onLevelSelectionPreviousButtonClicked").gameObject;
		// Page one is shown first, so there is no previous page to go to.
		gm.LSPrevButton.SetActive(false);
		Button<tk2dUIItem>("Home", selection.gameObject, "onHomeButtonClicked");

		gm.instructionScene = Make("Instructions", manager, active: false);
		Button<tk2dUIItem>("InstructionsHome", gm.instructionScene, "onHomeButtonClicked");

		gm.gamePlayData = Make("GamePlay", manager, active: false);
		var score = gm.gamePlayData.AddComponent<ScoreManager>();
		score.txtBomb = Text("Bombs", gm.gamePlayData);
		score.txtScore = Text("Score", gm.gamePlayData);
		score.txtLevel = Text("Level", gm.gamePlayData);
		Button<tk2dUIItem>("Back", gm.gamePlayData, "onBackButtonClicked");
		Button<tk2dUIItem>("Restart", gm.gamePlayData, "OnGamePlayRestartButtonClicked");

		gm.completeScene = Make("LevelComplete", manager, active: false);
		gm.completeScene.AddComponent<ReviewPanelScript>();
		var summary = Make("level_complete", gm.completeScene);
		gm.txtTotalScore = Text("TotalScore", summary);
		gm.txtBombBonus = Text("BombBonus", summary);
		gm.txtKilled = Text("Killed", summary);
		gm.menuButton = Button<tk2dUIItem>("menu", gm.completeScene, "OnLevelMenuButtonClicked");
		gm.nextButton = Button<tk2dUIItem>("next", gm.completeScene, "OnLevelNextButtonClicked");
		Button<tk2dUIItem>("replay", gm.completeScene, "OnLevelRestartButtonClicked");
		// Sent to the LevelComplete object, which holds ReviewPanelScript, rather than to the
		// manager.
		Button<tk2dUIItem>("googleReviewMainButton", gm.completeScene, "ActiveReviewPanel", gm.completeScene);
		var review = Make("SendReview", gm.completeScene);
		var rate = review.AddComponent<RateMe>();
		rate.StarSprites = new SpriteRenderer[5];
		for (int i = 0; i < 5; i++)
			rate.StarSprites[i] = Button<tk2dUIItem>("" + (i + 1), review, "OnStarHover", review).gameObject.AddComponent<SpriteRenderer>();
		rate.RateButton = Button<tk2dUIItem>("RateButton", review, "OnRate", review).gameObject;
		rate.BTSprite = rate.RateButton.AddComponent<SpriteRenderer>();
		Button<tk2dUIItem>("Dismiss", review, "OnDismiss", review);
		rate.ButtonSpries = new[] { new Sprite("feedback"), new Sprite("rate") };
		rate.StarButtonSpries = new[] { new Sprite("starEmpty"), new Sprite("starFull") };

		gm.failScene = Make("LevelFail", manager, active: false);
		gm.txtFailKilled = Text("FailKilled", gm.failScene);
		Button<tk2dUIItem>("failMenu", gm.failScene, "OnLevelMenuButtonClicked");
		Button<tk2dUIItem>("failReplay", gm.failScene, "OnLevelRestartButtonClicked");

		var menu = Make("MainMenuAnimations", null);
		Box(Make("TankAnimation1", menu, -5, -4.5f), 2, 1).AddComponent<DestroyBomb>();
		Box(Make("TankAnimation2", menu, 5, -4.5f), 2, 1).AddComponent<DestroyBomb>();
		gm.canonToHide = Box(Make("Canon", menu, -8, -4.5f), 1, 1);
		gm.canonToHide.AddComponent<DestroyBomb>();
		Box(Make("MenuFloor", menu, 0, -5.5f), 60, 1).AddComponent<DestroyBomb>();
		// Each chopper slides from x 18 or -18 towards x 5 or -5 over the 15 seconds set in Tween.
		Tween(Make("ChopperAnimation1", menu, 18, 2), new Vector3(5, 0, 0)).AddComponent<RotateHeli>();
		Tween(Make("ChopperAnimation2", menu, -18, 2), new Vector3(-5, 0, 0)).AddComponent<RotateHeli2>();
		Make("Cloud", menu, 0, 4).AddComponent<RotateCloud>();
		var dropper = Make("BombDropper", menu).AddComponent<instantiateRandomBomb>();
		dropper.bombPrefeb = bomb;
		dropper.bombPosObj = Make("BombPos", dropper.gameObject, 5, -3.5f).transform;
		var dropper1 = Make("BombDropper1", menu).AddComponent<instantiateRandomBomb1>();
		dropper1.bombPrefeb = bomb;
		dropper1.bombPosObj = Make("BombPos", dropper1.gameObject, -5, -3.5f).transform;
		// The scene's first frame runs the scripts' Start before any input.
		Engine.Frame();
	}

	/// <summary>Level n takes layout (n - 1) mod 3: one enemy; two enemies and a civilian; an enemy in the open and one behind a wall.</summary>
	static GameObject Level(int n, GameObject prefabs, GameObject bomb)
	{
		// Level n is named by its number and kept under the inactive Prefabs object until it is
		// copied.
		var level = Make("" + n, prefabs);
		var shooter = Make("Shooter", level, -7, -3).AddComponent<Shooter>();
		var barrel = Make("Barrel", shooter.gameObject);
		shooter.pbSprite = Make("PowerBar", Make("PowerFrame", barrel)).AddComponent<tk2dClippedSprite>();
		shooter.bombPosObj = Make("BombPos", shooter.gameObject, 0.6f, 0.6f).transform;
		shooter.bombPrefeb = bomb;
		Box(Make("Floor", level, 0, -4), 24, 1);
		shooter.enemies = Make("Enemies", level);
		shooter.civilians = Make("Civilians", level);
		// The layout cycles every three levels: levels 1, 4, ... take 0; levels 2, 5, ... take 1;
		// levels 3, 6, ... 24 take 2.
		int layout = (n - 1) % 3;
		if (n == 1)
		{
			Make("tutorial", level);
			Make("tutorial2", level);
		}
		// The first enemy stands at x 2 in layout 0, x -1 in layout 1 and x 0 in layout 2.
		Person(shooter.enemies, "Enemy", layout == 1 ? -1 : layout == 2 ? 0 : 2);
		if (layout == 1)
		{
			Person(shooter.enemies, "Enemy", 7);
			Person(shooter.civilians, "Civilian", 3);
		}
		if (layout == 2)
		{
			Person(shooter.enemies, "Enemy", 6.5f);
			// The wall stands at x 5, between the shooter at x -7 and the far enemy at x 6.5.
			// Layer 8 is what the stub's LayerMask.NameToLayer gives for "DestroyObjects", so
			// raycasts with that mask hit walls as they hit people.
			var wall = Box(Make("Wall", level, 5, -2), 0.4f, 3);
			wall.tag = "Wall";
			wall.layer = 8;
		}
		return level;
	}

	static void Person(GameObject holders, string name, float x)
	{
		// The holder is placed at (x, -3), and the person's 1 by 1 box then spans y -3.5 to -2.5.
		// Its lower edge meets the top of the floor at -3.5, and because Overlaps uses a strict
		// comparison the two do not yet count as touching.
		var person = Box(Make(name, Make(name + "Holder", holders, x, -3)), 1, 1);
		person.tag = "IsDestroyeable";
		person.layer = 8;
		person.AddComponent<Rigidbody2D>();
		person.AddComponent<Animator>();
		// Head and Body carry no collider of their own; only the person's box does.
		Make("Head", person, 0, 0.25f).AddComponent<DestroyEnamy>();
		Make("Body", person, 0, -0.25f).AddComponent<DestroyEnamy>();
	}

	/// <summary>
	/// The parent is set before localPosition, so x and y are relative to the parent. Deactivating
	/// here, before any script is added, means components added later to an inactive object get no
	/// Awake.
	/// </summary>
	static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	static GameObject Box(GameObject go, float width, float height)
	{
		go.AddComponent<Collider2D>().size = new Vector2(width, height);
		return go;
	}

	static GameObject Tween(GameObject go, Vector3 to)
	{
		var tween = go.AddComponent<TweenPosition>();
		tween.from = go.transform.localPosition;
		tween.to = to;
		tween.duration = 15;
		return go;
	}

	/// <summary>
	/// T is tk2dUIItem or a subclass such as tk2dUIToggleButton, so the caller gets the exact type
	/// back to set extra fields such as IsOn.
	/// </summary>
	static T Button<T>(string name, GameObject parent, string method, GameObject target = null) where T : tk2dUIItem, new()
	{
		var item = Make(name, parent).AddComponent<T>();
		// A null target means the manager, so most buttons send their method to GameManager.
		item.SendMessageTarget = target ?? manager;
		item.SendMessageOnClickMethodName = method;
		return item;
	}

	static tk2dTextMesh Text(string name, GameObject parent)
	{
		var text = Make(name, parent).AddComponent<tk2dTextMesh>();
		texts.Add(text);
		return text;
	}

	/// <summary>Runs one command: click NAME, tap X Y, key escape or wait S.</summary>
	public static void Command(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Only lines of two or three words are recognised as commands; any other line falls to the
		// usage message. For "key", the second word is not read.
		switch (words.Length == 2 || words.Length == 3 ? words[0] : "")
		{
			case "click":
				// GameObject.Find sees only active objects, so a button on a hidden screen prints
				// "no button".
				var button = GameObject.Find(words[1])?.GetComponent<tk2dUIItem>();
				if (button == null) Console.WriteLine("no button: " + words[1]);
				else button.Click();
				// A click, a tap or a key press each runs exactly one frame, because Engine.Frame
				// clears the input at the end of that frame.
				Engine.Frame();
				break;
			case "tap":
				Input.Tap(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
				Engine.Frame();
				break;
			case "key":
				Input.PressKey(KeyCode.Escape);
				Engine.Frame();
				break;
			case "wait":
				// Runs Math.Round(S / 0.02) frames; for example, "wait 1" runs 50 frames and "wait
				// 0.005" runs none.
				Engine.Run(double.Parse(words[1], CultureInfo.InvariantCulture));
				break;
			default:
				Console.WriteLine("commands: click NAME, tap X Y, key escape, wait S");
				break;
		}
	}

	/// <summary>The active screens, then name=text for each active text mesh.</summary>
	public static string State()
	{
		// A screen counts as shown when its own active flag is set, whatever its children are
		// doing.
		var screens = Enumerable.Range(0, manager.transform.childCount).Select(i => manager.transform.GetChild(i).gameObject).Where(s => s.activeSelf);
		var shown = string.Join(" ", texts.Where(t => t.gameObject.activeInHierarchy).Select(t => t.name + "=" + t.text));
		// An example result is "screens: MainScreen", followed by a second line only when some
		// text mesh is visible.
		return "screens: " + string.Join(" ", screens.Select(s => s.name)) + (shown == "" ? "" : "\n" + shown);
	}
}

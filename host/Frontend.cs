// Scene "1_frontend", as the game's code needs it, built from blank placeholders: the UI root and its
// camera, the home screen, the gameplay HUD and board, and the scene's singletons. Positions are in the
// UI root's pixel units; the root's scale makes the screen span about -1..1 in world units.
using UnityEngine;

static class Frontend
{
	public static void Build()
	{
		GameObject root = Blanks.Child(null, "UI Root");
		// Host.Height pixels span two world units: for a height of 1280 the scale is 1/640, so y =
		// 640 lands at world y = 1.
		root.transform.localScale = Vector3.one * (2f / Host.Height);
		GameObject cameraObject = Blanks.Child(root, "Camera");
		cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<UICamera>();

		GameObject managers = Blanks.Child(root, "Managers");
		Blanks.Add<ScreenState>(managers, "ScreenState");
		ColorList colors = Blanks.Add<ColorList>(managers, "ColorList");
		colors.TargetColorsLight = new[] { new Color(1f, 0.88f, 0.45f), new Color(0.9f, 0.92f, 0.95f), new Color(0.6f, 0.87f, 1f), new Color(1f, 0.7f, 0.85f) };
		colors.TargetColorsDarker = new[] { new Color(0.6f, 0.42f, 0.05f), new Color(0.4f, 0.42f, 0.47f), new Color(0.1f, 0.4f, 0.6f), new Color(0.6f, 0.15f, 0.4f) };
		// These are empty arrays rather than null, so any loop over them just runs zero times.
		colors.TargetColorsSmoke = new Color[0];
		colors.BackdropColor = new Color[0];
		// Red, green, dark gray, light gray, light yellow: ColorList.Colors.
		colors.ColorBucket = new[] { new Color(0.9f, 0.2f, 0.25f), new Color(0.3f, 0.8f, 0.4f), new Color(0.25f, 0.25f, 0.28f), new Color(0.8f, 0.8f, 0.82f), new Color(1f, 0.95f, 0.6f) };
		Blanks.Add<AnimationCurvesList>(managers, "AnimationCurvesList");
		Blanks.Add<SelectionManager>(managers, "SelectionManager");
		Blanks.Add<SuperPowers>(managers, "SuperPowers");

		GameObject mainObject = Blanks.Child(root, "MainScreen");
		MainScreen main = mainObject.AddComponent<MainScreen>();
		main.HomeScreen = Blanks.Child(mainObject, "HomeScreen");
		BuildHome(main);
		main.Gameplay = Blanks.Child(mainObject, "Gameplay");
		BuildGameplay(main, managers);

		// The fade starts disabled and plays only once something enables it. It goes from opaque
		// to clear in 0.6 s.
		main.Blackout = Blanks.Add<UISprite>(mainObject, "Blackout").gameObject;
		TweenAlpha fade = main.Blackout.AddComponent<TweenAlpha>();
		fade.from = 1f;
		fade.to = 0f;
		fade.duration = 0.6f;
		fade.enabled = false;
		// This reads the TopButtons field that BuildHome set, so BuildHome must run first.
		main.HighScorePanel = BuildHighScorePanel(Blanks.Get<GameObject>(main, "TopButtons"));

		// The prompt stays outside Gameplay, which is hidden while a popup is open.
		PromptMsg prompt = Blanks.Child(mainObject, "PromptMsg").AddComponent<PromptMsg>();
		UISprite messageBox = Blanks.Add<UISprite>(prompt.gameObject, "MessageBox", false);
		Blanks.Set(prompt, "MessageBox", messageBox);
		Blanks.Set(prompt, "MessageLabel", Blanks.Label(messageBox.gameObject, "MessageLabel"));

		main.PopupNest = Blanks.Child(mainObject, "PopupNest").transform;
		Blanks.Fill(main);
	}

	/// <summary>The home screen: logo, menu buttons, the characters' scalers and the multiplier stamp.</summary>
	static void BuildHome(MainScreen main)
	{
		GameObject home = main.HomeScreen;
		Blanks.Set(main, "BG", Blanks.Child(home, "BG"));
		Blanks.Set(main, "MainBG", Blanks.Add<UITexture>(home, "MainBG"));
		GameObject logo = Blanks.Child(home, "Logo", false);
		TweenPosition logoTween = logo.AddComponent<TweenPosition>();
		logoTween.from = new Vector3(0, 760, 0);
		logoTween.to = new Vector3(0, 330, 0);
		logoTween.duration = 0.6f;
		Blanks.Set(main, "Logo", logo);

		// The top buttons and the best-scores panel stay out of HomeScreen: the game hides them.
		GameObject top = Blanks.Child(main.gameObject, "TopButtons");
		Blanks.Set(main, "TopButtons", top);
		Blanks.Set(main, "SettingsButton", Blanks.Button(top, "SettingsButton"));

		GameObject bottom = Blanks.Child(home, "BottomButtons");
		Blanks.Set(main, "BottomButtons", bottom);
		string[] names = { "CharactersButton", "StoreButton", "LeaderboardsButton", "PlayButton" };
		GameObject[] buttons = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			buttons[i] = Blanks.Button(bottom, names[i]).gameObject;
			// x = -225 + 150i gives -225, -75, 75 and 225: four buttons 150 px apart, centred on
			// 0.
			buttons[i].transform.localPosition = new Vector3(-225 + 150 * i, -420, 0);
		}
		// Index 1 is StoreButton in names. Reordering names moves the sprite, the notification and
		// the StoreButton component onto another button.
		Blanks.Add<UISprite>(buttons[1]);
		GameObject notification = Blanks.Child(buttons[1], "Notification", false);
		Blanks.Set(buttons[1].AddComponent<StoreButton>(), "notification", notification);
		// StoreButton and MainScreen hold the same notification object.
		Blanks.Set(main, "storeNotification", notification);
		Blanks.Set(main, "Buttons", buttons);

		GameObject nest = Blanks.Child(home, "CharacterNest");
		Blanks.Set(main, "CharacterNest", nest);
		Blanks.Set(main, "HeroScaler", Blanks.Child(nest, "HeroScaler"));
		Blanks.Set(main, "VillainScaler", Blanks.Child(nest, "VillainScaler"));
		Blanks.Set(main, "EnemyScaler", Blanks.Child(nest, "EnemyScaler"));
		Blanks.Set(main, "MultiplierStamp", Blanks.Add<UISprite>(home, "MultiplierStamp", false));
		Blanks.Set(main, "HeroNinjaParticles", Blanks.Child(home, "HeroNinjaParticles").AddComponent<ParticleSystem>());
		Blanks.Set(main, "GodParticles", Blanks.Child(home, "GodParticles"));
		Blanks.Set(main, "Shadow", Blanks.Add<UISprite>(home, "Shadow").gameObject);
		// Three marks, named Exclamation0 to Exclamation2.
		GameObject[] marks = new GameObject[3];
		for (int i = 0; i < marks.Length; i++)
			marks[i] = Blanks.Child(home, "Exclamation" + i, false);
		Blanks.Set(main, "Exclamations", marks);
	}

	/// <summary>The best-scores panel: four slots and the sign-in line.</summary>
	static GameObject BuildHighScorePanel(GameObject parent)
	{
		GameObject panel = Blanks.Add<UISprite>(parent, "HighScorePanel").gameObject;
		// The labels are named "Slot{i}Rank", "Slot{i}Name" and "Slot{i}Score" for slots 0 to 3.
		for (int i = 0; i < 4; i++)
		{
			GameObject slot = Blanks.Child(panel, "Slot" + i);
			Blanks.Label(slot, "Slot" + i + "Rank");
			Blanks.Label(slot, "Slot" + i + "Name");
			Blanks.Label(slot, "Slot" + i + "Score");
		}
		Blanks.Label(panel, "SignInLabel");
		// This is added last, once the four slots and the sign-in label exist under the panel.
		panel.AddComponent<LocalLeaderboards>();
		return panel;
	}

	/// <summary>The game: board, HUD, boosts, the run of the characters and their effects.</summary>
	static void BuildGameplay(MainScreen main, GameObject managers)
	{
		GameObject gameplay = main.Gameplay;
		GameBoard board = Blanks.Child(gameplay, "GameBoard").AddComponent<GameBoard>();
		board._GridSize = 6;
		board.transform.localPosition = new Vector3(0, -120, 0);
		UIButton pause = Blanks.Button(gameplay, "PauseButton");
		Blanks.Add<UISprite>(pause.gameObject);
		pause.gameObject.AddComponent<PauseButton>();
		Blanks.Set(main, "PauseButton", pause);

		// The HUD's panels are parked off screen by GameplayAnimator until a game starts.
		GameObject hud = Blanks.Child(gameplay, "HUD");
		GameplayAnimator animator = hud.AddComponent<GameplayAnimator>();
		GameObject topPanels = Blanks.Child(hud, "TopPanels");
		GameObject movesPanel = Blanks.Child(hud, "Moves");
		movesPanel.transform.localPosition = new Vector3(0, 330, 0);
		Blanks.Set(animator, "TopPanels", topPanels);
		Blanks.Set(animator, "Moves", movesPanel);
		Blanks.Set(animator, "Highscore", Blanks.Label(topPanels, "Highscore"));
		Blanks.Fill(animator);
		// Moving the pause button under TopPanels makes it travel with them. The reparent keeps
		// its world position.
		pause.transform.parent = topPanels.transform;

		ScoreBoard scoreBoard = Blanks.Child(topPanels, "ScoreBoard").AddComponent<ScoreBoard>();
		UILabel moves = Blanks.Label(movesPanel, "MovesLeftLabel");
		moves.gameObject.AddComponent<TweenScale>().enabled = false;
		// The moves count is held twice: the label and its shadow.
		Blanks.Set(scoreBoard, "MovesLeftLabel", new[] { moves, Blanks.Label(movesPanel, "MovesLeftShadow") });
		string[] boostNames = { "BombButton", "MineButton", "MagnetButton", "FlipAllButton" };
		for (int i = 0; i < boostNames.Length; i++)
		{
			UpgradeButton boost = Blanks.Child(hud, boostNames[i]).AddComponent<UpgradeButton>();
			// The boosts share the bottom buttons' x spacing (-225 to 225) one row lower, at y =
			// -480.
			boost.transform.localPosition = new Vector3(-225 + 150 * i, -480, 0);
			boost.gameObject.AddComponent<BoxCollider>();
			// Value is the boost's index in boostNames, the same index it gets in BoostsArray.
			Blanks.Set(boost, "Value", i);
			// BoostsArray must already hold at least four slots. This loop writes into it and
			// never creates it.
			scoreBoard.BoostsArray[i] = Blanks.Fill(boost);
		}
		scoreBoard.InflationAmount = 5;
		Blanks.Fill(scoreBoard);

		TargetPanel target = Blanks.Child(topPanels, "TargetPanel").AddComponent<TargetPanel>();
		target.transform.localPosition = new Vector3(0, 420, 0);
		target.TargetCountLabel = new[] { Blanks.Label(target.gameObject, "TargetCount"), Blanks.Label(target.gameObject, "TargetCountShadow") };

		// LevelManager and GameManager sit under Managers, not Gameplay, so hiding Gameplay leaves
		// them active.
		LevelManager levels = Blanks.Child(managers, "LevelManager").AddComponent<LevelManager>();
		// Targets rise from 40 to 200 while moves fall from 10 to 8. The last level reuses the
		// first pursuer.
		levels.LevelsArray = new[] {
			Level(40, 10, "THE ESCAPE", "LEVEL 1", "CAC_003_FarmerMan"),
			Level(70, 10, "THE VILLAGE", "LEVEL 2", "CAC_004_BakerLady"),
			Level(100, 9, "THE HARBOUR", "LEVEL 3", "CAC_005_SailorBoy"),
			Level(140, 9, "THE AIRFIELD", "LEVEL 4", "CAC_006_PilotGirl"),
			Level(200, 8, "THE FAR HILLS", "LEVEL 5", "CAC_003_FarmerMan") };
		levels.TargetPanel = target;
		Blanks.Fill(levels);
		// LevelsArray must be set first: the counter starts at level 1's 10 moves.
		scoreBoard.MovesLeft = levels.LevelsArray[0].Moves;

		GameManager manager = Blanks.Child(managers, "GameManager").AddComponent<GameManager>();
		manager.gameObject.AddComponent<FlipMode>();
		Blanks.Set(manager, "Board", board);
		Blanks.Set(manager, "HUDAnimator", animator);
		// The counter handed over is the label's transform, not the Moves panel.
		Blanks.Set(manager, "MovesCounter", moves.transform);
		Blanks.Set(manager, "FeedbackNumbers", Blanks.Add<FeedbackFX>(gameplay, "FeedbackFX"));
		Blanks.Fill(manager);

		BuildRun(gameplay);
		CollectionFX collection = Blanks.Add<CollectionFX>(gameplay, "CollectionFX");
		Blanks.Get<GameObject>(collection, "CollectionObj").AddComponent<UISprite>();
		Blanks.Add<FeedbackText>(gameplay, "FeedbackText");
		// The level-done message: the hearts in MsgSwitch, the texts in BackgroundSwitch.
		MsgBox msgBox = Blanks.Child(gameplay, "MsgBox").AddComponent<MsgBox>();
		GameObject hearts = Blanks.Child(msgBox.gameObject, "MsgSwitch");
		GameObject background = Blanks.Child(msgBox.gameObject, "BackgroundSwitch");
		GameObject heart = Blanks.Add<UISprite>(hearts, "HeartPrizeIcon").gameObject;
		Blanks.Add<HeartGlower>(heart);
		GameObject rewards = Blanks.Label(background, "RewardsText", "REWARD").gameObject;
		// Hiding RewardsText also hides RewardsCountLabel, which is its child.
		rewards.SetActive(false);
		Blanks.Set(msgBox, "MsgSwitch", hearts);
		Blanks.Set(msgBox, "BackgroundSwitch", background);
		Blanks.Set(msgBox, "HeartPrizeIcon", heart);
		Blanks.Set(msgBox, "HeartSlot", Blanks.Add<UISprite>(hearts, "HeartSlot").gameObject);
		Blanks.Set(msgBox, "RewardsText", rewards);
		Blanks.Set(msgBox, "RewardsCountLabel", Blanks.Label(rewards, "RewardsCountLabel"));
		Blanks.Set(msgBox, "MovesLeftText", Blanks.Label(background, "MovesLeftText", "MOVES LEFT").gameObject);
		// These two messages sit directly under MsgBox, outside both switches.
		Blanks.Set(msgBox, "NoRewardSwitch", Blanks.Label(msgBox.gameObject, "NoRewardSwitch", "NO MOVES LEFT").gameObject);
		Blanks.Set(msgBox, "ReshuffleSwitch", Blanks.Label(msgBox.gameObject, "ReshuffleSwitch", "SHUFFLING").gameObject);
		Blanks.Fill(msgBox);

		Blanks.Add<BGscroller>(gameplay, "BGscroller");
		Blanks.Child(gameplay, "MultiplierParticles").AddComponent<ParticleSystem>();
		Blanks.Child(Blanks.Child(gameplay, "DebrisParticles"), "Debris").AddComponent<ParticleSystem>();
		Blanks.Child(gameplay, "DropsParticles");
	}

	/// <summary>The run: hero and pursuer animators (the vertical bob inside the horizontal move) and the background.</summary>
	static void BuildRun(GameObject gameplay)
	{
		CharactersManager run = Blanks.Child(gameplay, "CharactersManager").AddComponent<CharactersManager>();
		foreach (string who in new[] { "Hero", "Enemy" })
		{
			GameObject horizontal = Blanks.Child(run.gameObject, who + "HorizontalAnimator");
			// The hero starts at x = 120 and the pursuer at x = -200, 320 px behind at the same
			// height.
			horizontal.transform.localPosition = new Vector3(who == "Hero" ? 120 : -200, 200, 0);
			GameObject vertical = Blanks.Child(horizontal, who + "VerticalAnimator");
			TweenPosition bob = vertical.AddComponent<TweenPosition>();
			// The bob rises 12 px in ping-pong. It stays disabled until something enables it.
			bob.to = new Vector3(0, 12, 0);
			bob.style = UITweener.Style.PingPong;
			bob.enabled = false;
			Blanks.Set(run, who + "HorizontalAnimator", horizontal.transform);
			Blanks.Set(run, who + "VerticalAnimator", vertical.transform);
		}
		GameObject brawler = Blanks.Child(run.gameObject, "brawler", false);
		brawler.AddComponent<ParticleSystem>();
		Blanks.Set(run, "brawler", brawler);
		Blanks.Set(run, "StampedeRopes", Blanks.Child(run.gameObject, "StampedeRopes", false));
		UILabel nextLevel = Blanks.Label(run.gameObject, "NextLevelLabel");
		Blanks.Set(run, "NextLevelLabel", nextLevel);
		Blanks.Set(run, "NextLevelLabelShadow", Blanks.Label(nextLevel.gameObject, "NextLevelLabelShadow"));
		Blanks.Set(run, "NextSubLevelLabel", Blanks.Label(nextLevel.gameObject, "NextSubLevelLabel"));
		// This is hidden only after its two child labels are added, and they are hidden with it.
		nextLevel.gameObject.SetActive(false);
		Blanks.Set(run, "BgLightColor", Color.white);
		Blanks.Set(run, "BgDarkColor", new Color(0.45f, 0.45f, 0.55f));
		Blanks.Fill(run);
	}

	static Level Level(int target, int moves, string title, string subtitle, string pursuer)
	{
		return new Level { Target = target, Moves = moves, LevelTitle = title, LevelSubTitle = subtitle, NPCprefab = Resources.Load<GameObject>("Prefabs/CACs/" + pursuer) };
	}
}

// The host's part of the game: the scenes in build order, each creating in code the objects that its
// Unity scene would hold, with the inspector values the scripts need. Art is missing: materials,
// prefabs and animation clips are blank, named placeholders. The tests compose their scenes with this too.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds every scene in code: Register hands Engine each scene name with the method that fills it,
/// and those methods create objects and wire their fields to one another, holding what a scene file
/// and the inspector would hold.
/// </summary>
public static class Scenes
{
	// The build order: meny, Level1 .. Level5, HUD; then any other scenes the host adds.
	public static void Register(params Tuple<string, Action>[] extra)
	{
		// The list's order is the build order; extra scenes go after HUD, so the built-in scenes
		// keep their places.
		List<Tuple<string, Action>> scenes = new List<Tuple<string, Action>> {
			Tuple.Create<string, Action>("meny", Menu),
			Tuple.Create<string, Action>("Level1", () => Level<Level1>()),
			Tuple.Create<string, Action>("Level2", () => Level<Level2>()),
			Tuple.Create<string, Action>("Level3", () => Level<Level3>()),
			Tuple.Create<string, Action>("Level4", () => Level<Level4>()),
			Tuple.Create<string, Action>("Level5", () => Level<Level5>()),
			Tuple.Create<string, Action>("HUD", Hud),
		};
		scenes.AddRange(extra);
		Engine.SetScenes(scenes.ToArray());
		// Makes an SD and an HD atlas prefab that outlive scene loads and files them in
		// Resources.prefabs under "Atlases/SD" and "Atlases/HD", the paths the menu's
		// ResolutionManager entry names.
		foreach (string size in new[] { "SD", "HD" }) {
			GameObject atlas = Engine.MakePrefab(new GameObject("Atlas" + size));
			atlas.AddComponent<UIAtlas>();
			UnityEngine.Object.DontDestroyOnLoad(atlas);
			Resources.prefabs["Atlases/" + size] = atlas;
		}
	}

	// ---- building blocks ----

	static GameObject Make(string name, Transform parent)
	{
		// With a null parent the object stays at the root of the scene.
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go;
	}

	public static T Add<T>(string name, Transform parent) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	static GameObject Prefab(string name)
	{
		return Engine.MakePrefab(new GameObject(name));
	}

	/// <summary>
	/// Reads the numbers as (time, value) pairs; an odd last number is dropped by the integer
	/// division. Curve(0, 0, 1, 1) gives a straight rise from 0 to 1, and Curve(0, 0, 0.5f, 10, 1,
	/// 0) climbs to 10 at 0.5 and falls back to 0 at 1.
	/// </summary>
	static AnimationCurve Curve(params float[] timesAndValues)
	{
		Keyframe[] keys = new Keyframe[timesAndValues.Length / 2];
		for (int i = 0; i < keys.Length; i++) keys[i] = new Keyframe(timesAndValues[2 * i], timesAndValues[2 * i + 1]);
		return new AnimationCurve(keys);
	}

	static void Clips(GameObject go, float length, params string[] names)
	{
		Animation animation = go.AddComponent<Animation>();
		// Every clip gets the same length and is added under its own name.
		foreach (string name in names) animation.AddClip(new AnimationClip(name, length), name);
	}

	static UILabel Label(string name, Transform parent, string text)
	{
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	// A button: a collider for NGUI's UICamera to hit, and its scripts.
	static GameObject Button(string name, Transform parent, params Type[] scripts)
	{
		// Player.CanTouch refuses a widget whose BoxCollider has a zero size, and otherwise
		// follows the nearest UICamera above it.
		GameObject go = Make(name, parent);
		go.AddComponent<BoxCollider>();
		foreach (Type script in scripts) go.AddComponent(script);
		return go;
	}

	static T Button<T>(string name, Transform parent) where T : Component
	{
		return Button(name, parent, typeof(T)).GetComponent<T>();
	}

	/// <summary>
	/// "shoot_release" gives shoot_release_1 to shoot_release_3, three names to match the
	/// releaseAnimationFrames = 3 set beside each use.
	/// </summary>
	static string[] Frames(string name)
	{
		return new[] { name + "_1", name + "_2", name + "_3" };
	}

	// NGUI's root, its camera and the panel manager under it.
	static PanelManager Panels(string name, out Camera camera)
	{
		GameObject root = Make(name, null);
		// The UI root's manualHeight follows the screen height.
		root.AddComponent<UIRoot>().manualHeight = Screen.height;
		camera = Add<Camera>("Camera", root.transform);
		camera.orthographic = true;
		// The panels, and so their widgets, end up below this camera, so Player.CanTouch finds
		// this UICamera when it walks up the parents and goes by its enabled flag.
		camera.gameObject.AddComponent<UICamera>();
		PanelManager manager = Add<PanelManager>("Panels", camera.transform);
		// Linear curves from 0 to 1 for panels moving in and out.
		manager.tweenInCurve = Curve(0, 0, 1, 1);
		manager.tweenOutCurve = Curve(0, 0, 1, 1);
		return manager;
	}

	// A panel whose parts fly in one after another; they are hidden until it opens.
	static PanelTransition Panel(string name, PanelManager manager, params GameObject[] parts)
	{
		return AddParts(Add<PanelTransition>(name, manager.transform), parts);
	}

	static PanelTransition AddParts(PanelTransition panel, params GameObject[] parts)
	{
		foreach (GameObject part in parts) {
			// Each part moves under the panel, is switched off with its children, and joins
			// tweenObjects in the order given.
			part.transform.parent = panel.transform;
			part.SetActiveRecursively(false);
			panel.tweenObjects.Add(new PanelTransition.TweenObject { target = part.transform });
		}
		return panel;
	}

	// ---- the menu ----

	static void Menu()
	{
		Add<AudioScene>("Audio", null);
		Add<FPS>("FPS", null);
		Add<BetaInfo>("BetaInfo", null).bundleId = 1;
		Camera camera;
		PanelManager manager = Panels("UI Root", out camera);
		// ResolutionManager sits on the UI root, the camera's parent.
		ResolutionManager resolution = camera.transform.parent.gameObject.AddComponent<ResolutionManager>();
		resolution.atlasList = new[] { new ResolutionManager.ResolutionAtlas {
			// A reference atlas paired with the two prefab paths Register filled.
			name = "Atlas", referenceAtlas = Add<UIAtlas>("Atlas", null), SDAtlasPath = "Atlases/SD", HDAtlasPath = "Atlases/HD" } };
		Add<ScaleToResolution>("Background", camera.transform).guiCamera = camera;
		manager.gameObject.AddComponent<LanguageScreenSkipper>();

		// These panels are made empty first because buttons built below must point at them; their
		// parts are added later with AddParts.
		PanelTransition start = Panel("StartPanel", manager), levels = Panel("LevelSelectPanel", manager);
		PanelTransition loading = Panel("LoadingPanel", manager, Add<LoadingController>("Loading", null).gameObject);

		GameObject english = Button("English", null, typeof(SetLanguageButton), typeof(PanelButton), typeof(InterfaceSound));
		english.GetComponent<SetLanguageButton>().setLanguageTo = "English";
		english.GetComponent<PanelButton>().panel = start;
		GameObject norsk = Button("Norsk", null, typeof(SetLanguageButton), typeof(PanelButton), typeof(InterfaceSound));
		norsk.GetComponent<SetLanguageButton>().setLanguageTo = "Norwegian";
		norsk.GetComponent<PanelButton>().panel = start;
		// The language panel is the manager's start panel; the LanguageScreenSkipper on the same
		// object holds start as its other panel.
		manager.startPanel = Panel("LanguagePanel", manager, english, norsk);
		manager.GetComponent<LanguageScreenSkipper>().startPanelIfLanguageSet = start;

		// Instructions: swipe or tap through the pages; the marker shows the page.
		GameObject pages = Button("Pages", null, typeof(SnapPanelController));
		SnapPanelController snap = pages.GetComponent<SnapPanelController>();
		snap.guiCamera = camera;
		// Three pages for SnapPanelController to move between.
		snap.panels = new[] { Make("Page1", pages.transform).transform, Make("Page2", pages.transform).transform, Make("Page3", pages.transform).transform };
		PanelSliderController slider = Add<PanelSliderController>("Slider", null);
		// The marker whose local position the example prints after its drag.
		slider.currentTransform = Make("Marker", slider.transform).transform;
		snap.panelSliderController = slider;
		InstructionContinueController next = Button<InstructionContinueController>("Continue", null);
		next.panel = levels;
		next.snapPanelController = snap;
		// The same PlayerPrefs key the Play button's StartGameButtonController is given.
		next.playerPrefsKey = "Level2Unlocked";
		Clips(next.gameObject, 0.25f, "button_reset", "button_press", "button_release");
		// The pages, the marker's slider and Continue become this panel's parts.
		PanelTransition instructions = Panel("InstructionPanel", manager, pages, slider.gameObject, next.gameObject);

		// The start panel
		GameObject play = Button("Play", null, typeof(PanelButton), typeof(StartGameButtonController), typeof(StripeButton), typeof(InterfaceSound));
		// Play points to level select through PanelButton, while StartGameButtonController holds
		// the instructions panel as its override.
		play.GetComponent<PanelButton>().panel = levels;
		play.GetComponent<StartGameButtonController>().overRidePanel = instructions;
		play.GetComponent<StartGameButtonController>().playerPrefsKey = "Level2Unlocked";
		Clips(play, 0.25f, "button_reset", "button_press", "button_release");
		StripeButton stripe = play.GetComponent<StripeButton>();
		// The stripe target holds two sprites, with normalColor and pressedColor set on the
		// StripeButton beside it.
		stripe.tweenTarget = Add<SpriteColorAnimation>("Stripe", play.transform).gameObject;
		Add<UISprite>("StripeLeft", stripe.tweenTarget.transform);
		Add<UISprite>("StripeRight", stripe.tweenTarget.transform);
		stripe.normalColor = Color.white;
		stripe.pressedColor = new Color(0.64f, 0.85f, 0, 1);
		GameObject highscores = Button("Highscores", null, typeof(PanelButton), typeof(InterfaceSound));
		highscores.GetComponent<InterfaceSound>().highscore = true;
		// UIInput and NameInputController share this object; the example sets the UIInput text and
		// sends OnSubmit to it.
		GameObject name = Button("Name", null, typeof(UIInput), typeof(NameInputController));
		OpenWebPageOnClick web = Button<OpenWebPageOnClick>("Web", null);
		web.buttonName = "web";
		web.url = "https://example.com/piperider";
		// Start's parts are added only now that all of them exist.
		AddParts(start, play, highscores, name, web.gameObject);

		// Level select: each button loads its level through the loading panel.
		List<GameObject> levelButtons = new List<GameObject>();
		// Five level buttons, each tied to its "LevelNUnlocked" key and to the scene registered as
		// "LevelN".
		for (int level = 1; level <= 5; level++) {
			GameObject go = Button("Level" + level, null, typeof(LevelButton), typeof(PanelButton));
			LevelButton button = go.GetComponent<LevelButton>();
			button.buttonSprite = Add<UISprite>("Sprite", go.transform);
			button.lockSprite = Add<UISprite>("Lock", go.transform);
			button.buttonNumber = Label("Number", go.transform, level.ToString());
			button.buttonText = Label("Text", go.transform, ScoreTitle(level));
			button.onSprite = "level_on";
			button.offSprite = "level_off";
			button.releaseAnimationFrames = 3;
			button.releaseAnimation = Frames("level_release");
			// Level 1 is the only one set to start unlocked.
			button.startUnlocked = level == 1;
			button.playerPefsKey = "Level" + level + "Unlocked";
			button.loadLevelName = "Level" + level;
			// Clicking a level opens the loading panel through PanelButton.
			go.GetComponent<PanelButton>().panel = loading;
			levelButtons.Add(go);
		}
		GameObject back = Button("Back", null, typeof(PanelButton), typeof(InterfaceSound));
		back.GetComponent<PanelButton>().panel = start;
		back.GetComponent<InterfaceSound>().inSound = false;
		// Back is the last of the level select panel's parts.
		levelButtons.Add(back);
		AddParts(levels, levelButtons.ToArray());

		// The highscore panel is built last and then attached to the Highscores button.
		highscores.GetComponent<PanelButton>().panel = HighscorePanel(manager, start);
	}

	/// <summary>
	/// Takes a level from 1 to 5 and picks entry level - 1; any other level is outside the array
	/// and throws.
	/// </summary>
	static string ScoreTitle(int level)
	{
		return new[] { "ORMEN LANGE", "STOREGGA", "NYHAMNA", "LANGELED", "EASINGTON" }[level - 1];
	}

	static PanelTransition HighscorePanel(PanelManager manager, PanelTransition start)
	{
		ScoreListManager list = Add<ScoreListManager>("List", null);
		// The row prefab: three empty labels that ListItemController holds for rank, name and
		// time.
		GameObject item = Prefab("ListItem");
		ListItemController row = item.AddComponent<ListItemController>();
		row.rankLabel = Label("Rank", item.transform, "");
		row.nameLabel = Label("Name", item.transform, "");
		row.timeLabel = Label("Time", item.transform, "");
		list.listItemPrefab = item;
		list.draggablePanel = Add<UIDraggablePanel>("Scroll", list.transform);
		// The example finds this grid by its name, "Grid", and reads the ListItemController rows
		// under it.
		list.listGrid = Add<UIGrid>("Grid", list.draggablePanel.transform);
		list.listGrid.cellHeight = 40;
		list.listItemParent = list.listGrid.transform;
		list.topBarSprite = Add<UISprite>("TopBar", list.transform).transform;
		list.bottomBarSprite = Add<UISprite>("BottomBar", list.transform).transform;
		list.loadingSprite = Add<UISprite>("Loading", list.transform).transform;
		list.errorSprite = Add<UISprite>("NoNetwork", list.transform).transform;
		list.emptySprite = Add<UISprite>("Empty", list.transform).transform;
		list.listTitle = Label("Title", list.transform, "");

		GameObject types = Make("Types", null);
		// One button for each HighscoreListType value, named by the value, so the example's click
		// on "Types/Today" reaches it; only Local is set active on enable.
		foreach (ScoreListManager.HighscoreListType type in Enum.GetValues(typeof(ScoreListManager.HighscoreListType))) {
			HighscoreTypeButton button = Button<HighscoreTypeButton>(type.ToString(), types.transform);
			Label("Label", button.transform, type.ToString().ToUpper());
			button.buttonType = type;
			button.activeOnEnable = type == ScoreListManager.HighscoreListType.Local;
			button.onColor = Color.white;
			button.offColor = new Color(1, 1, 1, 0.5f);
		}
		GameObject levels = Make("Levels", null);
		// Five level buttons for the lists; only level 1 is set active on enable.
		for (int level = 1; level <= 5; level++) {
			HighscoreLevelButton button = Button<HighscoreLevelButton>("Level" + level, levels.transform);
			button.buttonSprite = Add<UISprite>("Sprite", button.transform);
			button.level = level;
			button.activeOnEnable = level == 1;
			button.onSprite = "hs_level_on";
			button.offSprite = "hs_level_off";
			button.releaseAnimationFrames = 3;
			button.releaseAnimation = Frames("hs_level_release");
		}
		GameObject refresh = Button("Refresh", null, typeof(ScoreListRefreshButton));
		GameObject back = Button("Back", null, typeof(PanelButton), typeof(InterfaceSound));
		back.GetComponent<PanelButton>().panel = start;
		back.GetComponent<InterfaceSound>().inSound = false;
		// List, type buttons, level buttons, refresh and back become the panel's parts.
		return Panel("HighscorePanel", manager, list.gameObject, types, levels, refresh, back);
	}

	// ---- the HUD, loaded additively by each level ----

	static void Hud()
	{
		Camera camera;
		PanelManager manager = Panels("HUD Root", out camera);

		// The intro panel is the HUD's start panel and holds LevelText, which the example waits
		// for after moving on to the next level.
		PanelTransition intro = Add<PanelTransition>("IntroPanel", manager.transform);
		Add<UILabel>("LevelText", intro.transform).gameObject.AddComponent<LevelTextController>();
		LevelIntroTextController texts = Add<LevelIntroTextController>("IntroTexts", intro.transform);
		texts.inCurve = Curve(0, 0, 1, 1);
		texts.outCurve = Curve(0, 0, 1, 1);
		Add<IntroTextLocalizer>("Text1", texts.transform).gameObject.AddComponent<UILabel>();
		manager.startPanel = intro;

		HUDPanelController hud = Add<HUDPanelController>("HUD", manager.transform);
		TimerController timer = Add<TimerController>("Timer", hud.transform);
		timer.timerLabel = timer.gameObject.AddComponent<UILabel>();
		ProgressbarController progress = Add<ProgressbarController>("Progress", hud.transform);
		progress.progressTransform = Make("Bar", progress.transform).transform;
		progress.backgroundLeft = Make("BackgroundLeft", progress.transform).transform;
		progress.backgroundRigth = Make("BackgroundRight", progress.transform).transform;
		progress.progressPoint = Make("Point", progress.transform).transform;
		progress.backgrounbMiddlePrefab = Prefab("BackgroundMiddle");
		progress.maskMaterial = new Material("ProgressMask");
		GameObject pause = Button("Pause", hud.transform, typeof(PauseButtonController), typeof(PauseMusic));
		Add<UISprite>("Icon", pause.transform);
		// Timer, progress bar and pause button are the objects HUDPanelController is given.
		hud.HUDObjects = new List<GameObject> { timer.gameObject, progress.gameObject, pause };

		Label("Label", Add<TapToStartController>("TapToStart", manager.transform).transform, "TAP TO START");
		HintController hint = Add<HintController>("Hint", manager.transform);
		hint.hintTransform = Make("Bubble", hint.transform).transform;
		Label("Text", hint.hintTransform, "");
		ShootSpriteController shoot = Add<ShootSpriteController>("Shoot", manager.transform);
		// ShootSpriteController is given the HUD camera built by Panels.
		shoot.guiCamera = camera;
		shoot.pressSprite = "shoot_press";
		shoot.releaseAnimationFrames = 3;
		shoot.releaseAnimation = Frames("shoot_release");
		shoot.shootSprite = Add<UISprite>("Sprite", shoot.transform);
		ReadySetGoController readySetGo = Add<ReadySetGoController>("ReadySetGo", manager.transform);
		// One "readysetgo" clip three seconds long, with Ready, Set and Go sprites below it.
		Clips(readySetGo.gameObject, 3f, "readysetgo");
		foreach (string word in new[] { "Ready", "Set", "Go" }) Add<UISprite>(word, readySetGo.transform);
		Add<PostToFacebook>("Facebook", null);

		// The HUD's own loading panel, shared by the retry, menu and next-level buttons.
		PanelTransition loading = Panel("LoadingPanel", manager, Add<LoadingController>("Loading", null).gameObject);
		GameObject resume = Button("Resume", null, typeof(ResumeButtonController), typeof(PanelButton), typeof(IngameMusic));
		// The pause panel holds Resume and a Menu button; PausePanelController sits on it.
		pause.GetComponent<PauseButtonController>().panel = Panel("PausePanel", manager, resume, ToMenu(loading));
		pause.GetComponent<PauseButtonController>().panel.gameObject.AddComponent<PausePanelController>();
		Panel("GameOverPanel", manager, Retry(loading), ToMenu(loading)).gameObject.AddComponent<GameOverPanelController>();
		NextLevelButton nextLevel = Button<NextLevelButton>("Next", null);
		nextLevel.loadingPanel = loading;
		// Share, Retry and Menu are made anew for each panel that lists them, so each panel owns
		// its own copies; the example clicks LevelCompletePanel/Share and LevelCompletePanel/Next.
		Panel("LevelCompletePanel", manager, nextLevel.gameObject, Share(), Retry(loading), ToMenu(loading)).gameObject.AddComponent<LevelCompletePanelController>();
		// The game-complete panel uses the same controller with completeEvent set to
		// "GAMEPLAY_GAMECOMPLETE".
		Panel("GameCompletePanel", manager, Share(), Retry(loading), ToMenu(loading)).gameObject
			.AddComponent<LevelCompletePanelController>().completeEvent = "GAMEPLAY_GAMECOMPLETE";
	}

	static GameObject Share()
	{
		// Share/Label is the label the example compares with the localized success text.
		ShareButtonController share = Button<ShareButtonController>("Share", null);
		Label("Label", share.transform, "");
		return share.gameObject;
	}

	static GameObject Retry(PanelTransition loading)
	{
		ReloadSceneButton retry = Button<ReloadSceneButton>("Retry", null);
		retry.loadingPanel = loading;
		return retry.gameObject;
	}

	static GameObject ToMenu(PanelTransition loading)
	{
		LoadLevelButton menu = Button<LoadLevelButton>("Menu", null);
		// "meny" is the menu's name in Register's list.
		menu.levelName = "meny";
		menu.loadingPanel = loading;
		return menu.gameObject;
	}

	// ---- a level: the pipe, its items, the ship, the cameras and the timer ----

	public static T Level<T>() where T : PipeLevel
	{
		T level = Add<T>("Level", null);
		// Five pipe materials, each blank and named.
		level.materials = new Material[5];
		for (int i = 0; i < level.materials.Length; i++) level.materials[i] = new Material("Pipe" + i);
		level.pipePiecePrefab = Prefab("PipePiece").AddComponent<PipePiece>();
		level.levelParts = new LevelPart[3];
		// Three parts under the level; the items placed below all go under the first.
		for (int i = 0; i < level.levelParts.Length; i++) level.levelParts[i] = Add<LevelPart>("Part" + i, level.transform);

		// One ice-crush prefab, shared by the ice item and the pipe obstacle.
		GameObject iceCrush = Prefab("IceCrush");
		iceCrush.AddComponent<IceCrush>().particles = iceCrush.AddComponent<ParticleSystem>();
		// Widths of the trigger boxes: 0.8 for ice and obstacle, 0.4 for the two pickups.
		level.ice90 = Item<Ice>("Ice90", 0.8f);
		level.ice90.theIce = Add<MeshRenderer>("TheIce", level.ice90.transform).gameObject;
		level.ice90.theGas = Add<MeshRenderer>("TheGas", level.ice90.transform).gameObject;
		level.ice90.iceCrush = iceCrush;
		level.speedUp = Item<SpeedUp>("SpeedUp", 0.4f);
		level.speedUp.pickupFeedbackEffect = Prefab("SpeedUpEffect");
		level.moreTime = Item<MoreTime>("MoreTime", 0.4f);
		level.moreTime.pickupFeedbackEffect = Prefab("MoreTimeEffect");
		PipeObstacle obstacle = Item<PipeObstacle>("PipeObstacle", 0.8f);
		obstacle.iceCrush = iceCrush;

		// The items, zones and checkpoints that the level designers placed on the pipe in the editor.
		if (!(level is Level1) && !(level is LevelTest)) {
			// 4000 centre points sampled every 1/8 along z: i = 8 gives pointFromZ(1), and the
			// last, i = 3999, gives pointFromZ(499.875).
			Vector3[] points = new Vector3[4000];
			for (int i = 0; i < points.Length; i++) points[i] = level.pointFromZ(i / 8f);
			level.centerPoints = new PolyLine3D(points);
			// Items at t = 40, 60, 80 and 100, all at rot 0, spanning 90 or 60 degrees of arc.
			Place(level, level.ice90, 40, 0, 90, MotherOfAllCollisions.CollisionType.Ice);
			Place(level, obstacle, 60, 0, 90, MotherOfAllCollisions.CollisionType.PipeObstacle);
			Place(level, level.speedUp, 80, 0, 60, MotherOfAllCollisions.CollisionType.SpeedUp);
			Place(level, level.moreTime, 100, 0, 60, MotherOfAllCollisions.CollisionType.MoreTime);
			// Zones start at t = 120 and 150; with tLength 20 each they cover 120 to 140 and 150
			// to 170.
			Zone(level, MotherOfAllZones.ZoneType.SpeedUp, 120);
			Zone(level, MotherOfAllZones.ZoneType.SpeedDown, 150);
			// One checkpoint at t = 200, spanning the whole circle.
			CheckPoint checkPoint = Add<CheckPoint>("CheckPoint", level.transform);
			checkPoint.level = level;
			checkPoint.t = 200;
			checkPoint.arcLengthAngle = 360;
			level.checkPoints = new[] { checkPoint };
		}

		PipeRiderShip ship = Ship(level);
		Camera main = Add<Camera>("Main Camera", null);
		// The MainCamera tag is what Camera.main looks for.
		main.tag = "MainCamera";
		PipeRiderCamera follow = main.gameObject.AddComponent<PipeRiderCamera>();
		follow.level = level;
		follow.ship = ship;
		follow.mainCamera = main;
		follow.levelIntroCamera = Add<Camera>("Intro Camera", null);
		follow.levelIntroCamera.transform.position = new Vector3(10, 5, -10);
		follow.levelCompleteCamera = Add<Camera>("Complete Camera", null);
		follow.fogColorPipe = new Color(0.1f, 0.2f, 0.3f);
		follow.fogDensityPipe = 0.05f;
		follow.ambientColorPipe = new Color(0.4f, 0.4f, 0.5f);
		follow.tValueForExitPipeMesh = float.MaxValue; // no scenery past the pipe's end
		// PipeTimer is handed the ship built above.
		Add<PipeTimer>("PipeTimer", null).ship = ship;
		return level;
	}

	// A pick-up or obstacle: a trigger where the ship rides, below the pipe's centre in its own turn.
	static T Item<T>(string name, float width) where T : MotherOfAllCollisions
	{
		GameObject go = Prefab(name);
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// The box sits 0.7 below the centre, the same offset as the ship's body and the
		// projectile's box, so they meet at the ship's height.
		box.center = new Vector3(0, -0.7f, 0);
		box.size = new Vector3(width, 0.4f, 1);
		Add<MeshRenderer>("Mesh", go.transform);
		return go.AddComponent<T>();
	}

	static void Place(PipeLevel level, MotherOfAllCollisions prefab, float t, float rot, float arc, MotherOfAllCollisions.CollisionType type)
	{
		// Instantiate copies the prefab; the copy goes under the level's first part.
		MotherOfAllCollisions item = (MotherOfAllCollisions)UnityEngine.Object.Instantiate(prefab);
		item.transform.parent = level.levelParts[0].transform;
		item.level = level;
		item.t = t;
		item.rot = rot;
		item.arcLengthAngle = arc;
		item.collisionType = type;
		// placeAndRotate is called only after level, t, rot, arc and type are set.
		item.placeAndRotate();
	}

	static void Zone(PipeLevel level, MotherOfAllZones.ZoneType type, float tMin)
	{
		MotherOfAllZones zone = Add<MotherOfAllZones>("Zone" + type, level.transform);
		zone.zoneType = type;
		zone.tMin = tMin;
		// Every zone is 20 long and 120 degrees wide.
		zone.tLength = 20;
		zone.arcLengthAngle = 120;
		zone.stepsZFactor = 0.2f;
		zone.zoneGraphic = Prefab("ZoneGraphic");
		zone.startProjSystem = Prefab("ZoneStartParticles");
		zone.zoneAngleDebug = Prefab("ZoneAngle");
	}

	static PipeRiderShip Ship(PipeLevel level)
	{
		GameObject go = Make("PipeRider", null);
		// The root carries PipeRiderShip and FovBooster; the visible body is the child Ship.
		PipeRiderShip ship = go.AddComponent<PipeRiderShip>();
		FovBooster booster = go.AddComponent<FovBooster>();
		booster.tSpeedOfFovBoost = 1;
		// The field-of-view boost rises from 0 to 10 halfway and falls back to 0.
		booster.fovOnBoostCurve = Curve(0, 0, 0.5f, 10, 1, 0);
		ship.level = level;
		ship.maxSpeed = 12;
		ship.theShip = Make("Ship", go.transform);
		// The body carries the "Player" tag and the collider below.
		ship.theShip.tag = "Player";
		ship.theShip.transform.localPosition = new Vector3(0, -0.7f, 0);
		ship.theShip.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.2f, 0.6f);
		ship.flamme = Make("Flamme", ship.theShip.transform);
		Clips(ship.flamme, 1f, "motor");
		ship.speedZoneParticleSystem = Add<ParticleSystem>("SpeedZoneParticles", go.transform);
		ship.slowZoneParticleSystem = Add<ParticleSystem>("SlowZoneParticles", go.transform);
		ship.onBoostFab = Prefab("BoostParticles");
		ship.onTimeFab = Prefab("TimeParticles");
		GameObject shot = Prefab("QBProj");
		// The projectile prefab is tagged "Projectile", its box at the same -0.7 offset as the
		// items.
		shot.tag = "Projectile";
		BoxCollider shotBox = shot.AddComponent<BoxCollider>();
		shotBox.center = new Vector3(0, -0.7f, 0);
		shotBox.size = new Vector3(0.3f, 0.3f, 1);
		ship.QBProj = shot.AddComponent<Projectile>();
		ship.speedTurnAffection = Curve(0, 1, 1, 1);
		// Turning values: power and the speeds and curves for starting and stopping a turn.
		ship.turnRottaValues = new RotationValues {
			turnPower = 1200, speedOfDoCurve = 4, speedOfStopCurve = 4,
			turnDoCurve = Curve(0, 0.2f, 1, 1), turnStopCurve = Curve(0, 0, 1, 1) };
		ship.maxRotSpeed = 180;
		ship.keyBoardControlFactor = 0.05f;
		ship.turningRotationPower = 1;
		ship.treshHoldWhereYouTurn = 0.001f;
		// Speed effects for speed-up and slow-down zones, with a floor for the slow one.
		ship.speedZoneSpeedEffect = 40;
		ship.slowZoneSpeedEffect = 6;
		ship.slowZoneSpeedEffectMin = 2;
		return ship;
	}
}

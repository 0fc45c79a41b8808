using System;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Expandaball;

/// <summary>
/// Builds the game's two scenes in code, as the editor's scene files would hold them: scene 0
/// "loading" and scene 1 "levels", with the level, menu item and SFXManager prefabs and the
/// downloadable "Bonus" pack.
/// </summary>
public static class Scenes
{
	static readonly string[] soundNames = { "Cancel", "Confirm", "Pause", "Rotate", "NavigateUp", "NavigateDown", "Portal",
		"End", "GoldMedal", "SilverMedal", "BronsMedal", "Rotor", "Elevator", "rollEnd", "rollStart", "rollLoop" };

	static GameObject widgets;	// holds the WidgetManagers, one per localized label
	static AudioClip[] music;

	public static void Register()
	{
		Host.RegisterScene(0, "loading", BuildLoading);
		Host.RegisterScene(1, "levels", BuildLevels);
	}

	static void BuildLoading()
	{
		GameObject root = Obj("Loading");
		Obj("Camera", root).AddComponent<Camera>();
		UISprite icon = Add<UISprite>(root, "Icon");
		icon.spriteName = "loading_icon";
		root.AddComponent<LoadingBar>().iconObject = icon.gameObject;
	}

	static void BuildLevels()
	{
		music = new[] { new AudioClip("Menu Theme", 90), new AudioClip("Forest Theme", 120), new AudioClip("Push Theme", 100) };

		// Sound effects: a prefab loaded from Resources on first use.
		GameObject sfx = Obj("SFXManager");
		SoundCollection sounds = sfx.AddComponent<SoundCollection>();
		sounds.sounds = Array.ConvertAll(soundNames, n => Sound(new AudioClip(n, 0.5f), n == "rollLoop" || n == "Rotor" || n == "Elevator"));
		sfx.AddComponent<SFXManager>().soundCollection = sounds;
		Host.RegisterResource("SFXManager", Host.MakePrefab(sfx));

		Obj("KeyParser").AddComponent<KeyParser>();

		// Content: packs with their collections of level prefabs.
		GameObject contentRoot = Obj("Content");
		ContentPack demo = Pack(Obj("Demo", contentRoot), "Demo", "The first levels.", false);
		LevelCollection demoLevels = Collection(demo, "Demo", LevelCollection.Identifier.Demo,
			Level("1", "First Roll", FirstRoll, music[1]), Level("2", "Portal Hop", PortalHop, music[2]), Level("3", "Big Push", BigPush, music[1]));
		demoLevels.startSplash = new Texture[] { null, new Texture2D("splash_portal_hop", 1024, 768), null };
		demoLevels.endSplash = new Texture2D("splash_demo_end", 1024, 768);

		ContentPack forest = Pack(Obj("Forest", contentRoot), "Dark Forest", "Ten levels deep in the forest.", true);
		forest.achievementId = "iO.achBuyForest";
		forest.storeSplash = new Texture2D("store_forest", 512, 512);
		forest.hideOnUnlock = demo;
		Collection(forest, "Dark Forest 1", LevelCollection.Identifier.LevelPack1,
			Level("1", "Forest Gate", null, music[1]), Level("2", "Forest Deep", null, music[2]));
		demoLevels.linkBuy = forest;

		ContentPack bonus = Pack(Obj("Bonus"), "Bonus Levels", "A free extra level.", false);
		Collection(bonus, "Bonus Levels 2", LevelCollection.Identifier.LevelPack2, Level("1", "Bonus Hill", null, music[2]));
		Host.MakePrefab(bonus.gameObject);
		Host.RegisterAsset("Bonus", bonus);

		// Services.
		GameObject lmObj = Obj("LevelManager");
		Camera backgroundCamera = Add<Camera>(lmObj, "BackgroundCamera");
		backgroundCamera.gameObject.AddComponent<AudioListener>();
		LevelManager levelManager = lmObj.AddComponent<LevelManager>();
		levelManager.backgroundCamera = backgroundCamera;
		levelManager.testControlsLevel = LevelPrefab("Controls Level", null, null, false);
		levelManager.mainContent = forest;
		levelManager.content = new System.Collections.Generic.List<ContentPack> { demo, forest };

		GameObject release = Obj("ReleaseManager");
		ReleaseProfile profile = release.AddComponent<ReleaseProfile>();
		profile.description = "Store release";
		release.AddComponent<ReleaseManager>().currentProfile = profile;
		Obj("ContentLoader").AddComponent<ContentLoader>();
		Obj("GameStore").AddComponent<GameStore>();
		Obj("AchievementManager").AddComponent<AchievementManager>().levelManager = levelManager;
		Obj("GameCenterManager").AddComponent<GameCenterManager>();
		Obj("iO_SocialTest").AddComponent<iO_SocialTest>();
		AchievementsTester tester = Obj("AchievementsTester").AddComponent<AchievementsTester>();
		tester.id = "iO.achCompleteTrial"; tester.progres = "0"; tester.completed = "false"; tester.message = "";

		GameObject musicObj = Obj("MusicManager");
		SoundCollection musicCollection = musicObj.AddComponent<SoundCollection>();
		musicCollection.sounds = new[] { Sound(music[0], false, 0.6f), Sound(music[1], false, 0.8f), Sound(music[2], false, 0.5f) };
		MusicManager musicManager = musicObj.AddComponent<MusicManager>();
		musicManager.musicCollection = musicCollection;
		musicManager.shuffle = musicManager.autoPlay = true;

		Obj("LevelTimer").AddComponent<LevelTimer>();
		BuildInput();

		// The NGUI menus.
		GameObject ui = Obj("UI");
		widgets = ui;
		GameObject ringItem = Button(null, "Item", "").gameObject;
		Add<UISprite>(ringItem, "Icon");
		Host.MakePrefab(ringItem);

		GameObject mainObj = Menu(ui, "MainMenu");
		MainMenu mainMenu = mainObj.AddComponent<MainMenu>();
		mainMenu.playButton = Button(mainObj, "Play", "Play", 0, 120);
		mainMenu.controlsButton = Button(mainObj, "Controls", "Controls", 0, 40);
		mainMenu.infoButton = Button(mainObj, "Info", "Info", 0, -40);
		mainMenu.musicButton = Button(mainObj, "Music", "Music", -100, -120);
		mainMenu.sfxButton = Button(mainObj, "Sound", "Sound", 100, -120);

		GameObject groupObj = Menu(ui, "LevelGroupMenu");
		LevelGroupMenu groupMenu = Ring(groupObj.AddComponent<LevelGroupMenu>(), ringItem);
		groupMenu.backButton = Button(groupObj, "Back", "Back", -300, -250).gameObject;
		Labels(groupMenu, "title", "caption");

		GameObject storeObj = Menu(ui, "StoreMenu");
		StoreMenu storeMenu = storeObj.AddComponent<StoreMenu>();
		Labels(storeMenu, "title", "description", "price", "status");
		storeMenu.buyButton = Button(storeObj, "Buy", "Buy", 100, -250);
		storeMenu.restoreButton = Button(storeObj, "Restore", "Restore", 250, -250);
		storeMenu.backButton = Button(storeObj, "Back", "Back", -300, -250);
		Label(storeObj, "Trial", "[ffffff]Trial\nPack", -300, 250);
		storeMenu.splashArea = new Rect(100, 100, 512, 512);
		storeMenu.levelGroupMenu = groupMenu;

		GameObject splashObj = Menu(ui, "SplashMenu");
		SplashMenu splashMenu = splashObj.AddComponent<SplashMenu>();
		splashMenu.closeButton = Button(splashObj, "Close", null);

		GameObject buttonsObj = Menu(ui, "InGameButtons");
		InGameButtons inGameButtons = buttonsObj.AddComponent<InGameButtons>();
		inGameButtons.pauzeButton = Button(buttonsObj, "Pause", null, -400, 280);
		inGameButtons.restartButton = Button(buttonsObj, "Restart", null, -300, 280);
		inGameButtons.backgroundCamera = backgroundCamera;

		GameObject selectObj = Menu(ui, "LevelSelectMenu");
		LevelSelectMenu selectMenu = selectObj.AddComponent<LevelSelectMenu>();
		selectMenu.backButton = Button(selectObj, "Back", "Back", -300, -250);
		selectMenu.levelSelectUpButton = Button(selectObj, "Up", null, 300, 100);
		selectMenu.levelSelectDownButton = Button(selectObj, "Down", null, 300, -100);
		selectMenu.storeButton = Button(selectObj, "Store", "Store", 300, -250);
		selectMenu.itemOrigin = Obj("ItemOrigin", selectObj, -200, 0).transform;
		selectMenu.lockedSprite = Add<UISprite>(selectObj, "Locked", 0, 200);
		selectMenu.lockedSprite.spriteName = "lock_icon";
		selectMenu.itemPrefab = LevelItem();
		selectMenu.backgroundCamera = backgroundCamera; selectMenu.levelGroupMenu = groupMenu; selectMenu.storeMenu = storeMenu;
		selectMenu.inGameButtons = inGameButtons; selectMenu.splashMenu = splashMenu; selectMenu.preferredMusicTrack = music[0];

		GameObject pausedObj = Menu(ui, "InGamePauzedMenu");
		InGamePauzedMenu paused = Ring(pausedObj.AddComponent<InGamePauzedMenu>(), ringItem);
		Labels(paused, "number", "title", "caption", "currentTime", "goldTime", "silverTime", "bronzeTime");
		paused.backgroundCamera = backgroundCamera; paused.splashMenu = splashMenu; paused.inGameButtons = inGameButtons;
		paused.levelSelectMenu = selectMenu; paused.preferredMusicTrack = music[0];

		GameObject completedObj = Menu(ui, "InGameCompletedMenu");
		InGameCompletedMenu completed = Ring(completedObj.AddComponent<InGameCompletedMenu>(), ringItem);
		Labels(completed, "number", "title", "caption", "elapsedTime", "currentTime", "goldTime", "silverTime", "bronzeTime");
		completed.everyplayButton = Button(completedObj, "Everyplay", null, 300, -250);
		completed.awardSprite = Add<UISprite>(completedObj, "Award", -300, 150);
		completed.backgroundCamera = backgroundCamera; completed.inGameButtons = inGameButtons; completed.levelSelectMenu = selectMenu;
		completed.storeMenu = storeMenu; completed.splashMenu = splashMenu; completed.preferredMusicTrack = music[0];

		GameObject controlsObj = Menu(ui, "ControlsSelectionMenu");
		ControlsSelectionMenu controls = controlsObj.AddComponent<ControlsSelectionMenu>();
		controls.backButton = Button(controlsObj, "Back", "Back", -300, -250).gameObject;
		controls.itemButton = Button(controlsObj, "Item", null, 0, -150).gameObject;
		controls.backgroundCamera = backgroundCamera;
		controls.mainMenu = mainMenu;

		GameObject infoObj = Menu(ui, "InfoMenu");
		InfoMenu info = infoObj.AddComponent<InfoMenu>();
		info.dragPanel = Add<UIDraggablePanel>(infoObj, "Panel");
		info.infoLabel = Label(info.dragPanel.gameObject, "Text", "");
		info.infoText = Resources.Load("Info") as TextAsset;
		info.backButton = Button(infoObj, "Back", "Back", -300, -250);
		info.mainMenu = mainMenu;

		mainMenu.levelGroupMenu = groupMenu; mainMenu.controlsMenu = controls; mainMenu.infoMenu = info;
		groupMenu.mainMenu = mainMenu; groupMenu.levelSelectMenu = selectMenu; groupMenu.storeMenu = storeMenu;
		inGameButtons.inGamePauzedMenu = paused; inGameButtons.inGameCompletedMenu = completed;
		levelManager.splashMenu = splashMenu; levelManager.inGameButtons = inGameButtons;

		// Only the main menu shows at start.
		foreach (GameObject menu in new[] { groupObj, storeObj, splashObj, buttonsObj, selectObj, pausedObj, completedObj, controlsObj, infoObj })
			menu.SetActive(false);
	}

	/// <summary>
	/// The input object: the standard scheme, the four selectable ones and the test panel.
	/// </summary>
	static void BuildInput()
	{
		GameObject obj = Obj("InputManager");
		StandardControlScheme standard = obj.AddComponent<StandardControlScheme>();
		TouchButtons touchButtons = obj.AddComponent<TouchButtons>();
		touchButtons.buttonStyle = Style();
		touchButtons.upContent = Content("arrow_up"); touchButtons.downContent = Content("arrow_down");
		touchButtons.leftContent = Content("arrow_left"); touchButtons.rightContent = Content("arrow_right");
		SwipeControls swipe = obj.AddComponent<SwipeControls>();
		TiltControlScheme tilt = obj.AddComponent<TiltControlScheme>();
		SylanoControls2 sylano = obj.AddComponent<SylanoControls2>();
		sylano.left = Content("button_left"); sylano.right = Content("button_right");
		sylano.top = Content("button_grow"); sylano.bottom = Content("button_shrink");
		sylano.style = Style();
		sylano.margin = 10;
		sylano.leftButtonRect = sylano.rightButtonRect = sylano.topButtonRect = sylano.bottomButtonRect = new Rect(0, 0, 100, 100);

		ControlScheme[] selectable = { touchButtons, swipe, tilt, sylano };
		foreach (ControlScheme scheme in obj.GetComponents<ControlScheme>())
			scheme.helpOverlay = new Texture2D("help_" + scheme.GetType().Name, 1024, 768);

		iO.InputManager manager = obj.AddComponent<iO.InputManager>();
		manager.standardControlScheme = standard;
		manager.selectableControlSchemes = selectable;
		obj.AddComponent<TestControlsGUI>();
	}

	static GUIContent Content(string texture)
	{
		return new GUIContent(new Texture2D(texture, 64, 64));
	}

	static GUIStyle Style()
	{
		GUIStyle style = new GUIStyle();
		style.normal.background = new Texture2D("button_normal", 128, 128);
		style.active.background = new Texture2D("button_active", 128, 128);
		return style;
	}

	// ---- Levels -----------------------------------------------------------------------------

	static LevelInfo Level(string number, string name, Action<GameObject, Player, Camera> devices, AudioClip track)
	{
		LevelInfo level = new LevelInfo();
		level.number = number;
		level.name = name;
		level.prefab = LevelPrefab(name, devices, track, true);
		return level;
	}

	/// <summary>
	/// A level: ground, the Player, the camera with its preview camera, and for playable levels the
	/// End and a MusicChooser, plus the devices the level adds.
	/// </summary>
	static GameObject LevelPrefab(string name, Action<GameObject, Player, Camera> devices, AudioClip track, bool playable)
	{
		GameObject root = Obj(name);
		Obj("Ground", root, 10, -1).AddComponent<BoxCollider>().size = new Vector3(40, 1, 2);

		GameObject playerObj = Obj("Player", root);
		playerObj.tag = "Player";
		// The engine stand-in has no contacts with the ground, so the ball is kept from falling.
		playerObj.AddComponent<Rigidbody>().useGravity = false;
		playerObj.AddComponent<SphereCollider>();
		Player player = playerObj.AddComponent<Player>();

		GameObject camObj = Obj("Camera", root, 0, 0, -10);
		camObj.tag = "MainCamera";
		Camera cam = camObj.AddComponent<Camera>();
		cam.orthographicSize = 10;
		camObj.AddComponent<FollowCam>();
		camObj.AddComponent<AudioListener>();
		// The preview is its own camera, so turning it off after a load leaves the main camera on.
		Add<Camera>(camObj, "Preview").gameObject.AddComponent<PreviewCamera>();

		if (playable)
		{
			GameObject end = Obj("End", root, 20, 0);
			end.AddComponent<BoxCollider>().isTrigger = true;
			EndEffects effects = end.AddComponent<EndEffects>();
			effects.particles = Obj("Particles", end);
			effects.particles2 = Obj("Particles2", end);
			end.AddComponent<End>().completedParticleSystems = new[] { effects.particles.AddComponent<ParticleSystem>(), effects.particles2.AddComponent<ParticleSystem>() };
			Add<MusicChooser>(root, "Music").preferredMusicTrack = track;
		}

		if (devices != null) devices(root, player, cam);
		return Host.MakePrefab(root);
	}

	static void FirstRoll(GameObject root, Player player, Camera cam)
	{
		GameObject spike = Obj("Spike", root, 8, -0.25f);
		spike.AddComponent<Spike>();
		Add<BoxCollider>(spike, "Spike 1", -0.5f);
		Add<BoxCollider>(spike, "Spike 2", 0.5f);

		BoxCollider net = Add<BoxCollider>(root, "Vangnet", 10, -20);
		net.size = new Vector3(200, 1, 2);
		net.isTrigger = true;
		net.gameObject.AddComponent<Vangnet>();

		GameObject shapeObj = Obj("Shape", root, 14, -3);
		shapeObj.AddComponent<MeshFilter>();
		shapeObj.AddComponent<MeshCollider>();
		Shape shape = shapeObj.AddComponent<Shape>();
		shape.path = new Path(new[] { new Vector3(2, 1), new Vector3(-2, 1), new Vector3(-2, -1), new Vector3(0, -2), new Vector3(2, -1) });
		ControlPoint curved = shape.path.points[3];
		curved.Curved = true; curved.Handle1 = new Vector2(-1, -2); curved.Handle2 = new Vector2(1, -2);
		shape.UpdateMesh();	// the mesh an editor would have saved

		GameObject sign = Obj("Sign", root, 2, 3);
		sign.AddComponent<TextMesh>().text = "Play";
		sign.AddComponent<Localizer>().stringKey = Key.Play;

		// 400 behind a point short of the End, so the camera following the player there jumps it ahead.
		Add<cloudscript>(root, "Cloud", -385, 8, 5).cam = cam.transform;
	}

	static void PortalHop(GameObject root, Player player, Camera cam)
	{
		Portal a = Portal(root, "Portal A", 5);
		Portal b = Portal(root, "Portal B", 12);
		b.transform.localRotation = Quaternion.Euler(0, 0, 90);
		a.target = b;
		b.target = a;
		Portal(root, "Portal C", 17);
		a.gameObject.AddComponent<PortalEffects>().burstParticles = Add<ParticleSystem>(a.gameObject, "Burst");
	}

	static Portal Portal(GameObject root, string name, float x)
	{
		GameObject obj = Obj(name, root, x, 0);
		obj.AddComponent<SphereCollider>().isTrigger = true;
		Portal portal = obj.AddComponent<Portal>();
		portal.flash = Obj("Flash", obj).transform;	// scaled by the two curves over the player's distance
		portal.flashX = new AnimationCurve(new Keyframe(0, 2), new Keyframe(10, 0.5f));
		portal.flashY = new AnimationCurve(new Keyframe(0, 1.5f), new Keyframe(10, 0.5f));
		return portal;
	}

	static void BigPush(GameObject root, Player player, Camera cam)
	{
		GameObject area = Obj("Force Area", root, 4, 2);
		area.transform.localScale = new Vector3(4, 6, 1);
		area.AddComponent<BoxCollider>().isTrigger = true;
		ForceArea force = area.AddComponent<ForceArea>();
		force.scaleCurve = new AnimationCurve(new Keyframe(0.5f, 0), new Keyframe(2, 1));
		force.forceParticleSystems = new[] { Emitter(area, "Emitter 1"), Emitter(area, "Emitter 2") };

		GameObject platform = Obj("Platform", root, 10, 0);
		platform.AddComponent<Rigidbody>().isKinematic = true;
		platform.AddComponent<BoxCollider>().size = new Vector3(3, 0.5f, 2);
		MovingPlatform moving = platform.AddComponent<MovingPlatform>();
		moving.destination1 = Obj("Destination 1", root, 10, 0).transform;
		moving.destination2 = Obj("Destination 2", root, 10, 6).transform;

		GameObject motor = Obj("Motor", root, 14, 2);
		motor.AddComponent<BoxCollider>().size = new Vector3(4, 0.5f, 2);
		Motor m = motor.AddComponent<Motor>();
		m.axis = Vector3.forward;
		m.speed = 45;

		BoxCollider limit = Add<BoxCollider>(root, "Size Limit", 17);
		limit.isTrigger = true;
		limit.gameObject.AddComponent<LimitPlayerSizeTrigger>().maxScale = 0.8f;

		// The player rolls through the ghost wall: an IgnoreCollision pair.
		Add<BoxCollider>(root, "Ghost Wall", 18).gameObject.AddComponent<IgnoreCollision>().ToIgnore = player.GetComponent<SphereCollider>();
	}

	static Transform Emitter(GameObject area, string name)
	{
		GameObject obj = Obj(name, area);
		ParticleEmitter emitter = obj.AddComponent<ParticleEmitter>();
		emitter.localVelocity = new Vector3(0, 0, 2);
		emitter.rndVelocity = new Vector3(0, 0, 2);
		obj.AddComponent<ParticleAnimator>();
		Material material = new Material();
		material.name = "force_lines";
		obj.AddComponent<ParticleRenderer>().materials = new[] { material };
		return obj.transform;
	}

	// ---- Content ----------------------------------------------------------------------------

	static ContentPack Pack(GameObject obj, string title, string description, bool locked)
	{
		ContentPack pack = obj.AddComponent<ContentPack>();
		pack.title = title;
		pack.description = description;
		pack.levelcollections = new System.Collections.Generic.List<LevelCollection>();
		typeof(ContentPack).GetField("defaultLocked", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(pack, locked);
		return pack;
	}

	static LevelCollection Collection(ContentPack pack, string title, LevelCollection.Identifier id, params LevelInfo[] levels)
	{
		LevelCollection collection = Obj(title, pack.gameObject).AddComponent<LevelCollection>();
		collection.title = title;
		collection.identifier = id;
		collection.levels.AddRange(levels);
		pack.levelcollections.Add(collection);
		return collection;
	}

	static SoundEvent Sound(AudioClip clip, bool loop, float volume = 1)
	{
		SoundEvent sound = new SoundEvent();
		sound.name = clip.name;
		sound.clip = clip;
		sound.defaultVolume = volume;
		sound.defaultPitch = 1;
		sound.volumeRange = new Vector2(0.5f, 1); sound.pitchRange = new Vector2(0.9f, 1.1f);
		sound.loop = loop;
		return sound;
	}

	// ---- NGUI pieces ------------------------------------------------------------------------

	static GameObject Menu(GameObject ui, string name)
	{
		GameObject menu = Obj(name, ui);
		menu.AddComponent<GamepadInput>();
		menu.AddComponent<GestureInput>();
		return menu;
	}

	static T Ring<T>(T menu, GameObject itemTemplate) where T : RotatingMenu
	{
		menu.mainButton = Button(menu.gameObject, "MainButton", "");
		menu.ring = Obj("Ring", menu.gameObject).transform;
		menu.itemTemplate = itemTemplate;
		return menu;
	}

	/// <summary>
	/// A button: UIButton and collider, a "Background" sprite and, with a text, a "Label".
	/// </summary>
	static UIButton Button(GameObject parent, string name, string text, float x = 0, float y = 0)
	{
		GameObject obj = Obj(name, parent, x, y);
		UIButton button = obj.AddComponent<UIButton>();
		obj.AddComponent<BoxCollider>();
		Obj("Background", obj).AddComponent<UISprite>().spriteName = "button_graphic";
		if (text != null) Label(obj, "Label", text);
		return button;
	}

	/// <summary>
	/// A label; one whose text names a Key, or the trial pack exception, gets a LocalizeWidget
	/// with a WidgetManager on the UI root.
	/// </summary>
	static UILabel Label(GameObject parent, string name, string text, float x = 0, float y = 0)
	{
		UILabel label = Obj(name, parent, x, y).AddComponent<UILabel>();
		label.text = text;
		string keyName = Regex.Replace(text, @"\s+", "");
		bool isKey = keyName.Length > 0 && Enum.IsDefined(typeof(Key), keyName);
		if (isKey || text.StartsWith("[ffffff]"))
		{
			LocalizeWidget widget = label.gameObject.AddComponent<LocalizeWidget>();
			widget.stringKey = isKey ? (Key)Enum.Parse(typeof(Key), keyName) : Key.none;
			widgets.AddComponent<WidgetManager>().lw = widget;
		}
		return label;
	}

	static LevelSelectMenuItem LevelItem()
	{
		GameObject obj = Obj("Level");
		LevelSelectMenuItem item = obj.AddComponent<LevelSelectMenuItem>();
		item.backGroundButton = Button(obj, "Select", null);
		item.mainButton = Button(obj, "Play", null, 120, 0);
		Labels(item, "title", "number", "caption");
		item.awardSprite = Add<UISprite>(obj, "Award", 200);
		item.outerWheel = Add<UISprite>(obj, "OuterWheel").transform;
		item.innerWheel = Add<UISprite>(obj, "InnerWheel").transform;
		Host.MakePrefab(obj);
		return item;
	}

	/// <summary>
	/// Sets each named UILabel field ("title" sets titleLabel) to a new empty label child named like
	/// the field ("Title"), as the inspector would link them.
	/// </summary>
	static void Labels(MonoBehaviour owner, params string[] fields)
	{
		foreach (string field in fields)
		{
			UILabel label = Label(owner.gameObject, char.ToUpper(field[0]) + field.Substring(1), "");
			owner.GetType().GetField(field + "Label").SetValue(owner, label);
		}
	}

	static T Add<T>(GameObject parent, string name, float x = 0, float y = 0, float z = 0) where T : Component
	{
		return Obj(name, parent, x, y, z).AddComponent<T>();
	}

	static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject obj = new GameObject(name);
		if (parent != null) obj.transform.parent = parent.transform;
		obj.transform.localPosition = new Vector3(x, y, z);
		return obj;
	}
}

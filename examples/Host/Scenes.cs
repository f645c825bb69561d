/*
 * The scenes Splash, Title and Main, built from the game's own classes as the engine's scene files
 * would build them: objects, tags, components and the public fields the scripts read. Art and sound
 * are blank placeholders. UI objects sit under an object named Canvas.
 */
using System;
using CompleteProject;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene by hand from plain objects and components and wires the public fields the
/// game's scripts read. Host.Start installs Load as the engine's scene loader, so every scene
/// change passes through here.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The root that every UI object of the scene being built hangs under. Host.Screen and
	/// Host.Show report only objects whose root is named Canvas, so an object built without this
	/// parent never appears in their output.
	/// </summary>
	static GameObject canvas;

	public static void Load(string name)
	{
		// A new Canvas is made on every load, before the builders run, because they all read this
		// field.
		canvas = new GameObject("Canvas");
		switch (name)
		{
			case "Splash": Splash(); break;
			case "Title": Title(); break;
			case "Main": MainScene(); break;
			// An unknown name throws only after the new Canvas object has been created.
			default: throw new ArgumentException("no scene " + name);
		}
	}

	/// <summary>
	/// Creates a named object with a tag, attaches it under the parent (a root object when the
	/// parent is null) and sets its active state. An object created inactive also hides the
	/// children built under it, since the host checks activeInHierarchy.
	/// </summary>
	static GameObject Obj(string name, GameObject parent = null, string tag = "Untagged", bool active = true)
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.parent = parent?.transform;
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The text defaults to empty rather than null, so the host still treats the object as a label
	/// and prints it as its name followed by a colon.
	/// </summary>
	static Text Label(string name, GameObject parent, string text = "")
	{
		var label = Obj(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// A sprite is attached only when a name is given; Host.Show prints that name in brackets and
	/// prints an image without one by name alone.
	/// </summary>
	static Image Picture(string name, GameObject parent, string sprite = null)
	{
		var image = Obj(name, parent).AddComponent<Image>();
		if (sprite != null) image.sprite = new Sprite { name = sprite };
		return image;
	}

	static InputField Field(string name, GameObject parent) => Obj(name, parent).AddComponent<InputField>();
	static AudioClip Clip(string name, float length = 0.5f) => new AudioClip(name, length);
	static Material Sky(string name) => new Material { name = name };

	/// <summary>
	/// Course pieces: a root object with the given tag and a Collider, passed to Engine.Prefab.
	/// Whatever that call returns is what the generators receive.
	/// </summary>
	static GameObject Prefab(string name, string tag)
	{
		var go = Obj(name, null, tag);
		go.AddComponent<Collider>();
		return Engine.Prefab(go);
	}

	static void Splash()
	{
		var logo = Obj("Splash", canvas);
		logo.AddComponent<Image>();
		logo.AddComponent<SplashController>().splashClip = Clip("splash", 2f);
	}

	/// <summary>
	/// Built separately for Title and for Main, since each load builds its scene from nothing. The
	/// two background clips have length 60, the fan clip 1, and the other effects keep the default
	/// 0.5.
	/// </summary>
	static SoundController Sound()
	{
		var sound = Obj("SoundController", null, "SoundCtl").AddComponent<SoundController>();
		sound.bgmClip = Clip("bgm", 60f);
		sound.bgmClip2 = Clip("bgm2", 60f);
		sound.jump1Clip = Clip("jump1");
		sound.jump2Clip = Clip("jump2");
		sound.jump3Clip = Clip("jump3");
		sound.deadClip1 = Clip("dead1");
		sound.deadClip2 = Clip("dead2");
		sound.landingClip = Clip("landing");
		sound.startClip = Clip("start");
		sound.springClip = Clip("spring");
		sound.waterClip = Clip("water");
		sound.bridgeClip = Clip("bridge");
		sound.fanClip = Clip("fan", 1f);
		return sound;
	}

	static void Skybox()
	{
		var sky = Obj("Skybox").AddComponent<SkyboxChanger>();
		sky.skybox1 = Sky("sky1");
		sky.skybox2 = Sky("sky2");
	}

	static GoogleAnalyticsV3 Analytics() => Obj("GAv3").AddComponent<GoogleAnalyticsV3>();

	/// <summary>Ground, hole and the traps in the order the generators index them: marsh, spring, fan, bridge, red bridge.</summary>
	static void Course(out GameObject[] ground, out GameObject[] holes, out GameObject[] traps)
	{
		ground = new[] { Prefab("Ground", "Stage"), Prefab("Ground2", "Stage") };
		holes = new[] { Prefab("Hole", "Hole") };
		var fan = Prefab("Fan", "Fan");
		// The fan carries its controller, a looping fan sound, and a FanSound whose fanOb points
		// back at the fan itself.
		fan.AddComponent<FanController>();
		var fanSound = fan.AddComponent<AudioSource>();
		fanSound.clip = Clip("fan", 1f);
		fanSound.loop = true;
		fan.AddComponent<FanSound>().fanOb = fan;
		var bridge = Prefab("Bridge", "Bridge");
		bridge.AddComponent<Rigidbody>();
		bridge.AddComponent<HingeJointCon>();
		var bridgeRed = Prefab("BridgeRed", "Bridge");
		bridgeRed.AddComponent<Rigidbody>();
		bridgeRed.AddComponent<HingeJointConRed>();
		// Marsh is tagged Water. Marsh and Spring are created here, after the fan and bridges, but
		// the generators index the array order, not the creation order.
		traps = new[] { Prefab("Marsh", "Water"), Prefab("Spring", "Spring"), fan, bridge, bridgeRed };
	}

	static void Title()
	{
		// The sound, ranking, analytics, sky and ad objects are roots outside the Canvas, so the
		// host lists none of them as UI.
		var sound = Sound();
		Obj("RankingManager").AddComponent<RankingManager>();
		var analytics = Analytics();
		Skybox();
		Obj("Zucks").AddComponent<ZucksController>();

		var title = Obj("Title", canvas).AddComponent<TitleController>();
		title.googleAnalytics = analytics;
		title.soundOb = sound.gameObject;
		title.scoreLabel = Label("BestLabel", canvas);
		title.ranking = Label("RankLabel", canvas);
		title.touchScreen = Label("TouchLabel", canvas);
		title.scrollBar = Obj("ScrollBar", canvas);
		title.adBtnAppStore = Obj("AppStoreButton", canvas);
		title.adBtnGooglePlay = Obj("GooglePlayButton", canvas);
		title.regBtn = Obj("RegButton", canvas);
		// The registration, login, shop, settings and item panels start inactive. The host's first
		// screen omits them and reports each as shown once it is activated; the rank panel starts
		// active.
		title.reg = Obj("RegPanel", canvas, active: false);
		title.login = Obj("LoginPanel", canvas, active: false);
		Label("LoginLabel", title.login, "ログインボーナス！ 毒キノコと葉っぱを1個ずつプレゼント");
		title.shop = Obj("ShopPanel", canvas, active: false);
		title.rank = Obj("RankPanel", canvas);
		title.radio1 = Obj("Radio1", title.rank).AddComponent<Toggle>();
		title.radio2 = Obj("Radio2", title.rank).AddComponent<Toggle>();
		title.radio3 = Obj("Radio3", title.rank).AddComponent<Toggle>();
		var no = new Text[6];
		for (int i = 0; i < 6; i++) no[i] = Label("No" + (i + 1), title.rank);
		(title.no1, title.no2, title.no3, title.no4, title.no5, title.no6) = (no[0], no[1], no[2], no[3], no[4], no[5]);

		title.setting = Obj("SettingPanel", canvas, active: false);
		// SettingController lives on the settings panel itself, and its settingPanel field refers
		// back to that same object.
		var setting = title.setting.AddComponent<SettingController>();
		setting.settingPanel = title.setting;
		setting.playerName = Field("PlayerNameField", title.setting);
		setting.enemyName = Field("EnemyNameField", title.setting);
		setting.broadName = Field("BroadNameField", title.setting);
		setting.playerTxt = Label("PlayerNameCaption", title.setting, "プレイヤー名");
		setting.enemyTxt = Label("EnemyNameCaption", title.setting, "ライバル名");
		setting.broadTxt = Label("BroadNameCaption", title.setting, "実況名");
		setting.explainTxt = Label("ExplainLabel", title.setting);
		setting.soundSld = Obj("BgmSlider", title.setting).AddComponent<Slider>();
		setting.soundSldSE = Obj("SeSlider", title.setting).AddComponent<Slider>();
		var soundButton = Picture("SoundButton", title.setting).gameObject.AddComponent<SoundButtonController>();
		soundButton.onImage = Picture("SoundOnImage", title.setting, "sound_on");
		soundButton.offImage = Picture("SoundOffImage", title.setting, "sound_off");
		soundButton.onImage.gameObject.SetActive(false);
		soundButton.offImage.gameObject.SetActive(false);

		title.item = Obj("ItemPanel", canvas, active: false);
		Items(title.item);

		var other = Obj("OtherGames", canvas).AddComponent<CharisoAd>();
		// The other-games panel starts inactive and its ten game buttons are its children, so they
		// are hidden with it. The open and close buttons stay outside it, under the Canvas.
		other.adPannel = Obj("OtherGamesPanel", canvas, active: false);
		other.adBtn = Obj("OtherGamesButton", canvas);
		other.adCBtn = Obj("OtherGamesCloseButton", canvas);
		var games = new GameObject[10];
		for (int i = 0; i < 10; i++) games[i] = Obj("GameButton" + (i + 1), other.adPannel);
		(other.btnChari1, other.btnChari2, other.btnChari3, other.btnChari4, other.btnChari5) = (games[0], games[1], games[2], games[3], games[4]);
		(other.btnChari6, other.btnChari7, other.btnChari8, other.btnChari9, other.btnChari10) = (games[5], games[6], games[7], games[8], games[9]);

		// Both tuning objects sit under the Canvas with their input fields as children, so the
		// host's type command can reach each field by name, such as Speed or MaxSpeedZ.
		var tuning = Obj("TestMode", canvas).AddComponent<TestMode>();
		(tuning.speed, tuning.posX, tuning.posY, tuning.posZ) = (Field("Speed", tuning.gameObject), Field("PosX", tuning.gameObject), Field("PosY", tuning.gameObject), Field("PosZ", tuning.gameObject));
		(tuning.rotX, tuning.rotY, tuning.rotZ) = (Field("RotX", tuning.gameObject), Field("RotY", tuning.gameObject), Field("RotZ", tuning.gameObject));
		var tuning2 = Obj("TestMode2", canvas).AddComponent<TestMode2>();
		(tuning2.startSpeedZ, tuning2.maxSpeedZ) = (Field("StartSpeedZ", tuning2.gameObject), Field("MaxSpeedZ", tuning2.gameObject));
		(tuning2.intervalMeter, tuning2.intervalSpeed) = (Field("IntervalMeter", tuning2.gameObject), Field("IntervalSpeed", tuning2.gameObject));

		// The title runner is a root object outside the Canvas; Host.Show reports its position
		// under the name TitleRunner.
		var runner = Obj("TitleRunner");
		var course = Obj("TitleCourse").AddComponent<TitleMapGenerator>();
		course.character = runner.transform;
		course.player = runner.AddComponent<CharacterController>();
		course.accelerationZ = 2f;
		course.gravity = 20f;
		course.preInstantiate = 30;
		Course(out course.stageTips, out course.stageTipsHole, out course.trapTips);

		var camera = Obj("Main Camera", null, "MainCamera");
		// The camera starts at (0, 1, -2) and follows the title runner at speed 5. Its Adgene
		// shares the title controller's analytics object.
		camera.transform.position = new Vector3(0f, 1f, -2f);
		var follow = camera.AddComponent<TitleCameraController>();
		follow.target = runner;
		follow.followSpeed = 5f;
		camera.AddComponent<Adgene>().googleAnalytics = analytics;
	}

	static void Items(GameObject panel)
	{
		// ItemController sits under the Canvas but outside the item panel, so it stays active
		// while the panel is hidden. Its labels and windows are the panel's children.
		var items = Obj("Items", canvas).AddComponent<ItemController>();
		items.itemTxt1 = Label("Item1Label", panel);
		items.itemNum1 = Label("Item1Count", panel);
		items.itemTxt2 = Label("Item2Label", panel);
		items.itemNum2 = Label("Item2Count", panel);
		items.check1 = Obj("Check1", panel);
		items.check2 = Obj("Check2", panel);
		items.itemBuyWindow = Obj("BuyWindow", panel, active: false);
		items.itemExplain = Label("BuyExplain", items.itemBuyWindow);
		items.itemBuyBtn1 = Obj("BuyButton1", items.itemBuyWindow);
		items.itemBuyBtn2 = Obj("BuyButton2", items.itemBuyWindow);
		items.itemBuyImage1 = Picture("BuyImage1", items.itemBuyWindow, "item1");
		items.itemBuyImage2 = Picture("BuyImage2", items.itemBuyWindow, "item2");
		items.itemHistoryWindow = Obj("HistoryWindow", panel, active: false);
		items.itemHistoryTxt1 = Label("History1", items.itemHistoryWindow);
		items.itemHistoryTxt2 = Label("History2", items.itemHistoryWindow);
		Obj("Store").AddComponent<Purchaser>();

		items.itemLoadingWindow = Obj("LoadingWindow", panel, active: false);
		var loading = items.itemLoadingWindow.AddComponent<ItemLoading>();
		loading.selfWin = items.itemLoadingWindow;
		loading.loadingImg = Obj("LoadingImage", items.itemLoadingWindow);
		// The complete and failure windows are siblings of the loading window under the panel, not
		// its children, so hiding the loading window leaves them as they are.
		loading.buyCompleteWin = Obj("BuyCompleteWindow", panel, active: false);
		// The chained assignment sets itemBuyCompCtl and keeps the same component for wiring its
		// images and labels.
		var complete = loading.itemBuyCompCtl = loading.buyCompleteWin.AddComponent<ItemBuyComp>();
		complete.selfWin = loading.buyCompleteWin;
		complete.itemBuyImage1 = Picture("CompleteImage1", complete.selfWin, "item1");
		complete.itemBuyImage2 = Picture("CompleteImage2", complete.selfWin, "item2");
		complete.explain = Label("CompleteExplain", complete.selfWin);
		complete.explain2 = Label("CompleteCount", complete.selfWin);
		loading.buyFailWin = Obj("BuyFailWindow", panel, active: false);
		loading.buyFailWin.AddComponent<ItemBuyFail>().selfWin = loading.buyFailWin;
		Label("BuyFailLabel", loading.buyFailWin, "購入に失敗しました。");
		loading.buyFailSigninWin = Obj("SigninFailWindow", panel, active: false);
		loading.buyFailSigninWin.AddComponent<ItemBuyFail>().selfWin = loading.buyFailSigninWin;
		Label("SigninFailLabel", loading.buyFailSigninWin, "サインインに失敗しました。");
	}

	/// <summary>
	/// A runner root with the given name and tag, a CharacterController and an Animator. The child
	/// body is handed back through the out parameter for the caller to wire.
	/// </summary>
	static GameObject Runner(string name, string tag, string bodyName, out GameObject body)
	{
		var go = Obj(name, null, tag);
		go.AddComponent<CharacterController>();
		go.AddComponent<Animator>();
		body = Obj(bodyName, go);
		return go;
	}

	static void MainScene()
	{
		var sound = Sound();
		var analytics = Analytics();
		Skybox();

		// The game controller is tagged GameController and sits under the Canvas. Its resume panel
		// starts active, with two buttons that carry no components.
		var game = Obj("GameController", canvas, "GameController").AddComponent<GameConroller>();
		game.btnSet = Picture("ButtonSet", canvas);
		game.scoreLabel = Label("DistanceLabel", canvas);
		game.fps = Label("FpsLabel", canvas);
		game.resumePannel = Obj("ResumePanel", canvas);
		Obj("ResumeButton", game.resumePannel);
		Obj("HomeButton", game.resumePannel);

		// The player's object is named Player, which the host's drag command targets, as do hit,
		// enter, stay and exit when no object is named.
		var runner = Runner("Player", "Player", "Body", out var body);
		var player = game.player = runner.AddComponent<PlayerController>();
		(player.gravity, player.speedZ, player.speedJump, player.accelerationZ) = (20f, 18f, 10f, 100f);
		player.googleAnalytics = analytics;
		player.charBody = body;
		// One untagged HitTip prefab is made here and shared with the rival's controller below.
		player.hitTip = Prefab("HitTip", "Untagged");
		player.BtnJump = Picture("JumpButton", canvas);
		player.touchImg = Picture("TouchImage", canvas);
		player.gageBtnSet = Obj("GearButtons", canvas);
		player.sliderBCenter = Picture("GearCenter", player.gageBtnSet);
		player.sliderBLeft = Picture("GearLeft", player.gageBtnSet);
		player.sliderBRight = Picture("GearRight", player.gageBtnSet);
		// The left and right gear images are placed at y -100 and y 100; the centre keeps its
		// default position.
		player.sliderBLeft.transform.position = new Vector3(0f, -100f, 0f);
		player.sliderBRight.transform.position = new Vector3(0f, 100f, 0f);
		Obj("SliderRight", player.gageBtnSet).AddComponent<Slider>();
		Obj("SliderLeft", player.gageBtnSet).AddComponent<Slider>();
		Obj("TouchArea", runner).AddComponent<PlayerTouchAlpha>();

		var camera = Obj("Main Camera", null, "MainCamera");
		camera.transform.position = new Vector3(0f, 0.56f, -0.92f);
		var follow = camera.AddComponent<CameraController>();
		(follow.target, follow.followSpeed) = (runner, 5f);
		follow.sun1 = Obj("Sun1", camera);
		follow.sun2 = Obj("Sun2", camera);
		// The rival camera is a root object that follows the player's runner, not the rival, at
		// speed 5.
		var rivalCamera = Obj("EnemyCamera").AddComponent<EnemyCamera>();
		(rivalCamera.target, rivalCamera.followSpeed) = (runner, 5f);

		// The stage generator is tagged StageGene and gets the same course layout as the title
		// course, built from fresh prefabs.
		var stage = Obj("StageGenerator", null, "StageGene").AddComponent<StageGenerator>();
		(stage.character, stage.player, stage.preInstantiate) = (runner.transform, player, 30);
		Course(out stage.stageTips, out stage.stageTipsHole, out stage.trapTips);
		// The rival is built as a full scene object with body, touch and sensor children; the
		// touch and sensor scripts refer back to its EnemyController.
		var rival = Runner("Enemy", "Enemy", "RivalBody", out var rivalBody);
		var chase = rival.AddComponent<EnemyController>();
		(chase.gravity, chase.speedZ, chase.speedJump, chase.accelerationZ) = (20f, 18f, 10f, 100f);
		chase.charBody = rivalBody;
		chase.hitTip = player.hitTip;
		Obj("RivalTouch", rival).AddComponent<PlayerConChk>().enemyCtl = chase;
		Obj("RivalSensor", rival).AddComponent<EnemyTriggerCon>().enemyCtl = chase;
		// The finished rival is passed to Engine.Prefab, and the stage's enemy list holds what
		// that returns as its single entry.
		stage.enemyTips = new[] { Engine.Prefab(rival) };

		// The broadcast controller and the player refer to each other: the chained assignment sets
		// player.broadcast, and broadcast.player is set just below.
		var broadcast = player.broadcast = Obj("Broadcast", canvas, "Broadcast").AddComponent<BroadCastController>();
		broadcast.player = player;
		broadcast.broadTxt = new Text[4];
		for (int i = 0; i < 4; i++) broadcast.broadTxt[i] = Label("Broadcast" + (i + 1), canvas);
		broadcast.standardImg = Picture("BroadcastImage", canvas);

		// The result controller is reached from the player through resultCtl and gets the
		// broadcast controller and this scene's sound controller.
		var result = player.resultCtl = Obj("Result", canvas).AddComponent<ResultController>();
		(result.broadcast, result.soundCtl) = (broadcast, sound);
		// Both result panels start inactive, so the name, distance, award, interview and rank
		// labels built inside the result panel stay hidden until it is activated.
		var panel = result.resultPannel = Obj("ResultPanel", canvas, active: false);
		result.itemPannel = Obj("ResultItemPanel", canvas, active: false);
		result.PlayerTxt = Label("PlayerNameLabel", panel);
		result.txtDistance = Label("ResultDistanceLabel", panel);
		result.txt1 = Label("AwardLabel1", panel);
		result.txt2 = Label("AwardLabel2", panel);
		result.txtInterview = Label("InterviewLabel", panel);
		result.txtRanking = Label("ResultRankLabel", panel);
		result.startBtn = Obj("RetryButton", panel);
		result.backBtn = Obj("TitleButton", panel);
		result.twitterBtn = Obj("ShareButton", panel);
		result.twitterBtn.AddComponent<twitterController>();

		// SaveController is a root object, but its RecordLabel is under the Canvas, so the host
		// reports that label.
		Obj("SaveController").AddComponent<SaveController>().scoreLabel = Label("RecordLabel", canvas);
	}
}

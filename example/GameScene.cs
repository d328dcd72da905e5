/*
 * Builds the game's whole object tree in one call to Build, which makes the top-level service
 * objects, then the HUD, a loading model and the play scene, then one GameModel object that
 * carries every game model, and finally extra objects and three prefabs registered by path. The
 * private helpers build the pieces: Child parents a new object, Clip and Meshes make assets, Wall
 * and Sprite set up colliders and frame ranges, StageObject pairs a sprite with its script, and
 * Panel assembles dialog prefabs. Objects that become prefabs are first passed through
 * EngineHost.MakePrefab and are then filled in through the reference it returns.
 */
using UnityEngine;

/// <summary>
/// Builds what the game's Unity scene holds: its objects, their components and inspector values, and the
/// prefabs that the scripts load or instantiate. Art and sound are blank placeholders.
/// </summary>
public static class GameScene
{
	/// <summary>
	/// Sprite gives each of its 8 animations this many frames: animation i spans i*15 to i*15+14,
	/// so Anim2 covers 30..44, and the 8 animations need 120 meshes.
	/// </summary>
	private const int FRAMES_PER_ANIMATION = 15;

	/// <summary>A bitmap-font definition for the placeholder fonts: digits, x, $ and a kerning pair.</summary>
	public const string FONT_DEFINITION =
		"common lineHeight=32 base=26 scaleW=256 scaleH=256\n" +
		"char id=36 x=0 y=0 width=16 height=24 xoffset=0 yoffset=2 xadvance=16\n" +
		"char id=48 x=16 y=0 width=16 height=24 xoffset=0 yoffset=2 xadvance=16\n" +
		"char id=49 x=32 y=0 width=12 height=24 xoffset=2 yoffset=2 xadvance=16\n" +
		"char id=120 x=48 y=0 width=14 height=18 xoffset=1 yoffset=8 xadvance=15\n" +
		"kerning first=49 second=48 amount=-2\n";

	public static void Build()
	{
		GameObject sound = new GameObject("SoundManager");
		// The sound list is ordered ButtonClick, Fail, Punch1, and each clip is one second long.
		sound.AddComponent<SoundManager>().soundClips = new AudioClip[] { Clip("ButtonClick"), Clip("Fail"), Clip("Punch1") };

		new GameObject("AdsModel").AddComponent<AdsModel>();
		new GameObject("NotificationModel").AddComponent<NotificationModel>();
		new GameObject("WebModel").AddComponent<WebModel>();
		new GameObject("IAPModel").AddComponent<IAPModel>();

		BuildHUD();
		new GameObject("LoadingModel").AddComponent<LoadingModel>();
		BuildPlayScene();

		// Every model lives on this single object, but fontModel is the only one whose reference
		// is passed to GameModel here.
		GameObject gameModelGO = new GameObject("GameModel");
		GameModel gameModel = gameModelGO.AddComponent<GameModel>();
		gameModelGO.AddComponent<WeaponModel>();
		gameModelGO.AddComponent<PlayerModel>();
		gameModelGO.AddComponent<StageModel>();
		gameModelGO.AddComponent<SaveModel>();
		gameModelGO.AddComponent<BossModel>();
		gameModelGO.AddComponent<ObjectiveModel>();
		gameModelGO.AddComponent<NarratorModel>();
		gameModelGO.AddComponent<SkinModel>();
		gameModelGO.AddComponent<ServerVars>();
		gameModelGO.AddComponent<InstantBattleModel>();
		FontModel fontModel = gameModelGO.AddComponent<FontModel>();
		// All three fonts parse the same definition text and differ only in asset name; each font
		// gets its own new Material.
		fontModel.mainFont = new TextAsset(FONT_DEFINITION) { name = "MainFont" };
		fontModel.coinFont = new TextAsset(FONT_DEFINITION) { name = "CoinFont" };
		fontModel.diamondFont = new TextAsset(FONT_DEFINITION) { name = "DiamondFont" };
		fontModel.mainMaterial = new Material();
		fontModel.coinMaterial = new Material();
		fontModel.diamondMaterial = new Material();
		gameModel.fontModel = fontModel;

		new GameObject("EveryplayManager").AddComponent<EveryplayManager>();

		GameObject blizzard = new GameObject("Blizzard");
		BlizzardWeaponManager blizzardManager = blizzard.AddComponent<BlizzardWeaponManager>();
		blizzardManager.BlizzardPS = blizzard.AddComponent<ParticleSystem>();
		// BlizzardIntensity is read only once, here, at build time.
		blizzardManager.BlizzardPS.emissionRate = blizzardManager.BlizzardIntensity;
		// This is an empty array, not null, so code that loops over the flying-object prefabs
		// finds nothing to spawn.
		blizzardManager.FlyingObjectPrefabs = new GameObject[0];

		GameObject pushTrigger = new GameObject("PushTrigger");
		pushTrigger.AddComponent<Collider>().isTrigger = true;
		pushTrigger.AddComponent<PushTrigger>();

		GameObject hitEffect = new GameObject("HitEffect");
		GenericLWFSprite hitSprite = hitEffect.AddComponent<GenericLWFSprite>();
		// The hit effect gets 10 frames, loads on start and is set not to loop.
		hitSprite.meshes = Meshes(10);
		hitSprite.loadOnStart = true;
		GenericLWFScript hitScript = hitEffect.AddComponent<GenericLWFScript>();
		hitScript.lwfSprite = hitSprite;
		hitScript.looped = false;

		GameObject everyplay = new GameObject("Everyplay");
		everyplay.AddComponent<Everyplay>();
		EngineHost.RegisterPrefab("Everyplay/Everyplay", everyplay);
		// This second LoadingModel object is only registered under a path and is separate from the
		// LoadingModel made earlier in Build.
		GameObject loading = new GameObject("LoadingModel");
		loading.AddComponent<LoadingModel>();
		EngineHost.RegisterPrefab("HUD/LoadingModel", loading);
		GameObject bonusText = new GameObject("IapBonusRewardText");
		bonusText.AddComponent<SpriteText>();
		EngineHost.RegisterPrefab("Misc/IapBonusRewardTextPrefab", bonusText);
	}

	/// <summary>
	/// The HUD, PanelModel and Narrator share one object, and the camera and the menu button are
	/// children of it. The alert prefab has only a close button named OKButton, while the
	/// confirmation prefab has Yes and No buttons and no close button.
	/// </summary>
	private static void BuildHUD()
	{
		GameObject hudGO = new GameObject("HUD");
		HUD hud = hudGO.AddComponent<HUD>();
		hud.panelModel = hudGO.AddComponent<PanelModel>();
		hud.narrator = hudGO.AddComponent<Narrator>();
		hud.hudCamera = Child("0HUDCamera", hudGO).AddComponent<Camera>();
		hud.openMenuButton = Child("OpenMenuButton", hudGO);
		hud.openMenuButton.AddComponent<UIButton>();
		hud.panelModel.alertPanelPrefab = Panel("AlertPanel", null, null, "OKButton");
		hud.panelModel.confirmationPanelPrefab = Panel("ConfirmationPanel", "YesButton", "NoButton", null);
	}

	/// <summary>
	/// A null button name leaves that button field null and creates no child for it. Every panel
	/// gets Title and Text children and sits at z = -60.
	/// </summary>
	private static GameObject Panel(string iName, string iYes, string iNo, string iClose)
	{
		GameObject panelGO = EngineHost.MakePrefab(new GameObject(iName));
		panelGO.transform.localPosition = new Vector3(0f, 0f, -60f);
		PanelScript panel = panelGO.AddComponent<PanelScript>();
		panel.title = Child("Title", panelGO).AddComponent<SpriteText>();
		panel.text = Child("Text", panelGO).AddComponent<SpriteText>();
		panel.yesButton = iYes == null ? null : Child(iYes, panelGO).AddComponent<UIButton>();
		panel.noButton = iNo == null ? null : Child(iNo, panelGO).AddComponent<UIButton>();
		panel.closeButton = iClose == null ? null : Child(iClose, panelGO).AddComponent<UIButton>();
		return panelGO;
	}

	/// <summary>
	/// Builds the boss, three stage prefabs in the order office, russia, secret, and a live copy of
	/// the office stage under PlayScene. The boss body is a child of the Boss object and holds the
	/// Rigidbody and Collider.
	/// </summary>
	private static void BuildPlayScene()
	{
		GameObject playSceneGO = new GameObject("PlayScene");
		PlayScene playScene = playSceneGO.AddComponent<PlayScene>();
		playScene.whiteLightController = Child("WhiteLight", playSceneGO).AddComponent<WhiteLightController>();

		GameObject bossGO = Child("Boss", playSceneGO);
		playScene.boss = bossGO.AddComponent<BossScript>();
		playScene.boss.laughLongClip = Clip("BossLaughLong");
		playScene.boss.body = Child("BossBody", bossGO);
		playScene.boss.body.AddComponent<Rigidbody>();
		playScene.boss.body.AddComponent<Collider>();

		// The office has 8 looping workers named Worker1 to Worker8, and the first two also serve
		// as the plane sender and the plane receiver.
		StageOfficeScript office = EngineHost.MakePrefab(new GameObject("StageOffice")).AddComponent<StageOfficeScript>();
		office.stageID = StageID.Office;
		office.bottomWall = Wall(office.gameObject);
		office.workers = new StageObjectLWFScript[8];
		for (int i = 0; i < office.workers.Length; i++)
		{
			office.workers[i] = StageObject<OfficeObjectLWFSprite>("Worker" + (i + 1), office.gameObject, true);
		}
		office.planeSender = office.workers[0];
		office.planeReceiver = office.workers[1];
		// The intro objects are made without a parent and do not loop.
		office.introJoePrefab = EngineHost.MakePrefab(StageObject<StageObjectLWFSprite>("IntroJoe", null, false).gameObject);
		office.introWorkerPrefab = EngineHost.MakePrefab(StageObject<StageObjectLWFSprite>("IntroWorker", null, false).gameObject);
		// The worker's animations run a little longer than Joe's, so Joe finishes the intro first.
		int[] workerEndFrames = office.introWorkerPrefab.GetComponent<StageObjectLWFSprite>().animationEndFrames;
		// Each end frame moves 3 later, so Anim0 ends at 17 instead of 14 and Anim1 ends at 32
		// instead of 29.
		for (int i = 0; i < workerEndFrames.Length; i++)
		{
			workerEndFrames[i] += 3;
		}
		office.tapToStartButtonPrefab = EngineHost.MakePrefab(new GameObject("TapToStartButton"));
		office.tapToStartButtonPrefab.AddComponent<tk2dButton>();
		office.tapToStartButtonPrefab.AddComponent<SpriteText>();
		// The clips are named Intro0 to Intro5.
		office.introSoundClips = new AudioClip[6];
		for (int i = 0; i < office.introSoundClips.Length; i++)
		{
			office.introSoundClips[i] = Clip("Intro" + i);
		}
		// The NPC uses the shared Sprite setup but is driven by BackgroundNPCLWFScript instead of
		// StageObjectLWFScript, and it idles on Anim0.
		GameObject npcGO = Child("BackgroundNPC", office.gameObject);
		StageObjectLWFSprite npcSprite = Sprite<StageObjectLWFSprite>(npcGO);
		BackgroundNPCLWFScript npc = npcGO.AddComponent<BackgroundNPCLWFScript>();
		npc.lwfSprite = npcSprite;
		npc.idleAnimation = StageObjectLWFSprite.Animations.Anim0;

		StageRussiaScript russia = EngineHost.MakePrefab(new GameObject("StageRussia")).AddComponent<StageRussiaScript>();
		russia.stageID = StageID.Russia;
		russia.bottomWall = Wall(russia.gameObject);
		russia.bearTetrisSound = Clip("BearTetris");
		russia.lwfBear = StageObject<RussiaObjectLWFSprite>("Bear", russia.gameObject, true);
		russia.lwfSmallBear = StageObject<RussiaObjectLWFSprite>("SmallBear", russia.gameObject, true);
		russia.snowPS = Child("Snow", russia.gameObject).AddComponent<ParticleSystem>();
		// Snow is emitted at 50 particles per second.
		russia.snowPS.emissionRate = 50f;
		GameObject impactSnow = Child("ImpactSnow", russia.gameObject);
		// ImpactSnow is a 10x1x1 trigger at y = -2, just above the stage wall at y = -2.5, and it
		// holds the SnowSplash prefab for RussiaImpactSnow.
		impactSnow.transform.localPosition = new Vector3(0f, -2f, 0f);
		Collider impactCollider = impactSnow.AddComponent<Collider>();
		impactCollider.size = new Vector3(10f, 1f, 1f);
		impactCollider.isTrigger = true;
		GameObject splash = EngineHost.MakePrefab(new GameObject("SnowSplash"));
		splash.AddComponent<ParticleSystem>();
		impactSnow.AddComponent<RussiaImpactSnow>().snowPSPrefab = splash;

		// The secret stage is a plain StageScript with only a bottom wall.
		StageScript secret = EngineHost.MakePrefab(new GameObject("StageSecret")).AddComponent<StageScript>();
		secret.stageID = StageID.Secret;
		secret.bottomWall = Wall(secret.gameObject);

		playScene.stages = new StageScript[] { office, russia, secret };
		// The scene holds an instance of the office prefab, under the prefab's name.
		playScene.currentStage = Object.Instantiate(office) as StageScript;
		playScene.currentStage.name = office.name;
		// Parenting the copy puts it beside Boss and WhiteLight under PlayScene.
		playScene.currentStage.transform.parent = playSceneGO.transform;
	}

	/// <summary>A stage object playing its Anim0 loop; each animation is 15 frames long.</summary>
	private static StageObjectLWFScript StageObject<T>(string iName, GameObject iParent, bool iLooped) where T : StageObjectLWFSprite
	{
		// A null parent makes a root object, as the intro prefabs need. Whatever T is, the script
		// added is always StageObjectLWFScript.
		GameObject objectGO = iParent == null ? new GameObject(iName) : Child(iName, iParent);
		StageObjectLWFSprite sprite = Sprite<T>(objectGO);
		StageObjectLWFScript script = objectGO.AddComponent<StageObjectLWFScript>();
		script.lwfSprite = sprite;
		script.defaultAnimation = StageObjectLWFSprite.Animations.Anim0;
		script.looped = iLooped;
		return script;
	}

	private static StageObjectLWFSprite Sprite<T>(GameObject iGameObject) where T : StageObjectLWFSprite
	{
		StageObjectLWFSprite sprite = iGameObject.AddComponent<T>();
		// The loop writes indexes 0 to 7 of animationStartFrames and animationEndFrames, so both
		// arrays must already hold at least 8 entries.
		sprite.meshes = Meshes(8 * FRAMES_PER_ANIMATION);
		sprite.playOnStart = true;
		for (int i = 0; i < 8; i++)
		{
			sprite.animationStartFrames[i] = i * FRAMES_PER_ANIMATION;
			sprite.animationEndFrames[i] = i * FRAMES_PER_ANIMATION + FRAMES_PER_ANIMATION - 1;
		}
		return sprite;
	}

	private static GameObject Wall(GameObject iStage)
	{
		GameObject wall = Child("BottomWall", iStage);
		wall.transform.localPosition = new Vector3(0f, -2.5f, 0f);
		// Unlike ImpactSnow, this 10x1x1 collider is not a trigger.
		wall.AddComponent<Collider>().size = new Vector3(10f, 1f, 1f);
		return wall;
	}

	/// <summary>
	/// iParent must not be null, because reading its transform would throw a
	/// NullReferenceException.
	/// </summary>
	private static GameObject Child(string iName, GameObject iParent)
	{
		GameObject child = new GameObject(iName);
		child.transform.parent = iParent.transform;
		return child;
	}

	private static AudioClip Clip(string iName)
	{
		// The second argument gives every clip a length of 1.
		return new AudioClip(iName, 1f);
	}

	/// <summary>
	/// Each slot gets its own new Mesh. A count of 0 returns an empty array, and a negative count
	/// throws OverflowException.
	/// </summary>
	private static Mesh[] Meshes(int iCount)
	{
		Mesh[] meshes = new Mesh[iCount];
		for (int i = 0; i < iCount; i++)
		{
			meshes[i] = new Mesh();
		}
		return meshes;
	}
}

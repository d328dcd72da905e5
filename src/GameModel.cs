/*
 * Central game controller that loads the save at startup, builds every sub-model from its part of
 * the save, and routes gameplay calls to those sub-models. Awake reads the latest save file and
 * hands each model its own save string, and Start loads the game and syncs the clock with the
 * server. Settings such as mute, language and notifications live in static fields that
 * InitStaticVars fills from the save and GetJSONString writes back. The app lifecycle hooks save
 * on pause and quit and refresh time and server state on resume. Most public methods pass straight
 * through to one sub-model.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using MiniJSON2;

/// <summary>
/// Must sit on the same GameObject as every sub-model fetched in Awake, because each is looked up
/// with GetComponent on this object.
/// </summary>
public class GameModel : MonoBehaviour
{
    public delegate void UpdateCoinsDelegate(float iCoinAmount);
    public delegate void UpdateDiamondsDelegate(float iDiamondAmount);
    public delegate void UpdateHeartsDelegate(int iHeartAmount);
    public delegate void ChangedLanguageDelegate(Language iLanguage);
    public delegate void GHConnectionStateChangedDelegate(bool iIsConnected);

    #region Static Area
    /// <summary>
    /// Assigned in Awake, so it is null before then and points to whichever GameModel ran Awake
    /// most recently.
    /// </summary>
    private static GameModel sharedInstance = null;

    public static ScreenRatio screenRatio;

    public static ScreenRatioHUD screenRatioHUD;

    public static DeviceType deviceType = DeviceType.android;

    public static bool isRatedR = true;
    /// <summary>
    /// Awake compares this with the save's lastSavedVersion to spot an update, and stores it as
    /// installedVersion for a new game.
    /// </summary>
    public static string appVersion = "1.2.0"; //DONT_DELETE_THIS_COMMENT_THIS_IS_FOR_GAME_VERSION_CHANGE

    /// <summary>
    /// These four settings are static, so they hold one value for the whole process; InitStaticVars
    /// loads them and GetJSONString saves them.
    /// </summary>
    private static bool isMuteGame;
    private static float theBossVoiceVolume;
    private static bool theBossTalkBubbleIsOn;
    private static Language theLanguage;

    public static bool canDoFading = true;
    public static bool canShowQuitAlert = true;

    public static bool showLockedCustomizationPanel = false;

    public FontModel fontModel;

    #region Variables
    public static bool isTestMode = false;
    public static bool isWeaponBalanceMode = false;
    public static bool isAmazonAppStore = false;
    public static bool needToLog = false;
    public static bool isPreReleaseBuild = false;
    #endregion

    #region GameModel's instance
    public static GameModel instance
    {
        get
        {
            return sharedInstance;
        }
    }
    #endregion

    #region Game Stat
    public int sessionKillCount = 0;
    #endregion

    /// <summary>
    /// Static multicast delegates; ChangeLanguage fires changedLanguageDelegate, and
    /// SetIsConnectedToGHServer fires the connection delegate only when the state flips.
    /// </summary>
    public static UpdateCoinsDelegate updateCoinsDelegate;
    public static UpdateDiamondsDelegate updateDiamondsDelegate;
    public static UpdateHeartsDelegate updateHeartsDelegate;
    public static ChangedLanguageDelegate changedLanguageDelegate;
    public static GHConnectionStateChangedDelegate gHConnectionStateChangedDelegate;
    #endregion

    private bool promotionChecked = false;

    /// <summary>
    /// Start time of the current server time request, used to measure the round trip in the success
    /// handler.
    /// </summary>
    private DateTime serverTimeRequestTime;
    /// <summary>
    /// Attempts in the current sync round; it is reset to 0 only when an answer is accepted.
    /// </summary>
    private int serverTimeRequestCount;
    public bool isConnectedToGHServer = false;
    private int MAX_SERVER_TIME_REQUEST_COUNT = 3;
    private double MAX_SERVER_TIME_REQUEST_LATENCY = 1.0;
    /// <summary>
    /// Start of the interval that UpdateAndGetTotalGameTime adds to total play time. Start, resume
    /// and each accepted server sync reset it.
    /// </summary>
    public DateTime lastTimeElapsedUpdateTime;

    public static bool gameMuted
    {
        get { return isMuteGame; }
    }
    public static float bossVoiceVolume
    {
        get { return theBossVoiceVolume; }
    }
    public static bool bossTalkBubbleIsOn
    {
        get { return theBossTalkBubbleIsOn;}
    }
    public static Language language
    {
        get { return theLanguage; }
    }

    /// <summary>
    /// Only InitStaticVars and SetAllowNotifications change this, and it decides whether going to
    /// the background schedules local notifications.
    /// </summary>
    public static bool allowNotification
    {
        get; private set;
    }

    public WeaponModel weaponModel
    {
        get; protected set;
    }
    public PlayerModel playerModel
    {
        get; protected set;
    }
    public StageModel stageModel
    {
        get; protected set;
    }
    public SaveModel saveModel
    {
        get; protected set;
    }
    public BossModel bossModel
    {
        get; protected set;
    }
    public ObjectiveModel objectiveModel
    {
        get; protected set;
    }
    public NarratorModel narratorModel
    {
        get; protected set;
    }
    public SkinModel skinModel
    {
        get; protected set;
    }
    public ServerVars serverVars
    {
        get; private set;
    }
    public InstantBattleModel instantBattleModel
    {
        get; private set;
    }

    public WeaponID[] allWeaponIDs
    {
        get; private set;
    }
    public WeaponPartID[] allWeaponPartIDs
    {
        get; private set;
    }
    public StageID[] allStageIDs
    {
        get; private set;
    }
    public bool isNewGame
    {
        get; private set;
    }
    public bool isGameLoaded
    {
        get; private set;
    }

    #region New Flag Buffs
    public float coinEarnRate
    {
        get; private set;
    }
    #endregion

    #region Initialization/Finalization
    /// <summary>
    /// The order matters. Sub-models are fetched first, and the save is read before anything is
    /// initialized. Static settings and server variables load before the enum arrays and the
    /// sub-models. New-game setup runs last because it reads player data and the clock, which needs
    /// playerModel.playerInfo.
    /// </summary>
    void Awake()
    {
        Application.targetFrameRate = 60;

        sharedInstance = this;
        isGameLoaded = false;
        isNewGame = false;

        // GetComponent returns null when a component is missing, and the Initialize calls below
        // would then throw a NullReferenceException.
        weaponModel = gameObject.GetComponent<WeaponModel>();
        playerModel = gameObject.GetComponent<PlayerModel>();
        stageModel = gameObject.GetComponent<StageModel>();
        saveModel = gameObject.GetComponent<SaveModel>();
        bossModel = gameObject.GetComponent<BossModel>();
        objectiveModel = gameObject.GetComponent<ObjectiveModel>();
        narratorModel = gameObject.GetComponent<NarratorModel>();
        skinModel = gameObject.GetComponent<SkinModel>();
        serverVars = gameObject.GetComponent<ServerVars>();
        instantBattleModel = gameObject.GetComponent<InstantBattleModel>();

        // A null result means no save exists. The game is treated as new and starts from an empty
        // SaveFile.
        SaveFile saveFile = GetLatestSaveFile();
        
        if (saveFile == null)
        {
            isNewGame = true;
            saveFile = new SaveFile();
        }

        bool isAfterUpdate = false;
        // Any mismatch counts as an update, upgrades and downgrades alike. For example, a save
        // stamped 1.1.0 read by 1.2.0 sets isAfterUpdate.
        if(saveFile.lastSavedVersion != GameModel.appVersion)
        {
            isAfterUpdate = true;
        }

        if(isTestMode && !isAfterUpdate)
        {
            print("Not Updating");
        }

        if(isAfterUpdate)
        {
            print("GH: Player just updated:" + saveFile.lastSavedVersion + " -> " + GameModel.appVersion);
        }

        // Static settings are loaded here, before any model can read the language or mute state.
        InitStaticVars(saveFile.gameModelSaveString);
        serverVars.LoadFromJSON(saveFile.serverVarsSaveString, true);
        InitEnumIDArrays();

        weaponModel.InitializeWeaponModel(saveFile.weaponModelSaveString);
        playerModel.InitializePlayerModel(saveFile);
        objectiveModel.InitializeObjectiveModel(saveFile.objectiveModelSaveString);
        stageModel.Initialize(saveFile.stageModelSaveString);
        bossModel.Initialize(saveFile.bossModelSaveString);
        narratorModel.Initialize(saveFile.narratorModelSaveString);
        skinModel.Initialize(saveFile);
        instantBattleModel.LoadFromJSON(saveFile.instantBattleModelSaveString);
        // These two are reached through their own static instances rather than this GameObject, so
        // they must already exist when this Awake runs.
        AdsModel.instance.Initialize(saveFile.adsModelSaveString);
        NotificationModel.instance.Initialize();

        if(isAfterUpdate)
        {
            // After a version change the rate-game counter restarts.
            AdsModel.instance.ResetRateGameCount();
        }

        if(isNewGame)
        {
            LoadDefaultLanguage();
            // GetCurrentUTCDateTime reads playerInfo.deviceTimeOffset, so this has to run after
            // InitializePlayerModel.
            playerModel.playerInfo.SetInstalledDateTime(GetCurrentUTCDateTime());
            playerModel.playerInfo.installedVersion = GameModel.appVersion;
            Fiksu.UploadRegistrationEvent(string.Empty);

            // Starting grants depend on the static flag, which defaults to true: 8 hearts and 3500
            // coins, otherwise 5 hearts and 1000 coins.
            if (IsRatedR())
            {
                AddHearts(8, IncomeType.None);
                AddCoins(3500f, IncomeType.None);
            }
            else
            {
                AddHearts(5, IncomeType.None);
                AddCoins(1000f, IncomeType.None);
            }
        }
    }
    /// <summary>
    /// Runs after every Awake. It ensures a LoadingModel exists, hooks boss deaths, loads the game
    /// and starts the time sync. It schedules the language and banner coroutines and finally tells
    /// the loading screen the game is ready.
    /// </summary>
    private void Start()
    {
        // When the scene has no LoadingModel, one is made from the resource prefab at the HUD's
        // height with z = -45. That keeps LoadingModel.instance available for the last line of
        // Start.
        GameObject loadingModelGO = GameObject.Find("LoadingModel");
        if(loadingModelGO == null)
        {
            float HUDy = HUD.instance.transform.position.y;
            UnityEngine.Object loadingModelOBJ = Resources.Load("HUD/LoadingModel");
            Transform loadingModelTransform = (Instantiate(loadingModelOBJ, Vector3.zero, Quaternion.identity) as GameObject).transform;
            loadingModelTransform.position = new Vector3(0, HUDy, -45f);
        }

        // Each boss death after this point adds one to sessionKillCount.
        BossScript.bossDeathDelegate += BossDeathHandler;

        // LoadGame sets isGameLoaded, and that flag gates the resume logic in
        // OnEnterForegroundAction.
        LoadGame();

        // Set before the sync with the current offset; the success handler sets it again once the
        // offset changes.
        lastTimeElapsedUpdateTime = GetCurrentUTCDateTime();
        SyncServerTimeOffset();

        bool shouldPrintData = false;
        if (shouldPrintData)
        {
            string info = string.Empty;
            info = info + "Screen Width:(" + Screen.width + "," + Screen.height + ")\n";
            info = info + "Screen dpi:" + Screen.dpi + "\n";
            info = info + "Camera Aspect Ratio:" + Camera.main.aspect + "\n";
            info = info + "Resolution:(" + Screen.resolutions[0].width + "," + Screen.resolutions[0].height + ")\n";
        }

        // The language is applied 0.1 s later, so listeners that subscribe to
        // changedLanguageDelegate during their own Start still get the notification.
        StartCoroutine(SetLanguageSoon());

        StartCoroutine(CheckBannerSoon());

        LoadingModel.instance.DoneLoadingGame();
    }
    #endregion

    #region Rival Mode
    public static bool IsRatedR()
    {
        return isRatedR;
    }
    private void ToggleDoNotShowPanel(bool iValue)
    {
        if(iValue == true)
        {
            saveModel.promptCopyRegularSaveFiles = false;
        }
        else
        {
            saveModel.promptCopyRegularSaveFiles = true;
        }
    }
    #endregion

    private IEnumerator SetLanguageSoon()
    {
        yield return new WaitForSeconds(0.1f);
        ChangeLanguage(language);
    }
    private IEnumerator CheckBannerSoon()
    {
        yield return new WaitForSeconds(0.5f);
        HUD hud = null;
        GameObject tempGO = GameObject.Find("HUD");
        if(tempGO != null)
        {
            hud = tempGO.GetComponent<HUD>();
        }
    }

    #region Update
    /// <summary>
    /// Escape, which Unity also reports for the Android back button, opens a quit confirmation each
    /// time it is pressed. The test shortcuts work only when isTestMode is set, and the else-if
    /// chain handles at most one of them per frame.
    /// </summary>
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            HUD.instance.panelModel.CreateConfirmationPanel(ConfirmAndroidQuitAppYesHandler, null, null, Localization.GetLocalizedString(131), Localization.GetLocalizedString(132));
        }

        #region Test Mode
        if(isTestMode)
        {
            if(Input.GetKeyDown("k"))
            {
                Debug.Log("Multiplier: " + playerModel.playerInfo.GetMultiplierAsInt() + "%, or " + playerModel.playerInfo.multiplier + " ( level " + playerModel.playerInfo.GetLevel() + " upgraded " + playerModel.playerInfo.totalWeaponsUpgraded + ")");
            }
            else if(Input.GetKeyDown("x"))
            {
                BossScript currentBoss = PlayScene.instance.GetCurrentBoss();
                currentBoss.KillBoss(false);
            }
            else if (Input.GetKeyDown("1"))
            {
                string iMessage = "You are rewarded with " + instance.serverVars.instantBattleBonusDiamonds + " diamonds. Come back tomorrow for the next Crown Boss!";
                HUD.instance.narrator.PlayMessage(iMessage);
            }
            else if (Input.GetKeyDown("2"))
            {
                string iMessage = "Good job beating up both Crown Bosses. You are rewarded with " + (instance.serverVars.instantBattleBonusDiamonds + instance.serverVars.instantBattleDiamonds) + " diamonds!";
                HUD.instance.narrator.PlayMessage(iMessage);
            }
            else if(Input.GetKeyDown("3"))
            {
                objectiveModel.CollectObjective(objectiveModel.objectiveA);
            }
            else if (Input.GetKeyDown("4"))
            {
                int bonus = 200;
                string bonusStr = Localization.GetLocalizedString(177) + Localization.GetLocalizedString(178);
                bonusStr = GHTool.ReplaceStringInString(bonusStr, "(number)", instance.serverVars.instantBattleDiamonds + "");
                bonusStr = GHTool.ReplaceStringInString(bonusStr, "(nouns)", Localization.GetDiamondString(10f));
                bonusStr = GHTool.ReplaceStringInString(bonusStr, "(time)", GHTool.ShowTimeSpanHoursMinutesAMPM(TimeSpan.FromHours(3)));
                Debug.Log("text:" + bonusStr);
            }
            else if(Input.GetKeyDown("5"))
            {
                Resources.UnloadUnusedAssets();
            }
            else if(Input.GetKeyDown("6"))
            {
                weaponModel.UpdateWeaponPartCountByOffset(WeaponPartID.Water, 1);
                weaponModel.UpdateWeaponPartCountByOffset(WeaponPartID.GunPowder, 1);
                weaponModel.UpdateWeaponPartCountByOffset(WeaponPartID.Silver, 1);
                weaponModel.UpdateWeaponPartCountByOffset(WeaponPartID.Gold, 1);
                weaponModel.UpdateWeaponPartCountByOffset(WeaponPartID.JoeBadge, 1);
                weaponModel.UpdateWeaponPartCountByOffset(WeaponPartID.Platinum, 1);
                weaponModel.UpdateWeaponPartCountByOffset(WeaponPartID.Wood, 1);
                weaponModel.UpdateWeaponPartCountByOffset(WeaponPartID.Earth, 1);
                weaponModel.UpdateWeaponPartCountByOffset(WeaponPartID.Fire, 1);
                weaponModel.UpdateWeaponPartCountByOffset(WeaponPartID.Glue, 1);
                weaponModel.UpdateWeaponPartCountByOffset(WeaponPartID.Grain, 1);

                // Water is raised a second time, so this key gives two Water parts and one of each
                // other listed part.
                weaponModel.UpdateWeaponPartCountByOffset(WeaponPartID.Water, 1);
            }
            else if(Input.GetKeyDown("7"))
            {
                BossScript currentBoss = PlayScene.instance.GetCurrentBoss();
                currentBoss.AddCrownToBoss(100f, 200f);
            }
            else if(Input.GetKeyDown("8"))
            {
                Debug.LogError(weaponModel.GetDiamondCostToSpeedUpAssemble(WeaponID.AK47));
            }
            else if(Input.GetKeyDown("9"))
            {
            }
            else if(Input.GetKeyDown("0"))
            {
                playerModel.AddCoins(30000, IncomeType.None);
                playerModel.AddDiamonds(30000, IncomeType.None);
            }
            else if (Input.GetKeyDown("a"))
            {
                PlayScene.instance.SelectStage(StageID.Secret);
            }
        }
        #endregion
    }
    /// <summary>
    /// Runs only when the player confirms the quit panel.
    /// </summary>
    private void ConfirmAndroidQuitAppYesHandler(PanelScript iPanelScript)
    {
        Application.Quit();
    }
    
    private void TestYesButtonHandler(PanelScript iPanelScript)
    {
        Debug.LogError("test yes in GM");
    }
    private void TestNoButtonHandler(PanelScript iPanelScript)
    {
        Debug.LogError("test no in GM");
    }
    #endregion

    #region On OnApplication Status
    /// <summary>
    /// Saves on quit as well as on pause, so a close without a pause still writes the save.
    /// </summary>
    private void OnApplicationQuit()
    {
        print("GH: application quitting!");
        SaveGame();
    }

    /// <summary>
    /// Unity passes true when the app goes to the background and false when it comes back.
    /// </summary>
    private void OnApplicationPause(bool iPause)
    {
        if(iPause == true)
        {
            OnEnterBackgroundAction();
        }
        else
        {
            OnEnterForegroundAction();
        }
    }
    /// <summary>
    /// Skipped until LoadGame has finished. Resetting the interval start means time spent in the
    /// background is not added to play time. The server connection is marked lost until the new
    /// sync succeeds.
    /// </summary>
    private void OnEnterForegroundAction()
    {
        if(isGameLoaded == true)
        {
            lastTimeElapsedUpdateTime = GetCurrentUTCDateTime();
            playerModel.SyncPlayerModel(false);
            NotificationModel.instance.GetUnreadNotifications();
            SetIsConnectedToGHServer(false);
            SyncServerTimeOffset();
        }
    }
    /// <summary>
    /// Saves first, then schedules notifications only if the player allows them.
    /// </summary>
    private void OnEnterBackgroundAction()
    {
        SaveGame();
        #region New Flag Buffs
        if(allowNotification)
        {
            SetNewLocalNotification();
        }
        #endregion
    }
    
    /// <summary>
    /// All pending local notifications are cancelled before rescheduling, so only those set by the
    /// instant battle model remain.
    /// </summary>
    private void SetNewLocalNotification()
    {
        GHTool.CancelAllLocalNotifications();

        #region SECRET KNOCK the only PushNotification
        instantBattleModel.SetLocalNotifications();
        #endregion
    }
    #endregion
    #region Gameplay
    /// <summary>
    /// Adds the time since the last update to the player's total and moves the interval start to
    /// now. For example, with the last update at 10:00:00 and now 10:05:00, five minutes are added,
    /// and a second call right after adds almost nothing. Both times use the same server-corrected
    /// clock.
    /// </summary>
    public TimeSpan UpdateAndGetTotalGameTime()
    {
        if(playerModel.playerInfo != null)
        {
            playerModel.playerInfo.IncrementTotalGameTime(GetCurrentUTCDateTime() - lastTimeElapsedUpdateTime);
            lastTimeElapsedUpdateTime = GetCurrentUTCDateTime();
        }
        
        return playerModel.playerInfo != null ? playerModel.playerInfo.totalGameTime : TimeSpan.Zero;
    }
    private void BossDeathHandler(bool iIsDramaticKill, WeaponID iWeaponID, BodyPart iBodyPart, bool iHadCrown)
    {
        sessionKillCount++;
    }

    private IEnumerator RewardPromotionSoon(DateTime iCurrentTime, DateTime iLastDay, int iCoins, int iDiamonds, int iHearts)
    {
        yield return new WaitForSeconds(1.0f);
    }
    #endregion
    
    #region Weapon, Sidearm, Utility Related Getters
    /// <summary>
    /// The weapon methods below only forward to weaponModel and add no checks of their own.
    /// </summary>
    public WeaponInfo[] GetWeaponList(WeaponCategory category)
    {
        return weaponModel.GetWeaponList(category);
    }
    
    public WeaponInfo GetWeaponInfo(WeaponID iWeaponID)
    {
        return weaponModel.GetWeaponInfo(iWeaponID);
    }

    public bool BuyCoinWeapon(WeaponID iWeaponID)
    {
        return weaponModel.BuyCoinWeapon(iWeaponID);
    }
    public bool UpgradeWeapon(WeaponID iWeaponID)
    {
        return weaponModel.UpgradeWeapon(iWeaponID);
    }
    public WeaponLevel GetWeaponLevel(WeaponID iWeaponID)
    {
        return weaponModel.GetWeaponLevel(iWeaponID);
    }
    public void REMOVE_LATER_SetWeaponLevel(WeaponID iWeaponID, WeaponLevel iWeaponLevel)
    {
        weaponModel.REMOVE_LATER_SetWeaponLevel(iWeaponID, iWeaponLevel);
    }
    
    public WeaponPartInfo GetWeaponPartInfo(WeaponPartID iWeaponPartID)
    {
        return weaponModel.GetWeaponPartInfo(iWeaponPartID);
    }
    public WeaponPartID GetWeaponPartID(WeaponID iWeaponID, int iWeaponPartIndex)
    {
        return weaponModel.GetWeaponPartID(iWeaponID, iWeaponPartIndex);
    }

    public bool CanAssembleWeapon(WeaponID iWeaponID)
    {
        return weaponModel.CanAssembleWeapon(iWeaponID);
    }
    public void AssembleWeapon(WeaponID iWeaponID)
    {
        weaponModel.AssembleWeapon(iWeaponID);
    }
    public void StartAssemblingOneWeapon(WeaponInfo iWeaponInfo, bool iResumeAssembling)
    {
        weaponModel.StartAssemblingOneWeapon(iWeaponInfo, iResumeAssembling);
    }
    public bool CollectWeapon(WeaponID iWeaponID)
    {
        return weaponModel.CollectWeapon(iWeaponID);
    }

    public void BuyWeaponPart(WeaponPartID iWeaponPartID)
    {
        weaponModel.BuyWeaponPart(iWeaponPartID);
    }
    public void SellWeaponPart(WeaponPartID iWeaponPartID)
    {
        weaponModel.SellWeaponPart(iWeaponPartID);
    }

    public float GetDiamondCostToSpeedUpAssemble(WeaponID iWeaponID)
    {
        return weaponModel.GetDiamondCostToSpeedUpAssemble(iWeaponID);
    }
    public void SpeedUpAssemblingWeapon(WeaponID iWeaponID)
    {
        weaponModel.SpeedUpAssemblingWeapon(iWeaponID);
    }
    #endregion

    #region Player Related Getters
    /// <summary>
    /// The currency, XP and heart methods below forward to playerModel unchanged.
    /// </summary>
    public bool HasEnoughCoins(float iCoins)
    {
        return playerModel.HasEnoughCoins(iCoins);
    }
    public void AddCoins(float iTotalCoins, IncomeType iIncomeType)
    {
        playerModel.AddCoins(iTotalCoins, iIncomeType);
    }
    public void SpendCoins(float iTotalCoins)
    {
        playerModel.SpendCoins(iTotalCoins);
    }
    public void AddCoins(float iTotalCoins, float iCoinsOnGround, IncomeType iIncomeType)
    {
        playerModel.AddCoins(iTotalCoins, iCoinsOnGround, iIncomeType);
    }
    public void AddCoinsViaWeapon(float iTotalCoins)
    {
        playerModel.AddCoinsViaWeapon(iTotalCoins);
    }
        
    public void SpendDiamonds(float iTotalDiamonds)
    {
        playerModel.SpendDiamonds(iTotalDiamonds);
    }
    public void AddDiamonds(float iTotalDiamonds, IncomeType iIncomeType)
    {
        playerModel.AddDiamonds(iTotalDiamonds, iIncomeType);
    }
    public void AddDiamonds(float iTotalDiamonds, float iDiamondsOnGround, IncomeType iIncomeType)
    {
        playerModel.AddDiamonds(iTotalDiamonds, iDiamondsOnGround, iIncomeType);
    }
    
    public void AddXP(float iAmount)
    {
        playerModel.AddXP(iAmount);
    }

    public void SpendHearts(int iAmount)
    {
        playerModel.SpendHearts(iAmount);
    }
    public void AddHearts(int iAmount, IncomeType iIncomeType)
    {
        playerModel.AddHearts(iAmount, iIncomeType);
    }
    #endregion
    
    #region StageModel
    public StageInfo GetStageInfo(StageID iStageID)
    {
        return stageModel.GetStageInfo(iStageID);
    }
    #endregion

    #region StageStruct
    public bool BuyStage(StageID iStageID)
    {
        return stageModel.BuyStage(iStageID);
    }
    public bool SpeedUpStage(StageID iStageID)
    {
        return stageModel.SpeedUpStage(iStageID);
    }
    #endregion
    
    #region Save/Load
    public void SaveGame()
    {
        saveModel.SaveToSaveFile();
    }
    /// <summary>
    /// isGameLoaded becomes true only after saveModel.LoadGame returns, so resume handling never
    /// runs on a half-loaded game.
    /// </summary>
    private void LoadGame()
    {
        saveModel.LoadGame();
        isGameLoaded = true;
    }
    #endregion

    private SaveFile GetLatestSaveFile()
    {
        return saveModel.GetLatestSaveFile();
    }
    /// <summary>
    /// Forwards to saveModel and returns its stats text.
    /// </summary>
    public string SaveAndPrintStats()
    {
        return saveModel.SaveAndPrintStats();
    }
    private void LoadDefaultLanguage()
    {
        saveModel.LoadDefaultLanguage();
    }
    #region Screen Settings
    public static bool IsIOS()
    {
        return false;
    }
    /// <summary>
    /// With a HUD present, the first camera must be 4:3 or narrower and deviceType must be iOS.
    /// Without a HUD only the camera named "0HUDCamera" is checked, with no device test. For
    /// example, a 1024x768 screen (aspect 1.333) passes and a 16:9 screen (1.778) fails.
    /// </summary>
    public static bool IsIPad()
    {
        if(HUD.instance != null)
        {
            return Camera.allCameras[0].aspect <= 1.3333334f && GameModel.deviceType == DeviceType.iOS;
        }
        else
        {
            return GameObject.Find("0HUDCamera").GetComponent<Camera>().aspect <= 1.3333334f;
        }
    }
    /// <summary>
    /// Depends only on the static deviceType, which starts as android.
    /// </summary>
    public static bool IsAndroid()
    {
        return (GameModel.deviceType == DeviceType.android);
    }
    #endregion
    #region Time
     /// <summary>
     /// Device UTC corrected by the offset measured against the server. It needs
     /// playerModel.playerInfo to exist, so it cannot be used before InitializePlayerModel.
     /// </summary>
     public DateTime GetCurrentUTCDateTime()
    {
        return DateTime.UtcNow + playerModel.playerInfo.deviceTimeOffset;
    }
    /// <summary>
    /// initialTimeOffset is read as hours and added to the corrected UTC time.
    /// </summary>
    public DateTime GetCurrentLocalDateTime()
    {
        return GetCurrentUTCDateTime() + TimeSpan.FromHours(playerModel.playerInfo.initialTimeOffset);
    }
    /// <summary>
    /// Returns zero only when playerModel itself is null, and does not check playerInfo.
    /// </summary>
    public TimeSpan GetDeviceTimeOffset()
    {
        if(playerModel == null)
        {
            return TimeSpan.Zero;
        }
        return playerModel.playerInfo.deviceTimeOffset;
    }
    /// <summary>
    /// Each call counts as one more attempt in the current round, and the start time is recorded
    /// for the latency measurement.
    /// </summary>
    public void SyncServerTimeOffset()
    {
        serverTimeRequestTime = DateTime.UtcNow;
        serverTimeRequestCount++;
        WebModel.instance.GetServerTime(SyncServerTimeOffsetSuccessfulHandler, SyncServerTimeOffsetFailedHandler);
    }

    /// <summary>
    /// Listeners hear only real changes; calling it twice with the same value notifies at most
    /// once.
    /// </summary>
    public void SetIsConnectedToGHServer(bool iIsConnected)
    {
        bool needNotify = false;
        if(isConnectedToGHServer != iIsConnected)
        {
            needNotify = true;
        }
        isConnectedToGHServer = iIsConnected;

        if(needNotify && gHConnectionStateChangedDelegate != null)
        {
            gHConnectionStateChangedDelegate(iIsConnected);
        }
    }
    /// <summary>
    /// An answer slower than MAX_SERVER_TIME_REQUEST_LATENCY seconds triggers a retry while the
    /// attempt count is still at most MAX_SERVER_TIME_REQUEST_COUNT. For example, with every reply
    /// taking 1.5 s, attempts 1 to 3 retry. Attempt 4 fails the count test, so its answer is
    /// accepted despite the delay.
    /// </summary>
    private void SyncServerTimeOffsetSuccessfulHandler(Dictionary<string, object> iResult, object iSenderID)
    {
        if(isTestMode)
        {
            Debug.Log("GetServerTimeOffsetSuccessfulHanlder:(" + iSenderID + ")" + Json.Serialize(iResult));
        }

        double latency = (DateTime.UtcNow - serverTimeRequestTime).TotalSeconds;

        if(latency > MAX_SERVER_TIME_REQUEST_LATENCY && serverTimeRequestCount <= MAX_SERVER_TIME_REQUEST_COUNT)
        {
            if(isTestMode)
            {
                Debug.Log("Getting server time delay is too long:" + latency);
            }
            SyncServerTimeOffset();
        }
        else
        {
            serverTimeRequestCount = 0;
            DateTime serverTime = GHTool.GetDateTimeFromDict("server_time", iResult);
            // Adds half the round trip, on the assumption that the server stamped its time halfway
            // through. For example, with 0.4 s latency, a server_time of 12:00:00.000 becomes
            // 12:00:00.200 before the offset to the device clock is taken.
            serverTime += TimeSpan.FromSeconds(latency / 2.0f);
            TimeSpan offsetTime = serverTime - DateTime.UtcNow;
            
            playerModel.playerInfo.UpdateDeviceTimeOffset(offsetTime);

            // Restarts the play-time interval under the new offset, so a jump in the offset is not
            // counted as elapsed time.
            lastTimeElapsedUpdateTime = instance.GetCurrentUTCDateTime();

            if(isTestMode)
            {
                Debug.Log("Got new time offset from server:" + offsetTime + ". Latency was:" + latency);
            }

            // Reached only when an answer is accepted, so a retry leaves the connection state as
            // it was.
            SetIsConnectedToGHServer(true);
        }
    }
    private void SyncServerTimeOffsetFailedHandler(string iErrorCode, string iErrorMessage, Dictionary<string, object> iResult, object iSenderID)
    {
        if(isTestMode)
        {
            Debug.Log("GetServerTimeOffsetFailedHanlder:(" + iErrorCode + ")" + iErrorMessage);
        }

        // A failure marks the connection lost, and the delegate fires only if the state was
        // connected.
        SetIsConnectedToGHServer(false);
    }

    /// <summary>
    /// Any reachability other than NotReachable, such as carrier data or a local network, counts as
    /// online. This does not show that the server itself answers.
    /// </summary>
    public bool HasInternet()
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            return false;
        }
        return true;
    }
    #endregion

    public static bool IsLowEndDevice()
    {
        return false;
    }

    private bool willUnloadUnusedAssetSoon = false;
    /// <summary>
    /// Calls are ignored while an unload is pending, and so are their durations. For example, calls
    /// with 2 and then 5 seconds close together give a single unload after 2 seconds.
    /// </summary>
    public void UnloadUnusedAssetSoon(float iDur)
    {
        if(willUnloadUnusedAssetSoon == false)
        {
            willUnloadUnusedAssetSoon = true;
            StartCoroutine(UnloadUnusedAssetSoonAction(iDur));
        }
    }
    private IEnumerator UnloadUnusedAssetSoonAction(float iDur)
    {
        yield return new WaitForSeconds(iDur);
        Resources.UnloadUnusedAssets();
        // Cleared after the unload, so the next call can schedule another.
        willUnloadUnusedAssetSoon = false;
    }
    /// <summary>
    /// Defaults are set first and then overridden from the save JSON. A null or empty string, or
    /// JSON that is not an object, keeps all defaults. The showLockedCustomizationPanel default
    /// here is true, which replaces the false from its field initializer.
    /// </summary>
    private void InitStaticVars(string iJSONString)
    {
        isMuteGame = false;
        theBossVoiceVolume = 1.0f;
        theBossTalkBubbleIsOn = true;
        theLanguage = Language.English;
        allowNotification = true;
        showLockedCustomizationPanel = true;
        if(iJSONString != null && iJSONString.Length > 0)
        {
            Dictionary<string, object> dict = Json.Deserialize(iJSONString) as Dictionary<string, object>;
            if(dict != null)
            {
                isMuteGame = GHTool.GetBoolFromDict("isMuteGame", dict);
                theBossVoiceVolume = GHTool.GetFloatFromDict("theBossVoiceVolume", dict);
                theBossTalkBubbleIsOn = GHTool.GetBoolFromDict("theBossTalkBubbleIsOn", dict);
                // The language is stored as its integer enum value, matching what GetJSONString
                // writes.
                theLanguage = (Language)GHTool.GetIntFromDict("theLanguage", dict);
                allowNotification = GHTool.GetBoolFromDict("allowNotification", dict);
                showLockedCustomizationPanel = GHTool.GetBoolFromDict("showLockedCustomizationPanel", dict);
            }
        }
    }

    /// <summary>
    /// Writes the same six keys InitStaticVars reads, so a saved string loads back into the same
    /// settings.
    /// </summary>
    public string GetJSONString()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["isMuteGame"] = isMuteGame;
        dict["theBossVoiceVolume"] = theBossVoiceVolume;
        dict["theBossTalkBubbleIsOn"] = theBossTalkBubbleIsOn;
        dict["theLanguage"] = (int)theLanguage;
        dict["allowNotification"] = allowNotification;
        dict["showLockedCustomizationPanel"] = showLockedCustomizationPanel;

        return Json.Serialize(dict);
    }

    /// <summary>
    /// Always notifies, even when the language is unchanged, so listeners can refresh their text on
    /// demand.
    /// </summary>
    public void ChangeLanguage(Language iLanguage)
    {
        print("----------- " + iLanguage.ToString().ToUpper() + "----------------");

        theLanguage = iLanguage;

        if(changedLanguageDelegate != null)
        {
            changedLanguageDelegate(theLanguage);
        }
    }
    #region Option Related
    /// <summary>
    /// Logs the state before and after the change, then passes the new state to SoundManager.
    /// </summary>
    public static void SetGameMuted(bool isMuted)
    {
        if(isMuteGame == true)
        {
            print("Current = Muted ");
        }
        else
        {
            print("Current = Unmuted ");
        }

        isMuteGame = isMuted;

        if(isMuteGame == true)
        {
            print("New Current = Muted ");
        }
        else
        {
            print("New Current = Unmuted ");
        }

        SoundManager.instance.SetSoundMute(isMuted);
    }

    /// <summary>
    /// Turning notifications off cancels everything already scheduled. Turning them on schedules
    /// nothing until the app next goes to the background.
    /// </summary>
    public static void SetAllowNotifications (bool iEnabled)
    {
        allowNotification = iEnabled;
        if(!allowNotification)
        {
            GHTool.CancelAllLocalNotifications();
        }
    }
    /// <summary>
    /// Values at or above 0.25 are stored as 0.25, and smaller values are kept. For example, 0.8
    /// becomes 0.25 and 0.1 stays 0.1.
    /// </summary>
    public static void SetBossVoiceVolume(float iVolume)
    {
        theBossVoiceVolume = iVolume;
        if (iVolume >= 0.25f)
        {
            theBossVoiceVolume = 0.25f;
        }
    }
    public static void SetBossTalkBubble(bool iIsOn)
    {
        theBossTalkBubbleIsOn = iIsOn;
    }
    #endregion

    /// <summary>
    /// Fills the ID arrays with every enum value, in ascending order of underlying value.
    /// Array.CopyTo throws an ArgumentException if an enum has more values than its GHConst count.
    /// With fewer values, the trailing slots keep the enum's zero value.
    /// </summary>
    private void InitEnumIDArrays()
    {
        Array weaponIDs = Enum.GetValues(typeof(WeaponID));
        Array weaponPartIDs = Enum.GetValues(typeof(WeaponPartID));
        Array stageIDs = Enum.GetValues(typeof(StageID));

        allWeaponIDs = new WeaponID[GHConst.WEAPON_ID_COUNT];
        allWeaponPartIDs = new WeaponPartID[GHConst.WEAPON_PART_ID_COUNT];
        allStageIDs = new StageID[GHConst.STAGE_ID_COUNT];

        weaponIDs.CopyTo(allWeaponIDs, 0);
        weaponPartIDs.CopyTo(allWeaponPartIDs, 0);
        stageIDs.CopyTo(allStageIDs, 0);
    }
}

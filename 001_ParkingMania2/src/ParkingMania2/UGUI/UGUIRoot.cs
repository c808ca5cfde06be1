/*
 * Acts as the persistent root of the game's UI: it holds the window and manager references, drives
 * the game state machine every frame and runs the startup sequence. Awake builds the finite state
 * machine and subscribes to game events and player/settings loading. Start then waits for a
 * player, checks connectivity, possibly reconciles the local save with a cloud save, and loads
 * localization and config data. It then starts the game and either downloads fresh config in the
 * background or loads local level logic. Windows are switched through a single private ShowWindow,
 * so only one window and its dialog layer are visible at a time.
 */
using GooglePlayGames;
using ParkingMania2.Economy;
using ParkingMania2.Economy.Award;
using ParkingMania2.Economy.Config;
using ParkingMania2.Economy.Core.Containers;
using ParkingMania2.Economy.Core.Fsm;
using ParkingMania2.Economy.Existing;
using ParkingMania2.Economy.Items;
using ParkingMania2.Economy.Missions;
using ParkingMania2.Economy.MVPFramework.View;
using ParkingMania2.Economy.Visualization;
using ParkingMania2.Economy.Visualization.Presenters.Dialogs;
using ParkingMania2.Economy.Visualization.Views;
using ParkingMania2.Economy.Visualization.Views.Dialogs;
using ParkingMania2.Economy.Visualization.Views.Windows;
using ParkingMania2.Engine;
using ParkingMania2.Events;
using ParkingMania2.Events.Events;
using ParkingMania2.GameEventSystem.Events;
using ParkingMania2.LocalizationSystem;
using ParkingMania2.Scripts.GameEventSystem.Events;
using ParkingMania2.Scripts.UGUI.Managers;
using ParkingMania2.Settings;
using ParkingMania2.UGUI.Managers;
using ParkingMania2.UGUI.Widgets;
using ParkingMania2.UGUI.Windows;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ParkingMania2.UGUI
{
	using GameEventSystem = ParkingMania2.Events.GameEventSystem;
	public class UGUIRoot : BaseWidget
	{
		/// <summary>
		/// Backing field for Instance; Awake sets it, OnDestroy clears it, and the getter falls
		/// back to a scene search while it is null.
		/// </summary>
		private static UGUIRoot _instance;

		/// <summary>
		/// Each serialized reference below is assigned in the Unity inspector; the null
		/// initialisers only stand until serialization fills them.
		/// </summary>
		[SerializeField]
		private TopPanelWidget				_topPanelWidget				= null;

		[SerializeField, Header("Windows")]
		private BaseWindowWidget			_logoMenu					= null;
		[SerializeField]
		private LoadingMenuWindow			_loadingMenuWindow			= null;
		[SerializeField]
		private CampaignMenuWindow			_campaignMenu				= null;
		[SerializeField]
		private GarageMenuWindow			_garageMenu					= null;
		[SerializeField]
		private CarsMenuWindow				_carsMenu					= null;
		[SerializeField]
		private SettingsMenuWindow			_settingsMenu				= null;
		[SerializeField]
		private PauseGameWindow				_pauseGame					= null;
		[SerializeField]
		private HUDGameWindow				_hudGame					= null;
		[SerializeField]
		private StoreMenuWindow				_storeMenu					= null;
		[SerializeField]
		private VisualCardsDebugWindow		_visiCardsDebugMenu			= null;
		[SerializeField]
		private BaseWindowWidget			_emptyGameMenu				= null;
		[SerializeField]
		private Text						_fpsTextLabel				= null;
		[SerializeField]
		private Text						_memoryTextLabel			= null;

		[SerializeField, Header("Managers")]
		private Canvas						_canvas						= null;
		[SerializeField]
		private CanvasScaler				_canvasScaler				= null;
		[SerializeField]
		private SpriteManager				_spriteManager				= null;
		[SerializeField]
		private LoadManager					_loadManager				= null;
		[SerializeField]
		private FadeManager					_fadeManager				= null;
		[SerializeField]
		private MessageManager				_messageManager				= null;
		[SerializeField]
		private DialogManager				_dialogManager				= null;

		/// <summary>
		/// Objects that Awake marks with DontDestroyOnLoad alongside this root so they persist
		/// across scene loads.
		/// </summary>
		[SerializeField, Header("Other")]
		private GameObject[]				_dontDestroyObjects			= null;

		/// <summary>
		/// The window ShowWindow last made visible, or null when none is shown; it is compared by
		/// reference to skip redundant switches.
		/// </summary>
		private AbstractWindow				_currentShownWindow			= null;

		/// <summary>
		/// The game state machine created in Awake; Update ticks it once per frame.
		/// </summary>
		private IFiniteStateMachine			_gameFsm					= null;

		/// <summary>
		/// Instance of the garage prefab, non-null only between CreateGarageScene and
		/// DestroyGarageScene.
		/// </summary>
		private GameObject					_garageScene				= null;

		/// <summary>
		/// Gate for the Start coroutine: set by AfterPlayerLoaded or directly when offline, and
		/// polled before the game is started.
		/// </summary>
		private bool						_loadedComplete				= false;

		/// <summary>
		/// Download progress in whole percent (0 to 100), published while UpdateConfigOnStart runs.
		/// </summary>
		public ReactiveProperty<int> DownloadingProgress = new ReactiveProperty<int>();

		/// <summary>
		/// Downloaders and subscriptions of the current config update; DisposeAll disposes and
		/// empties the list in one step.
		/// </summary>
		private List<IDisposable> _disposables = new List<IDisposable>();

		/// <summary>
		/// Returns the instance registered in Awake, or searches the loaded scenes once while it is
		/// null and caches the result.
		/// </summary>
		public static UGUIRoot Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance		= FindObjectOfType<UGUIRoot>();
				}
				return _instance;
			}
		}

		public AbstractWindow CurrentShownWindow {
			get {
				return _currentShownWindow;
			}
		}

		public Canvas Canvas {
			get {
				return _canvas;
			}
		}

		public CanvasScaler CanvasScaler {
			get {
				return _canvasScaler;
			}
		}

		public DialogManager DialogsManager {
			get {
				return _dialogManager;
			}
		}

		public SpriteManager SpriteManager {
			get {
				return _spriteManager;
			}
		}

		public LoadManager LoadManager {
			get {
				return _loadManager;
			}
		}

		public FadeManager FadeManager {
			get {
				return _fadeManager;
			}
		}

		public MessageManager MessageManager {
			get {
				return _messageManager;
			}
		}

		public HUDGameWindow HUDGameWindow {
			get {
				return _hudGame;
			}
		}

		public GarageMenuWindow GarageMenuWindow {
			get {
				return _garageMenu;
			}
		}

		public TopPanelWidget TopPanelWidget {
			get {
				return _topPanelWidget;
			}
		}

		public GameObject GarageScene {
			get {
				return _garageScene;
			}
		}

		// Called on object loading, before start.
		protected override void Awake()
		{
			// Base Awake runs first so the widget setup is complete before this root registers
			// itself.
			base.Awake();

			// Registers the singleton before anything below can reach Instance, so the lazy scene
			// search is not needed on this path.
			_instance = this;

			//For settings localPlayer in SocialPlatform
			PlayGamesPlatform.Activate();

			// The root and every object in _dontDestroyObjects survive scene changes, which is why
			// event handlers are only removed in OnDestroy.
			DontDestroyOnLoad(_instance);
			foreach(var o in _dontDestroyObjects)
			{
				DontDestroyOnLoad(o);
			}

			// Scales the drag threshold once for screen density; see SetDragThresholdOnce.
			SetDragThresholdOnce();

			// Hooks the queue so reset, tutorial-reset and quit events are handled here as soon as
			// they are queued.
			GameEventSystem.Instance.EventQueue.GameEventAdded		+= OnGameEventAdded;

			PlayerManager.SettingsLoaded							+= OnSettingsLoaded;
			PlayerManager.PlayerLoaded								+= OnPlayerLoaded;
			PlayerManager.PlayerBeforeUnloaded						+= OnPlayerBeforeUnloaded;

			// The state machine must exist before GameInfo is initialised with its state info and
			// before its current state is activated.
			_gameFsm = FsmHelper.CreateParkingManiaFsm();
            
            GameInfo.Initialize(FsmHelper.FsmInfo);
            GameEventSystem gameEventSystem								    = GameEventSystem.Instance;

            WorldContainer worldContainer									= WorldContainer.Instance;
		    // Activates the initial state by hand, since Update only ticks the machine from the
		    // next frame on.
		    _gameFsm.CurrentState.Activate();
        }

		// Use this for initialization
		protected IEnumerator Start()
		{		
		    // Keeps the screen on for the whole session.
		    Screen.sleepTimeout                                                 = SleepTimeout.NeverSleep;
		    // Settings load before the player wait loop, so OnSettingsLoaded can apply graphics
		    // and shader options early.
		    WorldContainer.LoadSettings();

		    // Polls every 10 real seconds until a player exists, logging version, platform,
		    // resolution and the user or device id each pass.
		    while (PlayerManager.Instance == null || PlayerManager.Instance.Player == null)
		    {
                // Placeholders are reordered: the id plus a line break comes last, after version,
                // platform and resolution.
                var fullVersionString                                           = string.Format("{1} {2} {3} {0}", 
                    (Social.localUser.authenticated ? Social.localUser.id : SystemInfo.deviceUniqueIdentifier) + Environment.NewLine,
                    SettingsWindowView.GetVersion(),
                    SettingsWindowView.GetPlatform(),
                    SettingsWindowView.GetResolution());

                TorralioLogger.Log(fullVersionString);

		        // Real seconds are used so the wait does not depend on Time.timeScale.
		        yield return HelperFunctions.WaitForRealSeconds(10);
		    }

            // Purchases and the compare-save entity are set up only once a player exists, because
            // the entity stores metadata built from that player.
            Engine.IAP.IAPManager.Instance.Initialize();
            var entity                                                          = new CompareSaveEntity();
            entity.Register(EntityContainer.Instance);
            entity.Initialize();
            entity.LocalPlayerMetaInfo                                          = PlayerMetaInfo.BuildMetaInfo(PlayerManager.Instance.Player);

            // Shows the compare-save dialog in its loading state while the cloud check runs.
            GameEventSystem.Instance.AddEvent(new ShowCompareSaveDialogControlEvent(CompareSaveDialogViewState.LoadSave, entity));

            // A HEAD request to the primary config address with a 5 second timeout serves as the
            // connectivity test.
            var pingObservable                                                  = ObservableWWWHead.Head(ConfigManager.DEFAULT_PRIMARY_CONFIG_LINK)
                                                                               .Timeout(TimeSpan.FromSeconds(5), Scheduler.MainThreadDateTimeUtc);
            // Only a successful response sets the connection flag; a timeout or error is logged
            // and the flag keeps its previous value.
            yield return pingObservable.StartAsCoroutine(headers =>
            {
                AmazonMobileAnalytics.Instance.HasInternetConnection = true;
            }, TorralioLogger.Exception);

            // Online, the cloud loader later calls AfterPlayerLoaded; offline, the gate opens at
            // once.
            if (AmazonMobileAnalytics.Instance.HasInternetConnection)
            {
                LoadPlayerFromCloud(entity);
            }
            else
            {
                TorralioLogger.Log("Has internet connection changed to " + AmazonMobileAnalytics.Instance.HasInternetConnection);
                _loadedComplete = true;
            }
                

		    // The default localization delta, the config and the primary config are each read in
		    // turn, with modify date first and data second, and each step is awaited before the
		    // next.
		    var getDeltaLanguagesModifyDateRoutine                              = LocalizationSystem.Localization.DeltaLanguagesDefaultContainer.GetModifyDateAsync()
        		                                                               .ToAwaitableEnumerator();
            yield return getDeltaLanguagesModifyDateRoutine;

		    var loadDeltaLanguagesRoutine                                       = LocalizationSystem.Localization.DeltaLanguagesDefaultContainer.GetDataAsync()
                                                                               .ToAwaitableEnumerator();
            yield return loadDeltaLanguagesRoutine;

            var getConfigModifyDateRoutine                                      = ConfigManager.ConfigDefaultContainer.GetModifyDateAsync()
                                                                               .ToAwaitableEnumerator();
            yield return getConfigModifyDateRoutine;

            var loadConfigRoutine                                               = ConfigManager.ConfigDefaultContainer.GetDataAsync()
                                                                               .ToAwaitableEnumerator();
            yield return loadConfigRoutine;

            var getPrimaryConfigModifyDateRoutine                               = ConfigManager.PrimaryDefaultConfigContainer.GetModifyDateAsync()
                                                                               .ToAwaitableEnumerator();
            yield return getPrimaryConfigModifyDateRoutine;

            var loadPrimaryConfigRoutine                                        = ConfigManager.PrimaryDefaultConfigContainer.GetDataAsync()
                                                                               .ToAwaitableEnumerator();
            yield return loadPrimaryConfigRoutine;

            // Polls three times a second until the cloud load has ended with AfterPlayerLoaded.
            while (!_loadedComplete)
            {
                yield return HelperFunctions.WaitForRealSeconds(0.333f);
            }

		    // Closes the compare-save dialog if it is still open on the logo menu once loading has
		    // finished.
		    if (FsmHelper.FsmInfo.CompareSaveDialogStateLogoMenu.IsActive)
		    {
                GameEventSystem.Instance.AddEvent(new CloseDialogControlEvent(DialogType.CompareSave));
            }

            // The FPS counter only runs in debug mode; it needs both text labels assigned.
            if (HelperFunctions.IsDebugMode)
			    StartCoroutine(FPS());

            // A session number of zero means the player is starting the first session, which takes
            // the new-game path.
            StartGame(PlayerManager.Instance.Player.SessionNumber == 0);

            // For a returning player, waits frame by frame until the menu state is active before
            // touching config.
            while (!FsmHelper.FsmInfo.MenuState.IsActive && PlayerManager.Instance.Player.SessionNumber > 0)
                yield return new WaitForEndOfFrame();

            // Background config download only happens for returning players, online, with the
            // setting enabled; every other case loads local level logic and reports config as
            // loaded.
            if (AmazonMobileAnalytics.Instance.HasInternetConnection && PlayerManager.Settings.LoadConfigOnStart &&
				PlayerManager.Instance.Player.SessionNumber > 0)
            {
                UpdateConfigOnStart();
            }
            else
            {
                GameEngine.Instance.LoadLocalLevelLogic();
                _fadeManager.ConfigLoaded = ConfigStatus.Success;
            }
        }

        /// <summary>
        /// Opens the _loadedComplete gate for Start; every branch of the cloud load ends here,
        /// directly or through ShowCompareSaveDialog.
        /// </summary>
        public void AfterPlayerLoaded()
        {
            _loadedComplete = true;
        }

        /// <summary>
        /// Starts either a fresh game or the free ride flow by queuing the matching event.
        /// </summary>
        public void StartGame(bool isNew)
        {
            var player = PlayerManager.Instance.Player;

            // A new game forces the menu and garage states and selects the first startable mission
            // before queuing the start event.
            if (isNew)
            {
                FsmHelper.FsmInfo.MainFsm.SetCurrentState(FsmHelper.FsmInfo.MenuState);
                FsmHelper.FsmInfo.WindowFsm.SetCurrentState(FsmHelper.FsmInfo.GarageWindowState);
                // First throws if no campaign mission can start, and the pack lookup throws if no
                // pack contains the chosen mission.
                var mission = player.Campaign.Missions.First(m => m.CanStart().IsOk());
                player.City.SetSelectedMissionPack(player.City.GetMissionPacks().First(p => p.Missions.Contains(mission)));
                FsmHelper.FsmInfo.SelectedMissionState.Mission = mission;
                GameEventSystem.Instance.AddEvent(new StartGameControlEvent());
            }
            else
            {
                // A returning player is sent into free ride through the same event a button click
                // would queue.
                GameEventSystem.Instance.AddEvent(new FreerideButtonClickEvent());
            }
        }

		// Called whene this object destroying.
		protected override void OnDestroy()
		{
			// Every handler Awake or OnSettingsLoaded attached is detached here, since the root
			// and the settings outlive individual scenes.
			GameEventSystem.Instance.EventQueue.GameEventAdded	-= OnGameEventAdded;

			PlayerManager.SettingsLoaded						-= OnSettingsLoaded;
			PlayerManager.PlayerLoaded							-= OnPlayerLoaded;
			PlayerManager.PlayerBeforeUnloaded					-= OnPlayerBeforeUnloaded;

			// Shader and quality handlers are removed from whichever settings are current at
			// destroy time.
			GameSettings gameSettings = PlayerManager.Settings;
			if(gameSettings != null)
			{
				gameSettings.ShaderSettings.VehicleReflectionChanged	-= OnVehicleReflectionChanged;
				gameSettings.ShaderSettings.VehicleMasksChanged			-= OnVehicleMasksChanged;
				gameSettings.ShaderSettings.VehicleNormalMapChanged		-= OnVehicleNormalMapChanged;
				gameSettings.ShaderSettings.VehicleGradientChanged		-= OnVehicleGradientChanged;
				gameSettings.GraphicsQualityChanged						-= OnQualitySettingsChanged;
			}

			// Clearing the field lets the Instance getter search again if another root appears
			// later.
			_instance													= null;
			base.OnDestroy();
		}

		/// <summary>
		/// Ticks the state machine, handles debug hotkeys and routes the Escape key to the topmost
		/// active back-button handler.
		/// </summary>
		private void Update()
		{
			_gameFsm.Update();

			// Debug hotkeys: Left Alt with C logs canvases by render order, and with other keys
			// grants experience, money or test suitcase awards.
			if (HelperFunctions.IsDebugMode)
			{
				if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.C))
				{
					foreach (var c in GetComponentsInChildren<Canvas>(true).OrderBy(c => c.renderOrder))
					{
						Debug.LogFormat("{0} {1}", c.name, c.renderOrder);
					}
				}

				if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.E))
				{
					PlayerManager.Instance.Player.Inventory.Add(ItemType.Experience, 5000);
				}
                if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.KeypadPlus))
                {
                    // Grants 1,000,000,000 money as a long.
                    PlayerManager.Instance.Player.Inventory.Add(ItemType.Money, 1000000000L);
                }
                if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Alpha1))
                {
                    var a = new SuitcaseAward(SuitcaseType.DailyMission, VehicleKind.Universal, 0);
                    a.ApplyAward();
                }
                if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Alpha2))
                {
                    var a = new SuitcaseAward(SuitcaseType.PlayerLevelUp, VehicleKind.Universal, 0);
                    a.ApplyAward();
                }
                if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Alpha3))
                {
                    var a = new SuitcaseAward(SuitcaseType.CampaignMission, VehicleKind.Universal, 0);
                    a.ApplyAward();
                }
                if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Alpha4))
                {
                    var a = new SuitcaseAward(SuitcaseType.FreerideMission, VehicleKind.Universal, 0);
                    a.ApplyAward();
                }
                if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Alpha5))
                {
                    var a = new StoreSuitcasePurchaseAward(AwardType.MissionPackAward, MissionPack.DefaultFreerideStoreSuitcaseAwardId);
                    PlayerManager.Instance.Player.AddAward(a);
                }
                if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.Alpha6))
                {
                    var a = new SuitcaseAward(SuitcaseType.WheelOfFortune, VehicleKind.Universal, 0);
                    a.ApplyAward();
                }
            }

			// On Android the back button arrives as the Escape key.
			if(Input.GetKeyDown(KeyCode.Escape))
			{
			    // Hierarchy order is reversed so components later in the hierarchy are asked
			    // first; only the first active and enabled one handles the press, then Update
			    // returns.
			    var openedDialogs                                               = GetComponentsInChildren<IAndroidBackButtonProcessView>().Reverse();
                foreach(var childAndroidBackButtonProcess in openedDialogs)
                {
                    if (childAndroidBackButtonProcess.ToAbstractView().isActiveAndEnabled)
                    {
                        childAndroidBackButtonProcess.OnAndroidBackButtonClick();
                        return;
                    }
                }
			}
		}

		/// <summary>
		/// Loads the garage prefab from Resources at the default garage camera position; repeated
		/// calls reuse the existing instance.
		/// </summary>
		public void CreateGarageScene()
		{
			if(_garageScene == null)
			{
				_garageScene	= Instantiate(Resources.Load("Prefabs/Garage"),
									CameraGarage.DefaultGaragePosition, Quaternion.identity) as GameObject;
			}
		}

		/// <summary>
		/// Does nothing when no garage exists; otherwise it moves vehicles out before destroying
		/// it.
		/// </summary>
		public void DestroyGarageScene()
		{
			if(_garageScene != null)
			{
				// Inactive vehicles are included, so none are destroyed along with the garage.
				Vehicles.Vehicle[] vehicles = _garageScene.GetComponentsInChildren<Vehicles.Vehicle>(true);
				foreach(Vehicles.Vehicle v in vehicles)
				{
					// Reparenting to the world container with worldPositionStays true keeps each
					// vehicle's world position.
					v.transform.SetParent(WorldContainer.Instance.transform, true);
				}

				Destroy(_garageScene);
				_garageScene	= null;
			}
		}

		/// <summary>
		/// Maps each of the 11 WindowType values to its serialized window; anything else yields
		/// null, which ShowWindow treats as closing the current window.
		/// </summary>
		public AbstractWindow GetWindowByType(WindowType windowType)
		{
			switch(windowType)
			{
			case WindowType.LogoMenu:
				return _logoMenu;
			case WindowType.CampaignMenu:
				return _campaignMenu;
			case WindowType.GarageMenu:
				return _garageMenu;
			case WindowType.CarsMenu:
				return _carsMenu;
			case WindowType.SettingsMenu:
				return _settingsMenu;
			case WindowType.PauseMenu:
				return _pauseGame;
			case WindowType.LoadingMenu:
				return _loadingMenuWindow;
			case WindowType.HudMenu:
				return _hudGame;
			case WindowType.StoreMenu:
				return _storeMenu;
			case WindowType.VisualCardsDebugMenu:
				return _visiCardsDebugMenu;
			case WindowType.EmptyGameMenu:
				return _emptyGameMenu;
			default:
				return null;
			}
		}

		public void SetTopPanelWidgetVisible(bool visible)
		{
			_topPanelWidget.SetVisible(visible);
		}

		/// <summary>
		/// Passing null hides the current window and its dialog layer without showing another.
		/// </summary>
		public void CloseWindow()
		{
			ShowWindow(null);
		}

		public void ShowLogoMenu()
		{
			ShowWindow(_logoMenu);
		}

		public void ShowLoadingMenu()
		{
			ShowWindow(_loadingMenuWindow);
		}

		public void ShowCampaignMenu()
		{
			ShowWindow(_campaignMenu);
		}

		public void ShowGarage()
		{
			ShowWindow(_garageMenu);
		}

		public void ShowCars()
		{
			ShowWindow(_carsMenu);
		}

		public void ShowSettings()
		{
			ShowWindow(_settingsMenu);
		}

		public void ShowPauseGameWindow()
		{
			ShowWindow(_pauseGame);
		}

		public void ShowHUD()
		{
			ShowWindow(_hudGame);
		}

		/// <summary>
		/// Public entry point by enum; it resolves through GetWindowByType, so an unmapped value
		/// closes the current window.
		/// </summary>
		public void ShowWindow(WindowType windowType)
		{
			ShowWindow(GetWindowByType(windowType));
		}

	    /// <summary>
	    /// Downloads the remote config and language delta in the background, applies them, reports
	    /// progress and status through the fade manager, then fetches the primary config.
	    /// </summary>
	    private void UpdateConfigOnStart()
	    {
            // The fade manager is told a download is running; success, failure or timeout later
            // overwrite this status.
            _fadeManager.ConfigLoaded                                           = ConfigStatus.Updating;

            var remoteDeltaLocalizationContainer                                = new RemoteDeltaLocalizationContainer(ConfigManager.DELTA_TRANSLATION_LINK, true);
            var configRemoteDataContainer                                       = new RemoteJsonDataContainer<Economy.Config.Config>(ConfigManager.GetConfigLink());
            var primaryConfigRemoteDataContainer                                = new RemoteJsonDataContainer<Economy.Config.Config>(ConfigManager.DEFAULT_PRIMARY_CONFIG_LINK);
            
            // Each downloader pairs a local container with a remote one; the optional callback
            // decides whether the downloaded data is accepted.
            var primaryConfigDownloader                                         = new DataDownloader<Economy.Config.Config>(ConfigManager.PrimaryConfigContainer, primaryConfigRemoteDataContainer);
            // The language callback applies the remote delta to the active localization and always
            // accepts it.
            var delteLanguageDownloader                                         = new DataDownloader<Dictionary<LanguageCode, Language>>(LocalizationSystem.Localization.DeltaLanguagesContainer, remoteDeltaLocalizationContainer, downloader =>
            {
                Localization.Instance.ApplyDelta(downloader.RemoteContainer.Data);
                return true;
            });
            // The config callback rejects a null config; an exception while applying it clears the
            // last good config, destroys the player manager, logs the error and rejects the
            // download.
            var configDownloader                                                = new DataDownloader<Economy.Config.Config>(ConfigManager.ConfigContainer, configRemoteDataContainer, downloader =>
            {
                var config = downloader.RemoteContainer.Data;
                if (config != null)
                {
                    try
                    {
                        ConfigHelper.Apply(config);
                        TorralioLogger.Log("New config applied");
                        return true;
                    }
                    catch (Exception e)
                    {
                        ConfigHelper.LastSuccessConfig = null;
                        PlayerManager.Destroy();
                        TorralioLogger.Exception(e);
                    }
                }
                return false;
            });

            // Both downloaders are disposable and are released by DisposeAll with the
            // subscriptions below.
            _disposables.Add(delteLanguageDownloader);
            _disposables.Add(configDownloader);

            //save config (for next run) in case of success
            configDownloader.State.Where(t => t == DownloaderState.SuccessfullyDownloaded).ObserveOnMainThread().Subscribe(t =>
            {
                ConfigManager.ConfigContainer.Save();
            }, TorralioLogger.Exception).AddTo(_disposables);
            //save language (for next run) in case of success
            delteLanguageDownloader.State.Where(t => t == DownloaderState.SuccessfullyDownloaded).ObserveOnMainThread().Subscribe(t =>
            {
                LocalizationSystem.Localization.DeltaLanguagesContainer.Save();
            }, TorralioLogger.Exception).AddTo(_disposables);

            //combine both downloaders progress
            var configProgress                                                  = new ScheduledNotifier<float>();
            // Each notifier receives one downloader's progress as a fraction from 0 to 1.
            var languageProgress                                                = new ScheduledNotifier<float>();
            // Averages both fractions once each has reported at least once: config 0.6 and
            // language 0.2 give 0.4, published as 40 percent.
            var combinedDownloadProgress                                        = configProgress.CombineLatest(languageProgress, (cp,lp)=> (cp+lp)/ 2f);

            //unfortunately - the LanguageContainer request is blocking the main Unity thread
            //therefore - coroutine can not work and web container will not finish its request
            // so - we need to set the game "ready to use" after local configs are loaded
            //and update language text after that
            var configsToWatch                                                  = new List<IObservable<DownloaderState>>
            {
                configDownloader.State,
                delteLanguageDownloader.State
            };
            // Local level logic is loaded before the downloads start, so the game is usable
            // whatever the downloads do.
            GameEngine.Instance.LoadLocalLevelLogic();

            //start downloaders and save progress
            configDownloader.Update(configProgress);
            // Progress is pushed through the notifiers; the combined stream drops repeated
            // percentages, and if no new value comes within 10 seconds the timeout fires.
            delteLanguageDownloader.Update(languageProgress);
            //update progress bar
            combinedDownloadProgress
                .Select(p => (int) Math.Round(p*100))
                .DistinctUntilChanged()
                .Timeout(TimeSpan.FromSeconds(10), Scheduler.MainThreadDateTimeUtc)
                .ObserveOnMainThread()
                .Subscribe(p => DownloadingProgress.Value = p, ex =>
                {
                    // A timeout reports failure and releases all downloaders and subscriptions.
                    TorralioLogger.Log("Downloading interrupted on timeout with progress " + DownloadingProgress.Value);
                    _fadeManager.ConfigLoaded = ConfigStatus.Fail;
                    DisposeAll();
                })
                .AddTo(_disposables);

            //when both downloaded
            configsToWatch
                .CombineLatest()
                .Where(t => t.All(DownloadUtils.IsSuccessed))
                .ObserveOnMainThread()
                .Subscribe(t =>
                {
                    // Runs only after both state streams have emitted and all states are
                    // successful; the primary config is then downloaded with no progress
                    // reporting.
                    _fadeManager.ConfigLoaded = ConfigStatus.Success;                   
                    DisposeAll();
                    // This subscription and the primary downloader are not put in _disposables, so
                    // DisposeAll does not stop them.
                    primaryConfigDownloader.State.Where(s => s == DownloaderState.SuccessfullyDownloaded).ObserveOnMainThread()
                        .Subscribe(s => ConfigManager.PrimaryConfigContainer.Save());
                    primaryConfigDownloader.Update(null);
                }, exception =>
                {
                    _fadeManager.ConfigLoaded = ConfigStatus.Fail;
                    DisposeAll();
                }).AddTo(_disposables);

            // Any failed state, or an error in either state stream, ends the update as failed.
            configsToWatch
                .CombineLatest()
                .Where(t => t.Any(DownloadUtils.IsFailed))
                .ObserveOnMainThread()
                .Subscribe(t =>
                {
                    _fadeManager.ConfigLoaded = ConfigStatus.Fail;
                    DisposeAll();
                }, exception =>
                {
                    _fadeManager.ConfigLoaded = ConfigStatus.Fail;
                    DisposeAll();
                }).AddTo(_disposables);
        }

	    /// <summary>
	    /// Disposes every tracked downloader and subscription, empties the list, and makes sure
	    /// level logic is loaded if nothing set it.
	    /// </summary>
	    private void DisposeAll()
	    {
	        // Running ForEach before Clear disposes each item exactly once, even when called from
	        // inside one of the subscriptions.
	        _disposables.ForEach(d => d.Dispose());
            _disposables.Clear();

            if (GameEngine.Instance.LevelLogic == null)
                GameEngine.Instance.LoadLocalLevelLogic();
	    }

        /// <summary>
        /// True when the save key exists in PlayerPrefs but holds an empty or null string; a
        /// missing key gives false.
        /// </summary>
        private bool IgnoreLoadFromCloud
	    {
	        get { return PlayerPrefs.HasKey("SavePlayer") && String.IsNullOrEmpty(PlayerPrefs.GetString("SavePlayer", String.Empty)); }
	    }

	    /// <summary>
	    /// Fetches the cloud save and either keeps the local player, applies the cloud save, or
	    /// asks the player to choose through the compare-save dialog.
	    /// </summary>
	    private void LoadPlayerFromCloud(CompareSaveEntity compareSaveEntity)
	    {
            // When the cloud load is skipped, the startup gate opens at once.
            if (IgnoreLoadFromCloud)
            {
                TorralioLogger.Log("ignore load from cloud");
                AfterPlayerLoaded();
            }
            else
            {
                TorralioLogger.Log("start load from cloud");   
                // Takes the first non-null result; no result within 15 seconds becomes an error
                // handled by the error callback below.
                var loadAwsRequest                                              = AmazonMobileAnalytics.Instance.AuthenticateAndLoad()
                                                                               .Timeout(TimeSpan.FromSeconds(15), Scheduler.MainThreadRenderedFrameTimeBased)
                                                                               .First(t => t != null);

                loadAwsRequest
                    .ObserveOnMainThread()
                    .Subscribe(result =>
                    {
                        // A first-session local player, a session number of zero, is replaced by
                        // any cloud save without asking.
                        switch (result.LoadResult)
                        {
                            case CloudLoadResult.NotAuthenticated:
                                TorralioLogger.Log("Load cloud player on start: player is not authenticated");
                                AfterPlayerLoaded();
                                break;
                            // On Success, a returning player with a different user id is asked to
                            // choose; the same id keeps the local save silently.
                            case CloudLoadResult.Success:
                                if (PlayerManager.Instance.Player.SessionNumber == 0)
                                {
                                    TorralioLogger.Log("Load cloud player on start: success. Local player in first session");
                                    var applyResult = AmazonMobileAnalytics.Instance.ApplySave(result.Data.RawSaveData);
                                    if(applyResult != CloudLoadResult.Success)
                                        GameEventSystem.Instance.AddEvent(new WarningMessageEvent(CompareSaveKeyBuilder.BuildDescriptionKey(applyResult)));
                                    AfterPlayerLoaded();
                                }
                                else if (!PlayerManager.Instance.Player.UserId.Equals(result.Data.MetaInfo.PlayerUniqueId))
                                {
                                    // The dialog path defers AfterPlayerLoaded until the dialog
                                    // has closed.
                                    TorralioLogger.Log("Load cloud player on start: success. Different players " + PlayerManager.Instance.Player.UserId + " " + result.Data.MetaInfo.PlayerUniqueId);
                                    compareSaveEntity.RemotePlayerInfo = result;
                                    ShowCompareSaveDialog(compareSaveEntity);
                                }
                                else
                                {
                                    TorralioLogger.Log("Load cloud player on start: success, the same player. Silence load of local player.");
                                    AfterPlayerLoaded();
                                }
                                    
                                break;
                            // A save from another device is applied silently in the first session;
                            // otherwise the player chooses between saves.
                            case CloudLoadResult.AnotherDevice:
                                if (PlayerManager.Instance.Player.SessionNumber == 0)
                                {
                                    TorralioLogger.Log("Load cloud player on start: success. Local player in first session");
                                    var applyResult = AmazonMobileAnalytics.Instance.ApplySave(result.Data.RawSaveData);
                                    if (applyResult != CloudLoadResult.Success)
                                        GameEventSystem.Instance.AddEvent(new WarningMessageEvent(CompareSaveKeyBuilder.BuildDescriptionKey(applyResult)));
                                    AfterPlayerLoaded();
                                }
                                else
                                {
                                    TorralioLogger.Log("Load cloud player on start: " + result.LoadResult);
                                    compareSaveEntity.RemotePlayerInfo = result;
                                    ShowCompareSaveDialog(compareSaveEntity);
                                }
                                break;
                            // A cloud save with a higher save version is not applied; cloud saving
                            // is turned off for the session and a warning is shown.
                            case CloudLoadResult.HigherSaveVersion:
                                TorralioLogger.Log("Load cloud player on start: " + result.LoadResult);
                                AmazonMobileAnalytics.Instance.SaveToCloud = false;
                                GameEventSystem.Instance.AddEvent(new WarningMessageEvent(CompareSaveKeyBuilder.BuildDescriptionKey(result.LoadResult)));
                                AfterPlayerLoaded();
                                break;
                            // When no data could be loaded, cloud saving is also turned off so the
                            // local save does not overwrite the cloud copy.
                            case CloudLoadResult.DataNotLoaded:
                                TorralioLogger.Log("Load cloud player on start: no internet connection");
                                AmazonMobileAnalytics.Instance.SaveToCloud = false;
                                GameEventSystem.Instance.AddEvent(new WarningMessageEvent(CompareSaveKeyBuilder.BuildDescriptionKey(result.LoadResult)));
                                AfterPlayerLoaded();
                                break;
                            default:
                                TorralioLogger.Log("Load cloud player on start: this reason is not processed. " + result.LoadResult);
                                AfterPlayerLoaded();
                                break;
                        }
                    }, ex =>
                    {
                        // Errors and timeouts disable cloud saving and still open the startup
                        // gate.
                        TorralioLogger.Exception("Load player on start: completed with exeption", ex);
                        AmazonMobileAnalytics.Instance.SaveToCloud = false;
                        AfterPlayerLoaded();
                    });

            }
	    }

		/// <summary>
		/// Queues the compare-save dialog in its choose state and calls AfterPlayerLoaded once the
		/// logo-menu dialog state ends.
		/// </summary>
		protected void ShowCompareSaveDialog(CompareSaveEntity compareSaveEntity)
		{
		    GameEventSystem.Instance.AddEvent(new ShowCompareSaveDialogControlEvent(CompareSaveDialogViewState.ChooseSave, compareSaveEntity));

            // The state is checked right after queuing; if it is not active at that moment, the
            // gate opens immediately.
            if (FsmHelper.FsmInfo.CompareSaveDialogStateLogoMenu.IsActive)
            {
                // Polls every frame until the state is no longer active; completion of TakeWhile
                // triggers AfterPlayerLoaded.
                Observable.EveryUpdate()
                    .TakeWhile(t => FsmHelper.FsmInfo.CompareSaveDialogStateLogoMenu.IsActive)
                    .ObserveOnMainThread()
					.Subscribe(t => { }, ex => { }, AfterPlayerLoaded);
            }
            else
            {
                AfterPlayerLoaded();
            }
		}

		/// <summary>
		/// Scales the event system's drag threshold by screen density on devices, leaving the
		/// editor value alone.
		/// </summary>
		private void SetDragThresholdOnce()
		{
			// only in device build
			if(!Application.isEditor)
			{
				// For example, a 320 dpi device against a 160 dpi editor gives a scale of 2,
				// turning a 5 pixel threshold into 10; the result is rounded up.
				float scale						= DpiManager.Instance.CurrentDpi / DpiManager.Instance.EditorDpi;
				EventSystem es					= EventSystem.current;
				es.pixelDragThreshold			= Mathf.CeilToInt(es.pixelDragThreshold * scale);
			}
		}

		/// <summary>
		/// Hides the old window, shows the new one, swaps dialog layers when they differ, and
		/// records the new window as current.
		/// </summary>
		private void ShowWindow(AbstractWindow window)
		{
			AbstractWindow oldWindow			= _currentShownWindow;
			AbstractWindow newWindow			= window;

			// Reselecting the current window, or null when none is shown, changes nothing.
			if(oldWindow == newWindow)
			{
				return;
			}

			if(oldWindow != null)
			{
				oldWindow.SetVisible(false);
			}

			if(newWindow != null)
			{
				newWindow.SetVisible(true);
			}

			// Either window may be null; a missing window counts as having no dialog manager.
			DialogWindow oldDialogManager		= (oldWindow != null) ? oldWindow.WindowDialogManager : null;
			DialogWindow newDialogManager		= (newWindow != null) ? newWindow.WindowDialogManager : null;

			// Windows that share one dialog manager leave it untouched, so an open dialog stays
			// visible across that switch.
			if(oldDialogManager != newDialogManager)
			{
				if(oldDialogManager != null)
				{
					oldDialogManager.HideDialog();
				}
				if(newDialogManager != null)
				{
					newDialogManager.ShowDialog();
				}
			}

			// Stored last, after the visibility changes.
			_currentShownWindow = newWindow;
		}

		/// <summary>
		/// Wipes all local progress and starts a new game, carrying crystal count and real money
		/// spent into the parser context during that start.
		/// </summary>
		private void DoResetProgress()
		{
		    // Both values are read before the player is destroyed, since they cannot be read
		    // afterwards.
		    var crystalsCount                                                   = PlayerManager.Instance.Player.Inventory.CountOf(ItemType.Crystal);
		    var realMoneySpent                                                  = PlayerManager.Instance.Player.RealMoneySpent;

            // Clearing the last good config before the reset.
            Economy.Config.ConfigHelper.LastSuccessConfig                       = null;

            EntityContainer.Instance.PersistanceService.DeleteAll();
			// A failure while destroying the player is logged and the reset continues.
			try
			{
				PlayerManager.Destroy();
			}
			catch(Exception e)
			{
				TorralioLogger.Exception(e);
			}

			// Deletes every PlayerPrefs key, including the cloud-skip key read by
			// IgnoreLoadFromCloud, and writes the change to disk.
			PlayerPrefs.DeleteAll();
			PlayerPrefs.Save();
			// Also clears Unity's downloaded asset cache.
			Caching.CleanCache();

		    // The constants real_money_spent and old_crystal_count exist only while
		    // StartGame(true) runs and are cleared right after.
		    GlobalVariables.ParserContext.Clear();
		    GlobalVariables.ParserContext.AddConstant("real_money_spent", (float)realMoneySpent);
		    GlobalVariables.ParserContext.AddConstant("old_crystal_count", (float)crystalsCount);

            StartGame(true);

            GlobalVariables.ParserContext.Clear();
        }

		/// <summary>
		/// Resets every tutorial the current player holds.
		/// </summary>
		private void DoResetTutorial()
		{
			foreach(var item in PlayerManager.Instance.Player.Tutorials)
			{
				item.Value.ResetTutorial();
			}
		}

		private void DoApplicationQuit()
		{
			Application.Quit();
		}

        /// <summary>
        /// Moves the change handlers from the old settings object to the new one and applies the
        /// new values immediately, so engine state matches without waiting for a change event.
        /// </summary>
        private void OnSettingsLoaded(GameSettings newSettings, GameSettings oldSettings)
        {
            // Old settings are null on the first load, so there is nothing to detach.
            if (oldSettings != null)
            {
                oldSettings.TrafficEnabledChanged -= OnTrafficEnabledChanged;

                oldSettings.ShaderSettings.VehicleReflectionChanged -= OnVehicleReflectionChanged;
                oldSettings.ShaderSettings.VehicleMasksChanged -= OnVehicleMasksChanged;
                oldSettings.ShaderSettings.VehicleNormalMapChanged -= OnVehicleNormalMapChanged;
                oldSettings.ShaderSettings.VehicleGradientChanged -= OnVehicleGradientChanged;
                oldSettings.GraphicsQualityChanged -= OnQualitySettingsChanged;
            }

            if (newSettings != null)
            {
                newSettings.TrafficEnabledChanged += OnTrafficEnabledChanged;

                newSettings.ShaderSettings.VehicleReflectionChanged += OnVehicleReflectionChanged;
                newSettings.ShaderSettings.VehicleMasksChanged += OnVehicleMasksChanged;
                newSettings.ShaderSettings.VehicleNormalMapChanged += OnVehicleNormalMapChanged;
                newSettings.ShaderSettings.VehicleGradientChanged += OnVehicleGradientChanged;
                newSettings.GraphicsQualityChanged += OnQualitySettingsChanged;

                // Each handler is called once with the current value to sync traffic, shader
                // keywords and quality level.
                OnTrafficEnabledChanged(newSettings.TrafficEnabled);
                OnVehicleReflectionChanged(newSettings.ShaderSettings.VehicleReflectionEnabled);
                OnVehicleMasksChanged(newSettings.ShaderSettings.VehicleMasksEnabled);
                OnVehicleNormalMapChanged(newSettings.ShaderSettings.VehicleNormalMapEnabled);
                OnVehicleGradientChanged(newSettings.ShaderSettings.VehicleGradientEnabled);
                OnQualitySettingsChanged(newSettings.GraphicsQuality);
            }
        }

	    /// <summary>
	    /// Handles reset, tutorial-reset and quit events when they are queued; each one is popped
	    /// from the queue before it runs.
	    /// </summary>
	    private void OnGameEventAdded(IGameEvent gameEvent)
		{
			// A progress reset also resets tutorials.
			if(gameEvent is ResetProgressEvent)
			{
				GameEventSystem.Instance.EventQueue.PopEvent<ResetProgressEvent>();
				DoResetProgress();
				DoResetTutorial();
			}
			// Separate if blocks rather than else-if, so each check runs for every event.
			if(gameEvent is ResetTutorialEvent)
			{
				GameEventSystem.Instance.EventQueue.PopEvent<ResetTutorialEvent>();
				DoResetTutorial();
			}
			if(gameEvent is ApplicationQuitEvent)
			{
				GameEventSystem.Instance.EventQueue.PopEvent<ApplicationQuitEvent>();
				DoApplicationQuit();
			}
		}

		/// <summary>
		/// Rebuilds the current window's view for the newly loaded player.
		/// </summary>
		private void OnPlayerLoaded(Player player, bool isNew)
        {
			if(CurrentShownWindow != null)
            {
	            CurrentShownWindow.CreateWindowView();
            }
		}

		/// <summary>
		/// Tears down the current window's view before the player is unloaded.
		/// </summary>
		private void OnPlayerBeforeUnloaded(Player player)
		{
			if(CurrentShownWindow != null)
            {
				CurrentShownWindow.DestroyWindowView();
            }
		}

		/// <summary>
		/// The traffic manager may not exist yet when settings load, so the value is applied only
		/// when it is present.
		/// </summary>
		private void OnTrafficEnabledChanged(bool value)
		{
			if(GameEngine.Instance.TrafficManager != null)
			{
				GameEngine.Instance.TrafficManager.enabled	= value;
			}
		}

		/// <summary>
		/// The setting is passed to Unity as a quality level index.
		/// </summary>
		private void OnQualitySettingsChanged(int graphicsQuality)
		{
			QualitySettings.SetQualityLevel(graphicsQuality);
		}

		/// <summary>
		/// Each shader handler enables one global keyword of a pair and disables the other, so
		/// exactly one of the pair stays set.
		/// </summary>
		private void OnVehicleGradientChanged(bool value)
		{
			if(value)
			{
				Shader.EnableKeyword("GRADIENT_ON");
				Shader.DisableKeyword("GRADIENT_OFF");
			}
			else
			{
				Shader.EnableKeyword("GRADIENT_OFF");
				Shader.DisableKeyword("GRADIENT_ON");
			}
		}

		private void OnVehicleNormalMapChanged(bool value)
		{
			if(value)
			{
				Shader.EnableKeyword("NORMALMAP_ON");
				Shader.DisableKeyword("NORMALMAP_OFF");
			}
			else
			{
				Shader.EnableKeyword("NORMALMAP_OFF");
				Shader.DisableKeyword("NORMALMAP_ON");
			}
		}

		private void OnVehicleMasksChanged(bool value)
		{
			if(value)
			{
				Shader.EnableKeyword("MASK_ON");
				Shader.DisableKeyword("MASK_OFF");
			}
			else
			{
				Shader.EnableKeyword("MASK_OFF");
				Shader.DisableKeyword("MASK_ON");
			}
		}

		private void OnVehicleReflectionChanged(bool value)
		{
			if(value)
			{
				Shader.EnableKeyword("REFLECTIONS_ON");
				Shader.DisableKeyword("REFLECTIONS_OFF");
			}
			else
			{
				Shader.EnableKeyword("REFLECTIONS_OFF");
				Shader.DisableKeyword("REFLECTIONS_ON");
			}
		}

		#region FPS
		/// <summary>
		/// Number of decimals shown, clamped to 0 to 10 when the format string is built.
		/// </summary>
		[NonSerialized]
		public int nbDecimal							= 1;
		/// <summary>
		/// Minimum time in seconds between FPS label updates.
		/// </summary>
		[NonSerialized]
		public float frequency							= 0.5f;
		/// <summary>
		/// Last measured frame rate; it stays at 60 until the first measurement.
		/// </summary>
		[NonSerialized]
		public float CurrentFPS							= 60f;
		/// <summary>
		/// Unscaled time and frame count at the start of the current measuring window.
		/// </summary>
		float lastCountTime;
		int frames;

		/// <summary>
		/// Debug coroutine that runs every frame and refreshes the FPS label once per window of at
		/// least frequency seconds.
		/// </summary>
		private IEnumerator FPS()
		{
			lastCountTime			= Time.unscaledTime;
			frames					= Time.frameCount;
			_memoryTextLabel.text	= string.Empty;
			_fpsTextLabel.text		= string.Empty;

			// With nbDecimal 1 the format is "f1", so 59.83 shows as 59.8.
			string fps_format		= "f" + Mathf.Clamp(nbDecimal, 0, 10);

			while(true)
			{
				// Unscaled time keeps the measurement correct while the game is paused or slowed.
				if (Time.unscaledTime > lastCountTime + frequency)
				{
					// Frames counted over elapsed time: 30 frames in 0.5 seconds gives 60 fps.
					CurrentFPS			= (Time.frameCount - frames) / (Time.unscaledTime - lastCountTime);
					_fpsTextLabel.text	= CurrentFPS.ToString(fps_format, CultureInfo.InvariantCulture);
					// Green at 30 fps or more, yellow above 10, red otherwise.
					_fpsTextLabel.color	=	CurrentFPS >= 30	? Color.green :
											CurrentFPS > 10		? Color.yellow : Color.red;
					lastCountTime		= Time.unscaledTime;
					frames				= Time.frameCount;
				}
				yield return null;
			}
		}
		#endregion

		/// <summary>
		/// Window identifiers that GetWindowByType maps one to one onto the serialized windows.
		/// </summary>
		public enum WindowType
		{
			LogoMenu,
			CampaignMenu,
			GarageMenu,
			CarsMenu,
			SettingsMenu,
			PauseMenu,
			LoadingMenu,
			HudMenu,
			StoreMenu,
			VisualCardsDebugMenu,
			EmptyGameMenu,
		}
	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using Clone.Core.Net;
using Clone.Core.Net.CmdIO;
using Clone.Core.Net.Messages;
using Clone.Core.Net.Olympus;
using Clone.Core.Olympus;
using Clone.Runtime.Slot;
using Clone.Runtime.Windows;
using UnityEngine;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// ZeusSlotBattleMgr.lua — the Zeus game scene.  Builds the window stack, owns
    /// the ZeusGame (CmdHandler's port), and runs the message pump that turns
    /// every ZeusCmdView off the connection into one step of the game.
    /// </summary>
    [PortOf("ZeusSlotBattleMgr.lua")]
    [DefaultExecutionOrder(-100)]
    public class ZeusSlotBattleMgr : MonoBehaviour
    {
        public GameObject uiRootPrefab;

        public GameObject loadingPrefab;
        public GameObject mainPrefab;
        public GameObject effectPrefab;
        public GameObject topPrefab;
        public GameObject bottomPrefab;
        public GameObject rulePrefab;
        public GameObject slotActivityPrefab;
        public GameObject bgameScorePrefab;
        public GameObject windowCanvasPrefab;
        public WindowParts parts = new WindowParts();
        public List<GameObject> effectPrefabs = new List<GameObject>();
        public List<Sprite> sprites = new List<Sprite>();

        public static ZeusSlotBattleMgr Instance { get; private set; }
        public ZeusGame Game { get; private set; }
        public Y3_UIRoot UIRoot { get; private set; }

        // --- lookup tables, built on first use ---
        Dictionary<string, Sprite> mSprites;
        Dictionary<string, GameObject> mEffects;
        /// <summary>
        /// The lookup is built once from the sprites list; sprites added to the list later are not
        /// seen, and duplicate names keep the last one.
        /// </summary>
        public static Sprite Sprite(string name)
        {
            if (Instance == null)
            {
                return null;
            }
            if (Instance.mSprites == null)
            {
                Instance.mSprites = new Dictionary<string, Sprite>();
                foreach (Sprite sp in Instance.sprites)
                {
                    if (sp != null)
                    {
                        Instance.mSprites[sp.name] = sp;
                    }
                }
            }
            // Returns null when the scene is gone or the name is unknown.
            return Instance.mSprites.TryGetValue(name, out Sprite sprite) ? sprite : null;
        }

        public static GameObject EffectPrefab(string name)
        {
            if (Instance == null)
            {
                return null;
            }
            if (Instance.mEffects == null)
            {
                Instance.mEffects = new Dictionary<string, GameObject>();
                foreach (GameObject go in Instance.effectPrefabs)
                {
                    if (go == null)
                    {
                        continue;
                    }
                    ImportedLayout layout = go.GetComponent<ImportedLayout>();
                    // The layout's original name wins over the object name so lookups keep working
                    // after a spawned copy or renamed asset; the last prefab with a given key
                    // wins.
                    Instance.mEffects[layout != null && !string.IsNullOrEmpty(layout.originalName)
                        ? layout.originalName
                        : go.name] = go;
                }
            }
            return Instance.mEffects.TryGetValue(name, out GameObject prefab) ? prefab : null;
        }

        // ------------------------------------------------------------------ life

        public const string PerformanceBoolKey = "performanceBool";
        public const string OnSaveEnergyKey = "OnSaveEnergyBool";

        public const float TempBaseInfoLatency = 0.1f;

        public const string ConnectionLostLogPrefix = "[Clone zeus] connection lost";

        // -1 = the real di_choose rule.  A reconstruction that replays a recording
        // sets it so the recorded board comes out.
        public static int PresetOverride = -1;

        public static ulong? SeedOverride = null;

        /// <summary>
        /// Promotion_activityQuery activity to draw above the scene; cleared when
        /// the scene's game is created.
        /// </summary>
        public static RankActivityNoticeDef NextRankActivity = null;

        /// <summary>The frame rate applied when the scene woke.</summary>
        public static int EntryFps { get; private set; } = -1;

        void Awake()
        {
            // Execution order -100 lets this Awake run before other scene scripts that read
            // Instance or the pool.
            Instance = this;
            // A fresh pool per scene, so no destroyed objects from an earlier scene are offered
            // for reuse.
            ZeusPool.Reset();
            // SetGameFPS: render frames where it matters, hand the CPU back to
            // the plugin when the game is standing still.
            QualitySettings.vSyncCount = 0;
            EntryFps = ApplyFramePacing();
            Time.timeScale = 1f;
            SceneInitCompleteOperate.BeginScene();
            NeedMoreGoldFlow.ResetForNewGame();
        }

        /// <summary>
        /// Apply the frame rate the machine is set to (null reads the setting,
        /// true/false force it) and return it.
        /// </summary>
        public static int ApplyFramePacing(bool? openLowBatteryOverride = null)
        {
            return FramePacing.Apply(openLowBatteryOverride);
        }

        /// <summary>Settings.lua power-saving event, gameplay entered.</summary>
        public static void ResetPowerSaving()
        {
            FramePacing.ResetPowerSaving();
            if (Instance != null)
            {
                ApplyFramePacing();
            }
        }

        void OnDestroy()
        {
            // A live connection is handed back to the app before the game is disposed.
            if (Game != null && Game.Plug.IsLive)
            {
                CloneApp.Live?.Release(Game.Plug);
            }
            Game?.Dispose();
            // Only clear Instance if it still points here, so a newer manager is not unset.
            if (Instance == this)
            {
                Instance = null;
            }
            // Time scale is restored on every exit path since other code may have changed it.
            Time.timeScale = 1f;
        }

        // -------------------------------------------------------------- startup

        IEnumerator Start()
        {
            SessionInfo session = CloneApp.EnsureSession();

            // ZeusWindowDefines/InitWindow — the window canvas is prepared before
            // the scene objects, so the scene has somewhere to parent into.
            if (windowCanvasPrefab != null)
            {
                // The window canvas is made first so later windows and alerts have a parent.
                Canvas canvas = ImportedLayout.Spawn(windowCanvasPrefab).GetComponent<Canvas>();
                WindowSystem.Create(canvas, parts, new GameObject[0]);
                if (canvas.worldCamera != null)
                {
                    // Depth 1 draws the window camera after a camera at the default depth 0.
                    canvas.worldCamera.depth = 1f;
                }
            }

            GameObject uiRootGo = ImportedLayout.Spawn(uiRootPrefab);
            uiRootGo.SetActive(true);
            // The UI root is parked far from the origin, away from other content near it.
            uiRootGo.transform.position = new Vector3(1000f, 1000f, 0f);
            UIRoot = uiRootGo.GetComponent<Y3_UIRoot>();

            ZeusMockServer server = null;
            long goldScale = session?.GoldScale ?? 1;

            IZeusPlug zeusPlug;
            if (CloneApp.IsLive)
            {
                zeusPlug = CloneLiveEntry.TakePlug();
                if (zeusPlug == null)
                {
                    Debug.LogError("[Clone zeus] live entry: no game connection was prepared "
                                   + $"({CloneLiveEntry.LastError})");
                    SceneFlow.LoadLobby();
                    // Without a prepared connection the scene cannot run and goes back to the
                    // lobby.
                    yield break;
                }
            }
            else
            {
                Debug.LogError("[Clone zeus] a release player has no mock game server");
                SceneFlow.LoadLobby();
                yield break;
            }
            NextRankActivity = null;
            Game = new ZeusGame(zeusPlug, CloneApp.WalletView.Gold, goldScale)
            {
                Host = this
            };
            // The idle board index comes from the override when set (0 or more), otherwise from a
            // random pick.
            Game.IdlePreset = () => PresetOverride >= 0 ? PresetOverride : ZeusIdleBoards.PickIndex(UnityEngine.Random.value);
            CloneApp.Note($"Olympus: live server, JQ {Game.JQ}, gold_scale {goldScale}");

            // -- panels, in the Lua LoadPanels order --
            Game.Loading = LoadPrefab(loadingPrefab, 90)
                .GetComponent<Zeus_LoadingPanel>();
            // Loading is the only panel opened now; the rest are created hidden by LoadPrefab.
            Game.Loading.gameObject.SetActive(true);          // Open
            Game.Loading.transform.SetAsLastSibling();

            // Message pump first: the rws on the wire arrive while the scene is
            // still loading, and must queue in order until it is up.
            StartCoroutine(MessagePump());
            // Gives the loading panel time to appear before the heavier panels are built.
            yield return new WaitForSeconds(0.3f);

            Game.Main = LoadPrefab(mainPrefab, 0).GetComponent<Zeus_MainPanel>();
            Game.Effect = LoadPrefab(effectPrefab, 30)
                .GetComponent<Zeus_EffectPanel>();
            Game.Top = LoadPrefab(topPrefab, 40).GetComponent<Y3_Base_TopPanel>();
            Game.Bottom = LoadPrefab(bottomPrefab, 40)
                .GetComponent<Y3_Base_BottomPanel>();
            Game.Rule = LoadPrefab(rulePrefab, 50).GetComponent<Y3_Base_RulePanel>();

            // -- foreign panels: separate scenes in the Lua, folded into one here --
            if (slotActivityPrefab != null)
            {
                Spawn(slotActivityPrefab, 40);
            }
            if (bgameScorePrefab != null)
            {
                Spawn(bgameScorePrefab, 40);
            }

            // Outside a replay the connection is opened before the queue resumes;
            // in a replay only when no base info was handed over.
            bool sentSitDown = false;
            if (!SlotEvents.IsReplay)
            {
                // Outside a replay the sit-down is sent before the queue resumes, so the reply
                // queues behind any earlier messages.
                sentSitDown = StartConnection();
            }
            // Delay so the BaseInfo the replay was loaded for lands first.
            StartCoroutine(ResumeQueue());
            // Waits so a base info handed over for a replay is available before it is taken.
            yield return new WaitForSeconds(TempBaseInfoLatency);
            ZeusBaseInfoNotice baseInfoNotice = GameReplayFlow.TakeBaseInfo();
            if (baseInfoNotice == null)
            {
                if (!sentSitDown)
                {
                    // No base info: open the connection now unless it was opened above.
                    StartConnection();
                }
                yield break;
            }
            if (sentSitDown)
            {
                // A replay with base info runs locally, so a connection opened above is closed.
                Game.Plug.Close();
            }
            ZeusBetConfig config = ZeusBetConfig.FromBaseInfo(baseInfoNotice.BaseInfo);
            int idlePreset = Game.IdlePreset();
            CloneApp.Note($"Olympus base info (replay): bet index {new ZeusBetState(config).BetIndex}, "
                          + $"idle preset {idlePreset}");
            // server is still null here, so the game's own pay table is kept.
            Game.SetPay(server != null ? server.PayTable : Game.Pay);
            // Holding mBusy keeps the pump from running commands while base info is applied.
            mBusy = true;
            yield return Game.OnBaseInfoNotice(config, null, idlePreset);
            mBusy = false;
        }

        bool StartConnection()
        {
            IZeusPlug plug = Game.Plug;
            plug.Open();
            // This works out to TempBaseInfoLatency (0.1 s) of extra latency, applied only to the
            // sit-down.
            plug.ExtraLatencySeconds = (double)(Time.time + TempBaseInfoLatency) - Time.time;
            bool sent = plug.SendSitDown();
            plug.ExtraLatencySeconds = 0;
            if (!sent) Debug.LogError("[Clone zeus] the sit-down could not be sent");
            return sent;
        }

        IEnumerator ResumeQueue()
        {
            // Resuming one frame later lets the pump coroutine start first.
            yield return null;
            Game.Plug.Resume();
        }

        bool mBusy;

        /// <summary>The heartbeat: one message per frame once the scene is up.</summary>
        IEnumerator MessagePump()
        {
            while (true)
            {
                // Yielding first means at most one pump cycle per frame.
                yield return null;
                // While a step runs, nothing else is pumped, so commands run strictly in order.
                if (mBusy || Game == null)
                {
                    continue;
                }
                IZeusPlug plug = Game.Plug;
                plug.Pump();
                // OrdList_Sync resend: runs off the outer heartbeat, not a socket
                // event (Y3_MainPanel.lua update).
                Game.OrderSync.Tick();
                // Errors are checked before commands are taken, so an alert can show before more
                // steps run.
                HandleNetError(plug);
                while (plug.TryNext(out ZeusCmdView cmd))
                {
                    IEnumerator step = Game.RunCmd(cmd);
                    if (step != null)
                    {
                        // A step is awaited to its end before the next command is taken; a null
                        // step completes at once.
                        mBusy = true;          // the game runs one step at a time
                        yield return step;
                        mBusy = false;
                    }
                }
            }
        }

        // -------------------------------------------------------- app lifecycle
        readonly BackgroundTimer mAway = new BackgroundTimer();

        void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                mAway.Paused();
                return;
            }
            // Returns how long the app was away, used to decide whether to probe.
            double away = mAway.Resumed();
            // Nothing open to question → no packet
            if (Game == null)
            {
                return;
            }
            if (!ResumeProbeRules.ShouldProbe(away))
            {
                return;
            }
            // Open unknown → no packet
            if (!(Game.Plug is IResumeProbe probe))
            {
                return;
            }
            CloneApp.Note($"resume after {away:F0} s: probing the game connection");
            // The probe is given 8 seconds.
            probe.ProbeAfterResume(8d);
        }

        bool mNetErrorShown;
        int mAlertlessAttempts;

        void HandleNetError(IZeusPlug plug)
        {
            if (plug.IsOpen)
            {
                // A working connection resets the count of alerts that failed to show.
                mAlertlessAttempts = 0;
            }
            if (mNetErrorShown)
            {
                // Only one error is handled until a reconnect clears the flag; later errors wait
                // in the plug.
                return;
            }
            PlugNetError error = plug.TakeNetError();
            if (error == null)
            {
                return;
            }
            CloneApp.Note("zeus connection: " + error);
            switch (error.Action)
            {
                case ServerAlertAction.None:
                    return;
                case ServerAlertAction.ExitToLobby:
                    mNetErrorShown = true;
                    ExitToLobby();
                    return;
                case ServerAlertAction.ReconnectIo:
                    // A silent reconnect leaves mNetErrorShown false, so later errors are still
                    // handled.
                    plug.Open();
                    return;
            }
            mNetErrorShown = true;
            Debug.LogWarning(ConnectionLostLogPrefix + " (expected; the alert is shown): " + error);
            Action onOk = () =>
            {
                switch (GameServerErrors.OnAlertOk(error.Code, spinResponseOk: true))
                {
                    case AlertOkAction.ReconnectIo:
                        StartCoroutine(ReconnectAfterPlacement(plug));
                        break;
                    case AlertOkAction.ExitToLogin:
                        Time.timeScale = 1f;
                        SceneFlow.LoadLogin();
                        break;
                    default:
                        ExitToLobby();
                        break;
                }
            };
            if (!WindowApi.ShowAlert(error.AlertText(Lang.Tr), onOk))
            {
                // If the alert fails to show, the OK action runs once directly; a second failure
                // before the connection reopens stops the loop.
                if (mAlertlessAttempts++ > 0)
                {
                    Debug.LogError("[Clone zeus] the connection alert could not be shown "
                                   + "twice; the reconnect stops here: " + error);
                    return;
                }
                onOk();
            }
        }

        IEnumerator ReconnectAfterPlacement(IZeusPlug plug)
        {
            PlacementResult placement = PlacementResult.Placed("", 0);
            if (CloneApp.IsLive)
            {
                PlacementResult got = null;
                // The placement call runs off the main thread; the coroutine polls each frame so
                // the game does not freeze.
                System.Threading.Tasks.Task task = System.Threading.Tasks.Task.Run(
                    () => got = CloneLiveEntry.PlaceAgain());
                while (!task.IsCompleted)
                {
                    yield return null;
                }
                // A fault or null result becomes a no-answer placement carrying the exception
                // message.
                placement = task.IsFaulted || got == null
                    ? PlacementResult.NoAnswer(task.Exception?.GetBaseException().Message)
                    : got;
            }
            ReconnectStep step = SceneReconnect.Decide(placement);
            if (step == ReconnectStep.AlertAgain)
            {
                // Real time is used so a changed time scale does not stretch the wait.
                yield return new WaitForSecondsRealtime(3f);
            }
            SceneReconnect.Apply(plug, placement);
            // Relies on the enum order: steps up to AlertAgain count as success and allow
            // errors to alert again.
            if (step <= ReconnectStep.AlertAgain)
            {
                mNetErrorShown = false;
                yield break;
            }
            Debug.LogWarning("[Clone zeus] the placement for the reconnect was refused: " + placement);
            Action then = step == ReconnectStep.ExitToLogin
                ? (Action)(() => { Time.timeScale = 1f; SceneFlow.LoadLogin(); })
                : ExitToLobby;
            // With no message, or if the alert cannot show, the follow-up runs at once.
            if (string.IsNullOrEmpty(placement.Message) || !WindowApi.ShowAlert(placement.Message, then))
            {
                then();
            }
        }

        void ExitToLobby()
        {
            Time.timeScale = 1f;
            SceneFlow.LoadLobby();
        }
        GameObject LoadPrefab(GameObject prefab, int layer)
        {
            GameObject go = Spawn(prefab, layer);
            // Panels are built hidden and opened by the game later.
            go.SetActive(false);
            return go;
        }

        GameObject Spawn(GameObject prefab, int layer)
        {
            // The layer picks the UI root child to parent into; higher layers, like 90 for
            // loading, draw above lower ones.
            GameObject go = ImportedLayout.Spawn(prefab, UIRoot.Layer(layer));
            SortingFix(go);
            return go;
        }

        /// <summary>
        /// ZeusWindowDefines/SortingFix: a canvas carries a real sorting order;
        /// a node flagged with an origin has that order imposed, so every panel's
        /// internal order is relative and the panels stack by their parent.
        /// </summary>
        static void SortingFix(GameObject go)
        {
            foreach (CanvasSortOrigin origin in go.GetComponentsInChildren<CanvasSortOrigin>(true))
            {
                if (origin.originOverride)
                {
                    origin.Apply(origin.originOrder);
                }
            }
        }
    }
}

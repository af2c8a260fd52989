/*
 * Runs the Zeus slot's win presentation as a chain of timed steps. After the reels stop it shows
 * line wins, flies bonus multipliers, classifies and plays a big win, runs the free-game intro,
 * retrigger and closing screens, then asks for the next spin. Most hand-offs go through one
 * pending-step slot that Update counts down, so scheduling a step replaces whatever was pending,
 * and a click or a cancel empties the slot. A separate wait, raised by landing and Zeus
 * animations, holds settlement back. Effects are spawned in InitPanel, prewarmed on the next
 * frame, and copied through the shared pool.
 */
using Clone.Runtime.Slot;
using UnityEngine;
using TMPro;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using Clone.Core.App.Numbers;
using Clone.Core.Olympus;
using Clone.Runtime.Windows;

namespace Clone.Runtime.Olympus
{

    /// <summary>
    /// The negative execution order makes Unity run this component's Awake and Update before
    /// default-order scripts each frame. It settles one spin through steps that read Game.Info,
    /// raise ZeusEvt events on Game and spawn copies of templates loaded in InitPanel. Awake must
    /// have run first, because it fetches the anchor nodes the loaders parent into.
    /// </summary>
    [PortOf("Zeus_EffectPanel.lua")]
    [UnityEngine.DefaultExecutionOrder(-10)]
    public class Zeus_EffectPanel : Y3_BasePanel
    {
        #region 字段

        private GameObject m_objSymbolNode = null;
        private GameObject m_objScatterNode = null;
        private GameObject m_objBonusNode = null;
        private GameObject m_objLineNode = null;
        private GameObject m_objNetLateNode = null;
        private GameObject m_objLineWinNumNode = null;
        private GameObject m_objThunderNode = null;
        private GameObject m_objOffsetNode = null;
        private GameObject m_objFlareNode = null;
        private GameObject m_objMultipleMoveTo = null;
        private GameObject m_objMultipleMoveTo2 = null;
        private GameObject m_objBigWinPar = null;
        private GameObject m_objThunder_Red = null;
        private GameObject m_objThunder_Purple = null;
        private GameObject m_objThunder_Blue = null;
        private GameObject m_objThunder_Green = null;
        private GameObject m_objOffset = null;
        private GameObject m_objTransitionNode = null;
        private GameObject m_objGetFreeNode = null;
        private GameObject m_objGetFreeAgainNode = null;
        private GameObject m_objYouWinNode = null;
        private GameObject m_objChangeToFreeGame = null;
        private GameObject m_objChangeToMainGame = null;
        private Zeus_Eff_GetFree m_getFree = null;
        private Zeus_Eff_GetFreeAgain m_getFreeAgain = null;
        private Zeus_Eff_YouWin m_youWin = null;
        /// <summary>
        /// Symbol templates keyed by the result value they illustrate: 0 to 11 without 1. Key 0 is
        /// the scatter and key 2 the bonus; a lookup miss simply skips the art.
        /// </summary>
        private readonly Dictionary<int, SkeletonGraphic> m_dicSymbol = new Dictionary<int, SkeletonGraphic>();
        private Y3_Base_Eff_BigWin m_bigWin = null;
        private long m_lCollectCoinNum = 0;
        private Canvas m_canvasBonusRateNode = null;
        private SkeletonGraphic m_spiZeusModel = null;
        private CloneAnimator m_aniZeusModel = null;
        /// <summary>
        /// Tier of the current big win as an int. It stays -1 until the first win is classified,
        /// and it is only written for tiers other than None.
        /// </summary>
        private int m_iBigWinType = -1;
        private GameObject m_objLine = null;
        private GameObject m_objNetLate = null;
        private GameObject m_objFlare = null;
        private Zeus_Eff_LineWinNum m_lineWinNum = null;
        private Zeus_Eff_MultipleNum m_multipleNum = null;
        /// <summary>
        /// Pooled win-art copies shown over a line's icons, kept so ClearLineSymbolAndPlayOffset
        /// can hide them.
        /// </summary>
        private readonly List<GameObject> m_listLineSymbol = new List<GameObject>();
        /// <summary>
        /// Icons whose multiplier still has to fly; the head of the list is the one being shaken or
        /// launched.
        /// </summary>
        private readonly List<Zeus_Icon> m_listFlyMultiple = new List<Zeus_Icon>();
        /// <summary>
        /// The single pending step. SetNextDo overwrites it, so only the most recently scheduled
        /// step can run.
        /// </summary>
        private Action m_nextDoAction = null;
        private double m_fNextDoDelay = 0;
        private bool mPauseNextDo = false;
        /// <summary>
        /// Seconds that settlement must still wait for landing animations. Only SetOtherWait raises
        /// it; it is counted down each frame and may end slightly below zero.
        /// </summary>
        private double m_fOtherWait = 0;
        private long m_lBigWinNum = 0;
        /// <summary>
        /// m_iMultipleFlyNum is the number of flights launched this spin and m_iMultipleFlyComp the
        /// number landed; when they meet, the fly phase ends. m_iMainGameMultipleAdd is the running
        /// main-game sum.
        /// </summary>
        private int m_iMultipleFlyNum = 0;
        private int m_iMultipleFlyComp = 0;
        private int m_iMainGameMultipleAdd = 0;
        /// <summary>
        /// Objects waiting to be prewarmed, filled by InitPanel and drained by the next Update.
        /// </summary>
        private readonly List<GameObject> mPrewarm = new List<GameObject>();
        /// <summary>
        /// Tier from the most recent classification, None included, readable from outside.
        /// </summary>
        public ZeusBigWinTier LastBigWinTier { get; private set; } = ZeusBigWinTier.None;
        #endregion

        /// <summary>
        /// Resolves every anchor node by name through mHost after the base setup. The load methods
        /// parent effects under these, so InitPanel depends on this having run.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            
            m_objBigWinPar = mHost.Go("m_objBigWinPar");
            m_objSymbolNode = mHost.Go("m_objSymbolNode");
            m_objScatterNode = mHost.Go("m_objScatterNode");
            m_objBonusNode = mHost.Go("m_objBonusNode");
            m_objLineNode = mHost.Go("m_objLineNode");
            m_objNetLateNode = mHost.Go("m_objNetLateNode");
            m_objLineWinNumNode = mHost.Go("m_objLineWinNumNode");
            m_objThunderNode = mHost.Go("m_objThunderNode");
            m_objOffsetNode = mHost.Go("m_objOffsetNode");
            m_objFlareNode = mHost.Go("m_objFlareNode");
            m_canvasBonusRateNode = mHost.Obj<Canvas>("m_canvasBonusRateNode");
            m_objMultipleMoveTo = mHost.Go("m_objMultipleMoveTo");
            m_objMultipleMoveTo2 = mHost.Go("m_objMultipleMoveTo2");
            m_spiZeusModel = mHost.Obj<SkeletonGraphic>("m_spiZeusModel");
            m_aniZeusModel = mHost.Obj<CloneAnimator>("m_aniZeusModel");
            m_objThunder_Red = mHost.Go("m_objThunder_Red");
            m_objThunder_Purple = mHost.Go("m_objThunder_Purple");
            m_objThunder_Blue = mHost.Go("m_objThunder_Blue");
            m_objThunder_Green = mHost.Go("m_objThunder_Green");
            m_objOffset = mHost.Go("m_objOffset");
            m_objTransitionNode = mHost.Go("m_objTransitionNode");
            m_objGetFreeNode = mHost.Go("m_objGetFreeNode");
            m_objGetFreeAgainNode = mHost.Go("m_objGetFreeAgainNode");
            m_objYouWinNode = mHost.Go("m_objYouWinNode");
        }

        /// <summary>
        /// Per-frame order: prewarm queued effects, advance the pending step, count down the
        /// settlement wait, then move flying multipliers. A step fired here can add moves that
        /// start advancing in the same frame.
        /// </summary>
        void Update()
        {
            Prewarm();
            CheckNextDo();
            TimerOtherWait();
            UpdateMoves();
        }

        // every effect gets its first activation once, then parks inactive
        private void Prewarm()
        {
            // Once the queue is drained, the per-frame cost is a single count check.
            if (mPrewarm.Count == 0) return;
            foreach (GameObject go in mPrewarm)
            {
                if (go == null) continue;
                // Children that are switched off themselves are recorded so they can be turned on
                // for the warm activation and restored afterwards. The root is excluded from this
                // list.
                var inactiveChildren = new List<GameObject>();
                foreach (var t in go.GetComponentsInChildren<Transform>(true))
                {
                    if (t.gameObject != go && !t.gameObject.activeSelf)
                        inactiveChildren.Add(t.gameObject);
                }
                // Animators are disabled across the flip and re-enabled at the end, so they are
                // not running while the object is briefly on.
                var anims = go.GetComponentsInChildren<CloneAnimator>(true);
                foreach (var a in anims) a.enabled = false;
                foreach (var c in inactiveChildren) c.SetActive(true);
                // On, then off, within the same frame gives each component its first activation
                // without leaving anything showing.
                go.SetActive(true);
                go.SetActive(false);
                foreach (var c in inactiveChildren) c.SetActive(false);
                foreach (var a in anims) a.enabled = true;
            }
            // Clearing the list makes the warm-up happen once per InitPanel call.
            mPrewarm.Clear();
        }

        #region 初始化

        /// <summary>
        /// Spawns every effect template under its anchor and queues the two transitions and the
        /// three pop-up panels for prewarming. A template that failed to load is null and is left
        /// out of the queue. Call it once after Awake; calling it again spawns and reassigns a
        /// second set.
        /// </summary>
        public void InitPanel()
        {
            LoadLineEff();
            LoadBonusMultipleNum();
            LoadLineWinNum();
            LoadWinFlare();
            LoadSymbol();
            LoadOffset();
            LoadTransition();
            LoadGetFree();
            LoadGetFreeAgain();
            LoadYouWin();
            InitBigWin();
            InitNetLate();
            foreach (var go in new GameObject[]{m_objChangeToFreeGame, m_objChangeToMainGame, m_getFree != null ? m_getFree.gameObject : null, m_getFreeAgain != null ? m_getFreeAgain.gameObject : null, m_youWin != null ? m_youWin.gameObject : null})
                if (go != null) mPrewarm.Add(go);
        }

        /// <summary>
        /// Reapplies the stored sorting order on every CanvasSortOrigin under the object, inactive
        /// ones included, but only where originOverride is set. It runs after re-parenting, so the
        /// effect sorts with its own orders.
        /// </summary>
        private static void FixSorting(GameObject go)
        {
            foreach (var comp in go.GetComponentsInChildren<CanvasSortOrigin>(true))
                if (comp.originOverride)
                    comp.Apply(comp.originOrder);
        }

        /// <summary>
        /// Parents without keeping world position, centres the object and resets its scale. For a
        /// RectTransform it also zeroes both offsets, so the edges sit exactly on the anchors.
        /// </summary>
        private static void Stretch(GameObject obj, Transform parent)
        {
            obj.transform.SetParent(parent, false);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            if (obj.transform is RectTransform rt)
            {
                rt.offsetMax = Vector2.zero;
                rt.offsetMin = Vector2.zero;
            }
        }

        /// <summary>
        /// Both transitions go under the transition node with position and scale reset but offsets
        /// kept. They are sorted and left inactive until a flow step turns them on.
        /// </summary>
        private void LoadTransition()
        {
            m_objChangeToFreeGame = LoadInactive("Zeus_Eff_BaseToFree");
            if (m_objChangeToFreeGame != null)
            {
                m_objChangeToFreeGame.transform.SetParent(m_objTransitionNode.transform, false);
                m_objChangeToFreeGame.transform.localPosition = Vector3.zero;
                m_objChangeToFreeGame.transform.localScale = Vector3.one;
                FixSorting(m_objChangeToFreeGame);
                m_objChangeToFreeGame.SetActive(false);
            }
            m_objChangeToMainGame = LoadInactive("Zeus_Eff_FreeToBase");
            if (m_objChangeToMainGame != null)
            {
                m_objChangeToMainGame.transform.SetParent(m_objTransitionNode.transform, false);
                m_objChangeToMainGame.transform.localPosition = Vector3.zero;
                m_objChangeToMainGame.transform.localScale = Vector3.one;
                FixSorting(m_objChangeToMainGame);
                m_objChangeToMainGame.SetActive(false);
            }
        }

        /// <summary>
        /// The intro panel's click is wired to ClickGetFree, so a press takes the same path as the
        /// automatic timeout.
        /// </summary>
        private void LoadGetFree()
        {
            var go = LoadInactive("Zeus_Eff_GetFree");
            if (go == null) return;
            Stretch(go, m_objGetFreeNode.transform);
            FixSorting(go);
            m_getFree = go.GetComponent<Zeus_Eff_GetFree>();
            if (m_getFree != null) m_getFree.SetClick(ClickGetFree);
            go.SetActive(false);
        }

        /// <summary>
        /// The retrigger panel gets no click handler; it closes only through its timed steps.
        /// </summary>
        private void LoadGetFreeAgain()
        {
            var go = LoadInactive("Zeus_Eff_GetFreeAgain");
            if (go == null) return;
            Stretch(go, m_objGetFreeAgainNode.transform);
            FixSorting(go);
            m_getFreeAgain = go.GetComponent<Zeus_Eff_GetFreeAgain>();
            go.SetActive(false);
        }

        /// <summary>
        /// The closing panel's click goes to ClickYouWin, which ends the count-up screen early.
        /// </summary>
        private void LoadYouWin()
        {
            var go = LoadInactive("Zeus_Eff_YouWin");
            if (go == null) return;
            Stretch(go, m_objYouWinNode.transform);
            FixSorting(go);
            m_youWin = go.GetComponent<Zeus_Eff_YouWin>();
            if (m_youWin != null) m_youWin.SetClick(ClickYouWin);
            go.SetActive(false);
        }

        /// <summary>
        /// A missing prefab or component leaves m_bigWin null. PlayBigWin handles that by skipping
        /// the screen and continuing the chain.
        /// </summary>
        private void InitBigWin()
        {
            var prefab = ZeusSlotBattleMgr.EffectPrefab("Slot_Base_Eff_BigWin");
            if (prefab == null) { Debug.LogError("[Clone zeus] effect prefab not imported: Slot_Base_Eff_BigWin"); return; }
            var result = ImportedLayout.Spawn(prefab, m_objBigWinPar.transform);
            result.transform.localPosition = Vector3.zero;
            result.transform.localScale = Vector3.one;
            result.transform.eulerAngles = Vector3.zero;
            m_bigWin = result.GetComponent<Y3_Base_Eff_BigWin>();
            if (m_bigWin != null) m_bigWin.InitEff();
            else Debug.LogError("[Clone zeus] Slot_Base_Eff_BigWin has no Y3_Base_Eff_BigWin port");
        }

        public Y3_Base_Eff_BigWin BigWin { get { return m_bigWin; } }
        public Zeus_Eff_GetFree GetFree { get { return m_getFree; } }
        public Zeus_Eff_YouWin YouWin { get { return m_youWin; } }
        /// <summary>
        /// The Shown flags use activeInHierarchy, so each is false whenever its panel or any parent
        /// node is off.
        /// </summary>
        public bool GetFreeShown { get { return m_getFree != null && m_getFree.gameObject.activeInHierarchy; } }
        public bool GetFreeAgainShown { get { return m_getFreeAgain != null && m_getFreeAgain.gameObject.activeInHierarchy; } }
        public bool YouWinShown { get { return m_youWin != null && m_youWin.gameObject.activeInHierarchy; } }
        /// <summary>
        /// True while either transition is active in the hierarchy.
        /// </summary>
        public bool TransitionShown { get { return (m_objChangeToFreeGame != null && m_objChangeToFreeGame.activeInHierarchy) || (m_objChangeToMainGame != null && m_objChangeToMainGame.activeInHierarchy); } }

        /// <summary>
        /// Unlike Stretch, this also resets rotation and leaves RectTransform offsets as they are.
        /// </summary>
        private static void SetParent(Transform tf, Transform parent)
        {
            tf.SetParent(parent, false);
            tf.localPosition = Vector3.zero;
            tf.localScale = Vector3.one;
            tf.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// Spawns with no parent, so callers re-parent the object and switch it off. It returns
        /// null and logs when the template is absent.
        /// </summary>
        private static GameObject Load(string name)
        {
            var prefab = ZeusSlotBattleMgr.EffectPrefab(name);
            if (prefab == null) { Debug.LogError("[Clone zeus] effect prefab not imported: " + name); return null; }
            return ImportedLayout.Spawn(prefab, null);
        }

        // an inactive parent, so a spawned effect stays inactive until it is first shown
        private static Transform sPad;

        /// <summary>
        /// The pad is static, so it is created lazily once and shared by every panel instance. The
        /// spawned object is also switched off itself, so it stays off after being moved to an
        /// active parent.
        /// </summary>
        private static GameObject LoadInactive(string name)
        {
            var prefab = ZeusSlotBattleMgr.EffectPrefab(name);
            if (prefab == null) { Debug.LogError("[Clone zeus] effect prefab not imported: " + name); return null; }
            if (sPad == null)
            {
                var go = new GameObject("ZeusEffectLoadPad");
                go.SetActive(false);
                sPad = go.transform;
            }
            var obj = ImportedLayout.Spawn(prefab, sPad);
            obj.SetActive(false);
            return obj;
        }

        // scatter and bonus symbols get their own layers, all others share the symbol layer
        private void LoadSymbol()
        {
            // Index 1 is skipped, so eleven templates load. The index is also the symbol value
            // later looked up from info.result.
            for (int i = 0; i <= 11; ++i)
            {
                if (i == 1) continue;
                var obj = Load("Zeus_Eff_Symbol_" + i);
                if (obj == null) continue;
                var tf = obj.transform;
                var group = i == 2 ? m_objBonusNode : i == 0 ? m_objScatterNode : m_objSymbolNode;
                SetParent(tf, group.transform);
                // The scale is set after SetParent, because SetParent resets it to one.
                obj.transform.localScale = new Vector3(0.66f, 0.66f, 0.66f);
                obj.SetActive(false);
                // The dictionary stores the SkeletonGraphic; pooled copies are made from its
                // gameObject.
                m_dicSymbol[i] = obj.GetComponent<SkeletonGraphic>();
            }
        }

        private void LoadLineEff()
        {
            m_objLine = Load("Zeus_Eff_Line");
            if (m_objLine == null) return;
            SetParent(m_objLine.transform, m_objLineNode.transform);
            m_objLine.SetActive(false);
        }

        private void InitNetLate()
        {
            m_objNetLate = Load("Slot_Base_Eff_NetLate");
            if (m_objNetLate == null) return;
            SetParent(m_objNetLate.transform, m_objNetLateNode.transform);
            m_objNetLate.SetActive(false);
        }

        private void LoadLineWinNum()
        {
            var obj = Load("Zeus_Eff_LineWinNum");
            if (obj == null) return;
            m_lineWinNum = obj.GetComponent<Zeus_Eff_LineWinNum>();
            SetParent(obj.transform, m_objLineWinNumNode.transform);
            obj.SetActive(false);
        }

        private void LoadWinFlare()
        {
            m_objFlare = Load("Zeus_Eff_WinnumFlare");
            if (m_objFlare == null) return;
            SetParent(m_objFlare.transform, m_objFlareNode.transform);
            // The flare is lifted 35 units above its anchor and given a timer of 1 through
            // Slot_Base_AutoCloseEffect. No step in this panel turns the flare off.
            if (m_objFlare.transform is RectTransform rt) rt.anchoredPosition = new Vector2(0, 35);
            AddAutoClose(m_objFlare, 1);
            m_objFlare.SetActive(false);
        }

        /// <summary>
        /// The number goes under the bonus-rate canvas. That canvas's order is raised to 41 while
        /// multipliers fly and set to 35 by ClearAllPlay.
        /// </summary>
        private void LoadBonusMultipleNum()
        {
            var obj = Load("Zeus_Eff_MultipleNum");
            if (obj == null) return;
            m_multipleNum = obj.GetComponent<Zeus_Eff_MultipleNum>();
            SetParent(obj.transform, m_canvasBonusRateNode.transform);
            obj.SetActive(false);
        }

        // the offset object is the panel's own, not a loaded effect
        private void LoadOffset()
        {
            if (m_objOffset == null) return;
            SetParent(m_objOffset.transform, m_objOffsetNode.transform);
            m_objOffset.SetActive(false);
        }

        /// <summary>
        /// Reuses an existing component rather than adding a second one, then sets its timer.
        /// </summary>
        private static void AddAutoClose(GameObject obj, float t)
        {
            var c = obj.GetComponent<Slot_Base_AutoCloseEffect>();
            if (c == null) c = obj.AddComponent<Slot_Base_AutoCloseEffect>();
            c.SetTimer(t);
        }

        /// <summary>
        /// Goes through CanvasSortOrigin when present; otherwise it forces the canvas to override
        /// sorting with the given order.
        /// </summary>
        private void SetBonusRateNodeOrder(int order)
        {
            if (m_canvasBonusRateNode == null) return;
            var comp = m_canvasBonusRateNode.GetComponent<CanvasSortOrigin>();
            if (comp != null) comp.Apply(order);
            else { m_canvasBonusRateNode.overrideSorting = true; m_canvasBonusRateNode.sortingOrder = order; }
        }

        #endregion

        #region delayed steps

        /// <summary>
        /// A delay of zero or less never fires, because CheckNextDo only counts down positive
        /// delays. ClearNextDo relies on this: passing zero cancels.
        /// </summary>
        private void SetNextDo(Action a, double delay)
        {
            m_nextDoAction = a;
            m_fNextDoDelay = delay;
        }

        public void ClearNextDo() { SetNextDo(null, 0); }
        public void SetPause(bool b) { mPauseNextDo = b; }

        /// <summary>
        /// Fires once, on the frame the delay crosses zero. The action is not cleared, but the
        /// non-positive delay keeps it from firing again. While paused, the delay is frozen and
        /// HasPendingNextDo stays true. Example: 0.75 s at 60 frames per second fires after about
        /// 45 frames. An action that calls SetNextDo during Invoke chains the next step.
        /// </summary>
        void CheckNextDo()
        {
            if (m_fNextDoDelay > 0 && !mPauseNextDo)
            {
                m_fNextDoDelay -= Time.deltaTime;
                if (m_fNextDoDelay <= 0 && m_nextDoAction != null)
                    m_nextDoAction.Invoke();
            }
        }

        void TimerOtherWait()
        {
            if (m_fOtherWait > 0) m_fOtherWait -= Time.deltaTime;
        }

        /// <summary>
        /// Keeps the longest outstanding wait. A 0.6 request while 0.8 remains leaves 0.8, so
        /// parallel landing animations do not shorten each other's hold.
        /// </summary>
        private void SetOtherWait(double t)
        {
            if (t > m_fOtherWait) m_fOtherWait = t;
        }

        /// <summary>
        /// Reports only a positive countdown, so a step that has fired, or one cancelled by
        /// zeroing, reads false.
        /// </summary>
        public bool HasPendingNextDo { get { return m_fNextDoDelay > 0; } }

        #endregion

        #region 网络迟滞表现

        /// <summary>
        /// Uses the shared step slot, so it replaces any step already pending, and a later
        /// SetNextDo replaces it in turn.
        /// </summary>
        public void SetTimerOfNet(double t)
        {
            SetNextDo(OpenNetLate, t);
        }

        /// <summary>
        /// Counts each showing and records the time and frame delta at which it opened.
        /// </summary>
        private void OpenNetLate()
        {
            if (m_objNetLate == null) return;
            m_objNetLate.SetActive(true);
            NetLateShownCount++;
            NetLateOpenedAt = Time.time;
            NetLateOpenedDelta = Time.deltaTime;
        }
        public float NetLateOpenedDelta { get; private set; }
        public bool NetLateShown { get { return m_objNetLate != null && m_objNetLate.activeInHierarchy; } }
        public int NetLateShownCount { get; private set; }
        public float NetLateOpenedAt { get; private set; } = -1f;
        public int NetLateClosedFrame { get; private set; } = -1;

        /// <summary>
        /// The close frame is stamped first. The pending step is dropped only when it is
        /// OpenNetLate, matched either as the same delegate or by method name; any other pending
        /// step survives. The indicator is then hidden whether or not it was showing.
        /// </summary>
        public void CloseOrCancelNetLate()
        {
            NetLateClosedFrame = Time.frameCount;
            if (m_nextDoAction == OpenNetLate || (m_nextDoAction != null && m_nextDoAction.Method.Name == "OpenNetLate"))
            {
                m_fNextDoDelay = 0;
                m_nextDoAction = null;
            }
            if (m_objNetLate != null) m_objNetLate.SetActive(false);
        }

        #endregion

        #region 剧情

        /// <summary>
        /// Shared pool. Copies spawned below are cleared per template with ClearList or hidden with
        /// SetActive(false).
        /// </summary>
        private static ZeusPool Pool { get { return ZeusPool.Instance; } }

        /// <summary>
        /// Puts a pooled scatter copy on the icon at idx. On a natural stop it plays pay, then
        /// idle, and holds settlement for 0.8 s. After a hand stop it goes straight to the idle
        /// loop, with no wait and no sound.
        /// </summary>
        public void PlayScatterAppear(int idx)
        {
            var info = Game.Info;
            if (!m_dicSymbol.TryGetValue(0, out var spi) || spi == null) return;
            var spiScatter = Pool.CreatePoolObject(spi.gameObject, info.resultIcon[idx].transform.position).GetComponent<SkeletonGraphic>();
            if (!info.HandStop)
            {
                PlaySpine1(spiScatter, "pay", false, "idle", true, 0.8f);
                SetOtherWait(0.8);
                Sound.Play("zeus_scatter_smart");
            }
            else
            {
                PlaySpine(spiScatter, "idle", true);
            }
            info.resultIcon[idx].AddImgScatter(spiScatter);
        }

        /// <summary>
        /// A posItems[idx] above zero selects a coloured smart animation through
        /// OrbSpineColorSuffix; zero or less passes an empty name. SetAsLastSibling draws the
        /// newest bonus above earlier ones, and a number copy is attached beside it. Settlement
        /// waits at least 0.6 s.
        /// </summary>
        public void PlayBonusAppear(int idx)
        {
            var info = Game.Info;
            if (!m_dicSymbol.TryGetValue(2, out var spi) || spi == null) return;
            int item = info.posItems[idx];
            string suffix = item > 0 ? "smart_" + ZeusSymbols.OrbSpineColorSuffix(item) : "";
            var spiBonus = Pool.CreatePoolObject(spi.gameObject, info.resultIcon[idx].transform.position).GetComponent<SkeletonGraphic>();
            PlaySpine(spiBonus, suffix, false);
            spiBonus.transform.SetAsLastSibling();
            info.resultIcon[idx].AddImgBonus(spiBonus);
            if (m_multipleNum != null)
            {
                var numIcon = Pool.CreatePoolObject(m_multipleNum.gameObject, info.resultIcon[idx].transform.position).GetComponent<Zeus_Eff_MultipleNum>();
                info.resultIcon[idx].AddImgBonusText(numIcon);
                numIcon.PlayMultipleNumAppear();
            }
            SetOtherWait(0.6);
        }

        public void PlayThunder(int idx)
        {
            var info = Game.Info;
            int item = info.posItems[idx];
            GameObject go = null;
            switch (ZeusSymbols.OrbColorOf(item))
            {
                case ZeusOrbColor.Green: go = m_objThunder_Green; break;
                case ZeusOrbColor.Blue: go = m_objThunder_Blue; break;
                case ZeusOrbColor.Purple: go = m_objThunder_Purple; break;
                case ZeusOrbColor.Red: go = m_objThunder_Red; break;
            }
            // A colour outside the four listed leaves go null, and nothing plays.
            if (go == null) return;
            var icon = info.resultIcon[idx];
            var tf = icon.transform;

            // the strike lands where the icon rests on its reel
            var origin = tf.localPosition;
            var resting = origin;
            // The column comes from idx % 5, reversed: idx 7 gives 7 % 5 = 2 and RestY(4 - 2 = 2).
            // The icon moves to its rest height only long enough to read the world position, then
            // goes back, so a reel still in motion is left where it was.
            resting.y = (float)ZeusReelPhysics.RestY(4 - idx % 5);
            tf.localPosition = resting;
            var at = tf.position;
            tf.localPosition = origin;
            Pool.CreatePoolObject(go, at);

            Sound.Play("zeus_bonus_smart");
        }

        /// <summary>
        /// Entry point once every reel has stopped. If landing animations still hold a wait,
        /// settlement is deferred by exactly the remaining time: with 0.5 s left, Settlement runs
        /// 0.5 s later.
        /// </summary>
        public void AllRollStop()
        {
            if (m_fOtherWait > 0)
                SetNextDo(Settlement, m_fOtherWait);
            else
                Settlement();
        }

        private void Settlement()
        {
            Game.Invoke(ZeusEvt.CheckRoundWin);
            CheckPlayLine();
        }

        /// <summary>
        /// A positive round win shows lines and then requests another round. Only a round without a
        /// win moves on to multipliers.
        /// </summary>
        private void CheckPlayLine()
        {
            if (Game.Info.roundWin > 0)
                PlayLineAndLineSymbol();
            else
                CheckPlayMultiple();
        }

        private void PlayLineAndLineSymbol()
        {
            var info = Game.Info;
            // Walks all 30 cells. A cell counts when its posFlags is 1 and its result is not the
            // scatter value 0. Each counted icon is hidden and gets a line effect. Where a
            // template exists for its result, it also gets a looping win-art copy; a value such as
            // 1 gets only the line.
            for (int i = 0; i < 30; ++i)
            {
                if (!(info.posFlags[i] == 1 && info.result[i] != 0)) continue;
                var icon = info.resultIcon[i];
                if (m_objLine != null) Pool.CreatePoolObject(m_objLine, icon.transform.position);
                if (m_dicSymbol.TryGetValue(info.result[i], out var spi) && spi != null)
                {
                    var go = Pool.CreatePoolObject(spi.gameObject, icon.transform.position);
                    PlaySpine(go.GetComponent<SkeletonGraphic>(), "animation", true);
                    m_listLineSymbol.Add(go);
                }
                icon.gameObject.SetActive(false);
            }

            if (m_lineWinNum != null)
            {
                var numObj = Pool.CreatePoolObject(m_lineWinNum.gameObject, m_lineWinNum.transform.position);
                var num = numObj.GetComponent<Zeus_Eff_LineWinNum>();
                if (num != null) num.SetLineWinNum(info.roundWin);
            }

            // ReqNextRound follows after 1.5 s with the win art still up; ClearLine removes it
            // later.
            SetNextDo(ReqNextRound, 1.5);
        }

        private void ReqNextRound()
        {
            Game.Invoke(ZeusEvt.ReqNextRound);
        }

        /// <summary>
        /// Removal runs in timed stages: lines now, win art and offset bursts after 0.3 s, then
        /// offset clearing and FillOffsetStart 0.6 s after that.
        /// </summary>
        public void ClearLine()
        {
            if (m_objLine != null) Pool.ClearList(m_objLine);
            SetNextDo(ClearLineSymbolAndPlayOffset, 0.3);
        }

        private void ClearLineSymbolAndPlayOffset()
        {
            var info = Game.Info;
            foreach (var item in m_listLineSymbol)
                if (item != null) item.SetActive(false);
            m_listLineSymbol.Clear();

            // Uses the previous round's flags and results, so the bursts mark the cells whose win
            // was just shown.
            for (int i = 0; i < 30; ++i)
            {
                if (info.lastRoundPosFlags[i] == 1 && info.lastRoundResult[i] != 0 && m_objOffset != null)
                    Pool.CreatePoolObject(m_objOffset, info.resultIcon[i].transform.position);
            }
            Sound.Play("zeus_symbol_remove");

            SetNextDo(ClearOffset, 0.6);
        }

        private void ClearOffset()
        {
            if (m_objOffset != null) Pool.ClearList(m_objOffset);
            Game.Invoke(ZeusEvt.FillOffsetStart);
        }

        // rebuild the board after a reconnect, without the win sequence
        public void ReconnectPlay()
        {
            var info = Game.Info;
            for (int i = 0; i < 30; ++i)
            {
                var icon = info.resultIcon[i];
                if (icon == null) continue;

                // Checks per cell in order: scatter value 0 first, then any cell carrying a bonus
                // item, then a flagged line member. A cell matching none keeps its plain icon. No
                // sounds, waits or steps are scheduled.
                if (info.result[i] == 0)
                {
                    if (!m_dicSymbol.TryGetValue(0, out var spi) || spi == null) continue;
                    var spiScatter = Pool.CreatePoolObject(spi.gameObject, icon.transform.position).GetComponent<SkeletonGraphic>();
                    icon.AddImgScatter(spiScatter);
                    Game.Main.MarkReconnectLanded(i);
                }
                else if (info.posItems[i] != 0)
                {
                    if (!m_dicSymbol.TryGetValue(2, out var spi) || spi == null) continue;
                    var spiBonus = Pool.CreatePoolObject(spi.gameObject, icon.transform.position).GetComponent<SkeletonGraphic>();
                    icon.AddImgBonus(spiBonus);
                    Game.Main.MarkReconnectLanded(i);
                    // The number copy is attached without its appear animation being played.
                    if (m_multipleNum != null)
                    {
                        var numIcon = Pool.CreatePoolObject(m_multipleNum.gameObject, icon.transform.position).GetComponent<Zeus_Eff_MultipleNum>();
                        icon.AddImgBonusText(numIcon);
                    }
                    int item = info.posItems[i];
                    PlaySpine(spiBonus, item > 0 ? "smart_" + ZeusSymbols.OrbSpineColorSuffix(item) : "", false);
                }
                else if (info.posFlags[i] == 1 && m_dicSymbol.TryGetValue(info.result[i], out var spine) && spine != null)
                {
                    // a line member stays on as the win art until the line is cleared
                    var winGo = Pool.CreatePoolObject(spine.gameObject, icon.transform.position);
                    icon.gameObject.SetActive(false);
                    m_listLineSymbol.Add(winGo);
                    PlaySpine(winGo.GetComponent<SkeletonGraphic>(), "animation", true);
                    if (m_objLine != null) Pool.CreatePoolObject(m_objLine, icon.transform.position);
                }
            }
        }

        #endregion

        #region 倍数飞行

        /// <summary>
        /// Multipliers fly only when the spin both won and has a positive multiplier; otherwise the
        /// flow goes straight to the big-win check.
        /// </summary>
        private void CheckPlayMultiple()
        {
            var info = Game.Info;
            if (info.spinWin > 0 && info.spinMultiple > 0)
                StartPlayMultipleFly();
            else
                CheckPlayMultipleEnd();
        }

        /// <summary>
        /// The main game (GameType 0) announces the spin win first. Both modes then pass the amount
        /// from ZeusBigWin.AmountTested to the big-win check; that amount is built from the spin
        /// win and the spin and free-game multipliers.
        /// </summary>
        private void CheckPlayMultipleEnd()
        {
            var info = Game.Info;
            if (Game.GameType == 0)
                Game.Invoke(ZeusEvt.MainGameSpinWin);
            CheckPlayBigWin(ZeusBigWin.AmountTested(Game.GameType, info.spinWin, info.spinMultiple, info.freeGameMultiple));
        }

        /// <summary>
        /// Collects every icon that carries bonus art, resets the counters, and raises the
        /// bonus-rate canvas to order 41 before the first flight.
        /// </summary>
        private void StartPlayMultipleFly()
        {
            var info = Game.Info;
            m_listFlyMultiple.Clear();
            foreach (var icon in info.resultIcon)
                if (icon != null && icon.GetImgBonus() != null) m_listFlyMultiple.Add(icon);

            m_iMultipleFlyComp = 0;
            m_iMainGameMultipleAdd = 0;
            m_iMultipleFlyNum = m_listFlyMultiple.Count;
            if (m_iMultipleFlyNum > 0)
            {
                SetBonusRateNodeOrder(41);
                PlayBeforeFly();
            }
        }

        /// <summary>
        /// Shakes the head icon, primes its number and launches it 0.75 s later. Launches happen
        /// one after another but the motions overlap, since the next shake starts while the
        /// previous number is still moving.
        /// </summary>
        private void PlayBeforeFly()
        {
            Sound.Play(Game.GameType == 0 ? "zeus_bonus_work" : "zeus_bonus_free_work");
            var icon = m_listFlyMultiple[0];
            BonusShake(icon, icon.GetImgBonus());
            icon.GetImgBonusText()?.PlayMultipleNumBeforeFly();
            SetNextDo(OneMultipleFly, 0.75);
        }

        /// <summary>
        /// Picks the work animation by the icon's number colour; a number of zero or less passes an
        /// empty name.
        /// </summary>
        private void BonusShake(Zeus_Icon icon, SkeletonGraphic ske)
        {
            int num = icon.GetImgTextNum();
            PlaySpine(ske, num > 0 ? "work_" + ZeusSymbols.OrbSpineColorSuffix(num) : "", false);
        }

        /// <summary>
        /// Main-game numbers fly to m_objMultipleMoveTo and free-game (GameType 1) ones to
        /// m_objMultipleMoveTo2. The head is removed whether or not it had a number. After the last
        /// launch in the main game, the line win number shows spinWin with spinMultiple, using 1
        /// when the multiplier is not positive.
        /// </summary>
        private void OneMultipleFly()
        {
            var info = Game.Info;
            var icon = m_listFlyMultiple[0];
            var numObj = icon.GetImgBonusText();

            if (numObj != null)
            {
                var dest = (Game.GameType == 1 ? m_objMultipleMoveTo2 : m_objMultipleMoveTo).transform.position;
                mMoves.Add(new Move { t = numObj.transform, from = numObj.transform.position, to = dest, duration = 0.5f,
                    done = () => OneMultipleFlyEnd(icon) });
            }
            m_listFlyMultiple.RemoveAt(0);
            if (m_listFlyMultiple.Count > 0)
                PlayBeforeFly();
            else if (Game.GameType == 0 && m_lineWinNum != null)
            {
                m_lineWinNum.SetLineWinNumRate(info.spinWin, info.spinMultiple > 0 ? info.spinMultiple : 1);
                m_lineWinNum.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// One tween: the transform, start and end world positions, elapsed time, duration, and a
        /// callback run once on arrival.
        /// </summary>
        private sealed class Move
        {
            public Transform t;
            public Vector3 from;
            public Vector3 to;
            public float time;
            public float duration;
            public Action done;
        }

        private readonly List<Move> mMoves = new List<Move>();

        /// <summary>
        /// Iterates backwards so RemoveAt does not skip entries and moves added by a callback are
        /// not advanced this frame. Progress is squared for an ease-in: at 0.25 s of 0.5 s, t = 0.5
        /// and the number has covered 0.25 of the distance. A destroyed transform still gets its
        /// callback at the end.
        /// </summary>
        private void UpdateMoves()
        {
            for (int i = mMoves.Count - 1; i >= 0; --i)
            {
                var m = mMoves[i];
                m.time += Time.deltaTime;
                float t = Mathf.Clamp01(m.time / m.duration);
                if (m.t != null) m.t.position = Vector3.LerpUnclamped(m.from, m.to, t * t);
                if (m.time >= m.duration)
                {
                    mMoves.RemoveAt(i);
                    m.done?.Invoke();
                }
            }
        }

        /// <summary>
        /// The main game sends the running sum, so numbers 2, 3 and 5 arrive as 2, 5 and 10; the
        /// free game sends each icon's own number. The fly phase ends when the landed count reaches
        /// the launched count.
        /// </summary>
        private void OneMultipleFlyEnd(Zeus_Icon icon)
        {
            m_iMultipleFlyComp++;
            var numObj = icon.GetImgBonusText();
            if (numObj != null) numObj.gameObject.SetActive(false);
            if (Game.GameType == 0)
            {
                m_iMainGameMultipleAdd += icon.GetImgTextNum();
                Game.Invoke(ZeusEvt.MainGameOneMultipleFlyEnd, m_iMainGameMultipleAdd);
            }
            else
            {
                Game.Invoke(ZeusEvt.FreeGameOneMultipleFlyEnd, icon.GetImgTextNum());
            }
            if (m_iMultipleFlyComp >= m_iMultipleFlyNum)
                AllMultipleFlyEnd();
            Sound.Play("zeus_fall_bling2");
        }

        /// <summary>
        /// The main game flashes the flare and checks for a big win 0.8 s later. The free game runs
        /// the total-multiplier fly first.
        /// </summary>
        private void AllMultipleFlyEnd()
        {
            if (Game.GameType == 0)
            {
                if (m_objFlare != null) m_objFlare.SetActive(true);
                SetNextDo(CheckPlayMultipleEnd, 0.8);
            }
            else
            {
                SetNextDo(PlayEffTotalMultipleFly, 0.6);
            }
        }

        /// <summary>
        /// Shows the line win number with the free-game multiplier, using 1 when it is not
        /// positive, and ends 0.53 s later.
        /// </summary>
        private void PlayEffTotalMultipleFly()
        {
            var info = Game.Info;
            if (m_lineWinNum != null) m_lineWinNum.gameObject.SetActive(true);
            Game.Invoke(ZeusEvt.PlayEffTotalMultipleFly);
            if (m_lineWinNum != null)
                m_lineWinNum.SetLineWinNumRate(info.spinWin, info.freeGameMultiple > 0 ? info.freeGameMultiple : 1);
            SetNextDo(PlayEffTotalMultipleFlyEnd, 0.53);
        }

        private void PlayEffTotalMultipleFlyEnd()
        {
            Game.Invoke(ZeusEvt.PlayEffTotalMultipleFlyEnd);
            if (m_objFlare != null) m_objFlare.SetActive(true);
            SetNextDo(CheckPlayMultipleEnd, 0.8);
            Sound.Play("zeus_fall_bling");
        }

        #endregion

        #region 大奖

        /// <summary>
        /// Indexed by the tier value clamped to 0 to 3.
        /// </summary>
        private static readonly string[] BigWinTierSounds = { "slot_base_bigwin", "slot_base_superwin", "slot_base_megawin", "slot_base_epicwin" };

        /// <summary>
        /// Stores the amount for the screen, then classifies it in a coroutine so the screen can be
        /// awaited.
        /// </summary>
        private void CheckPlayBigWin(long amount)
        {
            m_lBigWinNum = amount;
            StartCoroutine(CheckPlayBigWinCo(amount));
        }

        IEnumerator CheckPlayBigWinCo(long amount)
        {
            // Classification uses the total bet and the table's grades. None skips the screen but
            // continues the same chain.
            var tier = ZeusBigWin.Classify(amount, Game.Info.TotalBet, Game.Table.BigWinGrades);
            LastBigWinTier = tier;
            if (tier != ZeusBigWinTier.None)
            {
                m_iBigWinType = (int)tier;
                yield return PlayBigWin();
            }
            else
            {
                CheckPlayBigWinEnd();
            }
        }

        IEnumerator PlayBigWin()
        {
            // Music and effect sounds stop first. A missing screen logs and continues, so the
            // chain still reaches PlayBigWinEnd. The sound index is clamped, so a tier value of 5
            // plays the last entry.
            Sound.StopBackGroundMusic();
            Sound.StopAllEffectSound();
            BigWinsShown++;
            if (Game.GameType == 0) BigWinsShownMain++;

            if (m_bigWin == null) Debug.LogError("[Clone zeus] no big-win screen: the step goes on");
            else
            {
                m_bigWin.SetTextScaleAndPos(m_lBigWinNum);
                m_bigWin.gameObject.SetActive(true);
                Sound.Play(BigWinTierSounds[Mathf.Clamp(m_iBigWinType, 0, 3)]);
                yield return m_bigWin.PlayWin(m_iBigWinType, m_lBigWinNum);
            }
            PlayBigWinNumEnd(false);
            PlayBigWinEnd();
        }

        void PlayBigWinNumEnd(bool bskip)
        {
        }

        /// <summary>
        /// Restores the mode's music and, in the main game only, reports the win through
        /// OnGetJackpot. It is public, and it continues the same chain when called from outside.
        /// </summary>
        public void PlayBigWinEnd()
        {
            Sound.StopAllEffectSound();
            if (Game.GameType == 0)
            {
                Sound.PlayMusic("zeus_main_bgm");
                SlotEvents.OnGetJackpot(Game.Info.GetWinJQ(), Game.Info.TotalBet);
            }
            else if (Game.GameType == 1)
            {
                Sound.PlayMusic("zeus_free_bgm");
            }
            CheckPlayBigWinEnd();
        }

        /// <summary>
        /// Raises the spin-end event before checking free games, so it fires for every spin that
        /// reaches the big-win check, whether or not a free game follows.
        /// </summary>
        private void CheckPlayBigWinEnd()
        {
            SlotEvents.RaiseSpinEnd();
            CheckPlayGetFree();
        }

        public int BigWinsShown { get; private set; }
        public int BigWinsShownMain { get; private set; }

        #endregion

        #region 免费游戏剧情

        /// <summary>
        /// Frame numbers of scatter celebrations, one entry appended per PlayScatterCZ call.
        /// </summary>
        public readonly List<int> ScatterCZFrames = new List<int>();

        /// <summary>
        /// A trigger in the main game leads to the intro after 3 s, and in the free game to the
        /// retrigger after 3 s. Both paths later rejoin at CheckPlayGetFreeEnd.
        /// </summary>
        private void CheckPlayGetFree()
        {
            var info = Game.Info;
            if (ZeusWinRule.IsFreeGameTrigger(info.Board(), Game.GameType))
            {
                PlayScatterCZ();
                PlayZeusHoldLight();
                Game.Invoke(ZeusEvt.AddScatterWin);
                if (Game.GameType == 0)
                {
                    Game.Invoke(ZeusEvt.PlayEagleBigShock);
                    SetNextDo(PlayGetFree, 3);
                }
                else if (Game.GameType == 1)
                    SetNextDo(PlayGetFreeAgain, 3);
            }
            else
            {
                CheckPlayGetFreeEnd();
            }
        }

        private void CheckPlayGetFreeEnd()
        {
            CheckPlayYouWin();
        }

        /// <summary>
        /// Replays the scatter animation on each copy the pool lists, then records the frame and
        /// raises OnEnterFreeGame.
        /// </summary>
        private void PlayScatterCZ()
        {
            if (!m_dicSymbol.TryGetValue(0, out var spi) || spi == null) return;
            var list = Pool.GetList(spi.gameObject);
            if (list == null) return;
            foreach (var item in list)
                PlaySpine1(item.GetComponent<SkeletonGraphic>(), "scatter", false, "scatter", false, 1.5f, "idle", true, 1.5f);
            ScatterCZFrames.Add(Time.frameCount);

            SlotEvents.OnEnterFreeGame();
            Sound.Play("zeus_scatter_CZ");
        }

        /// <summary>
        /// Opens the intro with clicks allowed; without a click, PlayOnGetFreeZeus runs after 4 s.
        /// </summary>
        private void PlayGetFree()
        {
            Sound.Play("zeus_free_enter");
            FreeIntrosShown++;
            if (m_getFree != null)
            {
                m_getFree.gameObject.SetActive(true);
                m_getFree.PlaySpiZeusIdle();
                m_getFree.SetAllowClick();
            }
            PlayZeusAsSphere();
            SetNextDo(PlayOnGetFreeZeus, 4);
        }

        private void PlayOnGetFreeZeus()
        {
            if (m_getFree != null)
            {
                m_getFree.SetUnAllowClick();
                m_getFree.PlaySpiZeus();
            }
            SetNextDo(PlayChangeToFreeGame, 1);
        }

        /// <summary>
        /// Drops the timeout and runs the same steps at once, so the click replaces the timer
        /// instead of both advancing the flow.
        /// </summary>
        public void ClickGetFree()
        {
            m_nextDoAction = null;
            m_fNextDoDelay = 0;
            if (m_getFree != null)
            {
                m_getFree.SetUnAllowClick();
                m_getFree.PlaySpiZeus();
            }
            SetNextDo(PlayChangeToFreeGame, 1);
            Sound.Play("zeus_free_enter_btn");
        }

        /// <summary>
        /// Retrigger sequence: panel for 2 s, exit animation for 0.71 s, free-times refresh for 1.2
        /// s, then the panel closes.
        /// </summary>
        private void PlayGetFreeAgain()
        {
            Sound.Play("zeus_free_again");
            RetriggersShown++;
            if (m_getFreeAgain != null) m_getFreeAgain.gameObject.SetActive(true);
            SetNextDo(PlayGetFreeAgainExit, 2);
        }

        private void PlayGetFreeAgainExit()
        {
            PlayZeusDownLight();
            if (m_getFreeAgain != null) m_getFreeAgain.PlayAnimDisAppear();
            SetNextDo(RefrashFreeTimes, 0.71);
        }

        private void RefrashFreeTimes()
        {
            Game.Invoke(ZeusEvt.RefrashFreeTimes);
            SetNextDo(PlayGetFreeAgainEnd, 1.2);
            Sound.Play("zeus_fall_bling");
        }

        private void PlayGetFreeAgainEnd()
        {
            if (m_getFreeAgain != null) m_getFreeAgain.gameObject.SetActive(false);
            CheckPlayGetFreeEnd();
        }

        /// <summary>
        /// Entry sequence: transition for 1.2 s, then the mode switch with argument 1 and the Zeus
        /// reset for 1.3 s, then lighting and on to the round-end check.
        /// </summary>
        private void PlayChangeToFreeGame()
        {
            Sound.Play("zeus_trans_enter");
            if (m_objChangeToFreeGame != null) m_objChangeToFreeGame.SetActive(true);
            SetNextDo(PlayChangeToFreeGameUI, 1.2);
        }

        private void PlayChangeToFreeGameUI()
        {
            Game.Invoke(ZeusEvt.PlayChangeGameTypeUI, 1);
            if (m_getFree != null) m_getFree.gameObject.SetActive(false);
            PlayZeusAsSphereReset();
            PlayZeusIdle();
            SetNextDo(PlayChangeToFreeGameEnd, 1.3);
        }

        private void PlayChangeToFreeGameEnd()
        {
            Game.Invoke(ZeusEvt.PlayAnimFreeGameBgLighting);
            if (m_objChangeToFreeGame != null) m_objChangeToFreeGame.SetActive(false);
            CheckPlayGetFreeEnd();
        }

        public int FreeIntrosShown { get; private set; }
        public int RetriggersShown { get; private set; }
        public int FreeOutrosShown { get; private set; }

        #endregion

        #region 免费游戏结束

        /// <summary>
        /// A free game with no spins left starts the closing sequence. Otherwise, while free spins
        /// or auto spins remain, the next spin is requested: 0.2 s later after a losing spin, at
        /// once after a win. In that branch a bet round ends only when iFreeTimes is 0. With
        /// neither free nor auto spins, the bet round ends and the next-spin request reports -1.
        /// </summary>
        private void CheckPlayYouWin()
        {
            var info = Game.Info;
            if (Game.GameType == 1 && info.iFreeTimes <= 0)
            {
                SlotEvents.OnBetRoundEnd();
                PlayZeusFly();
                SetNextDo(PlayAnimFreeGameBgLighting, 0.4);
                Sound.StopBackGroundMusic();
            }
            else if (info.iFreeTimes > 0 || info.iAutoSpinTimes != 0)
            {
                if (info.iFreeTimes == 0) SlotEvents.OnBetRoundEnd();
                if (info.spinWin <= 0)
                    SetNextDo(CheckReqNextSpin, 0.2);
                else
                    CheckReqNextSpin();
            }
            else
            {
                SlotEvents.OnBetRoundEnd();
                CheckReqNextSpin();
            }
        }

        private void PlayAnimFreeGameBgLighting()
        {
            Game.Invoke(ZeusEvt.PlayAnimFreeGameBgLighting);
            SetNextDo(PlayYouWinAppear, 0.6);
        }

        /// <summary>
        /// Shows the closing panel starting at 0 with the total round count, then starts the
        /// count-up 0.5 s later.
        /// </summary>
        private void PlayYouWinAppear()
        {
            var info = Game.Info;
            FreeOutrosShown++;
            if (m_youWin != null)
            {
                m_youWin.gameObject.SetActive(true);
                m_youWin.PlaySpiChousDuan();
                if (m_youWin.m_textYouWinNum != null)
                    m_youWin.m_textYouWinNum.text = NumberUtil.GetNumToSpriteStr("0");
                m_youWin.SetFreeTimes(info.iFreeTotalRound);
                m_youWin.SetWordImgSpace(info.iFreeTotalRound);
            }
            Sound.Play("zeus_rewards_start");
            SetNextDo(PlayYouWin, 0.5);
        }

        /// <summary>
        /// Counts from 0 to the displayed total over 8 s; holding the mouse between 3 s and 8 s
        /// skips ahead. With no panel, the count-up ends at once.
        /// </summary>
        private void PlayYouWin()
        {
            var info = Game.Info;
            Sound.Play("zeus_rewards_music");
            if (info.iFreeTotalWin > 0) Sound.Play("zeus_rewards_num");
            if (m_youWin != null)
            {
                StartCoroutine(LoopNumber(0, Game.DisplayJQ(info.iFreeTotalWin), 8, m_youWin.m_textYouWinNum, PlayYouWinNumEnd, 0, 3, 8));
                m_youWin.SetUnAllowClick();
            }
            else PlayYouWinNumEnd(false);
        }

        /// <summary>
        /// A skip restarts the music sound. Clicks are then enabled, and the screen closes on its
        /// own after 4 s.
        /// </summary>
        private void PlayYouWinNumEnd(bool bSkip)
        {
            if (bSkip)
            {
                Sound.Stop("zeus_rewards_music");
                Sound.Play("zeus_rewards_music");
            }
            Sound.Play("zeus_rewards_num");
            if (m_youWin != null) { m_youWin.PlayAnimYouWinNumLoopEnd(); m_youWin.SetAllowClick(); }
            SetNextDo(PlayYouWinEnd, 4);
        }

        /// <summary>
        /// Cancels the 4 s timeout and ends the screen at once.
        /// </summary>
        public void ClickYouWin()
        {
            m_fNextDoDelay = 0;
            m_nextDoAction = null;
            PlayYouWinEnd();
        }

        /// <summary>
        /// Starts the return transition, ends a replay if one is running, and reports the free-game
        /// total through OnGetJackpot.
        /// </summary>
        private void PlayYouWinEnd()
        {
            if (m_youWin != null) m_youWin.SetUnAllowClick();
            PlayChangeToMainGame();
            if (SlotEvents.IsReplay) SlotEvents.RaiseReplayEnd();
            SlotEvents.OnGetJackpot(Game.Info.iFreeTotalWin, Game.Info.TotalBet);
        }

        private void CloseYouWin()
        {
            if (m_youWin != null) m_youWin.gameObject.SetActive(false);
            Sound.StopAllEffectSound();
        }

        /// <summary>
        /// A positive free-game total flies coins first; zero goes straight to the next-spin
        /// request.
        /// </summary>
        private void CheckPlayCollectCoin()
        {
            var info = Game.Info;
            if (info.iFreeTotalWin > 0)
                StartCoroutine(PlayCollectCoin(info.iFreeTotalWin));
            else
                PlayCollectCoinEnd();
        }

        private void PlayCollectCoinEnd()
        {
            CheckReqNextSpin();
        }

        /// <summary>
        /// When the fly does not start, the credit step runs at once; otherwise it runs 0.9 s after
        /// the fly begins. The sound plays in both cases.
        /// </summary>
        IEnumerator PlayCollectCoin(long lNum)
        {
            m_lCollectCoinNum = lNum;
            // the credit flies to the wallet
            bool flew = EffectWindow.PlayCollectCoinFly();
            if (!flew) PlayCollectCoinOffsetEnd();
            Sound.Play("slot_base_share_JQ");
            if (!flew) yield break;
            yield return new WaitForSeconds(0.9f);
            PlayCollectCoinOffsetEnd();
        }

        /// <summary>
        /// Raises COLLECTCOIN and requests the next spin 1 s later.
        /// </summary>
        private void PlayCollectCoinOffsetEnd()
        {
            Game.Invoke(ZeusEvt.COLLECTCOIN);
            SetNextDo(PlayCollectCoinEnd, 1);
        }

        /// <summary>
        /// Return sequence: transition for 1.2 s, then panel close and mode UI switch for 0.9 s,
        /// then eagle entry for 0.4 s, then coin collection or the next spin after 0.8 s.
        /// </summary>
        private void PlayChangeToMainGame()
        {
            Sound.Play("zeus_trans_close");
            if (m_objChangeToMainGame != null) m_objChangeToMainGame.SetActive(true);
            SetNextDo(PlayChangeToMainGameUI, 1.2);
        }

        private void PlayChangeToMainGameUI()
        {
            CloseYouWin();
            PlayZeusIdle();
            Game.Invoke(ZeusEvt.PlayChangeGameTypeUI);
            SetNextDo(PlayEagleEnter, 0.9);
        }

        private void PlayEagleEnter()
        {
            Game.Invoke(ZeusEvt.PlayEagleEnter);
            PlayZeusLookEagle();
            SetNextDo(PlayChangeToMainGameEnd, 0.4);
        }

        private void PlayChangeToMainGameEnd()
        {
            if (m_objChangeToMainGame != null) m_objChangeToMainGame.SetActive(false);
            if (Game.Info.iFreeTotalWin > 0)
                SetNextDo(CheckPlayCollectCoin, 0.8);
            else
                SetNextDo(PlayCollectCoinEnd, 0.8);
        }

        #endregion

        #region 工具

        /// <summary>
        /// Counts linearly from from to to over loopTime seconds, updating once per frame: 0 to
        /// 1000 over 8 s reads 250 at 2 s. The last step is clamped to to. Holding the left button
        /// within [skipBegin, skipEnd) jumps to the final value. After endDelay, end receives
        /// whether the count was skipped. A loopTime of zero or less skips the loop and never sets
        /// the text.
        /// </summary>
        IEnumerator LoopNumber(double @from, double to, float loopTime, TMP_Text text, Action<bool> end,
            float endDelay, float skipBegin, float skipEnd)
        {
            bool skip = false;
            double add = to - from;
            double t = 0;
            for (; t < loopTime;)
            {
                if (t >= skipBegin && t < skipEnd && Input.GetMouseButton(0))
                {
                    skip = true;
                    if (text != null)
                        text.text = NumberUtil.GetNumToSpriteStr(ZeusTools.GetMonyString(to, 1, false));
                    break;
                }
                t += Time.deltaTime;
                double v;
                if (t > loopTime)
                {
                    v = from + add;
                    t = loopTime;
                }
                else
                {
                    v = from + add * t / loopTime;
                }
                if (text != null)
                    text.text = NumberUtil.GetNumToSpriteStr(ZeusTools.GetMonyString(v, 1, false));
                yield return null;
            }
            if (end != null)
            {
                if (endDelay > 0)
                    yield return new WaitForSeconds(endDelay);
                end(skip);
            }
        }

        /// <summary>
        /// AUTOSPIN 1 continues free spins, 0 continues auto spin and -1 stops. Auto spin stops
        /// only when the balance is below both info.TotalBet and the selected bet. With Game.JQ
        /// 500, TotalBet 600 and a selected bet of 400 it continues; with 300 it stops and asks for
        /// more gold at 400.
        /// </summary>
        private void CheckReqNextSpin()
        {
            var info = Game.Info;
            if (info.iFreeTimes > 0)
                Game.Invoke(ZeusEvt.AUTOSPIN, 1);
            else if (info.iAutoSpinTimes != 0)
            {
                // auto spin stops on a balance the selected bet cannot cover
                if (Game.JQ < info.TotalBet)
                {
                    long selected = info.Bet.TotalBet;
                    if (Game.JQ < selected)
                    {
                        Game.Invoke(ZeusEvt.AUTOSPIN, -1);
                        NeedMoreGoldFlow.NeedMoreGold(false, selected);
                        return;
                    }
                }
                Game.Invoke(ZeusEvt.AUTOSPIN, 0);
            }
            else
            {
                Game.Invoke(ZeusEvt.AUTOSPIN, -1);
            }
        }

        #endregion

        #region zeus动作

        private void PlayZeusAsSphere()
        {
            // Deform and its reset run through the animator; the other Zeus moves run through the
            // skeleton.
            if (m_aniZeusModel != null) m_aniZeusModel.Play("zeus_anim_deform");
        }

        private void PlayZeusAsSphereReset()
        {
            if (m_aniZeusModel != null) m_aniZeusModel.Play("zeus_anim_deform_reset");
        }

        private void PlayZeusDownLight()
        {
            PlaySpine1(m_spiZeusModel, "idle9", false, "idle1", true, 3.8f);
        }

        public void PlayZeusLookEagle()
        {
            PlaySpine1(m_spiZeusModel, "idle4", false, "idle1", true, 2);
        }

        private void PlayZeusFly()
        {
            PlaySpine1(m_spiZeusModel, "idle5_cx", false, "idle5_loop", true, 2);
            Sound.Play("zeus_role_fly");
        }

        private void PlayZeusIdle()
        {
            PlaySpine(m_spiZeusModel, "idle1", true);
        }

        public void PlayZeusHoldThunder()
        {
            // Reacts only from idle1, so it does not cut into another move. With a free-game
            // trigger it ends in idle2_loop and holds settlement for 1.6 s; otherwise it returns
            // to idle1 and holds for 1.3 s.
            if (CurrentAnim(m_spiZeusModel) != "idle1") return;
            if (ZeusWinRule.IsFreeGameTrigger(Game.Info.Board(), Game.GameType))
            {
                PlaySpine1(m_spiZeusModel, "idle8", false, "idle2_loop", true, 1.5f);
                SetOtherWait(1.6);
            }
            else
            {
                PlaySpine1(m_spiZeusModel, "idle3", false, "idle1", true, 1.3f);
                SetOtherWait(1.3);
            }
        }

        private void PlayZeusHoldLight()
        {
            // Skips when idle2_loop is already running, as after the triggered thunder, so the
            // lighting sound is not replayed.
            if (CurrentAnim(m_spiZeusModel) == "idle2_loop") return;
            Sound.Play("zeus_role_lighting");
            PlaySpine1(m_spiZeusModel, "idle2_cx", false, "idle2_loop", true, 3.1f);
        }

        #endregion

        #region 清理

        /// <summary>
        /// Detaches bonus and scatter art from every icon and hides every pooled scatter, bonus and
        /// number copy. It then lowers the bonus-rate canvas back to 35; line art is left to
        /// ClearLine.
        /// </summary>
        public void ClearAllPlay()
        {
            foreach (var icon in Game.Info.resultIcon)
            {
                if (icon == null) continue;
                icon.ClearImgBonus();
                icon.ClearImgScatter();
            }
            foreach (var key in new[] { 0, 2 })
            {
                if (m_dicSymbol.TryGetValue(key, out var spi) && spi != null)
                {
                    var list = Pool.GetList(spi.gameObject);
                    if (list != null) foreach (var item in list) item.SetActive(false);
                }
            }
            if (m_multipleNum != null)
            {
                var list = Pool.GetList(m_multipleNum.gameObject);
                if (list != null) foreach (var item in list) item.SetActive(false);
            }
            SetBonusRateNodeOrder(35);
        }

        #endregion
    }
}

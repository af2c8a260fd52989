/*
 * Runs the big-win popup and its helper widgets. Play hides every style, raises the background and
 * click mask, and calls Show on the chosen UISlotNewBigWinCommon, which rolls its number up. Play
 * then waits until OnClose clears the current index. When the roll ends, the bar's OnFixed calls
 * the parent's OnFixed, which starts a 3s AutoClose leading to OnClose and the bar's animated
 * Hide; the skip button can cut the roll short, and the close button can end the popup at once.
 * Slot_SpeedButton stores the speed level per user in PlayerPrefs and maps it to Time.timeScale.
 * Its static sListening instance receives spin events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Clone.Core.Olympus;
using Clone.Core.Slot;
using Clone.Runtime.Slot;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Olympus {

/// <summary>
/// A pool of big-win styles (bigWin1..N children, child-index from Inspector order);
/// Play routes to one and drives its animations, share/fix/autoclose timing and the
/// click-blocking mask placed under its own canvas.
/// </summary>
[PortOf("SlotNewBigWin.lua")]
public class SlotNewBigWin: MonoBehaviour, IClickHandler
{
	/// <summary>
	/// This is the share threshold used when backControlParams has no share_world_min_limit.
	/// </summary>
	public const long TempShareWorldMinLimit = 1_000_000L;
	public GameObject btnFix, btnShare, goExtra, goBgImg, objWinNode;
	/// <summary>
	/// There is one entry per element of the host's "bigWins" array, in that order. Null entries
	/// are kept so that indices stay aligned with Play's index.
	/// </summary>
	private readonly List<UISlotNewBigWinCommon> bigWins = new List<UISlotNewBigWinCommon>();
	/// <summary>
	/// A value of -1 means no style is showing. Play keeps waiting while this is 0 or more, and
	/// only OnClose sets it back to -1.
	/// </summary>
	private int mCurBigWinIndex = -1;
	/// <summary>
	/// This holds the pending auto-close, if any. It is stopped before being replaced, so at most
	/// one countdown runs.
	/// </summary>
	private Coroutine mCoClose;
	private GameObject mGoClickMask;
	private bool mInit;

	/// <summary>
	/// Guarded by mInit so the lookups happen once, whichever of Awake, OnEnable, Play or SetSize
	/// runs first.
	/// </summary>
	void Init() {
		if (mInit)
			return;
		mInit = true;
		LuaHost host = LuaHost.Of(this);
		foreach (GameObject go in host.GoArray("bigWins"))
			bigWins.Add(go != null ? go.GetComponent<UISlotNewBigWinCommon>() : null);
		// These public fields are reassigned from the host, so values set on the component itself
		// are replaced.
		btnFix = host.Go("btnFix");
		btnShare = host.Go("btnShare");
		goExtra = host.Go("goExtra");
		goBgImg = host.Go("goBgImg");
		objWinNode = host.Go("objWinNode");
	}
	void Awake() {
		Init();
		// The click-blocking mask sits under our own (nested) canvas.
		Canvas canvas = GetComponentInChildren<Canvas>(true);
		if (canvas != null) {
			GameObject go = new GameObject("ClickMask", typeof(RectTransform));
			RectTransform rt = (RectTransform) go.transform;
			Image img = go.AddComponent<Image>();
			img.transform.SetParent(canvas.transform, false);
			// Placed as the canvas's first child, the mask draws behind the other children but
			// still catches any click that misses them.
			img.transform.SetSiblingIndex(0);
			img.color = new Color(0f, 0f, 0f, 0f);
			img.raycastTarget = true;
			// Anchors spanning 0..1 with a zero sizeDelta stretch the mask over the whole canvas.
			rt.anchorMax = Vector2.one;
			rt.anchorMin = Vector2.zero;
			rt.sizeDelta = Vector2.zero;
			// The mask takes the canvas's layer so that raycasts and cameras treat it like the
			// rest of the popup.
			go.layer = canvas.gameObject.layer;
			go.SetActive(false);
			mGoClickMask = go;
		}
		foreach (UISlotNewBigWinCommon b in bigWins)
			if (b != null) b.gameObject.SetActive(false);
	}
	void OnEnable() {
		Init();
		if (btnShare != null)
			// Replay games can't be shared
			btnShare.SetActive(!SlotEvents.IsReplay);
	}

	public static bool ShowShareBtn(long shownWin) {
		long limit = TempShareWorldMinLimit;
		// A server value overrides the default. Example with limit 1,000,000: a win of 1,000,000
		// gives false and 1,000,001 gives true, since the comparison is strict.
		JToken v = CloneApp.Session?.GameLogin?["backControlParams"]?["share_world_min_limit"];
		if (v != null)
			limit = v.ToObject<long>();
		return limit < shownWin;
	}

	/// <summary>Shows the chosen big-win style and runs until it is closed.</summary>
	public IEnumerator Play(int index, long winNum) {
		Init();
		// The index is clamped only from above: 9 with four styles becomes 3. With no styles it
		// becomes -1, and a negative index shows nothing, so the wait loop below ends at once.
		index = Mathf.Min(bigWins.Count - 1, index);
		if (btnFix != null)
			btnFix.SetActive(false);
		if (goBgImg != null)
			goBgImg.SetActive(true);
		foreach (UISlotNewBigWinCommon b in bigWins)
			if (b != null) b.gameObject.SetActive(false);
		mCurBigWinIndex = index;
		if (mGoClickMask != null)
			mGoClickMask.SetActive(true);
		if (0 <= index && index < bigWins.Count && bigWins[index] != null)
			bigWins[index].Show(winNum);
		// Play does not finish until OnClose runs, so a caller yielding on Play waits for the
		// whole popup.
		while (mCurBigWinIndex >= 0)
			yield return null;
	}

	/// <summary>Called when the active bar's number is fixed: shows the extra band and starts the 3s auto-close.</summary>
	public void OnFixed() {
		if (btnFix != null)
			btnFix.SetActive(false);
		if (goExtra != null)
			goExtra.SetActive(true);
		// A repeated fix restarts the full 3s countdown instead of stacking a second close.
		if (mCoClose != null)
			StopCoroutine(mCoClose);
		mCoClose = StartCoroutine(AutoClose());
	}
	IEnumerator AutoClose() {
		yield return new WaitForSeconds(3f);
		mCoClose = null;
		OnClose();
	}
	public void OnClose() {
		if (mCurBigWinIndex >= 0) {
			Sound.StopAllEffectSound();
			Sound.UnPauseMusic(0.2f);
			// The index is cleared before Hide, so a second OnClose skips the sound and style part
			// but still hides the extra band, mask and background.
			UISlotNewBigWinCommon b = bigWins[mCurBigWinIndex];
			mCurBigWinIndex = -1;
			if (b != null) b.Hide();
		}
		if (goExtra != null) goExtra.SetActive(false);
		if (mGoClickMask != null) mGoClickMask.SetActive(false);
		if (goBgImg != null) goBgImg.SetActive(false);
	}
	public void BtnFix() {
		if (mCurBigWinIndex >= 0 && bigWins[mCurBigWinIndex] != null)
			bigWins[mCurBigWinIndex].Fix();
	}
	public void BtnClose() {
		// Cancelling first stops a pending auto-close from firing later against a popup started by
		// the next Play.
		if (mCoClose != null) { StopCoroutine(mCoClose); mCoClose = null; }
		OnClose();
	}
	public void StopAutoClose() {
		if (mCoClose != null) { StopCoroutine(mCoClose); mCoClose = null; }
	}
	/// <summary>The stage can be a vertical one: shrink the win-node.</summary>
	public void SetSize(bool isVertical) {
		Init();
		// This is a uniform scale on the win node: 0.65 on a vertical stage, 0.95 otherwise.
		float s = isVertical ? 0.65f : 0.95f;
		if (objWinNode != null)
			objWinNode.transform.localScale = new Vector3(s, s, s);
	}
	public void OnButtonClick(string clicked, LuaHost target) {
		if (clicked == "BtnFix") BtnFix();
		else if (clicked == "BtnClose") BtnClose();
	}
	public int CurrentIndex => mCurBigWinIndex;
	public UISlotNewBigWinCommon Current => mCurBigWinIndex >= 0 ? bigWins[mCurBigWinIndex] : null;
	/// <summary>
	/// activeInHierarchy makes this false whenever the popup itself is inactive, even if the button
	/// is switched on.
	/// </summary>
	public bool SkipShown => btnFix != null && btnFix.activeInHierarchy;
	public bool ExtraShown => goExtra != null && goExtra.activeInHierarchy;
}

/// <summary>Hides the effect object after closeByTime seconds from the last enable.</summary>
[PortOf("Slot_Base_AutoCloseEffect.lua")]
public class Slot_Base_AutoCloseEffect: MonoBehaviour
{
	/// <summary>
	/// A negative value means unset. The first enable then reads the host's closeByTime, or uses 1s
	/// when there is none; after that the value is non-negative, so the host is read only once.
	/// </summary>
	public float closeByTime = -1f;
	void OnEnable() {
		if (closeByTime < 0f) {
			LuaHost host = LuaHost.Of(this, "Slot_Base_AutoCloseEffect.lua");
			LuaParam p = host != null ? host.Get("closeByTime") : null;
			closeByTime = p != null ? p.floatVal : 1f;
		}
		// Stopping first makes each re-enable restart the countdown from that moment. SetTimer
		// only affects the next enable, because a running wait keeps its old time.
		StopAllCoroutines();
		StartCoroutine(Close());
	}
	IEnumerator Close() {
		yield return new WaitForSeconds(closeByTime);
		gameObject.SetActive(false);
	}
	public void SetTimer(float v) {
		closeByTime = v;
	}
}

/// <summary>
/// Speed button: cycles the game speed levels, shows the daily tip on the first spin
/// of the server day, and steps up when an autospin asks for a higher level.
/// </summary>
[PortOf("Slot_SpeedButton.lua")]
public class Slot_SpeedButton: MonoBehaviour, IClickHandler
{
	public const int TempVipMaxSpeedLevel = 4;
	const string SaveSpeedCacheKey = "SoloSlotLocalSaveSpeed";
	private TMP_Text speedNumText;
	private GameObject tipsObj, btnObj;
	private LayoutElement layout;
	/// <summary>
	/// This is the most recently enabled button. It is static so that the static ResetToNormal can
	/// update its label.
	/// </summary>
	private static Slot_SpeedButton sOpenButton;
	/// <summary>
	/// Set in Start only when the control is open. Once mListen is set, later enables restore it,
	/// and disabling the button clears it, so spin events reach only a live, open button.
	/// </summary>
	private static Slot_SpeedButton sListening;
	private bool mListen;

	void Awake() {
		LuaHost host = LuaHost.Of(this);
		speedNumText = host.Obj<TMP_Text>("speedNumText");
		tipsObj = host.Go("tipsObj");
		btnObj = host.Go("btnObj");
		layout = host.Obj<LayoutElement>("layout");
	}
	void OnEnable() {
		if (tipsObj != null)
			tipsObj.SetActive(false);
		sOpenButton = this;
		if (mListen)
			sListening = this;
	}
	void OnDisable() {
		if (sOpenButton == this) sOpenButton = null;
		if (sListening == this) sListening = null;
	}

	/// <summary>Back to normal speed at game start.</summary>
	public static void ResetToNormal() {
		SetSpeedCache(0);
		// The stored level and the time scale are reset together, so the cached level never
		// disagrees with the running speed.
		Time.timeScale = (float)ZeusSpeedLevels.TimeScale(0);
		if (sOpenButton != null)
			sOpenButton.SetSpeedBetImage(0);
		// The server day's end is recorded as the tip time, using timezone 0 when there is no
		// session.
		SetDayTipShownAt(SlotSpeedTip.ServerDayEnd(ServerNow(), CloneApp.Session != null ? CloneApp.Session.TimeZone : 0));
		ZeusSlotBattleMgr.ResetPowerSaving();
	}
	/// <summary>An autospin step asks for at least this speed level.</summary>
	public static void OnSpeedUpSpin(int level) {
		if (sListening != null && sListening.isActiveAndEnabled)
			sListening.SpeedUpSpin(level);
	}
	/// <summary>Called on each spin.</summary>
	public static void OnSpinEvent() {
		if (sListening != null)
			sListening.IsShowTips();
	}

	void IsShowTips() {
		// The tip is hidden on every spin, so it stays visible only until the next spin.
		if (tipsObj != null)
			tipsObj.SetActive(false);
		long lastShown = PlayerPrefs.GetInt(DayTipsKey(), 0);
		long now = ServerNow();
		int tz = CloneApp.Session != null ? CloneApp.Session.TimeZone : 0;
		if (SlotSpeedTip.ShouldShow(lastShown, now, tz))
			OpenTips(now);
	}
	void OpenTips(long now) {
		if (tipsObj != null)
			tipsObj.SetActive(true);
		SetDayTipShownAt(now);
		TipsShown++;
		CloneApp.Note("speed tip shown (first SPIN of the server day)");
	}
	static string DayTipsKey() {
		SessionInfo s = CloneApp.Session;
		// The key is per user; without a session the user id 0 is used.
		return "SaveDayTips" + (s != null ? s.UserId : 0L);
	}
	public static void SetDayTipShownAt(long unixSeconds) {
		PlayerPrefs.SetInt(DayTipsKey(), (int) unixSeconds);
	}
	public static long ServerNow() {
		return Clone.Core.App.Clock.ServerTime.FloorSeconds(CloneApp.Clock);
	}
	public static bool TipShown => sListening != null && sListening.tipsObj != null && sListening.tipsObj.activeSelf;
	public static int TipsShown { get; private set; }
	public static bool Listening => sListening != null;
	void SpeedUpSpin(int level) {
		// This only raises the level: a stored level already at or above the request does nothing.
		// Otherwise it takes one ChangeGameSpeed step, which may land below the requested level.
		if (GetSpeedCache() >= level)
			return;
		ChangeGameSpeed();
	}
	void Start() {
		if (!IsOpen())
			return;
		sListening = this;
		mListen = true;
		// The cached level is checked against the cap before it is shown and applied.
		int speed = ZeusSpeedLevels.Validate(GetSpeedCache(), TempVipMaxSpeedLevel);
		SetSpeedBetImage(speed);
		SetSpeedBet(speed);
	}
	public void OnButtonClick(string clicked, LuaHost target) {
		if (clicked == "ChangeGameSpeed")
			ChangeGameSpeed();
	}
	public void ChangeGameSpeed() {
		int lv = GetSpeedCache();
		// This is the plain next step, wrapping after 7. For example, 2 gives 3, and 7 gives 0.
		int raw = lv + 1 > 7 ? 0 : lv + 1;
		int speed = ZeusSpeedLevels.Next(lv, TempVipMaxSpeedLevel);
		// When the capped Next result differs from the plain step, a toast is shown. Its text uses
		// the plain step's label with the first character removed.
		if (speed != raw)
			Toast.Show("أرتقي لمستوى في آى بي{1} لالغاء قفل{2}سرعة مضاعفة".Replace("{1}", "?").Replace("{2}", ZeusSpeedLevels.Label(raw).Substring(1)) + "  (VIP config: TEMP)");
		SetSpeedBetImage(speed);
		SetSpeedBet(speed);
	}
	static string Key() {
		SessionInfo s = CloneApp.Session;
		return SaveSpeedCacheKey + (s != null ? s.UserId : 0L);
	}
	/// <summary>PlayerPrefs.GetInt(key, 0)</summary>
	public static int GetSpeedCache() {
		// An unset key reads as 0, the normal speed.
		return PlayerPrefs.GetInt(Key());
	}
	/// <summary>PlayerPrefs.SetInt(key, level)</summary>
	public static void SetSpeedCache(int level) {
		PlayerPrefs.SetInt(Key(), level);
	}
	void SetSpeedBet(int level) {
		// The level is saved before the time scale changes, so GetSpeedCache and Time.timeScale
		// stay in step.
		SetSpeedCache(level);
		Time.timeScale = (float)ZeusSpeedLevels.TimeScale(level);
	}
	void SetSpeedBetImage(int level) {
		if (speedNumText != null)
			speedNumText.text = ZeusSpeedLevels.Label(level);
	}
	bool IsOpen() {
		// Replays never expose quick-spin controls.
		if (SlotEvents.IsReplay)
			return false;
		// A missing field or missing session counts as closed. Closing hides the button, drops it
		// from layout and resets the time scale to 1.
		bool isOpen = (CloneApp.Session?.GameLogin?["backControlParams"] as JObject)?["open_game_speed_raise"]?.ToObject<bool?>() ?? false;
		if (btnObj != null) btnObj.SetActive(isOpen);
		if (layout != null) layout.ignoreLayout = !isOpen;
		if (!isOpen) Time.timeScale = 1f;
		return isOpen;
	}
}

/// <summary>Share button timer: fills the mask image step by step while active.</summary>
[PortOf("UIBigWinShareBtnTimer.lua")]
public class UIBigWinShareBtnTimer: MonoBehaviour
{
	private TMP_Text txtTime;
	private Image maskImage;
	private Coroutine mCo;
	void Awake() {
		LuaHost host = LuaHost.Of(this);
		txtTime = host.Obj<TMP_Text>("txtTime");
		maskImage = host.Obj<Image>("maskImage");
	}
	void OnEnable() {
		// Without a mask image no fill coroutine is started.
		if (maskImage == null)
			return;
		if (mCo != null)
			StopCoroutine(mCo);
		mCo = StartCoroutine(Fill());
	}
	IEnumerator Fill() {
		if (txtTime != null)
			txtTime.text = "";
		maskImage.fillAmount = 0f;
		WaitForSeconds wait = new WaitForSeconds(0.02f);
		while (gameObject.activeInHierarchy) {
			// The fill grows by 0.011 every 0.02s, so it reaches 1 after about 91 steps, roughly
			// 1.8s; Image.fillAmount is clamped at 1.
			maskImage.fillAmount += 0.011f;
			yield return wait;
		}
	}
}

/// <summary>One win denomination bar: roll-up number with per-step sounds and a fix gate.</summary>
[PortOf("UISlotNewBigWinCommon.lua")]
public class UISlotNewBigWinCommon: MonoBehaviour
{
	private BetterRollNumber rollNum;
	private GameObject goFixed, goScaleFrame, goLight;
	/// <summary>
	/// This is a 1-based index into BigWinSounds. Values outside 1..4 play and stop no per-bar
	/// sound.
	/// </summary>
	private int index;
	private bool needSprite;
	private bool mInit;
	private long mCurGoldNum;
	private Coroutine mCoCanFix, mTw, mSeq, mHide;
	private Animation mAni;
	private SlotBigWinSpine mSpinAnimator;
	/// <summary>The nearest SlotNewBigWin up the tree.</summary>
	private SlotNewBigWin BigWin => GetComponentInParent<SlotNewBigWin>(true);

	void Init() {
		if (mInit)
			return;
		mInit = true;
		LuaHost host = LuaHost.Of(this);
		rollNum = host.Port<BetterRollNumber>("rollNum");
		goFixed = host.Go("goFixed");
		goScaleFrame = host.Go("goScaleFrame");
		goLight = host.Go("goLight");
		index = host.Int("index");
		needSprite = host.Bool("needSprite");
		if (rollNum != null) {
			// Whole numbers with thousands separators, as sprite digits when needed
			rollNum.SetFnSetText(delegate(double num) {
				// The value is rounded to 0 decimals, given thousands separators, and turned into
				// a sprite-digit string when needSprite is set.
				string s = Clone.Core.App.Numbers.NumberUtil.GetCommaString(Clone.Core.App.Numbers.NumberUtil.NumToFixed(num, 0));
				return needSprite ? Clone.Core.App.Numbers.NumberUtil.GetNumToSpriteStr(s) : s;
			});
			rollNum.SetEndCb(OnFixed);
		}
		mAni = GetComponent<Animation>();
		// This is a fixed child path. If it is missing, Hide skips the Spine trigger.
		Transform sp = transform.Find("Root/ScaleFrame/Spine");
		mSpinAnimator = sp != null ? sp.GetComponent<SlotBigWinSpine>() : null;
	}
	void OnEnable() {
		Init();
		Sound.PauseMusic(0.2f);
		Sound.StopAllEffectSound();
		if (goFixed != null)
			goFixed.SetActive(false);
		SlotNewBigWin bigWin = BigWin;
		if (bigWin != null && bigWin.btnShare != null)
			bigWin.btnShare.SetActive(!SlotEvents.IsReplay && SlotNewBigWin.ShowShareBtn(mCurGoldNum));
		if (mCoCanFix != null)
			StopCoroutine(mCoCanFix);
		// Each enable restarts the delay before the skip button may appear.
		mCoCanFix = StartCoroutine(CanFix(bigWin));
		if (1 <= index && index <= BigWinSounds.Length)
			Sound.Play(BigWinSounds[index - 1], 1f, 0f, 0f);
		if (mAni != null && mAni.clip != null) {
			// Rewind the clip to its first frame
			mAni.Play();
			AnimationState state = mAni[mAni.clip.name];
			if (state != null)
				state.normalizedTime = 0f;
			mAni.Sample();
			mAni.Stop();
		}
		if (goLight != null)
			goLight.SetActive(false);
	}
	IEnumerator CanFix(SlotNewBigWin bigWin) {
		// The wait is one frame in the editor and 3s in builds. The skip button only appears if
		// the number is still rolling then.
		if (Application.isEditor)
			yield return null;
		else
			yield return new WaitForSeconds(3f);
		mCoCanFix = null;
		if (rollNum != null && rollNum.IsRolling() && bigWin != null && bigWin.btnFix != null)
			bigWin.btnFix.SetActive(true);
	}

	/// <summary>Starts the roll-up to the display amount and grows the frame over its duration.</summary>
	public void Show(long num) {
		num = DisplayJQ(num);
		// The amount must be stored before SetActive(true), because OnEnable uses it to decide on
		// the share button.
		mCurGoldNum = num;
		gameObject.SetActive(true);
		// Roll returns its duration, and the frame grows to 1.3 over that same time. Without a
		// roll number the duration is 0.
		double dur = rollNum != null ? rollNum.Roll(num, true) : 0.0;
		if (goScaleFrame != null) {
			if (mTw != null) StopCoroutine(mTw);
			mTw = StartCoroutine(ZeusTween.Scale(goScaleFrame.transform, Vector3.one * 1.3f, (float) dur, ZeusTween.Linear));
		}
	}

	/// <summary>The current game's JQ scaling — falls back to the session's.</summary>
	static long DisplayJQ(long jq) {
		ZeusGame g = ZeusGame.Current;
		if (g != null)
			return g.DisplayJQ(jq);
		// Without a current game, the session's GoldScale is used, or 1 when there is no session.
		long scale = CloneApp.Session != null ? CloneApp.Session.GoldScale : 1;
		return Clone.Core.App.Numbers.NumberUtil.GetDisplayJQ(jq, scale);
	}
	public void Hide() {
		Init();
		// Starting a coroutine on an inactive object would fail, so an already hidden bar returns
		// early.
		if (!gameObject.activeInHierarchy)
			return;
		if (mHide != null)
			StopCoroutine(mHide);
		mHide = StartCoroutine(HideCo());
	}
	IEnumerator HideCo() {
		// Hiding waits the clip length plus 0.2s, for example 1.7s for a 1.5s clip, then
		// deactivates the bar.
		float dur = (mAni != null && mAni.clip != null ? mAni.clip.length : 0f) + 0.2f;
		if (mAni != null && mAni.clip != null)
			mAni.Play();
		if (mSpinAnimator != null)
			mSpinAnimator.SetTrigger("xs");
		yield return new WaitForSeconds(dur);
		mHide = null;
		gameObject.SetActive(false);
	}
	public void Fix() {
		if (rollNum != null)
			rollNum.Complete();
	}
	/// <summary>BetterRollNumber's end callback: the number shows fixed -> light, shrink-grow, sound.</summary>
	void OnFixed() {
		if (goFixed != null)
			goFixed.SetActive(true);
		// Cancelling the delay keeps the skip button from appearing after the number is already
		// fixed.
		if (mCoCanFix != null) {
			StopCoroutine(mCoCanFix);
			mCoCanFix = null;
		}
		SlotNewBigWin bigWin = BigWin;
		// This starts the parent's 3s auto-close.
		if (bigWin != null)
			bigWin.OnFixed();
		if (goScaleFrame != null) {
			if (mTw != null) { StopCoroutine(mTw); mTw = null; }
			Transform tf = goScaleFrame.transform;
			// The frame snaps to its grown size and then bounces: 0.9 over 0.06s, then 1 over
			// 0.12s.
			tf.localScale = Vector3.one * 1.3f;
			if (mSeq != null) StopCoroutine(mSeq);
			mSeq = StartCoroutine(ZeusTween.Sequence(
				ZeusTween.Scale(tf, Vector3.one * 0.9f, 0.06f, ZeusTween.Linear),
				ZeusTween.Scale(tf, Vector3.one, 0.12f, ZeusTween.Linear)));
		}
		// This bar's looping sound is stopped before the end sound plays.
		if (1 <= index && index <= BigWinSounds.Length)
			Sound.Stop(BigWinSounds[index - 1]);
		Sound.Play(BigWinEndSound, 1f, 0f, 0f);
		if (goLight != null)
			goLight.SetActive(true);
	}
	private const string BigWinEndSound = "candy_rush_big_win_end";
	private static readonly string[] BigWinSounds = {
		"candy_rush_big_win_1", "candy_rush_big_win_2", "candy_rush_big_win_3", "candy_rush_big_win_4"
	};
	public bool Rolling => rollNum != null && rollNum.IsRolling();
	public long ShownAmount => mCurGoldNum;
	/// <summary>The roll-up's current number (final = ShownAmount once fixed).</summary>
	public double RollValue => rollNum != null ? rollNum.Current : 0.0;
}
}

using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Redeem;
using Newtonsoft.Json.Linq;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    // ==================== UIRedeemExchangeNotice.lua ====================

    /// <summary>Home notice ticker: the redeem-notice strip, scrolled by writing the scroller's
    /// vertical normalized position each frame.</summary>
    [PortOf("UIRedeemExchangeNotice.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIRedeemExchangeNotice : MonoBehaviour
    {
        private LuaHost mHost;
        private CloneListView mOsa;
        private GameObject mGoContent;
        private GameObject mGoAniShow;
        private CanvasGroup mOsaCanvasGp;

        /// <summary>Staggered per-notice show items, in `aniShowItems` order — each holds its own
        /// textName/textRedeem.</summary>
        private readonly List<UIRedeemNoticeItem> mAniShowItems = new List<UIRedeemNoticeItem>();
        private List<string> mRedeemNoticeList;
        private bool mCanRun;
        private bool mSubscribed;
        private bool mDragging;
        private bool mDragHooked;
        private Coroutine mUpdateCoroutine;
        /// <summary>Scroll period in seconds, read from the host's autoScrollSecs; 50 is the baseline.</summary>
        private float mAutoScrollSecs = 50f;

        private void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            mOsa = mHost.Obj<CloneListView>("OSA");
            mGoContent = mHost.Go("goContent");
            mGoAniShow = mHost.Go("goAniShow");
            mOsaCanvasGp = mHost.Obj<CanvasGroup>("osaCanvasGp");
            LuaParam auto = mHost.Get("autoScrollSecs");
            if (auto != null) mAutoScrollSecs = auto.mType == 1 ? auto.intVal : auto.floatVal;
            foreach (GameObject go in mHost.GoArray("aniShowItems"))
                mAniShowItems.Add(go != null ? go.GetComponent<UIRedeemNoticeItem>() : null);
        }

        /// <summary>The notices currently displayed (null before any arrive).</summary>
        public IReadOnlyList<string> Notices => mRedeemNoticeList;
        /// <summary>True once the show animation has finished and the ticker may scroll.</summary>
        public bool CanRun => mCanRun;
        /// <summary>True while the scroll loop coroutine is alive.</summary>
        public bool IsRunning => mUpdateCoroutine != null;

        /// <summary>The notices list this ticker listens to. Public purely as a probe seam.</summary>
        public CloneListView List { get { EnsureInit(); return mOsa; } }

        /// <summary>How many of the staggered show items are currently visible.</summary>
        public int AniShown
        {
            get
            {
                int n = 0;
                foreach (UIRedeemNoticeItem go in mAniShowItems) if (go != null && go.gameObject.activeSelf) n++;
                return n;
            }
        }

        /// <summary>Lua Start.</summary>
        private void Start()
        {
            EnsureInit();
            if (mRedeemNoticeList != null)
            {
                FillList();
            }
        }

        /// <summary>Resets the run flag, subscribes to notice changes, scrolls to the top and plays
        /// the show animation.</summary>
        private void OnEnable()
        {
            EnsureInit();
            // The show animation must finish again after each enable before OnUpdate scrolls.
            mCanRun = false;
            if (!mSubscribed)
            {
                mSubscribed = true;
                DataCenterRedeem.AddOnRedeemNoticeChange(OnRedeemNoticeDataChanged);
            }
            SetNormalizedPosition(1f); // the list starts at the top
            StartCoroutine(PlayShowAniCo());
        }

        /// <summary>Forgets the scroll loop and unsubscribes from notice changes.</summary>
        private void OnDisable()
        {
            // Unity stops a disabled object's coroutines itself, so only the handle is dropped;
            // leaving it set would make IsRunning report a dead loop.
            mUpdateCoroutine = null;
            if (!mSubscribed) return;
            mSubscribed = false;
            DataCenterRedeem.RemoveOnRedeemNoticeChange(OnRedeemNoticeDataChanged);
        }

        /// <summary>Show animation: the show items appear one by one with a 0.1 s stagger, then after
        /// 0.5 s the list takes over.</summary>
        private System.Collections.IEnumerator PlayShowAniCo()
        {
            // With no notices there is nothing to stagger, so the ticker is released at once and
            // the list stays at full alpha.
            if (mRedeemNoticeList == null || mRedeemNoticeList.Count == 0) { OnShowEnd(); yield break; }
            WaitForSeconds wait = new WaitForSeconds(0.1f);
            // The list is hidden while the show items play, so the two never appear together.
            if (mOsaCanvasGp != null) mOsaCanvasGp.alpha = 0f;
            if (mGoAniShow != null) mGoAniShow.SetActive(true);
            foreach (UIRedeemNoticeItem go in mAniShowItems) if (go != null) go.gameObject.SetActive(false);
            yield return wait;
            for (int i = 0; i < mRedeemNoticeList.Count; i++)
            {
                if (i < mAniShowItems.Count && mAniShowItems[i] != null)
                {
                    mAniShowItems[i].gameObject.SetActive(true);
                    mAniShowItems[i].SetDisplay(mRedeemNoticeList[i]);
                }
                // Stops the loop once every show item is used, so notices beyond the item count
                // get no item and add no extra wait.
                if (i == mAniShowItems.Count - 1) break; // no wait after the last show item
                yield return wait;
            }
            yield return new WaitForSeconds(0.5f);
            OnShowEnd();
        }

        /// <summary>Ends the show animation: goAniShow off, the list's canvas group back to alpha 1,
        /// then the ticker may run.</summary>
        private void OnShowEnd()
        {
            if (mGoAniShow != null) mGoAniShow.SetActive(false);
            if (mOsaCanvasGp != null) mOsaCanvasGp.alpha = 1f;
            mCanRun = true;
        }

        /// <summary>Restarts the scroll loop while the component is active.</summary>
        private void StartRun()
        {
            StopRun();
            if (isActiveAndEnabled) mUpdateCoroutine = StartCoroutine(RunCo());
        }

        /// <summary>Calls OnUpdate every frame.</summary>
        private System.Collections.IEnumerator RunCo()
        {
            while (true)
            {
                OnUpdate();
                yield return null;
            }
        }

        /// <summary>Stops the scroll loop, if any.</summary>
        private void StopRun()
        {
            if (mUpdateCoroutine != null) StopCoroutine(mUpdateCoroutine);
            mUpdateCoroutine = null;
        }

        private ScrollRect Scroll => mOsa != null ? mOsa.GetComponent<ScrollRect>() : null;

        private void SetNormalizedPosition(float v)
        {
            ScrollRect s = Scroll;
            if (s != null) s.verticalNormalizedPosition = Mathf.Clamp01(v);
        }

        /// <summary>One scroll step: skipped while the list is dragged, before any notice arrives or
        /// before the show animation has ended.</summary>
        private void OnUpdate()
        {
            ScrollRect s = Scroll;
            // Count is read from mOsa only after Scroll is non-null, which itself requires mOsa to
            // be non-null.
            if (s == null || mOsa.Count <= 0) return;
            if (mDragging) return;
            if (mRedeemNoticeList == null) return;
            if (!mCanRun) return;
            // A zero or negative autoScrollSecs falls back to 50 so speed never becomes zero and
            // the division below never yields infinity.
            float dt = mAutoScrollSecs > 0f ? mAutoScrollSecs : 50f;
            float speed = dt / 50f * mRedeemNoticeList.Count;
            // The step is 1/speed of the full normalized range per second, so one pass takes
            // 50/autoScrollSecs × Count... inverse: with autoScrollSecs 50 and 5 notices, speed is
            // 5 and the position drops 0.2 per second, so a full pass from top to bottom takes 5
            // s; doubling autoScrollSecs halves the pass time.
            float durationFrame = 1f / speed;
            // The clamp in SetNormalizedPosition holds the position at 0 once the bottom is
            // reached; nothing here wraps it back to the top.
            SetNormalizedPosition(s.verticalNormalizedPosition - durationFrame * Time.deltaTime);
        }

        /// <summary>Rebuilds the notice texts; an empty list stops the ticker and hides goContent,
        /// otherwise goContent shows, the ticker runs and the list is refilled.</summary>
        private void OnRedeemNoticeDataChanged(List<DataRedeemNotice> list)
        {
            // The handler can fire after the object is destroyed; Unity's overloaded null check
            // catches that case.
            if (this == null || list == null) return;
            EnsureInit();
            mRedeemNoticeList = GetNoticeTextList(list);
            if (mRedeemNoticeList.Count == 0)
            {
                StopRun();
                if (mGoContent != null) mGoContent.SetActive(false);
            }
            else
            {
                if (mGoContent != null) mGoContent.SetActive(true);
                // StartRun stops any old loop first, so repeated data changes never leave two
                // loops writing the position.
                StartRun();
                FillList();
            }
        }

        /// <summary>One notice text per record, in record order; blank texts are dropped.</summary>
        public static List<string> GetNoticeTextList(List<DataRedeemNotice> notices)
        {
            List<string> ret = new List<string>();
            foreach (DataRedeemNotice redeemNotice in notices)
            {
                string text = redeemNotice.GetRedeemWindowNoticeText();
                // Notices with an empty text are dropped; a null text is not equal to "" and is
                // kept.
                if (text != "") ret.Add(text);
            }
            return ret;
        }

        /// <summary>Fills the list view, each item showing its own two-line text.</summary>
        private void FillList()
        {
            if (mOsa == null || mRedeemNoticeList == null) return;
            HookDrag();
            List<string> texts = mRedeemNoticeList;
            mOsa.Fill(texts.Count, (go, i) =>
            {
                UIRedeemNoticeItem view = go.GetComponent<UIRedeemNoticeItem>();
                if (view != null) view.SetDisplay(texts[i]);
            });
        }

        /// <summary>Pauses the ticker while the list is dragged.</summary>
        private void HookDrag()
        {
            // The flag keeps repeated fills from adding duplicate drag listeners.
            if (mDragHooked || mOsa == null) return;
            mDragHooked = true;
            EventTriggerUtil.Add(mOsa.gameObject, EventTriggerType.BeginDrag, e => mDragging = true);
            EventTriggerUtil.Add(mOsa.gameObject, EventTriggerType.EndDrag, e => mDragging = false);
        }
    }

    /// <summary>A notice item: textName on the first line, textRedeem on the second.</summary>
    [PortOf("UIRedeemNoticeItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIRedeemNoticeItem : MonoBehaviour
    {
        private LuaHost mHost;
        private RTLTextMeshPro mTextName;
        private RTLTextMeshPro mTextRedeem;

        private void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            mTextName = mHost.Obj<RTLTextMeshPro>("textName");
            mTextRedeem = mHost.Obj<RTLTextMeshPro>("textRedeem");
        }

        /// <summary>Splits at newlines: the first line is the name, the second the redeem text;
        /// a missing line is an empty string, never null.</summary>
        public static void Split(string str, out string name, out string redeem)
        {
            // A null string splits as an empty one, giving one empty part; lines past the second
            // are ignored.
            string[] parts = (str ?? "").Split('\n');
            name = parts.Length > 0 ? parts[0] : "";
            redeem = parts.Length > 1 ? parts[1] : "";
        }

        /// <summary>Line one into textName, line two into textRedeem, each only when its widget is
        /// assigned.</summary>
        public void SetDisplay(string str)
        {
            EnsureInit();
            Split(str, out string name, out string redeem);
            if (mTextName != null) mTextName.text = name;
            if (mTextRedeem != null) mTextRedeem.text = redeem;
        }

        /// <summary>Probe seam — the display path itself never reads texts back.</summary>
        public string NameText
        {
            get
            {
                EnsureInit();
                // Reads OriginalText first, falling back to text when it is null.
                return mTextName != null ? mTextName.OriginalText ?? mTextName.text : null;
            }
        }
        public string RedeemText
        {
            get
            {
                EnsureInit();
                return mTextRedeem != null ? mTextRedeem.OriginalText ?? mTextRedeem.text : null;
            }
        }
    }

    // ==================== UIRedeemRecord.lua ====================

    /// <summary>A redeem-record row: number, phone or mail, created date, and the state text with
    /// its ok/error icon.</summary>
    [PortOf("UIRedeemRecord.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIRedeemRecord : MonoBehaviour
    {
        /// <summary>
        /// The non-red state text colour.
        /// </summary>
        private static readonly Color OkColor = new Color(0.19f, 0.49f, 0.13f, 1f);
        private LuaHost mHost;

        public void SetRecord(DataRedeemRecord record)
        {
            if (mHost == null) mHost = LuaHost.Of(this);
            if (record == null)
            {
                Debug.LogError("[Clone redeem] an empty redeem record was passed");
                return;
            }
            TMP_Text textNum = mHost.Obj<TMP_Text>("textNum");
            TMP_Text textPhone = mHost.Obj<TMP_Text>("textPhone");
            TMP_Text textDate = mHost.Obj<TMP_Text>("textDate");
            if (textNum != null) textNum.text = record.GetJQNum().ToString(CultureInfo.InvariantCulture);
            if (textPhone != null) textPhone.text = RedeemRules.RecordPhoneText(record.GetPhoneNum(), record.GetUserEmail());
            if (textDate != null) textDate.text = record.GetCreateDate();
            SetStateInfo(record);
        }

        private void SetStateInfo(DataRedeemRecord record)
        {
            RedeemRecordStyle style = RedeemRules.RecordStyle(record.GetState());
            TMP_Text textState = mHost.Obj<TMP_Text>("textState");
            if (textState != null)
            {
                textState.color = style.Red ? Color.red : OkColor;
                textState.text = Lang.Tr(style.TextKey);
            }
            GameObject ok = mHost.Go("okIcon");
            GameObject error = mHost.Go("errorIcon");
            if (ok != null) ok.SetActive(style.OkIcon);
            if (error != null) error.SetActive(style.ErrorIcon);
        }
    }

    // ==================== UIRedeemRecordList.lua ====================

    /// <summary>The record list: one page object per page index, and the next page is pulled when
    /// a drag ends at the bottom of the vertical scroll.</summary>
    [PortOf("UIRedeemRecordList.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIRedeemRecordList : MonoBehaviour
    {
        private LuaHost mHost;
        private UITableSlot mSlot;
        private ScrollRect mScroll;
        private readonly List<UIRedeemRecordPage> mPages = new List<UIRedeemRecordPage>();
        private bool mDragHooked;

        private void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            mSlot = mHost.Port<UITableSlot>("slot");
            mScroll = mHost.Obj<ScrollRect>("scroll");
            if (mScroll != null && !mDragHooked)
            {
                mDragHooked = true;
                EventTriggerUtil.Add(mScroll.gameObject, EventTriggerType.EndDrag, OnEndDrag);
            }
        }

        /// <summary>The pages loaded so far, in load order.</summary>
        public IReadOnlyList<UIRedeemRecordPage> Pages => mPages;

        private void OnEnable()
        {
            EnsureInit();
            ClearRecords();
        }

        /// <summary>Every loaded page is cleared from the slot, the list emptied and the scroll put
        /// back to the top; nothing happens while no page is loaded.</summary>
        private void ClearRecords()
        {
            // Without loaded pages the slot is left alone and the scroll position is not reset.
            if (mPages.Count == 0) return;
            RedeemTableSlot.Clear(mSlot);
            mPages.Clear();
            if (mScroll != null) mScroll.verticalNormalizedPosition = 1f;
        }

        /// <summary>Creates the pages up to the 1-based index and hands the records to that page;
        /// an index below 1 is ignored.</summary>
        public void SetRecords(List<DataRedeemRecord> records, int index)
        {
            EnsureInit();
            if (index < 1) return;
            EnsureCapacity(index);
            // Indexes are 1-based; page 3 lives at mPages[2].
            mPages[index - 1].SetRecords(records, index);
        }

        /// <summary>Loads the missing pages in ascending order — a missing prefab stops the loop
        /// with a warning.</summary>
        private void EnsureCapacity(int index)
        {
            // If a page fails to load, mPages stays shorter than index, so the indexing after
            // EnsureCapacity depends on the prefab loading.
            while (mPages.Count < index)
            {
                UIRedeemRecordPage page = RedeemTableSlot.Load<UIRedeemRecordPage>(mSlot, "UIRedeemRecordPage");
                if (page == null)
                {
                    Debug.LogWarning("[Clone redeem] the record page prefab is not imported");
                    return;
                }
                mPages.Add(page);
            }
        }

        /// <summary>Pulls the next page when the drag ends with the scroll at the bottom.</summary>
        private void OnEndDrag(PointerEventData eventData)
        {
            // The 0.001 threshold treats a position just above 0 as the bottom.
            if (mScroll != null && mScroll.verticalNormalizedPosition < 0.001f) TryPullNext();
        }

        /// <summary>Pulls the next page while fewer pages are loaded than the reported page count.</summary>
        public void TryPullNext()
        {
            int curPageCount = mPages.Count;
            int count = DataCenterRedeem.GetRedeemPageCount();
            // Holds when the reported page count is 0 or every page is loaded, so no request goes
            // past the last page.
            if (curPageCount >= count) return;
            // The next page index is one more than the loaded count, matching the 1-based indexing
            // of SetRecords.
            DataCenterRedeem.PullRedeemRecords(curPageCount + 1);
        }
    }

    /// <summary>One record page: a table slot filled with record rows.</summary>
    [PortOf("UIRedeemRecordPage.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIRedeemRecordPage : MonoBehaviour
    {
        private UITableSlot mSlot;

        /// <summary>Rows loaded by the last SetRecords; skipped empty records never count.</summary>
        public int RowCount { get; private set; }

        /// <summary>Clears the page and loads each record in list order, ignoring `index`; a null
        /// list only runs the clear.</summary>
        public void SetRecords(List<DataRedeemRecord> records, int index)
        {
            if (mSlot == null) mSlot = LuaHost.Of(this).Port<UITableSlot>("slot");
            RedeemTableSlot.Clear(mSlot);
            RowCount = 0;
            if (records == null) return;
            foreach (DataRedeemRecord redeemRecord in records) LoadRecord(redeemRecord);
        }

        /// <summary>An empty record is reported and skipped; otherwise a row is loaded and filled,
        /// and counted when its prefab loads.</summary>
        private void LoadRecord(DataRedeemRecord record)
        {
            if (record == null)
            {
                Debug.LogError("[Clone redeem] an empty record was passed");
                return;
            }
            UIRedeemRecord go = RedeemTableSlot.Load<UIRedeemRecord>(mSlot, "UIRedeemRecord");
            if (go == null) return;
            go.SetRecord(record);
            RowCount++;
        }
    }

    // ==================== UIRedeemRecordWindow.lua ====================

    /// <summary>The exchange-record window: pulls the first page on show; empty data swaps to the
    /// empty state.</summary>
    [PortOf("UIRedeemRecordWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIRedeemRecordWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        private LuaHost mHost;
        private UIRedeemRecordList mList;
        private GameObject mEmptyObj;
        private GameObject mRecordObj;
        private bool mSubscribed;

        private void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            mList = mHost.Port<UIRedeemRecordList>("recordList");
            mEmptyObj = mHost.Go("emptyObj");
            mRecordObj = mHost.Go("recordObj");
        }

        public void BeforeShow() { }

        public void OnShow()
        {
            EnsureInit();
            // Removing first keeps a second OnShow without OnHide from registering the callback
            // twice.
            if (mSubscribed) DataCenterRedeem.RemoveOnRedeemRecordsChange(OnRecordsChange);
            mSubscribed = true;
            DataCenterRedeem.AddOnRedeemRecordsChange(OnRecordsChange);
            // Always pulls from page 1; pages are appended as later pages arrive.
            DataCenterRedeem.PullRedeemRecords(1);
        }

        public void BeforeHide() { }

        public void OnHide()
        {
            if (!mSubscribed) return;
            mSubscribed = false;
            DataCenterRedeem.RemoveOnRedeemRecordsChange(OnRecordsChange);
        }

        private void OnDestroy()
        {
            if (mSubscribed) DataCenterRedeem.RemoveOnRedeemRecordsChange(OnRecordsChange);
        }

        /// <summary>Empty data swaps to the empty-state root, non-empty to the record root; the list
        /// gets the records regardless, even null or empty.</summary>
        private void OnRecordsChange(List<DataRedeemRecord> records, int pageIndex)
        {
            if (this == null) return;
            EnsureInit();
            // An empty page switches to the empty-state root even when it is not the first page.
            bool empty = records == null || !(records.Count > 0);
            if (mEmptyObj != null) mEmptyObj.SetActive(empty);
            if (mRecordObj != null) mRecordObj.SetActive(!empty);
            if (mList != null) mList.SetRecords(records, pageIndex);
        }

        public void OnButtonClick(string clicked, LuaHost target) { }
    }

    // ==================== UIRedeemRequestWindow.lua ====================

    /// <summary>The phone-card redeem window: both prices, the tax-comparing, mail and tip blocks
    /// after the operator, the captcha pull with its countdown, and the send.</summary>
    [PortOf("UIRedeemRequestWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIRedeemRequestWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        /// <summary>The name this window is registered and opened under.</summary>
        public const string WindowName = "UIRedeemRequestWindow";

        /// <summary>The captcha msKey for the phone-card exchange.</summary>
        private const int MsKeyExchangePhoneCard = 1;

        private LuaHost mHost;
        private TMP_Text mPrePrice;
        private TMP_Text mAfterPrice;
        private TMP_InputField mInputPhone;
        private TMP_InputField mInputToken;
        private TMP_InputField mMailText;
        private GameObject mTaxObj;
        private GameObject mTextFieldObj;
        private GameObject mMailObj;
        private GameObject mXJTip;
        private UICountDown mCountDown;
        private DataRedeem mData;
        private bool mCanSend;
        private bool mRejected;
        private bool mSubscribed;

        private void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            mPrePrice = mHost.Obj<TMP_Text>("prePriceText");
            mAfterPrice = mHost.Obj<TMP_Text>("afterPriceText");
            mInputPhone = mHost.Obj<TMP_InputField>("inputPhone");
            mInputToken = mHost.Obj<TMP_InputField>("inputToken");
            mMailText = mHost.Obj<TMP_InputField>("mailText");
            mTaxObj = mHost.Go("taxObj");
            mTextFieldObj = mHost.Go("textFieldObj");
            mMailObj = mHost.Go("mailObj");
            mXJTip = mHost.Go("XJTip");
            mCountDown = mHost.Port<UICountDown>("countDown");
        }

        /// <summary>Opens the window for a redeem row, marking it rejected when asked; without a
        /// window system or a registered window a toast says it is not available yet.</summary>
        public static void ShowFor(DataRedeem data, bool rejected)
        {
            WindowSystem system = WindowSystem.Current;
            if (system == null || !WindowRegistry.Has(WindowName))
            {
                Toast.NotInCloneYet("125 UIRedeemRequestWindow");
                return;
            }
            system.UI.ShowWindow(WindowName, w =>
            {
                // The view is cast through WindowHost and Component; any other view type gives
                // null and the setup is skipped.
                UIRedeemRequestWindow win = (((w.View as WindowHost)) as Component)?.GetComponent<UIRedeemRequestWindow>();
                if (win == null) return;
                win.SetData(data);
                // Rejected is only set to true here; a reused window keeps an earlier true value.
                if (rejected) win.SetRejected(true);
            });
        }

        public bool CanSend => mCanSend;
        public bool Rejected => mRejected;
        public DataRedeem Data => mData;
        public UICountDown CountDown { get { EnsureInit(); return mCountDown; } }
        /// <summary>The alert texts raised so far.</summary>
        public readonly List<string> Alerts = new List<string>();

        public void BeforeShow() { }

        /// <summary>Clears both fields, enables the send and subscribes the finish callback.</summary>
        public void OnShow()
        {
            EnsureInit();
            ClearText();
            mCanSend = true;
            SubEvent();
        }

        public void BeforeHide() { }
        public void OnHide() { UnSubEvent(); }
        private void OnDestroy() { UnSubEvent(); }

        private void SubEvent()
        {
            if (mSubscribed) return;
            mSubscribed = true;
            DataCenterRedeem.AddOnRedeemFinish(OnRedeemFinish);
        }

        private void UnSubEvent()
        {
            if (!mSubscribed) return;
            mSubscribed = false;
            DataCenterRedeem.RemoveOnRedeemFinish(OnRedeemFinish);
        }

        /// <summary>Re-enables the send; state -2022 opens the VIP-exchange alert; -1035 clears the
        /// token field; success of a rejected redeem (state 0) clears the stored redeem phone; every
        /// state other than -2022 and -1035 hides the window.</summary>
        private void OnRedeemFinish(long id, int state)
        {
            if (this == null) return;
            mCanSend = true;
            // On -2022 and -1035 the window stays open so the player can retry.
            if (state == -2022) { DataCenterRedeem.ShowExchangeVipAlart(); return; }
            if (state == -1035)
            {
                if (mInputToken != null) mInputToken.text = "";
                return;
            }
            // The stored phone is cleared only when a rejected redeem succeeds.
            if (state == 0 && mRejected) DataCenterRedeem.ClearLastExchangePhone();
            GetComponent<WindowHost>()?.Hide();
        }

        private void ClearText()
        {
            if (mInputPhone != null) mInputPhone.text = "";
            if (mInputToken != null) mInputToken.text = "";
        }

        public void SetRejected(bool b) { mRejected = b; }

        /// <summary>Shows both prices (origin vs current), the operator's tax-comparing block with
        /// the text-field offset, the mail block when a mail is needed, and the XJTip.</summary>
        public void SetData(DataRedeem data)
        {
            EnsureInit();
            if (data == null)
            {
                Debug.LogError("[Clone redeem] an empty redeem row was passed to 125");
                return;
            }
            mData = data;
            SetPrice(data.GetOriginPropNum(), data.GetPropNum());
            bool taxArea = RedeemRules.ShowTax(data.GetOperatorId());
            bool needMail = data.IsNeedEmail();
            SetTaxComparingStyle(taxArea, needMail);
            if (mMailObj != null) mMailObj.SetActive(needMail);
            if (mXJTip != null) mXJTip.SetActive(RedeemRules.ShowXJTip(data.GetOperatorId()));
        }

        private void SetTaxComparingStyle(bool b, bool needEmail)
        {
            if (mTaxObj != null) mTaxObj.SetActive(b);
            if (mTextFieldObj != null)
                mTextFieldObj.transform.localPosition = new Vector3(0, RedeemRules.TextFieldsY(b, needEmail), 0);
        }

        private void SetPrice(long pre, long after)
        {
            if (mPrePrice != null) mPrePrice.text = pre.ToString(CultureInfo.InvariantCulture);
            if (mAfterPrice != null) mAfterPrice.text = after.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>Parses the phone field; null when it is not a valid number.</summary>
        private double? GetPhoneNum() => RedeemRules.ParsePhone(mInputPhone != null ? mInputPhone.text : null);

        private void Alert(string zhKey)
        {
            string text = Lang.Tr(zhKey);
            Alerts.Add(text);
            WindowApi.ShowAlert(text);
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "OnPullTokenClick") OnPullTokenClick();
            else if (clicked == "OnSend") OnSend();
        }

        /// <summary>Requests a captcha for the phone on the phone-card msKey; code -2022 raises the
        /// VIP-exchange alert, success starts the countdown.</summary>
        public void OnPullTokenClick()
        {
            EnsureInit();
            double? phone = GetPhoneNum();
            // The same phone check is used here and in OnSend, so both paths reject the same
            // input.
            if (phone == null) { Alert("您输入的手机号码有误"); return; }
            Dictionary<string, string> req = new Dictionary<string, string>
            {
                ["phoneNum"] = ((long)phone.Value).ToString(CultureInfo.InvariantCulture),
                ["itemId"] = (mData != null ? mData.GetItemId() : 0L).ToString(CultureInfo.InvariantCulture),
                ["msKey"] = MsKeyExchangePhoneCard.ToString(CultureInfo.InvariantCulture)
            };
            JObject r = CloneApp.Send("captcha/sendCaptcha.do", req, true);
            // The VIP check comes before the general result check, so -2022 gets its own alert and
            // no countdown.
            if (CloneApp.Ret(r) == -2022) { DataCenterRedeem.ShowExchangeVipAlart(); return; }
            // Any other failure leaves the countdown idle and shows nothing here.
            if (!HttpResult.Ok(r)) return;
            if (mCountDown != null) mCountDown.StartCountDown();
        }

        /// <summary>The send gate, then phone → token → mail, each with its own check and alert,
        /// then the phone-card redeem request.</summary>
        public void OnSend()
        {
            EnsureInit();
            if (!mCanSend) return;
            double? phone = GetPhoneNum();
            if (phone == null) { Alert("您输入的手机号码有误"); return; }
            string code = mInputToken != null ? mInputToken.text : null;
            if (string.IsNullOrEmpty(code)) { Alert("请输入验证码"); return; }
            string mail = null;
            // Mail is only checked and sent when the row needs it; otherwise null is passed.
            if (mData != null && mData.IsNeedEmail())
            {
                mail = mMailText != null ? mMailText.text : null;
                if (string.IsNullOrEmpty(mail) || !RedeemRules.IsValidEmail(mail)) { Alert("您输入的邮箱有误"); return; }
            }
            // The flag is set back to true right after the call returns.
            mCanSend = false;
            DataCenterRedeem.RedeemPhoneCard(mData, phone, code, mail);
            mCanSend = true;
        }
    }

    // ==================== UIRedeemRuleWindow.lua ====================

    /// <summary>The redeem rule window; it has no behaviour beyond the window event stubs.</summary>
    [PortOf("UIRedeemRuleWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIRedeemRuleWindow : MonoBehaviour, IWindowEvents
    {
        public void BeforeShow() { }
        public void OnShow() { }
        public void BeforeHide() { }
        public void OnHide() { }
    }
}

/*
 * Shows the player's props in a right-to-left grid, with a detail panel and a use button for the
 * selected prop, backed by the static BagWindowData store. Enabling the window subscribes to the
 * store's events, shows the wait view and requests the prop list. One frame later the reply
 * rewrites the store and raises OnRefreshData, which fills and lays out the grid and selects the
 * first cell. Selecting a cell fills the detail panel and may start a one-second countdown that
 * the next selection or OnDisable stops. The use button sends an equip request, and the store's
 * OnUsed event then marks the selected prop as in use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CloneApp = global::Clone.Runtime.CloneApp;

namespace Clone.Runtime.Windows
{
    /// <summary>BagWindow.lua — the bag grid, the selected item's details and the use button.</summary>
    [PortOf(luaFile: "BagWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class BagWindow : MonoBehaviour, IClickHandler
    {
        private static readonly Color ExpiredColor = Hex(0xB2966E);
        private static readonly Color InUseColor = Hex(0xF59528);
        /// <summary>
        /// Unpacks a 0xRRGGBB integer into an opaque Color, one byte per channel divided by 255:
        /// 0x336699 gives r 0.2, g 0.4, b 0.6.
        /// </summary>
        private static Color Hex(int rgb) => new((rgb >> 16 & 0xFF) / 255f, (rgb >> 8 & 0xFF) / 255f, (rgb & 0xFF) / 255f, 1f);

        /// <summary>
        /// A remaining time above this shows a whole-day label; at or below it, SetLeftTime starts
        /// a live countdown.
        /// </summary>
        private const int DaySeconds = 86400;
        private const long RamadanGiftPropId = 7004;

        private LuaHost mHost;
        private CloneListView mOsa;                 // the bag grid ListView
        private GameObject mBtnUse;
        private GameObject mWaitObj;
        private GameObject mBagPanel;
        private GameObject mGoHeadFrame;
        private UIPropIcon mItemIcon;
        private RTLTextMeshPro mTxtName;
        private RTLTextMeshPro mTxtTime;
        private RTLTextMeshPro mTxtDesc;
        private RTLTextMeshPro mTxtState;
        private RTLTextMeshPro mTxtNumDesc;
        /// <summary>
        /// The cell whose prop fills the detail panel; its highlight is cleared when a different
        /// cell is selected.
        /// </summary>
        private BagItem mSelectItem;
        /// <summary>
        /// At most one countdown runs; SetSelect and BagClose stop it before it is replaced or
        /// dropped.
        /// </summary>
        private Coroutine mLastTimeCo;
        /// <summary>
        /// Realtime of the last data refresh; realLastTime values are counted down from this
        /// moment, not from selection time.
        /// </summary>
        private float mOpenWindowTime;
        private bool mInit;

        public BagItem SelectedItem => mSelectItem;
        /// <summary>
        /// Calls Init so that other code can reach the list view before OnEnable has run.
        /// </summary>
        public CloneListView Grid { get { Init(); return mOsa; } }

        void Init()
        {
            // The lookups run once per component; later calls from OnEnable or Grid return at
            // once.
            if (mInit)
            {
                return;
            }
            mInit = true;
            mHost = LuaHost.Of(this);
            // Stays null when "osa" has no CloneListView, and RefreshData then only leaves the
            // wait view.
            mOsa = mHost.Go("osa")?.GetComponent<CloneListView>();
            mBtnUse = mHost.Go("btnUse");
            mItemIcon = mHost.Port<UIPropIcon>("itemIcon");
            mGoHeadFrame = mHost.Go("goHeadFrame");
            mTxtName = mHost.Obj<RTLTextMeshPro>("txtName");
            mTxtTime = mHost.Obj<RTLTextMeshPro>("txtTime");
            mTxtDesc = mHost.Obj<RTLTextMeshPro>("txtDesc");
            mTxtState = mHost.Obj<RTLTextMeshPro>("txtState");
            mTxtNumDesc = mHost.Obj<RTLTextMeshPro>("txtNumDesc");
            mWaitObj = mHost.Go("waitObj");
            mBagPanel = mHost.Go("bagPanel");
        }

        // --- lifecycle ---

        void OnEnable()
        {
            Init();
            InitEvent();
            // The wait view stays up until RefreshData answers the request sent on the next line.
            SetWaitView(true);
            BagWindowData.GetBagData();
        }

        void OnDisable()
        {
            // Pairs with InitEvent, so a hidden window stops reacting to the static store events.
            RemoveEvent();
            BagClose();
        }

        private void SetWaitView(bool wait)
        {
            mWaitObj?.SetActive(wait);
            mBagPanel?.SetActive(!wait);
        }

        // --- RefreshBag ---

        void InitEvent()
        {
            // Removing first means each handler is attached once, however often InitEvent runs.
            RemoveEvent();
            BagWindowData.OnUsed += OnUsedItem;
            BagWindowData.OnRefreshData += RefreshData;
        }

        void RemoveEvent()
        {
            BagWindowData.OnUsed -= OnUsedItem;
            BagWindowData.OnRefreshData -= RefreshData;
        }

        void RefreshData()
        {
            // The static events can still hold this handler after Unity destroys the component,
            // and Unity's overloaded == reports a destroyed object as null.
            if (this == null)
            {
                return;
            }
            SetWaitView(false);
            // Restarts the countdown baseline, because realLastTime has just been refreshed from
            // the server reply.
            mOpenWindowTime = Time.realtimeSinceStartup;
            var list = BagWindowData.GetBagShowList();

            if (mOsa == null)
            {
                return;
            }
            // Fill receives the count and a callback, and the callback gets each cell's GameObject
            // and index into the captured list.
            mOsa.Fill(list.Count, (go, i) =>
            {
                go.GetComponentInChildren<BagItem>(true)?.SetInfo(this, list[i], i);
            });
            // Runs after Fill because it rewrites anchor, pivot, size and position of every cell
            // Fill produced.
            LayoutCellGroups(mOsa);

            // Seed the selection on the first cell.
            if (mOsa.Count > 0)
            {
                mOsa.Items[0].GetComponentInChildren<BagItem>(true)?.OnClickBtn();
            }
        }

        // Cells are laid out right to left, at most MaxCellsPerRow per row.
        public const float CellSize = 140f;
        public const float CellGap = 10f;
        public const float GroupPaddingRight = 11f;
        public const float GroupPaddingTop = 7f;
        public const int MaxCellsPerRow = 6;

        /// <summary>
        /// Places cells from the right edge leftwards and then sizes the content to fit the rows.
        /// With a viewport 950 wide, padRight 0 and padTop 0, contentW is 939 and perRow is 6. Cell
        /// 0 sits at x 799 and cell 1 at x 649. Cell 6 starts row 1 at x 799, y -(147 + spacing +
        /// 7).
        /// </summary>
        private static void LayoutCellGroups(CloneListView lv)
        {
            if (lv == null || lv.Count == 0 || lv.content == null)
            {
                return;
            }
            // The viewport width is used when present, and the list's own rect otherwise. Right
            // padding is taken off before fitting cells.
            float contentW = (lv.viewport != null ? lv.viewport.rect.width : ((RectTransform)lv.transform).rect.width) - lv.padRight - GroupPaddingRight;
            // Counts cells of 140 plus a 10 gap that fit, since the last cell needs no gap. The
            // result is clamped to 1 to 6, so a narrow view still gets one column.
            int perRow = Mathf.Max(1, Mathf.Min(MaxCellsPerRow, Mathf.FloorToInt((contentW + CellGap) / (CellSize + CellGap))));
            for (int i = 0; i < lv.Count; i++)
            {
                int row = i / perRow, col = i % perRow;
                var rt = (RectTransform)lv.Items[i].transform;
                rt.anchorMin = rt.anchorMax = new Vector2(0, 1);
                rt.pivot = new Vector2(0, 1);
                rt.sizeDelta = new Vector2(CellSize, CellSize);
                rt.anchoredPosition = new Vector2(contentW - CellSize - col * (CellSize + CellGap), -(lv.padTop + row * (CellSize + lv.spacing + GroupPaddingTop) + GroupPaddingTop));
            }
            // Rounds up, so 13 cells at 6 per row make 3 rows.
            int rows = (lv.Count + perRow - 1) / perRow;
            // Keeps the content width and sets its height to the padding plus 147 per row plus
            // spacing between rows. The scroll range therefore covers every cell.
            lv.content.sizeDelta = new Vector2(lv.content.sizeDelta.x, lv.padTop + lv.padBottom + rows * (CellSize + GroupPaddingTop) + (rows - 1) * lv.spacing);
        }

        // --- SetSelect ---

        public void SetSelect(BagItem item)
        {
            // A prop missing from the store leaves the panel, the selection and any running
            // countdown untouched.
            var propInfo = BagWindowData.GetPropInfoByPropId(item.GetPropId());
            if (propInfo == null)
            {
                return;
            }

            if (mLastTimeCo != null)
            {
                StopCoroutine(mLastTimeCo);
                mLastTimeCo = null;
            }
            // Only the old cell's highlight is cleared here; the new cell's highlight is not set
            // in this method.
            if (mSelectItem != null && mSelectItem != item)
            {
                mSelectItem.SetSelectImg(false);
            }
            mSelectItem = item;

            if (mTxtState != null)
            {
                mTxtState.text = "";
            }
            SetItemImg(propInfo);
            if (mTxtName != null)
            {
                mTxtName.text = propInfo.name;
            }

            mTxtNumDesc?.gameObject.SetActive(false);
            if (mTxtDesc != null)
            {
                mTxtDesc.text = propInfo.desc;
            }

            bool notUsed = propInfo.isUsed == 0;
            bool canUse = !propInfo.notEquipable;
            bool smallType3 = propInfo.smallType == 3;
            // Shown for an unequipped, equippable prop, or for any smallType 3 prop even when
            // equipped. A prop with isUsed 1 and smallType 2 hides the button.
            mBtnUse?.SetActive((notUsed && canUse) || smallType3);
            SetLeftTime(propInfo);
        }

        // --- FormatRestTime ---

        private void SetLeftTime(BagPropInfo data)
        {
            // realLastTime is read as seconds left at refresh time, minus whole seconds elapsed
            // since then, rounded up. A realLastTime of 0 shows the fixed label. With realLastTime
            // 90000 and 5 s elapsed, 89995 shows 2 days. With 3700 and 3 s elapsed, 3697 shows
            // 01:01:37 and the countdown starts.
            int seconds = (int)data.realLastTime - GetOpenWindowSeconds();
            if (data.realLastTime == 0)
            {
                SetTime(Lang.Tr("永久"));
                return;
            }
            if (seconds > DaySeconds)
            {
                SetTime(Lang.Tr("{1}天", Seconds2Day(seconds)));
                return;
            }
            SetTime(TimeFormatForSeconds(seconds));
            mLastTimeCo = StartCoroutine(LastTimeCo(seconds));
        }

        private void SetTime(string s)
        {
            if (mTxtTime != null)
            {
                mTxtTime.text = s;
            }
        }

        private IEnumerator LastTimeCo(int seconds)
        {
            while (seconds > 0)
            {
                yield return new WaitForSecondsRealtime(1f);
                // Ticks once per real-time second, so the display also moves while Time.timeScale
                // is 0. Reaching zero marks the prop expired.
                SetTime(TimeFormatForSeconds(--seconds));
            }
            SetItemExpired();
        }

        private int GetOpenWindowSeconds() => Mathf.CeilToInt(Time.realtimeSinceStartup - mOpenWindowTime);

        /// <summary>
        /// Below one day this returns 0; otherwise it rounds up, so 86401 seconds gives 2.
        /// </summary>
        private static int Seconds2Day(float seconds) => seconds < DaySeconds ? 0 : Mathf.CeilToInt(seconds / DaySeconds);

        private static string TimeFormatForSeconds(int seconds)
        {
            if (seconds <= 0)
            {
                return "00:00:00";
            }
            // Hours come from TotalHours, so they do not wrap at 24: 86400 seconds formats as
            // 24:00:00. Zero or negative input returns 00:00:00 before this point.
            var t = new TimeSpan(0, 0, seconds);
            var inv = CultureInfo.InvariantCulture;
            return ((int)t.TotalHours).ToString("00", inv) + ":" + t.Minutes.ToString("00", inv) + ":" + t.Seconds.ToString("00", inv);
        }

        // --- SetItemExpired ---

        private void SetItemExpired()
        {
            // Runs when the countdown reaches zero. It hides the use button and shows the expired
            // state, but leaves the prop in the grid.
            if (mBtnUse != null && mBtnUse.activeSelf)
            {
                mBtnUse.SetActive(false);
            }
            if (mTxtState != null)
            {
                mTxtState.text = Lang.Tr("已过期");
                mTxtState.color = ExpiredColor;
            }
        }

        // --- SetItemImg ---

        private void SetItemImg(BagPropInfo prop)
        {
            // Head frames (smallType 2) render as the frame on the avatar.
            if (prop.smallType == 2)
            {
                mItemIcon?.gameObject.SetActive(false);
                mGoHeadFrame?.SetActive(true);
                // The avatar is drawn with the current profile picture and sex, with this prop id
                // used as its frame.
                WindowArt.SetAvatar(mGoHeadFrame, UserProfileData.AvatarUrl, UserProfileData.SexType, (int)prop.propId);
                return;
            }
            mItemIcon?.gameObject.SetActive(true);
            mGoHeadFrame?.SetActive(false);
            mItemIcon?.LoadPropIcon((int)prop.propId);
        }

        // --- OnUsedItem ---

        private void OnUsedItem(IList<long> propIds)
        {
            // Ignores replies for props other than the selected one, and calls that arrive after
            // the component is destroyed.
            if (this == null || mSelectItem == null || !propIds.Contains(mSelectItem.GetPropId()))
            {
                return;
            }
            mBtnUse?.SetActive(false);
            if (mTxtState != null)
            {
                mTxtState.text = Lang.Tr("正在使用");
                mTxtState.color = InUseColor;
            }
        }

        // --- BagClose ---

        private void BagClose()
        {
            if (mLastTimeCo != null)
            {
                StopCoroutine(mLastTimeCo);
                mLastTimeCo = null;
            }
        }

        // --- event handlers ---

        public void OnButtonClick(string clicked, LuaHost target)
        {
            // OnClickBtnAll is accepted and does nothing; any other unknown button name shows the
            // not-available toast.
            switch (clicked)
            {
                case "OnClickBtnUse": OnClickBtnUse(); break;
                case "OnClickBtnAll": break;
                default: Toast.NotInCloneYet(clicked); break;
            }
        }

        // Equip the selected prop.
        private void OnClickBtnUse()
        {
            if (mSelectItem == null)
            {
                return;
            }
            var selectProp = BagWindowData.GetPropInfoByPropId(mSelectItem.GetPropId());
            // smallType 3 props never send an equip request. Only RamadanGiftPropId shows an
            // alert; other props of that type return silently. A prop missing from the store falls
            // through to the request.
            if (selectProp != null && selectProp.smallType == 3)
            {
                if (selectProp.propId == RamadanGiftPropId)
                {
                    WindowApi.ShowAlert(Lang.Tr("活动已结束"));
                }
                return;
            }
            BagWindowData.EquipPropByIds(new List<long> { mSelectItem.GetPropId() });
        }
    }

    /// <summary>A bag prop row the bag surfaces read.</summary>
    public sealed class BagPropInfo
    {
        public long propId;
        public long? smallType;
        public string desc, name, icon;
        public bool showBag;
        public long propNum;
        public long realLastTime;
        public int isUsed;
        public int rarity;
        public bool notEquipable;
    }

    /// <summary>users/BagWindowData.lua — the local prop snapshot store the bag, bank and task surfaces read.</summary>
    public static class BagWindowData
    {
        public const long SmallTypeHeadFrame = 2, SmallTypeCommon = 3;

        private static readonly Dictionary<long, BagPropInfo> sPropDic = new Dictionary<long, BagPropInfo>();
        private static Dictionary<long, (int rarity, bool notEquipable)> sExtra;    // prop extra table, malformed rows dropped
        private static SessionInfo sSession;            // the snapshot is re-seeded whenever the session changes

        public static event Action OnRefreshData;
        public static event Action<IList<long>> OnUsed;

        /// <summary>
        /// Runs when play starts, before the first scene loads, so static state from an earlier
        /// play session in the editor does not carry over.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        static void ResetStatics()
        {
            sPropDic.Clear();
            sExtra = null;
            sSession = null;
            sEquippedHeadFrame = null;
            sSessionReady = false;
            sPhoneCards = 0;
        }

        // Re-seed each session so a relogin never reads the previous run's prop table.
        private static void EnsureSession()
        {
            // The session is compared by reference, so only a new session object triggers a
            // reseed. sSessionReady stays false while propUsingList is applied, and SetEquipped
            // then skips the profile refresh during seeding.
            var session = CloneApp.Session;
            if (session == sSession)
            {
                return;
            }
            sSession = session;
            sPropDic.Clear();
            sEquippedHeadFrame = null;
            sSessionReady = false;

            // Seed the equipped props from the login snapshot's propUsingList.
            if (session?.Hall?["userData"]?["propUsingList"] is JArray propUsingList)
            {
                foreach (var token in propUsingList)
                {
                    SetEquipped((long)token);
                }
            }
            sSessionReady = true;

            // The phone card count is read from mainPropMap under the key "7000" and is 0 when
            // missing.
            sPhoneCards = (long?)session?.Hall?["userData"]?["mainPropMap"]?[7000.ToString(CultureInfo.InvariantCulture)] ?? 0;
        }
        /// <summary>
        /// Holds the phone card count separately from sPropDic. It is changed only through
        /// SetPhoneCardNum and reseeded per session.
        /// </summary>
        private static long sPhoneCards;
        private static bool sSessionReady;

        // --- Bank card helpers ---

        public static event Action<long, long> OnPropNumChange;     // (propId, remaining)

        public static long GetPhoneCardNum() { EnsureSession(); return sPhoneCards; }

        public static void SetPhoneCardNum(long num, bool needInvoke)
        {
            // Runs EnsureSession first, so a pending session reseed cannot overwrite the value
            // assigned here on the next read.
            EnsureSession();
            sPhoneCards = num;
            if (needInvoke)
            {
                OnPropNumChange?.Invoke(7000, sPhoneCards);
            }
        }

        public static void DecPhoneCardNum(long num, bool needInvoke) => SetPhoneCardNum(GetPhoneCardNum() - num, needInvoke);
        public static void AddPhoneCardNum(long num, bool needInvoke) => SetPhoneCardNum(GetPhoneCardNum() + num, needInvoke);

        public static void GetBagData()
        {
            EnsureSession();
            var ans = CloneApp.Send("bag/getAllProps.do");
            // The reply is handled one frame later through NextFrame, so OnRefreshData fires after
            // the caller, such as OnEnable, has returned.
            CloneRunner.Run(NextFrame(() => OnGetAllProps(ans)));
        }

        /// <summary>
        /// A missing reply, a nonzero result code or a missing data array leaves the store
        /// unchanged and raises no refresh. The window then keeps its wait view.
        /// </summary>
        private static void OnGetAllProps(JObject info)
        {
            if (info == null || CloneApp.Ret(info) != 0 || !(info["data"] is JArray data))
            {
                return;
            }

            var seen = new HashSet<long>();
            foreach (JToken item in data)          // overwrite step
            {
                // A row without propId is read as id 0. A row whose id has no prop config is still
                // marked seen but creates no entry.
                var propId = ((long?)item["propId"]).GetValueOrDefault();
                seen.Add(propId);
                // Existing objects are updated in place, so isUsed, which this reply does not
                // carry, survives the refresh.
                var info2 = GetOrCreateBagPropInfo(propId);
                if (info2 != null)
                {
                    info2.propNum = ((long?)item["propNum"]).GetValueOrDefault();
                    info2.realLastTime = ((long?)item["realLastTime"]).GetValueOrDefault();
                }
            }
            // Props missing from the reply are dropped, including ones seeded from propUsingList.
            // ToList copies the keys so removal does not disturb enumeration.
            foreach (var propId in sPropDic.Keys.ToList())  // remove step
            {
                if (!seen.Contains(propId))
                {
                    sPropDic.Remove(propId);
                }
            }
            OnRefreshData?.Invoke();
        }

        public static BagPropInfo GetPropInfoByPropId(long propId)
        {
            EnsureSession();
            return sPropDic.TryGetValue(propId, out var v) ? v : null;
        }

        public static List<BagPropInfo> GetBagShowList()
        {
            EnsureSession();
            // The sort is ascending on one key: smallType times 1000, plus 10 if equipped, plus
            // rarity. A smallType 2 prop with rarity 5 unequipped scores 2005 and sorts before an
            // equipped one with rarity 3, which scores 2013, as long as rarity stays below 10. A
            // missing smallType counts as 0.
            return sPropDic.Values.Where(p => p.showBag)
                .OrderBy(p => p.isUsed * 10 + p.smallType.GetValueOrDefault() * 1000 + p.rarity)
                .ToList();
        }

        // CanEquipProp: absent from config or equippable.
        private static bool CanEquipProp(long id) => PropConfig.Get(id) == null || !Extra(id).notEquipable;

        public static void EquipPropByIds(IList<long> ids)
        {
            if (ids == null || ids.Count < 1)
            {
                return;
            }
            foreach (long id in ids)
            {
                // One non-equippable id cancels the whole request, and nothing is sent.
                if (!CanEquipProp(id))
                {
                    return;
                }
            }
            SendEquipReq(ids);
        }

        private static void SendEquipReq(IList<long> ids)
        {
            var body = new Dictionary<string, string>
            {
                ["usePropIds"] = $"[{string.Join(",", ids)}]",
            };
            var ans = CloneApp.Send("bag/useProp.do", body);
            CloneRunner.Run(NextFrame(() =>
            {
                // On failure no prop changes state and OnUsed is not raised.
                if (!HttpResult.Ok(ans))
                {
                    return;
                }
                foreach (long id in ids)
                {
                    SetEquipped(id);
                }
                OnUsed?.Invoke(ids);
            }));
        }

        /// <summary>
        /// Marks a prop as equipped, creating its store entry from config if needed. Ids without
        /// config are ignored.
        /// </summary>
        private static void SetEquipped(long id)
        {
            var info = GetOrCreateBagPropInfo(id);
            if (info == null)
            {
                return;
            }

            // Clears at most one other equipped prop of the same smallType, then stops. Lifted ==
            // on long? makes props with no smallType share one slot.
            foreach (var v in sPropDic.Values)
            {
                if (v.smallType == info.smallType && v.propId != id && v.isUsed == 1)
                {
                    v.isUsed = 0;               // single-select: the old same-class item loses its slot
                    break;
                }
            }
            info.isUsed = 1;
            if (info.smallType == SmallTypeHeadFrame)
            {
                sEquippedHeadFrame = (int)id;
                // The profile is notified only outside the session seeding loop, once the snapshot
                // is complete.
                if (sSession != null && sSessionReady)
                {
                    UserProfileData.InvokeRefreshInfo();
                }
            }
        }

        // The equipped head-frame id, or null.
        public static int? EquippedHeadFrame { get { EnsureSession(); return sEquippedHeadFrame; } }
        private static int? sEquippedHeadFrame;

        /// <summary>
        /// Returns the cached entry so grid cells keep referring to the same object across
        /// refreshes. A new entry takes its name, text, icon and bag visibility from PropConfig,
        /// and rarity and notEquipable from Extra.
        /// </summary>
        private static BagPropInfo GetOrCreateBagPropInfo(long id)
        {
            if (sPropDic.TryGetValue(id, out var info))
            {
                return info;    // keep the live object across refreshes
            }
            var prop = PropConfig.Get(id);
            if (prop == null)
            {
                Debug.LogError($"[Clone windows] bag: no prop config for id {id}");
                return null;
            }
            var extra = Extra(id);
            info = new BagPropInfo
            {
                propId = id,
                smallType = prop.SmallType,
                desc = prop.Desc,
                name = prop.Name,
                icon = prop.Icon,
                showBag = prop.ShowBag,
                rarity = extra.rarity,
                notEquipable = extra.notEquipable,
            };
            sPropDic[id] = info;
            return info;
        }

        // The prop extra table (rarity, notEquipable), loaded once from resources.
        private static (int rarity, bool notEquipable) Extra(long id)
        {
            // The table is built on first use and kept until ResetStatics. A missing asset leaves
            // it empty, so every id gets rarity 0 and stays equippable.
            if (sExtra == null)
            {
                sExtra = new Dictionary<long, (int, bool)>();
                var asset = Resources.Load<TextAsset>("CloneProp");
                if (asset != null)
                {
                    // HEX-encoded TSV.
                    var lines = Clone.Core.App.Props.ConfigPropTable.Decode(asset.bytes).Split('\n');
                    string[] head = null;
                    foreach (var l in lines)
                    {
                        var line = l.TrimEnd('\r');
                        if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                        {
                            continue;
                        }
                        var cells = line.Split('\t');
                        // Looks a column up by its header name. A missing column, or a row shorter
                        // than the header, yields an empty string.
                        string Col(string n) { int i = Array.IndexOf(head, n); return i >= 0 && i < cells.Length ? cells[i] : ""; }
                        if (head == null)
                        {
                            // Blank lines and lines starting with # are skipped before this, so
                            // the first remaining line names the columns.
                            head = cells;       // the first data row is the header row
                        }
                        else if (long.TryParse(Col("propId"), NumberStyles.Integer, CultureInfo.InvariantCulture, out long pid))
                        {
                            int.TryParse(Col("rarity"), NumberStyles.Integer, CultureInfo.InvariantCulture, out int rarity);
                            // Rows whose propId does not parse are skipped. An unparsable rarity
                            // becomes 0, and only an exact "1" marks a prop not equippable.
                            sExtra[pid] = (rarity, Col("notEquipable") == "1");
                        }
                    }
                }
            }
            return sExtra.TryGetValue(id, out var extra) ? extra : (0, false);
        }

        /// <summary>
        /// Delays the action by one frame when run as a coroutine through CloneRunner.
        /// </summary>
        private static IEnumerator NextFrame(Action a)
        {
            yield return null;
            a();
        }
    }
}

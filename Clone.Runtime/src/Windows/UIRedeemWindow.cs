/*
 * Redeem window: on show it records the open time, subscribes to DataCenterRedeem events and fills
 * in the period label. Each redeem-data event rebuilds the operator tabs and the redeem list. The
 * selected operator in mCurSelectOperator survives those rebuilds, so the recreated tabs start
 * unhighlighted and SetCurOperator highlights the right one again. Notice events shift the title
 * and the list horizontally, and phone-card events update the balance text. Buttons hide this
 * window or open the record and rule windows, and show a toast when the target window is not
 * registered.
 */
using System.Collections.Generic;
using Clone.Core;
using Clone.Core.App.Numbers;
using Clone.Core.App.Redeem;
using Clone.Runtime.Lobby;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// Port of the UIRedeemWindow window (window name "UIRedeemWindow"). Hosts the left-hand operator tab table (toggleTable), the redeem list for the selected operator (redeemTable), the phone-card-balance display, and the record / rule shortcuts.
    [PortOf("UIRedeemWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIRedeemWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        public const string WindowName = "UIRedeemWindow";

        private LuaHost mHost;

        private UITableSlot mRedeemTable;
        private UITableSlot mToggleTable;
        private PhoneTextComponent mTicketNum;
        private Animation mToggleAnim;
        private TMP_Text mDateLabel;

        private Transform mTfTitle;
        private Transform mTfRedeemsScroll;
        private GameObject mBtnRecord;

        private int? mCurSelectOperator;
        private bool mSubscribed;
        private readonly List<UIRedeemToggle> mToggles = new List<UIRedeemToggle>();

        /// <summary>
        /// References are resolved once; the title and scroll transforms stay null when their
        /// objects are missing, and every user checks for that.
        /// </summary>
        private void EnsureInit()
        {
            if (mHost != null) return;
            mHost = LuaHost.Of(this);

            mRedeemTable = mHost.Port<UITableSlot>("redeemTable");
            mToggleTable = mHost.Port<UITableSlot>("toggleTable");
            mTicketNum = mHost.Port<PhoneTextComponent>("ticketNumText");
            mToggleAnim = mHost.Obj<Animation>("toggleAnim");
            mDateLabel = mHost.Obj<TMP_Text>("dateLabel");

            var goTitle = mHost.Go("tfTitle");
            mTfTitle = goTitle != null ? goTitle.transform : null;
            var goRedeemsScroll = mHost.Go("tfRedeemsScroll");
            mTfRedeemsScroll = goRedeemsScroll != null ? goRedeemsScroll.transform : null;
            mBtnRecord = mHost.Go("btnRecode");
        }

        // ----- public API -----

        /// Open() -- load and view the redeem window
        public static bool Open()
        {
            var sys = WindowSystem.Current;
            // When no window system exists or the window is not registered, a toast is shown
            // instead and the method returns false.
            if (sys != null && WindowRegistry.Has(WindowName))
            {
                sys.Show(WindowName);
                return true;
            }

            Toast.NotInCloneYet("128 UIRedeemWindow");
            return false;
        }

        // ----- read-only accessors -----

        public int? CurOperator => mCurSelectOperator;
        public IReadOnlyList<UIRedeemToggle> Toggles => mToggles;

        // ----- Unity / IWindowEvents -----

        private void OnEnable()
        {
            // This runs on every enable, so each reopening asks for fresh exchange inventory.
            DataCenterRedeem.EnsureLoaded();
            DataCenterRedeem.PullExchangeInventory();
        }

        public void BeforeShow() { }

        public void OnShow()
        {
            EnsureInit();
            // UIRedeemSchedule subtracts this timestamp from realtimeSinceStartup to work out its
            // countdowns.
            DataCenterRedeem.SetOpenWindowTime(Time.realtimeSinceStartup);
            SubEvent();
            PlayAnims();
            ShowDedeemPeriod();
        }

        public void BeforeHide() { }

        public void OnHide() { }

        private void OnDisable()
        {
            UnSubEvent();
        }

        private void OnDestroy()
        {
            UnSubEvent();
        }

        // ----- internals -----

        private void PlayAnims()
        {
            if (mToggleAnim == null) return;
            mToggleAnim.enabled = true;
            mToggleAnim.Play();
        }

        private void ShowDedeemPeriod()
        {
            if (mDateLabel != null)
            {
                mDateLabel.text = DataCenterRedeem.GetRedeemPeriod();
            }
        }

        private void SubEvent()
        {
            // Unsubscribing first keeps a repeated OnShow from registering each handler twice.
            if (mSubscribed) UnSubEvent();
            // The flag is set before the handlers are added, and UnSubEvent checks it, so calls
            // from both OnDisable and OnDestroy remove the handlers only once.
            mSubscribed = true;
            DataCenterRedeem.AddOnRedeemDataChange(OnRedeemDataChange);
            DataCenterRedeem.AddOnRedeemNoticeChange(OnRedeemNoticeDataChanged);
            DataCenterRedeem.AddOnPhoneCardChange(OnPhoneCardChange);
            // Show the current balance right away
            OnPhoneCardChange(DataCenterRedeem.PhoneCardNum);
        }

        private void UnSubEvent()
        {
            if (!mSubscribed) return;
            mSubscribed = false;
            DataCenterRedeem.RemoveOnRedeemDataChange(OnRedeemDataChange);
            DataCenterRedeem.RemoveOnRedeemNoticeChange(OnRedeemNoticeDataChanged);
            DataCenterRedeem.RemoveOnPhoneCardChange(OnPhoneCardChange);
        }

        /// Moves the title and the card list horizontally depending on whether any notices are present.
        private void OnRedeemNoticeDataChanged(List<DataRedeemNotice> list)
        {
            // A destroyed window compares equal to null in Unity, so late events from the static
            // data center are dropped.
            if (this == null) return;
            EnsureInit();

            // A null or empty list counts as no notices; only X changes, while Y and Z are kept.
            RedeemRules.NoticeLayoutX(list != null && list.Count > 0,
                out float titleX, out float cardsX);
            if (mTfTitle != null)
            {
                var p = mTfTitle.localPosition;
                mTfTitle.localPosition = new Vector3(titleX, p.y, p.z);
            }
            if (mTfRedeemsScroll != null)
            {
                var p = mTfRedeemsScroll.localPosition;
                mTfRedeemsScroll.localPosition = new Vector3(cardsX, p.y, p.z);
            }
        }

        private void OnRedeemDataChange(List<DataRedeem> data)
        {
            if (this == null) return;
            EnsureInit();

            // Tabs are rebuilt on every data change, which leaves them all unselected.
            CreateToggle();

            if (!mCurSelectOperator.HasValue)
            {
                var opList = DataCenterRedeem.GetOperatorList();
                // The default is the first operator in the list, or 28 when the list is empty.
                int defaultOp = opList.Count > 0 ? opList[0] : 28;
                // With no current operator, SelectOperator both builds the list and highlights the
                // tab.
                SelectOperator(defaultOp);
            }
            else
            {
                // The freshly created tab for the kept operator is highlighted again, then the
                // list is refilled from the event's data.
                SetCurOperator(mCurSelectOperator.Value);
                SetRedeemList(data, mCurSelectOperator.Value);
            }
        }

        /// Repopulate the redeem list for the selected operator; rows with operator id 0 are always appended.
        private void SetRedeemList(List<DataRedeem> data, int id)
        {
            RedeemTableSlot.Clear(mRedeemTable);

            bool match = false;
            // Matching rows are loaded from the end of the list backwards, then operator-0 rows
            // follow in forward order; for example, rows A (op 5), B (op 0), C (op 5) with id 5
            // load as C, A, B.
            for (int i = data.Count - 1; i >= 0; i--)
            {
                if (data[i].GetOperatorId() == id)
                {
                    match = true;
                    Load(data[i]);
                }
            }

            // The record button is shown only when the operator has at least one matching row.
            if (mBtnRecord != null) mBtnRecord.SetActive(match);
            if (!match)
            {
                Debug.LogError("[Clone redeem] operator not found: " + id);
            }

            // Rows without an operator are shown under every tab
            foreach (var r in data)
            {
                if (r.GetOperatorId() == 0)
                {
                    Load(r);
                }
            }
        }

        private void Load(DataRedeem row)
        {
            if (mRedeemTable == null) return;
            // Each row is a "UIRedeem" prefab loaded into the table, passed to this window's
            // WindowHost through AdoptSubtree, then filled through UIRedeem.SetDateRedeem.
            var item = mRedeemTable.LoadPrefab("UIRedeem");
            var host = GetComponent<WindowHost>();
            if (host != null && item != null)
            {
                host.AdoptSubtree(item);
            }
            var uiRedeem = item != null ? item.GetComponent<UIRedeem>() : null;
            if (uiRedeem != null)
                uiRedeem.SetDateRedeem(row);
        }

        private void CreateToggle()
        {
            // Both the tracked toggles and the table are cleared so tabs from the previous build
            // are not kept.
            mToggles.Clear();

            RedeemTableSlot.Clear(mToggleTable);
            var oper = DataCenterRedeem.GetOperatorList();
            for (int i = 0; i < oper.Count; i++)
            {
                // Without a toggle table nothing can be loaded, so the loop stops.
                if (mToggleTable == null) break;
                var item = mToggleTable.LoadPrefab("UIRedeemToggle");
                var tog = item != null ? item.GetComponent<UIRedeemToggle>() : null;
                if (tog == null) continue;
                tog.SetProps(oper[i], this);
                tog.Select(false);
                mToggles.Add(tog);
                // The name uses the position in the operator list, so a skipped item leaves a gap
                // in the numbering.
                item.name = "UIRedeemToggle" + (i + 1);
            }
        }

        private void SetCurOperator(int opId)
        {
            mCurSelectOperator = opId;
            foreach (var tog in mToggles)
            {
                var togOpId = tog.GetOperatorId();
                // Only the toggle with the matching operator id is highlighted; toggles without an
                // id are deselected.
                tog.Select(togOpId.HasValue && togOpId.Value == opId);
            }
        }

        public void SelectOperator(int opId)
        {
            EnsureInit();

            // The list is rebuilt from DataCenterRedeem.GetRedeemData only when the operator
            // changes; clicking the current tab just highlights it again.
            if (!mCurSelectOperator.HasValue || opId != mCurSelectOperator.Value)
            {
                var data = DataCenterRedeem.GetRedeemData();
                SetRedeemList(data, opId);
            }

            SetCurOperator(opId);
        }

        private void OnPhoneCardChange(long propNum)
        {
            if (this == null) return;
            EnsureInit();
            if (mTicketNum != null)
            {
                // The balance is formatted by NumberUtil.Number2stringWithDecimal with 2 as its
                // decimal argument.
                mTicketNum.SetText(NumberUtil.Number2stringWithDecimal(propNum, 2));
            }
        }

        // ----- IClickHandler -----

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "OnClose":
                    // Hiding goes through the WindowHost; without one the close click does
                    // nothing.
                    GetComponent<WindowHost>()?.Hide();
                    break;
                case "OnOpenRecord":
                    ShowWindow("UIRedeemRecordWindow", "124 UIRedeemRecordWindow");
                    break;
                case "OnShowRule":
                    ShowWindow("UIRedeemRuleWindow", "126 UIRedeemRuleWindow");
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// A registered window is shown through the current window system; otherwise a toast
        /// carries the given label.
        /// </summary>
        private static void ShowWindow(string name, string label)
        {
            var sys = WindowSystem.Current;
            if (sys != null && WindowRegistry.Has(name))
            {
                sys.Show(name);
            }
            else
            {
                Toast.NotInCloneYet(label);
            }
        }
    }
}

using System;
using Clone.Core.App;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows {
    /// <summary>
    /// The port of <c>AlertWindow.lua</c>: a dialog with an optional slot,
    /// a timed auto-confirm, and swapped confirm/cancel buttons.
    /// </summary>
    [PortOf("AlertWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class AlertWindow : MonoBehaviour, IWindowEvents, IClickHandler {
        private LuaHost mHost;
        private TMP_Text mTxtContent;
        private TMP_Text mTxtConfirm;
        private TMP_Text mTxtConfirmReversed;
        private TMP_Text mTxtCancel;
        private TMP_Text mTxtCancelReversed;
        private TMP_Text mTxtOkTime;
        private TMP_Text mTxtConfirmTime;
        private GameObject mBtnConfirm;
        private GameObject mBtnCancel;
        private GameObject mBtnOk;
        private GameObject mSlot;
        private GameObject mGoBtnClose;

        private string mContent;
        private Action mConfirmCb;
        private Action mCancelCb;
        private Action mOkCb;
        private Action mCloseCb;
        private float mAutoConfirmSecond;
        private Coroutine mCountDownCo;

        private void EnsureInit() {
            if (mHost != null) { return; }
            mHost = LuaHost.Of(this);
            mTxtContent = mHost.Obj<TMP_Text>("txtContent");
            mTxtConfirm = mHost.Obj<TMP_Text>("txtConfirm");
            mTxtConfirmReversed = mHost.Obj<TMP_Text>("txtConfirmReversed");
            mTxtCancel = mHost.Obj<TMP_Text>("txtCancel");
            mTxtCancelReversed = mHost.Obj<TMP_Text>("txtCancelReversed");
            mTxtOkTime = mHost.Obj<TMP_Text>("txtOkTime");
            mTxtConfirmTime = mHost.Obj<TMP_Text>("txtConfirmTime");
            mBtnConfirm = mHost.Go("btnConfirm");
            mBtnCancel = mHost.Go("btnCancel");
            mBtnOk = mHost.Go("");
            mSlot = mHost.Go("slot");
            mGoBtnClose = mHost.Go("goBtnClose");
        }

        private void Awake() { EnsureInit(); }
        private void OnDestroy() { StopCountDown(); }

        public void BeforeShow() { }

        /// <summary>Lua <c>OnShow</c>: read the top of the alert stack and lay the dialog out.</summary>
        public void OnShow() {
            EnsureInit();
            AlertData data = AlertWindowData.Peek();
            if (data == null) {
                // A show can find the stack already emptied: an empty alert window just closes.
                GetComponent<WindowHost>()?.Hide();
                return;
            }
            AlertWindowData.CurData = data;
            mContent = data.content;
            mOkCb = data.okCb;
            mConfirmCb = data.confirmCb;
            mCancelCb = data.cancelCb;
            mAutoConfirmSecond = data.autoConfirmSecond;
            mCloseCb = data.closeFn;

            // A dialog with confirm or cancel shows both; otherwise only the single ok button.
            if (mConfirmCb != null || mCancelCb != null) {
                mBtnCancel.SetActive(true);
                mBtnConfirm.SetActive(true);
                mBtnOk.SetActive(false);
            } else {
                mBtnCancel.SetActive(false);
                mBtnConfirm.SetActive(false);
                mBtnOk.SetActive(true);
            }

            if (mAutoConfirmSecond > 0) {
                mTxtOkTime.gameObject.SetActive(true);
                mTxtConfirmTime.gameObject.SetActive(true);
                StartCountDown();
            } else {
                mTxtOkTime.gameObject.SetActive(false);
                mTxtConfirmTime.gameObject.SetActive(false);
                StopCountDown();
            }

            if (data.reverse) {
                ReverseConfirmCancel();
            }
            SetContent(data.slotFn);
            mGoBtnClose.SetActive(data.hasCloseFn || data.closeFn != null);
        }

        private void ReverseConfirmCancel() {
            mTxtCancel.gameObject.SetActive(false);
            mTxtConfirm.gameObject.SetActive(false);
            mTxtCancelReversed.gameObject.SetActive(true);
            mTxtConfirmReversed.gameObject.SetActive(true);
            (mCancelCb, mConfirmCb) = (mConfirmCb, mCancelCb);
        }

        private void SetContent(Action<GameObject> slotFn) {
            if (slotFn != null) {
                slotFn(mSlot);
                mTxtContent.gameObject.SetActive(false);
            } else {
                mTxtContent.text = mContent;
                mTxtContent.gameObject.SetActive(true);
            }
        }

        private void StartCountDown() {
            float left = mAutoConfirmSecond;
            mTxtOkTime.text = GetTimeString(left);
            mTxtConfirmTime.text = GetTimeString(left);
            StopCountDown();
            // The countdown is a coroutine on the window: hiding the window
            // stops it, so a closed dialog never auto-presses a button the next time it shows.
            mCountDownCo = StartCoroutine(CountDown(left));
        }

        private System.Collections.IEnumerator CountDown(float left) {
            do {
                yield return new WaitForSeconds(1f);
                left -= 1;
                mTxtOkTime.text = GetTimeString(left);
                mTxtConfirmTime.text = GetTimeString(left);
            } while (left > 0);
            StopCountDown();
            // Auto-confirm presses the confirm side (or ok when the dialog has none).
            if (mConfirmCb != null) {
                BtnConfirm();
            } else {
                BtnOk();
            }
        }

        private void StopCountDown() {
            if (mCountDownCo != null) {
                StopCoroutine(mCountDownCo);
                mCountDownCo = null;
            }
        }

        private static string GetTimeString(float second) {
            if (second < 0) { second = 0; }
            return "(" + Mathf.FloorToInt(second) + "s)";
        }

        public void BeforeHide() { }

        /// <summary>Lua <c>OnHide</c>: restore the buttons, drop the dialog, raise the next one if any.</summary>
        public void OnHide() {
            EnsureInit();
            mTxtCancel.gameObject.SetActive(true);
            mTxtConfirm.gameObject.SetActive(true);
            if (mTxtCancelReversed != null) { mTxtCancelReversed.gameObject.SetActive(false); }
            if (mTxtConfirmReversed != null) { mTxtConfirmReversed.gameObject.SetActive(false); }
            StopCountDown();
            AlertWindowData.Pop();
            AlertWindowData.UnlockStack();
            // A dialog still waiting is shown next.
            if (AlertWindowData.HasData()) {
                GetComponent<WindowHost>()?.Model?.Show();
            }
        }

        public void OnButtonClick(string clicked, LuaHost target) {
            switch (clicked) {
                case "BtnConfirm": BtnConfirm(); break;
                case "BtnCancel": BtnCancel(); break;
                case "BtnOk": BtnOk(); break;
                case "BtnClose": BtnClose(); break;
            }
        }

        public void BtnConfirm() { Press(mConfirmCb); }
        public void BtnCancel() { Press(mCancelCb); }
        public void BtnOk() { Press(mOkCb); }
        public void BtnClose() { Press(mCloseCb); }

        private void Press(Action cb) {
            AlertWindowData.LockStack();
            cb?.Invoke();
            GetComponent<WindowHost>()?.Hide();
        }
    }

    /// <summary>The Lua <c>AlertData</c> value.</summary>
    public sealed class AlertData {
        public string content;
        public Action okCb;
        public Action confirmCb;
        public Action cancelCb;
        public float autoConfirmSecond;
        public bool reverse;
        public int? key;
        public Action<GameObject> slotFn;
        public Action closeFn;
        public bool hasCloseFn;
    }

    /// <summary>
    /// The Lua <c>AlertWindowData</c> singleton: a stack (front = newest) of pending dialogs, a keyed
    /// de-dup, and a lock under which new dialogs are queued instead of stacked on top.
    /// </summary>
    public static class AlertWindowData {
        public const int EAlertKeyGameError = 1;

        public static AlertData CurData { get; set; }

        private static readonly System.Collections.Generic.List<AlertData> sStack = new System.Collections.Generic.List<AlertData>();
        private static readonly System.Collections.Generic.Queue<AlertData> sTmpQ = new System.Collections.Generic.Queue<AlertData>();
        private static readonly System.Collections.Generic.HashSet<int> sKeys = new System.Collections.Generic.HashSet<int>();
        private static bool sLocked;

        /// <summary>Clear every pending dialog, the lock and the current dialog.</summary>
        public static void Reset() {
            ClearStack();
            sLocked = false;
            CurData = null;
        }

        /// <summary>Lua <c>AlertWindowData.ShowData</c>: enqueue a dialog (dropping it when a
        /// dialog with the same key is already pending) and open the window.</summary>
        public static void Add(AlertData data) {
            if (data.key != null) {
                if (sKeys.Contains(data.key.Value)) { return; }
                sKeys.Add(data.key.Value);
            }
            Push(data);
            ShowAlertWindow();
        }

        private static void ShowAlertWindow() {
            WindowSystem sys = WindowSystem.Current;
            if (sys != null) {
                sys.UI.ShowWindowSync("AlertWindow");
            }
        }

        /// <summary>Lua <c>Peek</c>: the top (front) dialog, or null.</summary>
        public static AlertData Peek() => sStack.Count > 0 ? sStack[0] : null;

        // While locked a new dialog waits in the temporary queue and lands later instead of on top.
        private static void Push(AlertData v) {
            if (sLocked) { sTmpQ.Enqueue(v); } else { sStack.Insert(0, v); }
        }

        /// <summary>Lua <c>Pop</c>: remove and return the front dialog, or null when empty.</summary>
        public static AlertData Pop() {
            if (sStack.Count == 0) { return null; }
            AlertData data = sStack[0];
            sStack.RemoveAt(0);
            return data;
        }

        /// <summary>Lua <c>HideAll</c>: without a key everything goes; with one only that dialog's
        /// entry is dropped, and the window itself closes only when that dialog is the one showing.</summary>
        public static void HideAll(int? key = null) {
            WindowSystem sys = WindowSystem.Current;
            if (key != null) {
                ClearKey(key.Value);
                if (CurData != null && CurData.key == key && sys != null) {
                    sys.UI.HideWindow("AlertWindow", true);
                }
            } else {
                ClearStack();
                if (sys != null) {
                    sys.UI.HideWindow("AlertWindow", true);
                }
            }
        }

        private static void ClearKey(int key) {
            sKeys.Remove(key);
            for (int i = sStack.Count - 1; i >= 0; i--) {
                // The dialog showing keeps its entry: the window's OnHide pops it.
                if (sStack[i].key == key && sStack[i] != CurData) { sStack.RemoveAt(i); }
            }
        }

        private static void ClearStack() {
            sStack.Clear();
            sTmpQ.Clear();
            sKeys.Clear();
        }

        /// <summary>Lua <c>Lock</c>: while a button is pressed new dialogs queue instead of stacking,
        /// and the pressed dialog's key is freed.</summary>
        public static void LockStack() {
            sLocked = true;
            AlertData data = Peek();
            if (data?.key != null) { sKeys.Remove(data.key.Value); }
        }

        public static void UnlockStack() {
            sLocked = false;
            while (sTmpQ.Count > 0) { Push(sTmpQ.Dequeue()); }
        }

        public static bool HasData() => sStack.Count > 0;
        public static int Count => sStack.Count;
    }
}

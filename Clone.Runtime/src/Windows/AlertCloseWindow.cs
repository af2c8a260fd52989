/*
 * Drives a three-button confirm popup. SetInfo stores the content, labels, title and three
 * callbacks, OnShow copies them onto the widgets and picks which buttons appear, and each button
 * runs its own callback through Close. Widget lookups happen lazily in EnsureInit, so SetInfo may
 * be called before Awake has run. The buttons get their listeners once, in Start, rather than
 * through name dispatch.
 */
using System;
using Clone.Core.App.Windows;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// AlertCloseWindow.lua (SetInfo/OnShow/OnClose*): a confirm popup with
    /// OK, cancel and close buttons.  Each click hides the window and then
    /// runs its callback.
    /// </summary>
    [PortOf("AlertCloseWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class AlertCloseWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        private LuaHost mHost;
        private TMP_Text mTxtContent;
        private RTLTextMeshPro mOkText;
        private RTLTextMeshPro mCancelText;
        private RTLTextMeshPro mTxtTitle;
        private GameObject mBtnCancel;
        private GameObject mBtnOk;
        private GameObject mBtnClose;

        private string mContent;
        private string mOkTextValue;
        private string mCancelTextValue;
        private string mDefaultTitle;
        private Action mCloseCb;
        private Action mCancelCb;
        private Action mOkCb;
        /// <summary>
        /// Guards Start so the three listeners are added only once per component.
        /// </summary>
        private bool mWired;

        private void EnsureInit()
        {
            if (mHost != null)
            {
                return;
            }
            mHost = LuaHost.Of(this);
            mTxtContent = mHost.Obj<TMP_Text>("txtContent");
            mOkText = mHost.Obj<RTLTextMeshPro>("okText");
            mCancelText = mHost.Obj<RTLTextMeshPro>("cancelText");
            mTxtTitle = mHost.Obj<RTLTextMeshPro>("txtTitle");
            mBtnCancel = mHost.Go("btnCancel");
            mBtnOk = mHost.Go("btnOk");
            mBtnClose = mHost.Go("btnClose");
        }

        /// <summary>
        /// Awake, Start and SetInfo all call EnsureInit, so the widgets are bound whichever of them
        /// runs first.
        /// </summary>
        private void Awake()
        {
            EnsureInit();
        }

        private void Start()
        {
            EnsureInit();
            if (mWired)
            {
                return;
            }
            mWired = true;
            Wire(mBtnOk, OnClickBtnOk);
            Wire(mBtnCancel, OnClickBtnCancel);
            Wire(mBtnClose, OnClickBtnClose);
        }

        /// <summary>
        /// A missing object, or one without a Button, is skipped silently and leaves that button
        /// without a click listener.
        /// </summary>
        private static void Wire(GameObject go, UnityEngine.Events.UnityAction a)
        {
            Button b = go != null ? go.GetComponent<Button>() : null;
            if (b != null)
            {
                b.onClick.AddListener(a);
            }
        }

        /// <summary>
        /// SetInfo: the visible state (window content, okCb, cancelCb,
        /// closeCb, okText, cancelText, title).
        /// </summary>
        public void SetInfo(string content, Action okCb, Action cancelCb, Action closeCb,
                            string okText, string cancelText, string title)
        {
            EnsureInit();
            mContent = content;
            mOkCb = okCb;
            mCancelCb = cancelCb;
            mCloseCb = closeCb;
            mOkTextValue = okText;
            mCancelTextValue = cancelText;
            // The title from the prefab is captured on the first SetInfo only, so a later call
            // with a null title restores it instead of keeping the previous custom one.
            if (mDefaultTitle == null && mTxtTitle != null)
            {
                mDefaultTitle = mTxtTitle.OriginalText;
            }
            if (mTxtTitle != null)
            {
                mTxtTitle.text = title ?? mDefaultTitle;
            }
        }

        public void BeforeShow()
        {
        }

        /// <summary>
        /// OnShow: text content, okText, cancelText, then the buttons'
        /// active flags.
        /// </summary>
        public void OnShow()
        {
            EnsureInit();
            mTxtContent.text = mContent;
            // A null label leaves the widget's current text, which is the prefab text or the label
            // from an earlier show.
            if (mOkTextValue != null)
            {
                mOkText.text = mOkTextValue;
            }
            if (mCancelTextValue != null)
            {
                mCancelText.text = mCancelTextValue;
            }
            // The cancel button needs a callback, while OK also appears with only a label:
            // SetInfo(msg, null, null, null, "OK", null, null) shows an OK button that simply
            // closes. The close button is never toggled.
            mBtnCancel.SetActive(mCancelCb != null);
            mBtnOk.SetActive(mOkCb != null || mOkTextValue != null);
        }

        public void BeforeHide()
        {
        }

        public void OnHide()
        {
        }

        private void Close(Action cb)
        {
            WindowHost h = GetComponent<WindowHost>();
            // Hiding first, and only if still showing, means a callback that reopens this window
            // is not hidden again right after.
            if (h != null && h.IsShowing)
            {
                h.Hide();
            }
            cb?.Invoke();
        }

        /// <summary>
        /// The buttons are wired directly in Start; name dispatch does
        /// nothing here.
        /// </summary>
        public void OnButtonClick(string clicked, LuaHost target)
        {
        }

        private void OnClickBtnClose()
        {
            Close(mCloseCb);
        }

        private void OnClickBtnCancel()
        {
            Close(mCancelCb);
        }

        private void OnClickBtnOk()
        {
            Close(mOkCb);
        }
    }
}

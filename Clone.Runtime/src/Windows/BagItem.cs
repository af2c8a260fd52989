/*
 * Renders one cell of the bag window's list: a prop's icon, count and selected or unselected
 * frame. SetInfo binds the window, prop and list index, and clicks call back into the window's
 * SetSelect. Child references are resolved lazily, so calls that come before Awake still find
 * them.
 */
using System.Globalization;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows {

    /// <summary>Port of Lua <c>BagItem.lua</c>.</summary>
    [PortOf("BagItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class BagItem : MonoBehaviour, IClickHandler {
        private Image mImgSelect;
        private Image mImgBg;
        private UIPropIcon mIcon;
        private RTLTextMeshPro mNumTxt;
        private GameObject mRedDotGo;

        private long mPropId;
        private long mPropNum;
        private int mOsaIndex;
        private BagWindow mWindow;
        private bool mInit;

        /// <summary>
        /// Guarded by mInit so Awake, SetInfo and SetSelectImg can each call it in any order while
        /// the lookups run only once.
        /// </summary>
        private void Init() {
            if (mInit) { return; }
            mInit = true;
            LuaHost host = LuaHost.Of(this);
            mImgSelect = host.Obj<Image>("imgSelect");
            mImgBg = host.Obj<Image>("imgBg");
            mIcon = host.Port<UIPropIcon>("icon");
            mNumTxt = host.Obj<RTLTextMeshPro>("numTxt");
            mRedDotGo = host.Go("redDotGo");
        }

        private void Awake() {
            Init();
            mImgSelect?.gameObject.SetActive(false);
            mImgBg?.gameObject.SetActive(true);
            mRedDotGo?.SetActive(false);
        }

        /// <summary>Lua <c>BagItem:SetInfo</c>.</summary>
        public void SetInfo(BagWindow window, BagPropInfo prop, int itemIndex) {
            Init();
            mWindow = window;
            mOsaIndex = itemIndex;
            mPropId = prop.propId;
            // Names the object after the prop id in invariant digits, so prop 1005 becomes "1005"
            // whatever the device culture is.
            gameObject.name = mPropId.ToString(CultureInfo.InvariantCulture);

            mIcon?.LoadPropIcon((int)prop.propId);
            SetNum(prop.propNum);
            mRedDotGo?.SetActive(false);
        }

        private void SetNum(long propNum) {
            mPropNum = propNum;
            if (mNumTxt == null) { return; }
            // The count is shown whenever a text exists, including zero.
            mNumTxt.text = propNum.ToString(CultureInfo.InvariantCulture);
            mNumTxt.gameObject.SetActive(true);
        }

        public void OnButtonClick(string clicked, LuaHost target) {
            if (clicked == "OnClickBtn") {
                OnClickBtn();
                return;
            }
            // Any click name other than "OnClickBtn" only reaches Toast.NotInCloneYet.
            Toast.NotInCloneYet(clicked);
        }

        /// <summary>Lua <c>OnClickBtn</c>.</summary>
        public void OnClickBtn() {
            // The window hears of the selection before this cell switches to its select image.
            mWindow?.SetSelect(this);
            SetSelectImg(true);
            mRedDotGo?.SetActive(false);
        }

        /// <summary>Lua <c>BagItem:SetSelectImg</c>.</summary>
        public void SetSelectImg(bool select) {
            Init();
            mImgSelect?.gameObject.SetActive(select);
            mImgBg?.gameObject.SetActive(!select);
        }

        /// <summary>
        /// Reads the select image's own active flag instead of a stored field, so it is false when
        /// imgSelect was not found.
        /// </summary>
        public bool Selected => mImgSelect != null && mImgSelect.gameObject.activeSelf;
        public long GetPropId() => mPropId;
        public long GetPropNum() => mPropNum;
        public int GetOASItemIndex() => mOsaIndex;
    }
}

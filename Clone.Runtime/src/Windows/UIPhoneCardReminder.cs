/*
 * Runs the reminder bubble: it caches references and layout settings from its LuaHost, moves
 * itself to a requested world position, shifts and mirrors its frame for up or down pointing, and
 * hides itself after a delay. EnsureInit is called from Start, OnEnable, SetPos and OnClick, so
 * whichever runs first does the caching. Start adds one icon per reminder operator and picks
 * between the XJ and phone content blocks. The bubble deactivates itself on enable when redeem
 * data reports gold only, and on click only when no close time is set.
 */
using System.Collections;
using UnityEngine;
using Clone.Runtime;
using Clone.Core.App.Redeem;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Unity port of <c>NewUI/Redeem/UIPhoneCardRedeem/UIPhoneCardReminder.lua</c>——
    /// 主界面话费券图标上方的"点一下跳兑换窗"提示气泡。
    /// </summary>
    [PortOf("UIPhoneCardReminder.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIPhoneCardReminder : MonoBehaviour, IClickHandler
    {
        private LuaHost mHost;
        /// <summary>
        /// Null means closeTime is not configured; SetPos can replace it with an explicit delay
        /// that then stays for later shows, and a null at timer start falls back to two seconds.
        /// </summary>
        private float? mCloseTime;
        private float mContentOffset;
        private RectTransform mRect;
        private RectTransform mBoxImg;
        private RectTransform mContent;
        private Transform mIconRoot;
        private GameObject mXjContent;
        private GameObject mPhoneContent;

        /// <summary>挂载的图标数量——测试断言"Icon 子节点数"用。</summary>
        public int IconCount { get; private set; }

        private void EnsureInit()
        {
            // mHost doubles as the initialised flag, so the lookups below run once per instance.
            if (mHost != null) return;
            mHost = LuaHost.Of(this);
            mCloseTime = mHost.Get("closeTime") == null
                ? (float?)null
                : (float)mHost.Int("closeTime");
            mContentOffset = (float)mHost.Int("contentOffset");
            mRect = mHost.Obj<RectTransform>("rect");
            GameObject boxObj = mHost.Go("boximg");
            mBoxImg = boxObj != null ? boxObj.GetComponent<RectTransform>() : null;
            GameObject contentObj = mHost.Go("content");
            mContent = contentObj != null ? contentObj.GetComponent<RectTransform>() : null;
            GameObject iconRootObj = mHost.Go("iconRoot");
            mIconRoot = iconRootObj != null ? iconRootObj.transform : null;
            mXjContent = mHost.Go("goXJContent");
            mPhoneContent = mHost.Go("goPhoneContent");
        }

        private void Start()
        {
            EnsureInit();
            SetIcons();
            SetContent();
        }

        private void OnEnable()
        {
            EnsureInit();
            if (DataCenterRedeem.IsOnlyGold()) gameObject.SetActive(false);
        }

        private void OnDisable()
        {
            // 把内容区偏移归零（协程会被同物体禁用一并停掉，所以这里要自己收尾）
            if (mContent != null) mContent.anchoredPosition = Vector2.zero;
        }

        public void SetPos(Vector3 pos, bool up, Vector2? offset, float? delayClose)
        {
            EnsureInit();
            transform.position = pos;
            Vector3 local = transform.localPosition;
            // Lua 按屏宽钳一下边界，别飞出屏外
            float screenHalf = Screen.width / 2f
                - (mRect != null ? mRect.rect.width : 0f) / 2f;
            // Clamps local x to plus or minus half the screen width minus half the rect width;
            // e.g. a 1080-wide screen and a 200-wide rect give a limit of 540 − 100 = 440, so x =
            // 500 becomes 440.
            local.x = Mathf.Min(Mathf.Max(local.x, -screenHalf), screenHalf);
            transform.localPosition = local;

            if (delayClose != null) mCloseTime = delayClose;
            SetDirection(up);
            SetOffset(offset);

            // A coroutine can start only on an active, enabled component, so an inactive bubble
            // gets no auto-close here.
            if (isActiveAndEnabled)
                StartCoroutine(CloseAfter(mCloseTime ?? 2f));
        }

        private IEnumerator CloseAfter(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            gameObject.SetActive(false);
        }

        private void SetDirection(bool isUp)
        {
            if (mRect == null) return;
            // Moves the rect by half its height, down when pointing up and up otherwise, and flips
            // the box image vertically for the down case; e.g. height 80 changes y by −40 when
            // pointing up.
            float half = mRect.sizeDelta.y / 2f;
            if (isUp) half = -half;
            Vector2 anchored = mRect.anchoredPosition;
            mRect.anchoredPosition = new Vector2(anchored.x, anchored.y + half);
            if (mBoxImg != null)
                mBoxImg.localScale = new Vector3(1f, isUp ? 1 : -1, 1f);

            // The reset to zero lasts for this instance, so a later down-pointing SetPos adds no
            // content offset either.
            if (isUp) mContentOffset = 0f;   // Lua：朝上时不再加内容偏移
            if (mContent != null)
            {
                Vector2 cPos = mContent.anchoredPosition;
                // OnDisable puts the content back at zero, so this shift holds only while the
                // bubble stays enabled.
                mContent.anchoredPosition = new Vector2(cPos.x, cPos.y + mContentOffset);
            }
        }

        private void SetOffset(Vector2? offset)
        {
            if (offset == null || mRect == null) return;
            Vector2 anchored = mRect.anchoredPosition;
            mRect.anchoredPosition = new Vector2(
                anchored.x + offset.Value.x, anchored.y + offset.Value.y);
        }

        /// <summary>
        /// 每个提醒运营商各挂一个缩略图，图标加载不出来也照常
        /// 挂一个空 Icon（测试按节点数断言）。
        /// </summary>
        private void SetIcons()
        {
            if (mIconRoot == null) return;
            // Each operator id gets an Icon node even when its sprite is not found, leaving a null
            // sprite; IconCount counts every node created, so it equals the operator count.
            foreach (int operatorId in RedeemRules.ReminderOperators("EG"))
            {
                Sprite sprite = WindowRegistry.FindSprite(RedeemRules.CardSpriteName(operatorId));
                GameObject icon = new GameObject("Icon", typeof(RectTransform),
                    typeof(CanvasRenderer), typeof(UnityEngine.UI.Image));
                icon.GetComponent<UnityEngine.UI.Image>().sprite = sprite;
                icon.transform.SetParent(mIconRoot, false);
                ((RectTransform)icon.transform).sizeDelta = new Vector2(125.5f, 96f);
                IconCount++;
            }
        }

        private void SetContent()
        {
            // The XJ block shows when redeem data has the XJ type, otherwise the phone block
            // shows.
            bool hasXj = DataCenterRedeem.HasXJType();
            if (mXjContent != null) mXjContent.SetActive(hasXj);
            if (mPhoneContent != null) mPhoneContent.SetActive(!hasXj);
        }

        // ---- 交互 ----

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "OnClick") OnClick();
        }

        public void OnClick()
        {
            EnsureInit();
            // 没配 closeTime（不会自动关闭）的气泡，点击即收起
            if (mCloseTime == null) gameObject.SetActive(false);
        }
    }
}

using System.Collections;
using Clone.Core.App;
using Clone.Core.App.Props;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// 044 reward row: name, icon or numeric face, quantity,
    /// fly animation, the delay clip the settlement slide waits on, and the credit-on-land side
    /// effects.
    /// </summary>
    [PortOf("GetAwardItem.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class GetAwardItem : MonoBehaviour
    {
        long mPropId;
        long mPropNum;
        bool mFly;
        Vector3? mFlyEndPos;

        public long PropId => mPropId;
        public long PropNum => mPropNum;
        public bool Fly => mFly;
        public string CollectMode { get; private set; }

        LuaHost Host => LuaHost.Of(this);

        /// <summary>GetAwardItem.lua UpdateFromModel: the HUD entry's show/fly flags come in.</summary>
        public void UpdateFromModel(GetAwardEntry data)
            => SetInfo(data.Id, data.Num, data.Fly);

        public void SetInfo(long propId, long propNum, bool fly)
        {
            mPropId = propId;
            mPropNum = propNum;
            mFly = fly;
            CloneApp.Note($"044 item: {propId} got {propNum}");
            var host = Host;
            var propNumTxt = host.Obj<RTLTextMeshPro>("txtNum");
            var imgIcon = host.Obj<Image>("imgIcon");
            var propNameTxt = host.Obj<RTLTextMeshPro>("txtName");
            var goCornerNum = host.Go("goCornerNum");
            var cornerNumTxt = host.Obj<RTLTextMeshPro>("txtCornerNum");
            var uiIconGo = host.Go("imgProp");

            // Gold scale is 1 without a session, so amounts show unscaled.
            long propSign = CloneApp.Session != null ? CloneApp.Session.GoldScale : 1;
            if (propNumTxt != null)
                propNumTxt.text = GetAwardList.DisplayNum(propId, propNum, propSign);
            // UIPropIcon.LoadPropIcon: the icon object takes the prop id write-back that drives
            // its own image, tint and secret-treasure sway.
            uiIconGo?.GetComponent<UIPropIcon>()?.LoadPropIcon((int)propId);
            if (cornerNumTxt != null)
                cornerNumTxt.text = GetAwardList.CornerNum(mPropNum);
            // Every face starts hidden; only the parts that the show type picks are turned back
            // on, so a reused row keeps no stale part.
            if (propNumTxt != null) propNumTxt.gameObject.SetActive(false);
            if (imgIcon != null) imgIcon.gameObject.SetActive(false);
            if (propNameTxt != null) propNameTxt.gameObject.SetActive(false);
            if (goCornerNum != null) goCornerNum.SetActive(false);

            ConfigProp prop = PropConfig.Get(mPropId);
            // Without a config row the row stays blank apart from the texts already written.
            if (prop == null)
            {
                Debug.LogWarning($"[Clone windows] 044: prop {mPropId} has no config row");
                return;
            }

            if (propNameTxt != null) propNameTxt.text = prop.Name ?? "";
            // Show type 0 shows number and icon, 1 the corner number and name, anything else the
            // name alone.
            if (prop.GetAwardShowType == 0)
            {
                if (propNumTxt != null) propNumTxt.gameObject.SetActive(true);
                Sprite icon = GetIconSprite();
                // A missing sprite leaves the icon hidden while the number still shows.
                if (icon != null && imgIcon != null)
                {
                    imgIcon.gameObject.SetActive(true);
                    imgIcon.sprite = icon;
                }
            }
            else if (prop.GetAwardShowType == 1)
            {
                if (goCornerNum != null) goCornerNum.SetActive(true);
                if (propNameTxt != null) propNameTxt.gameObject.SetActive(true);
            }
            else if (propNameTxt != null)
            {
                propNameTxt.gameObject.SetActive(true);
            }
            if (uiIconGo != null)
                uiIconGo.transform.localScale = prop.SmallType == 2
                    ? new Vector3(1.4f, 1.4f, 1.4f) : Vector3.one;
        }

        /// <summary>GetAwardItem.lua SetDelay: the settlement panel slides in while these play.</summary>
        public void SetDelay(double delay)
        {
            var host = Host;
            var delayTime = host.Obj<Delay>("delay");
            if (delayTime != null)
            {
                delayTime.enabled = true;
                // The clip length is in seconds, narrowed to float.
                delayTime.delayTime = (float)delay;
            }
            var anim = host.Obj<Animation>("anim");
            if (anim != null) anim.enabled = true;
        }

        void SetFlyEndPos()
        {
            // Non-flying rows keep any earlier end position; OnGetStart's CanFly check still
            // decides.
            if (!mFly) return;
            // The singleton tray's fly-tool hook: the reward flies to the real
            // bag / phone-card icon, not a guessed button. Null when nothing is bound, and
            // OnGetStart falls back to its collect-now path.
            mFlyEndPos = PropFlyTargetMgr.GetPos((int)mPropId);
        }

        public void OnGetStart()
        {
            SetFlyEndPos();
            // No fly permission or no bound target means credit at once without an animation.
            if (!CheckCanFly() || mFlyEndPos == null)
            {
                CollectMode = "now";
                OnGetEnd();
                return;
            }
            // Credit once the animation has finished.
            CloneRunner.Run(GetEndLater(mPropId));

            var win = WindowSystem.Current?.UI.ShowWindowSync("EffectWindow");
            var effect = (win?.View as WindowHost)?.GetComponent<EffectWindow>();
            var iconGo = Host.Go("imgProp");
            if (effect != null && iconGo != null)
                effect.InitBezier(iconGo.transform.position, mFlyEndPos, (int)mPropId);

            // Record each link of the trace OnGetStart relies on: the
            // 024Effect window the flight is drawn on, and the BezierSpline that draws it.
            FlyWindowShown = effect != null && win.IsShowing();
            // Only records what is on screen; the credit happens either way.
            FlyBezierStarted = effect != null && BezierFlying(effect, mPropId);
            CollectMode = FlyWindowShown && FlyBezierStarted ? "fly" : "fly-missing";
            // mFlyEndPos is non-null here, checked above.
            CloneApp.Note($"044 item {mPropId}: fly to {mFlyEndPos.Value.ToString("F3")}, " +
                $"window 024 {(FlyWindowShown ? "shown" : "MISSING")}, " +
                $"bezier {(FlyBezierStarted ? "started" : "MISSING")}");
        }

        /// <summary>OnGetStart's `curWindow:InitBezier(iconGo.transform.position,
        /// mFlyEndPos, self.propId)` call: InitBezier lives on 024Effect's bezier
        /// companion, so the checkable fact is that some active child of the shown
        /// EffectWindow carries a Bezier with an active object named for this prop
        /// (objGold for 0, objPhoneCard for 7000).</summary>
        static bool BezierFlying(EffectWindow win, long propId)
        {
            // Only gold (0) and phone card (7000) have a named flight object; any other prop
            // reports no bezier.
            string objName =
                propId == 0 ? "objGold" :
                propId == 7000 ? "objPhoneCard" : null;
            if (objName == null) return false;
            foreach (BezierSplineComponent bz in win.GetComponentsInChildren<BezierSplineComponent>(false))
            {
                Component c = bz;
                LuaHost ch = LuaHost.Of(c);
                GameObject obj = ch.Go(objName);
                // Both the spline and its prop object must be active in the hierarchy.
                if (c.gameObject.activeInHierarchy && obj != null && obj.activeInHierarchy)
                    return true;
            }
            return false;
        }

        /// <summary>Record of OnGetStart's `curWindow:InitBezier(iconGo.transform.position,
        /// mFlyEndPos, self.propId)` call, decided by FlyWindowShown (the EffectWindow is
        /// showing) and FlyBezierStarted (bezier companion on the shown
        /// EffectWindow carrying an active child named for this prop).</summary>
        public bool FlyWindowShown { get; private set; }
        public bool FlyBezierStarted { get; private set; }

        static IEnumerator GetEndLater(long propId)
        {
            // Matches the flight duration; the runner coroutine survives the window being hidden.
            yield return new WaitForSeconds(0.9f);
            OnGetEnd(propId);
        }

        void OnGetEnd() => OnGetEnd(mPropId);

        static void OnGetEnd(long propId)
        {
            // Gold refreshes the balance listeners; the amount itself was already added in
            // SetPropData when the list was applied.
            if (propId == 0)
            {
                AccountJQ.InvokeRefreshJQEvent();
            }
            else if (propId == 7000)
            {
                CloneApp.Note($"044: phone card collected " +
                    $"(BagWindowData:InvokeRefreshPhoneCardEvent has no listener in the clone)");
            }
        }

        // The im_icon atlas names each prop's sprite img_propIcon_{id}; the clone
        // resolves the atlas sprite straight off the loaded bundle.
        Sprite GetIconSprite() => WindowRegistry.FindSprite("img_propIcon_" + mPropId);

        /// <summary>
        /// The fly rule lives in GetAwardList.CanFly, keyed by prop id alone.
        /// </summary>
        bool CheckCanFly() => GetAwardList.CanFly(mPropId);
    }
}

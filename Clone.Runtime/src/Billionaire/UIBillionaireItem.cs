/*
 * Shows one grid cell as a scatter, normal or wild icon chosen by an integer id, and plays its
 * landing and win animations. Set resets every renderer and effect, then turns on the one piece
 * that fits the id. SetRolling and OnRollStart arm a one-shot flag for scatter and wild ids, and
 * Moving uses it to fire the landing burst, sound and event once per roll. ShowWin and HideWin
 * switch between static sprites and looping Spine clips, and WinState records the clip that is
 * playing. The shared UIBillionaireTable instance supplies the landed-scatter count and the
 * random-wild flag.
 */
using System.Collections;
using System.Collections.Generic;
using Clone.Runtime;
using Spine.Unity;
using UnityEngine;

namespace Clone.Runtime.Billionaire
{
    /// <summary>
    /// Port of UIBillionaireItem.lua.
    /// One table cell: a wild / scatter / normal icon plus its landing FX.
    /// </summary>
    [PortOf("UIBillionaireItem.lua")]
    public sealed class UIBillionaireItem : MonoBehaviour
    {
        // ------------------------------------------------------------------
        // refs (the Lua attaches the same names via ExportAssetFactory.AttachObj)
        // ------------------------------------------------------------------
        GameObject root, iconSpineRoot, selectEff;
        SpriteRenderer icon, iconWild, iconScatter;
        Animation animWild, animScatter;
        SkeletonAnimation scatterSpine;
        GameObject wildMultipleSpine, txtWildMultiple, txtWildMultipleBig;
        Sprite spriteWild, spriteWildMultiple;
        /// <summary>
        /// Set by Bind on its first run, so references are resolved once whether Awake or an early
        /// Set call comes first.
        /// </summary>
        bool mAwake;

        /// <summary>
        /// Id of the scatter icon; most branches test equality with it, but Moving takes the
        /// scatter path for any Id at or below it.
        /// </summary>
        const int EBillionaireIconScatter = 0;
        /// <summary>
        /// Armed for scatter and wild ids by SetRolling and OnRollStart, and cleared by Moving
        /// before the landing burst so that it fires only once.
        /// </summary>
        bool mFallDownFlag;
        /// <summary>
        /// Cached Spine component under animWild, found lazily by WildFallDown or WildSpine.
        /// </summary>
        SkeletonAnimation mWildSpine;

        /// <summary>
        /// Grid slot given to SetPos; it also sets the cell's depth offset.
        /// </summary>
        public int Index { get; private set; }

        void Awake()
        {
            Bind();
        }

        /// <summary>Idempotent reference binding (the module may Set() before
        /// Awake fires).</summary>
        void Bind()
        {
            // Later calls return here, so references bound on the first call are kept.
            if (mAwake) return;
            mAwake = true;
            LuaHost h = LuaHost.Of(this);
            root = h.Go("root");
            iconSpineRoot = h.Go("iconSpineRoot");
            selectEff = h.Go("selectEff");
            icon = h.Obj<SpriteRenderer>("icon");
            iconWild = h.Obj<SpriteRenderer>("iconWild");
            iconScatter = h.Obj<SpriteRenderer>("iconScatter");
            animWild = h.Obj<Animation>("animWild");
            animScatter = h.Obj<Animation>("animScatter");
            scatterSpine = h.Obj<SkeletonAnimation>("scatterSpine");
            wildMultipleSpine = h.Go("wildMultipleSpine");
            txtWildMultiple = h.Go("txtWildMultiple");
            txtWildMultipleBig = h.Go("txtWildMultipleBig");
            LuaParam wild = h.Get("spriteWild");
            // A missing entry or a non-Sprite object leaves the field null, and Set then assigns
            // that null to iconWild.
            spriteWild = wild != null ? wild.obj as Sprite : null;
            LuaParam wm = h.Get("spriteWildMultiple");
            spriteWildMultiple = wm != null ? wm.obj as Sprite : null;
        }

        /// <summary>the grid's siting call</summary>
        public void SetPos(Vector3 pos, int index)
        {
            Index = index;
            // Each index adds 0.02 to z, so index 3 sits 0.06 deeper and overlapping cells never
            // share a depth.
            pos.z += index * 0.02f; // z-fighting guard
            transform.localPosition = pos;
        }

        static void Off(GameObject g) { if (g != null) g.SetActive(false); }
        /// <summary>
        /// Only the children are turned off and the parent stays active, so ShowWin can later
        /// enable a single child.
        /// </summary>
        static void OffChildren(GameObject g)
        {
            if (g == null) return;
            for (int i = 0; i < g.transform.childCount; i++)
                g.transform.GetChild(i).gameObject.SetActive(false);
        }

        /// <summary>
        /// id 0 = scatter, 2..10 = normal icons, 10000..19999 = wild
        /// (id - 10000 = multiple).
        /// Observable contract: which renderer is visible + its asset sprite.
        /// </summary>
        public void Set(int id)
        {
            // Binding first lets the grid call Set on a freshly created cell whose Awake has not
            // run yet.
            Bind();
            // Id is stored before any branch, so an id outside every range is still recorded while
            // the cell is hidden.
            Id = id;
            if (root != null)
            {
                // The root is shown and recentred again because an earlier out-of-range id may
                // have hidden it.
                root.SetActive(true);
                root.transform.localPosition = Vector3.zero;
            }
            // Every renderer and effect is hidden first so that only the branch below decides what
            // shows, and no win spine or wild overlay from the previous id remains.
            if (icon != null) icon.gameObject.SetActive(false);
            // deactivates children only
            OffChildren(iconSpineRoot);
            if (iconWild != null) iconWild.gameObject.SetActive(false);
            if (animWild != null) animWild.gameObject.SetActive(false);
            Off(wildMultipleSpine);
            Off(txtWildMultiple);
            Off(txtWildMultipleBig);
            if (iconScatter != null) iconScatter.gameObject.SetActive(false);
            if (animScatter != null) animScatter.gameObject.SetActive(false);
            Off(selectEff);

            if (id == EBillionaireIconScatter)
            {
                if (iconScatter != null) iconScatter.gameObject.SetActive(true);
            }
            else if (id >= 2
                  && id <= 10)
            {
                if (icon != null)
                {
                    icon.gameObject.SetActive(true);
                    BillionaireAssetTracer t = BillionaireAssetTracer.Instance;
                    // Without a BillionaireAssetTracer instance the renderer becomes active with
                    // no sprite.
                    icon.sprite = t != null ? t.GetSpriteByEIcon(id) : null;
                }
            }
            else if (id >= 10000
                  && id < 20000)
            {
                // Id 10003 gives multiplier 3 and the multiple sprite; id 10000 gives 0 and the
                // plain wild sprite.
                int wildMultiplier = id - 10000;
                if (iconWild != null)
                {
                    iconWild.gameObject.SetActive(true);
                    iconWild.sprite = wildMultiplier > 0
                        ? spriteWildMultiple
                        : spriteWild;
                }
            }
            else
            {
                // Ids such as 1, 11 or 20000 match no range and hide the whole cell.
                if (root != null) root.SetActive(false);
            }
        }

        /// <summary>
        /// Idle cycle of the scatter only (file SetIdle).
        /// </summary>
        public void SetIdle()
        {
            // Only a scatter has an idle cycle; every other id leaves the cell unchanged.
            if (Id != EBillionaireIconScatter) return;
            if (iconScatter != null) iconScatter.gameObject.SetActive(false);
            if (animScatter != null)
            {
                // The legacy Animation and the Spine skeleton are both driven so that either rig
                // shows the idle.
                animScatter.gameObject.SetActive(true);
                animScatter.Play("ani_Billionaire_scatter_idle");
            }
            if (scatterSpine != null && scatterSpine.AnimationState != null)
                scatterSpine.AnimationState.SetAnimation(0, "idle", true);
        }

        // ==================================================================
        // Rolling: SetRolling(icon_id) before the spin, OnRollStart() on
        // activation, and Moving(rate, isView, col, row) every tick
        // thereafter. Scatter/wild ids get the down-animation path.
        // ==================================================================

        /// <summary>wild multiple of the rolling id (id - 10000), 0 for
        /// non-wild ids.</summary>
        public int WildMultiple { get; private set; }

        public void SetRolling(int id)
        {
            // Set resets visibility before the rolling state is derived from the same id.
            Set(id);
            // mirror the Set() mapping by id alone
            WildMultiple = (id >= 10000
                          && id < 20000)
                ? id - 10000 : 0;
            // Normal icons are not armed and never fire a landing burst.
            mFallDownFlag = id == EBillionaireIconScatter
                         || (id >= 10000
                          && id < 20000);
        }

        /// <summary>
        /// The table's column activation (file OnRollStart): scatter/wild
        /// switch to their rolling art, everything else simply appears.
        /// </summary>
        public void OnRollStart()
        {
            // A pending scatter-down coroutine is stopped so that its delayed idle hand-off cannot
            // fire during the new roll.
            if (mDownCo != null) { StopCoroutine(mDownCo); mDownCo = null; }
            Off(selectEff);
            if (Id == EBillionaireIconScatter)
            {
                if (iconScatter != null) iconScatter.gameObject.SetActive(true);
                if (animScatter != null) animScatter.gameObject.SetActive(false);
            }
            else if (Id >= 10000
                  && Id < 20000)
            {
                if (iconWild != null) iconWild.gameObject.SetActive(true);
                if (animWild != null) animWild.gameObject.SetActive(false);
            }
            // The flag is re-armed here, so each activation allows one more landing burst.
            mFallDownFlag = Id == EBillionaireIconScatter
                         || (Id >= 10000
                          && Id < 20000);
        }

        /// <summary>
        /// The rolling tick (file Moving(rate,isView,column,row)): the
        /// scatter/wild landing burst fires once, on screen only, at
        /// rate >= 0.65.
        /// </summary>
        public void Moving(double rate, bool isView, int column, int row)
        {
            if (!mFallDownFlag) return;
            // Until the rate reaches 0.65 with the cell on screen, the flag stays armed and a
            // later tick can still fire.
            if (!(rate >= 0.65 && isView)) return;
            mFallDownFlag = false;
            UIBillionaireTable tbl = UIBillionaireTable.Instance;
            if (Id <= EBillionaireIconScatter)
            {
                // The count comes from the table, which hands out a number for each scatter that
                // lands; without a table it falls back to 1.
                int num = tbl != null ? tbl.TakeLandedScatterNum() : 1;
                // Lua: Sound.Play("Billionaire_scatter_smart" .. num)
                string[] ladder = { "Billionaire_scatter_smart1",
                                     "Billionaire_scatter_smart2",
                                     "Billionaire_scatter_smart3" };
                // Min caps the step at the last clip, so num 2 plays smart2 and num 5 plays
                // smart3.
                Sound.Play(ladder[Mathf.Min(ladder.Length, num) - 1], 1f, 0f, 0f);
                // Column 2, row 1 and count 3 give the event "E09.scatter_land:c2r1:n3".
                BillionaireEvents.Add("E09.scatter_land:c" + column + "r" + row
                                      + ":n" + num);
                ScatterFallDown();
            }
            else
            {
                // A wild with multiplier 4 appends ":x4", and a plain wild adds no suffix.
                BillionaireEvents.Add("E10.wild_land:c" + column + "r" + row
                                      + (WildMultiple > 0
                                            ? ":x" + WildMultiple : ""));
                WildFallDown();
            }
        }

        Coroutine mDownCo;

        void ScatterFallDown()
        {
            // Restarting stops an earlier down sequence, so two coroutines never fight over the
            // same animations.
            if (mDownCo != null) StopCoroutine(mDownCo);
            mDownCo = StartCoroutine(ScatterDownCo());
        }

        IEnumerator ScatterDownCo()
        {
            if (iconScatter != null) iconScatter.gameObject.SetActive(false);
            if (animScatter != null)
            {
                animScatter.gameObject.SetActive(true);
                animScatter.Play("ani_Billionaire_scatter_down");
            }
            if (scatterSpine != null && scatterSpine.AnimationState != null)
                scatterSpine.AnimationState.SetAnimation(0, "down", false);
            // After 0.667 s the one-shot down clip hands over to the looping idle on both rigs.
            yield return new WaitForSeconds(0.667f);
            // after the down pose, hand over to the looping idle cycle
            if (scatterSpine != null && scatterSpine.AnimationState != null)
                scatterSpine.AnimationState.SetAnimation(0, "idle", true);
            if (animScatter != null) animScatter.Play("ani_Billionaire_scatter_idle");
            // Clearing the handle tells OnRollStart and ScatterFallDown that nothing is pending.
            mDownCo = null;
        }

        void WildFallDown()
        {
            UIBillionaireTable tbl = UIBillionaireTable.Instance;
            // The early return comes before iconWild is hidden, so in a random-wild round the
            // static wild sprite stays visible.
            if (tbl != null && tbl.IsRandomWildRound)
            {
                // random-wild rounds skip the landing animation
                return;
            }
            if (iconWild != null) iconWild.gameObject.SetActive(false);
            if (animWild != null)
            {
                animWild.gameObject.SetActive(true);
                // The lookup includes inactive children because animWild was only just activated.
                if (mWildSpine == null)
                    mWildSpine = animWild.GetComponentInChildren<SkeletonAnimation>(true);
                if (mWildSpine != null && mWildSpine.AnimationState != null)
                    mWildSpine.AnimationState.SetAnimation(0, WildMultiple > 0
                        ? "down_multiple" : "down", false);
            }
            // The multiplier overlay is activated only for multiplied wilds, and Set hides it
            // again.
            if (WildMultiple > 0 && wildMultipleSpine != null)
            {
                wildMultipleSpine.SetActive(true);
                SkeletonAnimation sk = wildMultipleSpine.GetComponent<SkeletonAnimation>();
                if (sk != null && sk.AnimationState != null)
                    sk.AnimationState.SetAnimation(0, "down", false);
            }
        }

        // ==================================================================
        // Win presentation. WinState carries the name of the animation
        // currently played for the win.
        // ==================================================================
        public string WinState { get; private set; }

        SkeletonAnimation WildSpine()
        {
            // This is the same lazy lookup as in WildFallDown, so whichever runs first fills the
            // cache.
            if (mWildSpine == null && animWild != null)
                mWildSpine = animWild.GetComponentInChildren<SkeletonAnimation>(true);
            return mWildSpine;
        }

        static void Play(SkeletonAnimation sk, string name, bool loop)
        {
            // A missing skeleton or animation state makes this a no-op; clips always go on track
            // 0.
            if (sk != null && sk.AnimationState != null)
                sk.AnimationState.SetAnimation(0, name, loop);
        }

        /// <summary>selectEff on; icons swap normal->spine; wilds play their
        /// win animation (file ShowWin).</summary>
        public void ShowWin()
        {
            // A scatter keeps its own idle cycle and never shows a win effect.
            if (Id == EBillionaireIconScatter) return; // scatter keeps its own cycle
            if (selectEff != null) selectEff.SetActive(true);
            if (Id >= 2
             && Id <= 10)
            {
                // Id 5 uses child 3, so the children of iconSpineRoot must follow icon ids 2 to 10
                // in order.
                int idx = Id - 2;
                // With too few children this returns after selectEff is already on, and the static
                // icon stays visible.
                if (iconSpineRoot == null || idx >= iconSpineRoot.transform.childCount) return;
                GameObject icSpine = iconSpineRoot.transform.GetChild(idx).gameObject;
                if (icon != null) icon.gameObject.SetActive(false);
                icSpine.SetActive(true);
                // The skeleton may sit on the child itself or deeper below it.
                Play(icSpine.GetComponent<SkeletonAnimation>()
                     ?? icSpine.GetComponentInChildren<SkeletonAnimation>(true),
                     "animation", true);
                WinState = "animation";
            }
            else if (Id >= 10000
                  && Id < 20000)
            {
                // A multiplied wild plays "wild_multiple" and a plain one plays "wild".
                WinState = WildMultiple > 0 ? "wild_multiple" : "wild";
                Play(WildSpine(), WinState, true);
                if (WildMultiple > 0 && wildMultipleSpine != null)
                    Play(wildMultipleSpine.GetComponent<SkeletonAnimation>(), "wild", true);
            }
        }

        /// <summary>clear every win signature (file HideWin).</summary>
        public void HideWin()
        {
            if (Id == EBillionaireIconScatter) return;
            if (selectEff != null) selectEff.SetActive(false);
            if (Id >= 2
             && Id <= 10)
            {
                if (icon != null) icon.gameObject.SetActive(true);
                // The static icon comes back and every spine child is turned off, including the
                // one ShowWin enabled.
                OffChildren(iconSpineRoot);
                WinState = null;
            }
            else if (Id >= 10000
                  && Id < 20000)
            {
                if (iconWild != null) iconWild.gameObject.SetActive(false);
                // A wild does not return to its static sprite; it stays on the animWild rig in a
                // looping idle.
                if (animWild != null) animWild.gameObject.SetActive(true);
                // This mirrors ShowWin: "idle_multiple" for multiplied wilds, otherwise "idle".
                WinState = WildMultiple > 0 ? "idle_multiple" : "idle";
                Play(WildSpine(), WinState, true);
                if (WildMultiple > 0 && wildMultipleSpine != null)
                {
                    wildMultipleSpine.SetActive(true);
                    Play(wildMultipleSpine.GetComponent<SkeletonAnimation>(), "idle", true);
                }
            }
        }

        // ---- read-back ------------------------------------------------------
        public bool IconShown => icon != null && icon.gameObject.activeSelf;
        /// <summary>
        /// Read-back state for checks; none of these members change the cell.
        /// </summary>
        public Sprite IconSprite => icon != null ? icon.sprite : null;
        public bool ScatterIdleShown => animScatter != null && animScatter.gameObject.activeSelf;
        /// <summary>
        /// Stays -1 until the first Set, and -1 falls outside every id range used by Set, ShowWin
        /// and HideWin.
        /// </summary>
        public int Id { get; private set; } = -1;
    }
}

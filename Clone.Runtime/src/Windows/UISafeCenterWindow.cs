/*
 * Builds one row per account verification type when the component first wakes, then lights stars
 * and resets every row each time the window is shown or the account's bind info reports a change.
 * Awake resolves the scene nodes through EnsureInit, then computes the row list and clones the
 * rows once. OnEnable and OnDisable attach and detach the change handler. The BindInfo that was
 * subscribed to is kept, so detaching reaches that same object even if AccountBind.Info has
 * changed since.
 */
using System.Collections.Generic;
using Clone.Core.App.Account;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    [PortOf("UISafeCenterWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UISafeCenterWindow : MonoBehaviour, IWindowEvents
    {
        private LuaHost mHost;
        private List<GameObject> mStarArr;
        private Transform mTfLayout;
        private UISafeCenterItem mBindItem;
        private List<int> mBindTypeArr;

        private readonly Dictionary<int, UISafeCenterItem> mItemDic = new Dictionary<int, UISafeCenterItem>();

        // The rows the player will see, in the order they are shown.
        public IReadOnlyList<int> BindTypes => mBindTypeArr;

        // How many of the stars were lit on the panel.
        public int LitStars { get; private set; }

        // The rows actually built, keyed by bind type.
        public IReadOnlyDictionary<int, UISafeCenterItem> Items => mItemDic;

        /// <summary>
        /// The BindInfo whose OnBindValueChange currently holds our handler, or null when nothing
        /// is attached; SubEvent reads it to skip a second add and to remove from the right
        /// instance.
        /// </summary>
        private BindInfo mSubscribed;
        private bool mAwoke;

        private void EnsureInit()
        {
            // mHost doubles as the init flag, so Awake and OnShow can both call EnsureInit and the
            // node lookups run only once.
            if (mHost != null)
            {
                return;
            }

            mHost = LuaHost.Of(this);
            mStarArr = mHost.GoArray("starArr");
            // A missing node leaves mTfLayout null; CreateItem then logs an error and builds no
            // rows.
            mTfLayout = mHost.Go("tfLayout")?.transform;
            mBindItem = mHost.Port<UISafeCenterItem>("bindItem");
        }

        private void Awake()
        {
            EnsureInit();

            // Rows are built only on the first Awake.
            if (mAwoke)
            {
                return;
            }

            mAwoke = true;

            // Must run before CreateItem, which iterates mBindTypeArr; ResetStar later counts the
            // same list.
            InitBindTypeArr();
            CreateItem();
        }

        private void OnEnable()
        {
            SubEvent(true);
        }

        private void OnDisable()
        {
            SubEvent(false);
        }

        public void BeforeShow()
        {
        }

        public void BeforeHide()
        {
        }

        public void OnHide()
        {
        }

        public void OnShow()
        {
            EnsureInit();

            ResetStar();
            ResetItem();
        }

        private void SubEvent(bool add)
        {
            if (add)
            {
                if (mSubscribed != null)
                {
                    return;                                              // never subscribe twice
                }

                mSubscribed = AccountBind.Info;
                mSubscribed.OnBindValueChange += OnBindValueChange;
            }
            else if (mSubscribed != null)
            {
                mSubscribed.OnBindValueChange -= OnBindValueChange;
                mSubscribed = null;
            }
        }

        private void InitBindTypeArr()
        {
            // SafeCenterRules decides which rows to build and in what order.
            mBindTypeArr = SafeCenterRules.BuildBindTypes(
                AccountBind.OpenLoginTypes(),
                AccountBind.IsOtherGoogle,
                AccountBind.IsOpenSetBankPassword);
        }

        private void CreateItem()
        {
            // Cleared first so the dictionary holds only rows from this pass; on the early return
            // it stays empty and ResetItem does nothing.
            mItemDic.Clear();

            if (mBindItem == null || mTfLayout == null)
            {
                Debug.LogError("[Clone] UISafeCenterWindow: the bind item template or the layout node is missing");
                return;
            }

            // One row per verification method, cloned from the template row in the scene
            foreach (int type in mBindTypeArr)
            {
                // Passing false keeps the template's local transform under the layout node. The
                // clone is then activated whatever active state it copied from the template.
                var row = Instantiate(mBindItem.gameObject, mTfLayout, false);
                row.SetActive(true);

                var item = row.GetComponent<UISafeCenterItem>();
                item.SetInfo(type);
                // If a type appears twice, the later row replaces the earlier one here, but both
                // rows stay in the layout.
                mItemDic[type] = item;
            }
        }

        private void ResetStar()
        {
            BindInfo bindInfo = AccountBind.Info;

            int bindCount = SafeCenterRules.CountBound(
                mBindTypeArr, bindInfo, AccountBind.HasBankPassword);

            int total = mBindTypeArr.Count;
            int starCount = SafeCenterRules.StarCount(total, bindCount, mStarArr.Count);

            Debug.Log($"[Clone] safecenterstar total {total}, bind {bindCount} starCount {starCount}");

            // Light one star for every verification the player has done, walking from the
            // other end.
            LitStars = 0;
            // Stars are lit from the last index down. For example, with five stars and starCount
            // 2, indices 4 and 3 light and 0 to 2 hide. A null entry still uses up one star and is
            // counted in LitStars.
            for (int i = mStarArr.Count - 1; i >= 0; i--)
            {
                bool lit = starCount > 0;

                if (mStarArr[i] != null)
                {
                    mStarArr[i].SetActive(lit);
                }

                if (lit)
                {
                    starCount--;
                    LitStars++;
                }
            }
        }

        private void ResetItem()
        {
            foreach (var pair in mItemDic)
            {
                pair.Value.ResetState();
            }
        }

        // Account pushed a fresh BindInfo — redraw
        private void OnBindValueChange(BindInfo bindInfo)
        {
            // Unity's overloaded equality makes this true once the component is destroyed, so a
            // late event does not touch destroyed objects.
            if (this == null)
            {
                return;
            }

            ResetStar();
            ResetItem();
        }
    }
}

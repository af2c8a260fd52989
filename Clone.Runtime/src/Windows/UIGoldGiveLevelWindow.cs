/*
 * Shows the level explanation window. OnShow asks DataCenterVip whether its data is ready. If it
 * is not, the window enters a waiting state with the progress bar and row content hidden, until
 * the onGet event calls OnGetConf. RefreshUI redraws the progress bar and each prefab row by index
 * from config.goldGiveData, hiding rows that have no matching data or all-zero data. The static
 * Show opens the window only when a window system exists and the name is registered.
 */
using System.Collections.Generic;
using Clone.Core.App.GoldGive;
using Clone.Core.App.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>金币赠送 - 玩家等级说明（UIGoldGiveLevelWindow.lua）。
    ///
    /// <para>OnShow 检查 <see cref="DataCenterVip"/> 数据是否就绪：未就绪则 SetWaitView(true)
    /// 并等待 OnGetConf，就绪则刷新进度条 + 等级行。</para>
    ///
    /// <para>在 OnEnable / OnDisable 中订阅静态事件 DataCenterVip.onGet，
    /// 使用成员方法而非 lambda，以便正确退订。</para></summary>
    [PortOf("UIGoldGiveLevelWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIGoldGiveLevelWindow : MonoBehaviour, IWindowEvents
    {
        public const string WindowName = "UIGoldGiveLevelWindow";

        private UIGoldGiveLevelProgressItem ggProgress;
        private List<UIGoldGiveLevelItem> ggLevelConfigs;
        private GameObject goContent;

        /// <summary>prefab 上的等级行列表。</summary>
        public IReadOnlyList<UIGoldGiveLevelItem> Rows
        {
            // The list can contain null entries where a prefab element was missing or lacked the
            // component.
            get { EnsureInit(); return ggLevelConfigs; }
        }

        private bool mInit;
        private void EnsureInit()
        {
            if (mInit) return;
            mInit = true;
            LuaHost host = LuaHost.Of(this);
            ggProgress = host.Port<UIGoldGiveLevelProgressItem>("ggProgress");
            goContent = host.Go("goContent");

            ggLevelConfigs = new List<UIGoldGiveLevelItem>();
            foreach (GameObject go in host.GoArray("ggLevelConfigs"))
                ggLevelConfigs.Add(go != null ? go.GetComponent<UIGoldGiveLevelItem>() : null);
        }

        /// <summary>打开等级说明窗口。窗口未注册时提示 Toast.NotInCloneYet，否则 ShowWindow。</summary>
        public static bool Show()
        {
            WindowSystem ws = WindowSystem.Current;
            // Returns false and shows a toast instead of opening when there is no current window
            // system or the window name is not registered.
            if (ws == null || !WindowRegistry.Has(WindowName))
            {
                Toast.NotInCloneYet("105 UIGoldGiveLevelWindow");
                return false;
            }
            ws.UI.ShowWindow(WindowName);
            return true;
        }

        public void BeforeShow() { }

        public void OnShow()
        {
            EnsureInit();
            bool ready = DataCenterVip.CheckData();
            // The wait view is set before any refresh, so content becomes visible only when the
            // data can be drawn.
            SetWaitView(!ready);
            if (ready) RefreshUI();
        }

        public void BeforeHide() { }
        public void OnHide() { }

        // -------------------- 静态事件订阅 --------------------

        private void OnEnable() { DataCenterVip.onGet += OnGetConf; }
        /// <summary>
        /// Removing the same method group drops the handler added in OnEnable; an inline lambda
        /// would be a different delegate and would stay subscribed.
        /// </summary>
        private void OnDisable() { DataCenterVip.onGet -= OnGetConf; }

        private void OnGetConf()
        {
            // Unity's overloaded == reports a destroyed component as null, so an event that
            // arrives after destruction is ignored.
            if (this == null) return;
            SetWaitView(false);
            RefreshUI();
        }

        /// <summary>刷新进度条 + 列表行：每行 SetView(i, level, exp, LevelDayMax(level))。
        /// 配置行数少于 prefab 行数时，多余行隐藏。</summary>
        private void RefreshUI()
        {
            EnsureInit();
            ggProgress?.RefreshBar();

            VipGoldGiveConfig config = DataCenterVip.Config;
            for (int i = 0; i < ggLevelConfigs.Count; i++)
            {
                UIGoldGiveLevelItem item = ggLevelConfigs[i];
                if (item == null) continue;

                // config.goldGiveData 数量与 prefab 数组大小不一定相等——超出或空行就把
                // item 设为 inactive。
                GoldGiveLevelRow data = i < config.goldGiveData.Count ? config.goldGiveData[i] : null;
                // A row whose level, exp and daily maximum are all zero counts as an empty
                // placeholder and is hidden. For example, level 0 with exp 100 is still shown.
                if (data == null || (data.exp == 0L && data.goldGiveDayMax == 0L && data.level == 0))
                {
                    item.gameObject.SetActive(false);
                    continue;
                }

                item.gameObject.SetActive(true);
                long levelDayMax = GoldGiveLimits.LevelDayMax(config, data.level);
                // The prefab index i is passed as viewIdx, so striping follows prefab position: if
                // a middle row is hidden, the visible rows on either side get the same shading.
                item.SetView(i, data.level, data.exp, levelDayMax);
            }
        }

        /// <summary>SetWaitView(isWaiting)：等待态——显示窗口的等待提示并隐藏内容；
        /// 解除等待态——隐藏等待提示并显示内容。</summary>
        private void SetWaitView(bool wait)
        {
            // If no WindowHost or model exists, the wait indicator is not touched, but the content
            // visibility below is still toggled.
            WindowHost host = GetComponent<WindowHost>();
            BaseWindow win = host?.Model;
            if (wait) win?.ShowWait();
            else win?.HideWait();

            if (ggProgress != null) ggProgress.gameObject.SetActive(!wait);
            if (goContent != null) goContent.SetActive(!wait);
        }
    }
}

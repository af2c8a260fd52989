/*
 * Drives the settings window through its LuaHost. Start shows or hides the world-chat and exit
 * objects, OnShow moves each radio list to the stored settings and subscribes to quality changes,
 * and OnHide or OnDestroy unsubscribes. Clicks arrive as string keys and map to PlayerSettingInfo
 * setters, window opens, the performance mode, sign-out or quitting. Sign-out is limited per day
 * by a count packed into PlayerPrefs.
 */
using System.Collections.Generic;
using System;
using Clone.Runtime.Windows;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Settings
{
    /// <summary>
    /// Port of SettingWindow.lua: sound, music, quality, world chat,
    /// performance mode, account and sign-out options.
    /// </summary>
    [PortOf("SettingWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class SettingWindow : MonoBehaviour, IWindowEvents, IClickHandler
    {
        /// <summary>IsWindows || IsMobilePlatform — always true on-device.</summary>
        private const bool IsWindowsOrMobile = true;

        private LuaHost mHost;
        /// <summary>
        /// Keeps repeated OnShow calls from adding a second QualityChanged handler, and lets OnHide
        /// and OnDestroy both unsubscribe without a double removal.
        /// </summary>
        private bool mSubscribed;

        public const string SwitchLimitText =
            "قمت بالتغير بين الحسابات اليوم لعدة مرات، انتظر للغد واعد المحاولة";

        private void Awake()
        {
            mHost = GetComponent<LuaHost>();
        }

        /// <summary>The radio buttons of a list; a null slot stays null.</summary>
        private List<UIRadioButton> Radios(string param)
        {
            var list = new List<UIRadioButton>();
            foreach (GameObject go in mHost.GoArray(param))
            {
                // A missing object leaves a null at its position, so list indexes still match the
                // option indexes that SetBiOption and OnQualityChange use.
                list.Add(go != null ? go.GetComponent<UIRadioButton>() : null);
            }
            return list;
        }

        private void Start()
        {
            GameObject world = mHost.Go("goShowWorldChat");
            if (world != null)
            {
                // Needs a session with OpenWorldChat set; OnShow applies the same test before it
                // syncs the world-chat radios.
                world.SetActive(CloneApp.Session != null && CloneApp.Session.OpenWorldChat);
            }
            GameObject exitBtn = mHost.Go("goExitBtn");
            if (exitBtn != null)
            {
                exitBtn.SetActive(IsWindowsOrMobile);
            }
        }

        public void BeforeShow() { }

        public void OnShow()
        {
            SetBiOption(Radios("soundBtns"), PlayerSettingInfo.GetSoundSwitch() == 1);
            SetBiOption(Radios("musicBtns"), PlayerSettingInfo.GetMusicSwitch() == 1);
            if (CloneApp.Session != null && CloneApp.Session.OpenWorldChat)
            {
                SetBiOption(Radios("showWorldChatBtns"), PlayerSettingInfo.GetWorldChatSwitch() == 1);
            }
            SetBiOption(Radios("performanceModeBtns"), FramePacing.IsPerformanceMode());
            // The showXJBtns list is always put on its first entry.
            SetBiOption(Radios("showXJBtns"), true);
            SubEvent();
            CheckLiveBtn();
        }

        public void BeforeHide() { }

        public void OnHide()
        {
            UnSubEvent();
        }

        private void OnDestroy()
        {
            UnSubEvent();
        }

        /// <summary>SettingWindow.lua SubEvent().</summary>
        private void SubEvent()
        {
            if (!mSubscribed)
            {
                PlayerSettingInfo.QualityChanged += OnQualityChange;
                mSubscribed = true;
            }
            // Runs once right after subscribing, so the quality radios show the current level even
            // if no change event ever fires.
            OnQualityChange(PlayerSettingInfo.GetQuality());
        }

        private void UnSubEvent()
        {
            if (mSubscribed)
            {
                PlayerSettingInfo.QualityChanged -= OnQualityChange;
                mSubscribed = false;
            }
        }

        private void OnQualityChange(int level)
        {
            // Unity's destroyed-object check: a handler reaching a destroyed window returns
            // without touching its host.
            if (this == null)
            {
                return;
            }
            List<UIRadioButton> array = Radios("qualityBtns");
            // The level is used directly as the index into qualityBtns, matching the click keys (0
            // low, 1 mid, 2 high). An out-of-range level or a null slot selects nothing.
            if (level >= 0 && level < array.Count && array[level] != null)
            {
                array[level].Select();
            }
        }

        /// <summary>
        /// SettingWindow.lua SetBiOption — selects one of the two entries of a
        /// radio list; a missing slot is left alone.
        /// </summary>
        private static void SetBiOption(List<UIRadioButton> array, bool isFirstOn)
        {
            // true selects entry 0 and false selects entry 1. For example, a sound switch of 1
            // selects the first sound button.
            int index = isFirstOn ? 0 : 1;
            if (index < array.Count && array[index] != null)
            {
                array[index].Select();
            }
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "OnMusicOn": PlayerSettingInfo.SetMusicSwitch(1); break;
                case "OnMusicOff": PlayerSettingInfo.SetMusicSwitch(0); break;
                case "OnSoundOn": PlayerSettingInfo.SetSoundSwitch(1); break;
                case "OnSoundOff": PlayerSettingInfo.SetSoundSwitch(0); break;
                case "OnHigh": PlayerSettingInfo.SetQuality(2); break;
                case "OnMid": PlayerSettingInfo.SetQuality(1); break;
                case "OnLow": PlayerSettingInfo.SetQuality(0); break;
                case "OnShowWorldChat": PlayerSettingInfo.SetWorldChatSwitch(1); break;
                case "OnHideWorldChat": PlayerSettingInfo.SetWorldChatSwitch(0); break;
                case "OnLogOut": OnLogOut(); break;
                case "OnExit": OnExit(); break;
                case "OnExchange": WindowSystem.Current.Show("ExchangeCodeWindow"); break;
                case "OnClickSafeCenter":
                    AccountBind.Show("UISafeCenterWindow", "133 UISafeCenterWindow");
                    break;
                case "OnClickCustomerService": WindowSystem.Current.Show("UICustomerServiceWindow"); break;
                case "OnDeleteAccount": WindowSystem.Current.Show("UIDelAccountAgreementWindow"); break;
                case "OnClickNotice": OnClickNotice(); break;
                case "OnLiveUrl": WindowSystem.Current.Show("UILiveURLSubmit"); break;
                case "OnSaveEnergeOn": OnSaveEnerge(true); break;
                case "OnSaveEnergeOff": OnSaveEnerge(false); break;
                // Any key not listed falls through to this toast.
                default: Toast.NotInCloneYet(clicked); break;
            }
        }

        /// <summary>SettingWindow.lua CheckLiveBtn.</summary>
        private void CheckLiveBtn()
        {
            GameObject liveObj = mHost.Go("liveObj");
            if (liveObj != null)
            {
                liveObj.SetActive(IsOpenLiveSubmit());
            }
        }

        /// <summary>
        /// SettingWindow.lua IsOpenLiveSubmit — true only when the hall data's
        /// liveData.openLiveSubmit is the boolean true.
        /// </summary>
        public static bool IsOpenLiveSubmit()
        {
            JToken value = CloneApp.Session?.Hall?["liveData"]?["openLiveSubmit"];
            // Only a JSON boolean true counts; a string "true" or the number 1 gives false.
            return value != null && value.Type == JTokenType.Boolean && (bool)value;
        }

        private void OnClickNotice()
        {
            // Hides this window first; NoticeWindow opens only in the callback, after the notice
            // data has been pulled.
            GetComponent<WindowHost>()?.Hide();
            NoticeWindowData.PullNoticeInfo(
                () => WindowSystem.Current.Show("NoticeWindow"));
        }

        /// <summary>SettingWindow.lua OnSaveEnerge — writes PlayerPrefs and applies the performance mode.</summary>
        private static void OnSaveEnerge(bool on)
        {
            PlayerPrefs.SetString("OnSaveEnergyBool", true.ToString());
            FramePacing.SetPerformanceMode(on);
        }

        /// <summary>
        /// SettingWindow.lua OnLogOut — back to the login scene, guarded by
        /// the per-day sign-out limit.
        /// </summary>
        private void OnLogOut()
        {
            // A missing session, login data or logout_num gives 0, and a limit of 0 or less allows
            // every sign-out.
            int limit = CloneApp.Session?.GameLogin?["backControlParams"]?["logout_num"]
                ?.ToObject<int>() ?? 0;
            DateTime now = DateTime.Now;
            // Day key: year times 1000 plus the day of year, so the day of year fills the last
            // three digits.
            int day = now.Year * 1000 + now.DayOfYear;
            // The stored value packs the day key times 100 plus the count, so the count is the
            // last two digits and the day key is the rest.
            int stored = PlayerPrefs.GetInt("Log_Out_Num", 0);
            int num = 0;
            bool allow;
            if (limit <= 0 || stored <= 0)
            {
                allow = true;
            }
            else
            {
                num = stored % 100;
                // A stored day key that is not today's lets the sign-out through and restarts the
                // count.
                if (stored / 100 != day)
                {
                    allow = true;             // a new day resets the count
                    num = 0;
                }
                else
                {
                    // Same day: with a limit of 3, a stored count of 2 is allowed and a stored
                    // count of 3 is refused.
                    allow = num < limit;
                }
            }
            // the sign-out still happens in the editor; on-device a sign-out
            // past the limit only shows the limit alert
            if (!Application.isEditor && !allow)
            {
                WindowApi.ShowAlert(SwitchLimitText);
                return;
            }
            // Stores today's key with the count plus one. After a day change num was reset to 0,
            // so the new count is 1.
            PlayerPrefs.SetInt("Log_Out_Num", day * 100 + num + 1);
            CloneApp.Note("OnLogOut -> LoginScene");
            SceneFlow.LoadLogin();
        }

        private void OnExit()
        {
            // Unity ignores Application.Quit in the editor, so this button closes only a built
            // player.
            Application.Quit();
        }
    }
}

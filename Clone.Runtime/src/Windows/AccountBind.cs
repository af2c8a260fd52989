using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Account;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// The bind-award row the bind windows paint, and the player's open
    /// login types.
    /// </summary>
    public static class AccountBind
    {
        private static SessionInfo sSession;
        private static BindInfo sInfo;
        private const bool MockCanSetPassword = true;
        private static readonly BindInfo sNoSession = new BindInfo();

        /// <summary>The bind info, re-read on a new session.  Before the
        /// login lands: empty defaults.</summary>
        public static BindInfo Info
        {
            get
            {
                SessionInfo s = CloneApp.Session;
                if (s == null)
                {
                    return sNoSession;
                }
                if (s != sSession || sInfo == null)
                {
                    sSession = s;
                    sInfo = Build(s.GameLogin?["accountInfo"] as JObject);
                }
                return sInfo;
            }
        }

        /// <summary>Builds the bind info from the session's accountInfo
        /// map.</summary>
        public static BindInfo Build(JObject accountInfo)
        {
            var list = new List<BindAwardConfig>();
            if (accountInfo?["awardConfigMap"] is JObject map)
            {
                foreach (KeyValuePair<string, JToken> e in map)
                {
                    if (e.Value is not JObject award || !int.TryParse(e.Key,
                            NumberStyles.Integer, CultureInfo.InvariantCulture, out int took))
                    {
                        continue;
                    }
                    var ids = new List<int>();
                    var nums = new List<long>();
                    if (award["awardIdList"] is JArray aId)
                    {
                        foreach (JToken t in aId)
                        {
                            ids.Add(t.Value<int>());
                        }
                    }
                    if (award["awardNumList"] is JArray aNum)
                    {
                        foreach (JToken t in aNum)
                        {
                            nums.Add(t.Value<long>());
                        }
                    }
                    list.Add(new BindAwardConfig(took, ids, nums));
                }
            }
            var r = new BindInfo();
            r.SetInfo(accountInfo?["bindMobile"]?.Type == JTokenType.String
                    ? (string)accountInfo["bindMobile"] : "",
                accountInfo?["bindValue"]?.Type == JTokenType.Integer
                    ? (long)accountInfo["bindValue"] : 0L,
                accountInfo?["bindAccountName"]?.Type == JTokenType.String
                    ? (string)accountInfo["bindAccountName"] : "",
                list);
            return r;
        }

        /// <summary>Drop the per-session snapshot, so the next read rebuilds
        /// from the new session's accountInfo.</summary>
        public static void Reset()
        {
            sSession = null;
            sInfo = null;
        }

        /// <summary>The open login types -- the data of getLoginType.do.
        /// Nothing orders the list.</summary>
        public static List<int> OpenLoginTypes()
        {
            var list = new List<int>();
            if (CloneApp.Send("login/getLoginType.do")?["data"] is JArray a)
            {
                foreach (JToken t in a)
                {
                    list.Add(t.Value<int>());
                }
            }
            return list;
        }

        /// <summary>gameControlParams.depositInfo off the session's
        /// game login.</summary>
        private static JToken Deposit =>
            CloneApp.Session?.GameLogin?["gameControlParams"]?["depositInfo"];

        /// <summary>Whether a bank password may be set
        /// (default open).</summary>
        public static bool IsOpenSetBankPassword
        {
            get
            {
                bool? v = (bool?)Deposit?["canSetPassword"];
                return v ?? true; // default open
            }
        }

        /// <summary>Whether the player has a bank password.</summary>
        public static bool HasBankPassword =>
            (bool?)Deposit?["hasPassword"] == true;

        /// <summary>Keeps the last exchange phone with the account.</summary>
        public static void SetLastExchangePhone(string phone)
        {
            if (!(CloneApp.Session?.GameLogin?["extraData"] is JObject extra)
                || phone == null)
            {
                UnityEngine.Debug.LogError("[Clone] last exchange phone info is empty");
                return;
            }
            extra["lastExchangePhone"] = phone;
        }

        /// <summary>A mock build qualifies no other login type.</summary>
        public static bool IsOtherGoogle => false;

        /// <summary>Shows the window by name and runs setup on its component
        /// of type T.  False when the build lacks the window.</summary>
        public static bool ShowAsync<T>(string windowName, Action<T> setup,
            string notYetLabel) where T : Component
        {
            WindowSystem sys = WindowSystem.Current;
            if (sys == null || !WindowRegistry.Has(windowName))
            {
                Toast.NotInCloneYet(notYetLabel);
                return false;
            }
            sys.UI.ShowWindow(windowName, w =>
            {
                var host = w.View as WindowHost;
                T c = host != null ? host.GetComponent<T>() : null;
                if (c != null)
                {
                    setup?.Invoke(c);
                }
            });
            return true;
        }

        /// <summary>Shows the window by name and calls a method of its
        /// component through reflection.  False when the build lacks the
        /// window.</summary>
        // the arg count is the caller's concern -- each window's own methods.
        public static bool ShowCall(string windowName, string typeName,
            string method, string notYetLabel,
            params object[] args)
        {
            WindowSystem sys = WindowSystem.Current;
            if (sys == null || !WindowRegistry.Has(windowName))
            {
                Toast.NotInCloneYet(notYetLabel);
                return false;
            }
            sys.UI.ShowWindow(windowName, w =>
            {
                var host = w.View as WindowHost;
                if (host == null || string.IsNullOrEmpty(method))
                {
                    return;
                }
                foreach (MonoBehaviour m in host.GetComponents<MonoBehaviour>())
                {
                    if (m == null || m.GetType().Name != typeName)
                    {
                        continue;
                    }
                    System.Reflection.MethodInfo mi = m.GetType().GetMethod(method,
                        System.Reflection.BindingFlags.Public
                        | System.Reflection.BindingFlags.NonPublic
                        | System.Reflection.BindingFlags.Instance);
                    if (mi == null)
                    {
                        break;
                    }
                    mi.Invoke(m, args);
                    return;
                }
                UnityEngine.Debug.LogWarning("[Clone] " + windowName + ": no "
                    + typeName + "." + method
                    + " to call (the port of another lane is not in this build)");
            });
            return true;
        }

        /// <summary>Shows the account window with its SetInfo run on the
        /// window's own instance.  False when the build lacks the
        /// window.</summary>
        public static bool ShowAccountWindow(string account, string pwd,
            System.Action onClose)
        {
            return ShowCall("UIShowAccountWindow", "UIShowAccountWindow", "SetInfo",
                "136 UIShowAccountWindow", account, pwd, onClose);
        }

        /// <summary>WindowSystem.ShowWindow by name with no setup, else
        /// notYetLabel.</summary>
        public static bool Show(string windowName, string notYetLabel)
        {
            WindowSystem sys = WindowSystem.Current;
            if (sys == null || !WindowRegistry.Has(windowName))
            {
                Toast.NotInCloneYet(notYetLabel);
                return false;
            }
            sys.UI.ShowWindow(windowName);
            return true;
        }
    }
}

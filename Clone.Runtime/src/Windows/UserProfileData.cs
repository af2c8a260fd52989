/*
 * Mirrors the player's profile from the login payload and keeps it in step with profile edits.
 * Getters read fields from the session's hall userData and the game-login control tables, falling
 * back when keys are missing or hold the wrong JSON type. SendUpdateUserProfile and
 * SendUpdateDeclaration post to the server, then write the reply back into the same userData
 * object with Set, so later getter reads see the new values. Paid edits deduct diamonds locally
 * and set sPaidMirrorRan, which the success handler turns into one hall re-sync. Windows subscribe
 * per owner object and are notified after each update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Account;
using Clone.Core.App.Wallet;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    public static class UserProfileData
    {
        /// <summary>
        /// These free-use allowances are compared against the server's counters by
        /// CheckNameIsVipFree and CheckAvatarIsVipFree. At 0, those checks are true only if a
        /// counter is negative.
        /// </summary>
        public const int TempVipFreeNameNum = 0;
        public const int TempVipFreeAvatarNum = 0;

        /// <summary>
        /// Holds the declaration being sent. Non-null means a request is in flight, and further
        /// SendUpdateDeclaration calls are dropped until a handler or ResetPending clears it.
        /// </summary>
        private static string mUpdateDeclaration;
        // A paid name/avatar change the server confirmed reshaped the billed gold — re-sync once, inside the same round.
        private static bool sPaidMirrorRan;

        // ---------- login-payload slices ----------
        private static JObject UserData => CloneApp.Session?.Hall?["userData"] as JObject;
        /// <summary>
        /// These slices return null when the session, payload or key is missing, or when the value
        /// is not an object, which is why every getter below uses null-conditional access.
        /// </summary>
        private static JObject GameCtrl => CloneApp.Session?.GameLogin?["gameControlParams"] as JObject;
        private static JObject BackCtrl => CloneApp.Session?.GameLogin?["backControlParams"] as JObject;

        public static long UserId => CloneApp.Session != null ? CloneApp.Session.UserId : 0;

        public static bool IsSelf(long userId)
        {
            return CloneApp.Session != null && CloneApp.Session.UserId == userId;
        }

        public static string NickName => Str(UserData?["userName"]);
        /// <summary>
        /// A missing or non-numeric sexType gives 1, and any value below 1, such as 0, is raised to
        /// 1.
        /// </summary>
        public static int SexType => Math.Max(1, Int(UserData?["sexType"], 1));
        public static string AvatarUrl => Str(UserData?["iconUrl"]);

        public static string Declaration => Str(UserData?["declaration"]);

        public static string DeclarationRich
        {
            get
            {
                JObject u = UserData;
                // Unlike Declaration, which yields an empty string, this yields null unless the
                // value is a JSON string.
                if (u == null || u["declarationRich"]?.Type != JTokenType.String)
                {
                    return null;
                }
                return (string)u["declarationRich"];
            }
        }

        public static int UpdateNameState => Int(UserData?["updateNameState"], 0);
        public static int VipNameFreeUseNum => Int(UserData?["vipNameFreeUseNum"], 0);
        public static int VipAvatarFreeUseNum => Int(UserData?["vipAvatarFreeUseNum"], 0);
        public static int PartnerFlag => Int(UserData?["partnerFlag"], 0);

        /// <summary>
        /// An equipped frame from BagWindowData, when it has a value, takes precedence over the
        /// login value. The result is 0 if neither exists.
        /// </summary>
        public static int HeadFrameId => BagWindowData.EquippedHeadFrame ?? Int(UserData?["headFrameId"], 0);

        public static long Diamond => CloneApp.WalletView == null ? 0 : CloneApp.WalletView.Diamond;
        public static long JQ => CloneApp.WalletView == null ? 0 : CloneApp.WalletView.JQ;
        public static int Level => CloneApp.Session == null ? 1 : CloneApp.Session.Level;

        /// <summary>
        /// Each flag is true only when the token is a JSON boolean true. A string such as "true" or
        /// a missing key gives false.
        /// </summary>
        public static bool CanUpdateSelfIconUrlFree =>
            GameCtrl?["canUpdateSelfIconUrlFree"]?.Type == JTokenType.Boolean && (bool)GameCtrl["canUpdateSelfIconUrlFree"];

        public static bool IsOpenDeclaration =>
            GameCtrl?["openDeclaration"]?.Type == JTokenType.Boolean && (bool)GameCtrl["openDeclaration"];

        public static bool CommonPrivilege =>
            GameCtrl?["commonPrivilege"]?.Type == JTokenType.Boolean && (bool)GameCtrl["commonPrivilege"];

        public static bool IsGoldGiveOpen =>
            GameCtrl?["openGoldGive"]?.Type == JTokenType.Boolean && (bool)GameCtrl["openGoldGive"];

        /// <summary>
        /// Null when the key is absent, which makes CutChangeUserDiamond skip the deduction.
        /// </summary>
        public static long? NameSelfPrice =>
            BackCtrl?["name_self_price"] != null ? (long?)BackCtrl["name_self_price"] : (long?)null;

        public static long? AvatarSelfPrice =>
            BackCtrl?["avatar_self_price"] != null ? (long?)BackCtrl["avatar_self_price"] : (long?)null;

        public static bool IsShowPhoneRedeem =>
            CloneApp.Session?.Hall?["controlData"]?["openExchangePhone"]?.Type == JTokenType.Boolean &&
            (bool)CloneApp.Session.Hall["controlData"]["openExchangePhone"];

        public static bool OpenPartnerSeeGold =>
            BackCtrl?["open_partner_see_gold"]?.Type == JTokenType.Boolean && (bool)BackCtrl["open_partner_see_gold"];

        public static bool IsPartner =>
            UserData?["partner"]?.Type == JTokenType.Boolean && (bool)UserData["partner"];

        // ---------- small JToken helpers ----------

        private static string Str(JToken t)
        {
            // Missing or JSON-null tokens become an empty string rather than null.
            return t != null && t.Type != JTokenType.Null ? t.ToString() : "";
        }

        private static int Int(JToken t, int fallback)
        {
            // Only integer or float tokens are converted. Strings, booleans and missing keys yield
            // the fallback.
            return t != null && (t.Type == JTokenType.Integer || t.Type == JTokenType.Float) ? (int)t : fallback;
        }

        private static void Set(string key, JToken value)
        {
            JObject u = UserData;
            if (u != null)
            {
                // Writes straight into the session's userData object, so every getter above sees
                // the change. With no userData, the write is silently dropped.
                u[key] = value;
            }
        }

        // ---------- observers ----------

        private static readonly List<Listener<Action>> sRefreshInfo = new List<Listener<Action>>();

        private static readonly List<Listener<Action<int>>> sChangeSex = new List<Listener<Action<int>>>();

        private static readonly List<Listener<Action<string, string>>> sRefreshDeclaration = new List<Listener<Action<string, string>>>();

        public static readonly List<string> Sent = new List<string>();

        private sealed class Listener<T>
        {
            public UnityEngine.Object owner;
            public T fn;
        }

        public static void AddRefreshInfo(UnityEngine.Object owner, Action fn)
        {
            Add(sRefreshInfo, owner, fn);
        }

        public static void RemoveRefreshInfo(UnityEngine.Object owner)
        {
            Remove(sRefreshInfo, owner);
        }

        public static void AddChangeSex(UnityEngine.Object owner, Action<int> fn)
        {
            Add(sChangeSex, owner, fn);
        }

        public static void RemoveChangeSex(UnityEngine.Object owner)
        {
            Remove(sChangeSex, owner);
        }

        public static void AddRefreshDeclaration(UnityEngine.Object owner, Action<string, string> fn)
        {
            Add(sRefreshDeclaration, owner, fn);
        }

        public static void RemoveRefreshDeclaration(UnityEngine.Object owner)
        {
            Remove(sRefreshDeclaration, owner);
        }

        private static void Add<T>(List<Listener<T>> list, UnityEngine.Object owner, T fn)
        {
            // Removing first keeps at most one listener per owner in each list, so re-adding
            // replaces the earlier callback.
            Remove(list, owner);
            list.Add(new Listener<T> { owner = owner, fn = fn });
        }

        private static void Remove<T>(List<Listener<T>> list, UnityEngine.Object owner)
        {
            // owner == null uses Unity's overloaded equality, so listeners whose owner has been
            // destroyed are pruned on every add and remove as well.
            list.RemoveAll(l => l.owner == null || ReferenceEquals(l.owner, owner));
        }

        private static void Invoke<T>(List<Listener<T>> list, Action<T> call)
        {
            list.RemoveAll(l => l.owner == null);
            // Iterates a copy so callbacks may add or remove listeners. It rechecks each owner in
            // case an earlier callback destroyed it, and logs exceptions so one failing listener
            // doesn't stop the rest.
            foreach (Listener<T> l in list.ToArray())
            {
                if (l.owner == null)
                {
                    continue;
                }
                try
                {
                    call(l.fn);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        public static void InvokeRefreshInfo()
        {
            Invoke(sRefreshInfo, f => f());
        }

        // ---------- update profile ----------
        // Send, read reply.data back, diff field by field into the same userData table,
        // then fire the observers.

        public static void SendUpdateUserProfile(int? sexType = null, string userName = null, string iconUrl = null)
        {
            // With nothing to change, no request is sent and no observer is called.
            if (!sexType.HasValue && userName == null && iconUrl == null)
            {
                return;
            }

            var formData = new Dictionary<string, string>();
            if (sexType.HasValue)
            {
                formData["sexType"] = sexType.Value.ToString(CultureInfo.InvariantCulture);
            }
            if (userName != null)
            {
                formData["userName"] = userName;
                bool isVipFree = CheckNameIsVipFree();
                // The name is billed only after the first change (UpdateNameState 1) and only when
                // no VIP free use remains.
                formData["useDiamond"] = UpdateNameState == 1 && !isVipFree ? "1" : "0";
            }
            if (iconUrl != null)
            {
                formData["iconUrl"] = iconUrl;
                bool freeUpdate = CanUpdateSelfIconUrlFree;
                bool isVipFree = CheckAvatarIsVipFree();
                // This also writes useDiamond. When both a name and an icon are given, this value
                // replaces the one set for the name.
                formData["useDiamond"] = !freeUpdate && !isVipFree ? "1" : "0";
            }

            JObject ans = CloneApp.Send("user/updateUserProfile.do", formData, true);
            // NextFrame yields once before running the handler, so the reply is processed one step
            // after Send returns. A null reply or a nonzero Ret counts as failure.
            CloneRunner.Run(NextFrame(() =>
            {
                if (ans == null || CloneApp.Ret(ans) != 0)
                {
                    OnChangeUserProfileFail(ans);
                    return;
                }
                OnChangeUserProfileComplete(ans, iconUrl);
            }));
        }

        private static void OnChangeUserProfileComplete(JObject info, string iconUrl)
        {
            JToken userData = info["data"];
            // Falls back to the current sex when the reply has no sexType, so the Set below is
            // skipped.
            int sex = Int(userData?["sexType"], SexType);
            if (SexType != sex)
            {
                Set("sexType", sex);
            }
            // The old name must be read before userName is overwritten, because
            // UpdateChangeNameParam compares it to decide whether a change happened and what it
            // cost.
            string oldName = NickName;
            string newName = Str(userData?["userName"]);
            string newAvatar = Str(userData?["iconUrl"]);

            UpdateChangeNameParam(oldName, newName);
            UpdateChangeAvatarParam(iconUrl);

            // A reply lacking userName or iconUrl writes empty strings here, since Str maps
            // missing tokens to "".
            Set("userName", newName);
            Set("iconUrl", newAvatar);

            // The flag is set by CutChangeUserDiamond during this same call. It is cleared before
            // the re-sync, so at most one refresh runs per round.
            if (sPaidMirrorRan)
            {
                sPaidMirrorRan = false;
                LiveAccount.RefreshFromServer();
            }

            InvokeRefreshInfo();
            // Sex-change listeners get 1 on success and 0 from OnChangeUserProfileFail.
            Invoke(sChangeSex, f => f(1));
        }

        private static void UpdateChangeNameParam(string oldName, string newName)
        {
            if (oldName == newName)
            {
                return;
            }
            // The first rename is free: it only moves updateNameState from 0 to 1, so later
            // renames go through the VIP or diamond path.
            if (UpdateNameState == 0)
            {
                Set("updateNameState", 1);
                return;
            }
            if (CheckNameIsVipFree())
            {
                Set("vipNameFreeUseNum", VipNameFreeUseNum + 1);
            }
            else
            {
                CutChangeUserDiamond(NameSelfPrice);
            }
        }

        // A paid profile change reshapes the gold/diamond the server billed; the reply echoes no balance block, so
        // deduct locally and queue one balance re-sync for the end of the profile round.
        private static void CutChangeUserDiamond(long? price)
        {
            if (!price.HasValue || !CloneApp.IsLive)
            {
                return;
            }
            // Mirrors the charge locally. For example, the current balances and a price of 30 go
            // to AccountMirror.ReduceDiamond, and whatever it returns is applied through
            // LiveAccount.Apply, which clamps negatives to zero.
            LiveAccount.Apply(AccountMirror.ReduceDiamond(LiveAccount.Current(), price.Value));
            sPaidMirrorRan = true;
        }

        private static void UpdateChangeAvatarParam(string iconUrl)
        {
            if (iconUrl == null)
            {
                return;
            }
            // A purely numeric iconUrl, such as "3", returns before any free-use or billing
            // bookkeeping.
            if (long.TryParse(iconUrl, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
            {
                return;
            }
            if (CanUpdateSelfIconUrlFree)
            {
                if (GameCtrl != null)
                {
                    // The one-time free avatar change is consumed by clearing the flag in the game
                    // control table.
                    GameCtrl["canUpdateSelfIconUrlFree"] = false;
                }
            }
            else if (CheckAvatarIsVipFree())
            {
                Set("vipAvatarFreeUseNum", VipAvatarFreeUseNum + 1);
            }
            else
            {
                CutChangeUserDiamond(AvatarSelfPrice);
            }
        }

        public static bool CheckNameIsVipFree()
        {
            return TempVipFreeNameNum > VipNameFreeUseNum;
        }

        public static bool CheckAvatarIsVipFree()
        {
            return TempVipFreeAvatarNum > VipAvatarFreeUseNum;
        }

        private static void OnChangeUserProfileFail(JObject info)
        {
            // The server's msg is shown only for a real reply whose Ret is neither 0 nor
            // int.MinValue.
            if (info != null && CloneApp.Ret(info) != 0 && CloneApp.Ret(info) != int.MinValue)
            {
                WindowApi.ShowAlert((string)info["msg"]);
            }
            // ProfileChangeRules decides from the parsed reply whether balances may have moved. If
            // so, the hall is re-synced in live mode.
            if (CloneApp.IsLive && ProfileChangeRules.ClassifyUpdate(LiveAccount.ReplyOf(info)).RefreshDiamonds)
            {
                LiveAccount.RefreshFromServer();
            }
            Invoke(sChangeSex, f => f(0));
        }

        // ---------- signature ----------

        public static void SendUpdateDeclaration(string declaration)
        {
            // Null input, or a request that is already pending, is ignored.
            if (declaration == null || mUpdateDeclaration != null)
            {
                return;
            }
            mUpdateDeclaration = declaration;
            JObject ans = CloneApp.Send("user/updateDeclaration.do", new Dictionary<string, string> { { "declaration", declaration } }, true);
            CloneRunner.Run(NextFrame(() =>
            {
                // On transport failure the guard stays set, so further declaration sends are
                // ignored until ResetPending runs.
                if (ans == null)
                {
                    Debug.LogWarning("[Clone windows] user/updateDeclaration.do: transport failure (HttpGetError)");
                    return;
                }
                if (CloneApp.Ret(ans) != 0)
                {
                    OnChangeDeclarationFail(ans);
                }
                else
                {
                    OnChangeDeclarationComplete(ans);
                }
            }));
        }

        private static void OnChangeDeclarationComplete(JObject info)
        {
            if (mUpdateDeclaration == null)
            {
                return;
            }
            // Unchanged text clears the guard without notifying listeners.
            if (mUpdateDeclaration == Declaration)
            {
                mUpdateDeclaration = null;
                return;
            }
            Set("declaration", mUpdateDeclaration);
            mUpdateDeclaration = null;
            // Listeners receive the stored plain declaration and the rich variant, which may be
            // null.
            Invoke(sRefreshDeclaration, f => f(Declaration, DeclarationRich));
        }

        private static void OnChangeDeclarationFail(JObject info)
        {
            if (info != null && CloneApp.Ret(info) != 0 && CloneApp.Ret(info) != int.MinValue)
            {
                WindowApi.ShowAlert((string)info["msg"]);
            }
            mUpdateDeclaration = null;
        }

        /// <summary>Clear the in-flight declaration guard.</summary>
        public static void ResetPending()
        {
            mUpdateDeclaration = null;
        }

        /// <summary>
        /// When run as a Unity coroutine, the single yield null defers the action to the next
        /// frame.
        /// </summary>
        private static IEnumerator NextFrame(Action a)
        {
            yield return null;
            a();
        }
    }
}

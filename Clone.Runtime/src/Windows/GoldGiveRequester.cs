using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Clone.Runtime.Windows
{
    /// <summary>Mirrors Windows/GoldGiveRequester.lua.
    ///
    /// Sends a path, waits one temp frame (so the UI can render), then hands
    /// the JSON to the callback together with whatever the caller attached.
    /// Requests past the maximum are refused with a note.</summary>
    public sealed class GoldGiveRequester
    {
        public const int TempResponseFrames = 1;

        public string Name { get; private set; } = "NoNamed";

        private readonly int mMaxRequestNum;

        private bool mShowBlock;

        private bool mSilence;

        private int mRequestingNum;

        private int mVersionNo;

        /// <summary>(ret, json, args) — ret: 0 ok, 1 server failure, 2 no JSON.</summary>
        public event Action<int, JObject, object[]> onResponse;

        public GoldGiveRequester(string name, int maxRequestNum = 1)
        {
            Name = name;
            mMaxRequestNum = maxRequestNum; // a negative maximum means unlimited
        }

        public GoldGiveRequester SetShowBlock(bool b) { mShowBlock = b; return this; }

        public GoldGiveRequester SetSilence(bool b) { mSilence = b; return this; }

        public int GetRequestingNum() => mRequestingNum;

        /// <summary>Abandon the in-flight requests (the count resets; their
        /// responses are dropped once they arrive).</summary>
        public void Upgrade()
        {
            // Bumping the version makes every pending Answer see a mismatch and return before
            // touching the count or firing onResponse.
            mVersionNo++;
            mRequestingNum = 0;
        }

        /// <returns>False when the request is refused as over the maximum.</returns>
        public bool Request(string path, IDictionary<string, string> query, params object[] args)
        {
            // A negative maximum skips the limit check entirely; with the default of 1, a second
            // call before the first answers is refused.
            if (mRequestingNum >= mMaxRequestNum && mMaxRequestNum >= 0)
            {
                CloneApp.Note($"{Name}: request over the maximum " +
                    $"({mRequestingNum}/{mMaxRequestNum}), refused");
                return false;
            }
            mRequestingNum++;
            if (mShowBlock)
                WindowApi.ShowBlockWindow();
            CloneRunner.Run(Answer(path, query, mVersionNo, args));
            return true;
        }

        private IEnumerator Answer(string path, IDictionary<string, string> query,
            int version, object[] args)
        {
            // Yields TempResponseFrames frames before sending, so the block window can be drawn
            // before the request runs.
            for (int i = 0; i < TempResponseFrames; i++)
                yield return null;

            JObject data = CloneApp.Send(path, query, true);
            CloneApp.Note($"{Name} {path} -> ret {CloneApp.Ret(data)}");
            if (mShowBlock)
                WindowApi.HideBlockWindow();
            // A stale response still hides the block window above, but must not decrement the
            // count, which Upgrade already reset to zero.
            if (version != mVersionNo)
                yield break;
            mRequestingNum--;
            if (data != null && CloneApp.Ret(data) == 0)
            {
                onResponse?.Invoke(0, data, args);
                yield break;
            }
            // failure: 2 when there is no JSON, 1 when the server refused
            onResponse?.Invoke(data == null ? 2 : 1, data, args);
            // Silence only suppresses the HttpResult report; the callback above has already fired
            // with the failure code.
            if (!mSilence)
                HttpResult.Ok(data);
        }
    }
}

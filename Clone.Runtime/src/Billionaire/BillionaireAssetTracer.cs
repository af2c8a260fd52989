using System;
using System.Collections.Generic;
using Clone.Core.Billionaire;
using Clone.Core.Chat;
using Clone.Core.Net.Messages;
using UnityEngine;

namespace Clone.Runtime.Billionaire
{
    /// <summary>
    /// Port of BillionaireAssetTracer: a scene-lifetime singleton holding the
    /// symbol sprite list (spriteByEIcon). GetSpriteByEIcon indexes the list by
    /// icon id and returns null out of range. Consumers read
    /// BillionaireAssetTracer.Instance.
    /// </summary>
    [PortOf("BillionaireAssetTracer.lua")]
    public sealed class BillionaireAssetTracer : MonoBehaviour
    {
        public static BillionaireAssetTracer Instance { get; private set; }

        readonly List<Sprite> mSprites = new List<Sprite>();

        void Awake()
        {
            // Last Awake wins; OnDestroy clears Instance only if it still points here.
            Instance = this;
            var param = LuaHost.Of(this).Get("spriteByEIcon");
            if (param != null)
                foreach (var o in param.arr)
                    mSprites.Add(o as Sprite);
        }

        void OnDestroy()
        {
            if (Instance == this) Instance = null;
        }

        /// <summary>spriteByEIcon[id]; null out of range.</summary>
        public Sprite GetSpriteByEIcon(int id)
        {
            if (id < 0 || id >= mSprites.Count) return null;
            return mSprites[id];
        }

        /// <summary>The serialized sprite count.</summary>
        public int SpriteCount => mSprites.Count;
    }
}

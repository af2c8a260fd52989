/*
 * Rank icon component that sets the name text's visibility from the host's showName flag in Awake
 * and sets its own GameObject inactive whenever it is enabled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Clone.Core;
using Clone.Core.Chat.Data;
using Clone.Core.App.Activity;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// 勇士排行头像组件（源 <c>UIRankIcon.lua</c>）。
    /// </summary>
    [PortOf("UIRankIcon.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIRankIcon : MonoBehaviour
    {
        const bool OpenRankMatch = false;

        void Awake()
        {
            var host = LuaHost.Of(this);
            // 名字是否显示由 showName 决定
            var text = host != null ? host.Obj<TMP_Text>("text") : null;
            // A missing host or text node leaves the name visibility untouched.
            if (text != null)
                text.gameObject.SetActive(host.Bool("showName"));
        }

        void OnEnable()
        {
            base.gameObject.SetActive(false);
        }

        public void LoadRankByBasicInfo(PlayerBasicInfo info)
        {
        }
    }
}

/*
 * Add-friend tab that opens in recommended mode. Its search button validates the typed player id;
 * if the id passes, the tab switches to search-result mode and clears the result list.
 * SetSearchView toggles the bottom block, swaps the header tip and resets the input when leaving
 * search mode.
 */
using Clone.Runtime.Login;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>Add-friend tab: search by 玩家ID, recommended-friends list.</summary>
    /// <port_of>UIFriendPageAdd.lua</port_of>
    [PortOf("UIFriendPageAdd.lua")]
    public class UIFriendPageAdd : UIFriendPageBase, IClickHandler
    {
        private void OnEnable()
        {
            SetWaitView(true);
            SetWaitView(false);
            SetSearchView(false);
        }

        private void OnDisable() => SetWaitView(false);

        private void SetSearchView(bool isSearch)
        {
            // The bottom block is visible only outside search mode.
            Host.Go("goBottom")?.SetActive(!isSearch);
            var tip = Host.Obj<TMP_Text>("txtStateTip");
            if (tip != null) tip.text = Lang.Tr(isSearch ? "搜索结果" : "推荐好友");
            if (!isSearch)
            {
                var ipt = Host.Obj<TMP_InputField>("iptId");
                // Leaving search mode empties the id field, so the next search starts blank.
                if (ipt != null) ipt.text = "";
            }
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "BtnSearch":
                {
                    var ipt = Host.Obj<TMP_InputField>("iptId");
                    var val = ipt != null ? ipt.text : "";
                    // A null result means the id was rejected, so the view stays exactly as it
                    // was.
                    if (LoginValidation.CheckUserId(val, true, "没有找到该玩家", "您无法添加自己为好友") == null)
                    {
                        break;                                     // Lua: return (invalid submission)
                    }
                    SetSearchView(true);
                    // The result list is emptied as soon as a valid search starts.
                    Host.Obj<CloneListView>("addsOsa")?.Clear();
                    break;
                }
                case "BtnChangeGroup":
                {
                    break;
                }
                default:
                    if (!CloneApp.IsLive) Toast.NotInCloneYet(clicked);
                    break;
            }
        }
    }
}

using Clone.Core.Chat.Data;
using TMPro;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>Presents tab: shows the empty state and the presents counter.</summary>
    /// <port_of>UIFriendPagePresents.lua</port_of>
    [PortOf("UIFriendPagePresents.lua")]
    public class UIFriendPagePresents : UIFriendPageBase
    {
        private void OnEnable()
        {
            // Wait view off makes every child active again before the empty state is forced on.
            SetWaitView(false);
            Host.Go("goNoDataState")?.SetActive(true);
            var num = Host.Obj<TMP_Text>("txtPresentNum");
            // The counter is fixed at 0/20; no present data is read here.
            if (num != null) num.text = "(0/20)";
        }
    }
}

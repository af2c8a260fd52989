/*
 * Fills the friend-rules window's three text fields each time it is shown, substituting numbers
 * into fixed templates that use %s markers; the other window events do nothing.
 */
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>Friend rules window: fills the three rule paragraphs with fixed values.</summary>
    /// <port_of>UIFriendRuleWindow.lua</port_of>
    [PortOf("UIFriendRuleWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIFriendRuleWindow : MonoBehaviour, IWindowEvents
    {
        private const string Info5 = "الحد الاقصى لعدد الاصدقاء هو %s لاعب ";
        private const string Info7 = "يمكن القيام يومياً بأهداء %s لاعب، وإستلام %s  هدايا الاصدقاء\nتحتوي هدايا الاصدقاء على %s ذهب، لا يتم خصم اى ذهب من رصيدك عند اهداءك لهدايا الاصدقاء";
        private const string Info9 = "يمكنك القيام بحظر لاعب من خلال أختيار حظر من واجهه بيانات اللاعب، بعد قيامك بحجب اللاعب لن تتمكن من رؤية اى اشعارات يقم اللاعب بمشاركتها فى القنوات العامة، ولا يمكن إستقبال اى رسائل من اللاعب بالشات الخاص.\nالحد الاقصى لحظر اللاعبين هو %s لاعب،  يمكنك رؤية اللاعبين المحظوريين لديك من خلال قائمة الحظر";

        private const int MaxSend = 20;
        private const int MaxClaim = 20;
        private const int PerPresentGold = 100;

        public void BeforeShow() {}

        public void OnShow()
        {
            var host = LuaHost.Of(this);
            // Every %s in this template becomes 240.
            host.Obj<TMPro.TMP_Text>("txtInfo5").text = Info5.Replace("%s", "240");

            var info7 = Info7;                                     // Lua str:format with 20/20/100
            foreach (var arg in new[] { MaxSend, MaxClaim, PerPresentGold })
            {
                // Each pass replaces only the first remaining %s, so the template must hold at
                // least three, filled in order with 20, 20 and then 100.
                var f = info7.IndexOf("%s");
                // The +2 skips the two marker characters, and the text around each marker is kept
                // as it is.
                info7 = info7.Substring(0, f) + arg + info7.Substring(f + 2);
            }
            host.Obj<TMPro.TMP_Text>("txtInfo7").text = info7;

            // Every %s in this template becomes 200.
            host.Obj<TMPro.TMP_Text>("txtInfo9").text = Info9.Replace("%s", "200");
        }

        public void BeforeHide() {}
        public void OnHide() {}
    }
}

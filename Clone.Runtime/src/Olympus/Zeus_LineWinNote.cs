/*
 * Fills one win note row. SetInfo runs Init, then picks the main or free background from the
 * current game type. It then sets the small symbol icon, the abbreviated win amount and the symbol
 * count. The private setters rely on Init having run through SetInfo.
 */
using UnityEngine.UI;
using Clone.Core.Olympus;
using Clone.Core.App.Numbers;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// Win note for free spins. Port of Zeus_LineWinNote.lua.
    /// </summary>
    [PortOf("Zeus_LineWinNote.lua")]
    public class Zeus_LineWinNote : UnityEngine.MonoBehaviour
    {
        private Image m_imgDiMain;
        private Image m_imgDiFree;
        private Image m_imgIcon;
        private Text m_textCount;
        private Text m_textWinNum;
        private bool mInit;

        public bool m_bDoDownUp;
        public bool m_bDownDone;
        public double m_fDownPosY;
        public Zeus_WinNoteNode.EDownType m_eDownType;

        private void Init()
        {
            if (mInit) return;
            mInit = true;
            var host = LuaHost.Of(this);
            m_imgDiMain = host.Obj<Image>("m_imgDiMain");
            m_imgDiFree = host.Obj<Image>("m_imgDiFree");
            m_textCount = host.Obj<Text>("m_textCount");
            m_textWinNum = host.Obj<Text>("m_textWinNum");
            m_imgIcon = host.Obj<Image>("m_imgIcon");
        }

        public void SetInfo(int iconId, long winNum, int count)
        {
            Init();
            // SetDi calls Init again, which the guard turns into a no-op.
            SetDi(ZeusGame.Current.GameType);
            SetIcon(iconId);
            SetWinNum(winNum);
            SetCount(count);
        }

        private void SetIcon(int iconId)
        {
            m_imgIcon.sprite = ZeusSlotBattleMgr.Sprite(ZeusSymbols.SmallIconSpriteName(iconId));
            m_imgIcon.SetNativeSize();
        }

        private void SetWinNum(long winNum)
        {
            // The amount is converted by DisplayJQ before abbreviation.
            long jq = ZeusGame.Current.DisplayJQ(winNum);
            string s;
            // Each band divides by its power of a thousand and formats with NumToFixed at 0
            // digits: 999 stays "999", 2,500,000 becomes NumToFixed(2.5, 0) plus "M", and 10^12
            // and above use "T".
            if (jq < 1000) s = jq.ToString();
            else if (jq < 1000000) s = NumberUtil.NumToFixed(jq / 1000.0, 0) + "K";
            else if (jq < 1000000000L) s = NumberUtil.NumToFixed(jq / 1000000.0, 0) + "M";
            else if (jq < 1000000000000L) s = NumberUtil.NumToFixed(jq / 1000000000.0, 0) + "B";
            else s = NumberUtil.NumToFixed(jq / 1000000000000.0, 0) + "T";
            m_textWinNum.text = s;
        }

        private void SetCount(int count) => m_textCount.text = count.ToString();

        public void SetDi(int gameType)
        {
            Init();
            // Game type 0 shows the main background; any other value shows the free one.
            bool main = gameType == 0;
            m_imgDiMain.gameObject.SetActive(main);
            m_imgDiFree.gameObject.SetActive(!main);
        }
    }
}

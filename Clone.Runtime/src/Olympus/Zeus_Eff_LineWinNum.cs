/*
 * Writes a formatted line-win amount into a text found through the host, optionally followed by a
 * multiplier.
 */
using UnityEngine.UI;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// Line win number in info bar. Port of Zeus_Eff_LineWinNum.lua.
    /// </summary>
    [PortOf("Zeus_Eff_LineWinNum.lua")]
    public class Zeus_Eff_LineWinNum : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Looked up again on every access, not cached.
        /// </summary>
        private Text Txt => LuaHost.Of(this).Obj<Text>("textLineWinNum");

        public void SetLineWinNum(long v)
        {
            var txt = Txt;
            if (txt != null) txt.text = ZeusFmt.Display(ZeusGame.Current, v);
        }

        public void SetLineWinNumRate(long v, int rate)
        {
            var txt = Txt;
            // For rate 3 the text becomes the formatted amount followed by "x3".
            if (txt != null)
                txt.text = ZeusFmt.Display(ZeusGame.Current, v) + "x" + rate;
        }
    }
}

/*
 * Controls a multiplier label effect: two methods play its appear and pre-flight clips on the
 * host's animator, and one sets its text.
 */
using UnityEngine.UI;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// Multiple number effect. Port of Zeus_Eff_MultipleNum.lua.
    /// </summary>
    [PortOf("Zeus_Eff_MultipleNum.lua")]
    public class Zeus_Eff_MultipleNum : UnityEngine.MonoBehaviour
    {
        /// <summary>
        /// Host, animator and text are resolved on every call, and each method does nothing when
        /// its object is missing.
        /// </summary>
        private LuaHost H => LuaHost.Of(this);

        public void PlayMultipleNumAppear()
        {
            var ani = H.Obj<CloneAnimator>("aniMultipleNum");
            if (ani != null) ani.Play("zeus_anim_multiplenum_smart");
        }

        public void PlayMultipleNumBeforeFly()
        {
            var ani = H.Obj<CloneAnimator>("aniMultipleNum");
            if (ani != null) ani.Play("zeus_anim_multiplenum_work");
        }

        public void SetMultipleNum(string s)
        {
            var txt = H.Obj<Text>("textMultipleNum");
            if (txt != null) txt.text = s;
        }
    }
}

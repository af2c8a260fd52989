/*
 * Plays the disappear clip of the free-spin retrigger effect on an animator looked up from the
 * host in Awake.
 */
using UnityEngine;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// Free spin retrigger animation. Port of Zeus_Eff_GetFreeAgain.lua.
    /// </summary>
    [PortOf("Zeus_Eff_GetFreeAgain.lua")]
    public class Zeus_Eff_GetFreeAgain : MonoBehaviour
    {
        private CloneAnimator m_aniGetFreeAgain;

        private void Awake()
        {
            m_aniGetFreeAgain = LuaHost.Of(this).Obj<CloneAnimator>("m_aniGetFreeAgain");
        }

        public void PlayAnimDisAppear()
        {
            // Repeats the lookup when Awake has not run yet or found nothing, then skips playing
            // if it still returns null.
            if (m_aniGetFreeAgain == null)
                m_aniGetFreeAgain = LuaHost.Of(this).Obj<CloneAnimator>("m_aniGetFreeAgain");
            if (m_aniGetFreeAgain != null)
                m_aniGetFreeAgain.Play("zeus_anim_getfreeagain_disappear", 0f);
        }
    }
}

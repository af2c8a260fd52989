using System.Collections.Generic;
using UnityEngine;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// Zeus_Roller.lua → one reel. Exposes IconById (0..4) over the prefab's
    /// icon order.
    /// </summary>
    [PortOf("Zeus_Roller.lua")]
    public class Zeus_Roller : MonoBehaviour
    {
        private const int rows = 5;

        /// <summary>
        /// Stored in prefab order; IconById reverses it, so icon id 0 is the last prefab entry.
        /// </summary>
        private Zeus_Icon[] mPrefabOrder; // m_szColIcon order (0..4), permutation of stack ids

        public void InitRoller()
        {
            List<GameObject> icons = LuaHost.Of(this).GoArray("m_szColIcon");
            mPrefabOrder = new Zeus_Icon[rows];
            // Extra prefab icons are ignored and missing ones stay null, leaving their slots
            // empty.
            for (int i = 0; i < rows && i < icons.Count; i++)
            {
                mPrefabOrder[i] = icons[i] != null ? icons[i].GetComponent<Zeus_Icon>() : null;
                if (mPrefabOrder[i] != null) mPrefabOrder[i].Init();
            }
        }

        /// <summary>m_arrIcon[id]: the icon id counts from the opposite end
        /// of the prefab order.</summary>
        public Zeus_Icon IconById(int id) => mPrefabOrder[rows - 1 - id];
    }
}

using UnityEngine;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// <para>The machine UI root: the cached camera and the layer panes, looked up by name on the
    /// object's LuaHost.</para>
    /// </summary>
    [PortOf("Y3_UIRoot.lua")]
    public class Y3_UIRoot : MonoBehaviour
    {
        /// <summary>
        /// This is resolved on first use of Cam or Layer, so neither depends on Awake having run.
        /// </summary>
        LuaHost mHost;

        /// <summary>The machine's cached camera (Lua `cam`).</summary>
        public Camera Cam { get { return (mHost ?? (mHost = LuaHost.Of(this))).Obj<Camera>("cam"); } }

        /// <summary>A layer pane by number (Lua `layer1`..`layer8`); null when that layer was not built.</summary>
        public Transform Layer(int n)
        {
            mHost = mHost ?? LuaHost.Of(this);
            // For example, Layer(3) looks up "layer3". No range check is applied to n.
            var go = mHost.Go("layer" + n);
            return go != null ? go.transform : null;
        }
    }
}

/*
 * Describes one pack step; ToString renders kind/size@offset and adds the pad count only when it
 * is positive.
 */
using Clone.Core.Net.Messages;

namespace Clone.Core.Net.Wire
{
    public struct LuaPackOp
    {
        public LuaPackKind Kind;
        public int Size;
        public int PadBefore;
        public int Offset;
        public bool Little;

        public override string ToString()
        {
            return Kind + "/" + Size + "@" + Offset + (PadBefore > 0 ? " (pad " + PadBefore + ")" : "");
        }
    }
}

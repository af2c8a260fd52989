/*
 * Packs and unpacks a pair of 32-bit integers, a property id followed by its count, with no
 * header.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class UserPropInfoDef : WireStruct
    {
        public const string LuaClass = "UserPropInfoDef";
        public const string LuaModule = "CommonMsgs.lua";
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }

        public int iPropID;
        public int iPropNum;

        public UserPropInfoDef()
        {
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Int32(iPropID);
            // The id must come before the count in both methods, or the two values arrive swapped.
            w.Int32(iPropNum);
        }

        protected internal override void ReadFields(WireReader r)
        {
            iPropID = r.Int32();
            iPropNum = r.Int32();
        }
    }
}

/*
 * Defines four fixed-layout messages for the EgyptQueen module. Each one pairs Lua-side name and
 * module strings with a numeric id and a matched pair of field encoders. WriteFields sends values
 * to a WireWriter in a fixed order, and ReadFields pulls them back from a WireReader in exactly
 * that order, allocating fresh arrays at the declared lengths. The two notice classes begin with a
 * MsgHeadDef whose version and type their constructors preset. The record and config classes carry
 * no header and start directly with their own fields. Array lengths are constants repeated in the
 * declarations, the write loops and the read loops, so all three must change together.
 */
using Clone.Core.Net.Wire;
using System;
 
#pragma warning disable CS1591

namespace Clone.Core.Net.Messages
{
    /// <summary>
    /// The id 40980 is also used by the base-info notices in the Football and Goal files, so these
    /// classes share a numeric id and differ only in WireName and WireModule.
    /// </summary>
    public sealed class EgyptQueenBaseInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "EgyptQueenBaseInfoNoticeDef";
        public const string LuaModule = "EgyptQueenMsg.lua";
        public const ushort MsgID = 40980; 
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }

        /// <summary>
        /// Created when the object is built, so WireHeader returns a usable header before any read.
        /// ReadFields assigns a newly read instance here rather than filling in this one.
        /// </summary>
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        public SlotBaseInfoBase baseInfo = new SlotBaseInfoBase();
        public int[] iMonsterCounts = new int[4];  /* sizeof= 4 * 4 */
        public int[] iItemRate = new int[13];  /* sizeof= 4 * 13 */
        public int iEpicWinGrade = new int();

        public EgyptQueenBaseInfoNoticeDef()
        {
            // Presets version 3 and a type equal to MsgID for messages built locally. A message
            // filled by ReadFields keeps whatever header values came off the wire instead.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40980;
        }

        /// <summary>
        /// Wire order is header, SlotBaseInfoBase, 4 monster counts, 13 item rates, then
        /// iEpicWinGrade, which is 18 Int32 values after the two structs. ReadFields must consume
        /// the same sequence, so any field added, removed or moved here has to change there at the
        /// same position.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Struct(baseInfo, "SlotBaseInfoBase");
            // CheckLength gets the same count the loop uses. The loop always indexes 0 to 3, so an
            // array shorter than 4 cannot be sent in full, and elements past index 3 are never
            // written.
            WireInit.CheckLength(iMonsterCounts, 4, "EgyptQueenBaseInfoNoticeDef.iMonsterCounts");
            for (int i = 0; i < 4; i++) { w.Int32(iMonsterCounts[i]); }
            WireInit.CheckLength(iItemRate, 13, "EgyptQueenBaseInfoNoticeDef.iItemRate");
            for (int i = 0; i < 13; i++) { w.Int32(iItemRate[i]); }
            w.Int32(iEpicWinGrade);
        }

        protected internal override void ReadFields(WireReader r)
        {
            // The struct is read into a new MsgHeadDef and the returned value replaces the field.
            // References held elsewhere to the previous header object are not updated by a read.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            baseInfo = r.Struct<SlotBaseInfoBase>(new SlotBaseInfoBase());
            // Arrays are reallocated at their fixed sizes, so a read discards any array a caller
            // had placed here, whatever its length.
            iMonsterCounts = new int[4];
            for (int i = 0; i < 4; i++) { iMonsterCounts[i] = r.Int32(); }
            iItemRate = new int[13];
            for (int i = 0; i < 13; i++) { iItemRate[i] = r.Int32(); }
            iEpicWinGrade = r.Int32();
        }
    }
    /// <summary>
    /// Shares id 40978 with FootballGameInfoNotice. Unlike the base-info notice above, it carries
    /// no SlotBaseInfoBase.
    /// </summary>
    public sealed class EgyptQueenGameInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "EgyptQueenGameInfoNoticeDef";
        public const string LuaModule = "EgyptQueenMsg.lua";
        public const ushort MsgID = 40978; 
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        public int[] iResult = new int[15];  /* sizeof= 4 * 15 */
        public int[] iPosFlags = new int[15];  /* sizeof= 4 * 15 */
        public int[] iMonsterCounts = new int[4];  /* sizeof= 4 * 4 */
        public int iGameType = new int();
        public int iLineNum = new int();
        public int iIsFive = new int();
        /// <summary>
        /// Declared long despite the i prefix and encoded with Int64, like lAllWin and the
        /// llKillWin entries.
        /// </summary>
        public long iFreeTotalWin = new long();
        public long lAllWin = new long();
        public long[] llKillWin = new long[4];  /* sizeof= 8 * 4 */

        public EgyptQueenGameInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40978;
        }

        /// <summary>
        /// Order: header, 15 results, 15 position flags, 4 monster counts, iGameType, iLineNum and
        /// iIsFive. Then come the 64-bit iFreeTotalWin, lAllWin and four llKillWin entries. That is
        /// 15 + 15 + 4 + 3 = 37 Int32 values followed by 2 + 4 = 6 Int64 values after the header.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            WireInit.CheckLength(iResult, 15, "EgyptQueenGameInfoNoticeDef.iResult");
            for (int i = 0; i < 15; i++) { w.Int32(iResult[i]); }
            WireInit.CheckLength(iPosFlags, 15, "EgyptQueenGameInfoNoticeDef.iPosFlags");
            for (int i = 0; i < 15; i++) { w.Int32(iPosFlags[i]); }
            WireInit.CheckLength(iMonsterCounts, 4, "EgyptQueenGameInfoNoticeDef.iMonsterCounts");
            for (int i = 0; i < 4; i++) { w.Int32(iMonsterCounts[i]); }
            w.Int32(iGameType);
            w.Int32(iLineNum);
            w.Int32(iIsFive);
            w.Int64(iFreeTotalWin);
            w.Int64(lAllWin);
            WireInit.CheckLength(llKillWin, 4, "EgyptQueenGameInfoNoticeDef.llKillWin");
            for (int i = 0; i < 4; i++) { w.Int64(llKillWin[i]); }
        }

        /// <summary>
        /// Mirrors WriteFields step for step. The first Int64 read is iFreeTotalWin, so one extra
        /// or missing Int32 read among the preceding 37 would misplace every later value.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iResult = new int[15];
            for (int i = 0; i < 15; i++) { iResult[i] = r.Int32(); }
            iPosFlags = new int[15];
            for (int i = 0; i < 15; i++) { iPosFlags[i] = r.Int32(); }
            iMonsterCounts = new int[4];
            for (int i = 0; i < 4; i++) { iMonsterCounts[i] = r.Int32(); }
            iGameType = r.Int32();
            iLineNum = r.Int32();
            iIsFive = r.Int32();
            iFreeTotalWin = r.Int64();
            lAllWin = r.Int64();
            llKillWin = new long[4];
            for (int i = 0; i < 4; i++) { llKillWin[i] = r.Int64(); }
        }
    }
    /// <summary>
    /// A compact record form of the game info. Results, flags, monster counts and game type are
    /// sbyte instead of int, there is no header field or constructor, and the id is 65535.
    /// </summary>
    public sealed class EgyptQueenGameInfoRecordMsgDef : NetMsg
    {
        public const string LuaClass = "EgyptQueenGameInfoRecordMsgDef";
        public const string LuaModule = "EgyptQueenMsg.lua";
        public const ushort MsgID = 65535; 
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }

        public sbyte[] iResult = new sbyte[15];  /* sizeof= 1 * 15 */
        public sbyte[] iPosFlags = new sbyte[15];  /* sizeof= 1 * 15 */
        public sbyte[] iMonsterCounts = new sbyte[4];  /* sizeof= 1 * 4 */
        /// <summary>
        /// Declared after the arrays but encoded first. Wire order is fixed by WriteFields and
        /// ReadFields, not by the order of these declarations.
        /// </summary>
        public sbyte bGameType = new sbyte();
        public int iLineNum = new int();
        public long iFreeTotalWin = new long();
        public long lAllWin = new long();
        public long[] llKillWin = new long[4];  /* sizeof= 8 * 4 */

        /// <summary>
        /// Writes one SByte for the game type, then 15 + 15 + 4 SBytes, then iLineNum as Int32 and
        /// six Int64 values. No MsgHeadDef is written, so the payload begins directly with
        /// bGameType.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.SByte(bGameType);
            WireInit.CheckLength(iResult, 15, "EgyptQueenGameInfoRecordMsgDef.iResult");
            for (int i = 0; i < 15; i++) { w.SByte(iResult[i]); }
            WireInit.CheckLength(iPosFlags, 15, "EgyptQueenGameInfoRecordMsgDef.iPosFlags");
            for (int i = 0; i < 15; i++) { w.SByte(iPosFlags[i]); }
            WireInit.CheckLength(iMonsterCounts, 4, "EgyptQueenGameInfoRecordMsgDef.iMonsterCounts");
            for (int i = 0; i < 4; i++) { w.SByte(iMonsterCounts[i]); }
            w.Int32(iLineNum);
            w.Int64(iFreeTotalWin);
            w.Int64(lAllWin);
            WireInit.CheckLength(llKillWin, 4, "EgyptQueenGameInfoRecordMsgDef.llKillWin");
            for (int i = 0; i < 4; i++) { w.Int64(llKillWin[i]); }
        }

        /// <summary>
        /// Reads bGameType first to match WriteFields. Reading the arrays first would shift every
        /// later value by one sbyte.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            bGameType = r.SByte();
            iResult = new sbyte[15];
            for (int i = 0; i < 15; i++) { iResult[i] = r.SByte(); }
            iPosFlags = new sbyte[15];
            for (int i = 0; i < 15; i++) { iPosFlags[i] = r.SByte(); }
            iMonsterCounts = new sbyte[4];
            for (int i = 0; i < 4; i++) { iMonsterCounts[i] = r.SByte(); }
            iLineNum = r.Int32();
            iFreeTotalWin = r.Int64();
            lAllWin = r.Int64();
            llKillWin = new long[4];
            for (int i = 0; i < 4; i++) { llKillWin[i] = r.Int64(); }
        }
    }
    /// <summary>
    /// Header-less config record with id 65534, the same id as FootballRecordConfigInfo in the
    /// Football file.
    /// </summary>
    public sealed class EgyptQueenRecordConfigInfoDef : NetMsg
    {
        public const string LuaClass = "EgyptQueenRecordConfigInfoDef";
        public const string LuaModule = "EgyptQueenMsg.lua";
        public const ushort MsgID = 65534; 
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }

        public int[] iBigWinGrade = new int[3];  /* sizeof= 4 * 3 */
        public int iEpicWinGrade = new int();
        /// <summary>
        /// The only 64-bit field here. On the wire it sits between iEpicWinGrade and the item
        /// rates, not at the end as in the Football config record.
        /// </summary>
        public long iBetJQ = new long();
        public int[] iItemRate = new int[13];  /* sizeof= 4 * 13 */

        /// <summary>
        /// Writes 3 big-win grades and iEpicWinGrade as Int32, then iBetJQ as Int64, then 13 item
        /// rates as Int32.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            WireInit.CheckLength(iBigWinGrade, 3, "EgyptQueenRecordConfigInfoDef.iBigWinGrade");
            for (int i = 0; i < 3; i++) { w.Int32(iBigWinGrade[i]); }
            w.Int32(iEpicWinGrade);
            w.Int64(iBetJQ);
            WireInit.CheckLength(iItemRate, 13, "EgyptQueenRecordConfigInfoDef.iItemRate");
            for (int i = 0; i < 13; i++) { w.Int32(iItemRate[i]); }
        }

        protected internal override void ReadFields(WireReader r)
        {
            // Fresh 3- and 13-element arrays are allocated before filling, in the same order
            // WriteFields used.
            iBigWinGrade = new int[3];
            for (int i = 0; i < 3; i++) { iBigWinGrade[i] = r.Int32(); }
            iEpicWinGrade = r.Int32();
            iBetJQ = r.Int64();
            iItemRate = new int[13];
            for (int i = 0; i < 13; i++) { iItemRate[i] = r.Int32(); }
        }
    }
}

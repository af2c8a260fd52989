/*
 * Defines chat-room network messages and two embedded records, each mapped to a Lua class and
 * module name and serialized field by field through WireWriter and WireReader. Every NetMsg class
 * sets its header to version 3 and its own message type in the constructor, and exposes that
 * header, a numeric id and the Lua names through overridden properties. WriteFields always emits
 * the header first and then the payload in a fixed order, and ReadFields consumes values in
 * exactly that order. Fixed-size arrays are written as a set number of elements with no count, so
 * both sides must agree on the sizes. The headerless WireStruct records are nested inside messages
 * by name through w.Struct.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    /// <summary>
    /// Carries a header and one int code under id 12292. WireName and WireModule return the Lua
    /// class and module constants, so the message is identified by name as well as by WireMsgId.
    /// </summary>
    public sealed class ChatRoomKickOutMsgDef : NetMsg
    {
        public const string LuaClass = "ChatRoomKickOutMsgDef";
        public const string LuaModule = "ChatRoomAuth_CommonMsgs.lua";
        /// <summary>
        /// Returns the constant instead of repeating the literal, so the wire name changes whenever
        /// LuaClass changes.
        /// </summary>
        public override string WireName { get { return ChatRoomKickOutMsgDef.LuaClass; } }
        public override string WireModule { get { return ChatRoomKickOutMsgDef.LuaModule; } }
        /// <summary>
        /// This constant and the literal given to iMsgType in the constructor must stay equal.
        /// Nothing links the two, so changing one id alone would leave WireMsgId and the header
        /// type disagreeing.
        /// </summary>
        public const ushort MsgID = 12292;
        public override ushort WireMsgId { get { return ChatRoomKickOutMsgDef.MsgID; } }
        /// <summary>
        /// Returns the live header field, so whatever ReadFields stored last is what callers see.
        /// </summary>
        public override MsgHeadDef WireHeader { get { return this.msgHeadInfo; } }

        /// <summary>
        /// Initialized inline so WireHeader has a header to return on a freshly built message
        /// before any read. ReadFields replaces it with the instance returned by the reader.
        /// </summary>
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iCode;
        public ChatRoomKickOutMsgDef()
        {
            // Every NetMsg constructor in this file uses version 3. A received message carries the
            // version the peer wrote, not this value, because ReadFields overwrites the whole
            // header.
            this.msgHeadInfo.cVersion = 3;
            this.msgHeadInfo.iMsgType = 12292;
        }

        /// <summary>
        /// Header first, then the payload. ReadFields must take the same fields in the same order,
        /// because values are read one after another with no names to match them by.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.msgHeadInfo, "MsgHeadDef");
            w.Int32(this.iCode);
        }

        protected internal override void ReadFields(WireReader r)
        {
            // Replaces the header the constructor prepared, so after a read cVersion and iMsgType
            // are whatever came in, even if they differ from 3 and 12292.
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.iCode = r.Int32();
        }
    }

    /// <summary>
    /// Request under id 12293. After the header it writes iRoomID and then iTemp. Both ints are
    /// part of the layout the peer expects, so neither can be dropped or reordered on one side
    /// alone.
    /// </summary>
    public sealed class ChatRoomPlayerQuitReqDef : NetMsg
    {
        public const string LuaClass = "ChatRoomPlayerQuitReqDef";
        public const string LuaModule = "ChatRoomAuth_CommonMsgs.lua";
        public override string WireName { get { return ChatRoomPlayerQuitReqDef.LuaClass; } }
        public override string WireModule { get { return ChatRoomPlayerQuitReqDef.LuaModule; } }
        public const ushort MsgID = 12293;
        public override ushort WireMsgId { get { return ChatRoomPlayerQuitReqDef.MsgID; } }
        public override MsgHeadDef WireHeader { get { return this.msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iRoomID;
        public int iTemp;
        public ChatRoomPlayerQuitReqDef()
        {
            this.msgHeadInfo.cVersion = 3;
            this.msgHeadInfo.iMsgType = 12293;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.msgHeadInfo, "MsgHeadDef");
            // iRoomID goes before iTemp, and ReadFields takes them in the same order. Swapping
            // only one side would silently exchange the two values.
            w.Int32(this.iRoomID);
            w.Int32(this.iTemp);
        }

        protected internal override void ReadFields(WireReader r)
        {
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.iRoomID = r.Int32();
            this.iTemp = r.Int32();
        }
    }

    /// <summary>
    /// Under id 12294 it carries only a header and one room id. The type string passed to w.Struct
    /// names the nested record type, as in every class here.
    /// </summary>
    public sealed class ChatRoomPlayerQuitResDef : NetMsg
    {
        public const string LuaClass = "ChatRoomPlayerQuitResDef";
        public const string LuaModule = "ChatRoomAuth_CommonMsgs.lua";
        public override string WireName { get { return ChatRoomPlayerQuitResDef.LuaClass; } }
        public override string WireModule { get { return ChatRoomPlayerQuitResDef.LuaModule; } }
        public const ushort MsgID = 12294;
        public override ushort WireMsgId { get { return ChatRoomPlayerQuitResDef.MsgID; } }
        public override MsgHeadDef WireHeader { get { return this.msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iRoomID;
        public ChatRoomPlayerQuitResDef()
        {
            this.msgHeadInfo.cVersion = 3;
            this.msgHeadInfo.iMsgType = 12294;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.msgHeadInfo, "MsgHeadDef");
            w.Int32(this.iRoomID);
        }

        protected internal override void ReadFields(WireReader r)
        {
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.iRoomID = r.Int32();
        }
    }

    /// <summary>
    /// Wire order is llMsgID, iUserID, iGameID, llWinNum and then the sbyte cHasRecode, which
    /// matches declaration order here. Some classes further down do not keep that match.
    /// </summary>
    public sealed class ChatRoomBigWinNoticeDef : NetMsg
    {
        public const string LuaClass = "ChatRoomBigWinNoticeDef";
        public const string LuaModule = "ChatRoomChewMsgs.lua";
        public override string WireName { get { return ChatRoomBigWinNoticeDef.LuaClass; } }
        public override string WireModule { get { return ChatRoomBigWinNoticeDef.LuaModule; } }
        public const ushort MsgID = 12550;
        public override ushort WireMsgId { get { return ChatRoomBigWinNoticeDef.MsgID; } }
        public override MsgHeadDef WireHeader { get { return this.stMsgHeadInfo; } }

        /// <summary>
        /// This module's messages name the header stMsgHeadInfo instead of msgHeadInfo. WireHeader
        /// is overridden in each class, so a new class must point WireHeader at its own header
        /// field.
        /// </summary>
        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public long llMsgID;
        public int iUserID;
        public int iGameID;
        public long llWinNum;
        public sbyte cHasRecode;
        public ChatRoomBigWinNoticeDef()
        {
            this.stMsgHeadInfo.cVersion = 3;
            this.stMsgHeadInfo.iMsgType = 12550;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.stMsgHeadInfo, "MsgHeadDef");
            w.Int64(this.llMsgID);
            w.Int32(this.iUserID);
            w.Int32(this.iGameID);
            w.Int64(this.llWinNum);
            // As an sbyte, cHasRecode holds only -128 to 127. Storing a wider value needs a cast,
            // and an unchecked (sbyte)200 becomes -56.
            w.SByte(this.cHasRecode);
        }

        protected internal override void ReadFields(WireReader r)
        {
            this.stMsgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.llMsgID = r.Int64();
            this.iUserID = r.Int32();
            this.iGameID = r.Int32();
            this.llWinNum = r.Int64();
            this.cHasRecode = r.SByte();
        }
    }

    /// <summary>
    /// Same layout as ChatRoomChatGiftNoticeDef (one long, then four ints) but under 12552, with an
    /// avatar frame id and iNum in the last two slots. Only the message id and name tell the two
    /// apart.
    /// </summary>
    public sealed class ChatRoomChatAvatarFrameNoticeDef : NetMsg
    {
        public const string LuaClass = "ChatRoomChatAvatarFrameNoticeDef";
        public const string LuaModule = "ChatRoomChewMsgs.lua";
        public override string WireName { get { return ChatRoomChatAvatarFrameNoticeDef.LuaClass; } }
        public override string WireModule { get { return ChatRoomChatAvatarFrameNoticeDef.LuaModule; } }
        public const ushort MsgID = 12552;
        public override ushort WireMsgId { get { return ChatRoomChatAvatarFrameNoticeDef.MsgID; } }
        public override MsgHeadDef WireHeader { get { return this.stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public long llMsgID;
        public int iSendUserID;
        public int iReceiveUserID;
        public int iAvatarFrameID;
        public int iNum;
        public ChatRoomChatAvatarFrameNoticeDef()
        {
            this.stMsgHeadInfo.cVersion = 3;
            this.stMsgHeadInfo.iMsgType = 12552;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.stMsgHeadInfo, "MsgHeadDef");
            // llMsgID leads the payload in each notice here that has one, ahead of the user ids.
            w.Int64(this.llMsgID);
            w.Int32(this.iSendUserID);
            w.Int32(this.iReceiveUserID);
            w.Int32(this.iAvatarFrameID);
            w.Int32(this.iNum);
        }

        protected internal override void ReadFields(WireReader r)
        {
            this.stMsgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.llMsgID = r.Int64();
            this.iSendUserID = r.Int32();
            this.iReceiveUserID = r.Int32();
            this.iAvatarFrameID = r.Int32();
            this.iNum = r.Int32();
        }
    }

    /// <summary>
    /// Unlike ChatRoomSendChatCharactersReqDef, which writes szContent last, this notice writes the
    /// content second, right after llMsgID. It also adds iSendUserID and llMsgID, so the two
    /// layouts cannot be swapped.
    /// </summary>
    public sealed class ChatRoomChatCharactersNoticeDef : NetMsg
    {
        public const string LuaClass = "ChatRoomChatCharactersNoticeDef";
        public const string LuaModule = "ChatRoomChewMsgs.lua";
        public override string WireName { get { return ChatRoomChatCharactersNoticeDef.LuaClass; } }
        public override string WireModule { get { return ChatRoomChatCharactersNoticeDef.LuaModule; } }
        public const ushort MsgID = 12545;
        public override ushort WireMsgId { get { return ChatRoomChatCharactersNoticeDef.MsgID; } }
        public override MsgHeadDef WireHeader { get { return this.stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public long llMsgID;
        /// <summary>
        /// Starts as an empty string instead of null, so WriteFields has a value to pass to Str
        /// even if the content was never set.
        /// </summary>
        public string szContent = "";
        public int iAtUseID;
        public int iSendUserID;
        public long llToMsgID;
        public ChatRoomChatCharactersNoticeDef()
        {
            this.stMsgHeadInfo.cVersion = 3;
            this.stMsgHeadInfo.iMsgType = 12545;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.stMsgHeadInfo, "MsgHeadDef");
            w.Int64(this.llMsgID);
            // The size 256 given to Str here must match the 256 in ReadFields. Both sides of the
            // field have to be handled the same way, or the ints and long after it would be read
            // from the wrong place.
            w.Str(this.szContent, 256);
            w.Int32(this.iAtUseID);
            w.Int32(this.iSendUserID);
            w.Int64(this.llToMsgID);
        }

        protected internal override void ReadFields(WireReader r)
        {
            this.stMsgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.llMsgID = r.Int64();
            // Same 256 as the write side. The two long fields bracket the string and the two ints,
            // so a size mismatch would disturb llToMsgID at the end.
            this.szContent = r.Str(256);
            this.iAtUseID = r.Int32();
            this.iSendUserID = r.Int32();
            this.llToMsgID = r.Int64();
        }
    }

    /// <summary>
    /// Carries the chat interval and a fixed table of nine ChatRoomGamePriceItemDef entries of
    /// three ints each. No count is written, so both ends must assume nine.
    /// </summary>
    public sealed class ChatRoomChatConfNoticeDef : NetMsg
    {
        public const string LuaClass = "ChatRoomChatConfNoticeDef";
        public const string LuaModule = "ChatRoomChewMsgs.lua";
        public override string WireName { get { return ChatRoomChatConfNoticeDef.LuaClass; } }
        public override string WireModule { get { return ChatRoomChatConfNoticeDef.LuaModule; } }
        public const ushort MsgID = 12551;
        public override ushort WireMsgId { get { return ChatRoomChatConfNoticeDef.MsgID; } }
        public override MsgHeadDef WireHeader { get { return this.stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// Built at construction with the same length 9 that both loops use, so a new message can
        /// be written without filling the array first.
        /// </summary>
        public ChatRoomGamePriceItemDef[] stGames = WireInit.Structs<ChatRoomGamePriceItemDef>(9);
        public sbyte cChatInterval;
        public ChatRoomChatConfNoticeDef()
        {
            this.stMsgHeadInfo.cVersion = 3;
            this.stMsgHeadInfo.iMsgType = 12551;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.stMsgHeadInfo, "MsgHeadDef");
            // cChatInterval is written before stGames even though it is declared after it. Wire
            // order follows these calls, not the order the fields are declared in.
            w.SByte(this.cChatInterval);
            // The loop below indexes 0 through 8, so the array needs at least nine entries.
            // Elements past the ninth would not be sent by the loop.
            WireInit.CheckLength(stGames, 9, "ChatRoomChatConfNoticeDef.stGames");
            // Each entry is written through w.Struct with its type name, so an entry's three ints
            // follow one another before the next entry starts: 9 × 3 = 27 ints after the interval
            // byte.
            for (int i = 0; i < 9; i++) w.Struct(this.stGames[i], "ChatRoomGamePriceItemDef");
        }

        protected internal override void ReadFields(WireReader r)
        {
            this.stMsgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.cChatInterval = r.SByte();
            // A new array replaces the old one on every read, so any reference held to the
            // previous stGames keeps its old contents.
            stGames = new ChatRoomGamePriceItemDef[9];
            for (int i = 0; i < 9; i++) stGames[i] = r.Struct<ChatRoomGamePriceItemDef>(new ChatRoomGamePriceItemDef());
        }
    }

    /// <summary>
    /// After the header come llMsgID, iUserID, the two sbyte game ids and iGameRet. The game ids
    /// are sbytes here and in ChatRoomChatGameReqDef, but ints in ChatRoomGamePriceItemDef.
    /// </summary>
    public sealed class ChatRoomChatGameNoticeDef : NetMsg
    {
        public const string LuaClass = "ChatRoomChatGameNoticeDef";
        public const string LuaModule = "ChatRoomChewMsgs.lua";
        public override string WireName { get { return ChatRoomChatGameNoticeDef.LuaClass; } }
        public override string WireModule { get { return ChatRoomChatGameNoticeDef.LuaModule; } }
        public const ushort MsgID = 12548;
        public override ushort WireMsgId { get { return ChatRoomChatGameNoticeDef.MsgID; } }
        public override MsgHeadDef WireHeader { get { return this.stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public long llMsgID;
        public int iUserID;
        public sbyte cGameID;
        public sbyte cGameSmallID;
        public int iGameRet;
        public ChatRoomChatGameNoticeDef()
        {
            this.stMsgHeadInfo.cVersion = 3;
            this.stMsgHeadInfo.iMsgType = 12548;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.stMsgHeadInfo, "MsgHeadDef");
            w.Int64(this.llMsgID);
            w.Int32(this.iUserID);
            // Copying an int game id from the price table into these sbyte fields needs a cast,
            // and values over 127 wrap. For example, an unchecked (sbyte)130 gives -126.
            w.SByte(this.cGameID);
            w.SByte(this.cGameSmallID);
            w.Int32(this.iGameRet);
        }

        protected internal override void ReadFields(WireReader r)
        {
            this.stMsgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.llMsgID = r.Int64();
            this.iUserID = r.Int32();
            this.cGameID = r.SByte();
            this.cGameSmallID = r.SByte();
            this.iGameRet = r.Int32();
        }
    }

    /// <summary>
    /// Smallest request with a payload in this module: the header plus the two sbyte game ids,
    /// under id 12547.
    /// </summary>
    public sealed class ChatRoomChatGameReqDef : NetMsg
    {
        public const string LuaClass = "ChatRoomChatGameReqDef";
        public const string LuaModule = "ChatRoomChewMsgs.lua";
        public override string WireName { get { return ChatRoomChatGameReqDef.LuaClass; } }
        public override string WireModule { get { return ChatRoomChatGameReqDef.LuaModule; } }
        public const ushort MsgID = 12547;
        public override ushort WireMsgId { get { return ChatRoomChatGameReqDef.MsgID; } }
        public override MsgHeadDef WireHeader { get { return this.stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public sbyte cGameID;
        public sbyte cGameSmallID;
        public ChatRoomChatGameReqDef()
        {
            this.stMsgHeadInfo.cVersion = 3;
            this.stMsgHeadInfo.iMsgType = 12547;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.stMsgHeadInfo, "MsgHeadDef");
            w.SByte(this.cGameID);
            w.SByte(this.cGameSmallID);
        }

        protected internal override void ReadFields(WireReader r)
        {
            this.stMsgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.cGameID = r.SByte();
            this.cGameSmallID = r.SByte();
        }
    }

    /// <summary>
    /// The gift notice under 12546 has the same five-field layout as the avatar frame notice: the
    /// message id, then sender, receiver, gift id and gift count.
    /// </summary>
    public sealed class ChatRoomChatGiftNoticeDef : NetMsg
    {
        public const string LuaClass = "ChatRoomChatGiftNoticeDef";
        public const string LuaModule = "ChatRoomChewMsgs.lua";
        public override string WireName { get { return ChatRoomChatGiftNoticeDef.LuaClass; } }
        public override string WireModule { get { return ChatRoomChatGiftNoticeDef.LuaModule; } }
        public const ushort MsgID = 12546;
        public override ushort WireMsgId { get { return ChatRoomChatGiftNoticeDef.MsgID; } }
        public override MsgHeadDef WireHeader { get { return this.stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public long llMsgID;
        public int iSendUserID;
        public int iReceiveUserID;
        public int iGiftID;
        public int iGiftNum;
        public ChatRoomChatGiftNoticeDef()
        {
            this.stMsgHeadInfo.cVersion = 3;
            this.stMsgHeadInfo.iMsgType = 12546;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.stMsgHeadInfo, "MsgHeadDef");
            w.Int64(this.llMsgID);
            w.Int32(this.iSendUserID);
            w.Int32(this.iReceiveUserID);
            w.Int32(this.iGiftID);
            w.Int32(this.iGiftNum);
        }

        protected internal override void ReadFields(WireReader r)
        {
            this.stMsgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.llMsgID = r.Int64();
            this.iSendUserID = r.Int32();
            this.iReceiveUserID = r.Int32();
            this.iGiftID = r.Int32();
            this.iGiftNum = r.Int32();
        }
    }

    /// <summary>
    /// Embedded record with no header and no message id of its own. In this file it is serialized
    /// inside ChatRoomChatConfNoticeDef through w.Struct, with its three ints in declaration order.
    /// </summary>
    public sealed class ChatRoomGamePriceItemDef : WireStruct
    {
        public const string LuaClass = "ChatRoomGamePriceItemDef";
        public const string LuaModule = "ChatRoomChewMsgs.lua";
        public override string WireName { get { return ChatRoomGamePriceItemDef.LuaClass; } }
        public override string WireModule { get { return ChatRoomGamePriceItemDef.LuaModule; } }

        public int iGameID;
        public int iSmallGameID;
        public int iPrice;
        protected internal override void WriteFields(WireWriter w)
        {
            w.Int32(this.iGameID);
            w.Int32(this.iSmallGameID);
            w.Int32(this.iPrice);
        }

        protected internal override void ReadFields(WireReader r)
        {
            this.iGameID = r.Int32();
            this.iSmallGameID = r.Int32();
            this.iPrice = r.Int32();
        }
    }

    /// <summary>
    /// Wire order is cReportType, llMsgID, iRoomID, iUserID and then szReason. The string declared
    /// second goes last on the wire, and the read side follows the same order.
    /// </summary>
    public sealed class ChatRoomReportMsgReqDef : NetMsg
    {
        public const string LuaClass = "ChatRoomReportMsgReqDef";
        public const string LuaModule = "ChatRoomChewMsgs.lua";
        public override string WireName { get { return ChatRoomReportMsgReqDef.LuaClass; } }
        public override string WireModule { get { return ChatRoomReportMsgReqDef.LuaModule; } }
        public const ushort MsgID = 12549;
        public override ushort WireMsgId { get { return ChatRoomReportMsgReqDef.MsgID; } }
        public override MsgHeadDef WireHeader { get { return this.stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public sbyte cReportType;
        public string szReason = "";
        public long llMsgID;
        public int iRoomID;
        public int iUserID;
        public ChatRoomReportMsgReqDef()
        {
            this.stMsgHeadInfo.cVersion = 3;
            this.stMsgHeadInfo.iMsgType = 12549;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.stMsgHeadInfo, "MsgHeadDef");
            w.SByte(this.cReportType);
            w.Int64(this.llMsgID);
            w.Int32(this.iRoomID);
            w.Int32(this.iUserID);
            // szReason uses 64 instead of the 256 of the chat content fields. Both Str calls for
            // this field must keep 64.
            w.Str(this.szReason, 64);
        }

        protected internal override void ReadFields(WireReader r)
        {
            this.stMsgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.cReportType = r.SByte();
            this.llMsgID = r.Int64();
            this.iRoomID = r.Int32();
            this.iUserID = r.Int32();
            this.szReason = r.Str(64);
        }
    }

    /// <summary>
    /// Writes llToMsgID and iAtUseID ahead of szContent, the reverse of the declaration order. The
    /// notice form instead puts the content before its ids.
    /// </summary>
    public sealed class ChatRoomSendChatCharactersReqDef : NetMsg
    {
        public const string LuaClass = "ChatRoomSendChatCharactersReqDef";
        public const string LuaModule = "ChatRoomChewMsgs.lua";
        public override string WireName { get { return ChatRoomSendChatCharactersReqDef.LuaClass; } }
        public override string WireModule { get { return ChatRoomSendChatCharactersReqDef.LuaModule; } }
        public const ushort MsgID = 12544;
        public override ushort WireMsgId { get { return ChatRoomSendChatCharactersReqDef.MsgID; } }
        public override MsgHeadDef WireHeader { get { return this.stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public string szContent = "";
        public long llToMsgID;
        public int iAtUseID;
        public ChatRoomSendChatCharactersReqDef()
        {
            this.stMsgHeadInfo.cVersion = 3;
            this.stMsgHeadInfo.iMsgType = 12544;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.stMsgHeadInfo, "MsgHeadDef");
            w.Int64(this.llToMsgID);
            w.Int32(this.iAtUseID);
            // Content goes last here, so its size argument affects no later field in this message.
            // It must still be 256 on both sides.
            w.Str(this.szContent, 256);
        }

        protected internal override void ReadFields(WireReader r)
        {
            this.stMsgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.llToMsgID = r.Int64();
            this.iAtUseID = r.Int32();
            this.szContent = r.Str(256);
        }
    }

    /// <summary>
    /// A header plus one user id, under id 13320 in the ChatRoomClientMgrMsg.lua module.
    /// </summary>
    public sealed class ChatRoomAddBlackListReqDef : NetMsg
    {
        public const string LuaClass = "ChatRoomAddBlackListReqDef";
        public const string LuaModule = "ChatRoomClientMgrMsg.lua";
        public override string WireName { get { return ChatRoomAddBlackListReqDef.LuaClass; } }
        public override string WireModule { get { return ChatRoomAddBlackListReqDef.LuaModule; } }
        public const ushort MsgID = 13320;
        public override ushort WireMsgId { get { return ChatRoomAddBlackListReqDef.MsgID; } }
        public override MsgHeadDef WireHeader { get { return this.msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iUserID;
        public ChatRoomAddBlackListReqDef()
        {
            this.msgHeadInfo.cVersion = 3;
            this.msgHeadInfo.iMsgType = 13320;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.msgHeadInfo, "MsgHeadDef");
            w.Int32(this.iUserID);
        }

        protected internal override void ReadFields(WireReader r)
        {
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.iUserID = r.Int32();
        }
    }

    /// <summary>
    /// Header-only message: WriteFields and ReadFields touch nothing but the header, so iMsgType
    /// 13340 is its entire content.
    /// </summary>
    public sealed class ChatRoomBeInvitedNoticeDef : NetMsg
    {
        public const string LuaClass = "ChatRoomBeInvitedNoticeDef";
        public const string LuaModule = "ChatRoomClientMgrMsg.lua";
        public override string WireName { get { return ChatRoomBeInvitedNoticeDef.LuaClass; } }
        public override string WireModule { get { return ChatRoomBeInvitedNoticeDef.LuaModule; } }
        public const ushort MsgID = 13340;
        public override ushort WireMsgId { get { return ChatRoomBeInvitedNoticeDef.MsgID; } }
        public override MsgHeadDef WireHeader { get { return this.msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public ChatRoomBeInvitedNoticeDef()
        {
            this.msgHeadInfo.cVersion = 3;
            this.msgHeadInfo.iMsgType = 13340;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.msgHeadInfo, "MsgHeadDef");
        }

        protected internal override void ReadFields(WireReader r)
        {
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        }
    }

    /// <summary>
    /// A single sbyte cAccept after the header, under id 13341, one above the header-only message
    /// that precedes it.
    /// </summary>
    public sealed class ChatRoomBeInvitedResDef : NetMsg
    {
        public const string LuaClass = "ChatRoomBeInvitedResDef";
        public const string LuaModule = "ChatRoomClientMgrMsg.lua";
        public override string WireName { get { return ChatRoomBeInvitedResDef.LuaClass; } }
        public override string WireModule { get { return ChatRoomBeInvitedResDef.LuaModule; } }
        public const ushort MsgID = 13341;
        public override ushort WireMsgId { get { return ChatRoomBeInvitedResDef.MsgID; } }
        public override MsgHeadDef WireHeader { get { return this.msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cAccept;
        public ChatRoomBeInvitedResDef()
        {
            this.msgHeadInfo.cVersion = 3;
            this.msgHeadInfo.iMsgType = 13341;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.msgHeadInfo, "MsgHeadDef");
            w.SByte(this.cAccept);
        }

        protected internal override void ReadFields(WireReader r)
        {
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.cAccept = r.SByte();
        }
    }

    /// <summary>
    /// Headerless record serialized through WireStruct like ChatRoomGamePriceItemDef. Its int id,
    /// two sbyte states, iExpire and two long prices go out in declaration order.
    /// </summary>
    public sealed class ChatRoomBgInfoItemDef : WireStruct
    {
        public const string LuaClass = "ChatRoomBgInfoItemDef";
        public const string LuaModule = "ChatRoomClientMgrMsg.lua";
        public override string WireName { get { return ChatRoomBgInfoItemDef.LuaClass; } }
        public override string WireModule { get { return ChatRoomBgInfoItemDef.LuaModule; } }

        public int iBgSkinID;
        public sbyte cOwnState;
        public sbyte cEquipState;
        public int iExpire;
        public long ll7DayPrice;
        public long llForEverPrice;
        protected internal override void WriteFields(WireWriter w)
        {
            w.Int32(this.iBgSkinID);
            w.SByte(this.cOwnState);
            w.SByte(this.cEquipState);
            w.Int32(this.iExpire);
            // The two long prices come last, after the int iExpire. The read side takes them in
            // the same order, so swapping them on one side would swap the values.
            w.Int64(this.ll7DayPrice);
            w.Int64(this.llForEverPrice);
        }

        protected internal override void ReadFields(WireReader r)
        {
            this.iBgSkinID = r.Int32();
            this.cOwnState = r.SByte();
            this.cEquipState = r.SByte();
            this.iExpire = r.Int32();
            this.ll7DayPrice = r.Int64();
            this.llForEverPrice = r.Int64();
        }
    }

    /// <summary>
    /// Under id 13329 it sends an int skin id of the same type as ChatRoomBgInfoItemDef.iBgSkinID,
    /// followed by one sbyte cLimitOrForEver.
    /// </summary>
    public sealed class ChatRoomBuyBgSkinReqDef : NetMsg
    {
        public const string LuaClass = "ChatRoomBuyBgSkinReqDef";
        public const string LuaModule = "ChatRoomClientMgrMsg.lua";
        public override string WireName { get { return ChatRoomBuyBgSkinReqDef.LuaClass; } }
        public override string WireModule { get { return ChatRoomBuyBgSkinReqDef.LuaModule; } }
        public const ushort MsgID = 13329;
        public override ushort WireMsgId { get { return ChatRoomBuyBgSkinReqDef.MsgID; } }
        public override MsgHeadDef WireHeader { get { return this.msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iBgSkinID;
        public sbyte cLimitOrForEver;
        public ChatRoomBuyBgSkinReqDef()
        {
            this.msgHeadInfo.cVersion = 3;
            this.msgHeadInfo.iMsgType = 13329;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.msgHeadInfo, "MsgHeadDef");
            w.Int32(this.iBgSkinID);
            w.SByte(this.cLimitOrForEver);
        }

        protected internal override void ReadFields(WireReader r)
        {
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.iBgSkinID = r.Int32();
            this.cLimitOrForEver = r.SByte();
        }
    }

    /// <summary>
    /// Header-only request under 13325. Its iMsgType is the only thing that sets it apart from
    /// ChatRoomGetRebateInfoReqDef.
    /// </summary>
    public sealed class ChatRoomGainRebateAwardReqDef : NetMsg
    {
        public const string LuaClass = "ChatRoomGainRebateAwardReqDef";
        public const string LuaModule = "ChatRoomClientMgrMsg.lua";
        public override string WireName { get { return ChatRoomGainRebateAwardReqDef.LuaClass; } }
        public override string WireModule { get { return ChatRoomGainRebateAwardReqDef.LuaModule; } }
        public const ushort MsgID = 13325;
        public override ushort WireMsgId { get { return ChatRoomGainRebateAwardReqDef.MsgID; } }
        public override MsgHeadDef WireHeader { get { return this.msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public ChatRoomGainRebateAwardReqDef()
        {
            this.msgHeadInfo.cVersion = 3;
            this.msgHeadInfo.iMsgType = 13325;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.msgHeadInfo, "MsgHeadDef");
        }

        protected internal override void ReadFields(WireReader r)
        {
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        }
    }

    /// <summary>
    /// Header-only request under 13323. The reply type at 13324 carries the data.
    /// </summary>
    public sealed class ChatRoomGetRebateInfoReqDef : NetMsg
    {
        public const string LuaClass = "ChatRoomGetRebateInfoReqDef";
        public const string LuaModule = "ChatRoomClientMgrMsg.lua";
        public override string WireName { get { return ChatRoomGetRebateInfoReqDef.LuaClass; } }
        public override string WireModule { get { return ChatRoomGetRebateInfoReqDef.LuaModule; } }
        public const ushort MsgID = 13323;
        public override ushort WireMsgId { get { return ChatRoomGetRebateInfoReqDef.MsgID; } }
        public override MsgHeadDef WireHeader { get { return this.msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public ChatRoomGetRebateInfoReqDef()
        {
            this.msgHeadInfo.cVersion = 3;
            this.msgHeadInfo.iMsgType = 13323;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.msgHeadInfo, "MsgHeadDef");
        }

        protected internal override void ReadFields(WireReader r)
        {
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        }
    }

    /// <summary>
    /// The payload is seven scalars, a fixed array of six longs, iLv and two fixed arrays of seven
    /// ints, with no counts on the wire. A reader takes 7 + 6 + 1 + 14 = 28 values after the
    /// header.
    /// </summary>
    public sealed class ChatRoomGetRebateInfoResDef : NetMsg
    {
        public const string LuaClass = "ChatRoomGetRebateInfoResDef";
        public const string LuaModule = "ChatRoomClientMgrMsg.lua";
        public override string WireName { get { return ChatRoomGetRebateInfoResDef.LuaClass; } }
        public override string WireModule { get { return ChatRoomGetRebateInfoResDef.LuaModule; } }
        public const ushort MsgID = 13324;
        public override ushort WireMsgId { get { return ChatRoomGetRebateInfoResDef.MsgID; } }
        public override MsgHeadDef WireHeader { get { return this.msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public long llYesterdayNum;
        public sbyte cGainAwardState;
        public int iRate;
        public long llYesterdayPoint;
        public long ll7DayGiftValue;
        public int iTimeStart;
        public int iTimeEnd;
        /// <summary>
        /// The field initializers give each array its wire length (6, 7 and 7), so a new response
        /// can be written without assigning the arrays.
        /// </summary>
        public long[] ll7DayGiftConf = new long[6];
        public int iLv;
        public int[] iUpConf = new int[7];
        public int[] iDownConf = new int[7];
        public ChatRoomGetRebateInfoResDef()
        {
            this.msgHeadInfo.cVersion = 3;
            this.msgHeadInfo.iMsgType = 13324;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.msgHeadInfo, "MsgHeadDef");
            w.Int64(this.llYesterdayNum);
            w.SByte(this.cGainAwardState);
            w.Int32(this.iRate);
            w.Int64(this.llYesterdayPoint);
            w.Int64(this.ll7DayGiftValue);
            w.Int32(this.iTimeStart);
            w.Int32(this.iTimeEnd);
            // Each CheckLength call passes the same count as the loop after it. The counts 6, 7
            // and 7 must also match the allocations in ReadFields.
            WireInit.CheckLength(ll7DayGiftConf, 6, "ChatRoomGetRebateInfoResDef.ll7DayGiftConf");
            for (int i = 0; i < 6; i++) w.Int64(this.ll7DayGiftConf[i]);
            // iLv sits between the long array and the two int arrays, so moving it on one side
            // would shift every later value.
            w.Int32(this.iLv);
            WireInit.CheckLength(iUpConf, 7, "ChatRoomGetRebateInfoResDef.iUpConf");
            for (int i = 0; i < 7; i++) w.Int32(this.iUpConf[i]);
            WireInit.CheckLength(iDownConf, 7, "ChatRoomGetRebateInfoResDef.iDownConf");
            for (int i = 0; i < 7; i++) w.Int32(this.iDownConf[i]);
        }

        protected internal override void ReadFields(WireReader r)
        {
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.llYesterdayNum = r.Int64();
            this.cGainAwardState = r.SByte();
            this.iRate = r.Int32();
            this.llYesterdayPoint = r.Int64();
            this.ll7DayGiftValue = r.Int64();
            this.iTimeStart = r.Int32();
            this.iTimeEnd = r.Int32();
            // Fresh arrays are allocated on each read, as with stGames, so arrays handed out
            // before the read keep their old values.
            ll7DayGiftConf = new long[6];
            for (int i = 0; i < 6; i++) ll7DayGiftConf[i] = r.Int64();
            this.iLv = r.Int32();
            iUpConf = new int[7];
            for (int i = 0; i < 7; i++) iUpConf[i] = r.Int32();
            iDownConf = new int[7];
            // iDownConf is the last field, so ReadFields ends after seven more ints, matching the
            // final loop of WriteFields.
            for (int i = 0; i < 7; i++) iDownConf[i] = r.Int32();
        }
    }
}

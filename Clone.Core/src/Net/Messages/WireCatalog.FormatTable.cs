/*
 * Maps a message or structure name to a flat string array that alternates a field name with a
 * format string, and returns null for any name it does not know. The whole lookup is one switch in
 * a static partial class that reads no fields, so calls share no state and may run in any order or
 * at the same time. Formats that begin with "t," name another key of this same switch, and a
 * caller expands that nested block by calling FormatTable again with the name. Each such name,
 * once trimmed, is a key whose own array holds no further "t," format, so expansion stops after
 * one level. The order of the pairs in an array is the field order of the entry it describes.
 */
namespace Clone.Core.Net.Messages;

public static partial class WireCatalog
{
    /// <summary>
    /// Returns the pairs for luaClass as an array of even length. Element 2k is the name of field k
    /// and element 2k+1 is its format. For AMatchGameEndDef that gives 6 strings and 3 fields, with
    /// llMaxScore at index 4 and its format "i8" at index 5. A known key that lists no fields
    /// returns an empty array, while an unknown key returns null, so a caller can tell "no fields"
    /// from "no entry" only by testing for null first. The nullable return type string[]? makes
    /// that null visible to nullable analysis at every call site.
    /// </summary>
    public static string[]? FormatTable(string luaClass)
    {
        // A C# string switch compares keys with ordinal, case-sensitive equality, so "msgHeadDef"
        // or "apple" falls through to default and yields null. A null luaClass matches no case
        // label and also reaches default, so no exception is thrown. The cases are kept in ordinal
        // key order, where uppercase sorts before lowercase, which is why AMatchGameEndDef comes
        // ahead of AdServerMsg. That order only helps in finding an entry and has no effect on
        // which case matches. Two identical case labels do not compile, so each key can appear
        // only once.
        switch (luaClass)
        {
            case "AMatchGameEndDef":
                // Each non-empty case builds its array from a collection expression on every call.
                // A caller may therefore overwrite or reorder elements of the result without
                // changing what the next call for the same key returns. This entry has three
                // pairs: the header field msgHeadInfo with "t,MsgHeadDef", then two fields with
                // the plain format "i8". Expanding the header through the MsgHeadDef case adds
                // that entry's eight pairs, so the fully flattened message lists 8 + 2 = 10 leaf
                // fields.
                return ["msgHeadInfo", "t,MsgHeadDef", "llCurScore", "i8", "llMaxScore", "i8"];
            case "AMatchPreInfoReqDef":
                // A format that starts with c puts its number straight after the letter with no
                // comma, as in "c64". Splitting "c64" on ',' gives a single part, so a parser has
                // to read the digits from the code itself. It cannot take them from a second part.
                // Sizes in the table include 32, 52, 64, 160, 256, 300, 512 and 1024.
                return ["msgHeadInfo", "t,MsgHeadDef", "szMacAddress", "c64"];
            case "AMatchSignUpReq":
                // This is a header-only entry: two strings, one pair. Many request and notice keys
                // return exactly this array, for example CancelMatchReqDef, SitDownReqDef,
                // WelfareReqDef and EmptyMsgDef. In this table the key is the only thing that
                // tells them apart, because the array carries no identifier of its own.
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "AMatchStateMsg":
                // Widths vary inside one entry: after the header this one uses "i8" twice, then
                // "i2" and "i1". The method treats every format as an opaque string and neither
                // checks nor normalises it. A mistyped format is therefore returned as written,
                // and any problem shows up only in whatever later reads the array.
                return ["msgHeadInfo", "t,MsgHeadDef", "iCurScore", "i8", "iSeasonMaxScore", "i8", "iSecond", "i2", "iRemainTime", "i1"];
            case "AdServerMsg":
                return ["msgHeadInfo", "t,MsgHeadDef", "iPropId", "i4", "iPropNum", "i4", "usBet", "I2", "iWindowType", "I2", "szExtraMsg", "c256"];
            case "AllFiveFirstRoundSendCardDef":
                // A comma after the code adds a number. "i1,7" splits on ',' into ["i1","7"], two
                // parts, while the plain "i1" of cMainPlayer splits into one part. A reader that
                // splits on commas can therefore tell the two kinds of field apart by their part
                // count.
                return ["msgHeadInfo", "t,MsgHeadDef", "cCards", "i1,7", "cMainPlayer", "i1", "cMaxMoreCard", "i1"];
            case "AllFiveLoginAgainMsgDef":
                // The four consecutive fields pos0Def to pos3Def each reference
                // DominoLoginAgainPlayer, whose case holds two pairs, so expanding them turns four
                // pairs into eight leaf fields. Compared with DominoLoginAgainMsgDef, this entry
                // adds cTopSendCards, cBottomSendCards and cAllFiveCard between the shared fields.
                // The two login-again layouts cannot be read with each other's format list, even
                // though most of their names match.
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "cCards", "i1,21", "cRightSendCards", "i1,28", "cLeftSendCards", "i1,28", "cTopSendCards", "i1,28", "cBottomSendCards", "i1,28", "cAllFiveCard", "i1", "cTableState", "i1", "cMode", "i1", "cMainPlayer", "i1", "cRoundPlayer", "i1", "cGameBet", "i1", "cCurJQBet", "i1", "cLastCardNum", "i1", "cMaxMoreCard", "i1", "llTableID", "i8", "pos0Def", "t,DominoLoginAgainPlayer", "pos1Def", "t,DominoLoginAgainPlayer", "pos2Def", "t,DominoLoginAgainPlayer", "pos3Def", "t,DominoLoginAgainPlayer", "iGameTotalWinScore", "i4,4", "iGameId", "i4"];
            case "AllFiveSendCardFilterServerMsgDef":
                // A code can carry two added numbers. "i1,21,4" splits into ["i1","21","4"], three
                // parts, and the same entry also has the one-number "i1,21" and "i1,4". A reader
                // must accept any count of added parts instead of expecting at most one.
                return ["msgHeadInfo", "t,MsgHeadDef", "cLegalCards", "i1,21", "cCurPoint", "i1,4", "cAllFiveCard", "i1", "cPrePoint", "i1,21,4"];
            case "AllFiveSmallGameEndServerMsgDef":
                // The added numbers stay in the order written. cCards here is "i1,4,21", while
                // cPrePoint in AllFiveSendCardFilterServerMsgDef is "i1,21,4". They split into
                // ["i1","4","21"] and ["i1","21","4"], so the two shapes are not interchangeable
                // even though they hold the same numbers.
                return ["msgHeadInfo", "t,MsgHeadDef", "cCards", "i1,4,21", "iGameTotalWinScore", "i4,4", "iGameId", "i4", "cGameOverReason", "i1", "cAllLosePoint", "i1,4"];
            case "AllFiveWinCardScoreNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "cScore", "i1"];
            case "AppleBaseInfoNoticeDef":
                // Nested slot blocks appear under different field names: base here, baseInfo in
                // other entries. The format "t,SlotBaseInfoBase" is what points at the
                // SlotBaseInfoBase case, and a caller gets its thirteen pairs by calling this
                // method again with that name. The field name is only a label for the nested block
                // and plays no part in the lookup.
                return ["msgHeadInfo", "t,MsgHeadDef", "base", "t,SlotBaseInfoBase", "iRoundID", "i4", "iGameState", "i4", "iOpenGridID", "i4,6,6", "iEpicWinGrade", "i4", "iBetIndex", "i4", "iDifficultLevel", "i4"];
            case "AppleClientAutoBetReqDef":
                // Request and response entries of one game share field names but not shapes.
                // iGridInfo is "i4,6" in this request, while AppleClientAutoBetResDef and
                // AppleClientCashOutResDef give a field of the same name "i4,6,6". A format must
                // always be taken from the entry being read, never from a same-named field of
                // another entry.
                return ["msgHeadInfo", "t,MsgHeadDef", "iGearIndex", "i4", "iBetGold", "i8", "iGridInfo", "i4,6", "iDifficultLevel", "i4"];
            case "AppleClientAutoBetResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "iFailedReason", "i4", "iRoundID", "i4", "iGridInfo", "i4,6,6", "llWin", "i8", "iDifficultLevel", "i4"];
            case "AppleClientBetReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iGearIndex", "i4", "iBetGold", "i8", "iDifficultLevel", "i4"];
            case "AppleClientBetResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "iFailedReason", "i4", "iRoundID", "i4", "iDifficultLevel", "i4"];
            case "AppleClientCashOutReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iRoundID", "i4"];
            case "AppleClientCashOutResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "iFailedReason", "i4", "iRoundID", "i4", "iGridInfo", "i4,6,6", "llWin", "i8"];
            case "AppleClientOpenGridReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iRoundID", "i4", "iRow", "i4", "iCol", "i4", "iDifficultLevel", "i4"];
            case "AppleClientOpenGridResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "iFailedReason", "i4", "iRow", "i4", "iRowInfo", "i4,6", "iRatio", "i4", "llCurWin", "i8", "iDifficultLevel", "i4"];
            case "AppleRecordConfigInfoDef":
                // An entry with no leading header field describes a structure rather than a whole
                // message. This one holds exactly the same three pairs as
                // MineGoldRecordConfigInfoDef, RecordConfigInfoDef and Seth2RecordConfigInfoDef.
                // They are separate keys with separate arrays, so editing one of them leaves the
                // other three unchanged.
                return ["iBigWinGrade", "i4,3", "iEpicWinGrade", "i4", "iBetJQ", "i8"];
            case "AppleRecordMsgDef":
                return ["iRoundID", "i4", "iOpenRowCount", "i4", "iGridInfo", "i4,6,6", "iDifficultLevel", "i4"];
            case "AuthenReqDef":
                // Ten pairs, or twenty strings: the header plus nine fields. These mix i1 and i4
                // with one uppercase "I2" for iServerID and one "c32" for szUserToken. Expanding
                // the header gives 8 + 9 = 17 leaf fields in the order the header's pairs and then
                // these pairs appear.
                return ["msgHeadInfo", "t,MsgHeadDef", "iUserID", "i4", "iServerID", "I2", "cReconnect", "i1", "cRank", "i1", "szUserToken", "c32", "cNetFlag", "i1", "cVipType", "i1", "cLoginType", "i1", "cNowVerType", "i1"];
            case "AuthenResDef":
                // Of the thirteen fields after the header, only llJQLimitMax uses "i8"; the others
                // use "i1" or "i4". The width of each field comes from its format string alone.
                // Nothing in the method looks at the name, so renaming a field never changes its
                // format.
                return ["msgHeadInfo", "t,MsgHeadDef", "cError", "i1", "iUserID", "i4", "iGameID", "i4", "iPlayServerID", "i4", "iCenterServerID", "i4", "iServerTime", "i4", "iBasePoint", "i4", "iMinPoint", "i4", "iMaxPoint", "i4", "iTableJQ", "i4", "iJQLimitMin", "i4", "llJQLimitMax", "i8", "iJQKickLimit", "i4"];
            case "BGameExitMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "BGameMaxBetWithLevelNoticeDef":
                // Four of the six fields after the header end in ",30", two with i8 and two with
                // i4, while llExpPreSpin stays a plain "i8". cIsOpen is given "i4" even though its
                // name starts with c. This again shows that formats come from the string and not
                // from the first letter of the field name.
                return ["msgHeadInfo", "t,MsgHeadDef", "cIsOpen", "i4", "llExp", "i8,30", "iMaxBetIndex", "i4,30", "llExpPreSpin", "i8", "llHistoryMaxGold", "i8,30", "iHistoryMaxGoldMaxBetIndex", "i4,30"];
            case "BGamePlayInfoNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "llTotalPlay", "i8", "llHistoryMaxGold", "i8"];
            case "BaseMsgDef":
                // BaseMsgDef returns an empty array rather than null. The key is known but lists
                // no fields, not even a header, so a caller looping over its pairs runs zero times
                // instead of taking the unknown-key path.
                return [];
            case "BigBassBonusResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iHitBuff", "i4", "iFreeTimes", "i4", "iFishManRatio", "i4", "iFishManCounts", "i4"];
            case "BigBassGameInfoRecordMsgDef":
                // Spacing inside formats is not uniform. "i1, 15" splits on ',' into ["i1"," 15"]
                // with a leading space, while most entries write "i4,3" with none. int.Parse with
                // its default number style accepts leading and trailing white space, but an exact
                // string comparison of the part does not. Code comparing parts as text therefore
                // has to trim them first.
                return ["iResult", "i1, 15", "iPosFlags", "i1, 15", "iGameType", "i4", "iLineNum", "i4", "iTableFlag", "i4", "iFishManRatio", "i4", "iFreeGameTimes", "i4", "iFreeTotalRound", "i4", "iFishManCounts", "i4", "iFreeTotalWin", "i8", "llAllWin", "i8"];
            case "BigBassRecordConfigInfo":
                return ["iBigWinGrade", "i4,3", "iEpicWinGrade", "i4", "iFishRatio", "i4,9", "iBetJQ", "i8"];
            case "BigBassSlotBaseInfoNoticeDef":
                // Spaces also occur inside nested references. "t, SlotBaseInfoBase" splits into
                // ["t"," SlotBaseInfoBase"], and passing " SlotBaseInfoBase" to this method
                // unchanged reaches default and returns null. The type part has to be trimmed
                // before the second lookup. The same entry writes "i4, 10,4", with a space before
                // the first added number only.
                return ["msgHeadInfo", "t,MsgHeadDef", "baseInfo", "t, SlotBaseInfoBase", "iFishManCounts", "i4", "iBuffState", "i4", "iFishRatio", "i4, 9", "iItemRatio", "i4, 10,4", "iEpicWinGrade", "i4"];
            case "BigBassSlotGameInfoNoticeDef":
                // After the header, the fields here are the same as those of
                // BigBassGameInfoRecordMsgDef, in the same order with the same formats. The record
                // entry leaves out msgHeadInfo, so it is 11 pairs and 22 strings against 12 pairs
                // and 24 strings here.
                return ["msgHeadInfo", "t,MsgHeadDef", "iResult", "i1, 15", "iPosFlags", "i1, 15", "iGameType", "i4", "iLineNum", "i4", "iTableFlag", "i4", "iFishManRatio", "i4", "iFreeGameTimes", "i4", "iFreeTotalRound", "i4", "iFishManCounts", "i4", "iFreeTotalWin", "i8", "llAllWin", "i8"];
            case "BigGameEndPlayerInfoNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "iPlayerNum", "i4"];
            case "BillionaireBaseInfoNoticeDef":
                // This entry references SlotBaseInfoBaseCafe, not SlotBaseInfoBase. The Cafe case
                // has twelve pairs because it lacks iBetPerReel. Swapping the two type names would
                // move every nested field after iAutoSpinTimes by one position.
                return ["msgHeadInfo", "t,MsgHeadDef", "baseInfo", "t,SlotBaseInfoBaseCafe", "iEpicWinGrade", "i4", "iResult", "i4,25", "iRoundNum", "i4", "iRespinTimeLeft", "i4", "iBillionairePos", "i4", "iBillionaireSize", "i4", "iDiamondNum", "i4", "iDiamondConfig", "i4,3", "llRespinWin", "i8", "cM1Type", "i1"];
            case "BillionaireBoxInfoDef":
                return ["iBoxInfo", "i4,10"];
            case "BillionaireDiamondCollectInfoDef":
                return ["iBillionairePos", "i4", "iBillionaireSize", "i4", "iDiamondAdd", "i4", "iBillionairePosAfter", "i4", "iBillionaireSizeAfter", "i4", "iRespinTimeLeft", "i4"];
            case "BillionaireGameInfoRecordMsg":
                // BillionaireGameInfoRecordMsg and BillionaireInfoNoticeDef return arrays that
                // match element for element, header included. Each is its own case with its own
                // literal, so an edit to one leaves the other as it was. Keeping them equal means
                // making the same change in both cases.
                return ["msgHeadInfo", "t,MsgHeadDef", "iGameType", "i4", "iFreeTotalRound", "i4", "iFreeTimes", "i4", "iResult", "i4,25", "iPosFlags", "i4,25", "iRoundNum", "i4", "llFreeTotalWin", "i8", "llSpinWin", "i8", "llMatchWin", "i8,10", "llScatterWin", "i8", "iRandomSeed", "i4", "iRespinTimeLeft", "i4", "cIsRandomWild", "i1", "iBillionairePos", "i4", "iBillionaireSize", "i4", "iBoxNum", "i4", "iDiamondCollect", "i4"];
            case "BillionaireInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iGameType", "i4", "iFreeTotalRound", "i4", "iFreeTimes", "i4", "iResult", "i4,25", "iPosFlags", "i4,25", "iRoundNum", "i4", "llFreeTotalWin", "i8", "llSpinWin", "i8", "llMatchWin", "i8,10", "llScatterWin", "i8", "iRandomSeed", "i4", "iRespinTimeLeft", "i4", "cIsRandomWild", "i1", "iBillionairePos", "i4", "iBillionaireSize", "i4", "iBoxNum", "i4", "iDiamondCollect", "i4"];
            case "BillionaireRecordConfigInfoDef":
                return ["iBigWinGrade", "i4,3", "iEpicWinGrade", "i4", "iBetJQ", "i8", "iDiamondConfig", "i4,3", "iRandomSeed", "i4"];
            case "CancelMatchReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "CancelReadyNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1"];
            case "CancelReadyReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "CandyRushBaseInfoNoticeDef":
                // The entry has three fields with the same "i4,40" format (iResult, iPosFlags and
                // iPosRatio) and the nested baseInfo block. Expanding baseInfo puts the thirteen
                // SlotBaseInfoBase pairs at that position, after the header and ahead of iResult.
                // The flattened order is therefore header, slot block, then the fields of this
                // entry.
                return ["msgHeadInfo", "t,MsgHeadDef", "baseInfo", "t,SlotBaseInfoBase", "iResult", "i4,40", "iPosFlags", "i4,40", "iPosRatio", "i4,40", "iRoundNum", "i4", "iFreeTimes", "i4", "iSpinWin", "i8", "iRoundWin", "i8", "iFreeTotalWin", "i8", "llRemoveWin", "i8,8", "iEpicWinGrade", "i4"];
            case "CandyRushGameItemInfoNoticeDef":
                // CandyRushGameItemInfoNoticeDef, SugarCrushGameItemInfoNoticeDef and
                // WorldWildCupGameItemInfoNoticeDef each return the header plus one "i4,7,12"
                // field. Their arrays are identical while their keys stay separate. "i4,7,12"
                // splits into ["i4","7","12"] with no spaces.
                return ["msgHeadInfo", "t,MsgHeadDef", "iItemInfos", "i4,7,12"];
            case "CandyRushInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iResult", "i4,40", "iPosFlags", "i4,40", "iPosRatio", "i4,40", "iRoundNum", "i4", "iGameType", "i4", "iFreeTimes", "i4", "iFreeTotalRound", "i4", "iSpinWin", "i8", "iRoundWin", "i8", "iFreeTotalWin", "i8", "llRemoveWin", "i8,8"];
            case "CenterCreateChooseRoomReqDef":
                // The fields usTemp, cTemp and usTemp1 are ordinary pairs. The method treats no
                // name specially, so every listed pair counts toward the order of the layout.
                // Leaving one out would move every later field up by one pair.
                return ["msgHeadInfo", "t,MsgHeadDef", "iUserID", "i4", "szUserToken", "c32", "iGameModeType", "I2", "usPwd", "I2", "cNeedPwd", "i1", "cVipType", "i1", "usTemp", "I2", "cFeeType", "i1", "cTemp", "i1", "usTemp1", "I2"];
            case "CenterServerResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iNum", "i4"];
            case "ChangePlayerModeNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "cMode", "i1"];
            case "ChangePlayerModeReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "cMode", "i1"];
            case "ChangeTableResDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "ChatRoomAddBlackListReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iUserID", "i4"];
            case "ChatRoomAgoraTokenMsgDef":
                // "c1024" is the widest c format in the table. Like every c format its size is
                // joined to the letter, so "c1024".Split(',') gives the single part "c1024". The
                // digits must be read from that one string.
                return ["msgHeadInfo", "t,MsgHeadDef", "szToken", "c1024"];
            case "ChatRoomAlertMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "usAlertCode", "i2", "usTemp", "i2"];
            case "ChatRoomAllRoomGiftNoticeDef":
                // The header field name varies: most entries use msgHeadInfo, and many chat-room
                // and microphone entries use stMsgHeadInfo. Both carry "t,MsgHeadDef", so code
                // that finds the header by its format handles either name. Code that looks only
                // for the name msgHeadInfo misses entries such as this one.
                return ["stMsgHeadInfo", "t,MsgHeadDef", "iRoomID", "i4", "szSendUserName", "c32", "szSendUserIcon", "c256", "szReceiveUserName", "c32", "szReceiveUserIcon", "c256", "iSendUserAvatarFrameID", "i4", "iReceiveUserAvatarFrameID", "i4", "iGiftID", "i4", "iGiftNum", "i4", "cSendUserSex", "i1", "cReceiveUserSex", "i1", "cAllUser", "i1"];
            case "ChatRoomAuthenReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iUserID", "i4", "szUserToken", "c32", "cVipType", "i1", "cTemp", "i1", "sTemp", "i2", "iEnterRoomID", "i4"];
            case "ChatRoomAuthenResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iEnterRoomID", "i4", "iUserID", "i4"];
            case "ChatRoomAvatarFrameItemDef":
                return ["iAvatarFrameID", "i4", "llPrice", "i8", "cHot", "i1", "cNew", "i1"];
            case "ChatRoomBannerBgSkinItemDef":
                return ["llForEverPrice", "i8", "iBannerBgID", "i4", "cNew", "i1", "cHot", "i1", "cEquipState", "i1", "cTemp", "i1"];
            case "ChatRoomBeInvitedNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "ChatRoomBeInvitedResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cAccept", "i1"];
            case "ChatRoomBgInfoItemDef":
                return ["iBgSkinID", "i4", "cOwnState", "i1", "cEquipState", "i1", "iExpire", "i4", "ll7DayPrice", "i8", "llForEverPrice", "i8"];
            case "ChatRoomBigWinNoticeDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "llMsgID", "i8", "iUserID", "i4", "iGameID", "i4", "llWinNum", "i8", "cHasRecode", "i1"];
            case "ChatRoomBuyBannerBgSkinReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iBannerBgID", "i4", "iType", "i4"];
            case "ChatRoomBuyBgSkinReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iBgSkinID", "i4", "cLimitOrForEver", "i1"];
            case "ChatRoomChatAvatarFrameNoticeDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "llMsgID", "i8", "iSendUserID", "i4", "iReceiveUserID", "i4", "iAvatarFrameID", "i4", "iNum", "i4"];
            case "ChatRoomChatCharactersNoticeDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "llMsgID", "i8", "szContent", "c256", "iAtUseID", "i4", "iSendUserID", "i4", "llToMsgID", "i8"];
            case "ChatRoomChatConfNoticeDef":
                // A nested reference can also carry an added number. "t, ChatRoomGamePriceItemDef,
                // 9" splits into ["t"," ChatRoomGamePriceItemDef"," 9"]. After trimming, the
                // middle part matches the ChatRoomGamePriceItemDef case, which holds three "i4"
                // pairs and no header.
                return ["stMsgHeadInfo", "t,MsgHeadDef", "cChatInterval", "i1", "stGames", "t, ChatRoomGamePriceItemDef, 9"];
            case "ChatRoomChatGameNoticeDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "llMsgID", "i8", "iUserID", "i4", "cGameID", "i1", "cGameSmallID", "i1", "iGameRet", "i4"];
            case "ChatRoomChatGameReqDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "cGameID", "i1", "cGameSmallID", "i1"];
            case "ChatRoomChatGiftNoticeDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "llMsgID", "i8", "iSendUserID", "i4", "iReceiveUserID", "i4", "iGiftID", "i4", "iGiftNum", "i4"];
            case "ChatRoomExpToLvDef":
                return ["iLv", "i4", "llNeedExp", "i8"];
            case "ChatRoomFansExpConfigMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iGiftFactor", "i4", "iGiftDayLimit", "i4", "iShareDayLimit", "i4", "iShareExp", "i4", "iMicDayLimit", "i4", "iMic5MinExp", "i4", "iChatDayLimit", "i4", "iChatExp", "i4", "iNum", "i4"];
            case "ChatRoomFansTaskInfoReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "ChatRoomGainRebateAwardReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "ChatRoomGamePriceItemDef":
                return ["iGameID", "i4", "iSmallGameID", "i4", "iPrice", "i4"];
            case "ChatRoomGetAgoraTokenReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "ChatRoomGetAvatarFrameShopReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "ChatRoomGetAvatarFrameShopResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iNum", "i4"];
            case "ChatRoomGetBannerBgSkinReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "ChatRoomGetBannerBgSkinResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iNum", "i4"];
            case "ChatRoomGetGiftConfigReqDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef"];
            case "ChatRoomGetGiftConfigResDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "iNum", "i4"];
            case "ChatRoomGetGiftNoticeDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "iSendUserID", "i4", "iGiftID", "i4", "iGiftNum", "i4", "llAddCoin", "i8"];
            case "ChatRoomGetRebateInfoReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "ChatRoomGetRebateInfoResDef":
                // Within this one entry "i8, 6", "i4, 7" and "i4, 7" sit beside plain "i4" and
                // "i8". Parts after a comma must be trimmed before they are compared or looked up.
                // After trimming, "i8, 6" reads as ["i8","6"].
                return ["msgHeadInfo", "t,MsgHeadDef", "llYesterdayNum", "i8", "cGainAwardState", "i1", "iRate", "i4", "llYesterdayPoint", "i8", "ll7DayGiftValue", "i8", "iTimeStart", "i4", "iTimeEnd", "i4", "ll7DayGiftConf", "i8, 6", "iLv", "i4", "iUpConf", "i4, 7", "iDownConf", "i4, 7"];
            case "ChatRoomGetRoomBgInfoReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "ChatRoomGetRoomBgInfoResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iNum", "i4"];
            case "ChatRoomGiftItemDef":
                // This is a structure with no header. iHot and iNew use "i1" and iMember uses
                // "i2", although all three names start with i. The name prefix and the format are
                // independent here as elsewhere in the table.
                return ["iPrice", "i8", "iGiftID", "i4", "iHot", "i1", "iNew", "i1", "iMember", "i2"];
            case "ChatRoomGiftNoticeDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "iSendUserID", "i4", "iReceiveUserID", "i4", "iGiftID", "i4", "iNum", "i4"];
            case "ChatRoomGiveGoldReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iUserID", "i4", "llGoldNum", "i8"];
            case "ChatRoomGoldMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "llChangeGold", "i8", "llAfterGold", "i8", "iReason", "i4"];
            case "ChatRoomInviteGuestReqDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "iUserID", "i4"];
            case "ChatRoomJoinClubReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "ChatRoomJoinSuccessNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "ChatRoomKickMicReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iUserID", "i4", "cIndex", "i1"];
            case "ChatRoomKickOutMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iCode", "i4"];
            case "ChatRoomKickUserReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iUserID", "i4", "cAddToBlackList", "i1"];
            case "ChatRoomLeaveRoomNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iUserID", "i4"];
            case "ChatRoomMgrOpResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iRet", "i4", "iOpReqMsgID", "i4"];
            case "ChatRoomModAutoDelReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cOpen", "i1"];
            case "ChatRoomModBannerBgSkinReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iBannerBgID", "i4"];
            case "ChatRoomModBgSkinReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iBgSkinID", "i4"];
            case "ChatRoomModClubFeeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iFee", "i4"];
            case "ChatRoomModGameReqDef":
                // sGameIDs "i2,3" here matches sGameIDs "i2, 3" in ChatRoomRoomInfoNoticeDef
                // except for the space after the comma. After the parts are trimmed, both read as
                // ["i2","3"].
                return ["msgHeadInfo", "t,MsgHeadDef", "sGameIDs", "i2,3"];
            case "ChatRoomModMemberMicReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cOpen", "i1"];
            case "ChatRoomModRecommendRoomReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iRoomID", "i4"];
            case "ChatRoomModRoomAdminLockMicReqDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "iOpen", "i4"];
            case "ChatRoomModRoomAdminRoomBgReqDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "iOpen", "i4"];
            case "ChatRoomModRoomIconReqDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "szRoomIcon", "c256"];
            case "ChatRoomModRoomNameReqDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "szRoomName", "c32"];
            case "ChatRoomModRoomNoticeReqDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "szRoomNotice", "c512"];
            case "ChatRoomModRoomPositionReqDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "iUserID", "i4", "iPosition", "i4"];
            case "ChatRoomMyRankScoreDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "cType", "i1", "llScore", "i8"];
            case "ChatRoomOnlineUserIdDef":
                return ["iUserId", "i4"];
            case "ChatRoomOnlineUserNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iNum", "i4"];
            case "ChatRoomPlayerJoinRoomNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iUserID", "i4"];
            case "ChatRoomPlayerQuitReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iRoomID", "i4", "iTemp", "i4"];
            case "ChatRoomPlayerQuitResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iRoomID", "i4"];
            case "ChatRoomRankItemDef":
                return ["cIndex", "i1", "iUserID", "i4", "llScore", "i8"];
            case "ChatRoomRankNoticeDef":
                return ["MsgHeadDef ", "t, MsgHeadDef", "cType", "i1", "iTime", "i4", "iNum", "i4"];
            case "ChatRoomReceiveGoldNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iSendUserID", "i4", "llGoldNum", "i8"];
            case "ChatRoomRefreshLobbyInfoReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iType", "i4"];
            case "ChatRoomRemoveBlackUserReqDef":
                // The remove-black-user and remove-member requests differ only in their key and in
                // spacing: "i4, 200" here against "i4,200" in the next entry. Once the parts are
                // trimmed, the two arrays describe the same fields in the same order.
                return ["msgHeadInfo", "t,MsgHeadDef", "iUserID", "i4, 200"];
            case "ChatRoomRemoveMemberReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iUserID", "i4,200"];
            case "ChatRoomRemoveSilentUserReqDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "iUserID", "i4"];
            case "ChatRoomReportMsgReqDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "cReportType", "i1", "llMsgID", "i8", "iRoomID", "i4", "iUserID", "i4", "szReason", "c64"];
            case "ChatRoomRoomDailyTaskNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "sDayOfYear", "i2", "iGiftExp", "i4", "iMicExp", "i4", "llCurExp", "i8"];
            case "ChatRoomRoomExpConfigMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iGiftFactor", "i4", "iGiftDayLimit", "i4", "iMicDayLimit", "i4", "iMic10MinExp", "i4", "iUserMicAllRoomLimit", "i4", "iUserSingleRoomLimit", "i4", "iNum", "i4"];
            case "ChatRoomRoomFastUpdateNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iRoomID", "i4", "llDayGiftValue", "i8", "ll7DayGiftValue", "i8", "llClubExp", "i8"];
            case "ChatRoomRoomInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iRoomID", "i4", "iRoomOwnerID", "i4", "szRoomName", "c32", "szIcon", "c256", "cQuality", "i1", "cCountry", "i1", "sGameIDs", "i2, 3", "cOpenAutoDel", "i1", "cOpenMemberMic", "i1", "szNotice", "c512", "szSystemNotice", "c512", "iMemberFee", "i4", "iAdminPower", "i4", "szCustomTitle", "c32", "iBgSkinID", "i4", "iBgSkinExpireTime", "i4"];
            case "ChatRoomRoomMemberNumNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iMemberNum", "i4", "iAdminNum", "i4", "iVCNum", "i4"];
            case "ChatRoomRoomQualityConfigMsgDef":
                // This is a nested reference with an added number. The type part, once trimmed,
                // matches ChatRoomRoomQualityItemDef, whose eight pairs hold one "i8", five "i4"
                // and two "i1" fields and no further reference.
                return ["msgHeadInfo", "t,MsgHeadDef", "stItems", "t, ChatRoomRoomQualityItemDef, 6"];
            case "ChatRoomRoomQualityItemDef":
                return ["iPrice", "i8", "iLv", "i4", "iOnlineNum", "i4", "iMemberNum", "i4", "iAdminNum", "i4", "iVCNum", "i4", "cOpenWelcome", "i1", "cAutoRemove", "i1"];
            case "ChatRoomRoomTaskInfoReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "ChatRoomSendAvatarFrameNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iSendUserID", "i4", "iReceiveUserID", "i4", "iPropID", "i4"];
            case "ChatRoomSendAvatarFrameToPlayerReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iPropID", "i4", "iUserID", "i4"];
            case "ChatRoomSendChatCharactersReqDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "llToMsgID", "i8", "iAtUseID", "i4", "szContent", "c256"];
            case "ChatRoomSendGiftReqDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "iGiftID", "i4", "iReceiveUserID", "i4", "iNum", "i8"];
            case "ChatRoomShareRoomReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "ChatRoomSilentUserReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iUserID", "i4"];
            case "ChatRoomUpgradeQualityReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cToLv", "i1"];
            case "ChatRoomUserCommonInfoDef":
                // This header-less block is referenced in the table only by the stCommonInfo field
                // of ChatRoomUserInfoNoticeDef. Its thirteen pairs contain no "t," format, so
                // expansion ends here. Changing it changes what that notice flattens to.
                return ["szIcon", "c256", "szName", "c32", "cSex", "i1", "cPartner", "i1", "cPartnerFlag", "i1", "cCountry", "i1", "cRankLv", "i1", "iRecommendRoom", "i4", "llGameExp", "i8", "iVipExp", "i4", "iBgBannerID", "i4", "iBgBannerExpire", "i4", "iLobbyAvatarFrameID", "i4"];
            case "ChatRoomUserFansDailyTaskNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "sDayOfYear", "i2", "iMicExp", "i4", "iChatExp", "i4", "iShareExp", "i4", "iGiftExp", "i4", "llCurExp", "i8"];
            case "ChatRoomUserFastUpdateNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iUserID", "i4", "llFansExp", "i8", "iAvatarFrameID", "i4", "iAvatarFrameExpire", "i4"];
            case "ChatRoomUserInfoNoticeDef":
                // This entry holds two nested references. Expanding stCommonInfo adds thirteen
                // pairs and stRoomInfo adds two. Together with the header's eight pairs and
                // iUserID, the fully flattened notice lists 8 + 1 + 13 + 2 = 24 leaf fields.
                return ["msgHeadInfo", "t,MsgHeadDef", "iUserID", "i4", "stCommonInfo", "t,ChatRoomUserCommonInfoDef", "stRoomInfo", "t,ChatRoomUserRoomInfoDef"];
            case "ChatRoomUserRoomInfoDef":
                return ["cPosition", "i1", "cSilent", "i1"];
            case "ChatRoomWelcomeNoticeDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "szName", "c32", "iUserID", "i4"];
            case "ChooseRoomInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "llTableID", "i8", "iChooseRoomID", "i4", "cNeedPwd", "i1", "cRoomOwnerPos", "i1", "iGameModeType", "I2", "usPwd", "I2", "usTemp", "I2", "usCostDiamond", "I2", "cFeeType", "i1", "cAutoReadyTime", "i1", "usTemp1", "I2"];
            case "ChooseRoomMovePosMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "cPosState", "i1"];
            case "ClientPlayerInfoDef":
                // The only uppercase code in this long entry is "I1" for cVipLv.
                // RobotInfoStructDef ends with the same name and format, but the two entries
                // differ in content and order: szNickName is the second field after the header
                // here and the fourth field there. One format list cannot serve both.
                return ["msgHeadInfo", "t,MsgHeadDef", "iUserID", "i4", "szNickName", "c32", "iJQ", "i8", "lExp", "i8", "iLoseNum", "i4", "iWinNum", "i4", "iVipExp", "i4", "cTableNumExtra", "i1", "cSexType", "i1", "szHeadUrl", "c256", "iChatFrame", "i4", "cHeadFrame", "i4", "cVipLv", "I1", "cPlayerState", "i1", "cTemp", "i1", "cRankLevel", "i1", "iTemp", "i4", "iDiamond", "i4", "cRobot", "i1", "cPartnerFlag", "i1", "llPlayVipExp", "i8"];
            case "ClientServerInfoDef":
                // Uppercase and lowercase codes with the same digit sit side by side: "I4" for iIP
                // and iIP2, "i4" for iPort and iPort2. A reader keyed only on the digit would
                // treat all four alike, although the format strings themselves differ.
                return ["iIP", "I4", "iPort", "i4", "iIP2", "I4", "iPort2", "i4"];
            case "ClientStateReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iTimeScale", "i4", "iIsAutoSpin", "i4"];
            case "CommonClientResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iResult", "i2", "iFlag", "i2", "iErrorID", "i4"];
            case "CommonGameStartMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "CommonKeepAliveMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "CommonMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iResult", "i4"];
            case "ContinueResDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "CountDownMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSecond", "i1"];
            case "CrashClientBetInfoDef":
                return ["szUserName", "c32", "cBetIndex", "i1", "iRunRatio", "i4", "iVipLv", "i4", "iUserID", "i4", "llWinGold", "i8", "llBetGold", "i8"];
            case "CrashClientBetInfoSync":
                // The bet-info field is a nested reference with an added number.
                // "t,CrashClientBetInfoDef,9" splits into ["t","CrashClientBetInfoDef","9"].
                // CrashClientBetRecordInfoDef uses the identical string, so both resolve to the
                // same seven-pair block.
                return ["msgHeadInfo", "t,MsgHeadDef", "iPlayerNum", "i4", "llTotalBet", "i8", "stBetInfos", "t,CrashClientBetInfoDef,9"];
            case "CrashClientBetRecordInfoDef":
                return ["cRecordType", "i1", "iPlayerNum", "i4", "iCurRatio", "i4", "llTotalBet", "i8", "stBetInfos", "t,CrashClientBetInfoDef,9"];
            case "CrashClientBetReq":
                return ["msgHeadInfo", "t,MsgHeadDef", "cBetIndex", "i1", "iConfigVersion", "i4", "iRoundID", "i4", "iGearIndex", "i4", "iAutoRunRatio", "i4", "iBetGold", "i8"];
            case "CrashClientBetResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "cBetIndex", "i1", "iFailedReason", "i4", "iRoundID", "i4"];
            case "CrashClientBoomMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iRatio", "i4", "iRoundID", "i4"];
            case "CrashClientGameStartMsgDef":
                // Several fields here carry ",2": cBetIndex and cBetState as "i1,2", and
                // iAutoRunRatio as "i4,2". iGameState, iValue and iRoundID stay plain "i4". Adding
                // or removing the ",2" changes the part count a splitting reader sees for that
                // field from 2 to 1.
                return ["msgHeadInfo", "t,MsgHeadDef", "iGameState", "i4", "iValue", "i4", "iRoundID", "i4", "cBetIndex", "i1,2", "cBetState", "i1,2", "iAutoRunRatio", "i4,2"];
            case "CrashClientHistoryInfoDef":
                // iRatios uses "i4,75", which splits into ["i4","75"]. The 75 stays a string in
                // the returned array, and this method never converts any part to a number.
                return ["msgHeadInfo", "t,MsgHeadDef", "iMyDayRunRatio", "i4", "iDayMaxRatio", "i4", "iCurIndex", "i4", "iRatios", "i4,75"];
            case "CrashClientHistoryReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "CrashClientRatioSyncMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cTipType", "i1", "iRatio", "i4", "iRoundID", "i4", "iRunNum", "i4", "iTimeDuring", "i4"];
            case "CrashClientRunRecordInfoDef":
                return ["cBetIndex", "i1", "iUserID", "i4", "iRunRatio", "i4", "iAutoRunRatio", "i4", "iNRunRatio", "i4", "iNAutoRunRatio", "i4", "iBetGear", "i4", "iNBetGear", "i4"];
            case "CrashClientRunReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cBetIndex", "i1", "iRoundID", "i4", "llBetJQ", "i8"];
            case "CrashClientRunResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cBetIndex", "i1", "cSuccess", "i1", "iRoundID", "i4", "iFailedReason", "i4", "llWinGold", "i8"];
            case "CrashClientTableConfigDef":
                // CrashClientTableConfigDef and CrashRecordConfigInfoDef share iBetGears "i8,60"
                // and iMinAutoRunRatio "i4". The record entry has no header, drops iConfigVersion
                // and iRoundID, and adds iBoomRatio, so the two entries cannot be read with one
                // format list.
                return ["msgHeadInfo", "t,MsgHeadDef", "iConfigVersion", "i4", "iRoundID", "i4", "iBetGears", "i8,60", "iMinAutoRunRatio", "i4"];
            case "CrashRecordConfigInfoDef":
                return ["iBetGears", "i8,60", "iMinAutoRunRatio", "i4", "iBoomRatio", "i4"];
            case "CreatePublicTableReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "szUserToken", "c32", "cVipType", "i1"];
            case "CustomizeChatMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "cChatType", "i1", "cWords", "c160", "iMsgID", "i4"];
            case "DefaultJettonIndexDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iIndex", "i4"];
            case "DominoBigGameEndReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cOption", "i1"];
            case "DominoBigGameEndServerNoticeDef":
                // Within this one entry cJQState is "i1, 4" and cEscape is "i1,4". Spacing is
                // decided string by string, not entry by entry, so every part must be trimmed, not
                // just those of certain keys.
                return ["msgHeadInfo", "t,MsgHeadDef", "cJQState", "i1, 4", "iJQNum", "i4, 4", "iAddExp", "i4, 4", "cCountDown", "i1", "cWinPos", "i1", "iGameTotalWinScore", "i4, 4", "cEscape", "i1,4"];
            case "DominoCancelMatchReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "DominoEscapeGameReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "DominoFastBigGameEndNotice":
                // ucAMatchScore uses "I1, 4", an uppercase code with a spaced added number, which
                // splits into ["I1"," 4"]. The same entry still writes "i1,4,21", "i4,4" and
                // "i1,4" without spaces.
                return ["msgHeadInfo", "t,MsgHeadDef", "cCards", "i1,4,21", "iJQNum", "i4,4", "iAddExp", "i4,4", "iPoint", "i4,4", "cJQState", "i1,4", "iRoomBasePoint", "i4", "cCountDown", "i1", "cWinnerPos", "i1", "ucAMatchScore", "I1, 4", "cEscape", "i1,4"];
            case "DominoGiveCardsServerDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cCards", "i1, 7", "cMainPlayer", "i1", "cMaxMoreCard", "i1"];
            case "DominoLoginAgainMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "cCards", "i1,21", "cRightSendCards", "i1,28", "cLeftSendCards", "i1,28", "cTableState", "i1", "cMode", "i1", "cMainPlayer", "i1", "cRoundPlayer", "i1", "cGameBet", "i1", "cCurJQBet", "i1", "cLastCardNum", "i1", "cMaxMoreCard", "i1", "llTableID", "i8", "pos0Def", "t,DominoLoginAgainPlayer", "pos1Def", "t,DominoLoginAgainPlayer", "pos2Def", "t,DominoLoginAgainPlayer", "pos3Def", "t,DominoLoginAgainPlayer", "iGameTotalWinScore", "i4,4", "iGameId", "i4"];
            case "DominoLoginAgainPlayer":
                // DominoLoginAgainPlayer is a two-pair block. DominoLoginAgainMsgDef references it
                // four times and AllFiveLoginAgainMsgDef references it four more times. Any change
                // to these two pairs changes both login-again layouts at once, eight times over.
                return ["cHandCardNum", "i1", "cPlayerState", "i1"];
            case "DominoNeedCardNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1"];
            case "DominoNeedCardReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "DominoNeedCardResDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "DominoNeedCardRoundNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "cRoundSecond", "i1", "cCardNum", "i1"];
            case "DominoNeedCardServerMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cRoundSecond", "i1", "cCanSend", "i1", "cCards", "i1,14"];
            case "DominoPassCardNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1"];
            case "DominoPassCardReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "DominoPassCardRoundMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cRoundSecond", "i1"];
            case "DominoPrebuildCardMsg":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "DominoPrebuildCardReqDef":
                // The four "i1,7" fields are listed as separate pairs rather than as one field
                // with two added numbers. The entry therefore has five pairs and ten strings, not
                // two.
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos0", "i1,7", "cPos1", "i1,7", "cPos2", "i1,7", "cPos3", "i1,7"];
            case "DominoPrebuildMoreCardMsg":
                return ["msgHeadInfo", "t,MsgHeadDef", "cTableCards", "i1,14"];
            case "DominoPrebuildMoreCardReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cCards", "i1, 14"];
            case "DominoSendCardFilterServerMsg":
                return ["msgHeadInfo", "t,MsgHeadDef", "cLegalCards", "i1, 21", "cLeftCard", "i1", "cRightCard", "i1"];
            case "DominoSendCardReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cCard", "i1", "cDirection", "i1"];
            case "DominoSendCardRoundNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "cRoundSecond", "i1"];
            case "DominoSendCardsNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "cCard", "i1", "cDirection", "i1"];
            case "DominoSmallGameContinueReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1"];
            case "DominoSmallGameEndServerMsgDef":
                // Here the cards are four separate "i1, 21" fields, while
                // AllFiveSmallGameEndServerMsgDef packs its cards into one "i1,4,21" field. The
                // two end messages differ in pair count and field names for their cards and cannot
                // share a format list.
                return ["msgHeadInfo", "t,MsgHeadDef", "cWinPos", "i1", "cAddPoint", "i1", "cCards1", "i1, 21", "cCards2", "i1, 21", "cCards3", "i1, 21", "cCards4", "i1, 21", "iGameTotalWinScore", "i4, 4", "iGameId", "i4", "cLast", "i1", "cGameOverReason", "i1"];
            case "DragonBaseInfoNotice":
                // This base-info notice adds the nested SlotBaseInfoBase, iEpicWinGrade and
                // iFirstSpeClearCount to the fields it shares with DragonGameInfoNotice, which has
                // iGameType instead. The shared fields keep the same order relative to each other
                // in both entries.
                return ["msgHeadInfo", "t,MsgHeadDef", "base", "t, SlotBaseInfoBase", "iResult", "i4,25", "iPosFlags", "i4,25", "iRoundNum", "i4", "iRoundMultiples", "i4", "iSpeClearType", "i4", "iClearCount", "i4", "iNextLevelCount", "i4", "iActiveSpeClearType", "i4", "iGameOver", "i4", "iSpinWin", "i8", "iRoundWin", "i8", "llRemoveWin", "i8,6", "iEpicWinGrade", "i4", "iFirstSpeClearCount", "i4"];
            case "DragonGameInfoNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "iResult", "i4,25", "iPosFlags", "i4,25", "iRoundNum", "i4", "iGameType", "i4", "iRoundMultiples", "i4", "iSpeClearType", "i4", "iClearCount", "i4", "iNextLevelCount", "i4", "iActiveSpeClearType", "i4", "iGameOver", "i4", "iSpinWin", "i8", "iRoundWin", "i8", "llRemoveWin", "i8,6"];
            case "DragonRecordConfigInfo":
                return ["iBigWinGrade", "i4,3", "iEpicWinGrade", "i4", "iFirstSpeClearCount", "i4", "iBetJQ", "i8"];
            case "DropItemDef":
                return ["usPropId", "I2", "usPropNum", "I2", "cShow", "i1", "cGroup", "i1"];
            case "DropPropNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cNum", "i1"];
            case "DuoFuDuoCaiBaseInfoNotice":
                // Four consecutive "i8,60" fields follow the bonus fields.
                // DuoFuDuoCaiRecordConfigInfo lists the same four names with a plain "i8", so
                // these fields differ in format between the two entries despite identical names.
                return ["msgHeadInfo", "t,MsgHeadDef", "base", "t, SlotBaseInfoBase", "iBonusStatusGrade", "i4,3", "iItemActivatBet", "i4,5", "iBonusActivatBet", "i4,4", "iObtainBonusType", "i4", "iBonusAccumNum", "i4", "iBonusGrandValue", "i8", "iBonusMiniInitValue", "i8,60", "iBonusMinorInitValue", "i8,60", "iBonusMajorInitValue", "i8,60", "iBonusGrandInitValue", "i8,60", "iEpicWinGrade", "i4"];
            case "DuoFuDuoCaiGameInfoNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "iResult", "i4,20", "iPosFlags", "i4,20", "iGameType", "i4", "iFreeTotalRound", "i4", "iFreeTotalWin", "i8", "iFreeTimes", "i4", "lAllWin", "i8", "iObtainBonusType", "i4", "iBonusAccumNum", "i4", "iBonusGrandValue", "i8"];
            case "DuoFuDuoCaiRecordConfigInfo":
                return ["iBigWinGrade", "i4,3", "iEpicWinGrade", "i4", "iBonusStatusGrade", "i4,3", "iItemActivatBet", "i4,5", "iBonusActivatBet", "i4,4", "iBetJQ", "i8", "iBonusMiniInitValue", "i8", "iBonusMinorInitValue", "i8", "iBonusMajorInitValue", "i8", "iBonusGrandInitValue", "i8"];
            case "EgyptQueenBaseInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "baseInfo", "t, SlotBaseInfoBase", "iMonsterCounts", "i4, 4", "iItemRate", "i4, 13", "iEpicWinGrade", "i4"];
            case "EgyptQueenGameInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iResult", "i4, 15", "iPosFlags", "i4, 15", "iMonsterCounts", "i4, 4", "iGameType", "i4", "iLineNum", "i4", "iIsFive", "i4", "iFreeTotalWin", "i8", "lAllWin", "i8", "llKillWin", "i8, 4"];
            case "EgyptQueenGameInfoRecordMsgDef":
                // This record entry uses "i1, 15" and "i1, 4" where EgyptQueenGameInfoNoticeDef
                // uses "i4, 15" and "i4, 4" for the same names. It also opens with bGameType "i1"
                // in place of a header. Same-named fields do not share a format across entries.
                return ["bGameType", "i1", "iResult", "i1, 15", "iPosFlags", "i1, 15", "iMonsterCounts", "i1, 4", "iLineNum", "i4", "iFreeTotalWin", "i8", "lAllWin", "i8", "llKillWin", "i8, 4"];
            case "EgyptQueenRecordConfigInfoDef":
                return ["iBigWinGrade", "i4,3", "iEpicWinGrade", "i4", "iBetJQ", "i8", "iItemRate", "i4,13"];
            case "EmojiNoticeDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "cIndex", "i1", "sEmojiID", "i2", "sEmojiType", "i2"];
            case "EmptyMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "FaceChatConfReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "FaceChatConfResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iFaceChatNum", "i4"];
            case "FaceChatInfoDef":
                return ["iFaceChatID", "I2", "iPropID", "I2", "iPropNum", "I2", "iCostJQType", "i1", "cTemp", "i1", "iPrice", "I2", "usTemp", "I2"];
            case "FootballBaseInfoNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "base", "t, SlotBaseInfoBase", "iResult", "i4,42", "iPosFlags", "i4,42", "iRoundNum", "i4", "iFreeTimes", "i4", "iScatterRatio", "i4,9", "iItemRatio", "i4,10,8", "iSpinWin", "i8", "iRoundWin", "i8", "iFreeTotalWin", "i8", "iEpicWinGrade", "i4"];
            case "FootballGameInfoNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "iResult", "i4,42", "iPosFlags", "i4,42", "iRoundNum", "i4", "iGameType", "i4", "iSpeID", "i4", "iSpeNum", "i4", "iSpeRandomSeed", "i4", "iFreeTimes", "i4", "iFreeTotalRound", "i4", "iSpinWin", "i8", "iRoundWin", "i8", "iFreeTotalWin", "i8"];
            case "FootballRecordConfigInfo":
                return ["iBigWinGrade", "i4,3", "iEpicWinGrade", "i4", "iScatterRatio", "i4,9", "iBetJQ", "i8"];
            case "GameChatInfoDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "cChatType", "i1", "cIndex", "i1", "iMsgID", "i4"];
            case "GameEndReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cOption", "i1"];
            case "GameInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "usGamePoint", "I2", "usTemp", "I2"];
            case "GoalBaseInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "base", "t,SlotBaseInfoBase", "iRoundID", "i4", "iGameState", "i4", "iGoalScore", "i4", "iEpicWinGrade", "i4", "iBetIndex", "i4", "iDifficultLevel", "i4", "iAreaID", "i4", "iEasyRewardMultiples", "i4,5", "iNormalRewardMultiples", "i4,5", "iHardRewardMultiples", "i4,5"];
            case "GoalClientAutoBetReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iGearIndex", "i4", "iBetGold", "i8", "iDifficultyLevel", "i4", "iTargetScore", "i4", "iPosIndexes", "i4,5"];
            case "GoalClientAutoBetResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "iFailedReason", "i4", "iRoundID", "i4", "iGoalScore", "i4", "iTargetScore", "i4", "iPosIndexes", "i4,5", "iRatio", "i4", "iDifficultyLevel", "i4", "llWin", "i8"];
            case "GoalClientBetReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iGearIndex", "i4", "iBetGold", "i8", "iDifficultyLevel", "i4", "iPosIndex", "i4"];
            case "GoalClientBetResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "iFailedReason", "i4", "iRoundID", "i4", "iDifficultyLevel", "i4"];
            case "GoalClientCashOutReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iRoundID", "i4"];
            case "GoalClientCashOutResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "iFailedReason", "i4", "iRoundID", "i4", "iGoalScore", "i4", "llWin", "i8"];
            case "GoalClientShootingReq":
                return ["msgHeadInfo", "t,MsgHeadDef", "iRoundID", "i4", "iShootingIndex", "i4", "iPosIndex", "i4"];
            case "GoalClientShootingRes":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "iFailedReason", "i4", "iShootingIndex", "i4", "iPosIndex", "i4", "iRatio", "i4", "iRoundID", "i4", "iDifficultyLevel", "i4", "llCurWin", "i8"];
            case "GoalRecordConfigInfoDef":
                return ["iBigWinGrade", "i4,3", "iEpicWinGrade", "i4", "iRewardMultiples", "i4,5", "iBetJQ", "i8"];
            case "GoalRecordMsgDef":
                return ["iRoundID", "i4", "iGoalScore", "i4", "iDifficultyLevel", "i4", "iShootPos", "i4,5"];
            case "HadesBaseInfoNoticeDef":
                // szResult and szPosItems use "i4, 30", not a c format, so the sz prefix of a name
                // says nothing about the format. ZeusBaseInfoNoticeDef repeats this entry field
                // for field, and the two game-info notices that follow each key match in the same
                // way.
                return ["msgHeadInfo", "t,MsgHeadDef", "baseInfo", "t, SlotBaseInfoBase", "szResult", "i4, 30", "szPosItems", "i4, 30", "iRoundNum", "i4", "lRoundWin", "i8", "iRoundMultiple", "i4", "lSpinWin", "i8", "iSpinMultiple", "i4", "iFreeGameMultiple", "i4", "iPrizeNoteCount", "i4", "iEpicWinGrade", "i4"];
            case "HadesGameInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iGameType", "i4", "iFreeTotalRound", "i4", "iFreeTimes", "i4", "lFreeTotalWin", "i8", "iAddExp", "i4", "szResult", "i4, 30", "szPosItems", "i4, 30", "iRoundNum", "i4", "lRoundWin", "i8", "iRoundMultiple", "i4", "lSpinWin", "i8", "iSpinMultiple", "i4", "iFreeGameMultiple", "i4", "lScatterWin", "i8"];
            case "HadesGameItemInfoDef":
                // HadesGameItemInfoDef and ZeusGameItemInfoDef both return the header plus "i4,
                // 10, 3". That string splits into ["i4"," 10"," 3"], with every added part
                // starting with a space.
                return ["msgHeadInfo", "t,MsgHeadDef", "iItemInfos", "i4, 10, 3"];
            case "HadesPrizeNote":
                // HadesPrizeNote and ZeusPrizeNote are identical three-pair blocks with no header,
                // ending in one "i8" field.
                return ["iItemId", "i4", "iCount", "i4", "lPrizeNum", "i8"];
            case "HammerBaseInfoNoticeDef":
                // cStoneCount and cStoneType use "I1,60", and cHammerTypeGear uses "I1,2".
                // HammerRecordConfigInfoDef reuses the names cStoneType and cStoneCount with a
                // plain "I1", so the same names again differ in added numbers between entries.
                return ["msgHeadInfo", "t,MsgHeadDef", "base", "t,SlotBaseInfoBase", "iRoundID", "i4", "cStoneCount", "I1,60", "cStoneType", "I1,60", "cHammerTypeGear", "I1,2", "iEpicWinGrade", "i4", "iBetIndex", "i4"];
            case "HammerClientBetReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cStoneType", "I1", "cRage", "I1", "iGearIndex", "i4", "iBetGold", "i8"];
            case "HammerClientBetResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "iFailedReason", "i4", "iRoundID", "i4", "iGearIndex", "i4", "cStoneCount", "I1", "cBreakStoneCount", "I1", "llCurWin", "i8"];
            case "HammerClientCashOutResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "iFailedReason", "i4", "iRoundID", "i4", "llWin", "i8"];
            case "HammerRecordConfigInfoDef":
                return ["iBigWinGrade", "i4,3", "iEpicWinGrade", "i4", "cHammerTypeGear", "I1,2", "cStoneType", "I1", "cStoneCount", "I1", "iBetJQ", "i8", "iBetIndex", "i4"];
            case "HiloBaseInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "base", "t,SlotBaseInfoBase", "iRoundID", "i4", "iGameState", "i4", "iDiffLevel", "i4", "iSkipCount", "i4", "iRoundCount", "i4", "iCard", "i4", "iUpRatio", "i4", "iDownRatio", "i4", "iCurTimes", "i4", "iUpTimes", "i4", "iDownTimes", "i4", "iTotalRoundCount", "i4, 2", "iTotalSkipCount", "i4, 2", "iMaxRange", "i4, 2", "iOpenRecord", "i4, 21", "iOpenRatio", "i4, 21", "iEpicWinGrade", "i4", "iBetIndex", "i4"];
            case "HiloClientCashOutReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iRoundID", "i4"];
            case "HiloClientCashOutResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "iFailedReason", "i4", "iRoundID", "i4", "llWin", "i8"];
            case "HiloOpenGridReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iRoundID", "i4", "iCardRoundID", "i4", "iDiffLevel", "i4", "iSel", "i4", "iGearIndex", "i4", "iBetGold", "i8"];
            case "HiloOpenGridResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "iFailedReason", "i4", "iCardRoundID", "i4", "iCard", "i4", "iUpTimes", "i4", "iDownTimes", "i4", "iUpRatio", "i4", "iDownRatio", "i4", "iCurTimes", "i4", "iDiffLevel", "i4", "iRoundID", "i4", "iSkipCount", "i4", "iResType", "i4", "llCurWin", "i8"];
            case "HiloRecordConfigInfoDef":
                return ["iBigWinGrade", "i4,3", "iEpicWinGrade", "i4", "iBetJQ", "i8", "iTotalRoundCount", "i4, 2", "iTotalSkipCount", "i4, 2"];
            case "HiloRecordMsgDef":
                // Three fields here use "i4,21" and iUpRecord uses "i4, 21". After trimming, all
                // four read as ["i4","21"].
                return ["iRoundID", "i4", "iDiffLevel", "i4", "iOpenRecord", "i4,21", "iTimesRecord", "i4,21", "iUpRecord", "i4, 21", "iDownRecord", "i4,21"];
            case "HoldOnNoticeResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cHoldOn", "i1", "cSecond", "i1"];
            case "HoldOnReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iTemp", "i4"];
            case "InteractiveEmoticonsNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "usPropID", "I2", "cSendPos", "I1", "cAcceptPos", "I1", "cUseType", "I1", "cRet", "I1", "cCostType", "I1"];
            case "InteractiveEmoticonsReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "usPropID", "I2", "cSendPos", "I1", "cAcceptPos", "I1", "cCostType", "I1", "cUseType", "I1", "usTemp", "I2"];
            case "InviteActivityNeedReportNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "JoinChooseRoomInfoResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iIP", "I4", "iPort", "i4", "iGameMode", "i4"];
            case "JoinChooseRoomPwdReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iUserID", "i4", "iChooseRoomID", "i4", "szUserToken", "c32", "cVipType", "i1", "usPwd", "I2"];
            case "JoinChooseRoomReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iUserID", "i4", "iChooseRoomID", "i4", "szUserToken", "c32", "cVipType", "i1"];
            case "JoinChooseRoomResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cRet", "i1"];
            case "JoinClubAndTakeMicReqDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "cIndex", "i1"];
            case "JoinPCPublicTableReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "szUserToken", "c32", "sPublicTableID", "i2", "cVipType", "i1", "cIsSpectator", "i1"];
            case "JoinPublicTableReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "szUserToken", "c32", "sPublicTableID", "i2", "cVipType", "i1"];
            case "JoinPublicTableResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cRet", "i1"];
            case "LeaveAgoraNotice":
                return ["stMsgHeadInfo", "t,MsgHeadDef"];
            case "LeaveMicNoticeDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "iUserID", "i4", "cIndex", "i1"];
            case "LeaveMicReqDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef"];
            case "LegendPKBaseInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "base", "t,SlotBaseInfoBase", "iRoundID", "i4", "iGameState", "i4", "iGoalScore", "i4", "iEpicWinGrade", "i4", "iBetIndex", "i4", "iDifficultLevel", "i4", "iAreaID", "i4", "iEasyRewardMultiples", "i4,5", "iNormalRewardMultiples", "i4,5", "iHardRewardMultiples", "i4,5", "cShooter", "i1", "cShooterSuit", "i1", "cGoalKeeperSuit", "i1"];
            case "LegendPKClientAutoBetReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iGearIndex", "i4", "iBetGold", "i8", "iDifficultyLevel", "i4", "iTargetScore", "i4", "iPosIndexes", "i4,5", "cShooter", "i1", "cShooterSuit", "i1", "cGoalKeeperSuit", "i1"];
            case "LegendPKClientAutoBetResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "iFailedReason", "i4", "iRoundID", "i4", "iGoalScore", "i4", "iTargetScore", "i4", "iPosIndexes", "i4,5", "iRatio", "i4", "iDifficultyLevel", "i4", "llWin", "i8"];
            case "LegendPKClientBetReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iGearIndex", "i4", "iBetGold", "i8", "iDifficultyLevel", "i4", "iPosIndex", "i4", "cShooter", "i1", "cShooterSuit", "i1", "cGoalKeeperSuit", "i1"];
            case "LegendPKClientBetResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "iFailedReason", "i4", "iRoundID", "i4", "iDifficultyLevel", "i4"];
            case "LegendPKClientCashOutReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iRoundID", "i4"];
            case "LegendPKClientCashOutResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "iFailedReason", "i4", "iRoundID", "i4", "iGoalScore", "i4", "llWin", "i8"];
            case "LegendPKClientShootingReq":
                return ["msgHeadInfo", "t,MsgHeadDef", "iRoundID", "i4", "iShootingIndex", "i4", "iPosIndex", "i4"];
            case "LegendPKClientShootingRes":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "iFailedReason", "i4", "iShootingIndex", "i4", "iPosIndex", "i4", "iRatio", "i4", "iRoundID", "i4", "iDifficultyLevel", "i4", "llCurWin", "i8"];
            case "LegendPKRecordConfigInfoDef":
                return ["iBigWinGrade", "i4,3", "iEpicWinGrade", "i4", "iRewardMultiples", "i4,5", "iBetJQ", "i8", "cShooter", "i1", "cShooterSuit", "i1", "cGoalKeeperSuit", "i1"];
            case "LegendPKRecordMsgDef":
                return ["iRoundID", "i4", "iGoalScore", "i4", "iDifficultyLevel", "i4", "iShootPos", "i4,5"];
            case "LimboBaseInfoNoticeDef":
                // iRecordInfo uses "c300" even though its name starts with i, and
                // LimboRecordConfigInfoDef gives the same name the same "c300". The format, not
                // the prefix, decides how the field is described.
                return ["msgHeadInfo", "t,MsgHeadDef", "base", "t,SlotBaseInfoBase", "iRoundID", "i4", "iGameState", "i4", "iEpicWinGrade", "i4", "iBetIndex", "i4", "iRecordInfo", "c300", "iLeftDecideTimes", "i4", "llCurWin", "i8"];
            case "LimboClientCashOutReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iRoundID", "i4"];
            case "LimboClientCashOutResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "iFailedReason", "i4", "iRoundID", "i4", "llWin", "i8"];
            case "LimboClientOpenCardReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iRoundID", "i4", "iGearIndex", "i4", "llBetGold", "i8", "iBetProbability", "i4", "cBetColor", "i1", "cBetType", "i1"];
            case "LimboClientOpenCardResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "iFailedReason", "i4", "iRoundID", "i4", "iLeftDecideTimes", "i4", "cIsWin", "i1", "cResultColor", "i1", "iResultColorMulti", "i4", "iBetProbability", "i4", "llCurWin", "i8"];
            case "LimboRecordConfigInfoDef":
                return ["iBigWinGrade", "i4,3", "iEpicWinGrade", "i4", "llBetJQ", "i8", "iRecordInfo", "c300"];
            case "LockMicNoticeDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "cIndex", "i1"];
            case "LockMicReqDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "cIndex", "i1"];
            case "LoginAgainTableResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "cMode", "i4", "cTableState", "i1", "cPos0Color", "i1", "iTemp", "i4", "llTableID", "i8"];
            case "LoginResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cNeedSitDown", "i1", "iJQ", "i8"];
            case "MicExpandNoticeDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "iNowNum", "i4"];
            case "MicNoticeDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "iNum", "i4"];
            case "MineGoldBaseInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "base", "t,SlotBaseInfoBase", "iRoundID", "i4", "iGameState", "i4", "iBoomCount", "i4", "iLeftGoldCount", "i4", "iGridInfo", "i4,25", "iEpicWinGrade", "i4", "iBetIndex", "i4"];
            case "MineGoldBoomRecordMsgDef":
                return ["iRoundID", "i4", "iBoomCount", "i4", "iOpenGridCount", "i4", "iGridInfo", "i4,25", "iOpenGridIndex", "i4,25"];
            case "MineGoldClientAutoBetReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iGearIndex", "i4", "iBetGold", "i8", "iBoomCount", "i4", "iGridInfo", "i4,25"];
            case "MineGoldClientAutoBetResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "iFailedReason", "i4", "iRoundID", "i4", "iBoomGridID", "i4", "iGoldNum", "i4", "iGridInfo", "i4,25", "llWin", "i8"];
            case "MineGoldClientBetReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iGearIndex", "i4", "iBetGold", "i8", "iBoomCount", "i4"];
            case "MineGoldClientBetResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "iFailedReason", "i4", "iRoundID", "i4", "iBoomCount", "i4", "iGoldCount", "i4"];
            case "MineGoldClientCashOutReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iRoundID", "i4"];
            case "MineGoldClientCashOutResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "iFailedReason", "i4", "iRoundID", "i4", "iGridInfo", "i4,25", "llWin", "i8"];
            case "MineGoldClientOpenGridReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iRoundID", "i4", "iGridID", "i4"];
            case "MineGoldClientOpenGridResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1", "iFailedReason", "i4", "iGridID", "i4", "iLeftGold", "i4", "iRatio", "i4", "llCurWin", "i8"];
            case "MineGoldRecordConfigInfoDef":
                return ["iBigWinGrade", "i4,3", "iEpicWinGrade", "i4", "iBetJQ", "i8"];
            case "ModFansTitleReqDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "szFansTitle", "c32"];
            case "MoveOnReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iTemp", "i4"];
            case "MsgHeadDef":
                // MsgHeadDef is the block every "t,MsgHeadDef" resolves to: eight pairs, no header
                // of its own and no nested reference, so expanding any message header ends here.
                // It mixes "I1", "I2", "i1", "i2" and "i4". Its iUserID shares a name with body
                // fields such as the one in AuthenReqDef, so flattening nested names into a single
                // set produces that name twice.
                return ["cVersion", "I1", "cMsgFromType", "i1", "cFlag", "i1", "cFlag2", "i1", "iMsgType", "I2", "iSocketIndex", "i2", "iUserID", "i4", "iClientVersion", "i4"];
            case "MummyBaseInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "baseInfo", "t,SlotBaseInfoBase", "iResult", "i4,40", "iPosFlags", "i4,40", "iRoundNum", "i4", "iFreeTimes", "i4", "iRoundAddMultiples", "i4", "iAddMultiples", "i4", "iHaveSpeClear", "i4", "iClearScatterCount", "i4", "iCoinRatios", "i4,3", "iFreeGetCounts", "i4,4", "iSpinWin", "i8", "iRoundWin", "i8", "iFreeTotalWin", "i8", "llRemoveWin", "i8,10", "iEpicWinGrade", "i4", "iSpeClearCount", "i4", "iSpeClearTimes", "i4", "iShowWin", "i8"];
            case "MummyInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iResult", "i4,40", "iPosFlags", "i4,40", "iRoundNum", "i4", "iGameType", "i4", "iFreeTimes", "i4", "iFreeTotalRound", "i4", "iRoundAddMultiples", "i4", "iAddMultiples", "i4", "iHaveSpeClear", "i4", "iClearScatterCount", "i4", "iSpinWin", "i8", "iRoundWin", "i8", "iFreeTotalWin", "i8", "llRemoveWin", "i8,10", "iSpeClearCount", "i4", "llSpeClearWin", "i8"];
            case "MummyRecordConfigInfoDef":
                return ["iBigWinGrade", "i4,3", "iEpicWinGrade", "i4", "iCoinRatios", "i4,3", "iFreeGetCounts", "i4,4", "iBetJQ", "i8", "iSpeClearTimes", "i4"];
            case "NetworkTestReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "usDelay", "I2", "usNetType", "I1", "ucFps", "I1"];
            case "NetworkTestResDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "NewSlotGameStartReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iGameType", "i4", "iUnitBet", "i4", "llBetJQ", "i8"];
            case "OmahaGameEndNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "cShowDownNum", "i1", "cWinnerMsgNum", "i1", "sCanShowCardPos", "i2"];
            case "OmahaMyCardMsg":
                return ["msgHeadInfo", "t,MsgHeadDef", "cCard", "i1,4", "cRet", "i1", "cTemp", "i1", "sTemp", "i2"];
            case "OmahaSendHandCardNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "cCard", "i1,4"];
            case "OmahaShowCard":
                return ["cPos", "i1", "cCardRetName", "i1", "cCard", "i1,4"];
            case "OmahaShowCardNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "cNum", "i1", "cTemp", "i1", "usTemp", "I2"];
            case "OmahaShowDown":
                return ["cPos", "i1", "cCard", "i1,4", "cCardRetName", "i1", "cCardRet", "i1,5"];
            case "OmahaShowWinnerCardNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "cCard", "i1,4"];
            case "PeriodTaskActivityCompleteAwardDef":
                return ["iRewardPropId", "i4", "llRewardPropNum", "i8"];
            case "PeriodTaskActivityCompleteNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iTaskType", "i4", "iAwardNum", "i4"];
            case "PeriodTaskActivityProgressNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "llProgress", "i8", "iTaskType", "i4"];
            case "PeriodTaskGetNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iTaskType", "i4", "llProgress", "i8", "llTarget", "i8", "iStartTimestamp", "i4", "iEndTimestamp", "i4", "iRewardPropId", "i4", "llRewardPropNum", "i8"];
            case "PeriodTaskOverNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iTaskType", "i4"];
            case "PhonecardActivityNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cState", "i1", "iDurationSecond", "i4", "iStartTime", "i4", "iEndTime", "i4"];
            case "PhonecardTaskAwardServerMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iAwardNum", "i4"];
            case "PhonecardTaskCompleteServerMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "PhonecardTaskProgressServerMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "usCurProgress", "I2"];
            case "PhonecardTaskStartServerMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iTaskType", "i4", "iTaskAwardNum", "i4", "iTaskTaskParams", "i4", "cNewTask", "i1", "cTemp", "i1", "usTargetNum", "I2"];
            case "PlayVipDataNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "llExp", "i8"];
            case "PlayerDisconnectStateNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "cState", "i1"];
            case "PlayerLeaveTableNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iUserID", "i4", "cTableNumExtra", "i1", "cReason", "i1"];
            case "PlayerReadyNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cTableNumExtra", "i1"];
            case "PokerKingBaseInfoNotice":
                // This entry mixes a nested reference, "t,PokerKingOtherBetInfoDef", with an
                // uppercase code carrying two added numbers, "I2,5,7". The nested case holds a
                // single "I2,60,7" pair, so expanding otherBetInfo replaces one pair with one
                // pair.
                return ["msgHeadInfo", "t,MsgHeadDef", "clast100Result", "i1,100", "otherBetInfo", "t,PokerKingOtherBetInfoDef", "usMyBetInfo", "I2,5,7"];
            case "PokerKingBetReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iBetIndex", "i1", "cBetArea", "i1", "llBetJQ", "i8"];
            case "PokerKingBetResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cBetArea", "i1", "cBetIndex", "i1", "cSuccess", "i1"];
            case "PokerKingHandPokerMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cP0Cards", "i1,2", "cP1Cards", "i1,2", "iBetCardTypeRatio", "i4,7"];
            case "PokerKingMultiBetReqDef":
                // The multi-bet request and response both use "I2,5,7" for usBetDetail, the same
                // format that usMyBetInfo has in PokerKingBaseInfoNotice.
                return ["msgHeadInfo", "t,MsgHeadDef", "usBetDetail", "I2,5,7", "cMinBetIndex", "i1", "llBetJQ", "i8"];
            case "PokerKingMultiBetResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "usBetDetail", "I2,5,7", "cSuccess", "i1"];
            case "PokerKingOtherBetInfoDef":
                return ["sBetTimes", "I2,60,7"];
            case "PokerKingOtherBetNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "otherBetNotice", "t,PokerKingOtherBetInfoDef"];
            case "PokerKingPoolCardMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPoolCards", "i1,5", "cWinCards", "i1,5", "cWinnerCardType", "i1"];
            case "PokerKingRecordInfoDef":
                // This header-less record repeats formats from the live messages: "i1,2" for
                // cP0Cards and cP1Cards as in PokerKingHandPokerMsgDef, "i1,5" for cPoolCards and
                // cWinCards as in PokerKingPoolCardMsgDef, and "i8,60" for iBetScopes as in
                // PokerKingRoundConfigNoticeDef. Names are plain strings, so cLast100Result here
                // and clast100Result in PokerKingBaseInfoNotice do not compare equal.
                return ["cP0Cards", "i1,2", "cP1Cards", "i1,2", "iBetAreaRatio", "i4,7", "cPoolCards", "i1,5", "cWinCards", "i1,5", "cWinnerCardType", "i1", "iBetScopes", "i8,60", "iSectionDuration", "i4,4", "cMinBetIndex", "i1", "cBetIndex", "i1", "cLast100Result", "i1,100", "llWinNum", "i8", "iSelfBetTimes", "i4", "iOtherBetRefreshTimes", "i4"];
            case "PokerKingRecordOtherBetInfoDef":
                return ["otherBetInfo", "t,PokerKingOtherBetInfoDef", "usRefreshTime", "I2"];
            case "PokerKingRecordSelfBetInfoDef":
                return ["usBetTime", "I2", "cBetIndex", "i1", "cBetArea", "i1"];
            case "PokerKingRoundConfigNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iBetScopes", "i8,60", "iMinBetIndex", "i1", "iBetIndex", "i1"];
            case "PokerKingRoundGameEndNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "llWinNum", "i8"];
            case "PokerKingStateSyncNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cState", "i1", "iWaitMilliSeconds", "i4"];
            case "PublicTableInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "sPublicTableID", "i2"];
            case "PublicTableListInfoDef":
                return ["sPublicTableID", "i2", "cCurPlayerNum", "i1", "cTemp", "i1"];
            case "PullPCPublicTableListReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "PullPCPublicTableListResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "sStartPublicId", "i2", "sEndPublicId", "i2", "iMaxPlayerNum", "i4", "iNum", "i4"];
            case "PullPublicTableListReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "PullPublicTableListResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iNum", "i4", "iMaxPlayerNum", "i4"];
            case "RadiusUserPropInfoResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iUserID", "i4", "iPropInfoNum", "i4"];
            case "RankActivityNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cState", "i1", "iDurationSecond", "i4", "iStartTime", "i4", "iEndTime", "i4", "iBet", "i4"];
            case "RecordConfigInfoDef":
                return ["iBigWinGrade", "i4,3", "iEpicWinGrade", "i4", "iBetJQ", "i8"];
            case "RobotInfoServerMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iRobotNum", "i4"];
            case "RobotInfoStructDef":
                return ["cPos", "i1", "cPartnerFlag", "i1", "iUserID", "i4", "szNickName", "c32", "llJQ", "i8", "llExp", "i8", "iLoseNum", "i4", "iWinNum", "i4", "iVipExp", "i4", "cTableNumExtra", "i1", "cSexType", "i1", "szHeadUrl", "c256", "iChatFrame", "i4", "iHeadFrame", "i4", "cVipLv", "I1"];
            case "RoomOwnerKickPlayerDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cKickPos", "i1"];
            case "RoomOwnerStartGameDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "SendEmojiReqDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "sEmojiID", "i2", "sEmojiType", "i2"];
            case "SetFishRecordMsg":
                return ["iHitBuff", "i4", "iFreeTimes", "i4", "iFishManRatio", "i4", "iFishManCounts", "i4"];
            case "SetFishReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iBuffCount", "i4"];
            case "Seth2BaseInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "baseInfo", "t,SlotBaseInfoBase", "iResult", "i4,30", "iPosFlags", "i4,30", "iRoundNum", "i4", "llRoundWin", "i8", "llSpinWin", "i8", "iFreeGameMultiple", "i4", "iEpicWinGrade", "i4", "llRemoveWin", "i8,10", "iQueenAdd", "i4", "iRandomSeed", "i4", "cSuperFree", "i1", "cSpecialActId", "i1", "cBetLockRound", "i1", "iChangeIconId", "i4", "iSethBet", "i4,30", "iQueenBet", "i4,30"];
            case "Seth2GameInfoRecordMsg":
                return ["msgHeadInfo", "t,MsgHeadDef", "iGameType", "i4", "iFreeTotalRound", "i4", "iFreeTimes", "i4", "llFreeTotalWin", "i8", "iResult", "i4,30", "iPosFlags", "i4,30", "iRoundNum", "i4", "iRoundWin", "i8", "llSpinWin", "i8", "iFreeGameMultiple", "i4", "llScatterWin", "i8", "llRemoveWin", "i8,10", "iQueenAdd", "i4", "iRandomSeed", "i4", "cSuperFree", "i1", "cSpecialActId", "i1", "cBetLockRound", "i1", "iChangeIconId", "i4", "iSethBet", "i4,30", "iQueenBet", "i4,30", "cSethMultipleUp", "i1", "cQueenMultipleUp", "i1"];
            case "Seth2InfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iGameType", "i4", "iFreeTotalRound", "i4", "iFreeTimes", "i4", "llFreeTotalWin", "i8", "iResult", "i4,30", "iPosFlags", "i4,30", "iRoundNum", "i4", "iRoundWin", "i8", "llSpinWin", "i8", "iFreeGameMultiple", "i4", "llScatterWin", "i8", "llRemoveWin", "i8,10", "iQueenAdd", "i4", "iRandomSeed", "i4", "cSuperFree", "i1", "cSpecialActId", "i1", "cBetLockRound", "i1", "iChangeIconId", "i4", "iSethBet", "i4,30", "iQueenBet", "i4,30", "cSethMultipleUp", "i1", "cQueenMultipleUp", "i1"];
            case "Seth2RecordConfigInfoDef":
                return ["iBigWinGrade", "i4,3", "iEpicWinGrade", "i4", "iBetJQ", "i8"];
            case "ShowCancelMatchNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "SitDownReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "SitDownResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cResult", "i1", "cTableNumExtra", "i1", "cMode", "i4", "lTableID", "i8"];
            case "SlotBaseInfoBase":
                // SlotBaseInfoBase is the block behind every "t,SlotBaseInfoBase" and "t,
                // SlotBaseInfoBase" reference: thirteen pairs, no header and no nested reference.
                // Its added numbers are written "i4, 3", "i4, 5", "i4, 60" and "i8, 60", so every
                // added part begins with a space after splitting.
                return ["iBigWinGrade", "i4, 3", "iGameType", "i4", "iUnitBet", "i8", "iBetNum", "i4", "iLineNum", "i4", "iFreeTotalRound", "i4", "iFreeTotalWin", "i8", "iFreeTimes", "i4", "iAutoSpinTimes", "i4, 5", "iBetPerReel", "i4, 60", "iBetScopes", "i8, 60", "iMaxBetIndex", "i4", "iMinBetIndex", "i4"];
            case "SlotBaseInfoBaseCafe":
                // SlotBaseInfoBaseCafe is SlotBaseInfoBase with iBetPerReel removed. iBetScopes
                // and the two index fields each move up one pair, so this block is twelve pairs,
                // or 24 strings, against thirteen pairs, or 26 strings.
                return ["iBigWinGrade", "i4, 3", "iGameType", "i4", "iUnitBet", "i8", "iBetNum", "i4", "iLineNum", "i4", "iFreeTotalRound", "i4", "iFreeTotalWin", "i8", "iFreeTimes", "i4", "iAutoSpinTimes", "i4, 5", "iBetScopes", "i8, 60", "iMaxBetIndex", "i4", "iMinBetIndex", "i4"];
            case "SlotClientRankInfoDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iLuckyDayRankNum", "i4", "iLuckyWeekRankNum", "i4", "iWinDayRankNum", "i4", "iWinWeekRankNum", "i4", "llDayWinJQ", "i8", "llWeekWinJQ", "i8", "llForceJQ", "i8"];
            case "SlotGameInfoRecordMsgDef":
                // This header-less record opens with bGameType "i1". It mixes "i1,30" for iResult
                // and iPosItems with "i4,30" for iNPosItems, so same-shaped fields in one entry
                // can still differ in code.
                return ["bGameType", "i1", "iFreeTotalRound", "i4", "iFreeTimes", "i4", "iRoundNum", "i4", "iRoundMultiple", "i4", "iSpinMultiple", "i4", "iFreeGameMultiple", "i4", "iResult", "i1,30", "iPosItems", "i1,30", "iScatterWin", "i8", "iFreeTotalWin", "i8", "iRoundWin", "i8", "iSpinWin", "i8", "iNPosItems", "i4,30"];
            case "SlotGameStartReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iGameType", "i4", "iUnitBet", "i4", "llBetJQ", "i8"];
            case "SlotPreGameInfoNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "iGameType", "i4", "iMulti", "i4"];
            case "SlotRankScoreInfoDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "llRankScore", "i8", "llDayWinJQ", "i8", "llWeekWinJQ", "i8", "cSendRankScore", "i1", "llNowExp", "i8"];
            case "SpectatorSitDownReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cIsSpectator", "i1", "cPos", "i1"];
            case "SpectatorSitDownResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cResult", "i1", "cPos", "i1"];
            case "SugarCrushBaseInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "baseInfo", "t,SlotBaseInfoBase", "iResult", "i4,30", "iPosFlags", "i4,30", "iRoundMutiple", "i4", "iRoundNum", "i4", "iFreeTimes", "i4", "iSpinWin", "i8", "iRoundWin", "i8", "iFreeTotalWin", "i8", "llRemoveWin", "i8,3", "iEpicWinGrade", "i4"];
            case "SugarCrushGameInfoRecordMsg":
                return ["msgHeadInfo", "t,MsgHeadDef", "iResult", "i4,30", "iPosFlags", "i4,30", "iRoundMutiple", "i4", "iRoundNum", "i4", "iGameType", "i4", "iFreeTimes", "i4", "iFreeTotalRound", "i4", "iSpinWin", "i8", "iRoundWin", "i8", "iFreeTotalWin", "i8", "llRemoveWin", "i8,3"];
            case "SugarCrushGameItemInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iItemInfos", "i4,7,12"];
            case "SugarCrushInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iResult", "i4,30", "iPosFlags", "i4,30", "iRoundMutiple", "i4", "iRoundNum", "i4", "iGameType", "i4", "iFreeTimes", "i4", "iFreeTotalRound", "i4", "iSpinWin", "i8", "iRoundWin", "i8", "iFreeTotalWin", "i8", "llRemoveWin", "i8,3"];
            case "SugarGameInfoRecordMsg":
                // This record has no header and uses "i1,40" for iResult, iPosFlags and iPosRatio.
                // CandyRushInfoNoticeDef uses "i4,40" for the same three names.
                return ["bGameType", "i1", "iResult", "i1,40", "iPosFlags", "i1,40", "iPosRatio", "i1,40", "iRoundNum", "i4", "iFreeTimes", "i4", "iFreeTotalRound", "i4", "iSpinWin", "i8", "iRoundWin", "i8", "iFreeTotalWin", "i8", "llRemoveWin", "i8,8"];
            case "SynAccountNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "llAddJQ", "i8", "iVipLv", "i4", "iVipExp", "i4"];
            case "SynAccountReqDef":
                // cOrderNum uses "c52". The digits after c are whatever the table writes, not only
                // the 32, 64 or 256 seen most often, so a reader has to parse them from each
                // format string.
                return ["msgHeadInfo", "t,MsgHeadDef", "cOrderNum", "c52"];
            case "SynAccountResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cResult", "i1"];
            case "SyncPlayVipReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "SyncPlayVipResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cSuccess", "i1"];
            case "SyncPlayerDataResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cResult", "i1", "llSyncType", "i8"];
            case "TakeMicNotice":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "iUserID", "i4", "cIndex", "i1"];
            case "TakeMicReq":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "cIndex", "i1"];
            case "TexasActGetAwardNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cHitIndex", "i1", "cHitType", "i1", "iAwardItemID", "i4", "iAwardItemNum", "i4"];
            case "TexasActItemDef":
                return ["cType1", "i1", "cType2", "i1", "cIndex", "i1", "iAwardItemID", "i4", "iAwardItemNum", "i4"];
            case "TexasActStateNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iDurationSecond", "i4", "cState", "i1", "cNum", "i1"];
            case "TexasBlindNotice":
                // cBigBlindPos is "i1,9" and llBigBlindChip is "i8,9", while the small-blind
                // fields cSmallBlindPos and llSmallBlindChip are plain. Two fields named as a pair
                // can still differ in shape within one entry.
                return ["msgHeadInfo", "t,MsgHeadDef", "cSmallBlindPos", "i1", "cBigBlindPos", "i1,9", "llSmallBlindChip", "i8", "llBigBlindChip", "i8,9"];
            case "TexasBonusDealerNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "cRet", "i1", "iJQ", "i4", "llCurDealJQ", "i8"];
            case "TexasBonusDealerReq":
                return ["msgHeadInfo", "t,MsgHeadDef", "llJQ", "i8"];
            case "TexasChangeTableNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "cRet", "i1"];
            case "TexasChangeTableReq":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "TexasChipsModeReq":
                return ["msgHeadInfo", "t,MsgHeadDef", "cMakeUpMode", "i1", "cTemp", "i1", "sTemp", "i2"];
            case "TexasDeskNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "llPoolJQ", "i8", "llDealerJQ", "i8", "cCurPos", "i1", "cBigBlindPos", "i1", "cSmallBlindPos", "i1", "cButtonPos", "i1", "cDeskCard", "i1,5", "cPlayerNum", "i1"];
            case "TexasEscapeNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "cRet", "i1"];
            case "TexasEscapeReq":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "TexasGameEndExpRankServerMsg":
                return ["msgHeadInfo", "t,MsgHeadDef", "llAddRankScore", "i8", "llAddExp", "i8", "cSaveToRedis", "i1"];
            case "TexasGameEndNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "cShowDownNum", "i1", "cWinnerMsgNum", "i1", "sCanShowCardPos", "i2"];
            case "TexasGetChipsNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "cRet", "i1", "llChipsNum", "i8", "llJQ", "i8"];
            case "TexasHitJPMsg":
                return ["msgHeadInfo", "t,MsgHeadDef", "iUserId", "i4", "llCurJQ", "i8", "llHitJPJQ", "i8", "szUserName", "c32"];
            case "TexasIHitJPMsg":
                return ["msgHeadInfo", "t,MsgHeadDef", "llHitJPJQ", "i8", "cCard", "i1,5", "cType", "i1"];
            case "TexasJPMsg":
                return ["msgHeadInfo", "t,MsgHeadDef", "llCurJQ", "i8"];
            case "TexasMyCardMsg":
                return ["msgHeadInfo", "t,MsgHeadDef", "cCard", "i1,2", "cRet", "i1", "cTemp", "i1", "sTemp", "i2"];
            case "TexasPlayNextGameNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "cRet", "i1"];
            case "TexasPlayNextGameReq":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "TexasPlayerChoiceServerMsg":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "ucWaitTime", "i1", "ucTotalWaitTime", "i1", "cTemp", "i1", "iChoices", "i4", "llCurRoundChips", "i8", "llMyBetChips", "i8", "llMaxBetChips", "i8"];
            case "TexasPlayerInfo":
                return ["cPos", "i1", "cPlayGame", "i1", "cCurRoundState", "i1", "llCurBetChips", "i8", "llChips", "i8"];
            case "TexasPlayerMakeChoiceNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "cChoice", "i1", "llChips", "i8"];
            case "TexasPlayerMakeChoiceReq":
                return ["msgHeadInfo", "t,MsgHeadDef", "cChoice", "i1", "cTimeUp", "i1", "llChips", "i8"];
            case "TexasPoolWinnerMsg":
                // This header-less block has four fields that all end in ",9": two as "i1,9" and
                // two as "i8,9".
                return ["cPos", "i1,9", "cRelatedPos", "i1,9", "llWinChips", "i8,9", "llWinChipsOrigin", "i8,9"];
            case "TexasSendFlopCardNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "cCard", "i1,3"];
            case "TexasSendHandCardNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "cCard", "i1,2"];
            case "TexasSendRiverCardNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "cCard", "i1"];
            case "TexasSendTurnCardNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "cCard", "i1"];
            case "TexasShowBoardCardNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "cCard", "i1,5"];
            case "TexasShowCard":
                // TexasShowCard matches OmahaShowCard field for field except cCard, which is
                // "i1,2" here and "i1,4" there. TexasShowDown and OmahaShowDown differ in the same
                // single field and otherwise agree, including cCardRet "i1,5".
                return ["cPos", "i1", "cCardRetName", "i1", "cCard", "i1,2"];
            case "TexasShowCardNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "cNum", "i1", "cTemp", "i1", "usTemp", "I2"];
            case "TexasShowDown":
                return ["cPos", "i1", "cCard", "i1,2", "cCardRetName", "i1", "cCardRet", "i1,5"];
            case "TexasShowWinnerCarReq":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "TexasShowWinnerCardNotice":
                return ["msgHeadInfo", "t,MsgHeadDef", "cPos", "i1", "cCard", "i1,2"];
            case "UndoStateMsgDef":
                // Every field after the header uses an uppercase "I1", and the last one,
                // cCostDiamondNum, adds ",128". Splitting it gives ["I1","128"].
                return ["msgHeadInfo", "t,MsgHeadDef", "cRet", "I1", "cRemainingTimes", "I1", "cSecond", "I1", "cCostDiamondNum", "I1,128"];
            case "UnlockMicNoticeDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "cIndex", "i1"];
            case "UnlockMicReqDef":
                return ["stMsgHeadInfo", "t,MsgHeadDef", "cIndex", "i1"];
            case "UserCommonTaskUpdateMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "usBigTaskType", "I2", "usSmallTaskType", "I2", "usTaskId", "I2", "llCurProgress", "i8"];
            case "UserPropInfoDef":
                return ["iPropID", "i4", "iPropNum", "i4"];
            case "UserTaskGetAwardReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "usTaskType", "I2", "usTaskId", "I2"];
            case "UserTaskGetAwardResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "usTaskId", "I2", "usTaskType", "I2"];
            case "UserTaskUpdateMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "usTaskType", "I2", "usTaskId", "I2", "llUpdateProgress", "i8"];
            case "WelfareInfoServerMsgDef":
                // This welfare entry mixes uppercase "I2" for usStartTime and usEndTime with "i4"
                // for iDurationSecond and two "i4,8" fields, iPropId and iPropNum.
                return ["msgHeadInfo", "t,MsgHeadDef", "cState", "i1", "iDurationSecond", "i4", "usStartTime", "I2", "usEndTime", "I2", "iPropId", "i4,8", "iPropNum", "i4,8"];
            case "WelfareProgressServerMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iCurProgress", "i4", "iPrice", "i4"];
            case "WelfareProgressUpdateServerMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iCurProgress", "i4", "iPrice", "i4"];
            case "WelfareReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "WelfareResDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cRet", "i1", "iPropID", "i4", "iPropNum", "i4"];
            case "WelfareStartServerMsgDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "cCountDown", "i1"];
            case "WorldWildCupBaseInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "baseInfo", "t,SlotBaseInfoBase", "iResult", "i4,45", "iPosFlags", "i4,45", "iRoundNum", "i4", "iFreeTimes", "i4", "iSepEventType", "i4", "iBallPos", "i4,60", "iBallMutiple", "i4", "iMyScore", "i4", "iOtherScore", "i4", "iSpinWin", "i8", "iRoundWin", "i8", "iFreeTotalWin", "i8", "llRemoveWin", "i8,25", "iEpicWinGrade", "i4", "iBetIndex", "i4"];
            case "WorldWildCupGameInfoRecordMsg":
                // This record lists the same fields as WorldWildCupInfoNoticeDef, in the same
                // order, but without the header. Both give iBallPos a plain "i4", while
                // WorldWildCupBaseInfoNoticeDef uses "i4,60" for that name.
                return ["iResult", "i4,45", "iPosFlags", "i4,45", "iRoundNum", "i4", "iGameType", "i4", "iFreeTimes", "i4", "iFreeTotalRound", "i4", "iLastSepEventType", "i4", "iSepEventType", "i4", "iBallPos", "i4", "iBallMutiple", "i4", "iMyScore", "i4", "iOtherScore", "i4", "iKickCount", "i4", "iSpinWin", "i8", "iRoundWin", "i8", "iFreeTotalWin", "i8", "llRemoveWin", "i8,25"];
            case "WorldWildCupGameItemInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iItemInfos", "i4,7,12"];
            case "WorldWildCupInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iResult", "i4,45", "iPosFlags", "i4,45", "iRoundNum", "i4", "iGameType", "i4", "iFreeTimes", "i4", "iFreeTotalRound", "i4", "iLastSepEventType", "i4", "iSepEventType", "i4", "iBallPos", "i4", "iBallMutiple", "i4", "iMyScore", "i4", "iOtherScore", "i4", "iKickCount", "i4", "iSpinWin", "i8", "iRoundWin", "i8", "iFreeTotalWin", "i8", "llRemoveWin", "i8,25"];
            case "WorldWildCupResetScoreReqDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "WorldWildCupResetScoreResDef":
                return ["msgHeadInfo", "t,MsgHeadDef"];
            case "ZeusBaseInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "baseInfo", "t, SlotBaseInfoBase", "szResult", "i4, 30", "szPosItems", "i4, 30", "iRoundNum", "i4", "lRoundWin", "i8", "iRoundMultiple", "i4", "lSpinWin", "i8", "iSpinMultiple", "i4", "iFreeGameMultiple", "i4", "iPrizeNoteCount", "i4", "iEpicWinGrade", "i4"];
            case "ZeusGameInfoNoticeDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iGameType", "i4", "iFreeTotalRound", "i4", "iFreeTimes", "i4", "lFreeTotalWin", "i8", "iAddExp", "i4", "szResult", "i4, 30", "szPosItems", "i4, 30", "iRoundNum", "i4", "lRoundWin", "i8", "iRoundMultiple", "i4", "lSpinWin", "i8", "iSpinMultiple", "i4", "iFreeGameMultiple", "i4", "lScatterWin", "i8"];
            case "ZeusGameItemInfoDef":
                return ["msgHeadInfo", "t,MsgHeadDef", "iItemInfos", "i4, 10, 3"];
            case "ZeusPrizeNote":
                return ["iItemId", "i4", "iCount", "i4", "lPrizeNum", "i8"];
            default:
                // Any luaClass not matched above, null included, ends here and gets null instead
                // of an exception. Callers have to test for null before indexing. A nested type
                // name passed without trimming, such as " SlotBaseInfoBase", also lands here.
                return null;
        }
    }
}

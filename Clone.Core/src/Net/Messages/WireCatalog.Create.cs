/*
 * Resolves a type name given as a string into a newly built message object. Create switches on the
 * exact text of its argument and, for each recognized key, constructs the class whose name is that
 * same text and returns it as a WireStruct. Matching is ordinal and case-sensitive, with no
 * trimming or normalizing, so only a character-for-character hit selects a case. Anything else,
 * null included, lands in the default branch and yields null. Nothing is cached or shared: every
 * successful call allocates its own object through the parameterless constructor, and this method
 * sets none of its fields.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    /// <summary>struct 注册表 —— key 是 struct 的 Lua class 名（形如
    /// "DominoGiveCardsServerDef"），返回该 struct 的 C# 空实例；未知名字返回 null。</summary>
    public static partial class WireCatalog
    {
        /// <summary>
        /// The result depends only on the argument: the method reads and writes no static field, so
        /// two calls with the same key give two distinct objects, and concurrent calls share
        /// nothing through this method. Because the declared return type is WireStruct, a caller
        /// that needs the members of the concrete class must cast, as in
        /// (DominoGiveCardsServerDef)Create("DominoGiveCardsServerDef"). Every type constructed
        /// below must convert implicitly to WireStruct, or its case would not compile.
        /// </summary>
        public static WireStruct Create(string luaClass)
        {
            // A switch on a string compares with ordinal equality, the same as string ==, so
            // letter case matters and culture plays no part. Create("TexasJPMsg") reaches its
            // case, but Create("texasjpmsg"), or "TexasJPMsg " with a trailing space, matches
            // nothing and returns null. A null argument does not throw: with no case null label it
            // goes straight to default. C# rejects two identical case labels at compile time, so a
            // key can never be registered twice here.
            switch (luaClass)
            {
                // Keys run in ordinal order, where every uppercase letter sorts before every
                // lowercase one. That is why AMatchGameEndDef, whose second character M is 77,
                // precedes AdServerMsg, whose d is 100. The order has no effect on which case is
                // taken, since only exact equality decides. Placing a new key at its ordinal spot
                // keeps near-duplicates next to each other, where they are easy to spot.
                case "AMatchGameEndDef": return new AMatchGameEndDef();
                case "AMatchPreInfoReqDef": return new AMatchPreInfoReqDef();
                // Keys do not share one suffix: this one ends in Req with no Def, the one above
                // ends in Def, and the next ends in Msg. A caller must pass each name exactly as
                // listed. Building a key by appending a fixed suffix would turn AMatchSignUpReq
                // into AMatchSignUpReqDef, which has no case and returns null.
                case "AMatchSignUpReq": return new AMatchSignUpReq();
                case "AMatchStateMsg": return new AMatchStateMsg();
                // Trace: Create("AdServerMsg") equals this label and no other, so control enters
                // this section and returns a new AdServerMsg. Every section ends in return, so
                // none runs on into the next label, which C# would refuse to compile in any case.
                case "AdServerMsg": return new AdServerMsg();
                case "AllFiveFirstRoundSendCardDef": return new AllFiveFirstRoundSendCardDef();
                // AllFiveLoginAgainMsgDef here and DominoLoginAgainMsgDef further down end in the
                // same words. The leading family word is part of the key, so
                // Create("LoginAgainMsgDef") with no prefix returns null instead of either class.
                case "AllFiveLoginAgainMsgDef": return new AllFiveLoginAgainMsgDef();
                case "AllFiveSendCardFilterServerMsgDef": return new AllFiveSendCardFilterServerMsgDef();
                case "AllFiveSmallGameEndServerMsgDef": return new AllFiveSmallGameEndServerMsgDef();
                case "AllFiveWinCardScoreNoticeDef": return new AllFiveWinCardScoreNoticeDef();
                case "AppleBaseInfoNoticeDef": return new AppleBaseInfoNoticeDef();
                // The AppleClient keys come as Req and Res pairs sharing one stem, such as
                // AppleClientBetReqDef and AppleClientBetResDef. Each half is a separate key
                // mapped to its own class, so asking for one never yields the other.
                case "AppleClientAutoBetReqDef": return new AppleClientAutoBetReqDef();
                case "AppleClientAutoBetResDef": return new AppleClientAutoBetResDef();
                case "AppleClientBetReqDef": return new AppleClientBetReqDef();
                case "AppleClientBetResDef": return new AppleClientBetResDef();
                case "AppleClientCashOutReqDef": return new AppleClientCashOutReqDef();
                case "AppleClientCashOutResDef": return new AppleClientCashOutResDef();
                case "AppleClientOpenGridReqDef": return new AppleClientOpenGridReqDef();
                case "AppleClientOpenGridResDef": return new AppleClientOpenGridResDef();
                case "AppleRecordConfigInfoDef": return new AppleRecordConfigInfoDef();
                case "AppleRecordMsgDef": return new AppleRecordMsgDef();
                // In every case shown, the key text and the constructed class name match character
                // for character, so the string a caller passes is the C# type name itself. Keeping
                // that one-to-one pairing when adding an entry lets anyone check a line just by
                // comparing its two names.
                case "AuthenReqDef": return new AuthenReqDef();
                case "AuthenResDef": return new AuthenResDef();
                // BGameExitMsgDef and the other BGame keys sort ahead of BaseMsgDef because their
                // second character, G (71), is below a (97). This is the same ordinal rule that
                // orders the A block above.
                case "BGameExitMsgDef": return new BGameExitMsgDef();
                case "BGameMaxBetWithLevelNoticeDef": return new BGameMaxBetWithLevelNoticeDef();
                case "BGamePlayInfoNotice": return new BGamePlayInfoNotice();
                // Keys without a family prefix, such as BaseMsgDef here and CommonMsgDef,
                // EmptyMsgDef and MsgHeadDef further down, get no special handling. Each is an
                // ordinary label that returns a new object of its own class, like any other entry.
                case "BaseMsgDef": return new BaseMsgDef();
                case "BigBassBonusResDef": return new BigBassBonusResDef();
                case "BigBassGameInfoRecordMsgDef": return new BigBassGameInfoRecordMsgDef();
                // BigBassRecordConfigInfo and the plain RecordConfigInfoDef further down are
                // separate keys. A name is never matched by prefix or by a shared ending, so
                // Create("RecordConfigInfoDef") returns only a RecordConfigInfoDef and never one
                // of the prefixed variants.
                case "BigBassRecordConfigInfo": return new BigBassRecordConfigInfo();
                case "BigBassSlotBaseInfoNoticeDef": return new BigBassSlotBaseInfoNoticeDef();
                case "BigBassSlotGameInfoNoticeDef": return new BigBassSlotGameInfoNoticeDef();
                case "BigGameEndPlayerInfoNotice": return new BigGameEndPlayerInfoNotice();
                case "BillionaireBaseInfoNoticeDef": return new BillionaireBaseInfoNoticeDef();
                case "BillionaireBoxInfoDef": return new BillionaireBoxInfoDef();
                case "BillionaireDiamondCollectInfoDef": return new BillionaireDiamondCollectInfoDef();
                case "BillionaireGameInfoRecordMsg": return new BillionaireGameInfoRecordMsg();
                case "BillionaireInfoNoticeDef": return new BillionaireInfoNoticeDef();
                case "BillionaireRecordConfigInfoDef": return new BillionaireRecordConfigInfoDef();
                // CancelMatchReqDef here and DominoCancelMatchReqDef further down differ only by
                // the Domino prefix. Each key resolves to its own class, so moving a caller from
                // one name to the other changes the concrete type it gets back.
                case "CancelMatchReqDef": return new CancelMatchReqDef();
                case "CancelReadyNoticeDef": return new CancelReadyNoticeDef();
                case "CancelReadyReqDef": return new CancelReadyReqDef();
                // The endings BaseInfoNoticeDef, GameItemInfoNoticeDef and InfoNoticeDef recur
                // under CandyRush, SugarCrush and WorldWildCup, and only the leading word tells
                // them apart. Create("SugarCrushInfoNoticeDef") builds a SugarCrushInfoNoticeDef
                // and never a CandyRushInfoNoticeDef.
                case "CandyRushBaseInfoNoticeDef": return new CandyRushBaseInfoNoticeDef();
                case "CandyRushGameItemInfoNoticeDef": return new CandyRushGameItemInfoNoticeDef();
                case "CandyRushInfoNoticeDef": return new CandyRushInfoNoticeDef();
                case "CenterCreateChooseRoomReqDef": return new CenterCreateChooseRoomReqDef();
                case "CenterServerResDef": return new CenterServerResDef();
                case "ChangePlayerModeNoticeDef": return new ChangePlayerModeNoticeDef();
                case "ChangePlayerModeReqDef": return new ChangePlayerModeReqDef();
                case "ChangeTableResDef": return new ChangeTableResDef();
                // The ChatRoom keys form the longest run in the table. Names such as
                // ChatRoomGiftNoticeDef, ChatRoomChatGiftNoticeDef, ChatRoomGetGiftNoticeDef and
                // ChatRoomAllRoomGiftNoticeDef differ only in the middle. Each is matched as a
                // whole, so a key that is off by one inner word returns null rather than a nearby
                // class.
                case "ChatRoomAddBlackListReqDef": return new ChatRoomAddBlackListReqDef();
                case "ChatRoomAgoraTokenMsgDef": return new ChatRoomAgoraTokenMsgDef();
                case "ChatRoomAlertMsgDef": return new ChatRoomAlertMsgDef();
                case "ChatRoomAllRoomGiftNoticeDef": return new ChatRoomAllRoomGiftNoticeDef();
                case "ChatRoomAuthenReqDef": return new ChatRoomAuthenReqDef();
                case "ChatRoomAuthenResDef": return new ChatRoomAuthenResDef();
                case "ChatRoomAvatarFrameItemDef": return new ChatRoomAvatarFrameItemDef();
                case "ChatRoomBannerBgSkinItemDef": return new ChatRoomBannerBgSkinItemDef();
                case "ChatRoomBeInvitedNoticeDef": return new ChatRoomBeInvitedNoticeDef();
                case "ChatRoomBeInvitedResDef": return new ChatRoomBeInvitedResDef();
                case "ChatRoomBgInfoItemDef": return new ChatRoomBgInfoItemDef();
                case "ChatRoomBigWinNoticeDef": return new ChatRoomBigWinNoticeDef();
                case "ChatRoomBuyBannerBgSkinReqDef": return new ChatRoomBuyBannerBgSkinReqDef();
                case "ChatRoomBuyBgSkinReqDef": return new ChatRoomBuyBgSkinReqDef();
                case "ChatRoomChatAvatarFrameNoticeDef": return new ChatRoomChatAvatarFrameNoticeDef();
                case "ChatRoomChatCharactersNoticeDef": return new ChatRoomChatCharactersNoticeDef();
                case "ChatRoomChatConfNoticeDef": return new ChatRoomChatConfNoticeDef();
                case "ChatRoomChatGameNoticeDef": return new ChatRoomChatGameNoticeDef();
                case "ChatRoomChatGameReqDef": return new ChatRoomChatGameReqDef();
                case "ChatRoomChatGiftNoticeDef": return new ChatRoomChatGiftNoticeDef();
                case "ChatRoomExpToLvDef": return new ChatRoomExpToLvDef();
                case "ChatRoomFansExpConfigMsgDef": return new ChatRoomFansExpConfigMsgDef();
                case "ChatRoomFansTaskInfoReqDef": return new ChatRoomFansTaskInfoReqDef();
                case "ChatRoomGainRebateAwardReqDef": return new ChatRoomGainRebateAwardReqDef();
                case "ChatRoomGamePriceItemDef": return new ChatRoomGamePriceItemDef();
                case "ChatRoomGetAgoraTokenReqDef": return new ChatRoomGetAgoraTokenReqDef();
                case "ChatRoomGetAvatarFrameShopReqDef": return new ChatRoomGetAvatarFrameShopReqDef();
                case "ChatRoomGetAvatarFrameShopResDef": return new ChatRoomGetAvatarFrameShopResDef();
                case "ChatRoomGetBannerBgSkinReqDef": return new ChatRoomGetBannerBgSkinReqDef();
                case "ChatRoomGetBannerBgSkinResDef": return new ChatRoomGetBannerBgSkinResDef();
                case "ChatRoomGetGiftConfigReqDef": return new ChatRoomGetGiftConfigReqDef();
                case "ChatRoomGetGiftConfigResDef": return new ChatRoomGetGiftConfigResDef();
                case "ChatRoomGetGiftNoticeDef": return new ChatRoomGetGiftNoticeDef();
                case "ChatRoomGetRebateInfoReqDef": return new ChatRoomGetRebateInfoReqDef();
                case "ChatRoomGetRebateInfoResDef": return new ChatRoomGetRebateInfoResDef();
                case "ChatRoomGetRoomBgInfoReqDef": return new ChatRoomGetRoomBgInfoReqDef();
                case "ChatRoomGetRoomBgInfoResDef": return new ChatRoomGetRoomBgInfoResDef();
                case "ChatRoomGiftItemDef": return new ChatRoomGiftItemDef();
                case "ChatRoomGiftNoticeDef": return new ChatRoomGiftNoticeDef();
                case "ChatRoomGiveGoldReqDef": return new ChatRoomGiveGoldReqDef();
                case "ChatRoomGoldMsgDef": return new ChatRoomGoldMsgDef();
                case "ChatRoomInviteGuestReqDef": return new ChatRoomInviteGuestReqDef();
                case "ChatRoomJoinClubReqDef": return new ChatRoomJoinClubReqDef();
                case "ChatRoomJoinSuccessNoticeDef": return new ChatRoomJoinSuccessNoticeDef();
                case "ChatRoomKickMicReqDef": return new ChatRoomKickMicReqDef();
                case "ChatRoomKickOutMsgDef": return new ChatRoomKickOutMsgDef();
                case "ChatRoomKickUserReqDef": return new ChatRoomKickUserReqDef();
                case "ChatRoomLeaveRoomNoticeDef": return new ChatRoomLeaveRoomNoticeDef();
                case "ChatRoomMgrOpResDef": return new ChatRoomMgrOpResDef();
                case "ChatRoomModAutoDelReqDef": return new ChatRoomModAutoDelReqDef();
                case "ChatRoomModBannerBgSkinReqDef": return new ChatRoomModBannerBgSkinReqDef();
                case "ChatRoomModBgSkinReqDef": return new ChatRoomModBgSkinReqDef();
                // ChatRoomModClubFeeDef ends in Def alone, while the other ChatRoomMod keys around
                // it end in ReqDef. Create("ChatRoomModClubFeeReqDef") therefore matches no label
                // and returns null.
                case "ChatRoomModClubFeeDef": return new ChatRoomModClubFeeDef();
                case "ChatRoomModGameReqDef": return new ChatRoomModGameReqDef();
                case "ChatRoomModMemberMicReqDef": return new ChatRoomModMemberMicReqDef();
                case "ChatRoomModRecommendRoomReqDef": return new ChatRoomModRecommendRoomReqDef();
                case "ChatRoomModRoomAdminLockMicReqDef": return new ChatRoomModRoomAdminLockMicReqDef();
                case "ChatRoomModRoomAdminRoomBgReqDef": return new ChatRoomModRoomAdminRoomBgReqDef();
                case "ChatRoomModRoomIconReqDef": return new ChatRoomModRoomIconReqDef();
                case "ChatRoomModRoomNameReqDef": return new ChatRoomModRoomNameReqDef();
                case "ChatRoomModRoomNoticeReqDef": return new ChatRoomModRoomNoticeReqDef();
                case "ChatRoomModRoomPositionReqDef": return new ChatRoomModRoomPositionReqDef();
                case "ChatRoomMyRankScoreDef": return new ChatRoomMyRankScoreDef();
                case "ChatRoomOnlineUserIdDef": return new ChatRoomOnlineUserIdDef();
                case "ChatRoomOnlineUserNoticeDef": return new ChatRoomOnlineUserNoticeDef();
                case "ChatRoomPlayerJoinRoomNoticeDef": return new ChatRoomPlayerJoinRoomNoticeDef();
                case "ChatRoomPlayerQuitReqDef": return new ChatRoomPlayerQuitReqDef();
                case "ChatRoomPlayerQuitResDef": return new ChatRoomPlayerQuitResDef();
                case "ChatRoomRankItemDef": return new ChatRoomRankItemDef();
                case "ChatRoomRankNoticeDef": return new ChatRoomRankNoticeDef();
                case "ChatRoomReceiveGoldNoticeDef": return new ChatRoomReceiveGoldNoticeDef();
                case "ChatRoomRefreshLobbyInfoReqDef": return new ChatRoomRefreshLobbyInfoReqDef();
                case "ChatRoomRemoveBlackUserReqDef": return new ChatRoomRemoveBlackUserReqDef();
                case "ChatRoomRemoveMemberReqDef": return new ChatRoomRemoveMemberReqDef();
                case "ChatRoomRemoveSilentUserReqDef": return new ChatRoomRemoveSilentUserReqDef();
                case "ChatRoomReportMsgReqDef": return new ChatRoomReportMsgReqDef();
                case "ChatRoomRoomDailyTaskNoticeDef": return new ChatRoomRoomDailyTaskNoticeDef();
                case "ChatRoomRoomExpConfigMsgDef": return new ChatRoomRoomExpConfigMsgDef();
                case "ChatRoomRoomFastUpdateNoticeDef": return new ChatRoomRoomFastUpdateNoticeDef();
                // The doubled Room is part of this key, as in the other ChatRoomRoom names.
                // Create("ChatRoomInfoNoticeDef") with a single Room has no label and returns
                // null.
                case "ChatRoomRoomInfoNoticeDef": return new ChatRoomRoomInfoNoticeDef();
                case "ChatRoomRoomMemberNumNoticeDef": return new ChatRoomRoomMemberNumNoticeDef();
                case "ChatRoomRoomQualityConfigMsgDef": return new ChatRoomRoomQualityConfigMsgDef();
                case "ChatRoomRoomQualityItemDef": return new ChatRoomRoomQualityItemDef();
                case "ChatRoomRoomTaskInfoReqDef": return new ChatRoomRoomTaskInfoReqDef();
                case "ChatRoomSendAvatarFrameNoticeDef": return new ChatRoomSendAvatarFrameNoticeDef();
                case "ChatRoomSendAvatarFrameToPlayerReqDef": return new ChatRoomSendAvatarFrameToPlayerReqDef();
                case "ChatRoomSendChatCharactersReqDef": return new ChatRoomSendChatCharactersReqDef();
                case "ChatRoomSendGiftReqDef": return new ChatRoomSendGiftReqDef();
                case "ChatRoomShareRoomReqDef": return new ChatRoomShareRoomReqDef();
                case "ChatRoomSilentUserReqDef": return new ChatRoomSilentUserReqDef();
                case "ChatRoomUpgradeQualityReqDef": return new ChatRoomUpgradeQualityReqDef();
                case "ChatRoomUserCommonInfoDef": return new ChatRoomUserCommonInfoDef();
                case "ChatRoomUserFansDailyTaskNoticeDef": return new ChatRoomUserFansDailyTaskNoticeDef();
                case "ChatRoomUserFastUpdateNoticeDef": return new ChatRoomUserFastUpdateNoticeDef();
                case "ChatRoomUserInfoNoticeDef": return new ChatRoomUserInfoNoticeDef();
                case "ChatRoomUserRoomInfoDef": return new ChatRoomUserRoomInfoDef();
                case "ChatRoomWelcomeNoticeDef": return new ChatRoomWelcomeNoticeDef();
                case "ChooseRoomInfoNoticeDef": return new ChooseRoomInfoNoticeDef();
                case "ChooseRoomMovePosMsgDef": return new ChooseRoomMovePosMsgDef();
                // The object returned for ClientPlayerInfoDef, as for every key, comes straight
                // from new with no arguments and no property assignments. Any field a caller
                // relies on either has to be set after Create returns or holds whatever that
                // class's constructor leaves there.
                case "ClientPlayerInfoDef": return new ClientPlayerInfoDef();
                case "ClientServerInfoDef": return new ClientServerInfoDef();
                case "ClientStateReqDef": return new ClientStateReqDef();
                case "CommonClientResDef": return new CommonClientResDef();
                case "CommonGameStartMsgDef": return new CommonGameStartMsgDef();
                case "CommonKeepAliveMsgDef": return new CommonKeepAliveMsgDef();
                case "CommonMsgDef": return new CommonMsgDef();
                case "ContinueResDef": return new ContinueResDef();
                case "CountDownMsgDef": return new CountDownMsgDef();
                // CrashClientBetInfoDef and CrashClientBetInfoSync share a stem and differ only in
                // the ending. CrashClientBetReq has no Def while CrashClientBetResDef has one, so
                // Create("CrashClientBetReqDef") returns null because only CrashClientBetReq is
                // listed.
                case "CrashClientBetInfoDef": return new CrashClientBetInfoDef();
                case "CrashClientBetInfoSync": return new CrashClientBetInfoSync();
                case "CrashClientBetRecordInfoDef": return new CrashClientBetRecordInfoDef();
                case "CrashClientBetReq": return new CrashClientBetReq();
                case "CrashClientBetResDef": return new CrashClientBetResDef();
                case "CrashClientBoomMsgDef": return new CrashClientBoomMsgDef();
                case "CrashClientGameStartMsgDef": return new CrashClientGameStartMsgDef();
                case "CrashClientHistoryInfoDef": return new CrashClientHistoryInfoDef();
                case "CrashClientHistoryReqDef": return new CrashClientHistoryReqDef();
                case "CrashClientRatioSyncMsgDef": return new CrashClientRatioSyncMsgDef();
                case "CrashClientRunRecordInfoDef": return new CrashClientRunRecordInfoDef();
                case "CrashClientRunReqDef": return new CrashClientRunReqDef();
                case "CrashClientRunResDef": return new CrashClientRunResDef();
                case "CrashClientTableConfigDef": return new CrashClientTableConfigDef();
                case "CrashRecordConfigInfoDef": return new CrashRecordConfigInfoDef();
                case "CreatePublicTableReqDef": return new CreatePublicTableReqDef();
                case "CustomizeChatMsgDef": return new CustomizeChatMsgDef();
                case "DefaultJettonIndexDef": return new DefaultJettonIndexDef();
                case "DominoBigGameEndReqDef": return new DominoBigGameEndReqDef();
                case "DominoBigGameEndServerNoticeDef": return new DominoBigGameEndServerNoticeDef();
                case "DominoCancelMatchReqDef": return new DominoCancelMatchReqDef();
                case "DominoEscapeGameReqDef": return new DominoEscapeGameReqDef();
                case "DominoFastBigGameEndNotice": return new DominoFastBigGameEndNotice();
                // This is the example name given in the class summary. Trace:
                // Create("DominoGiveCardsServerDef") matches here and returns a new
                // DominoGiveCardsServerDef typed as WireStruct. Create("DominoGiveCardsServer"),
                // without the Def ending, matches no label and returns null.
                case "DominoGiveCardsServerDef": return new DominoGiveCardsServerDef();
                case "DominoLoginAgainMsgDef": return new DominoLoginAgainMsgDef();
                case "DominoLoginAgainPlayer": return new DominoLoginAgainPlayer();
                case "DominoNeedCardNoticeDef": return new DominoNeedCardNoticeDef();
                case "DominoNeedCardReqDef": return new DominoNeedCardReqDef();
                case "DominoNeedCardResDef": return new DominoNeedCardResDef();
                case "DominoNeedCardRoundNoticeDef": return new DominoNeedCardRoundNoticeDef();
                case "DominoNeedCardServerMsgDef": return new DominoNeedCardServerMsgDef();
                case "DominoPassCardNoticeDef": return new DominoPassCardNoticeDef();
                case "DominoPassCardReqDef": return new DominoPassCardReqDef();
                case "DominoPassCardRoundMsgDef": return new DominoPassCardRoundMsgDef();
                // Four close keys sit together here: DominoPrebuildCardMsg,
                // DominoPrebuildCardReqDef, DominoPrebuildMoreCardMsg and
                // DominoPrebuildMoreCardReqDef. Inserting More or swapping Msg for ReqDef makes a
                // different key, so each of the four maps to its own class and none stands in for
                // another.
                case "DominoPrebuildCardMsg": return new DominoPrebuildCardMsg();
                case "DominoPrebuildCardReqDef": return new DominoPrebuildCardReqDef();
                case "DominoPrebuildMoreCardMsg": return new DominoPrebuildMoreCardMsg();
                case "DominoPrebuildMoreCardReqDef": return new DominoPrebuildMoreCardReqDef();
                case "DominoSendCardFilterServerMsg": return new DominoSendCardFilterServerMsg();
                case "DominoSendCardReqDef": return new DominoSendCardReqDef();
                case "DominoSendCardRoundNoticeDef": return new DominoSendCardRoundNoticeDef();
                case "DominoSendCardsNotice": return new DominoSendCardsNotice();
                case "DominoSmallGameContinueReqDef": return new DominoSmallGameContinueReqDef();
                case "DominoSmallGameEndServerMsgDef": return new DominoSmallGameEndServerMsgDef();
                // The BaseInfoNotice ending has Def for some families, such as EgyptQueen, Goal
                // and Hades, and lacks it for others, such as Dragon, DuoFuDuoCai, Football and
                // PokerKing. Create("DragonBaseInfoNoticeDef") returns null, because only
                // DragonBaseInfoNotice is listed.
                case "DragonBaseInfoNotice": return new DragonBaseInfoNotice();
                case "DragonGameInfoNotice": return new DragonGameInfoNotice();
                case "DragonRecordConfigInfo": return new DragonRecordConfigInfo();
                case "DropItemDef": return new DropItemDef();
                case "DropPropNoticeDef": return new DropPropNoticeDef();
                case "DuoFuDuoCaiBaseInfoNotice": return new DuoFuDuoCaiBaseInfoNotice();
                case "DuoFuDuoCaiGameInfoNotice": return new DuoFuDuoCaiGameInfoNotice();
                case "DuoFuDuoCaiRecordConfigInfo": return new DuoFuDuoCaiRecordConfigInfo();
                case "EgyptQueenBaseInfoNoticeDef": return new EgyptQueenBaseInfoNoticeDef();
                case "EgyptQueenGameInfoNoticeDef": return new EgyptQueenGameInfoNoticeDef();
                case "EgyptQueenGameInfoRecordMsgDef": return new EgyptQueenGameInfoRecordMsgDef();
                case "EgyptQueenRecordConfigInfoDef": return new EgyptQueenRecordConfigInfoDef();
                case "EmojiNoticeDef": return new EmojiNoticeDef();
                // A recognized key, EmptyMsgDef included, always yields a non-null object. A
                // caller can therefore tell an unknown name from a known one by the null result
                // alone, without inspecting what comes back.
                case "EmptyMsgDef": return new EmptyMsgDef();
                case "FaceChatConfReqDef": return new FaceChatConfReqDef();
                case "FaceChatConfResDef": return new FaceChatConfResDef();
                case "FaceChatInfoDef": return new FaceChatInfoDef();
                case "FootballBaseInfoNotice": return new FootballBaseInfoNotice();
                case "FootballGameInfoNotice": return new FootballGameInfoNotice();
                case "FootballRecordConfigInfo": return new FootballRecordConfigInfo();
                case "GameChatInfoDef": return new GameChatInfoDef();
                case "GameEndReqDef": return new GameEndReqDef();
                case "GameInfoNoticeDef": return new GameInfoNoticeDef();
                case "GoalBaseInfoNoticeDef": return new GoalBaseInfoNoticeDef();
                case "GoalClientAutoBetReqDef": return new GoalClientAutoBetReqDef();
                case "GoalClientAutoBetResDef": return new GoalClientAutoBetResDef();
                case "GoalClientBetReqDef": return new GoalClientBetReqDef();
                case "GoalClientBetResDef": return new GoalClientBetResDef();
                case "GoalClientCashOutReqDef": return new GoalClientCashOutReqDef();
                case "GoalClientCashOutResDef": return new GoalClientCashOutResDef();
                // GoalClientShootingReq and GoalClientShootingRes carry no Def ending, unlike the
                // Goal keys around them, so Create("GoalClientShootingReqDef") returns null. The
                // LegendPK shooting pair further down follows the same pattern.
                case "GoalClientShootingReq": return new GoalClientShootingReq();
                case "GoalClientShootingRes": return new GoalClientShootingRes();
                case "GoalRecordConfigInfoDef": return new GoalRecordConfigInfoDef();
                case "GoalRecordMsgDef": return new GoalRecordMsgDef();
                case "HadesBaseInfoNoticeDef": return new HadesBaseInfoNoticeDef();
                case "HadesGameInfoNoticeDef": return new HadesGameInfoNoticeDef();
                case "HadesGameItemInfoDef": return new HadesGameItemInfoDef();
                // HadesPrizeNote here and ZeusPrizeNote at the end of the table share everything
                // after the prefix, yet each resolves to its own class. A caller that builds the
                // key from parts must supply the prefix too.
                case "HadesPrizeNote": return new HadesPrizeNote();
                case "HammerBaseInfoNoticeDef": return new HammerBaseInfoNoticeDef();
                case "HammerClientBetReqDef": return new HammerClientBetReqDef();
                case "HammerClientBetResDef": return new HammerClientBetResDef();
                case "HammerClientCashOutResDef": return new HammerClientCashOutResDef();
                case "HammerRecordConfigInfoDef": return new HammerRecordConfigInfoDef();
                // The Hilo grid keys have no Client in them, unlike AppleClientOpenGridReqDef and
                // MineGoldClientOpenGridReqDef, yet the Hilo cash-out keys do.
                // Create("HiloClientOpenGridReqDef") returns null.
                case "HiloBaseInfoNoticeDef": return new HiloBaseInfoNoticeDef();
                case "HiloClientCashOutReqDef": return new HiloClientCashOutReqDef();
                case "HiloClientCashOutResDef": return new HiloClientCashOutResDef();
                case "HiloOpenGridReqDef": return new HiloOpenGridReqDef();
                case "HiloOpenGridResDef": return new HiloOpenGridResDef();
                case "HiloRecordConfigInfoDef": return new HiloRecordConfigInfoDef();
                case "HiloRecordMsgDef": return new HiloRecordMsgDef();
                case "HoldOnNoticeResDef": return new HoldOnNoticeResDef();
                case "HoldOnReqDef": return new HoldOnReqDef();
                case "InteractiveEmoticonsNoticeDef": return new InteractiveEmoticonsNoticeDef();
                case "InteractiveEmoticonsReqDef": return new InteractiveEmoticonsReqDef();
                case "InviteActivityNeedReportNoticeDef": return new InviteActivityNeedReportNoticeDef();
                case "JoinChooseRoomInfoResDef": return new JoinChooseRoomInfoResDef();
                case "JoinChooseRoomPwdReqDef": return new JoinChooseRoomPwdReqDef();
                case "JoinChooseRoomReqDef": return new JoinChooseRoomReqDef();
                case "JoinChooseRoomResDef": return new JoinChooseRoomResDef();
                case "JoinClubAndTakeMicReqDef": return new JoinClubAndTakeMicReqDef();
                case "JoinPCPublicTableReqDef": return new JoinPCPublicTableReqDef();
                case "JoinPublicTableReqDef": return new JoinPublicTableReqDef();
                case "JoinPublicTableResDef": return new JoinPublicTableResDef();
                case "LeaveAgoraNotice": return new LeaveAgoraNotice();
                case "LeaveMicNoticeDef": return new LeaveMicNoticeDef();
                case "LeaveMicReqDef": return new LeaveMicReqDef();
                case "LegendPKBaseInfoNoticeDef": return new LegendPKBaseInfoNoticeDef();
                case "LegendPKClientAutoBetReqDef": return new LegendPKClientAutoBetReqDef();
                case "LegendPKClientAutoBetResDef": return new LegendPKClientAutoBetResDef();
                case "LegendPKClientBetReqDef": return new LegendPKClientBetReqDef();
                case "LegendPKClientBetResDef": return new LegendPKClientBetResDef();
                case "LegendPKClientCashOutReqDef": return new LegendPKClientCashOutReqDef();
                case "LegendPKClientCashOutResDef": return new LegendPKClientCashOutResDef();
                case "LegendPKClientShootingReq": return new LegendPKClientShootingReq();
                case "LegendPKClientShootingRes": return new LegendPKClientShootingRes();
                case "LegendPKRecordConfigInfoDef": return new LegendPKRecordConfigInfoDef();
                case "LegendPKRecordMsgDef": return new LegendPKRecordMsgDef();
                case "LimboBaseInfoNoticeDef": return new LimboBaseInfoNoticeDef();
                case "LimboClientCashOutReqDef": return new LimboClientCashOutReqDef();
                case "LimboClientCashOutResDef": return new LimboClientCashOutResDef();
                case "LimboClientOpenCardReqDef": return new LimboClientOpenCardReqDef();
                case "LimboClientOpenCardResDef": return new LimboClientOpenCardResDef();
                case "LimboRecordConfigInfoDef": return new LimboRecordConfigInfoDef();
                case "LockMicNoticeDef": return new LockMicNoticeDef();
                case "LockMicReqDef": return new LockMicReqDef();
                case "LoginAgainTableResDef": return new LoginAgainTableResDef();
                // LoginAgainTableResDef sorts before LoginResDef because, at the sixth character,
                // A (65) is below R (82). The order only helps readers; exact equality alone picks
                // the case.
                case "LoginResDef": return new LoginResDef();
                case "MicExpandNoticeDef": return new MicExpandNoticeDef();
                case "MicNoticeDef": return new MicNoticeDef();
                case "MineGoldBaseInfoNoticeDef": return new MineGoldBaseInfoNoticeDef();
                case "MineGoldBoomRecordMsgDef": return new MineGoldBoomRecordMsgDef();
                case "MineGoldClientAutoBetReqDef": return new MineGoldClientAutoBetReqDef();
                case "MineGoldClientAutoBetResDef": return new MineGoldClientAutoBetResDef();
                case "MineGoldClientBetReqDef": return new MineGoldClientBetReqDef();
                case "MineGoldClientBetResDef": return new MineGoldClientBetResDef();
                case "MineGoldClientCashOutReqDef": return new MineGoldClientCashOutReqDef();
                case "MineGoldClientCashOutResDef": return new MineGoldClientCashOutResDef();
                case "MineGoldClientOpenGridReqDef": return new MineGoldClientOpenGridReqDef();
                case "MineGoldClientOpenGridResDef": return new MineGoldClientOpenGridResDef();
                case "MineGoldRecordConfigInfoDef": return new MineGoldRecordConfigInfoDef();
                case "ModFansTitleReqDef": return new ModFansTitleReqDef();
                case "MoveOnReqDef": return new MoveOnReqDef();
                case "MsgHeadDef": return new MsgHeadDef();
                case "MummyBaseInfoNoticeDef": return new MummyBaseInfoNoticeDef();
                case "MummyInfoNoticeDef": return new MummyInfoNoticeDef();
                case "MummyRecordConfigInfoDef": return new MummyRecordConfigInfoDef();
                case "NetworkTestReqDef": return new NetworkTestReqDef();
                case "NetworkTestResDef": return new NetworkTestResDef();
                case "NewSlotGameStartReqDef": return new NewSlotGameStartReqDef();
                case "OmahaGameEndNotice": return new OmahaGameEndNotice();
                case "OmahaMyCardMsg": return new OmahaMyCardMsg();
                case "OmahaSendHandCardNotice": return new OmahaSendHandCardNotice();
                // OmahaShowCard is a complete key of its own. Create("OmahaShowCard") returns an
                // OmahaShowCard, and the longer OmahaShowCardNotice is reached only when its full
                // name is passed.
                case "OmahaShowCard": return new OmahaShowCard();
                case "OmahaShowCardNotice": return new OmahaShowCardNotice();
                case "OmahaShowDown": return new OmahaShowDown();
                case "OmahaShowWinnerCardNotice": return new OmahaShowWinnerCardNotice();
                case "PeriodTaskActivityCompleteAwardDef": return new PeriodTaskActivityCompleteAwardDef();
                case "PeriodTaskActivityCompleteNoticeDef": return new PeriodTaskActivityCompleteNoticeDef();
                case "PeriodTaskActivityProgressNoticeDef": return new PeriodTaskActivityProgressNoticeDef();
                case "PeriodTaskGetNoticeDef": return new PeriodTaskGetNoticeDef();
                case "PeriodTaskOverNoticeDef": return new PeriodTaskOverNoticeDef();
                // Phonecard is spelled with a lowercase c in all five keys of this group.
                // Create("PhoneCardActivityNoticeDef") returns null, because C (67) and c (99) are
                // different characters under ordinal comparison.
                case "PhonecardActivityNoticeDef": return new PhonecardActivityNoticeDef();
                case "PhonecardTaskAwardServerMsgDef": return new PhonecardTaskAwardServerMsgDef();
                case "PhonecardTaskCompleteServerMsgDef": return new PhonecardTaskCompleteServerMsgDef();
                case "PhonecardTaskProgressServerMsgDef": return new PhonecardTaskProgressServerMsgDef();
                case "PhonecardTaskStartServerMsgDef": return new PhonecardTaskStartServerMsgDef();
                case "PlayVipDataNoticeDef": return new PlayVipDataNoticeDef();
                case "PlayerDisconnectStateNoticeDef": return new PlayerDisconnectStateNoticeDef();
                case "PlayerLeaveTableNoticeDef": return new PlayerLeaveTableNoticeDef();
                case "PlayerReadyNoticeDef": return new PlayerReadyNoticeDef();
                case "PokerKingBaseInfoNotice": return new PokerKingBaseInfoNotice();
                case "PokerKingBetReqDef": return new PokerKingBetReqDef();
                case "PokerKingBetResDef": return new PokerKingBetResDef();
                case "PokerKingHandPokerMsgDef": return new PokerKingHandPokerMsgDef();
                case "PokerKingMultiBetReqDef": return new PokerKingMultiBetReqDef();
                case "PokerKingMultiBetResDef": return new PokerKingMultiBetResDef();
                // The endings OtherBetInfoDef and SelfBetInfoDef appear both directly after
                // PokerKing and after PokerKingRecord. The extra Record makes
                // PokerKingOtherBetInfoDef and PokerKingRecordOtherBetInfoDef separate keys with
                // separate classes.
                case "PokerKingOtherBetInfoDef": return new PokerKingOtherBetInfoDef();
                case "PokerKingOtherBetNoticeDef": return new PokerKingOtherBetNoticeDef();
                case "PokerKingPoolCardMsgDef": return new PokerKingPoolCardMsgDef();
                case "PokerKingRecordInfoDef": return new PokerKingRecordInfoDef();
                case "PokerKingRecordOtherBetInfoDef": return new PokerKingRecordOtherBetInfoDef();
                case "PokerKingRecordSelfBetInfoDef": return new PokerKingRecordSelfBetInfoDef();
                case "PokerKingRoundConfigNoticeDef": return new PokerKingRoundConfigNoticeDef();
                case "PokerKingRoundGameEndNoticeDef": return new PokerKingRoundGameEndNoticeDef();
                case "PokerKingStateSyncNoticeDef": return new PokerKingStateSyncNoticeDef();
                case "PublicTableInfoNoticeDef": return new PublicTableInfoNoticeDef();
                case "PublicTableListInfoDef": return new PublicTableListInfoDef();
                // PullPCPublicTableListReqDef sorts ahead of PullPublicTableListReqDef because, at
                // the sixth character, C (67) is below u (117). Like JoinPCPublicTableReqDef and
                // JoinPublicTableReqDef above, the two differ only by the inner PC and map to
                // different classes.
                case "PullPCPublicTableListReqDef": return new PullPCPublicTableListReqDef();
                case "PullPCPublicTableListResDef": return new PullPCPublicTableListResDef();
                case "PullPublicTableListReqDef": return new PullPublicTableListReqDef();
                case "PullPublicTableListResDef": return new PullPublicTableListResDef();
                case "RadiusUserPropInfoResDef": return new RadiusUserPropInfoResDef();
                case "RankActivityNoticeDef": return new RankActivityNoticeDef();
                case "RecordConfigInfoDef": return new RecordConfigInfoDef();
                case "RobotInfoServerMsgDef": return new RobotInfoServerMsgDef();
                case "RobotInfoStructDef": return new RobotInfoStructDef();
                case "RoomOwnerKickPlayerDef": return new RoomOwnerKickPlayerDef();
                case "RoomOwnerStartGameDef": return new RoomOwnerStartGameDef();
                case "SendEmojiReqDef": return new SendEmojiReqDef();
                case "SetFishRecordMsg": return new SetFishRecordMsg();
                case "SetFishReqDef": return new SetFishReqDef();
                // SetFishReqDef sorts before Seth2BaseInfoNoticeDef because, at the fourth
                // character, F (70) is below h (104). The digit in Seth2 is part of the key and
                // must be present for any Seth2 entry to match.
                case "Seth2BaseInfoNoticeDef": return new Seth2BaseInfoNoticeDef();
                case "Seth2GameInfoRecordMsg": return new Seth2GameInfoRecordMsg();
                case "Seth2InfoNoticeDef": return new Seth2InfoNoticeDef();
                case "Seth2RecordConfigInfoDef": return new Seth2RecordConfigInfoDef();
                case "ShowCancelMatchNoticeDef": return new ShowCancelMatchNoticeDef();
                case "SitDownReqDef": return new SitDownReqDef();
                case "SitDownResDef": return new SitDownResDef();
                // SlotBaseInfoBase is a prefix of the next key, but string equality needs equal
                // length as well as equal characters. Create("SlotBaseInfoBase") returns a
                // SlotBaseInfoBase, Create("SlotBaseInfoBaseCafe") returns a SlotBaseInfoBaseCafe,
                // and neither input reaches the other's case.
                case "SlotBaseInfoBase": return new SlotBaseInfoBase();
                case "SlotBaseInfoBaseCafe": return new SlotBaseInfoBaseCafe();
                case "SlotClientRankInfoDef": return new SlotClientRankInfoDef();
                case "SlotGameInfoRecordMsgDef": return new SlotGameInfoRecordMsgDef();
                case "SlotGameStartReqDef": return new SlotGameStartReqDef();
                case "SlotPreGameInfoNotice": return new SlotPreGameInfoNotice();
                case "SlotRankScoreInfoDef": return new SlotRankScoreInfoDef();
                case "SpectatorSitDownReqDef": return new SpectatorSitDownReqDef();
                case "SpectatorSitDownResDef": return new SpectatorSitDownResDef();
                case "SugarCrushBaseInfoNoticeDef": return new SugarCrushBaseInfoNoticeDef();
                case "SugarCrushGameInfoRecordMsg": return new SugarCrushGameInfoRecordMsg();
                case "SugarCrushGameItemInfoNoticeDef": return new SugarCrushGameItemInfoNoticeDef();
                case "SugarCrushInfoNoticeDef": return new SugarCrushInfoNoticeDef();
                // SugarGameInfoRecordMsg comes after the SugarCrush keys because, at the sixth
                // character, G (71) is above C (67). Leaving Crush out of a key changes which
                // class is returned; there is no nearest-match fallback.
                case "SugarGameInfoRecordMsg": return new SugarGameInfoRecordMsg();
                case "SynAccountNoticeDef": return new SynAccountNoticeDef();
                case "SynAccountReqDef": return new SynAccountReqDef();
                case "SynAccountResDef": return new SynAccountResDef();
                case "SyncPlayVipReqDef": return new SyncPlayVipReqDef();
                case "SyncPlayVipResDef": return new SyncPlayVipResDef();
                case "SyncPlayerDataResDef": return new SyncPlayerDataResDef();
                // TakeMicNotice and TakeMicReq have no Def ending, while the nearby mic keys
                // LockMicReqDef, LeaveMicReqDef and UnlockMicReqDef do. Each name must be passed
                // with its own ending.
                case "TakeMicNotice": return new TakeMicNotice();
                case "TakeMicReq": return new TakeMicReq();
                case "TexasActGetAwardNoticeDef": return new TexasActGetAwardNoticeDef();
                case "TexasActItemDef": return new TexasActItemDef();
                case "TexasActStateNoticeDef": return new TexasActStateNoticeDef();
                case "TexasBlindNotice": return new TexasBlindNotice();
                case "TexasBonusDealerNotice": return new TexasBonusDealerNotice();
                case "TexasBonusDealerReq": return new TexasBonusDealerReq();
                case "TexasChangeTableNotice": return new TexasChangeTableNotice();
                case "TexasChangeTableReq": return new TexasChangeTableReq();
                case "TexasChipsModeReq": return new TexasChipsModeReq();
                case "TexasDeskNotice": return new TexasDeskNotice();
                case "TexasEscapeNotice": return new TexasEscapeNotice();
                case "TexasEscapeReq": return new TexasEscapeReq();
                case "TexasGameEndExpRankServerMsg": return new TexasGameEndExpRankServerMsg();
                case "TexasGameEndNotice": return new TexasGameEndNotice();
                case "TexasGetChipsNotice": return new TexasGetChipsNotice();
                // TexasHitJPMsg and TexasIHitJPMsg differ by one inserted letter, and TexasJPMsg
                // is a third key. Ordinal order puts H (72), I (73) and J (74) in sequence at the
                // sixth character, which is why the three appear in this order.
                case "TexasHitJPMsg": return new TexasHitJPMsg();
                case "TexasIHitJPMsg": return new TexasIHitJPMsg();
                case "TexasJPMsg": return new TexasJPMsg();
                case "TexasMyCardMsg": return new TexasMyCardMsg();
                case "TexasPlayNextGameNotice": return new TexasPlayNextGameNotice();
                case "TexasPlayNextGameReq": return new TexasPlayNextGameReq();
                case "TexasPlayerChoiceServerMsg": return new TexasPlayerChoiceServerMsg();
                case "TexasPlayerInfo": return new TexasPlayerInfo();
                case "TexasPlayerMakeChoiceNotice": return new TexasPlayerMakeChoiceNotice();
                case "TexasPlayerMakeChoiceReq": return new TexasPlayerMakeChoiceReq();
                case "TexasPoolWinnerMsg": return new TexasPoolWinnerMsg();
                case "TexasSendFlopCardNotice": return new TexasSendFlopCardNotice();
                case "TexasSendHandCardNotice": return new TexasSendHandCardNotice();
                case "TexasSendRiverCardNotice": return new TexasSendRiverCardNotice();
                case "TexasSendTurnCardNotice": return new TexasSendTurnCardNotice();
                case "TexasShowBoardCardNotice": return new TexasShowBoardCardNotice();
                case "TexasShowCard": return new TexasShowCard();
                case "TexasShowCardNotice": return new TexasShowCardNotice();
                case "TexasShowDown": return new TexasShowDown();
                case "TexasShowWinnerCarReq": return new TexasShowWinnerCarReq();
                case "TexasShowWinnerCardNotice": return new TexasShowWinnerCardNotice();
                case "UndoStateMsgDef": return new UndoStateMsgDef();
                case "UnlockMicNoticeDef": return new UnlockMicNoticeDef();
                case "UnlockMicReqDef": return new UnlockMicReqDef();
                // UserCommonTaskUpdateMsgDef and UserTaskUpdateMsgDef share both ends and differ
                // only by Common in the middle. Adding or dropping that word switches the class
                // returned.
                case "UserCommonTaskUpdateMsgDef": return new UserCommonTaskUpdateMsgDef();
                case "UserPropInfoDef": return new UserPropInfoDef();
                case "UserTaskGetAwardReqDef": return new UserTaskGetAwardReqDef();
                case "UserTaskGetAwardResDef": return new UserTaskGetAwardResDef();
                case "UserTaskUpdateMsgDef": return new UserTaskUpdateMsgDef();
                case "WelfareInfoServerMsgDef": return new WelfareInfoServerMsgDef();
                case "WelfareProgressServerMsgDef": return new WelfareProgressServerMsgDef();
                case "WelfareProgressUpdateServerMsgDef": return new WelfareProgressUpdateServerMsgDef();
                case "WelfareReqDef": return new WelfareReqDef();
                case "WelfareResDef": return new WelfareResDef();
                case "WelfareStartServerMsgDef": return new WelfareStartServerMsgDef();
                case "WorldWildCupBaseInfoNoticeDef": return new WorldWildCupBaseInfoNoticeDef();
                case "WorldWildCupGameInfoRecordMsg": return new WorldWildCupGameInfoRecordMsg();
                case "WorldWildCupGameItemInfoNoticeDef": return new WorldWildCupGameItemInfoNoticeDef();
                case "WorldWildCupInfoNoticeDef": return new WorldWildCupInfoNoticeDef();
                // WorldWildCupResetScoreReqDef and WorldWildCupResetScoreResDef differ by one
                // letter, q against s. A single wrong letter returns null rather than the partner
                // type.
                case "WorldWildCupResetScoreReqDef": return new WorldWildCupResetScoreReqDef();
                case "WorldWildCupResetScoreResDef": return new WorldWildCupResetScoreResDef();
                case "ZeusBaseInfoNoticeDef": return new ZeusBaseInfoNoticeDef();
                case "ZeusGameInfoNoticeDef": return new ZeusGameInfoNoticeDef();
                case "ZeusGameItemInfoDef": return new ZeusGameItemInfoDef();
                // ZeusPrizeNote is the last labelled key because Z (90) is the highest initial
                // letter in use. A new key belongs wherever ordinal order places it, not
                // automatically at the end.
                case "ZeusPrizeNote": return new ZeusPrizeNote();
                // Any string without a label ends here, including null and names in a different
                // letter case. Because null is returned rather than an exception thrown, the
                // caller must check the result before using it. Dereferencing it unchecked raises
                // NullReferenceException at that later point, away from the name that caused it.
                default: return null;
            }
        }
    }
}

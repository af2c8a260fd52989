/*
 * Builds, once per process, a fixed table of per-window display settings and answers lookups
 * against it by window name. Each row is a compact call to Spec, which expands a layer value, a
 * bit set of WindowFlags, two tri-state strings for the enter animation and show audio, and an
 * optional component class name into a WindowSpec with separate boolean and string fields. Static
 * field initializers run in textual order, so the list is filled first and then indexed by name
 * into a dictionary. Callers either enumerate the stored entries through All or fetch one entry by
 * exact name through Get, which returns null for unknown or null names.
 */
using System.Collections.Generic;

namespace Clone.Core.App.Windows
{
    /// <summary>
    /// Static registry of every UI window's display policy.
    /// </summary>
    public static class WindowCatalog
    {
        /// <summary>
        /// Holds the entries in the order BuildAll adds them, which is also the order All exposes.
        /// This declaration must stay above ByName. Static initializers run top to bottom, and
        /// BuildIndex reads this field. If the two declarations were swapped, this field would
        /// still be null at indexing time, and the foreach in BuildIndex would throw, surfacing as
        /// a TypeInitializationException on first use of the class.
        /// </summary>
        static readonly List<WindowSpec> AllSpecs = BuildAll();

        /// <summary>
        /// Name lookup used by Get, built from AllSpecs. The dictionary uses the default string
        /// comparer, so keys match ordinally and case-sensitively: Get("LobbyWindow") finds its
        /// row, while Get("lobbywindow") finds nothing.
        /// </summary>
        static readonly Dictionary<string, WindowSpec> ByName = BuildIndex();

        /// <summary>
        /// Creates one WindowSpec per row and returns them in a new list. Rows are grouped by layer
        /// in the sequence Lowest, Bottom, Low, Normal, High, Above, Top, Topmost, BlackScreen,
        /// VersionUpdate. That grouping only affects the enumeration order of All, since Get goes
        /// through the dictionary. A new window needs one more Spec call here, with a name not
        /// already used.
        /// </summary>
        static List<WindowSpec> BuildAll()
        {
            var specs = new List<WindowSpec>();
            // Arguments are name, layer, flag set, enter value and show-audio value. Empty strings
            // for the last two switch both features on without naming a clip or an audio. So this
            // row gets NeedEnterAnim and UseShowAudio true, EnterAnimClip stays null, and
            // OtherShowAudio is not assigned.
            specs.Add(Spec("DominoWaitPlayerWindow", EWindowType.Lowest, WindowFlags.None, "", ""));
            // Null for both enter and show audio leaves NeedEnterAnim and UseShowAudio false,
            // unlike the empty strings on the row above.
            specs.Add(Spec("DominoWindow", EWindowType.Lowest, WindowFlags.None, null, null));
            specs.Add(Spec("GameWaitPlayerWindow", EWindowType.Lowest, WindowFlags.None, "", ""));
            specs.Add(Spec("GameWaitStartWindow", EWindowType.Lowest, WindowFlags.None, null, null));
            specs.Add(Spec("LobbyWindow", EWindowType.Lowest, WindowFlags.None, null, null));
            specs.Add(Spec("LoginWindowPc", EWindowType.Lowest, WindowFlags.None, null, null));
            // The two strings are independent: an empty enter string enables the enter animation,
            // while a null show-audio value leaves UseShowAudio false.
            specs.Add(Spec("UIAMatchesWaitPlayerWindow", EWindowType.Lowest, WindowFlags.None, "", null));
            specs.Add(Spec("UIEgyptQueenMainWindow", EWindowType.Lowest, WindowFlags.None, null, null));
            specs.Add(Spec("UIEgyptQueenShowLineWindow", EWindowType.Lowest, WindowFlags.None, null, null));
            specs.Add(Spec("UIFrdRoomReadyDominoWindow", EWindowType.Lowest, WindowFlags.None, null, null));
            specs.Add(Spec("UIPokerKingShowCardsWindow", EWindowType.Lowest, WindowFlags.None, null, null));
            // The layer changes to Bottom here; each contiguous block of rows shares one
            // EWindowType value.
            specs.Add(Spec("DominoMenuBtnWindow", EWindowType.Bottom, WindowFlags.None, null, null));
            specs.Add(Spec("InteractiveEmojiWindow", EWindowType.Bottom, WindowFlags.None, null, null));
            specs.Add(Spec("UIActivityWindow", EWindowType.Bottom, WindowFlags.None, null, null));
            specs.Add(Spec("UIEgyptQueenFreeGameWindow", EWindowType.Bottom, WindowFlags.None, null, null));
            specs.Add(Spec("UIPokerKingBGameScoreActivityWindow", EWindowType.Bottom, WindowFlags.None, "", null));
            specs.Add(Spec("UIPokerKingStartWaitTimeWindow", EWindowType.Bottom, WindowFlags.None, "", null));
            specs.Add(Spec("UIPokerKingWaitBettingWindow", EWindowType.Bottom, WindowFlags.None, null, null));
            specs.Add(Spec("UIPokerKingYouWinWindow", EWindowType.Bottom, WindowFlags.None, "", null));
            specs.Add(Spec("EffectWindowBigWin", EWindowType.Low, WindowFlags.None, null, null));
            specs.Add(Spec("InteractiveEmojiComboWindow", EWindowType.Low, WindowFlags.None, null, null));
            specs.Add(Spec("InteractiveFightBackWindow", EWindowType.Low, WindowFlags.None, null, null));
            specs.Add(Spec("UIChatRedpackSpinTextWindow", EWindowType.Low, WindowFlags.None, null, null));
            specs.Add(Spec("UIEgyptQueenBottomWindow", EWindowType.Low, WindowFlags.None, null, null));
            specs.Add(Spec("UIEgyptQueenLeftWindow", EWindowType.Low, WindowFlags.None, null, null));
            specs.Add(Spec("UIEgyptQueenTopWindow", EWindowType.Low, WindowFlags.None, null, null));
            specs.Add(Spec("UIPokerKingRoadMapWindow", EWindowType.Low, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIPokerKingRuleWindow", EWindowType.Low, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UISpinTextWindow", EWindowType.Low, WindowFlags.None, null, null));
            specs.Add(Spec("AllFivePointWindow", EWindowType.Normal, WindowFlags.None, null, null));
            specs.Add(Spec("BankWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("ChangeUserIconWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("ChatRoomConfirmWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            // Flags combine with bitwise OR, and Spec tests each bit separately. This row ends
            // with NeedBG, HideLobby and BlockBehind true, and TransparentBG, ClickHide and
            // NeedWait false.
            specs.Add(Spec("ChatWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.HideLobby | WindowFlags.BlockBehind, "", ""));
            specs.Add(Spec("DepositAndWithdrawWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("DominoChatWindow", EWindowType.Normal, WindowFlags.None, null, null));
            specs.Add(Spec("DominoLoseWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.HideLobby, "", ""));
            specs.Add(Spec("DominoPrebuildWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("DominoSmallEndWindow", EWindowType.Normal, WindowFlags.None, null, null));
            specs.Add(Spec("DominoTaskWindow", EWindowType.Normal, WindowFlags.None, null, null));
            specs.Add(Spec("DominoWildLoseWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.HideLobby, null, null));
            specs.Add(Spec("DominoWildWinWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.HideLobby, null, null));
            specs.Add(Spec("DominoWinWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.HideLobby, "", ""));
            specs.Add(Spec("EditDeclarationWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("EditUserNameWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("ExchangeCodeWindow", EWindowType.Normal, WindowFlags.NeedBG, null, null));
            // Every row in this table that sets TransparentBG also sets NeedBG. Spec itself does
            // not enforce that pairing; it decodes each bit independently.
            specs.Add(Spec("FastChatWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.TransparentBG | WindowFlags.ClickHide, "", ""));
            // The Wait flag is decoded into the NeedWait property. It is the one flag whose
            // property name differs from the flag name, so NeedWait is the only flag-derived
            // property true for this row.
            specs.Add(Spec("FbActivityWindow", EWindowType.Normal, WindowFlags.Wait, null, null));
            specs.Add(Spec("FiveStarWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("GameActivityBWindow", EWindowType.Normal, WindowFlags.None, null, null));
            specs.Add(Spec("GameChatWindow", EWindowType.Normal, WindowFlags.None, null, null));
            specs.Add(Spec("GameLoseWindowBase", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.HideLobby, "", ""));
            // A null enter with an empty show-audio string gives NeedEnterAnim false and
            // UseShowAudio true, with no other audio named.
            specs.Add(Spec("GameMenuWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.TransparentBG | WindowFlags.ClickHide, null, ""));
            specs.Add(Spec("GameMenuWindowRight", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.TransparentBG | WindowFlags.ClickHide, null, ""));
            specs.Add(Spec("GamePlayerInfoWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.ClickHide, "", ""));
            specs.Add(Spec("GameRuleWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("GameSettingWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("GameWinWindowBase", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.HideLobby, "", ""));
            specs.Add(Spec("HiloRuleWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.HideLobby, "", null));
            specs.Add(Spec("LuckyWinnerWindow", EWindowType.Normal, WindowFlags.BlockBehind, null, ""));
            specs.Add(Spec("LudoTaskWindowBase", EWindowType.Normal, WindowFlags.None, null, null));
            specs.Add(Spec("MailWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.HideLobby | WindowFlags.BlockBehind, "", ""));
            specs.Add(Spec("NoticeWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("PropRenewalWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("ReliefWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("SettingWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.HideLobby, "", ""));
            specs.Add(Spec("ShopWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.BlockBehind | WindowFlags.Wait, null, ""));
            specs.Add(Spec("UIAMatchClearing", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.HideLobby | WindowFlags.Wait, null, null));
            specs.Add(Spec("UIAMatchGameWinWindow", EWindowType.Normal, WindowFlags.NeedBG, null, null));
            // The sixth argument fills ComponentClass. Rows that omit it get null through the
            // optional parameter's default.
            specs.Add(Spec("UIAMatchesRule", EWindowType.Normal, WindowFlags.NeedBG, "", null, "LuaBaseWindow"));
            specs.Add(Spec("UIAMatchesScoreWindow", EWindowType.Normal, WindowFlags.None, null, null));
            specs.Add(Spec("UIAMatchesSearchWindow", EWindowType.Normal, WindowFlags.NeedBG, null, null));
            specs.Add(Spec("UIAMatchesWindow", EWindowType.Normal, WindowFlags.BlockBehind, null, null));
            specs.Add(Spec("UIAccountLoginWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIAppleRuleWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIBankChangePwdWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("UIBankInputPwdWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("UIBankPwdCaptchaWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("UIBankSetPwdWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("UIBigBassShareWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIBindAccountWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIBindPhoneAccountWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIBindPhoneWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("UIBindPresentWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIBottomActivityWindow", EWindowType.Normal, WindowFlags.BlockBehind | WindowFlags.Wait, "", ""));
            specs.Add(Spec("UICandyRushShareWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIChangeAccountPwdWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("UIChangeBindPhoneWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("UIChooseMallWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("UICommonSlotShareWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIContactsAwardWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.Wait, "", null));
            specs.Add(Spec("UICrashRuleWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UICustomerServiceWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("UIDelAccountAgreeWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIDelAccountAgreementWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIDelAccountCheckWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIDelAccountFinalConfirmAlertWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIDiamondGiveSetupWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIEgyptQueenEffectWindow", EWindowType.Normal, WindowFlags.None, null, null));
            specs.Add(Spec("UIEgyptQueenFiveOfKindWindow", EWindowType.Normal, WindowFlags.None, null, null));
            specs.Add(Spec("UIEgyptQueenYouWinWindow", EWindowType.Normal, WindowFlags.None, null, null));
            specs.Add(Spec("UIEgyptSlotShareWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIFirstGiftWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.HideLobby, "", null));
            specs.Add(Spec("UIFlyObjectWindow", EWindowType.Normal, WindowFlags.None, null, null));
            specs.Add(Spec("UIForgetPwdWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIFrdRoomFriendsWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.Wait, "", ""));
            specs.Add(Spec("UIFrdRoomKeypadWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIFrdRoomWindow", EWindowType.Normal, WindowFlags.BlockBehind | WindowFlags.Wait, null, null));
            specs.Add(Spec("UIFriendRuleWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("UIFriendWindow", EWindowType.Normal, WindowFlags.BlockBehind, null, ""));
            specs.Add(Spec("UIGoalRuleWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIGoldGiveConfirmWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIGoldGiveHistoryWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.Wait, "", null));
            specs.Add(Spec("UIGoldGiveLevelWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.HideLobby | WindowFlags.Wait, "", null));
            specs.Add(Spec("UIGoldGiveSetupWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIGoldGiveWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.HideLobby | WindowFlags.Wait, "", null));
            specs.Add(Spec("UIGuideWhatsAppWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.HideLobby, "", null));
            specs.Add(Spec("UIHadesShareWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIHammerRuleWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            // A non-empty enter string both enables the enter animation and is stored unchanged.
            // This row gets NeedEnterAnim true and EnterAnimClip equal to that exact text.
            specs.Add(Spec("UIInviteWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.BlockBehind, "eff_UIInviteWindow_cx", null));
            specs.Add(Spec("UILegendPKRuleWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UILiveURLSubmit", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UILocationAwardWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.Wait, "", null));
            specs.Add(Spec("UILogWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.ClickHide, "", null));
            specs.Add(Spec("UIMineGoldRuleWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIMoreGameWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.HideLobby, null, ""));
            specs.Add(Spec("UIMummyShareWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIOptionalRoomWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIPhoneGiveSetupWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIPlayVipWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.HideLobby | WindowFlags.Wait, null, ""));
            specs.Add(Spec("UIPrivateCustomerServiceWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            // The same ComponentClass text appears on UIRankWindow and UITouchFeedbackWindow. Spec
            // stores the name verbatim and does not check it against any type.
            specs.Add(Spec("UIPrivateRankWindow", EWindowType.Normal, WindowFlags.BlockBehind, "", null, "BaseUpdateWindow"));
            specs.Add(Spec("UIRankWindow", EWindowType.Normal, WindowFlags.BlockBehind, "", null, "BaseUpdateWindow"));
            specs.Add(Spec("UIRedeemRecordWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("UIRedeemRequestWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("UIRedeemRuleWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("UIRedeemShareWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIRedeemWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.TransparentBG | WindowFlags.BlockBehind, null, ""));
            specs.Add(Spec("UIRedpackDetailsWindow", EWindowType.Normal, WindowFlags.NeedBG, null, null));
            specs.Add(Spec("UIRedpackRuleWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIRegisterAccountWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIRulesDescriptionWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UISafeCenterWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UISendRedpackWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UISetAccountPwdWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UISeth2ShareWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIShowAccountWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UISimpleChooseWindow", EWindowType.Normal, WindowFlags.BlockBehind, null, null));
            specs.Add(Spec("UISlotWinRankWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.HideLobby, "", null));
            specs.Add(Spec("UISpecialShopWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UISugarCrushShareWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UISupremeGiftWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UITex2DShareWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UITexasCustomerServiceWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UITexasDealerChooseWindow", EWindowType.Normal, WindowFlags.None, null, null));
            specs.Add(Spec("UITexasJackpotWindow", EWindowType.Normal, WindowFlags.None, null, null));
            specs.Add(Spec("UITexasNewChooseTableWindow", EWindowType.Normal, WindowFlags.BlockBehind, null, null));
            specs.Add(Spec("UITexasTipAlertWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIUploadInternetCafeGPSWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIVerticalFastChatWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.TransparentBG | WindowFlags.ClickHide, null, null));
            specs.Add(Spec("UIVerticalSlotWinRankWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIWaitMatchWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.TransparentBG, null, null));
            specs.Add(Spec("UIWorldWildCupShareWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIZeusSlotShareWindow", EWindowType.Normal, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UserInfoDeclarationOpenWindow", EWindowType.Normal, WindowFlags.NeedBG | WindowFlags.HideLobby | WindowFlags.Wait, "", ""));
            specs.Add(Spec("UserInfoWindow", EWindowType.Normal, WindowFlags.Wait, "", ""));
            specs.Add(Spec("VerifyCodeWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("VipRecoverWindow", EWindowType.Normal, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("ChatRoomAvatarFrameBuyWindow", EWindowType.High, WindowFlags.NeedBG | WindowFlags.ClickHide, null, null));
            specs.Add(Spec("ChatRoomCanBuyWindow", EWindowType.High, WindowFlags.NeedBG | WindowFlags.ClickHide, null, null));
            specs.Add(Spec("ChatRoomChatVideoWindow", EWindowType.High, WindowFlags.None, null, null));
            specs.Add(Spec("ChatRoomChatWindow", EWindowType.High, WindowFlags.None, null, null));
            specs.Add(Spec("ChatRoomCustomInputWindow", EWindowType.High, WindowFlags.NeedBG | WindowFlags.ClickHide | WindowFlags.HideLobby, "", ""));
            specs.Add(Spec("ChatRoomEmojiWindow", EWindowType.High, WindowFlags.NeedBG | WindowFlags.ClickHide, "", null));
            specs.Add(Spec("ChatRoomGameSelectedWindow", EWindowType.High, WindowFlags.NeedBG | WindowFlags.ClickHide, null, null));
            specs.Add(Spec("ChatRoomLobbyWindow", EWindowType.High, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("ChatRoomMessageWindow", EWindowType.High, WindowFlags.NeedBG | WindowFlags.ClickHide | WindowFlags.HideLobby, null, null));
            specs.Add(Spec("ChatRoomMicWindow", EWindowType.High, WindowFlags.None, "", null, "LuaBaseWindow"));
            specs.Add(Spec("ChatRoomOnlineListWindow", EWindowType.High, WindowFlags.NeedBG | WindowFlags.ClickHide, null, null));
            specs.Add(Spec("ChatRoomPermissionWindow", EWindowType.High, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("ChatRoomPlayerPageWindow", EWindowType.High, WindowFlags.NeedBG | WindowFlags.ClickHide, null, null));
            specs.Add(Spec("ChatRoomRankWindow", EWindowType.High, WindowFlags.NeedBG | WindowFlags.ClickHide, null, null));
            specs.Add(Spec("ChatRoomSelectWindow_2", EWindowType.High, WindowFlags.NeedBG | WindowFlags.ClickHide, "", null));
            specs.Add(Spec("ChatRoomTopPanelWindow", EWindowType.High, WindowFlags.None, null, null));
            specs.Add(Spec("GameHostWindow", EWindowType.High, WindowFlags.NeedBG, null, null));
            // HideLobby and BlockBehind are set here without NeedBG. Because Spec decodes each bit
            // on its own, neither flag implies a background.
            specs.Add(Spec("UIChatRoomWindow", EWindowType.High, WindowFlags.HideLobby | WindowFlags.BlockBehind, null, null));
            specs.Add(Spec("UIEgyptQueenRuleWindow", EWindowType.High, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UISimpleSpinTextWindow", EWindowType.High, WindowFlags.None, null, null));
            specs.Add(Spec("UISimpleSpinTextWindow_A", EWindowType.High, WindowFlags.None, null, null));
            // Rows for the Above layer start here.
            specs.Add(Spec("ChatRoomOtherProfileWindow", EWindowType.Above, WindowFlags.None, null, null));
            specs.Add(Spec("ChatRoomSelfProfileWindow", EWindowType.Above, WindowFlags.None, null, null));
            specs.Add(Spec("ChatRoomShareWindow", EWindowType.Above, WindowFlags.NeedBG | WindowFlags.ClickHide, null, null));
            specs.Add(Spec("ChatRoomUpdateQualityWindow", EWindowType.Above, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIChatRoomAdminPermissionWindow", EWindowType.Above, WindowFlags.None, "", null));
            specs.Add(Spec("UIChatRoomCreatePlaylistWindow", EWindowType.Above, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIChatRoomDeleteMemberWindow", EWindowType.Above, WindowFlags.None, "", null));
            specs.Add(Spec("UIChatRoomDeleteMusicWindow", EWindowType.Above, WindowFlags.BlockBehind, null, null));
            specs.Add(Spec("UIChatRoomDeletePlaylistWindow", EWindowType.Above, WindowFlags.BlockBehind, null, null));
            specs.Add(Spec("UIChatRoomExitWindow", EWindowType.Above, WindowFlags.NeedBG | WindowFlags.ClickHide, "", null));
            specs.Add(Spec("UIChatRoomFansLevelWindow", EWindowType.Above, WindowFlags.NeedBG | WindowFlags.ClickHide, null, null));
            // This is a Wait-only row, so NeedWait is its single true flag property.
            specs.Add(Spec("UIChatRoomFansRuleWindow", EWindowType.Above, WindowFlags.Wait, null, null));
            specs.Add(Spec("UIChatRoomFileOperateWindow", EWindowType.Above, WindowFlags.BlockBehind, null, null));
            specs.Add(Spec("UIChatRoomFullUserInfoWindow", EWindowType.Above, WindowFlags.HideLobby | WindowFlags.BlockBehind | WindowFlags.Wait, null, null));
            specs.Add(Spec("UIChatRoomGiftRecordWindow", EWindowType.Above, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIChatRoomGoldGiveWindow", EWindowType.Above, WindowFlags.NeedBG | WindowFlags.ClickHide, null, null));
            specs.Add(Spec("UIChatRoomHomepageAddGameIconWindow", EWindowType.Above, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIChatRoomLocalUploadWindow", EWindowType.Above, WindowFlags.BlockBehind, null, null));
            specs.Add(Spec("UIChatRoomMainWindow", EWindowType.Above, WindowFlags.NeedBG | WindowFlags.ClickHide, null, null));
            specs.Add(Spec("UIChatRoomMangeClubWindow", EWindowType.Above, WindowFlags.None, "", null));
            specs.Add(Spec("UIChatRoomMediaPermissionWindow", EWindowType.Above, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIChatRoomMiniWindow", EWindowType.Above, WindowFlags.None, null, null));
            specs.Add(Spec("UIChatRoomMusicPlaylistWindow", EWindowType.Above, WindowFlags.BlockBehind, null, null));
            specs.Add(Spec("UIChatRoomMusicUploadWindow", EWindowType.Above, WindowFlags.BlockBehind, null, null));
            specs.Add(Spec("UIChatRoomMusicWindow", EWindowType.Above, WindowFlags.NeedBG | WindowFlags.ClickHide, "", null));
            specs.Add(Spec("UIChatRoomPlaylistAddMusicWindow", EWindowType.Above, WindowFlags.BlockBehind, null, null));
            specs.Add(Spec("UIChatRoomPlaylistMusicManageWindow", EWindowType.Above, WindowFlags.None, null, null));
            specs.Add(Spec("UIChatRoomPlaylistRemoveMusicWindow", EWindowType.Above, WindowFlags.BlockBehind, null, null));
            specs.Add(Spec("UIChatRoomPreviewThemeWindow", EWindowType.Above, WindowFlags.NeedBG | WindowFlags.ClickHide | WindowFlags.HideLobby, "", null));
            specs.Add(Spec("UIChatRoomProfileCardShopWindow", EWindowType.Above, WindowFlags.BlockBehind | WindowFlags.Wait, null, null));
            specs.Add(Spec("UIChatRoomRebateWindow", EWindowType.Above, WindowFlags.Wait, null, null));
            specs.Add(Spec("UIChatRoomRoomEntryBlockedListWindow", EWindowType.Above, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIChatRoomRoomLevelWindow", EWindowType.Above, WindowFlags.BlockBehind, null, null));
            specs.Add(Spec("UIChatRoomScanningWindow", EWindowType.Above, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIChatRoomSetMicWindow", EWindowType.Above, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIChatRoomSetUserRoleWindow", EWindowType.Above, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIChatRoomSettingWindow", EWindowType.Above, WindowFlags.NeedBG | WindowFlags.ClickHide, null, null));
            specs.Add(Spec("UIChatRoomShopWindow", EWindowType.Above, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIChatRoomThemeShopWindow", EWindowType.Above, WindowFlags.Wait, null, null));
            specs.Add(Spec("UIEgyptQueenFreeGameStartWindow", EWindowType.Above, WindowFlags.None, null, null));
            specs.Add(Spec("UIFullScreenMaskWindow", EWindowType.Above, WindowFlags.None, null, null));
            specs.Add(Spec("AddFriendWindow", EWindowType.Top, WindowFlags.NeedBG | WindowFlags.HideLobby, "", null));
            specs.Add(Spec("ChatReportWindow", EWindowType.Top, WindowFlags.NeedBG | WindowFlags.TransparentBG | WindowFlags.ClickHide, null, null));
            specs.Add(Spec("ChatRoomKickOutWindow", EWindowType.Top, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("ChatRoomSingleButtonAlertWindow", EWindowType.Top, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("ChatSelectPlayerWindow", EWindowType.Top, WindowFlags.NeedBG | WindowFlags.TransparentBG | WindowFlags.ClickHide, null, null));
            specs.Add(Spec("DLCDownloadWindow", EWindowType.Top, WindowFlags.NeedBG | WindowFlags.HideLobby, "", null));
            specs.Add(Spec("EffectWindow", EWindowType.Top, WindowFlags.None, null, null));
            // This is the only row whose show-audio value is non-empty text. Spec therefore sets
            // UseShowAudio, UseOtherShowAudio and OtherShowAudio from it, alongside a named enter
            // clip.
            specs.Add(Spec("GetAwardWindow", EWindowType.Top, WindowFlags.None, "eff_baloot_lingqu_cx", "Default_Collect_ST"));
            specs.Add(Spec("TipsWindow", EWindowType.Top, WindowFlags.None, "", null));
            specs.Add(Spec("UIActivityNoticeWindow", EWindowType.Top, WindowFlags.None, null, null));
            specs.Add(Spec("UIBigAwardReplayWindow", EWindowType.Top, WindowFlags.None, null, null));
            specs.Add(Spec("UIChatRoomAlertWindow", EWindowType.Top, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIChatRoomReportWindow", EWindowType.Top, WindowFlags.NeedBG, "", null));
            specs.Add(Spec("UIFriendSelectBanPlayerWindow", EWindowType.Top, WindowFlags.NeedBG | WindowFlags.TransparentBG | WindowFlags.ClickHide, null, null));
            specs.Add(Spec("UIPhoneCardRemindWindow", EWindowType.Top, WindowFlags.None, null, null));
            specs.Add(Spec("AlertCloseWindow", EWindowType.Topmost, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("AlertWindow", EWindowType.Topmost, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("CZWindow", EWindowType.Topmost, WindowFlags.NeedBG, null, null));
            specs.Add(Spec("FacebookLoginIssueWindow", EWindowType.Topmost, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("GameTestViewWindow", EWindowType.Topmost, WindowFlags.None, null, null));
            specs.Add(Spec("GuideCZAlertWindow", EWindowType.Topmost, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("UIBonusPointWindow", EWindowType.Topmost, WindowFlags.NeedBG, "eff_UIBonusPointWindow_cx", null));
            specs.Add(Spec("UIEgyptQueenLoadingWindow", EWindowType.Topmost, WindowFlags.None, null, null));
            specs.Add(Spec("UIGmWindow", EWindowType.Topmost, WindowFlags.None, null, null));
            specs.Add(Spec("UIGotoWindow", EWindowType.Topmost, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("UIGuideAwardWindow", EWindowType.Topmost, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("UIMallCBAlertWindow", EWindowType.Topmost, WindowFlags.NeedBG, "", ""));
            specs.Add(Spec("UITexasChipChooseWindow", EWindowType.Topmost, WindowFlags.NeedBG, "", ""));
            // ComponentClass equals the window name for this row, and likewise for UIBrowserWindow
            // below.
            specs.Add(Spec("UIWaitWindow", EWindowType.Topmost, WindowFlags.NeedBG, null, null, "UIWaitWindow"));
            specs.Add(Spec("UIBrowserWindow", EWindowType.BlackScreen, WindowFlags.None, null, null, "UIBrowserWindow"));
            // This is the last row and the sole VersionUpdate entry; the BlackScreen row above is
            // likewise alone in its layer.
            specs.Add(Spec("UITouchFeedbackWindow", EWindowType.VersionUpdate, WindowFlags.None, null, null, "BaseUpdateWindow"));
            // This list becomes AllSpecs, so the same instance backs both All and the dictionary
            // that BuildIndex builds.
            return specs;
        }

        /// <summary>
        /// Exposes the stored list through a read-only interface. Enumeration yields the same
        /// WindowSpec instances that ByName holds, not the Clone results that Get returns.
        /// </summary>
        public static IReadOnlyList<WindowSpec> All => AllSpecs;

        /// <summary>
        /// Looks up one window by exact name. A null name short-circuits before TryGetValue, which
        /// would otherwise throw ArgumentNullException. An unknown name also yields null, so
        /// callers need a null check. A hit returns the value of Clone on the indexed entry rather
        /// than the entry itself.
        /// </summary>
        public static WindowSpec Get(string name)
        {
            WindowSpec spec;
            if (name != null && ByName.TryGetValue(name, out spec)) return spec.Clone();
            return null;
        }

        /// <summary>
        /// Runs once, from the ByName initializer, after AllSpecs has been filled.
        /// </summary>
        static Dictionary<string, WindowSpec> BuildIndex()
        {
            var map = new Dictionary<string, WindowSpec>();
            // Assigning through the indexer instead of Add means a repeated name does not throw.
            // The later row replaces the earlier one in the map, so Get would return the later row
            // while All still lists both.
            foreach (var s in AllSpecs) map[s.Name] = s;
            return map;
        }

        /// <summary>
        /// Expands one compact table row into a WindowSpec. Each flag property is true exactly when
        /// its bit is present in flags. The enter and show-audio strings are tri-state: null means
        /// off, empty means on with nothing named, and other text means on with that text stored.
        /// For example, enter "eff_UIBonusPointWindow_cx" gives NeedEnterAnim true with
        /// EnterAnimClip equal to it, "" gives true with null, and null gives false with null.
        /// </summary>
        static WindowSpec Spec(string name, EWindowType type, WindowFlags flags, string enter, string showAudio, string componentClass = null)
        {
            var spec = new WindowSpec();
            // ComponentClass is copied as given, so rows without a sixth argument store null.
            spec.Name = name; spec.WindowType = type; spec.ComponentClass = componentClass;
            // Each test masks out one bit and compares with zero. ChatWindow's NeedBG | HideLobby
            // | BlockBehind sets exactly those three properties true across this and the following
            // lines.
            spec.NeedBG = (flags & WindowFlags.NeedBG) != 0;
            spec.TransparentBG = (flags & WindowFlags.TransparentBG) != 0;
            spec.ClickHide = (flags & WindowFlags.ClickHide) != 0;
            spec.HideLobby = (flags & WindowFlags.HideLobby) != 0;
            spec.BlockBehind = (flags & WindowFlags.BlockBehind) != 0;
            spec.NeedWait = (flags & WindowFlags.Wait) != 0;
            // This checks only for null, so an empty string still enables the enter animation.
            spec.NeedEnterAnim = enter != null;
            // Empty is normalised to null, so EnterAnimClip is never an empty string.
            // NeedEnterAnim can therefore be true while EnterAnimClip is null.
            spec.EnterAnimClip = string.IsNullOrEmpty(enter) ? null : enter;
            // As with the enter value, only null disables show audio; an empty string turns
            // UseShowAudio on.
            spec.UseShowAudio = showAudio != null;
            // UseOtherShowAudio and OtherShowAudio are assigned only for non-empty text. For null
            // or empty input they keep whatever values a new WindowSpec starts with. Only the
            // GetAwardWindow row reaches this branch.
            if (!string.IsNullOrEmpty(showAudio)) { spec.UseOtherShowAudio = true; spec.OtherShowAudio = showAudio; }
            return spec;
        }
    }
}
